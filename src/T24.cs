/*
 * Supplies skewed random booleans by reading a random slot in one of two fixed 100-entry tables.
 * Indices 0, 10, …, 90 hold the odd value, so M130 returns true nine times in ten and M129 one
 * time in ten.
 */
using System;
using System.Collections.Generic;

namespace N0
{
    static class T24
    {
        private const int MAX = 100;

        private static Random random = new Random();
        private static List<bool> moreTrueBooleans = new List<bool>(MAX);
        private static List<bool> moreFalseBooleans = new List<bool>(MAX);

        static T24()
        {
            for (int i = 0; i < MAX; i++)
                moreTrueBooleans.Add(i % 10 == 0 ? false : true);
            for (int i = 0; i < MAX; i++)
                moreFalseBooleans.Add(i % 10 == 0 ? true : false);
        }

        public static bool M129()
        {
            return moreFalseBooleans[random.Next(0, MAX)];
        }
        public static bool M130()
        {
            return moreTrueBooleans[random.Next(0, MAX)];
        }
    }
}
