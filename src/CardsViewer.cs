/*
 * Renders a card collection into a fresh bitmap and installs it as the control's stretched
 * background image, disposing the previous image first. Cards are laid out in a grid of seven per
 * row with 3-pixel gaps.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using N0;

namespace N0
{
    public class CardsViewer : Control
    {
        public CardsViewer() { }

        public void ShowCards(T6 cards)
        {
            if (BackgroundImage != null)
            {
                BackgroundImage.Dispose();
            }

            Image image = new Bitmap(Size.Width, Size.Height);
            using (Graphics graphics = Graphics.FromImage(image))
            {
                int x = 3, y = 3;

                for (Int32 i = 0; i < cards.Count; i++)
                {
                    // Every seventh card after the first wraps to a new row. For example, index 7
                    // goes back to x = 3 and moves down by one card height plus the 3-pixel gap.
                    if ((i % 7 == 0) && (i > 0))
                    {
                        x = 3;
                        y += T31.CardSize.Height + 3;
                    }

                    Rectangle rect = new Rectangle(x, y, T31.CardSize.Width, T31.CardSize.Height);
                    Image cardFace = T3.M8(cards[i]);

                    graphics.DrawImage(cardFace, rect, T18.M113(cardFace), GraphicsUnit.Pixel);

                    x += T31.CardSize.Width + 3;
                }

                graphics.Save();
            }

            BackgroundImage = image;
            BackgroundImageLayout = ImageLayout.Stretch;
        }
    }
}
