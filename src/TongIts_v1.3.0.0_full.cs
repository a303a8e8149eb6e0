/*
 * Runs one computer-controlled Tong-Its player, the program entry point, and the window control
 * that switches between the menu, game and credits screens. T11.PerformDecision is called for each
 * turn and tries its steps in a fixed order: calling Draw, taking the dump pile's top card into a
 * meld, drawing from the stock, revealing a meld, laying off a card, and finally dumping a card.
 * Any step that succeeds ends the call, so one call performs at most one of these steps. The
 * hand's Marked flags are shared scratch state: the Mark* helpers and GetUnmeldedCards set them,
 * and later steps read them. Hand and meld contents change only in PerformAfter callbacks, once
 * the animator finishes a move. T13 owns the three screens, routes their events and saves the
 * profile's money when a game is left.
 */
using System.Linq;

namespace N0
{
    public sealed class T11 : T10
    {
        private System.Random random = new System.Random();

        public T11(string name) : base(name)
        {
        }

        /// <summary>
        /// True when the unmelded cards sum to 30 or less, or whenever T24.M129() returns true; for
        /// example, loose cards valued 10, 5 and 9 give 24, which qualifies.
        /// </summary>
        public bool ChallengeDraw
        {
            get
            {
                return this.ComputeHandValue() <= 30 || T24.M129();
            }
        }

        public void PerformDecision(T7 dumpDeck, T7 stackDeck, T10 otherPlayer1, T10 otherPlayer2)
        {
            this.ExposedMelds.M148();
            if (this.HasDoneTurn)
            {
                return;
            }
            if (this.IsTongIts)
            {
                this.HasDoneTurn = true;
                return;
            }
            // This runs before the early Draw check because a wanted dump card blocks that Draw.
            // The marks it leaves stay in place for ChowFromDump's callback, which marks the dump
            // card as well before calling RevealMarkedMeld.
            bool firstPileCardNeeded = this.MarkChowCards(dumpDeck);
            // Draw needs four things. It must be allowed to draw and must not want the dump card.
            // At least one of these must hold: only it has exposed melds, its unmelded value is 20
            // or less, or T24.M129() is true. The stock must hold more than 3 cards and its hand
            // must be no larger than either opponent's. Example: value 18 with 8 cards against 9
            // and 10 draws.
            if (this.CanDraw && !firstPileCardNeeded && ((this.ExposedMelds.Count > 0 && otherPlayer1.ExposedMelds.Count == 0 && otherPlayer2.ExposedMelds.Count == 0) || this.ComputeHandValue() <= 20 || T24.M129()) && stackDeck.Count > 3 && this.Hand.TotalCards <= otherPlayer1.Hand.TotalCards && this.Hand.TotalCards <= otherPlayer2.Hand.TotalCards)
            {
                this.Draw();
                return;
            }
            if (firstPileCardNeeded && this.ChowFromDump(dumpDeck))
            {
                return;
            }
            // This also returns true on an empty stock, which ends the turn with no meld, lay-off
            // or dump.
            if (this.DrawFromStack(stackDeck))
            {
                return;
            }
            // A meld reveal is tried only while HasRevealedMeld is false. The flag is checked
            // again afterwards, not the return value, because RevealMarkedMeld is what sets it.
            if (!this.HasRevealedMeld)
            {
                if (this.MarkMeldInHand())
                {
                    this.RevealMarkedMeld();
                }
                if (this.HasRevealedMeld)
                {
                    return;
                }
            }
            // Opponents' melds are tried first and its own last; at most one card is laid off per
            // call.
            if (this.LayOffCard(new T27[] { otherPlayer1.ExposedMelds, otherPlayer2.ExposedMelds, this.ExposedMelds }))
            {
                return;
            }
            // The card to dump is found by reading the hand's MarkedCard after MarkCardToDump has
            // marked its choice.
            if (this.MarkCardToDump(stackDeck, dumpDeck, otherPlayer1, otherPlayer2))
            {
                this.PerformDump(dumpDeck, this.Hand.MainCollection.MarkedCard);
            }
        }

        /// <summary>
        /// Sums Value over the cards left outside the runs and sets that GetUnmeldedCards finds.
        /// For example, a run 3-4-5 plus loose cards valued 10 and 2 gives 12.
        /// </summary>
        public sealed override int ComputeHandValue()
        {
            return this.GetUnmeldedCards().Sum((T31 c) => c.Value);
        }

        private bool DrawFromStack(T7 stackDeck)
        {
            // The stock is refused once a card has been drawn or chowed this turn.
            if (this.HasGotNewCard || this.HasChowed)
            {
                return false;
            }
            if (!stackDeck.HasCards)
            {
                return true;
            }
            var card = stackDeck.TopCard;
            // Index Count aims the card just past the hand's last card. The card joins the hand
            // only when the move finishes.
            var target = this.Hand.MainCollection.CalculateCardLocation(this.Hand.MainCollection.Count);
            var traversal = new MoveAnimation(card, target);
            traversal.PlaySound = true;
            traversal.PerformAfter = () => this.Hand.MainCollection.Add(card);
            this.animator.M108(traversal);

            // The flag is set at once so later steps in the same turn see the card as taken, even
            // while it is still moving.
            return this.HasGotNewCard = true;
        }

        /// <summary>
        /// Scans the hand in order and marks the first meld it finds, trying a run before a set for
        /// each card. FindStraightCards excludes the start card, so that card is added before
        /// counting to 3. The set check adds nothing, because FindMatchingRankCards searches the
        /// whole hand and can return the card itself.
        /// </summary>
        private bool MarkMeldInHand()
        {
            this.Hand.MainCollection.M14();
            if (this.Hand.MainCollection.Count == 0)
            {
                return false;
            }

            for (int i = 0; i < this.Hand.MainCollection.Count; i++)
            {
                var card = this.Hand.MainCollection[i];
                var straightSequence = this.FindStraightCards(card);
                straightSequence.Add(card);
                if (straightSequence.Count >= 3)
                {
                    foreach (var seqCard in straightSequence)
                    {
                        seqCard.Marked = true;
                    }
                    return true;
                }

                var matchingSequence = this.FindMatchingRankCards(card);
                if (matchingSequence.Count >= 3)
                {
                    foreach (var matchCard in matchingSequence)
                    {
                        matchCard.Marked = true;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The dump's top card is not in the hand, so two hand cards plus it can complete a meld;
        /// that is why the threshold here is 2, not 3. Sets are checked before runs. Example: dump
        /// 7♣ with 8♣ and 9♣ in hand gives two straight neighbours, so both are marked for a 7-8-9
        /// run.
        /// </summary>
        private bool MarkChowCards(T7 dumpDeck)
        {
            if (this.HasGotNewCard || this.HasChowed)
            {
                return false;
            }
            this.Hand.MainCollection.M14();
            if (dumpDeck.Count == 0)
            {
                return false;
            }

            var card = dumpDeck.TopCard;
            var matchingSequence = this.FindMatchingRankCards(card);

            if (matchingSequence.Count >= 2)
            {
                foreach (var matchCard in matchingSequence)
                {
                    matchCard.Marked = true;
                }
                return true;
            }

            var straightSequence = this.FindStraightCards(card);

            if (straightSequence.Count >= 2)
            {
                foreach (var straightCard in straightSequence)
                {
                    straightCard.Marked = true;
                }
                return true;
            }

            return false;
        }

        private void RevealMarkedMeld()
        {
            this.media.M157();
            // The meld is created and added to ExposedMelds before any card arrives; the cards
            // fill it as their moves complete.
            var meld = new T20(this);
            this.ExposedMelds.M135(meld);
            // Each card in the list from M16 gets its Marked and IsFaceDown flags cleared before
            // the list is passed to T6.M25 and animated.
            var list = this.Hand.MainCollection.M16();
            list.ForEach(delegate (T31 c)
            {
                c.IsFaceDown = c.Marked = false;
            });
            T6.M25(list);
            this.AnimateMeldCards(meld, list);
            // Set now rather than in a callback, so PerformDecision can end the turn while the
            // cards are still moving.
            this.HasRevealedMeld = true;
        }

        /// <summary>
        /// Moves cards one at a time. Each finished move adds the card to the meld, removes it from
        /// the list and starts the next move, so the list is consumed in order and an empty list
        /// ends the chain. The target comes from meld.M23() each time a move starts, so it reflects
        /// the cards already added.
        /// </summary>
        private void AnimateMeldCards(T20 meld, System.Collections.Generic.List<T31> markedCards)
        {
            if (markedCards.Count == 0)
            {
                return;
            }
            var card = markedCards[0];
            var target = meld.M23();
            var traversal = new MoveAnimation(card, target);
            traversal.MoveRate = 15f;
            traversal.PlaySound = true;
            traversal.PerformAfter = delegate
            {
                meld.Add(card);
                markedCards.RemoveAt(0);
                this.ExposedMelds.ArrangeCards();
                this.AnimateMeldCards(meld, markedCards);
            };

            this.animator.M108(traversal);
        }

        private bool ChowFromDump(T7 dumpDeck)
        {
            if (this.HasGotNewCard || this.HasChowed)
            {
                return false;
            }
            // The animation uses the top card as it is now. The card that actually joins the hand
            // is whatever dumpDeck.M26() returns inside the callback.
            var traversal = new MoveAnimation(dumpDeck.TopCard, this.Hand.MainCollection.M23());
            traversal.PlaySound = true;
            traversal.PerformAfter = () =>
            {
                var newCard = dumpDeck.M26();
                this.Hand.MainCollection.Add(newCard);
                newCard.Marked = true;
                this.RevealMarkedMeld();
            };
            this.animator.M108(traversal);

            // HasChowed is set immediately, so DrawFromStack and a second chow are refused for the
            // rest of the turn.
            return this.HasChowed = true;
        }

        /// <summary>
        /// Runs only after the turn's card is taken. It walks the groups in the order given, each
        /// group's melds from last to first, and offers every unmelded card to meld.M121. The first
        /// card that gets an index other than -1 is animated into that slot and the method returns
        /// true. The callback calls ArrangeCards on the meld owner's ExposedMelds, which may belong
        /// to an opponent.
        /// </summary>
        private bool LayOffCard(params T27[] meldsGroups)
        {
            if (!this.HasGotNewCard && !this.HasChowed)
            {
                return false;
            }
            if (this.Hand.MainCollection.Count == 0)
            {
                return false;
            }

            var list = this.GetUnmeldedCards();
            for (int i = 0; i < meldsGroups.Length; i++)
            {
                var mg = meldsGroups[i];
                for (int j = mg.Count - 1; j > -1; j--)
                {
                    var meld = (T20)mg[j];
                    for (int k = 0; k < list.Count; k++)
                    {
                        System.Action action = null;
                        var card = list[k];
                        int insertIndex = meld.M121(card);
                        if (insertIndex != -1)
                        {
                            list.RemoveAt(k);
                            k--;
                            card.IsFaceDown = false;
                            var traversal = new MoveAnimation(card, meld.CalculateCardLocation(insertIndex));
                            traversal.PlaySound = true;
                            MoveAnimation layOffTraversal = traversal;
                            if (action == null)
                            {
                                action = delegate
                                {
                                    this.media.M158();
                                    meld.M122(card);
                                    meld.Owner.ExposedMelds.ArrangeCards();
                                };
                            }
                            layOffTraversal.PerformAfter = action;

                            this.animator.M108(traversal);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false when no card was taken this turn. With an empty hand it returns true and
        /// does nothing. Otherwise the card's flags are cleared before the move, and the base dump
        /// runs only when the move completes.
        /// </summary>
        public sealed override bool PerformDump(T7 dumpDeck, T31 cardToDump)
        {
            if (!this.HasGotNewCard && !this.HasChowed)
            {
                return false;
            }
            if (this.Hand.MainCollection.Count == 0)
            {
                return true;
            }
            var target = dumpDeck.CalculateCardLocation(dumpDeck.Count);
            var traversal = new MoveAnimation(cardToDump, target);
            traversal.PlaySound = true;
            traversal.PerformAfter = () => this.CompleteDump(dumpDeck, cardToDump);
            cardToDump.Marked = false;
            cardToDump.IsFaceDown = false;
            this.animator.M108(traversal);

            return true;
        }

        /// <summary>
        /// Calling the base T10 implementation here keeps the override's callback from re-entering
        /// this override.
        /// </summary>
        private void CompleteDump(T7 dumpDeck, T31 cardToDump)
        {
            base.PerformDump(dumpDeck, cardToDump);
        }

        /// <summary>
        /// Chooses the card to dump and marks it. Cards to keep are marked first: runs of three or
        /// more, same-suit two-card runs and same-rank pairs that can still be completed. The last
        /// unmarked card is then picked, falling back to the last kept pair card and then the last
        /// card overall. Returns false before the turn's card is taken, and true with nothing
        /// marked on an empty hand.
        /// </summary>
        private bool MarkCardToDump(T7 stackDeck, T7 dumpDeck, T10 otherPlayer1, T10 otherPlayer2)
        {
            if (!this.HasGotNewCard && !this.HasChowed)
            {
                return false;
            }
            if (this.Hand.MainCollection.Count == 0)
            {
                return true;
            }

            var list = this.GetUnmeldedCards();
            // A hand of melds alone still has to dump one card: every card is then a candidate.
            if (list.Count == 0)
            {
                list = this.Hand.MainCollection.M15();
            }
            T6.M25(list);

            // With fewer than 3 stock cards it skips the analysis and picks the list's last card
            // after M14 is called on the hand.
            if (stackDeck.Count < 3)
            {
                this.Hand.MainCollection.M14();
                list[list.Count - 1].Marked = true;
                return true;
            }

            var pairCards = new System.Collections.Generic.List<T31>();
            for (int i = 0; i < list.Count; i++)
            {
                var card = list[i];
                if (!card.Marked)
                {
                    var source = this.FindStraightCards(card);
                    if (source.Find(c => c.Marked) == null && source.Count >= 1)
                    {
                        source.Add(card);
                        T6.M25(source);

                        // A two-card run such as 5♦6♦ is kept only if, in the dump and in each
                        // opponent's melds, at least one end card is not found. Example: if the
                        // dump holds both 4♦ and 7♦, the pair is not kept.
                        if (source.Count == 2)
                        {
                            if ((dumpDeck.M17(source[0].Rank - 1, source[0].Suit) == null || dumpDeck.M17(source[1].Rank + 1, source[0].Suit) == null)
                                && (otherPlayer1.ExposedMelds.M144(source[0].Rank - 1, source[0].Suit) == null || otherPlayer1.ExposedMelds.M144(source[1].Rank + 1, source[0].Suit) == null)
                                && (otherPlayer2.ExposedMelds.M144(source[0].Rank - 1, source[0].Suit) == null || otherPlayer2.ExposedMelds.M144(source[1].Rank + 1, source[0].Suit) == null))
                            {
                                foreach (var c in source)
                                {
                                    c.Marked = true;
                                }
                                pairCards.AddRange(source);
                                continue;
                            }
                            // Only the current card is left unmarked; its neighbour keeps whatever
                            // mark it already had.
                            card.Marked = false;
                            continue;
                        }
                        foreach (var c in source)
                        {
                            c.Marked = true;
                        }
                        continue;
                    }

                    var source2 = this.FindMatchingRankCards(card);
                    if (source2.Find(c => c.Marked) == null && source2.Count >= 2)
                    {
                        // Two same-rank cards are kept if the dump has no card of that rank, or
                        // either opponent's melds return null from M145 for it.
                        if (source2.Count == 2)
                        {
                            if (dumpDeck.M18(0, card.Rank) == -1 || otherPlayer1.ExposedMelds.M145(card.Rank) == null || otherPlayer2.ExposedMelds.M145(card.Rank) == null)
                            {
                                foreach (var c in source2)
                                {
                                    c.Marked = true;
                                }
                                pairCards.AddRange(source2);
                                continue;
                            }
                            card.Marked = false;
                            continue;
                        }
                        foreach (var c in source2)
                        {
                            c.Marked = true;
                        }
                    }
                }
            }

            // Loose cards are collected before M14 is called on the hand, so the keep-marks above
            // decide which cards count as loose.
            var looseCards = list.FindAll(c => !c.Marked);
            this.Hand.MainCollection.M14();
            if (looseCards.Count == 0)
            {
                if (pairCards.Count > 0)
                {
                    pairCards[pairCards.Count - 1].Marked = true;
                }
                else
                {
                    list[list.Count - 1].Marked = true;
                }
            }
            else
            {
                looseCards[looseCards.Count - 1].Marked = true;
            }
            return true;
        }

        /// <summary>
        /// Greedily marks melds in hand order: first a run of the card plus its same-suit
        /// neighbours, then a set of its rank. Either needs three or more cards, none of them
        /// already marked. It returns the cards left unmarked, and the marks stay on the melded
        /// cards. Example: with 4♠ 5♠ 6♠ before 6♥ 6♣, the run takes 6♠; the set for 6♥ then
        /// contains a marked card, so 6♥ and 6♣ come back unmelded.
        /// </summary>
        private System.Collections.Generic.List<T31> GetUnmeldedCards()
        {
            var list = new System.Collections.Generic.List<T31>();
            this.Hand.MainCollection.M14();
            for (int i = 0; i < this.Hand.MainCollection.Count; i++)
            {
                var card = this.Hand.MainCollection[i];
                if (!card.Marked)
                {
                    var source = this.FindStraightCards(card);
                    source.Add(card);
                    if (source.Find(c => c.Marked) == null && source.Count >= 3)
                    {
                        foreach (var c in source)
                        {
                            c.Marked = true;
                        }
                        continue;
                    }

                    var source2 = this.FindMatchingRankCards(card);
                    if (source2.Find(c => c.Marked) == null && source2.Count >= 3)
                    {
                        foreach (var c in source2)
                        {
                            c.Marked = true;
                        }
                    }
                }
            }

            for (int j = 0; j < this.Hand.MainCollection.Count; j++)
            {
                if (!this.Hand.MainCollection[j].Marked)
                {
                    list.Add(this.Hand.MainCollection[j]);
                }
            }
            return list;
        }

        /// <summary>
        /// Walks upward from rank+1 while the hand holds that rank in the same suit, then downward
        /// from rank-1, stopping at the first gap either way; the start card is not included.
        /// Example: start 7♥ with 6♥, 8♥, 9♥ and J♥ in hand returns 8♥, 9♥, 6♥; J♥ is cut off by
        /// the missing 10♥.
        /// </summary>
        private System.Collections.Generic.List<T31> FindStraightCards(T31 startCard)
        {
            var list = new System.Collections.Generic.List<T31>();
            int num = 1;
            T31 item;
            while ((item = this.Hand.MainCollection.M17(startCard.Rank + num, startCard.Suit)) != null)
            {
                list.Add(item);
                num++;
            }
            num = 1;
            while ((item = this.Hand.MainCollection.M17(startCard.Rank - num, startCard.Suit)) != null)
            {
                list.Add(item);
                num++;
            }
            return list;
        }

        private System.Collections.Generic.List<T31> FindMatchingRankCards(T31 startCard)
        {
            var list = new System.Collections.Generic.List<T31>();
            // Each M18 search resumes one past the previous hit, so every index is visited once
            // until -1 ends the loop.
            for (int i = 0; (i = this.Hand.MainCollection.M18(i, startCard.Rank)) != -1; i++)
            {
                list.Add(this.Hand.MainCollection[i]);
            }
            return list;
        }
    }

    internal static class T12
    {
        public static readonly string ProfileExtension = ".dat";

        public static string Name = "BLUEFINCH'S Tong-Its!";

        /// <summary>
        /// Read once from the executing assembly's version when the class is first used.
        /// </summary>
        public static string Version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

        /// <summary>
        /// Each read combines the roaming application-data folder with a fixed subfolder and
        /// creates that folder if it is missing, so callers can write to it straight away.
        /// </summary>
        public static string AppDataPath
        {
            get
            {
                var text = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "BLUEFINCH's Tong-Its");
                if (!System.IO.Directory.Exists(text))
                {
                    System.IO.Directory.CreateDirectory(text);
                }
                return text;
            }
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [System.STAThread]
        private static void Main()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            // Visual styles and text rendering are set before the first form is created, as
            // Windows Forms requires; the using block disposes the form after Run returns.
            using (var main = new T17())
            {
                main.Text = T12.Name + " v." + T12.Version;
                System.Windows.Forms.Application.Run(main);
            }
        }
    }

    public class T13 : System.Windows.Forms.Control, T1
    {
        private T8 currentScreen;

        private MainMenuScreen menuScreen;

        private TongIts.TongItsGame gameScreen;

        private CreditsScreen creditsScreen;

        private T28 media = new T28();

        public T13()
        {
            // Double buffering together with user and all-in-WM_PAINT painting lets OnPaint draw
            // every screen itself without flicker.
            this.SetStyle(System.Windows.Forms.ControlStyles.ContainerControl | System.Windows.Forms.ControlStyles.UserPaint | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint | System.Windows.Forms.ControlStyles.DoubleBuffer, true);
            this.DoubleBuffered = true;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            // Cuts the starting volume to a third, for example 1.0 to about 0.33.
            media.Volume /= 3f;
            // The media object is registered before the screens are constructed, so anything they
            // look up through ServiceLocator during construction can find it.
            ServiceLocator.Register(typeof(T28), media);
            
            menuScreen = new MainMenuScreen(this);
            menuScreen.Play += new System.EventHandler(this.OnMenuPlay);
            menuScreen.Exit += new System.EventHandler(this.OnMenuExit);
            menuScreen.Credits += new System.EventHandler(this.OnMenuCredits);

            gameScreen = new TongIts.TongItsGame(this);
            gameScreen.Help += new System.EventHandler(this.OnGameHelp);
            gameScreen.ExitGame += new System.EventHandler(this.OnGameExit);

            creditsScreen = new CreditsScreen(this);
            creditsScreen.Exit += new System.EventHandler(this.OnCreditsExit);
            media.M150();

            // This sets currentScreen, which OnPaint depends on, before the control is first
            // painted.
            this.ShowScreen(menuScreen);
        }

        private void OnGameHelp(object sender, System.EventArgs e)
        {
            menuScreen.ShowRules();
        }

        private void OnMenuCredits(object sender, System.EventArgs e)
        {
            this.ShowScreen(creditsScreen);
        }

        private void OnCreditsExit(object sender, System.EventArgs e)
        {
            this.ShowScreen(menuScreen);
        }

        /// <summary>
        /// Swaps in the screen's background image and replaces every child control with that
        /// screen's controls. Layout is suspended so the swap lays out once instead of once per
        /// control.
        /// </summary>
        private void ShowScreen(T8 screen)
        {
            currentScreen = screen;
            
            SuspendLayout();
            Controls.Clear();
            
            BackgroundImage = currentScreen.BackgroundImage;
            Controls.AddRange(currentScreen.Controls.ToArray());

            ResumeLayout();
        }

        private void OnGameExit(object sender, System.EventArgs e)
        {
            // The game is terminated before M101 runs, and M101 still needs gameScreen.Profile to
            // save the money.
            this.gameScreen.TerminateGame();
            this.M101();
            this.media.M150();
            this.ShowScreen(this.menuScreen);
        }

        private void OnMenuPlay(object sender, System.EventArgs e)
        {
            string profileName = null;
            using (var dialog = new T2())
            {
                if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    profileName = dialog.ProfileName;
                }
                Invalidate();
            }
            // A cancelled or failed dialog leaves profileName null, and the menu stays on screen.
            if (profileName == null)
            {
                return;
            }
            var profile = Profile.Load(profileName);
            // Saved money goes to all three players before the screen is shown and dealing starts.
            this.gameScreen.HumanPlayer.Money = profile.LastHumanMoney;
            this.gameScreen.Jayjay.Money = profile.LastJayjayMoney;
            this.gameScreen.Joyjoy.Money = profile.LastJoyjoyMoney;
            this.gameScreen.Profile = profile;
            ShowScreen(this.gameScreen);
            this.gameScreen.StartDealing();
        }

        private void OnMenuExit(object sender, System.EventArgs e)
        {
            this.FindForm().Close();
        }

        protected sealed override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // Anti-aliasing is set before the base paint, so the screen's own drawing on top uses
            // it.
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            base.OnPaint(e);
            currentScreen.Draw(e);
        }

        /// <summary>
        /// Saves the game profile, if there is one. If the current round's EndType is T0.None, it
        /// first calls TakeFromPot for players starting at the previous round's Hitter, or 0 with
        /// fewer than two rounds, and wraps modulo 3. The first of those players is called only
        /// when LastHitter is -1, and the round is then removed. Example: previous Hitter 2 and
        /// LastHitter 1 call it for players 0 and 1.
        /// </summary>
        public void M101()
        {
            if (this.gameScreen.Profile != null)
            {
                var profile = this.gameScreen.Profile;
                if (profile.CurrentRound != null && profile.CurrentRound.EndType == T0.None)
                {
                    int playerIndex = 0;
                    
                    if (profile.Rounds.Count > 1)
                    {
                        playerIndex = profile.Rounds[profile.Rounds.Count - 2].Hitter;
                    }
                    if (profile.LastHitter == -1)
                    {
                        profile.TakeFromPot(this.gameScreen.players[playerIndex]);
                    }
                    playerIndex = (playerIndex + 1) % 3;
                    profile.TakeFromPot(this.gameScreen.players[playerIndex]);
                    playerIndex = (playerIndex + 1) % 3;
                    profile.TakeFromPot(this.gameScreen.players[playerIndex]);
                    profile.Rounds.RemoveAt(profile.Rounds.Count - 1);
                }
                profile.LastHumanMoney = this.gameScreen.HumanPlayer.Money;
                profile.LastJayjayMoney = this.gameScreen.Jayjay.Money;
                profile.LastJoyjoyMoney = this.gameScreen.Joyjoy.Money;
                Profile.Save(profile);
            }
        }

        /// <summary>
        /// These explicit T1 members forward to the matching Control.Invalidate overloads.
        /// </summary>
        void T1.Invalidate(bool invalidateChildren)
        {
            this.Invalidate(invalidateChildren);
        }

        void T1.Invalidate(System.Drawing.Rectangle rc)
        {
            this.Invalidate(rc);
        }

        void T1.Invalidate(System.Drawing.Rectangle rc, bool invalidateChildren)
        {
            this.Invalidate(rc, invalidateChildren);
        }
    }
}
