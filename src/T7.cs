/*
 * A T6 whose items all share one location and which reports a single T31 size. M27 fills it with
 * one item for each pair of rank and suit, and M28 shuffles it. M29 removes the last item and
 * animates it to a T27, which receives it when the animation ends. Draw renders Text, an inset
 * outline, and a count label above the bounds, and then the visible items.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace N0
{
    public sealed class T7 : T6
    {
        public T7()
        {
        }

        public sealed override Size Size
        {
            get { return T31.CardSize; }
            set { base.Size = value; }
        }

        public T31 M26()
        {
            // Takes the last item without clearing its Container or realigning the rest. On an
            // empty list this throws ArgumentOutOfRangeException.
            var card = cards[Count - 1];
            cards.RemoveAt(Count - 1);

            return card;
        }

        public sealed override Point CalculateCardLocation(int index)
        {
            // Every index maps to the same point, so the items stack exactly.
            return location;
        }

        public sealed override void Draw(PaintEventArgs e)
        {
            Rectangle rectangle = Bounds;

            Graphics graphics = e.Graphics;

            TextRenderer.DrawText(graphics, Text, AppFonts.NormalFont, rectangle, AppFonts.FontColor);

            rectangle.Inflate(-2, -3);
            rectangle.Offset(1, 1);
            var path = T18.M114(rectangle);
            graphics.DrawPath(SystemPens.Window, path);
            path.Dispose();

            rectangle = Bounds;
            rectangle.Offset(0, -15);
            // The label reads "1 card" for one item and "5 cards" for five.
            TextRenderer.DrawText(graphics, Count + " card" + (Count != 1 ? "s" : string.Empty), AppFonts.NormalFont, rectangle, AppFonts.FontColor, TextFormatFlags.HorizontalCenter);

            base.Draw(e);
        }

        public void M27()
        {
            cards.Clear();
            // Adds one new item for each pair of T23 and T26 values, with rank in the outer loop.
            foreach (T23 rank in Enum.GetValues(typeof(T23)))
            {
                foreach (T26 suit in Enum.GetValues(typeof(T26)))
                {
                    Add(new T31(this, suit, rank));
                }
            }
        }

        public void M28()
        {
            // Runs 10 to 19 passes. Each pass moves randomly chosen items into a new list until
            // the old one is empty, a full random permutation.
            for (var j = random.Next(10, 20); j > 0; j--)
            {
                var tempDeck = new System.Collections.Generic.List<T31>(cards.Count);
                while (cards.Count > 0)
                {
                    T31 card = cards[random.Next(0, cards.Count)];
                    cards.Remove(card);
                    tempDeck.Add(card);
                }
                cards = tempDeck;
            }
        }

        public void M29(T27 hand, int cardNumber, bool flip)
        {
            var card = M26();

            // The target is computed from hand.MainCollection at slot cardNumber before the
            // animation starts. PerformAfter turns the item face up when flip is set and then
            // hands it to hand.
            MoveAnimation animation = new MoveAnimation(card, hand.MainCollection.CalculateCardLocation(cardNumber), cardNumber);
            animation.Type = T29.EaseOutExpo;
            animation.PerformAfter = () =>
            {
                if (flip)
                    card.IsFaceDown = false;
                hand.M132(card);
            };

            animator.M108(animation);
        }
    }
}
