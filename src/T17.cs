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
            ResumeLayout(false);
        }
    }
}
