/*
 * Rule checks run on a live game, one for each rule: meld validity, laying off, where a dropped
 * hand card lands, choosing the hitter, the draw bar after a lay-off, and computer decisions. Each
 * test starts a game under its own profile name. It takes the cards it needs with Ui.Card,
 * wherever the deal put them, and arranges them by hand before calling the rule directly. Computer
 * turns are finished with WaitIdle before their effect is asserted.
 */
using System.Drawing;
using System.Linq;
using N0;
using Xunit;

namespace TongIts.Tests
{
    /// <summary>
    /// The rules the rounds rest on: melds, where dropped cards land, the hitter, the draw and the
    /// computer players' choices.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Collects the named cards, taken from wherever they lie in the game, into a new T6 for a
        /// meld check.
        /// </summary>
        private static T6 Pile(TongItsGame game, params (T23 rank, T26 suit)[] cards)
        {
            var pile = new T6();
            foreach (var c in cards)
                pile.Add(Ui.Card(game, c.rank, c.suit));
            return pile;
        }

        [Fact]
        public void MeldsAreSetsAndRunsOfThreeOrMore()
        {
            var form = Ui.Window();
            var game = Ui.Play(Ui.Canvass(form), "melds");
            // A set of one rank passes. The run passes although its cards are out of order, which
            // shows M125 does not need sorted input.
            Assert.True(T20.M125(Pile(game, (T23.Nine, T26.Clubs), (T23.Nine, T26.Hearts), (T23.Nine, T26.Spades))));
            Assert.True(T20.M125(Pile(game, (T23.Queen, T26.Hearts), (T23.Jack, T26.Hearts), (T23.King, T26.Hearts))));
            // Rejected cases: two cards are too few, mixed suits break a run, and a gap between
            // seven and ten breaks it too.
            Assert.False(T20.M125(Pile(game, (T23.Two, T26.Clubs), (T23.Three, T26.Clubs))));
            Assert.False(T20.M125(Pile(game, (T23.Four, T26.Clubs), (T23.Five, T26.Clubs), (T23.Six, T26.Diamonds))));
            Assert.False(T20.M125(Pile(game, (T23.Seven, T26.Diamonds), (T23.Eight, T26.Diamonds), (T23.Ten, T26.Diamonds))));
            Ui.End(form, game);
        }

        [Fact]
        public void LayingOffExtendsRunsAtEitherEndAndSetsUpToFour()
        {
            var form = Ui.Window();
            var game = Ui.Play(Ui.Canvass(form), "sapaw");
            var run = Ui.Meld(game.Jayjay, Ui.Card(game, T23.Four, T26.Hearts), Ui.Card(game, T23.Five, T26.Hearts), Ui.Card(game, T23.Six, T26.Hearts));
            // The test expects M121 to give 0 for a card that fits below the run and 3 (the
            // current count) for one above it. It gives -1 for a wrong suit or a rank that does
            // not touch either end.
            Assert.Equal(0, run.M121(Ui.Card(game, T23.Three, T26.Hearts)));
            Assert.Equal(3, run.M121(Ui.Card(game, T23.Seven, T26.Hearts)));
            Assert.Equal(-1, run.M121(Ui.Card(game, T23.Seven, T26.Spades)));
            Assert.Equal(-1, run.M121(Ui.Card(game, T23.Nine, T26.Hearts)));
            Assert.True(run.M122(Ui.Card(game, T23.Three, T26.Hearts)));
            Assert.True(run.M122(Ui.Card(game, T23.Seven, T26.Hearts)));
            // Laying off onto either end changes the run's Type to SpecialRun.
            Assert.Equal(T34.SpecialRun, run.Type);

            var set = Ui.Meld(game.Joyjoy, Ui.Card(game, T23.Ten, T26.Clubs), Ui.Card(game, T23.Ten, T26.Hearts), Ui.Card(game, T23.Ten, T26.Spades));
            Assert.Equal(-1, set.M121(Ui.Card(game, T23.Jack, T26.Diamonds)));
            // A fourth ten of the missing suit lays off onto the set and marks it SpecialSet.
            Assert.True(set.M122(Ui.Card(game, T23.Ten, T26.Diamonds)));
            Assert.Equal(T34.SpecialSet, set.Type);
            Assert.Equal(-1, set.M121(Ui.Card(game, T23.Jack, T26.Clubs)));
            Ui.End(form, game);
        }

        [Fact]
        public void ADroppedCardJoinsTheGroupItCoversOrStartsANewOne()
        {
            var form = Ui.Window();
            var game = Ui.Play(Ui.Canvass(form), "groups");
            var hand = game.HumanPlayer.Hand;
            var main = hand.MainCollection;
            var card = main.TopCard;
            // Placed away from the main group, the card forms a group of its own when inserted, so
            // the hand then counts two groups.
            card.Location = new Point(600, 500);
            hand.InsertCard(card);
            var single = card.Container;
            Assert.NotSame(main, single);
            Assert.Equal(2, hand.Count);

            var other = main[0];
            // Ten pixels right and five down of the first card, this card overlaps the new group
            // and joins it.
            other.Location = new Point(610, 505);
            hand.InsertCard(other);
            Assert.Same(single, other.Container);

            // Moving the group over the main collection and calling M142 merges it back. One group
            // is left, holding both moved cards again, 13 in all.
            single.Location = new Point(main.Location.X + 10, main.Location.Y);
            hand.M142(single);
            Assert.Equal(1, hand.Count);
            Assert.Equal(13, hand.MainCollection.Count);
            Ui.End(form, game);
        }

        [Theory]
        [InlineData(T0.StackExhausted, 5, 5, 9, TongItsGame.HUMAN)]
        [InlineData(T0.Drawed, 5, 5, 9, TongItsGame.JAYJAY)]
        [InlineData(T0.Drawed, 9, 5, 5, TongItsGame.JAYJAY)]
        [InlineData(T0.Drawed, 5, 5, 5, TongItsGame.JAYJAY)]
        [InlineData(T0.StackExhausted, 7, 7, 7, TongItsGame.HUMAN)]
        public void TheHitterIsTheLowestHandWithTiesByRole(T0 end, int human, int jayjay, int joyjoy, int hitter)
        {
            var form = Ui.Window();
            // The profile name includes the row's values, so each row of the theory saves under a
            // name of its own.
            var game = Ui.Play(Ui.Canvass(form), "ties" + end + human + jayjay + joyjoy);
            var values = new[] { human, jayjay, joyjoy };
            var suits = new[] { T26.Clubs, T26.Diamonds, T26.Hearts };
            for (int p = 0; p < 3; p++)
            {
                var player = game.players[p];
                Ui.EmptyHand(game, player);
                // Each player keeps a single card. The int is cast to a rank, and the suits differ
                // so that equal ranks still refer to three distinct cards.
                player.Hand.MainCollection.Add(Ui.Card(game, (T23)values[p], suits[p]));
            }
            var round = game.Profile.CurrentRound;
            round.EndType = end;
            round.JayjayChallenge = round.JoyjoyChallenge = true;
            // Rows checked: with the stack exhausted the human wins ties (5, 5, 9 and 7, 7, 7).
            // After a draw, Jayjay wins in every row, including ties with the human or with
            // Joyjoy.
            Ui.Call(game, "CheckHitter");
            Assert.Equal(hitter, round.Hitter);
            Ui.End(form, game);
        }

        [Fact]
        public void ALayOffOnAMeldBarsItsOwnersDrawUntilTheOwnerDumps()
        {
            var form = Ui.Window();
            var game = Ui.Play(Ui.Canvass(form), "candraw");
            var human = game.HumanPlayer;
            var meld = Ui.Meld(human, Ui.Card(game, T23.Two, T26.Spades), Ui.Card(game, T23.Three, T26.Spades), Ui.Card(game, T23.Four, T26.Spades));
            human.TakeCard();
            Assert.True(human.CanDraw);

            // The five comes from the stack, not from the owner's hand. Laying it off still bars
            // the owner's draw until the owner dumps.
            var five = Ui.Card(game, T23.Five, T26.Spades);
            Ui.Stack(game).Add(five);
            meld.M122(five);
            Assert.False(human.CanDraw);
            // Set by hand before the dump, so PerformDump treats the turn as having a new card.
            human.HasGotNewCard = true;
            human.PerformDump(Ui.Dump(game), human.Hand.MainCollection.TopCard);
            human.TakeCard();
            Assert.True(human.CanDraw);

            // A card laid off from the owner's own hand bars the draw one turn more.
            var six = Ui.Card(game, T23.Six, T26.Spades);
            // The six is first grouped into the human's own hand, so this lay-off comes from the
            // owner.
            Ui.Group(game, human, new Point(600, 500), six);
            meld.M122(six);
            human.PerformDump(Ui.Dump(game), human.Hand.MainCollection.TopCard);
            human.TakeCard();
            // After one dump the draw is still barred. Only after the second dump is it allowed
            // again.
            Assert.False(human.CanDraw);
            human.PerformDump(Ui.Dump(game), human.Hand.MainCollection.TopCard);
            human.TakeCard();
            Assert.True(human.CanDraw);
            Ui.End(form, game);
        }

        [Fact]
        public void AComputerPlayerChowsTheDumpCardThatMakesAMeld()
        {
            var form = Ui.Window();
            var game = Ui.Play(Ui.Canvass(form), "cpuchow");
            var jayjay = game.Jayjay;
            // The eight of spades is put on the stack, so Jayjay's hand holds exactly two eights
            // in one group.
            Ui.Stack(game).Add(Ui.Card(game, T23.Eight, T26.Spades));
            Ui.Group(game, jayjay, new Point(600, 10), Ui.Card(game, T23.Eight, T26.Clubs), Ui.Card(game, T23.Eight, T26.Diamonds));
            var eight = Ui.Card(game, T23.Eight, T26.Hearts);
            // The dump card is turned face up, as a dumped card lies.
            eight.IsFaceDown = false;
            Ui.Dump(game).Add(eight);
            jayjay.TakeCard();
            jayjay.PerformDecision(Ui.Dump(game), Ui.Stack(game), game.Joyjoy, game.HumanPlayer);
            Ui.WaitIdle(game);
            Assert.True(jayjay.HasChowed);
            // The chowed eight must end up in an exposed meld with the pair: 3 exposed cards in
            // all.
            Assert.NotNull(jayjay.ExposedMelds.M144(T23.Eight, T26.Hearts));
            Assert.Equal(3, jayjay.ExposedMelds.TotalCards);
            Ui.End(form, game);
        }

        [Fact]
        public void AComputerPlayerDumpsALooseCardBeforeAPair()
        {
            var form = Ui.Window();
            var game = Ui.Play(Ui.Canvass(form), "cpudump");
            var joyjoy = game.Joyjoy;
            Ui.EmptyHand(game, joyjoy);
            // The nine and ten of spades lie next to each other in one suit, while the two of
            // diamonds fits neither.
            var pair = new[] { Ui.Card(game, T23.Nine, T26.Spades), Ui.Card(game, T23.Ten, T26.Spades) };
            var loose = Ui.Card(game, T23.Two, T26.Diamonds);
            foreach (var card in pair.Concat(new[] { loose }))
                joyjoy.Hand.MainCollection.Add(card);
            Ui.SetActive(game, TongItsGame.JOYJOY);
            joyjoy.TakeCard();
            // Marks the card as already taken, so the decision should go straight to dumping.
            joyjoy.HasGotNewCard = true;
            joyjoy.PerformDecision(Ui.Dump(game), Ui.Stack(game), game.HumanPlayer, game.Jayjay);
            Ui.WaitIdle(game);
            Assert.Same(loose, Ui.Dump(game).TopCard);
            Ui.End(form, game);
        }

        [Fact]
        public void AComputerPlayerWithOnlyAMeldLeftInHandStillDumps()
        {
            var form = Ui.Window();
            var game = Ui.Play(Ui.Canvass(form), "cpumelded");
            var joyjoy = game.Joyjoy;
            // A meld was revealed this turn; the stack holds 3 cards, then fewer.
            foreach (var stackLeft in new[] { 3, 2 })
            {
                Ui.EmptyHand(game, joyjoy);
                var set = new[] { T26.Clubs, T26.Diamonds, T26.Hearts }.Select(s => Ui.Card(game, T23.King, s)).ToArray();
                foreach (var card in set)
                    joyjoy.Hand.MainCollection.Add(card);
                while (Ui.Stack(game).Count > stackLeft)
                    game.HumanPlayer.Hand.MainCollection.Add(Ui.Stack(game).TopCard);
                Ui.SetActive(game, TongItsGame.JOYJOY);
                joyjoy.TakeCard();
                joyjoy.HasGotNewCard = joyjoy.HasRevealedMeld = true;
                joyjoy.PerformDecision(Ui.Dump(game), Ui.Stack(game), game.HumanPlayer, game.Jayjay);
                Ui.WaitIdle(game);
                // Even with only the kings in hand, Joyjoy must dump one of them and keep two.
                Assert.Contains(Ui.Dump(game).TopCard, set);
                Assert.Equal(2, joyjoy.Hand.TotalCards);
            }
            Ui.End(form, game);
        }
    }
}
