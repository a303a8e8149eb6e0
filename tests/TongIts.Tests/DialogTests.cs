/*
 * xUnit tests of the profile, rules, statistics and cards dialogs. Each dialog is handled by a
 * lambda set up before the click that opens it: the lambda reads or works the dialog's controls
 * and closes it with a button, storing what it read in locals that the asserts after the click
 * check. Profile files are written and checked through T12's path and Profile's Save, Load and
 * Delete.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using N0;
using Xunit;

namespace TongIts.Tests
{
    /// <summary>
    /// The profile, rules, statistics and cards dialogs, opened from the menu and the game.
    /// </summary>
    public class DialogTests
    {
        private static string ProfileFile(string name)
        {
            // Same path that T2 lists: the profile directory, the name and the profile extension.
            return Path.Combine(T12.AppDataPath, name + T12.ProfileExtension);
        }

        [Fact]
        public void ANewProfileStartsTheGameWithAThousandEach()
        {
            Ui.FreshProfiles();
            var form = Ui.Window();
            var game = Ui.Play(Ui.Canvass(form), "newcomer");
            Assert.True(File.Exists(ProfileFile("newcomer")));
            Assert.Equal("newcomer", game.Profile.Name);
            // A new profile is saved at once, holding 1000 for Jayjay.
            Assert.Equal(1000f, Profile.Load("newcomer").LastJayjayMoney);
            Ui.End(form, game);
        }

        [Fact]
        public void ASavedProfileChosenInTheListLoadsItsMoneyAndRounds()
        {
            Ui.FreshProfiles();
            var saved = new Profile("veteran") { LastHumanMoney = 1234 };
            saved.Rounds.Add(new T25 { EndType = T0.TongIts, Hitter = 0 });
            Profile.Save(saved);
            var form = Ui.Window();
            var canvass = Ui.Canvass(form);
            Ui.WhenShown<T2>(d =>
            {
                var list = Ui.Get<ListBox>(d, "profileList");
                // Selecting the item fills the name box through OnProfileSelected, so OK plays as
                // veteran.
                list.SelectedIndex = list.Items.IndexOf("veteran");
                Ui.Click(d, "OK");
            });
            Ui.Click(canvass, "PLAY!!!");
            var game = Ui.Get<TongItsGame>(canvass, "gameScreen");
            Ui.WaitIdle(game);
            // The saved 1234 less the 5 paid into the pot at the deal gives 1229, and the new
            // round joins the saved one.
            Assert.Equal(1229f, game.HumanPlayer.Money);
            Assert.Equal(2, game.Profile.Rounds.Count);
            Ui.End(form, game);
        }

        [Fact]
        public void AnEmptyNameKeepsTheDialogOpenAndCancelLeavesTheMenu()
        {
            var form = Ui.Window();
            var canvass = Ui.Canvass(form);
            bool stayedOpen = false;
            Ui.WhenShown<T2>(d =>
            {
                // OK with the empty name box leaves the dialog open, so Visible is still true
                // here.
                Ui.Click(d, "OK");
                stayedOpen = d.Visible;
                Ui.Click(d, "CANCEL");
            });
            Ui.Click(canvass, "PLAY!!!");
            Assert.True(stayedOpen);
            // Cancel returns to the menu, whose PLAY!!! button is still there.
            Assert.NotNull(Ui.Button(canvass, "PLAY!!!"));
            form.Close();
        }

        [Fact]
        public void DeleteRemovesTheChosenProfile()
        {
            Ui.FreshProfiles();
            Profile.Save(new Profile("gone"));
            Profile.Save(new Profile("kept"));
            var form = Ui.Window();
            object[] left = null;
            Ui.WhenShown<T2>(d =>
            {
                var list = Ui.Get<ListBox>(d, "profileList");
                list.SelectedIndex = list.Items.IndexOf("gone");
                Ui.Click(d, "DELETE");
                // The list is reloaded after the delete, so only the other profile is left.
                left = list.Items.Cast<object>().ToArray();
                Ui.Click(d, "CANCEL");
            });
            Ui.Click(Ui.Canvass(form), "PLAY!!!");
            Assert.Equal(new object[] { "kept" }, left);
            Assert.False(File.Exists(ProfileFile("gone")));
            form.Close();
        }

        [Fact]
        public void HelpShowsTheRulesOnTheMenuAndInTheGame()
        {
            var form = Ui.Window();
            var canvass = Ui.Canvass(form);
            string rules = null;
            Ui.WhenShown<T16>(d =>
            {
                rules = Ui.Get<Label>(d, "rulesLabel").Text;
                Ui.Click(d, "CLOSE");
            });
            Ui.Click(canvass, "HELP");
            // The same rules dialog opens from the menu and, below, from a running game.
            Assert.Contains("TONG-ITS", rules);

            var game = Ui.Play(canvass, "helped");
            rules = null;
            Ui.WhenShown<T16>(d =>
            {
                rules = Ui.Get<Label>(d, "rulesLabel").Text;
                Ui.Click(d, "CLOSE");
            });
            Ui.Click(canvass, "HELP");
            Assert.Contains("BURNED", rules);
            Ui.End(form, game);
        }

        [Fact]
        public void StatsShowsEachPlayersRecord()
        {
            Ui.FreshProfiles();
            var saved = new Profile("stats");
            saved.Rounds.Add(new T25 { EndType = T0.Drawed, Hitter = 1, YouBurned = true });
            saved.Rounds.Add(new T25 { EndType = T0.StackExhausted, Hitter = 0 });
            Profile.Save(saved);
            var form = Ui.Window();
            var canvass = Ui.Canvass(form);
            var game = Ui.Play(canvass, "stats");
            string[][] rows = null;
            string rounds = null;
            Ui.WhenShown<StatisticsDialog>(d =>
            {
                rows = Ui.Get<ListView>(d, "statsListView").Items.Cast<ListViewItem>()
                    .Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray();
                rounds = Ui.Get<Label>(d, "roundsLabel").Text;
                Ui.Click(d, "CLOSE");
            });
            Ui.Click(canvass, "STATS");
            // Round one is Jayjay's draw win with the human burned, round two the human's stack
            // win, so each has one win and one loss; 995 is formatted with the same currency
            // format as the dialog.
            Assert.Equal(new[] { "stats", "1", "1", "1", "0", "0", "1", 995f.ToString("C") }, rows[0]);
            // Jayjay's money is left out by comparing only the first seven cells.
            Assert.Equal(new[] { "JAYJAY", "1", "1", "0", "1", "0", "0" }, rows[1].Take(7));
            // Two saved rounds and the one this game started.
            Assert.Equal("ROUNDS: 3", rounds);
            Ui.End(form, game);
        }

        [Fact]
        public void ViewStackShowsThePileAfterTheRound()
        {
            var form = Ui.Window();
            var canvass = Ui.Canvass(form);
            var game = Ui.Play(canvass, "viewer");
            Ui.Meld(game.HumanPlayer, Ui.Card(game, T23.Four, T26.Clubs), Ui.Card(game, T23.Four, T26.Hearts), Ui.Card(game, T23.Four, T26.Spades));
            game.HumanPlayer.TakeCard();
            // With an exposed set of fours and a fresh turn the human calls DRAW!; DONE! then ends
            // the round, which enables VIEW STACK!.
            Ui.Click(canvass, "DRAW!");
            Ui.Click(canvass, "DONE!");
            Assert.True(Ui.Button(canvass, "VIEW STACK!").Enabled);
            bool shown = false;
            Ui.WhenShown<CardsDialog>(d =>
            {
                // The viewer shows the pile as its background image.
                shown = Ui.Get<CardsViewer>(d, "cardsControl").BackgroundImage != null;
                Ui.Click(d, "CLOSE");
            });
            Ui.Click(canvass, "VIEW STACK!");
            Assert.True(shown);
            Ui.End(form, game);
        }
    }
}
