/*
 * Shows the credits picture with invisible clickable regions laid over it, plus a BACK button. Six
 * transparent labels sit at fixed pixel rectangles that match spots in the background image. They
 * share one click handler, which tells them apart by the sender reference and opens a web page or
 * mail link through the shell. The screen paints nothing itself, and callers learn about leaving
 * through the Exit event, which attaches straight to the button.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using N0;
using N0.N1;

namespace N0
{
    public class CreditsScreen : T8
    {
        private GameButton exitButton = new GameButton();
        private Label blogLabel = new Label();
        private Label wikiLabel = new Label();
        private Label bobLabel = new Label();
        private Label angLabel = new Label();
        private Label mailLabel = new Label();
        private Label paypalLabel = new Label();
        
        public CreditsScreen(T13 canvass)
            : base(canvass)
        {
            BackgroundImage = N0.N1.Resources.Credits;
            
            exitButton.Text = "BACK";
            exitButton.CornerRadius = 10;
            exitButton.Font = AppFonts.TitleFont;
            exitButton.Bounds = new Rectangle(350, 520, 100, 30);
            
            // AutoSize is off so the fixed Bounds, not the empty text, decide the clickable area.
            // The transparent back color lets the image show through.
            blogLabel.AutoSize = false;
            blogLabel.BackColor = Color.Transparent;
            blogLabel.Bounds = new Rectangle(172, 402, 185, 21);
            blogLabel.Cursor = Cursors.Hand;
            blogLabel.Click += new EventHandler(OnLinkClicked);
            
            wikiLabel.AutoSize = false;
            wikiLabel.BackColor = Color.Transparent;
            wikiLabel.Bounds = new Rectangle(344, 316, 219, 22);
            wikiLabel.Cursor = Cursors.Hand;
            wikiLabel.Click += new EventHandler(OnLinkClicked);
            
            bobLabel.AutoSize = false;
            bobLabel.BackColor = Color.Transparent;
            bobLabel.Bounds = new Rectangle(458, 343, 107, 24);
            bobLabel.Cursor = Cursors.Hand;
            bobLabel.Click += new EventHandler(OnLinkClicked);
            
            angLabel.AutoSize = false;
            angLabel.BackColor = Color.Transparent;
            angLabel.Bounds = new Rectangle(481, 285, 86, 22);
            angLabel.Cursor = Cursors.Hand;
            angLabel.Click += new EventHandler(OnLinkClicked);
            
            mailLabel.AutoSize = false;
            mailLabel.BackColor = Color.Transparent;
            mailLabel.Bounds = new Rectangle(520, 102, 179, 25);
            mailLabel.Cursor = Cursors.Hand;
            mailLabel.Click += new EventHandler(OnLinkClicked);
            
            paypalLabel.AutoSize = false;
            paypalLabel.BackColor = Color.Transparent;
            paypalLabel.Bounds = new Rectangle(115, 580, 685, 20);
            paypalLabel.Cursor = Cursors.Hand;
            paypalLabel.Click += new EventHandler(OnLinkClicked);
            
            Controls.Add(blogLabel);
            Controls.Add(wikiLabel);
            Controls.Add(bobLabel);
            Controls.Add(angLabel);
            Controls.Add(mailLabel);
            Controls.Add(paypalLabel);
            Controls.Add(exitButton);
        }
        
        /// <summary>
        /// Handlers are added to the button's own Click event, so they run on a real click and on
        /// SimulateClick alike.
        /// </summary>
        public event EventHandler Exit
        {
            add { exitButton.Click += value; }
            remove { exitButton.Click -= value; }
        }
        
        private void OnLinkClicked(Object sender, EventArgs e)
        {
            // Process.Start hands each link to the system's default handler. Any exception it
            // throws, such as when no program is registered for the link, is reported in a message
            // box instead of escaping the UI event.
            try
            {
                if (sender == blogLabel)
                {
                    Process.Start("http://www.devblog.example");
                }
                else if (sender == wikiLabel)
                {
                    Process.Start("http://www.en.wikipedia.org/wiki/Tong-its");
                }
                else if (sender == bobLabel)
                {
                    Process.Start("http://www.graphics-tips.example");
                }
                else if (sender == angLabel)
                {
                    Process.Start("http://www.polygon-tools.example");
                }
                else if (sender == mailLabel)
                {
                    Process.Start("mailto:developer@mail.example");
                }
                else if (sender == paypalLabel)
                {
                    // Leaves the screen first by firing the exit button's Click, so Exit
                    // subscribers run before the message box appears.
                    exitButton.SimulateClick();
                    MessageBox.Show("Click on the PAYPAL button. Thank you.", "Donate through PAYPAL", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        

        /// <summary>
        /// Empty because the background image and the child controls supply everything visible.
        /// </summary>
        public override void Draw(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Releases the seven child controls created in the field initializers.
        /// </summary>
        public override void Dispose()
        {
            exitButton.Dispose();
            blogLabel.Dispose();
            wikiLabel.Dispose();
            bobLabel.Dispose();
            angLabel.Dispose();
            mailLabel.Dispose();
            paypalLabel.Dispose();
        }
    }
}
