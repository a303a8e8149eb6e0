/*
 * Holds drag state for a drawable object: the location before the drag, the pointer's offset from
 * it, and a dragging flag.
 */
using System.Drawing;

namespace N0
{
    public abstract class T5 : DrawableObject
    {
        protected Point dragPoint = Point.Empty;

        public Point BeforeDragLocation;
        public bool IsDragging;

        protected T5()
        {
        }

        public virtual void Drag(Point point)
        {
            BeforeDragLocation = Location;
            // A pointer at (50,40) on location (30,30) stores (20,10).
            dragPoint.X = point.X - Location.X;
            dragPoint.Y = point.Y - Location.Y;
            IsDragging = true;
        }

        public virtual void EndDrag()
        {
            IsDragging = false;
        }
    }
}
