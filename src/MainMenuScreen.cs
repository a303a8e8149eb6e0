/*
 * Builds the main menu from a background picture, play, help, credits and exit buttons, two
 * picture links and a transparent label link. It also paints two bands, one with the best saved
 * profile and one with the version. Play, Exit and Credits are events that attach straight to the
 * matching button, while help, like, donate and blog clicks are handled here. Draw repaints a band
 * only when the clip rectangle touches it. FindTopPerformer scans the saved profile files to pick
 * whose summary to show.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using N0;
using N0.N1;
using System.IO;

namespace N0
{
    public class MainMenuScreen : T8
    {
        /// <summary>
        /// These are fixed bands in screen pixels; each is darkened with 80-alpha black before its
        /// text is centered on it.
        /// </summary>
        private Rectangle topPerformerRectangle = new Rectangle(0, 30, 800, 50);
        private Rectangle versionRectangle = new Rectangle(0, 270, 800, 35);

        /// <summary>
        /// Created with the screen and reused for every ShowRules call.
        /// </summary>
        private T16 rulesDialog = new T16();
        private GameButton playButton = new GameButton();
        private GameButton helpButton = new GameButton();
        private GameButton creditsButton = new GameButton();
        private GameButton exitButton = new GameButton();
        private PictureBox donatePicBox = new PictureBox();
        private PictureBox likePicBox = new PictureBox();
        private Label blogLabel = new Label();
        
        public MainMenuScreen(T13 canvass)
            : base(canvass)
        {
            BackgroundImage = N0.N1.Resources.MenuScreen;

            playButton.Text = "PLAY!!!";
            playButton.Font = AppFonts.BigFont;
            playButton.CornerRadius = 10;
            playButton.Bounds = new Rectangle(300, 470, 200, 50);

            helpButton.Text = "HELP";
            helpButton.Font = AppFonts.TitleFont;
            helpButton.Bounds = new Rectangle(190, 480, 100, 30);
            helpButton.Click += new EventHandler(OnHelpClicked);

            creditsButton.Text = "CREDITS";
            creditsButton.Font = AppFonts.TitleFont;
            creditsButton.Bounds = new Rectangle(510, 480, 100, 30);
            
            likePicBox.Image = N0.N1.Resources.FBLike;
            likePicBox.BackColor = Color.Transparent;
            likePicBox.BorderStyle = BorderStyle.FixedSingle;
            likePicBox.SizeMode = PictureBoxSizeMode.StretchImage;
            likePicBox.Bounds = new Rectangle(5, 510, 150, 40);
            likePicBox.Cursor = Cursors.Hand;
            likePicBox.Click += new EventHandler(OnLikeClicked);

            donatePicBox.Image = N0.N1.Resources.Donate;
            donatePicBox.BackColor = Color.Transparent;
            donatePicBox.SizeMode = PictureBoxSizeMode.StretchImage;
            donatePicBox.Bounds = new Rectangle(5, 555, 150, 40);
            donatePicBox.Cursor = Cursors.Hand;
            donatePicBox.Click += new EventHandler(OnDonateClicked);
            
            exitButton.Text = "EXIT";
            exitButton.Font = AppFonts.TitleFont;
            exitButton.Bounds = new Rectangle(350, 530, 100, 30);

            // With AutoSize off, the fixed Bounds define the clickable area over the background
            // image.
            blogLabel.AutoSize = false;
            blogLabel.Bounds = new Rectangle(425, 580, 194, 19);
            blogLabel.Cursor = Cursors.Hand;
            blogLabel.BackColor = Color.Transparent;
            blogLabel.Click += new EventHandler(OnBlogClicked);

            Controls.Add(blogLabel);
            Controls.Add(playButton);
            Controls.Add(helpButton);
            Controls.Add(creditsButton);
            Controls.Add(likePicBox);
            Controls.Add(donatePicBox);
            Controls.Add(exitButton);
        }

        public event EventHandler Play
        {
            add { playButton.Click += value; }
            remove { playButton.Click -= value; }
        }
        
        public event EventHandler Exit
        {
            add { exitButton.Click += value; }
            remove { exitButton.Click -= value; }
        }
        
        public event EventHandler Credits
        {
            add { creditsButton.Click += value; }
            remove { creditsButton.Click -= value; }
        }
        
        private void OnLikeClicked(Object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://social.example/pages/card-game-page");
        }
        
        private void OnBlogClicked(Object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://devblog.example");
        }

        private void OnHelpClicked(Object sender, EventArgs e)
        {
            ShowRules();
        }
        
        /// <summary>
        /// ShowDialog blocks until the rules dialog closes. The method is public so callers outside
        /// the menu can open the rules too.
        /// </summary>
        public void ShowRules()
        {
            rulesDialog.ShowDialog();
        }
        
        private void OnDonateClicked(Object sender, EventArgs e)
        {
            // Opens the donation page through the shell's default handler.
            System.Diagnostics.Process.Start("https://www.paypal.com/cgi-bin/webscr?cmd=_donations&business=developer@mail.example&lc=PHL&item_name=Donation&currency_code=USD&bn=PP%2dDonationsBF");
        }

        public sealed override void Draw(PaintEventArgs e)
        {
            // Checking the clip first skips the file scan and the drawing when only other parts of
            // the screen are being repainted.
            if (e.ClipRectangle.IntersectsWith(topPerformerRectangle) == true)
            {
                using (SolidBrush semiTransparentBrush = new SolidBrush(Color.FromArgb(80, Color.Black)))
                    e.Graphics.FillRectangle(semiTransparentBrush, topPerformerRectangle);

                // Every repaint that touches this band re-reads all profile files from disk.
                Profile topPerformer = MainMenuScreen.FindTopPerformer();
                if (topPerformer == null)
                    TextRenderer.DrawText(e.Graphics, "No Top Scorer Yet!", AppFonts.MessageFont, topPerformerRectangle, AppFonts.FontColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                else
                    TextRenderer.DrawText(e.Graphics, "TOPPER: " + topPerformer.ToString(), AppFonts.BigFont, topPerformerRectangle, AppFonts.FontColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            }

            if (e.ClipRectangle.IntersectsWith(versionRectangle) == true)
            {
                using (SolidBrush semiTransparentBrush = new SolidBrush(Color.FromArgb(80, Color.Black)))
                    e.Graphics.FillRectangle(semiTransparentBrush, versionRectangle);

                TextRenderer.DrawText(e.Graphics, "VERSION " + T12.Version, AppFonts.BigFont, versionRectangle, AppFonts.FontColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }

        /// <summary>
        /// Disposes the seven child controls and the rules dialog this screen created.
        /// </summary>
        public sealed override void Dispose()
        {
            playButton.Dispose();
            helpButton.Dispose();
            creditsButton.Dispose();
            donatePicBox.Dispose();
            likePicBox.Dispose();
            blogLabel.Dispose();
            exitButton.Dispose();

            rulesDialog.Dispose();
        }

        /// <summary>
        /// The first profile loaded is always taken, and after that only a strictly higher
        /// WinningPercent replaces it, so on a tie the file listed first by Directory.GetFiles
        /// stays. For example, files A 0.50, B 0.50 and C 0.25 give A. Returns null when no file
        /// loads or the best percent is 0.
        /// </summary>
        public static Profile FindTopPerformer()
        {
            Profile topPerformer = null;
            float highestPercent = 0;

            // Each name is passed to Profile.Load without its extension, because Load rebuilds the
            // path from the name.
            String[] finels = Directory.GetFiles(T12.AppDataPath, "*" + T12.ProfileExtension);
            for (int i = 0; i < finels.Length; i++)
            {
                // A file that fails to load or deserialize is skipped and the scan goes on.
                try
                {
                    Profile profile = Profile.Load(Path.GetFileNameWithoutExtension(finels[i]));

                    if (topPerformer == null || (profile.WinningPercent > highestPercent))
                    {
                        topPerformer = profile;
                        highestPercent = profile.WinningPercent;
                    }
                }
                catch (Exception) { }
            }

            // A best score of zero means nobody has won a round, which Draw shows as no top
            // scorer.
            if (topPerformer != null && topPerformer.WinningPercent == 0.0f)
                return null;

            return topPerformer;
        }
    }
}
