/*
 * An abstract base holding a T13 reference, an optional background image and a list of controls.
 * Subclasses supply Draw and Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace N0
{
    public abstract class T8 : IDisposable
    {
        protected T13 canvass;

        public Image BackgroundImage;

        public readonly List<Control> Controls;

        public abstract void Draw(PaintEventArgs e);

        public abstract void Dispose();

        public T8(T13 canvass)
        {
            this.canvass = canvass;
            Controls = new List<Control>();
        }
    }
}
