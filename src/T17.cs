using System.Drawing;
using System.Windows.Forms;

namespace N0
{
    /// <summary>
    /// The main window: a fixed 800 x 600 client area filled by one canvass.
    /// </summary>
    public sealed class T17 : Form
    {
        private T13 canvass;

        public T17()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            canvass = new T13();
            SuspendLayout();
            canvass.Dock = DockStyle.Fill;
            ClientSize = new Size(800, 600);
            Controls.Add(canvass);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            FormClosing += OnFormClosing;
            ResumeLayout(false);
        }

        /// <summary>
        /// Leaving the window leaves the game as EXIT! does: an open round is given back and the
        /// profile is saved.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            canvass.M101();
        }
    }
}
