/*
 * Holds one object per Type in a static dictionary for lookup anywhere in the program. Registering
 * a type twice throws from Dictionary.Add, and an unregistered type yields null.
 */
using System;
using System.Collections.Generic;

namespace N0
{
    public static class ServiceLocator
    {
        static readonly Dictionary<Type, Object> services = new Dictionary<Type, Object>();
        
        public static void Register(Type type, Object o)
        {
            services.Add(type, o);
        }
        
        public static Object GetService(Type type)
        {
            if (services.ContainsKey(type) == true)
                return services[type];

            return null;
        }
        
        public static void Clear()
        {
            services.Clear();
        }
    }
}
