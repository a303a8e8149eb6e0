/*
 * xUnit tests of the human's card moves: each starts a game under its own profile name, drags
 * cards on the canvass with the mouse, and checks where the cards end up, the warning shown and
 * whose turn it is.
 */
using System.Drawing;
using System.Linq;
using N0;
using Xunit;

namespace TongIts.Tests
{
    /// <summary>
    /// The deal and the human's moves with the cards, dragged on the canvass.
    /// </summary>
    public class CardTests
    {
        /// <summary>
        /// A drop at this canvass point lands in the human's hand, as the tests that take a card
        /// from the stack show.
        /// </summary>
        private static readonly Point HandSpot = new Point(604, 504);

        [Fact]
        public void StartDealsTheCardsAndFillsThePot()
        {
            var form = Ui.Window();
            var game = Ui.Play(Ui.Canvass(form), "deal");
            Assert.Equal(13, game.HumanPlayer.Hand.TotalCards);
            Assert.Equal(12, game.Jayjay.Hand.TotalCards);
            Assert.Equal(12, game.Joyjoy.Hand.TotalCards);
            // 52 cards less 13 + 12 + 12 dealt leaves 15 in the stack.
            Assert.Equal(15, Ui.Stack(game).Count);
            Assert.False(game.HumanPlayer.Hand.MainCollection.M15().Any(c => c.IsFaceDown));
            Assert.True(game.Jayjay.Hand.MainCollection.M15().All(c => c.IsFaceDown));
            // Three payments of 5 make the pot of 15, and the human's 995 is 1000 less that 5.
            Assert.Equal(15f, game.Profile.PotMoney);
            Assert.Equal(995f, game.HumanPlayer.Money);
            Ui.End(form, game);
        }

        [Fact]
        public void TheStarterCannotTakeFromTheStack()
        {
            var form = Ui.Window();
            var canvass = Ui.Canvass(form);
            var game = Ui.Play(canvass, "first");
            var stack = Ui.Stack(game);
            var top = stack.TopCard;
            // The starter may not take a card, so the drop is rejected and the card goes back to
            // its place on the stack.
            Ui.Drag(canvass, Ui.Inside(top), HandSpot);
            Assert.Equal("You are the FIRST. Drop a card to DUMP.", Ui.Warning(game));
            Assert.Same(stack, top.Container);
            Assert.Equal(stack.Location, top.Location);
            Ui.End(form, game);
        }

        [Fact]
        public void GetFromTheStackThenDumpPassesTheTurn()
        {
            var form = Ui.Window();
            var canvass = Ui.Canvass(form);
            var game = Ui.Play(canvass, "get");
            // TakeCard clears the turn flags, so the human has no new card yet and a dump is
            // refused with the warning below.
            game.HumanPlayer.TakeCard();
            var hand = game.HumanPlayer.Hand;
            var card = hand.MainCollection[0];
            Ui.Drag(canvass, Ui.Inside(card), Ui.Inside(Ui.Dump(game)));
            Assert.Equal("You must CHOW or GET a new card\nfrom the stack.", Ui.Warning(game));
            Assert.True(hand.HasCard(card));

            var taken = Ui.Stack(game).TopCard;
            Ui.Drag(canvass, Ui.Inside(taken), HandSpot);
            Assert.True(hand.HasCard(taken));
            Assert.False(taken.IsFaceDown);
            // 13 dealt plus the card taken.
            Assert.Equal(14, hand.TotalCards);

            // This point lies on the dump; dumping brings the hand back to 13 and passes the turn
            // to Jayjay.
            Ui.Drag(canvass, Ui.Inside(taken), new Point(349, 269));
            Assert.Same(taken, Ui.Dump(game).TopCard);
            Assert.Equal(13, hand.TotalCards);
            Assert.Same(game.Jayjay, game.ActivePlayer);
            Ui.End(form, game);
        }

        [Fact]
        public void AChowedCardIsMeldedWithItsGroup()
        {
            var form = Ui.Window();
            var canvass = Ui.Canvass(form);
            var game = Ui.Play(canvass, "chow");
            var human = game.HumanPlayer;
            human.TakeCard();
            var group = Ui.Group(game, human, new Point(500, 520), Ui.Card(game, T23.Six, T26.Hearts), Ui.Card(game, T23.Seven, T26.Hearts));
            var five = Ui.Card(game, T23.Five, T26.Hearts);
            five.IsFaceDown = false;
            Ui.Dump(game).Add(five);

            // Dropping the dump's top card on the Six-Seven group only starts a chow: the Five
            // joins the group and AttemptChow is set, but HasChowed is not yet.
            Ui.Drag(canvass, Ui.Inside(five), new Point(540, 524));
            Assert.True(human.AttemptChow);
            Assert.Same(group, five.Container);

            // A right drag moves the whole group onto the table; the group then shows as the
            // human's first exposed meld, a run of 5-6-7, and the chow is complete.
            Ui.Drag(canvass, Ui.Inside(group), new Point(300, 360), System.Windows.Forms.MouseButtons.Right);
            Ui.WaitIdle(game);
            Assert.True(human.HasChowed);
            Assert.False(human.AttemptChow);
            var meld = (T20)human.ExposedMelds[0];
            Assert.Equal(3, meld.Count);
            Assert.Equal(T34.Run, meld.Type);
            Ui.End(form, game);
        }

        [Fact]
        public void AHandCardIsLaidOffOnAnExposedMeld()
        {
            var form = Ui.Window();
            var canvass = Ui.Canvass(form);
            var game = Ui.Play(canvass, "layoff");
            var meld = Ui.Meld(game.Jayjay, Ui.Card(game, T23.King, T26.Clubs), Ui.Card(game, T23.King, T26.Hearts), Ui.Card(game, T23.King, T26.Spades));
            var king = Ui.Card(game, T23.King, T26.Diamonds);
            Ui.Group(game, game.HumanPlayer, new Point(500, 520), king);

            // Dropping the fourth King just inside Jayjay's set of three lays it off there, and
            // four of a rank makes a SpecialSet.
            Ui.Drag(canvass, Ui.Inside(king), new Point(meld.Location.X + 4, meld.Location.Y + 4));
            Assert.Equal(4, meld.Count);
            Assert.Same(meld, king.Container);
            Assert.Equal(T34.SpecialSet, meld.Type);
            Ui.End(form, game);
        }

        [Fact]
        public void SortOrdersTheHandByRank()
        {
            var form = Ui.Window();
            var canvass = Ui.Canvass(form);
            var game = Ui.Play(canvass, "sort");
            var hand = game.HumanPlayer.Hand;
            // Nine is placed before Two, so the group starts out of rank order.
            Ui.Group(game, game.HumanPlayer, new Point(500, 520), Ui.Card(game, T23.Nine, T26.Spades), Ui.Card(game, T23.Two, T26.Spades));
            Ui.Click(canvass, "SORT!");
            for (int g = 0; g < hand.Count; g++)
            {
                // Each group's ranks must be in ascending order after SORT!.
                var ranks = hand[g].M15().Select(c => (int)c.Rank).ToList();
                Assert.Equal(ranks.OrderBy(r => r), ranks);
            }
            Ui.End(form, game);
        }
    }
}
