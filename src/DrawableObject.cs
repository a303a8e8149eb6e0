/*
 * Base type for items painted onto a shared surface instead of being controls. It keeps position
 * and size, hit-tests against its bounds, and asks the surface to repaint a padded area around
 * itself. Both service fields are looked up in ServiceLocator at construction, so those services
 * must be registered first or the fields stay null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using N0;

namespace N0
{
    public abstract class DrawableObject
    {
        protected T15 animator = (T15)ServiceLocator.GetService(typeof(T15));
        protected T1 canvass = (T1)ServiceLocator.GetService(typeof(T1));

        public abstract void Draw(PaintEventArgs e);

        protected DrawableObject() { }

        protected Point location = Point.Empty;

        public virtual Size Size { get; set; }
        public virtual string Text { get; set; }
        public virtual Point Location
        {
            get { return location; }
            set { location = value; }
        }
        
        public Rectangle Bounds
        {
            get { return new Rectangle(Location, Size); }
            set { Location = value.Location; Size = value.Size; }
        }
        
        /// <summary>
        /// Changes the field directly and does not pass through the virtual Location setter.
        /// </summary>
        public virtual void Offset(int x, int y)
        {
            location.Offset(x, y);
        }
        
        public Boolean Contains(Point point)
        {
            return Bounds.Contains(point);
        }
        
        public Boolean IntersectsWith(Rectangle rect)
        {
            return Bounds.IntersectsWith(rect);
        }
        
        public virtual void Invalidate()
        {
            Rectangle bounds = Bounds;
            // With bounds (100, 100, 50, 70), inflating gives (90, 90, 70, 90) and the offset
            // gives (85, 85, 70, 90). That leaves a 15-pixel margin on the top and left and 5 on
            // the bottom and right.
            bounds.Inflate(10, 10);
            bounds.Offset(-5, -5);

            canvass.Invalidate(bounds, false);
        }
    }
}
