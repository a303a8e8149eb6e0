/*
 * Draws a rounded, semi-transparent button whose look follows Enabled plus the pressed and hovered
 * flags set by the mouse overrides. Mouse down and mouse enter also call into the media service
 * looked up from ServiceLocator. OnPaint builds the outline through T18.M115, fills it according
 * to state, draws the border and centers the text.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using N0;

namespace N0
{
    public class GameButton : ButtonBase
    {
        private Boolean hovered;
        private Boolean pressed;
        private T28 media = (T28)ServiceLocator.GetService(typeof(T28));

        public GameButton()
        {
            // User painting with double buffering and a transparent back color lets the screen
            // behind show around the rounded shape. Turning Selectable off keeps the button from
            // taking keyboard focus.
            SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.Selectable, false);

            BackColor = Color.Transparent;
            Font = AppFonts.NormalFont;
            Text = "BUTTON!";
            
            CornerRadius = 7;
            
            Cursor = Cursors.Hand;
        }
        
        public Int32 CornerRadius { get; set; }
        
        /// <summary>
        /// Raises Click without a mouse, so every Click subscriber runs as if the user had clicked.
        /// </summary>
        public void SimulateClick() { OnClick(EventArgs.Empty); }
        
        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            media.M160();
            base.OnMouseDown(mevent);
            pressed = true;
        }
        
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
            pressed = false;
            // Repaints after clearing the pressed flag so the pressed fill and the text shift go
            // away.
            Invalidate();
        }
        
        protected override void OnMouseEnter(EventArgs eventargs)
        {
            media.M159();
            base.OnMouseEnter(eventargs);
            hovered = true;
        }
        
        protected override void OnMouseLeave(EventArgs eventargs)
        {
            base.OnMouseLeave(eventargs);
            hovered = false;
        }
        
        protected override void OnPaint(PaintEventArgs pevent)
        {
            InvokePaintBackground(this, pevent);

            Graphics g = pevent.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            
            // this region contracts
            Rectangle region = ClientRectangle;
            // Shrinking by 2 pixels on each side keeps the antialiased outline inside the client
            // area.
            region.Inflate(-2, -2);

            // draws shape of region
            GraphicsPath shape = T18.M115(region, CornerRadius);

            // Text is yellow only when the button is enabled and not hovered; hovered and disabled
            // buttons both get dark gray text.
            if (Enabled == true)
            {
                // Pressed takes priority over hovered. A disabled button gets no fill at all, only
                // a dark gray outline.
                if (pressed == true)
                {
                    using (SolidBrush brush = new SolidBrush(Color.FromArgb(150, Color.White)))
                        g.FillPath(brush, shape);
                }
                else if (hovered == true)
                {
                    using (LinearGradientBrush brush = new LinearGradientBrush(region, Color.FromArgb(100, Color.Lime), Color.FromArgb(100, Color.WhiteSmoke), 90))
                        g.FillPath(brush, shape);
                }
                else
                {
                    using (LinearGradientBrush brush = new LinearGradientBrush(region, Color.FromArgb(200, Color.ForestGreen), Color.FromArgb(50, Color.LightGreen), 90))
                        g.FillPath(brush, shape);
                }
            }

            // draw border
            if (Enabled == true)
                g.DrawPath(Pens.White, shape);
            else
                g.DrawPath(Pens.DarkGray, shape);

            // the text shift
            if (pressed == true)
                region.Offset(1, 1);
            
            // send text where is should be
            TextRenderer.DrawText(pevent.Graphics, Text, Font, region, Enabled == true && !hovered ? AppFonts.FontColor : Color.FromArgb(64, 64, 64), TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis);
            // Releases the outline path; every paint pass builds a new one.
            shape.Dispose();
        }
    }
}
