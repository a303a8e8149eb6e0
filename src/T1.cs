using System.Drawing;

namespace N0
{
    /// <summary>
    /// The surface that drawable objects repaint. T13 implements it.
    /// </summary>
    public interface T1
    {
        void Invalidate(bool invalidateChildren);
        void Invalidate(Rectangle rc);
        void Invalidate(Rectangle rc, bool invalidateChildren);
    }
}
