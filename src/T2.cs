/*
 * Lists the saved profiles as the files found in T12.AppDataPath, lets the player pick one or type
 * a new name, and deletes a picked profile. Picking a list item copies it into the text box, so OK
 * reads only the text box. OK sets ProfileName before DialogResult, so the caller can read the
 * name once the dialog closes.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace N0
{
    /// <summary>
    /// The profile dialog opened by PLAY. It lists the saved profiles and takes a new name; OK
    /// answers DialogResult.OK only for a name that can be a file name.
    /// </summary>
    public sealed class T2 : Form
    {
        private ListBox profileList;
        private TextBox nameTextBox;
        private GameButton okButton;
        private GameButton cancelButton;
        private GameButton deleteButton;

        public T2()
        {
            InitializeComponent();
            LoadProfiles();
        }

        public string ProfileName { get; private set; }

        private void InitializeComponent()
        {
            profileList = new ListBox();
            nameTextBox = new TextBox();
            okButton = new GameButton();
            cancelButton = new GameButton();
            deleteButton = new GameButton();
            SuspendLayout();
            // 
            // profileList
            // 
            profileList.Bounds = new Rectangle(10, 10, 260, 150);
            profileList.ForeColor = AppFonts.FontColor;
            profileList.SelectedIndexChanged += new System.EventHandler(OnProfileSelected);
            // 
            // nameTextBox
            // 
            nameTextBox.Bounds = new Rectangle(10, 170, 260, 20);
            // 
            // okButton
            // 
            okButton.Bounds = new Rectangle(10, 200, 80, 23);
            okButton.Text = "OK";
            okButton.Click += new System.EventHandler(OnOkClicked);
            // 
            // cancelButton
            // 
            cancelButton.Bounds = new Rectangle(100, 200, 80, 23);
            cancelButton.Text = "CANCEL";
            cancelButton.Click += new System.EventHandler(OnCancelClicked);
            // 
            // deleteButton
            // 
            deleteButton.Bounds = new Rectangle(190, 200, 80, 23);
            deleteButton.Text = "DELETE";
            deleteButton.Click += new System.EventHandler(OnDeleteClicked);
            // 
            // T2
            // 
            BackColor = Color.FromArgb(0, 64, 0);
            ClientSize = new Size(280, 233);
            ControlBox = false;
            Controls.Add(profileList);
            Controls.Add(nameTextBox);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            Controls.Add(deleteButton);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }

        private void LoadProfiles()
        {
            profileList.Items.Clear();
            // Only files ending in the profile extension are listed, and without that extension,
            // so each item is the bare name that is passed on to Profile.Delete.
            foreach (string file in Directory.GetFiles(T12.AppDataPath, "*" + T12.ProfileExtension))
                profileList.Items.Add(Path.GetFileNameWithoutExtension(file));
        }

        private void OnProfileSelected(object sender, System.EventArgs e)
        {
            if (profileList.SelectedItem != null)
                nameTextBox.Text = (string)profileList.SelectedItem;
        }

        private void OnOkClicked(object sender, System.EventArgs e)
        {
            string name = nameTextBox.Text.Trim();
            // An empty name, or one with a character that a file name cannot hold, returns without
            // setting DialogResult, which leaves the dialog open.
            if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
                return;
            ProfileName = name;
            DialogResult = DialogResult.OK;
        }

        private void OnCancelClicked(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void OnDeleteClicked(object sender, System.EventArgs e)
        {
            if (profileList.SelectedItem == null)
                return;
            Profile.Delete((string)profileList.SelectedItem);
            nameTextBox.Text = "";
            LoadProfiles();
        }
    }
}
