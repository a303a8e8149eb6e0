using System;
using System.Drawing;
using System.Windows.Forms;

namespace N0
{
    /// <summary>
    /// A playing card. It starts face down in the deck that made it, and can be dragged and
    /// dropped on its own or as part of a dragged group.
    /// </summary>
    public sealed class T31 : T5
    {
        /// <summary>
        /// Seven cards with 3-pixel gaps fill CardsDialog's viewer, and a group of this height
        /// plus its jitter fits a computer hand.
        /// </summary>
        public static readonly Size CardSize = new Size(49, 66);

        public readonly T23 Rank;
        public readonly T26 Suit;

        public T6 Container;
        public bool Marked;
        public bool IsFaceDown = true;
        public bool IsAnimating;

        public event CardDroppedHandler Dropped;

        public T31(T6 container, T26 suit, T23 rank)
        {
            Container = container;
            Suit = suit;
            Rank = rank;
        }

        /// <summary>
        /// Suit then rank, the key of the card's image, e.g. HeartsQueen.
        /// </summary>
        public override string Text
        {
            get { return Suit.ToString() + Rank; }
        }

        public override Size Size
        {
            get { return CardSize; }
        }

        /// <summary>
        /// Face cards count 10.
        /// </summary>
        public int Value
        {
            get { return Math.Min((int)Rank, 10); }
        }

        public override void Draw(PaintEventArgs e)
        {
            e.Graphics.DrawImage(T3.M7(this), Bounds);
        }

        public override void Drag(Point point)
        {
            M163(point, true);
        }

        /// <summary>
        /// One drag step. The first call only starts the drag; later calls keep the grab offset to
        /// the pointer. A dragged group passes false and repaints itself.
        /// </summary>
        public void M163(Point point, bool invalidate)
        {
            if (!IsDragging)
            {
                base.Drag(point);
                return;
            }
            if (invalidate)
                Invalidate();
            Location = new Point(point.X - dragPoint.X, point.Y - dragPoint.Y);
            if (invalidate)
                Invalidate();
        }

        /// <summary>
        /// A rejected drop sends the card back to where the drag began.
        /// </summary>
        public override void EndDrag()
        {
            if (!IsDragging)
                return;
            base.EndDrag();
            if (Dropped != null && !Dropped(this, Location))
                Location = BeforeDragLocation;
        }
    }
}
