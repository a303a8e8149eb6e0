/*
 * Fills a details list view with one row per player, reading each count from the profile by player
 * index and the money from the player object, sets the round count label and then shows the form
 * modally.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using N0;

namespace TongIts
{
    /// <summary>
    /// Shows each player's record in the profile, with the money and the number of rounds.
    /// </summary>
    public class StatisticsDialog : Form
    {
        private ListView statsListView;
        private Label roundsLabel;
        private GameButton closeButton;

        public StatisticsDialog()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            statsListView = new ListView();
            roundsLabel = new Label();
            closeButton = new GameButton();
            SuspendLayout();
            // 
            // statsListView
            // 
            statsListView.Bounds = new Rectangle(5, 5, 690, 90);
            statsListView.View = View.Details;
            statsListView.BackColor = Color.FromArgb(0, 64, 0);
            statsListView.ForeColor = AppFonts.FontColor;
            statsListView.Font = AppFonts.NormalFont;
            foreach (string column in new[] { "PLAYER", "WINS", "LOSSES", "BURNS", "DRAW WINS", "TONG-ITS WINS", "STACK WINS", "MONEY" })
                statsListView.Columns.Add(column, 85);
            // 
            // roundsLabel
            // 
            roundsLabel.Bounds = new Rectangle(5, 100, 200, 23);
            roundsLabel.Font = AppFonts.TitleFont;
            roundsLabel.ForeColor = AppFonts.FontColor;
            // 
            // closeButton
            // 
            closeButton.Bounds = new Rectangle(312, 100, 75, 23);
            closeButton.Text = "CLOSE";
            closeButton.Click += new EventHandler(OnCloseClicked);
            // 
            // StatisticsDialog
            // 
            BackColor = Color.FromArgb(0, 64, 0);
            ClientSize = new Size(700, 130);
            ControlBox = false;
            Controls.Add(statsListView);
            Controls.Add(roundsLabel);
            Controls.Add(closeButton);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }

        /// <summary>
        /// Player i of the array is player index i of the profile; the human shows under the
        /// profile's name.
        /// </summary>
        public void ShowStatistics(Profile profile, T10[] players)
        {
            statsListView.Items.Clear();
            for (int i = 0; i < players.Length; i++)
            {
                // Cells follow the column headers: name, wins, losses, burns, draw wins, tong-its
                // wins, stack wins, then money in the current culture's currency format. Row 0
                // takes the profile's name instead of the player's.
                statsListView.Items.Add(new ListViewItem(new[]
                {
                    i == 0 ? profile.Name : players[i].Name,
                    profile.CountWins(i).ToString(),
                    profile.CountLosses(i).ToString(),
                    profile.CountBurns(i).ToString(),
                    profile.CountDrawWins(i).ToString(),
                    profile.CountTongItsWins(i).ToString(),
                    profile.CountStackExhaustedWins(i).ToString(),
                    players[i].Money.ToString("C")
                }));
            }
            roundsLabel.Text = "ROUNDS: " + profile.Rounds.Count;
            // ShowDialog returns only once CLOSE closes the form.
            ShowDialog();
        }

        private void OnCloseClicked(object sender, EventArgs e)
        {
            Close();
        }
    }
}
