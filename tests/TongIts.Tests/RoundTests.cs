/*
 * End-to-end checks of a round, run through the real window. Each test opens the form and starts a
 * game under its own profile name. It then sets up hands and melds with the Ui helpers and acts by
 * button clicks, drags or direct calls on players. Settlement is checked by exact balances and by
 * the combined money of the players and the pot. Most tests finish with Ui.End, and the profile
 * tests load the saved state back by name.
 */
using System.Drawing;
using System.Linq;
using N0;
using Xunit;

namespace TongIts.Tests
{
    /// <summary>
    /// Turns, draws, tong-its, the exhausted stack and the round's settlement.
    /// </summary>
    public class RoundTests
    {
        /// <summary>
        /// Sums every player's money plus the pot. Settlement should only move money between these
        /// holders, so the total stays fixed.
        /// </summary>
        private static float Money(TongItsGame game)
        {
            return game.players.Sum(p => p.Money) + game.Profile.PotMoney;
        }

        /// <summary>
        /// Builds an exposed three-card set of one rank from the clubs, diamonds and hearts cards.
        /// Ui.Card finds each card wherever it lies, and Ui.Meld turns it face up into a new meld
        /// owned by the player.
        /// </summary>
        private static T20 GiveMeld(TongItsGame game, T10 player, T23 rank)
        {
            return Ui.Meld(player, Ui.Card(game, rank, T26.Clubs), Ui.Card(game, rank, T26.Diamonds), Ui.Card(game, rank, T26.Hearts));
        }

        /// <summary>
        /// The aces meld is built before the hand is emptied, so the human has an exposed meld and
        /// no cards in hand when TONG-ITS! is clicked. This setup is shared by the tong-its, exit
        /// and closing-window tests.
        /// </summary>
        private static void WinByTongIts(TongItsGame game, T13 canvass)
        {
            GiveMeld(game, game.HumanPlayer, T23.Ace);
            Ui.EmptyHand(game, game.HumanPlayer);
            Ui.Click(canvass, "TONG-ITS!");
        }

        [Fact]
        public void TheComputerPlayersTakeTheirTurnsAndPassItBack()
        {
            var form = Ui.Window();
            var canvass = Ui.Canvass(form);
            var game = Ui.Play(canvass, "turns");
            var card = game.HumanPlayer.Hand.MainCollection.TopCard;
            // Dropping the top hand card at this point ends the human's turn, as the next
            // assertion shows. Ui.Drag lands the card 4 pixels up and left of the target.
            Ui.Drag(canvass, Ui.Inside(card), new Point(349, 269));
            Assert.Same(game.Jayjay, game.ActivePlayer);
            // Both computer turns run through the message loop, so this waits up to 60 seconds for
            // play to come back to the human.
            Ui.WaitUntil(() => game.ActivePlayer == game.HumanPlayer, 60);
            Assert.True(game.Jayjay.HasDoneTurn && game.Joyjoy.HasDoneTurn);
            // Card conservation: stack, dump, every hand and every exposed meld together must
            // still hold all 52 cards.
            Assert.Equal(52, Ui.Stack(game).Count + Ui.Dump(game).Count + game.players.Sum(p => p.Hand.TotalCards + p.ExposedMelds.TotalCards));
            Assert.True(Ui.Dump(game).Count >= 1);
            Ui.End(form, game);
        }

        [Fact]
        public void AHumanDrawIsSettledByDone()
        {
            var form = Ui.Window();
            var canvass = Ui.Canvass(form);
            var game = Ui.Play(canvass, "draw");
            GiveMeld(game, game.HumanPlayer, T23.Queen);
            game.HumanPlayer.TakeCard();
            // Invoked by reflection after the extra card is taken, so the turn state, and with it
            // the DRAW! button, reflects the new hand.
            Ui.Call(game, "CheckPlayerOnTurn");
            Assert.True(Ui.Button(canvass, "DRAW!").Enabled);

            Ui.Click(canvass, "DRAW!");
            Assert.Equal(T0.Drawed, game.Profile.CurrentRound.EndType);
            Ui.Click(canvass, "DONE!");
            Assert.Equal(TongItsGame.HUMAN, game.Profile.CurrentRound.Hitter);
            // Both others are burned: 10 and 5 more each.
            Assert.Equal(1025f, game.HumanPlayer.Money);
            Assert.Equal(980f, game.Jayjay.Money);
            Assert.True(Ui.Button(canvass, "START!").Enabled);
            Ui.End(form, game);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AComputerDrawIsAnsweredByChallengeOrFold(bool challenge)
        {
            var form = Ui.Window();
            var canvass = Ui.Canvass(form);
            var game = Ui.Play(canvass, "answer" + challenge);
            GiveMeld(game, game.Jayjay, T23.Two);
            GiveMeld(game, game.HumanPlayer, T23.Three);
            Ui.SetActive(game, TongItsGame.JAYJAY);
            // Hand values are read before Jayjay calls the draw, so the expected winner comes from
            // the hands as they stood at the call.
            int human = game.HumanPlayer.ComputeHandValue(), jayjay = game.Jayjay.ComputeHandValue();
            game.Jayjay.Draw();
            Assert.NotNull(Ui.Button(canvass, "FOLD!"));

            Ui.Click(canvass, challenge ? "CHALLENGE!" : "FOLD!");
            // The caller loses a tie; a folder cannot win.
            bool humanWins = challenge && human <= jayjay;
            Assert.Equal(humanWins ? TongItsGame.HUMAN : TongItsGame.JAYJAY, game.Profile.CurrentRound.Hitter);
            // Three outcomes: the human wins the challenge, loses it, or folds. Each gives a
            // different final balance for the human.
            Assert.Equal(humanWins ? 1025f : challenge ? 980f : 985f, game.HumanPlayer.Money);
            // Whatever the answer, money only moves between players and pot.
            Assert.Equal(3000f, Money(game));
            // Ui.Button returns null when no visible button has that text, so the answer buttons
            // must be hidden once one is clicked.
            Assert.Null(Ui.Button(canvass, "FOLD!"));
            Ui.End(form, game);
        }

        [Fact]
        public void TongItsEndsTheRoundOnlyWithAnEmptyHand()
        {
            var form = Ui.Window();
            var canvass = Ui.Canvass(form);
            var game = Ui.Play(canvass, "tongits");
            // Clicked with the dealt hand still held, so the round must refuse to end and only
            // show the warning.
            Ui.Click(canvass, "TONG-ITS!");
            Assert.Equal("YOU ARE NOT YET TONG-ITS!", Ui.Warning(game));
            Assert.Equal(T0.None, game.Profile.CurrentRound.EndType);

            WinByTongIts(game, canvass);
            Assert.Equal(T0.TongIts, game.Profile.CurrentRound.EndType);
            // 15 from each other player, and 5 more each for being burned.
            Assert.Equal(1035f, game.HumanPlayer.Money);
            Assert.Equal(1, game.Profile.CountTongItsWins(TongItsGame.HUMAN));
            Ui.End(form, game);
        }

        [Fact]
        public void AComputerPlayerWithAnEmptyHandWinsByTongIts()
        {
            var form = Ui.Window();
            var canvass = Ui.Canvass(form);
            var game = Ui.Play(canvass, "cputongits");
            GiveMeld(game, game.Joyjoy, T23.Eight);
            Ui.EmptyHand(game, game.Joyjoy);
            Ui.SetActive(game, TongItsGame.JOYJOY);
            // Joyjoy holds no cards and has an exposed meld, so the decision call should end the
            // round by tong-its.
            game.Joyjoy.TakeCard();
            game.Joyjoy.PerformDecision(Ui.Dump(game), Ui.Stack(game), game.HumanPlayer, game.Jayjay);
            Assert.Equal(T0.TongIts, game.Profile.CurrentRound.EndType);
            Assert.Equal(TongItsGame.JOYJOY, game.Profile.CurrentRound.Hitter);
            Ui.End(form, game);
        }

        [Fact]
        public void AnEmptyStackEndsTheRound()
        {
            var form = Ui.Window();
            var canvass = Ui.Canvass(form);
            var game = Ui.Play(canvass, "exhausted");
            GiveMeld(game, game.HumanPlayer, T23.Jack);
            var stack = Ui.Stack(game);
            // The loop ends only because each Add takes the top card off the stack. With the stack
            // empty, the human's dump at the drag then ends the round.
            while (stack.HasCards)
                Ui.Dump(game).Add(stack.TopCard);
            var card = game.HumanPlayer.Hand.MainCollection.TopCard;
            Ui.Drag(canvass, Ui.Inside(card), new Point(349, 269));
            Assert.Equal(T0.StackExhausted, game.Profile.CurrentRound.EndType);

            Ui.Click(canvass, "DONE!");
            Assert.Equal(TongItsGame.HUMAN, game.Profile.CurrentRound.Hitter);
            Assert.Equal(1025f, game.HumanPlayer.Money);
            Ui.End(form, game);
        }

        [Fact]
        public void ExitSavesTheProfileAndTheMenuShowsItsWin()
        {
            // A fresh profile folder leaves this test's profile as the only one FindTopPerformer
            // can see.
            Ui.FreshProfiles();
            var form = Ui.Window();
            var canvass = Ui.Canvass(form);
            var game = Ui.Play(canvass, "winner");
            WinByTongIts(game, canvass);
            Ui.Click(canvass, "EXIT!");
            Assert.NotNull(Ui.Button(canvass, "PLAY!!!"));
            var saved = Profile.Load("winner");
            Assert.Equal(1035f, saved.LastHumanMoney);
            Assert.Equal("winner", MainMenuScreen.FindTopPerformer().Name);
            form.Close();
        }

        [Fact]
        public void ClosingTheWindowInAnOpenRoundKeepsOnlyTheFinishedRound()
        {
            var form = Ui.Window();
            var canvass = Ui.Canvass(form);
            var game = Ui.Play(canvass, "refund");
            WinByTongIts(game, canvass);
            // Balances and pot are captured at the end of the finished round, before START! opens
            // the next one.
            float human = game.HumanPlayer.Money, joyjoy = game.Joyjoy.Money, pot = game.Profile.PotMoney;
            Ui.Click(canvass, "START!");
            Ui.WaitIdle(game);
            form.Close();
            game.TerminateGame();
            var saved = Profile.Load("refund");
            // Only the finished round is kept in the saved profile. The saved money matches the
            // values captured before the second round began.
            Assert.Single(saved.Rounds);
            Assert.Equal(pot, saved.PotMoney);
            Assert.Equal(human, saved.LastHumanMoney);
            Assert.Equal(joyjoy, saved.LastJoyjoyMoney);
        }
    }
}
