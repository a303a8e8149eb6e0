using System.Drawing;

namespace N0
{
    /// <summary>
    /// Raised when a dragged card is released. Returning false rejects the drop.
    /// </summary>
    public delegate bool CardDroppedHandler(T31 sender, Point newLocation);
}
