/*
 * Shows the game rules as one label on a dark green fixed-size form, with a CLOSE button whose
 * click closes the form.
 */
using System.Drawing;
using System.Windows.Forms;

namespace N0
{
    /// <summary>
    /// The rules dialog. Closing it only hides it, so the menu shows the same dialog again.
    /// </summary>
    public sealed class T16 : Form
    {
        private Label rulesLabel;
        private GameButton closeButton;

        public T16()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            rulesLabel = new Label();
            closeButton = new GameButton();
            SuspendLayout();
            // 
            // rulesLabel
            // 
            rulesLabel.Bounds = new Rectangle(10, 10, 480, 300);
            rulesLabel.Font = AppFonts.NormalFont;
            rulesLabel.ForeColor = AppFonts.FontColor;
            rulesLabel.Text =
                "TONG-ITS: you against JAYJAY and JOYJOY, with 52 cards.\n\n" +
                "The starter gets 13 cards, the others 12; the rest is the STACK.\n\n" +
                "On your turn GET the top card of the stack, or CHOW the top card of the DUMP " +
                "(only into a meld made with it). Then meld sets (3 or 4 cards of a rank) and runs " +
                "(3 or more cards of a suit in sequence), SAPAW (lay off) cards on any exposed meld, " +
                "and DUMP one card. The starter takes no card on the first turn.\n\n" +
                "With an exposed meld, before taking a card, you may call DRAW, but not on the turn " +
                "after a card was laid off on one of your melds. The others CHALLENGE or FOLD; the " +
                "lowest hand of the caller and the challengers wins.\n\n" +
                "Hand value: ace 1, face cards 10; melds count 0. A player with no exposed meld at " +
                "the end is BURNED. An empty hand is TONG-ITS and wins. An empty stack ends the round " +
                "and the lowest hand wins.\n\n" +
                "Each round every player but the last winner pays 5 into the POT; a player who wins " +
                "twice running (HITS) takes it. Losers pay the winner 10, 15 on tong-its or on a lost " +
                "draw or challenge, and 5 more when burned.\n\n" +
                "Mouse: left-drag a card, right-drag a group of cards.";
            // 
            // closeButton
            // 
            closeButton.Bounds = new Rectangle(212, 316, 75, 23);
            closeButton.Text = "CLOSE";
            closeButton.Click += new System.EventHandler(OnCloseClicked);
            // 
            // T16
            // 
            BackColor = Color.FromArgb(0, 64, 0);
            ClientSize = new Size(500, 350);
            ControlBox = false;
            Controls.Add(closeButton);
            Controls.Add(rulesLabel);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }

        private void OnCloseClicked(object sender, System.EventArgs e)
        {
            Close();
        }
    }
}
