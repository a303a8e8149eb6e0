/*
 * Keeps an ordered list of T31 items laid out left to right. Each item after the first sits
 * CardXOffset pixels right of the one before it, with a small random vertical shift. Add takes an
 * item out of its former container, places it by index and realigns the row. Removal and
 * Invalidate realign X only and keep each item's Y, so its shift stays. Dragging moves every item
 * through M163 and then takes the collection's location from the first item. The class also marks
 * items, finds them by rank and suit, sorts them by rank, and sums them in Value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace N0
{
    public class T6 : T5
    {
        public static readonly int CardXOffset = 18;
        public static readonly int CardMaxYOffset = 3;

        /// <summary>
        /// Each instance has its own generator, used only for the vertical shift in
        /// CalculateCardLocation.
        /// </summary>
        protected Random random = new Random();
        protected List<T31> cards = new List<T31>();

        public T6()
        {
        }

        public bool HasCards
        {
            get { return cards.Count > 0; }
        }

        public T31 BottomCard
        {
            get
            {
                if (!HasCards)
                    return null;

                return cards[0];
            }
        }

        public T31 TopCard
        {
            get
            {
                if (!HasCards)
                    return null;

                return cards[Count - 1];
            }
        }

        public T31 DraggedCard
        {
            get { return cards.Find(c => c.IsDragging); }
        }

        public T31 MarkedCard
        {
            get { return cards.Find(_ => _.Marked); }
        }

        public int Value
        {
            // Each rank is cast to int and capped at 10, so ranks with int values 3 and 12 sum to
            // 13.
            get { return cards.Sum(_ => Math.Min((int)_.Rank, 10)); }
        }

        public int Count
        {
            get { return cards.Count; }
        }

        public int MarkedCardsCount
        {
            get { return cards.Sum(c => c.Marked ? 1 : 0); }
        }

        public T31 this[int index]
        {
            get { return cards[index]; }
        }

        public override Size Size
        {
            get
            {
                // With three items the width is 2 * 18 + T31.CardSize.Width. The height adds
                // CardMaxYOffset to leave room for the vertical shift.
                if (HasCards)
                    return new Size((Count - 1) * CardXOffset + T31.CardSize.Width, T31.CardSize.Height + CardMaxYOffset);
                return Size.Empty;
            }
        }

        public sealed override Point Location
        {
            get { return base.Location; }
            set
            {
                // Writes the backing field directly, so base.Location's setter logic is bypassed.
                location = value;
                if (cards.Count > 0)
                {
                    // A change in Y makes Offset(0, 0) place every item again with a fresh
                    // vertical shift. A change in X alone only realigns X through M24.
                    if (cards[0].Location.Y != value.Y)
                        Offset(0, 0);
                    else
                        M24();
                }
            }
        }

        public virtual void Add(T31 card)
        {
            // Removes the item from its previous container first, so that it is never listed in
            // two collections.
            if (card.Container != null)
                card.Container.M12(card);
            card.Container = this;
            cards.Add(card);
            // The new item is placed by its index, and then M24 realigns X across the row.
            card.Location = CalculateCardLocation(Count - 1);
            M24();
        }

        public void M11(T6 cards)
        {
            // Each Add detaches cards[0] from the source through M12, which ends the loop. This
            // needs the item's Container to be the source and the source to differ from this
            // collection.
            while (cards.Count > 0)
                Add(cards[0]);
        }

        public void M12(T31 card)
        {
            card.Container = null;
            cards.Remove(card);
            M24();
        }

        public void M13()
        {
            for (int i = 0; i < cards.Count; i++)
                cards[i].Marked = true;
        }

        public void M14()
        {
            for (int i = 0; i < cards.Count; i++)
                cards[i].Marked = false;
        }

        public List<T31> M15()
        {
            // A shallow copy of the list, so callers can reorder or change it without affecting
            // this collection.
            return new List<T31>(cards);
        }

        public List<T31> M16()
        {
            return cards.FindAll(_ => _.Marked);
        }

        public T31 M17(T23 rank, T26 suit)
        {
            return cards.Find(_ => _.Rank == rank && _.Suit == suit);
        }

        public int M18(int startIndex, T23 rank)
        {
            // Returns the first index at or after startIndex whose rank matches. An empty list, a
            // negative start, a start at or past Count, or no match all give -1.
            if (Count == 0)
                return -1;

            if (startIndex < 0)
                return -1;

            for (int i = startIndex; i < Count; i++)
            {
                if (cards[i].Rank == rank)
                    return i;
            }
            return -1;
        }

        public void M19()
        {
            // Sorts the list in place. List.Sort is not stable, so items of equal rank may swap
            // order. Invalidate then realigns X to the new order.
            M25(cards);
            Invalidate();
        }

        public sealed override void Offset(int x, int y)
        {
            // After the base moves the location, every item is placed again, which draws new
            // vertical shifts.
            base.Offset(x, y);
            for (int i = 0; i < cards.Count; i++)
                cards[i].Location = CalculateCardLocation(i);
        }

        public sealed override void Drag(Point point)
        {
            // The first call records the grab offset through the base. Later calls move each item
            // and then take the collection's location from the first item. The invalidation before
            // the move covers the old area and the one after covers the new area.
            if (IsDragging)
            {
                base.Invalidate();
                for (int i = 0; i < Count; i++)
                {
                    cards[i].M163(point, false);
                }
                location = cards[0].Location;
                base.Invalidate();
                return;
            }
            base.Drag(point);
        }

        public sealed override void EndDrag()
        {
            for (int i = 0; i < Count; i++)
            {
                cards[i].EndDrag();
            }
            // Every item leaves the drag state before the collection's own flag clears.
            base.EndDrag();
        }

        public void CancelDrag()
        {
            // Goes through the Location setter, so the items are placed again at the saved spot.
            Location = BeforeDragLocation;
        }

        public void M21()
        {
            for (int i = 0; i < cards.Count; i++)
            {
                cards[i].IsFaceDown = false;
            }
        }

        public void FaceDown()
        {
            for (int i = 0; i < cards.Count; i++)
            {
                cards[i].IsFaceDown = true;
            }
        }

        public override void Invalidate()
        {
            // Realigns the items before repainting, so the drawing matches the current order.
            M24();
            base.Invalidate();
        }

        public Point M23()
        {
            // Gives the point where an item appended next would be placed, which is index Count.
            return CalculateCardLocation(Count);
        }

        public virtual Point CalculateCardLocation(int index)
        {
            Point point = Location;
            // Index 0 sits exactly at Location. Index 2 sits at X + 36 and Y + 1 or Y + 2, because
            // Next's upper bound is exclusive.
            if (index > 0)
                point.Offset(index * CardXOffset, random.Next(1, CardMaxYOffset));
            return point;
        }

        public override void Draw(PaintEventArgs e)
        {
            if (cards.Count == 0)
                return;

            // Skips dragged and animating items. Items are drawn in list order, so later items
            // overlap earlier ones.
            var dragged = DraggedCard;
            for (int i = 0; i < cards.Count; i++)
            {
                if (!cards[i].IsAnimating && cards[i] != dragged)
                    cards[i].Draw(e);
            }
        }

        public void M24()
        {
            if (cards.Count > 0)
            {
                cards[0].Location = Location;
                for (int i = 1; i < cards.Count; i++)
                {
                    // Keeps each item's current Y so its shift persists. CalculateCardLocation
                    // still draws a random Y here, but that value is discarded.
                    cards[i].Location = new Point(CalculateCardLocation(i).X, cards[i].Location.Y);
                }
            }
        }

        public static void M25(List<T31> cards)
        {
            cards.Sort((c1, c2) => c1.Rank.CompareTo(c2.Rank));
        }
    }
}
