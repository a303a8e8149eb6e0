/*
 * Runs a three-seat Tong-its table on a canvass, with one human seat, two computer seats, a stack
 * deck and a dump deck. The constructor builds the seats, decks and buttons. START calls
 * StartDealing, which gathers every card back into the stack, deals 37 cards starting from the
 * last hitter and then hands the turn to the active seat. Human moves are mouse drags that end in
 * CardDroppedOnStackDeck, and computer moves come from a 500 ms timer calling PerformDecision.
 * Each turn ends through HumanDone or PlayerDrawed, which can lead to CheckHitter choosing the
 * winner and EnableStartButton settling money, with activePlayerIndex and Profile.CurrentRound as
 * the shared state.
 */
namespace TongIts
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using N0;
    using Animator = N0.T15;
    using Canvass = N0.T13;
    using Card = N0.T31;
    using CardAnimation = N0.MoveAnimation;
    using CardCollection = N0.T6;
    using ComputerPlayer = N0.T11;
    using Deck = N0.T7;
    using EasingType = N0.T29;
    using ENDTYPE = N0.T0;
    using ExposedMelds = N0.T27;
    using GameBase = N0.T8;
    using GameProfile = N0.Profile;
    using ICanvass = N0.T1;
    using Meld = N0.T20;
    using MessagePanel = N0.T19;
    using Player = N0.T10;
    using Properties = N0.N1;
    using Sounds = N0.T28;
    using Theme = N0.AppFonts;
    
    /// <summary>
    /// Seats are fixed: players[0] is the human, and players[1] and players[2] are ComputerPlayer
    /// instances. Every index constant, cast and seat rotation in this class relies on that order.
    /// </summary>
    public class TongItsGame : GameBase  
    {
        /// <summary>
        /// Scale between the trackbar's 0 to 100 range and media.Volume: a volume of 0.75 shows as
        /// 75, and a trackbar value of 40 sets the volume to 0.4.
        /// </summary>
        private const float VOLUME_FACTOR = 100.0f;
        
        /// <summary>
        /// Seat indexes into players, also compared with activePlayerIndex, Profile.LastHitter and
        /// Profile.CurrentRound.Hitter.
        /// </summary>
        public  const int   HUMAN = 0;
        public  const int   JAYJAY = 1;
        public  const int   JOYJOY = 2;
        
        /// <summary>
        /// Point of the last mouse press on the canvass; IsMouseDown measures later moves against
        /// it to decide whether a drag may still start.
        /// </summary>
        private Point          mouseDownLocation;

        /// <summary>
        /// Fixed canvass areas for the hand value, round number, last hitter and pot texts; Draw
        /// repaints each one only when the paint clip rectangle intersects it.
        /// </summary>
        private Rectangle      handValueRect = new Rectangle(500, 530, 300, 30);
        private Rectangle      roundRect = new Rectangle(580, 245, 220, 90);
        private Rectangle      lastHitterRect = new Rectangle(470, 250, 150, 15);
        private Rectangle      potMoneyRect = new Rectangle(470, 265, 150, 15);

        /// <summary>
        /// Sound service taken from ServiceLocator; its Volume is read and written by the trackbar
        /// and the mute label.
        /// </summary>
        private Sounds         media;
        /// <summary>
        /// While enabled, a computer seat is on turn: AllowMouseActions refuses mouse input and
        /// each tick lets the active computer act. PlayerDrawed and HumanDone stop it.
        /// </summary>
        private System.Windows.Forms.Timer aiTimer; // for computer players

        private GameButton     viewStackedButton;
        private GameButton     viewDumpedButton;

        private GameButton     startRoundButton;
        private GameButton     sortHandButton;
        private GameButton     drawButton;
        private GameButton     tongItsButton;
        private GameButton     helpButton;
        private GameButton     viewStatsButton;
        private GameButton     exitButton;

        /// <summary>
        /// Shown only after a draw or an exhausted stack; StartDealing and EnableStartButton hide
        /// them again.
        /// </summary>
        private GameButton     doneArrangeButton;
        private GameButton     challengeButton;
        private GameButton     foldButton;

        private Label          volumeLabel;
        private TrackBar       volumeTrackBar;

        /// <summary>
        /// Runs card move animations. IsAnimating guards the button handlers and the AI tick, and
        /// its BatchAnimationCompleted action is replaced by both StartDealing and MeldCards.
        /// </summary>
        private Animator       animator;

        private CardsDialog    cardsDialog = new CardsDialog();
        private StatisticsDialog statisticsDialog = new StatisticsDialog();

        private MessagePanel   msgBox;

        /// <summary>
        /// Single card dragged with the left button, or the first card of a collection dragged with
        /// the right button; DropCards clears it.
        /// </summary>
        private Card           draggedCard;
        /// <summary>
        /// Whole hand collection dragged with the right button; null at any other time.
        /// </summary>
        private CardCollection draggedCollection;
        
        /// <summary>
        /// Holds all cards between rounds, because CollectCards puts every card back here before
        /// dealing.
        /// </summary>
        private Deck           stackDeck;
        private Deck           dumpDeck;
       
        /// <summary>
        /// Seat whose turn it is. When dealing it is set to the previous hitter, or to 0 in the
        /// first round, and HumanDone advances it modulo 3.
        /// </summary>
        private int            activePlayerIndex;
        /// <summary>
        /// True from the start of StartDealing until the dealing animation finishes; meanwhile Draw
        /// hides the hand value and the round label.
        /// </summary>
        private bool           isDealing;
        
        /// <summary>
        /// Container that owns aiTimer.
        /// </summary>
        private System.ComponentModel.IContainer components = new System.ComponentModel.Container();

        public event System.EventHandler ExitGame
        {
            // Subscribers attach directly to exitButton.Click, so the event only works once
            // CreateUI has built the button, which the constructor does.
            add { exitButton.Click += value; }
            remove { exitButton.Click -= value; }
        }

        public event System.EventHandler Help
        {
            // helpButton has no handler of its own here; this event is the only way its click is
            // used.
            add { helpButton.Click += value; }
            remove { helpButton.Click -= value; }
        }

        /// <summary>
        /// Public Constructors.
        /// </summary>
        public TongItsGame(Canvass canvass) : base(canvass)
        {
            // CreateGame must run first, because CreateUI reads media.Volume for the trackbar and
            // wires handlers that use animator and the players.
            CreateGame();
            CreateUI();
        }

        /// <summary>
        /// Public Properties.
        /// </summary>
        public Player ActivePlayer
        {
            // Seat currently on turn, looked up through activePlayerIndex.
            get { return players[activePlayerIndex]; }
        }
        public Player HumanPlayer
        {
            get { return this.players[0]; }
        }
        public ComputerPlayer Jayjay
        {
            // The cast holds because CreateGame puts a ComputerPlayer in seats 1 and 2.
            get { return (ComputerPlayer)this.players[1]; }
        }
        public ComputerPlayer Joyjoy
        {
            get { return (ComputerPlayer)this.players[2]; }
        }

        public Player[]    players;
        /// <summary>
        /// Holds the round history, the pot and the hitter state. This class never assigns it, yet
        /// StartDealing, the round logic and Draw all read it, so it must be set before any of them
        /// run.
        /// </summary>
        public GameProfile Profile;

        /// <summary>
        /// Properties.
        /// </summary>
        private bool IsHits
        {
            // True when this round's hitter is also the previous LastHitter. With LastHitter 1 and
            // Hitter 1 the pot is collected; with Hitter 2, LastHitter becomes 2.
            // EnableStartButton reads this before it updates LastHitter.
            get { return Profile.CurrentRound.Hitter == Profile.LastHitter; }
        }

        /// <summary>
        /// Private Constructor's helper.
        /// </summary>
        private void CreateGame()
        {
            // sound
            media = (Sounds)ServiceLocator.GetService(typeof(Sounds));
            // Makes the canvass and the animator reachable through ServiceLocator for other types;
            // Dispose clears these registrations.
            ServiceLocator.Register(typeof(ICanvass), canvass);

            // animator
            animator = new Animator();
            ServiceLocator.Register(typeof(Animator), animator);

            // human
            players = new Player[3] 
            {
                new Player("YOU"),
                new ComputerPlayer("JAYJAY"),
                new ComputerPlayer("JOYJOY")
            };
            // The human hand runs along the bottom with its exposed melds just above. All three
            // seats send DoneTurn to HumanDone and Drawed to PlayerDrawed, so those handlers serve
            // the computer seats too and tell seats apart by sender or activePlayerIndex.
            HumanPlayer.Hand.Bounds = new Rectangle(5, 440, 790, 155);
            HumanPlayer.ExposedMelds.Bounds = new Rectangle(5, 350, 790, 80);
            HumanPlayer.DoneTurn += new EventHandler(HumanDone);
            HumanPlayer.Drawed += new EventHandler(PlayerDrawed);
            
            // joyjoy
            Joyjoy.Hand.Bounds = new Rectangle(5, 0, 390, 70);
            // JOYJOY takes the left top half of the table and JAYJAY the right top half.
            Joyjoy.ExposedMelds.Bounds = new Rectangle(5, 70, 390, 160);
            Joyjoy.DoneTurn += new EventHandler(HumanDone);
            Joyjoy.Drawed += new EventHandler(PlayerDrawed);
            
            // jayjay
            Jayjay.Hand.Bounds = new Rectangle(405, 0, 390, 70);
            Jayjay.ExposedMelds.Bounds = new Rectangle(405, 70, 390, 160);
            Jayjay.DoneTurn += new EventHandler(HumanDone);
            Jayjay.Drawed += new EventHandler(PlayerDrawed);

            // decks
            stackDeck = new Deck();
            stackDeck.Location = new Point(405, 265);
            stackDeck.Text = "STACK";
            // After M27, every card then in the stack gets CardDroppedOnStackDeck as its Dropped
            // handler, so that one method judges drops anywhere on the table.
            stackDeck.M27();
            for (int a = 0; a < stackDeck.Count; a++)
                stackDeck[a].Dropped += new CardDroppedHandler(CardDroppedOnStackDeck);

            dumpDeck = new Deck();
            // The dump pile sits just left of the stack.
            dumpDeck.Location = new Point(345, 265);
            dumpDeck.Text = "DUMP"; 

            // message box
            msgBox = new MessagePanel();
            msgBox.Bounds = new Rectangle(5, 245, 400, 90);
        }
        
        /// <summary>
        /// Private Constructor's helper.
        /// </summary>
        private void CreateUI()
        {
            volumeLabel = new Label();
            volumeTrackBar = new TrackBar();

            viewDumpedButton = new GameButton();
            viewStackedButton = new GameButton();

            startRoundButton = new GameButton();
            sortHandButton = new GameButton();
            drawButton = new GameButton();
            tongItsButton = new GameButton();
            helpButton = new GameButton();
            viewStatsButton = new GameButton();
            exitButton = new GameButton();

            doneArrangeButton = new GameButton();
            challengeButton = new GameButton();
            foldButton = new GameButton();

            Controls.Add(volumeTrackBar);
            Controls.Add(volumeLabel);
            Controls.Add(challengeButton);
            Controls.Add(foldButton);
            Controls.Add(doneArrangeButton);
            Controls.Add(viewDumpedButton);
            Controls.Add(helpButton);
            Controls.Add(viewStackedButton);
            Controls.Add(exitButton);
            Controls.Add(viewStatsButton);
            Controls.Add(tongItsButton);
            Controls.Add(drawButton);
            Controls.Add(sortHandButton);
            Controls.Add(startRoundButton);

            // start
            startRoundButton.Bounds = new Rectangle(10, 570, 100, 20);
            startRoundButton.Text = "START!";
            startRoundButton.Click += new EventHandler(StartRound);

            // sort
            sortHandButton.Bounds = new Rectangle(120, 570, 100, 20);
            sortHandButton.Text = "SORT!";
            sortHandButton.Click += new EventHandler(OnSortHand);
            // Sort, draw and Tong-its start disabled; EnableHumanInputs turns them on when the
            // human is on turn.
            sortHandButton.Enabled = false;

            // draw
            drawButton.Bounds = new Rectangle(230, 570, 100, 20);
            drawButton.Text = "DRAW!";
            drawButton.Click += new EventHandler(DrawFromStack);
            drawButton.Enabled = false;

            // tongits
            tongItsButton.Bounds = new Rectangle(340, 570, 100, 20);
            tongItsButton.Text = "TONG-ITS!";
            tongItsButton.Click += new EventHandler(TongItsClick);
            tongItsButton.Enabled = false;

            // volume control
            volumeTrackBar.BackColor = Color.DarkGreen;
            volumeTrackBar.AutoSize = false;
            volumeTrackBar.Bounds = new Rectangle(465, 572, 85, 18);
            volumeTrackBar.Maximum = 100;
            // The cast truncates, so a volume of 0.555 shows as 55.
            volumeTrackBar.Value = (int)(media.Volume * VOLUME_FACTOR);
            volumeTrackBar.ValueChanged += new EventHandler(VolumeChanged);
            volumeTrackBar.TickStyle = TickStyle.None;
            //
            volumeLabel.BackColor = Color.Transparent;
            volumeLabel.Bounds = new Rectangle(445, 572, 25, 18);
            volumeLabel.Image = Properties.Resources.Speaker;
            volumeLabel.Cursor = Cursors.Hand;
            // The speaker label works as a mute toggle through MuteClicked.
            volumeLabel.Click += new EventHandler(MuteClicked);

            // help
            helpButton.Bounds = new Rectangle(560, 570, 70, 20);
            // Help and exit clicks are handled by subscribers of the Help and ExitGame events.
            helpButton.Text = "HELP";

            // statistics
            viewStatsButton.Bounds = new Rectangle(640, 570, 70, 20);
            viewStatsButton.Text = "STATS";
            viewStatsButton.Click += new EventHandler(ViewStatsClick);

            // exit
            exitButton.Bounds = new Rectangle(720, 570, 70, 20);
            exitButton.Text = "EXIT!";

            // view dumped cards
            viewDumpedButton.Bounds = new Rectangle(470, 290, 100, 20);
            viewDumpedButton.Text = "VIEW DUMP!";
            viewDumpedButton.Click += new EventHandler(ViewDumpCardsClick);
            // Both view buttons stay disabled until the round logic enables them; the dump view
            // needs more than one card in the dump.
            viewDumpedButton.Enabled = false;

            // view stacked cards
            viewStackedButton.Bounds = new Rectangle(470, 310, 100, 20);
            viewStackedButton.Text = "VIEW STACK!";
            viewStackedButton.Click += new EventHandler(ViewStackCardsClick);
            viewStackedButton.Enabled = false;

            // done arranging
            doneArrangeButton.Bounds = new Rectangle(350, 412, 100, 25);
            doneArrangeButton.Text = "DONE!";
            doneArrangeButton.Click += new EventHandler(DoneArrangeClick);
            // PlayerDrawed shows this after the human draws, and HumanDone shows it when the stack
            // runs out; clicking it settles the round.
            doneArrangeButton.Visible = false;

            // challenge button
            challengeButton.Bounds = new Rectangle(295, 413, 100, 25);
            challengeButton.Text = "CHALLENGE!";
            challengeButton.Visible = false;
            // Challenging an opponent's draw sets YouChallenge, so CheckHitter counts the human
            // hand value instead of the 1000 sentinel. EnableStartButton then settles the round.
            challengeButton.Click += (s, e) =>
            {
                // if already animating, return
                if (animator.IsAnimating)
                    return;

                Profile.CurrentRound.YouChallenge = true;
                CheckHitter();
                EnableStartButton();
            };

            // fold button
            foldButton.Bounds = new Rectangle(405, 412, 100, 25);
            foldButton.Text = "FOLD!";
            foldButton.Visible = false;
            // Folding leaves YouChallenge false, so CheckHitter counts the human hand as 1000
            // unless the stack is exhausted or the human is active. The human then cannot be
            // picked as hitter.
            foldButton.Click += (s, e) =>
            {
                // if already animating, return
                if (animator.IsAnimating)
                    return;

                Profile.CurrentRound.YouChallenge = false;
                CheckHitter();
                EnableStartButton();
            };

            // timer             
            aiTimer = new Timer(components);
            // Every 500 ms while running, AITimerTimeElapse gives the active computer a chance to
            // act.
            aiTimer.Interval = 500;
            aiTimer.Tick += new EventHandler(AITimerTimeElapse);

            // general
            this.BackgroundImage = Properties.Resources.GreenFelt;
            // Mouse down records the press point, mouse move drags and mouse up drops; move and up
            // act only while AllowMouseActions permits.
            canvass.MouseDown += new MouseEventHandler(MouseDownCanvass);
            canvass.MouseMove += new MouseEventHandler(OnMouseMoveCanvass);
            canvass.MouseUp += new MouseEventHandler(MouseUpCanvass);
        }

        /// <summary>
        /// Private Event Receivers.
        /// </summary>
        private void MuteClicked(object sender, EventArgs e)
        {
            // After M149 the icon follows the resulting volume: zero shows the muted speaker and
            // anything else the normal one. The trackbar position is not changed here.
            media.M149();
            if (media.Volume == 0.0f)
                volumeLabel.Image = Properties.Resources.SpeakerMute;
            else
                volumeLabel.Image = Properties.Resources.Speaker;
        }
        private void VolumeChanged(object sender, EventArgs e)
        {
            // A trackbar value of 75 becomes a volume of 0.75.
            media.Volume = volumeTrackBar.Value / VOLUME_FACTOR;
        }
        private void MouseDownCanvass(object sender, MouseEventArgs e)
        {
            mouseDownLocation = e.Location;
        }
        private void OnMouseMoveCanvass(object sender, MouseEventArgs e)
        {
            // if dealing, return
            if (!AllowMouseActions())
                return;

            // The left button drags one card and the right button a whole hand collection. A new
            // drag is picked up only while the pointer is within 4 pixels of the press point; once
            // picked up, later moves follow it at any distance.
            if (e.Button == MouseButtons.Left)
            {
                if (draggedCard == null && !IsMouseDown(e.Location))
                    return;
                
                DragCards(e.Location);
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                if (draggedCollection == null && !IsMouseDown(e.Location))
                    return;

                DragCollection(e.Location);
            }
        }
        private void MouseUpCanvass(object sender, MouseEventArgs e)
        {
            // if dealing, return
            if (!AllowMouseActions())
                return;

            // Releasing any button ends whatever drag is in progress.
            DropCards();
        }
        private void ViewDumpCardsClick(object sender, EventArgs e)
        {
            cardsDialog.ShowDeck(dumpDeck);
        }
        private void ViewStackCardsClick(object sender, EventArgs e)
        {
            cardsDialog.ShowDeck(stackDeck);
        }
        private void StartRound(object sender, EventArgs e)
        {
            // if already dealing, return
            if (animator.IsAnimating)
                return;

            // Ignored while animations run, so a second click cannot start another deal on top of
            // the current one.
            StartDealing();
        }
        private void OnSortHand(object sender, EventArgs e)
        {
            // Arranges the collections before sorting, then plays M161.
            HumanPlayer.Hand.ArrangeCards();
            HumanPlayer.Hand.Sort();
            media.M161();
        }
        private void TongItsClick(object sender, EventArgs e)
        {
            // Only a hand that already counts as Tong-its ends the round. HumanDone is then called
            // with a null sender and finds the winner through CheckIsTongIts.
            if (HumanPlayer.IsTongIts)
                HumanDone(null, EventArgs.Empty);
            else
                msgBox.ShowWarning("YOU ARE NOT YET TONG-ITS!");
        }
        private void ViewStatsClick(object sender, EventArgs e)
        {
            statisticsDialog.ShowStatistics(Profile, players);
        }
        private void DrawFromStack(object sender, EventArgs e)
        {
            // Drawing is refused with a warning unless HumanPlayer.CanDraw is true.
            if (HumanPlayer.CanDraw)
                HumanPlayer.Draw();
            else
                msgBox.ShowWarning("YOU CANNOT DRAW YET!");
        }
        private void DoneArrangeClick(object sender, EventArgs e)
        {
            // if already animating, return
            if (animator.IsAnimating)
                return;

            // Used after the human draws or after the stack is exhausted: picks the hitter from
            // the current hand values and settles the round.
            CheckHitter();
            EnableStartButton();
        }
        private void AITimerTimeElapse(object sender, EventArgs e)
        {
            // While an animation runs no decision is made, and the timer tries again on the next
            // tick. Any seat other than JAYJAY is treated as JOYJOY, since the timer is started
            // only for computer turns.
            if (animator.IsAnimating == false)
            {
                if (activePlayerIndex == JAYJAY)
                {
                    Jayjay.PerformDecision(
                        dumpDeck,
                        stackDeck,
                        players[2], // right
                        players[0]  // left
                    );
                }
                else
                {
                    Joyjoy.PerformDecision(
                        dumpDeck,
                        stackDeck,
                        players[0], // right
                        players[1]  // left
                    );
                }
            }

            // The view-dump button is enabled only when the dump holds at least two cards; the
            // same rule is applied again after draws, turns and drops.
            viewDumpedButton.Enabled = (dumpDeck.Count > 1);
        }

        /// <summary>
        /// Private Helpers.
        /// </summary>
        private bool IsMouseDown(Point location)
        {
            // Both axes must differ by less than 5. With a press at (100,100), a move to (104,96)
            // still counts as pressed and a move to (105,100) does not.
            if (Math.Abs(mouseDownLocation.X - location.X) < 5 && Math.Abs(mouseDownLocation.Y - location.Y) < 5)
                return true;

            return false;
        }
        private bool AllowMouseActions()
        {
            // Mouse input is blocked on computer turns, during animations, and between rounds
            // while START is enabled.
            if (aiTimer.Enabled)
                return false;
            if (animator.IsAnimating)
                return false;
            if (startRoundButton.Enabled)
                return false;

            return true;
        }

        /// <summary>
        /// Public Methods.
        /// </summary>
        public void StartDealing()
        {
            // so we cannot exit the game in the middle of the game
            exitButton.Enabled = false;

            // hide the challenge and fold button incase they are visible
            challengeButton.Visible = false;
            foldButton.Visible = false;
            // DONE is hidden as well, so no arrange step from the previous round stays on screen.
            doneArrangeButton.Visible = false;

            // we are dealing
            isDealing = true;

            // stop any shuffle sound
            media.StopShuffle();

            // shuffle sound
            media.M151();

            // friendly message
            msgBox.ShowMessage("DEALING CARDS. Please wait...");

            // collect all the cards and arrange this
            CollectCards();

            // when shuffle and dealing completed
            animator.BatchAnimationCompleted = new Action(() =>
            {
                // stop playing shuffle
                media.StopShuffle();

                // get first card
                ActivePlayer.TakeCard();
                // Runs when the deal animation ends. The starting seat takes one more card and is
                // marked as having its new card and as mano; GetCard refuses a mano seat, so that
                // seat must dump first.
                ActivePlayer.HasGotNewCard = true;

                // be mano
                ActivePlayer.IsMano = true;

                // check players on turn, this will determine who is the mano
                CheckPlayerOnTurn();
                
                // create new round
                Profile.StartNewRound();

                // disable the start button
                startRoundButton.Enabled = false;

                // disable the view stack button
                viewStackedButton.Enabled = false;

                // disable the view dump button
                viewDumpedButton.Enabled = false;
                               
                // we are done dealing
                isDealing = false;       

                // Profile.ExecuteFunction runs for every seat except Profile.LastHitter. When
                // LastHitter is -1, shown as "HITTER: ---", it runs for all three.
                if (Profile.LastHitter != HUMAN)
                    Profile.ExecuteFunction(HumanPlayer); 
                if (Profile.LastHitter != JAYJAY)
                    Profile.ExecuteFunction(Jayjay); 
                if (Profile.LastHitter != JOYJOY)
                    Profile.ExecuteFunction(Joyjoy);

                // clear these
                HumanPlayer.HasRevealedMeld = false;
                // The meld-revealed flags start false for every seat in each round.
                Jayjay.HasRevealedMeld = false;
                Joyjoy.HasRevealedMeld = false;

                // sort the hand
                HumanPlayer.Hand.Sort();
            });

            // deal all cards
            stackDeck.M28();
            // Count of cards dealt so far to each seat, passed to M29 with each card.
            int[] counter = new int[3];
            counter[HUMAN] = counter[JAYJAY] = counter[JOYJOY] = 0;
            // CurrentRound is still the finished round here, because StartNewRound runs only in
            // the completion action. The first round starts with the human, and later rounds with
            // the last round's hitter.
            if (Profile.CurrentRound == null)
                activePlayerIndex = 0;
            else
                activePlayerIndex = Profile.CurrentRound.Hitter;
            int index = activePlayerIndex;
            // The 37 cards go round-robin from the starting seat. Starting at 1, seat 1 receives
            // cards 0, 3, ..., 36 (13 cards), and seats 2 and 0 receive 12 each.
            for (int a = 0; a < 37; a++)
            {
                // Passes the seat's hand, that seat's running count, and whether the seat is the
                // human.
                stackDeck.M29(players[index].Hand, counter[index], (index == 0));
                counter[index]++;
                // Wraps seat 2 back to 0.
                index = (index + 1) % 3;
            }
        }
        private void CheckPlayerOnTurn()
        {
            // On a human turn the human buttons are enabled. On a computer turn they are disabled,
            // the seat is named and the AI timer starts.
            if (activePlayerIndex == HUMAN)
            {
                EnableHumanInputs(true);
                msgBox.ShowMessage("YOUR TURN!");
            }
            else
            {
                EnableHumanInputs(false);
                msgBox.ShowMessage(ActivePlayer.Name + "'S TURN!");
                aiTimer.Start();
            }
        }
        private void EnableHumanInputs(bool state)
        {
            sortHandButton.Enabled = state;
            tongItsButton.Enabled = state;
            // The draw button is set only from CanDraw and an unfinished current round, whatever
            // state is.
            drawButton.Enabled = (HumanPlayer.CanDraw && Profile.CurrentRound != null && Profile.CurrentRound.EndType == ENDTYPE.None);
        }
        /// <summary>
        /// Chooses Profile.CurrentRound.Hitter from the three hands. Each seat's entry in values
        /// sits at its index (0 human, 1 JAYJAY, 2 JOYJOY), and 1000 marks a seat that cannot win.
        /// </summary>
        private void CheckHitter()
        {
            // 1000 is the sentinel for burned or folded seats, so real hand values must stay below
            // it.
            int least = 1000;
            // All hands are arranged before any hand value is computed.
            HumanPlayer.Hand.ArrangeCards();
            Jayjay.Hand.ArrangeCards();
            Joyjoy.Hand.ArrangeCards();

            List<int> values = new List<int>(3);

            // just compute hand value
            if (Profile.CurrentRound.YouBurned == false)
            {
                // A seat that is not burned counts its hand value only if it is the active seat,
                // the stack ran out, or it challenged; a folded seat gets 1000. The JAYJAY and
                // JOYJOY blocks below follow the same rule.
                if (activePlayerIndex == HUMAN ||
                    Profile.CurrentRound.EndType == ENDTYPE.StackExhausted ||
                    Profile.CurrentRound.YouChallenge == true
                ) 
                    values.Add(HumanPlayer.ComputeHandValue());
                else
                    values.Add(least);
            }
            else
            {
                values.Add(least);
            }

            if (Profile.CurrentRound.JayjayBurned == false)
            {
                if (activePlayerIndex == JAYJAY ||
                    Profile.CurrentRound.EndType == ENDTYPE.StackExhausted ||
                    Profile.CurrentRound.JayjayChallenge == true
                )
                    values.Add(Jayjay.ComputeHandValue());
                else
                    values.Add(least);
            }
            else
            {
                values.Add(least);
            }

            if (Profile.CurrentRound.JoyjoyBurned == false)
            {
                if (activePlayerIndex == JOYJOY ||
                    Profile.CurrentRound.EndType == ENDTYPE.StackExhausted ||
                    Profile.CurrentRound.JoyjoyChallenge == true 
                )
                    values.Add(Joyjoy.ComputeHandValue());
                else
                    values.Add(least);
            }
            else
            {
                values.Add(least);
            }

            // get the least
            least = values.Min();

            // all forfeited, so current player must be the hitter!
            if (values.Count(i => i == least) == 3)
            {
                // All three entries tie at the minimum, for instance all at 1000. On an exhausted
                // stack the active seat becomes hitter; otherwise the next seat does. Ties on real
                // values such as 10, 10, 10 also land here.
                if (Profile.CurrentRound.EndType == ENDTYPE.StackExhausted)
                    Profile.CurrentRound.Hitter = activePlayerIndex;
                else
                    Profile.CurrentRound.Hitter = (activePlayerIndex + 1) % 3;
            }
            // if two forfeited, the one not forfeited is the hitter
            else if (values.Count(i => i == least) == 2)
            {
                // Two entries tie at the minimum. If the active seat is not one of them, the seat
                // after it becomes hitter: values [1000,5,5] with active seat 0 give hitter 1.
                if (values[activePlayerIndex] != least)
                {
                    Profile.CurrentRound.Hitter = (activePlayerIndex + 1) % 3;
                }
                else
                {
                    // The active seat is part of the tie. On an exhausted stack it wins; otherwise
                    // its entry is set to 1000 and the other tied seat is chosen, so [5,5,1000]
                    // with active seat 0 gives hitter 1.
                    if (Profile.CurrentRound.EndType == ENDTYPE.StackExhausted)
                        Profile.CurrentRound.Hitter = activePlayerIndex;
                    else
                    {
                        // he cannot be the hitter so we mark his hand to 1000 then get it not hitter
                        values[activePlayerIndex] = 1000;
                        Profile.CurrentRound.Hitter = values.IndexOf(least);
                    }
                }
            }
            // no forfeited so the one with the least is the hitter
            else 
            {
                // A single lowest entry wins: [1000,1000,3] gives hitter 2.
                Profile.CurrentRound.Hitter = values.IndexOf(least);
            }
        }
        private int CheckIsTongIts()
        {
            // Returns the first seat, in index order, whose hand counts as Tong-its, or -1 when
            // none does.
            for (int a = 0; a < players.Length; a++)
            {
                if (players[a].IsTongIts)
                    return a;
            }

            return -1;
        }
        /// <summary>
        /// Handles any seat's Drawed event. It ends the round as a draw and records each remaining
        /// seat's burned and challenge state before the hitter is chosen.
        /// </summary>
        private void PlayerDrawed(object sender, EventArgs e)
        {
            // Stops computer turns, since the round is ending here.
            aiTimer.Stop();
           
            // disable fields
            EnableHumanInputs(false);

            // enable the view dump button again
            viewDumpedButton.Enabled = (dumpDeck.Count > 1);

            // add the current round data
            Profile.CurrentRound.DateTimeEnd = DateTime.Now;
            Profile.CurrentRound.EndType = ENDTYPE.Drawed;

            // human player drawed
            if (sender == HumanPlayer)
            {
                // check other players so we can enable challenge button if they did not burn
                Profile.CurrentRound.JoyjoyBurned = Joyjoy.IsBurned;
                // After the human draws, a computer's challenge choice is read only when it is not
                // burned. The human then arranges the cards and clicks DONE.
                if (Profile.CurrentRound.JoyjoyBurned == false)
                    Profile.CurrentRound.JoyjoyChallenge = Joyjoy.ChallengeDraw;

                Profile.CurrentRound.JayjayBurned = Jayjay.IsBurned;
                if (Profile.CurrentRound.JayjayBurned == false)
                    Profile.CurrentRound.JayjayChallenge = Jayjay.ChallengeDraw;

                msgBox.ShowMessage("YOU DRAW. Arrange your cards to\nform the best melds and click 'DONE'.");
                
                doneArrangeButton.Visible = true;
            }
            else
            {
                // A computer drew, so the other computer's state is recorded. If the human is
                // burned, the round is settled at once without offering challenge or fold.
                if (sender == Jayjay)
                {
                    Profile.CurrentRound.JoyjoyBurned = Joyjoy.IsBurned;
                    Profile.CurrentRound.JoyjoyChallenge = Joyjoy.ChallengeDraw;
                }
                else
                {
                    Profile.CurrentRound.JayjayBurned = Jayjay.IsBurned;
                    Profile.CurrentRound.JayjayChallenge = Jayjay.ChallengeDraw;
                }

                Profile.CurrentRound.YouBurned = HumanPlayer.IsBurned;
                if (Profile.CurrentRound.YouBurned == true)
                {
                    CheckHitter();
                    EnableStartButton();
                    
                    return;
                }

                // Otherwise the human decides with CHALLENGE or FOLD, which the lambdas in
                // CreateUI handle.
                msgBox.ShowMessage(sender + " DRAW. Arrange your cards to\nform the best melds and click 'CHALLENGE'\nOR you may also 'FOLD'.");
                
                challengeButton.Visible = true;
                foldButton.Visible = true;
            }
        }
        /// <summary>
        /// Ends the active seat's turn, both for every seat's DoneTurn and for the Tong-its button.
        /// A Tong-its hand ends the round at once, an empty stack ends it as StackExhausted, and
        /// otherwise play passes to the next seat.
        /// </summary>
        private void HumanDone(object sender, EventArgs e)
        {
            aiTimer.Stop();

            // enable the view dump button again
            viewDumpedButton.Enabled = (dumpDeck.Count > 1);
           
            // won holds the Tong-its seat, or -1 when there is none.
            int won = 0;
            if ((won = CheckIsTongIts()) == -1)
            {
                // exhausted the stack
                if (stackDeck.Count == 0) 
                {
                    // current round
                    Profile.CurrentRound.DateTimeEnd = DateTime.Now;
                    // All three burned flags are taken from the hands as they stand at this
                    // moment.
                    Profile.CurrentRound.EndType = ENDTYPE.StackExhausted;
                    Profile.CurrentRound.JayjayBurned = (Jayjay.IsBurned);
                    Profile.CurrentRound.JoyjoyBurned = (Joyjoy.IsBurned);
                    Profile.CurrentRound.YouBurned = (HumanPlayer.IsBurned);
                    
                    // A burned human has nothing to arrange, so the hitter is chosen and the round
                    // settled immediately.
                    if (Profile.CurrentRound.YouBurned == true)
                    {
                        CheckHitter();
                        EnableStartButton();

                        return;
                    }

                    // Otherwise the human arranges and clicks DONE, which runs CheckHitter with
                    // EndType StackExhausted, so every unburned hand is counted.
                    msgBox.ShowMessage("STACK EXHAUSTED. Arrange your cards\nto form the best melds and click 'DONE'.");
                    
                    // disable fields
                    EnableHumanInputs(false);
                     
                    doneArrangeButton.Visible = true;
                    return;
                }
                
                // Moves to the next seat in order; seat 2 wraps to 0.
                activePlayerIndex = (activePlayerIndex + 1) % 3;
                ActivePlayer.TakeCard(); // automatic draw
                CheckPlayerOnTurn();
            }  
            else 
            {
                // add the current round data
                Profile.CurrentRound.DateTimeEnd = DateTime.Now;
                Profile.CurrentRound.EndType = ENDTYPE.TongIts;
                // The Tong-its seat becomes hitter and is never counted as burned; the others keep
                // their current IsBurned.
                Profile.CurrentRound.Hitter = won;
                Profile.CurrentRound.JayjayBurned = (won == JAYJAY) ? false : Jayjay.IsBurned;
                Profile.CurrentRound.JoyjoyBurned = (won == JOYJOY) ? false : Joyjoy.IsBurned;
                Profile.CurrentRound.YouBurned = (won == 0) ? false : HumanPlayer.IsBurned;

                EnableStartButton();
            }
        }
        /// <summary>
        /// Turns the human's cards and both computers' main collections face down at the end of a
        /// round.
        /// </summary>
        private void FaceDown()
        {
            for (int a = 0; a < HumanPlayer.Hand.Count; a++)
                HumanPlayer.Hand[a].FaceDown();
            Joyjoy.Hand.MainCollection.FaceDown();
            Jayjay.Hand.MainCollection.FaceDown();
        }
        /// <summary>
        /// Settles the finished round: pays out through ExecuteFunction, builds the result text
        /// with the money changes, updates the pot or LastHitter, and resets the buttons for the
        /// next START. Profile.CurrentRound.Hitter must already be set.
        /// </summary>
        private void EnableStartButton()
        {
            int hitter = Profile.CurrentRound.Hitter;
            string message = "";
            
            Player won = players[hitter];
            Player jayjay = null;
            Player joyjoy = null;
       
            // Here jayjay and joyjoy are the two losers in seat order after the hitter, not the
            // seats with those names. Hitter 1 gives seats 2 and 0; hitter 2 gives seats 0 and 1.
            if (hitter == HUMAN)
            {
                jayjay = players[JAYJAY];
                joyjoy = players[JOYJOY];
            }
            else if (hitter == JAYJAY)
            {
                jayjay = players[JOYJOY];
                joyjoy = players[HUMAN];
            }
            else // if (hitter == JOYJOY)
            {
                jayjay = players[HUMAN];
                joyjoy = players[JAYJAY];
            }

            // Money before settlement, compared at the end to report what each seat won or lost.
            float wonCurr = won.Money;
            float jayjayCurr = jayjay.Money;
            float joyjoyCurr = joyjoy.Money;

            // When JAYJAY wins as a repeat hitter with hand 12, this reads "JAYJAY WIN! JAYJAY
            // HITS! HAND IS 12."; a Tong-its win leaves out the hand text.
            message = String.Format("{0} {1}!{2} {3}",
                won.Name,
                (Profile.CurrentRound.EndType == ENDTYPE.TongIts) ? "TONG-ITS" : "WIN",
                (IsHits) ? " " + won.Name + " HITS!" : "",
                (Profile.CurrentRound.EndType == ENDTYPE.TongIts) ? "" : "HAND IS " + won.ComputeHandValue() + "."
            );

            // After a draw, each loser is judged by fixed seat, with the cases checked in this
            // order: the seat that drew pays TongItsDraw, a burned seat pays NormalWin then
            // Burned, a challenger pays TongItsDraw, and a folder pays NormalWin.
            if (Profile.CurrentRound.EndType == ENDTYPE.Drawed)
            {
                if (hitter != JAYJAY)
                {
                    if (activePlayerIndex == JAYJAY)
                    {
                        Jayjay.ExecuteFunction(won, WinType.TongItsDraw); 
                        message += "\nJAYJAY DRAW AND LOSE. HAND IS " + Jayjay.ComputeHandValue() + ".";
                    }
                    else if (Profile.CurrentRound.JayjayBurned == true)
                    {
                        Jayjay.ExecuteFunction(won, WinType.NormalWin);
                        Jayjay.ExecuteFunction(won, WinType.Burned);
                        message += "\nJAYJAY IS BURNED.";
                    }
                    else if (Profile.CurrentRound.JayjayChallenge == true)
                    {
                        Jayjay.ExecuteFunction(won, WinType.TongItsDraw);
                        message += "\nJAYJAY CHALLENGE AND LOSE. HAND IS " + Jayjay.ComputeHandValue() + ".";
                    }
                    else
                    {
                        Jayjay.ExecuteFunction(won, WinType.NormalWin);
                        message += "\nJAYJAY FOLD AND LOSE. HAND IS " + Jayjay.ComputeHandValue() + ".";
                    }
                }

                if (hitter != JOYJOY)
                {
                    if (activePlayerIndex == JOYJOY)
                    {
                        Joyjoy.ExecuteFunction(won, WinType.TongItsDraw); 
                        message += "\nJOYJOY DRAW AND LOSE. HAND IS " + Joyjoy.ComputeHandValue() + ".";
                    }
                    else if (Profile.CurrentRound.JoyjoyBurned == true)
                    {
                        Joyjoy.ExecuteFunction(won, WinType.NormalWin);
                        Joyjoy.ExecuteFunction(won, WinType.Burned);
                        message += "\nJOYJOY IS BURNED.";
                    }
                    else if (Profile.CurrentRound.JoyjoyChallenge == true)
                    {
                        Joyjoy.ExecuteFunction(won, WinType.TongItsDraw);
                        message += "\nJOYJOY CHALLENGE AND LOSE. HAND IS " + Joyjoy.ComputeHandValue() + ".";
                    }
                    else
                    {
                        Joyjoy.ExecuteFunction(won, WinType.NormalWin);
                        message += "\nJOYJOY FOLD AND LOSE. HAND IS " + Joyjoy.ComputeHandValue() + ".";
                    }
                }

                // The same cases apply to the human, using YouBurned and YouChallenge.
                if (hitter != HUMAN)
                {
                    if (activePlayerIndex == HUMAN)
                    {
                        HumanPlayer.ExecuteFunction(won, WinType.TongItsDraw); 
                        message += "\nYOU DRAW AND LOSE. HAND IS " + HumanPlayer.ComputeHandValue() + ".";
                    }
                    else if (Profile.CurrentRound.YouBurned == true)
                    {
                        HumanPlayer.ExecuteFunction(won, WinType.NormalWin);
                        HumanPlayer.ExecuteFunction(won, WinType.Burned);
                        message += "\nYOU ARE BURNED.";
                    }
                    else if (Profile.CurrentRound.YouChallenge == true)
                    {
                        HumanPlayer.ExecuteFunction(won, WinType.TongItsDraw);
                        message += "\nYOU CHALLENGE AND LOSE. HAND IS " + HumanPlayer.ComputeHandValue() + ".";
                    }
                    else
                    {
                        HumanPlayer.ExecuteFunction(won, WinType.NormalWin);
                        message += "\nYOU FOLD AND LOSE. HAND IS " + HumanPlayer.ComputeHandValue() + ".";
                    }
                }
            }
            else 
            {
                // After Tong-its or an exhausted stack, both losers pay TongItsDraw for a Tong-its
                // win and NormalWin otherwise. A loser whose hand is burned now also pays Burned.
                if (Profile.CurrentRound.EndType == ENDTYPE.TongIts)
                {
                    jayjay.ExecuteFunction(won, WinType.TongItsDraw);
                    joyjoy.ExecuteFunction(won, WinType.TongItsDraw);
                }
                else
                {
                    jayjay.ExecuteFunction(won, WinType.NormalWin);
                    joyjoy.ExecuteFunction(won, WinType.NormalWin);
                }

                if (jayjay.IsBurned == true)
                {
                    jayjay.ExecuteFunction(won, WinType.Burned);
                    // The human is written as "YOU ARE", and a computer by its Name.
                    message += "\n" + (jayjay == HumanPlayer ? "YOU ARE" : jayjay.Name + " IS") + " BURNED.";    
                }
                else
                {
                    message += "\n" + jayjay.Name + " LOSE. HAND IS " + jayjay.ComputeHandValue() + ".";
                }

                if (joyjoy.IsBurned == true)
                {
                    joyjoy.ExecuteFunction(won, WinType.Burned);
                    message += "\n" + (joyjoy == HumanPlayer ? "YOU ARE" : joyjoy.Name + " IS") + " BURNED.";                  
                }
                else
                {
                    message += "\n" + joyjoy.Name + " LOSE. HAND IS " + joyjoy.ComputeHandValue() + ".";
                }
            }

            // the hitter formula
            if (IsHits)
                Profile.CollectPot(won); 
            else
                Profile.LastHitter = hitter;

            // WL record
            string WLRecord = message;
            // Appends the money changes in currency format. If the winner goes from 100 to 130 and
            // a loser from 50 to 35, an en-US culture shows "W: $30.00" and "-$15.00".
            WLRecord += 
                "\nW: " + (won.Money - wonCurr).ToString("C") + 
                "; " + jayjay.Name + " -" + (jayjayCurr - jayjay.Money).ToString("C") +
                "; " + joyjoy.Name + " -" + (joyjoyCurr - joyjoy.Money).ToString("C") +
                ".";
            message = WLRecord;

            // display the friendly message
            msgBox.ShowMessage(message, true);

            // START, EXIT and the stack view come back. Challenge, fold and DONE are hidden, so
            // none of them can act on the settled round.
            startRoundButton.Enabled = true;
            exitButton.Enabled = true;
            viewStackedButton.Enabled = stackDeck.Count > 0;
            challengeButton.Visible = false;
            foldButton.Visible = false;
            doneArrangeButton.Visible = false;

            // disable human controls
            EnableHumanInputs(false);

            // face down all opponent controls
            FaceDown();

            // repaint
            canvass.Refresh();

            // play sound
            if (won == HumanPlayer) 
                media.M153();
            else
                media.M155();
        }
        /// <summary>
        /// Stops the animation through M107, then the AI timer and any shuffle sound, so nothing
        /// keeps acting on the table.
        /// </summary>
        public void TerminateGame()
        {
            animator.M107();
            aiTimer.Stop();
            media.StopShuffle();
        }
        /// <summary>
        /// CollectOpponents gathers the exposed melds of the given seat, the human's included.
        /// CollectHuman then empties each seat's hand, and the dump goes back last, from its top
        /// card down.
        /// </summary>
        private void CollectCards()
        {
            // collect all exposed melds
            CollectOpponents(0); // human
            CollectOpponents(1); // jayjay
            CollectOpponents(2); // joyjoy

            // collect all hands
            CollectHuman(0); // human
            CollectHuman(1); // jayjay
            CollectHuman(2); // joyjoy

            // collect deck
            for (int a = dumpDeck.Count - 1; a > -1; a--)
                AnimateCardCollection(dumpDeck[a]);
        }
        private void CollectOpponents(int index)
        {
            // Walks the melds from the last one back.
            for (int a = players[index].ExposedMelds.Count - 1; a > -1; a--)
            {
                CardCollection meld = players[index].ExposedMelds[a];
                // The loop relies on stackDeck.Add removing meld[0] from meld; Count must fall for
                // the loop to end.
                while (meld.Count > 0)
                    AnimateCardCollection(meld[0]);
            }
        }
        private void CollectHuman(int index)
        {
            for (int a = players[index].Hand.Count - 1; a > -1; a--)
            {
                CardCollection meld = players[index].Hand[a];
                while (meld.Count > 0)
                    AnimateCardCollection(meld[0]);
            }

            // After every hand collection is emptied, M131(true) runs on the hand.
            players[index].Hand.M131(true);
        }
        private void AnimateCardCollection(Card card)
        {
            // Every returning card is turned face down and loses its chow mark before joining the
            // stack.
            card.IsFaceDown = true;
            card.Marked = false;
            stackDeck.Add(card);
        }
        /// <summary>
        /// Picks up a card on the first qualifying move and moves it on every later one.
        /// </summary>
        private void DragCards(Point location)
        {
            if (draggedCard == null)
            {
                // While the round is running, the top stack card is checked first, then the top
                // dump card. Failing both, the human hand is searched backwards from the last
                // collection and its last card.
                if (Profile.CurrentRound.EndType == ENDTYPE.None && stackDeck.HasCards && stackDeck.TopCard.Contains(location))
                {
                    draggedCard = stackDeck.TopCard;
                }
                else if (Profile.CurrentRound.EndType == ENDTYPE.None && dumpDeck.HasCards && dumpDeck.TopCard.Contains(location))
                {
                    draggedCard = dumpDeck.TopCard;
                }
                else
                {
                    for (int a = HumanPlayer.Hand.Count - 1; a > -1; a--)
                    {
                        var meld = HumanPlayer.Hand[a];
                        for (int b = meld.Count - 1; b > -1; b--)
                        {
                            if (meld[b].Contains(location))
                            {
                                draggedCard = meld[b];
                                break;
                            }
                        }

                        if (draggedCard != null)
                            break;
                    }
                }

                // M152 plays once, when a card is picked up.
                if (draggedCard != null)
                    media.M152();
            }

            if (draggedCard != null)
                draggedCard.Drag(location);
        }
        /// <summary>
        /// Handles a right-button drag of a whole hand collection.
        /// </summary>
        private void DragCollection(Point location)
        {
            if (draggedCollection == null)
            {
                for (int a = HumanPlayer.Hand.Count - 1; a > -1; a--)
                {
                    var meld = HumanPlayer.Hand[a];
                    if (meld.Count != 0 && meld.Contains(location))
                    {
                        draggedCollection = meld;
                        // The collection's first card also becomes draggedCard, so DropCards ends
                        // its drag and Draw paints it.
                        draggedCard = meld[0];
                        break;
                    }
                }

                if (draggedCollection != null)
                    media.M152();
            }

            if (draggedCollection != null)
                draggedCollection.Drag(location);
        }
        /// <summary>
        /// Ends the card drag first, with sound M154, then the collection drag. Both references are
        /// cleared before the hand is rearranged.
        /// </summary>
        private void DropCards()
        {
            if (draggedCard != null)
            {
                draggedCard.EndDrag();
                media.M154();
            }

            draggedCard = null;

            if (draggedCollection != null)
            {
                draggedCollection.EndDrag();
            }

            draggedCollection = null;

            HumanPlayer.Hand.ArrangeCards();
            viewDumpedButton.Enabled = (dumpDeck.Count > 1);
        }
        /// <summary>
        /// Decides what a dropped card does and returns whether the drop is accepted. A collection
        /// drag is judged by its whole rectangle, a single card by its own bounds, and the first
        /// matching target wins. Rejected collection drags are cancelled.
        /// </summary>
        private bool CardDroppedOnStackDeck(Card sender, Point newLocation)
        {
            var canvassRect = canvass.ClientRectangle;
            // A drop with the cursor outside the canvass is rejected outright.
            if (!canvassRect.Contains(canvass.PointToClient(Cursor.Position)))
            {
                if (sender.Container.IsDragging == true)
                    sender.Container.CancelDrag();
                return false;
            }

            if (sender.Container.IsDragging == true)
            {
                // Area covered by the dragged collection, built from its bottom card's location
                // and the collection's size.
                Rectangle cards = new Rectangle(sender.Container.BottomCard.Location, sender.Container.Size);
                // Being fully inside the hand area means un-melding, while the exposed-meld areas
                // only need to be touched. On the human's own meld area, adding to an existing
                // meld is tried before creating a new one.
                if (HumanPlayer.Hand.Bounds.Contains(cards))
                {
                    if (UnmeldCards(sender))
                        return true;
                }
                else if (Jayjay.ExposedMelds.IntersectsWith(cards))
                {
                    if (ExposeCards(sender, Jayjay.ExposedMelds, cards))
                        return true;
                }
                else if (Joyjoy.ExposedMelds.IntersectsWith(cards))
                {
                    if (ExposeCards(sender, Joyjoy.ExposedMelds, cards))
                        return true;
                }
                else if (HumanPlayer.ExposedMelds.IntersectsWith(cards))
                {
                    if (ExposeCards(sender, HumanPlayer.ExposedMelds, cards))
                        return true;

                    // mark me too?
                    if (MeldCards(sender))
                        return true;
                }
            }
            else
            {
                // Single-card targets are tested in this order: a hand card on the dump is dumped,
                // a stack card dropped into the hand is taken, a dump card dropped into the hand
                // is chowed, a hand card moved within the hand is reordered, and a hand card on an
                // exposed meld area is laid off there.
                if (dumpDeck.IntersectsWith(sender.Bounds) && HumanPlayer.Hand.HasCard(sender))
                {
                    return DumpCard(sender);
                }

                if (sender.Container == stackDeck)
                {
                    if (HumanPlayer.Hand.Bounds.Contains(sender.Bounds))
                    {
                        return GetCard(sender);
                    }
                }

                if (sender.Container == dumpDeck)
                {
                    if (HumanPlayer.Hand.Bounds.Contains(sender.Bounds))
                    {
                        return ChowCard(sender);
                    }
                }

                if (HumanPlayer.Hand.HasCard(sender))
                {
                    if (HumanPlayer.Hand.Bounds.Contains(sender.Bounds))
                    {
                        return RearrangeCard(sender);
                    }
                }

                if (Jayjay.ExposedMelds.IntersectsWith(sender.Bounds) && HumanPlayer.Hand.HasCard(sender))
                {
                    return ExposeCards(sender, Jayjay.ExposedMelds, sender.Bounds);
                }

                if (Joyjoy.ExposedMelds.IntersectsWith(sender.Bounds) && HumanPlayer.Hand.HasCard(sender))
                {
                    return ExposeCards(sender, Joyjoy.ExposedMelds, sender.Bounds);
                }

                if (HumanPlayer.ExposedMelds.IntersectsWith(sender.Bounds) && HumanPlayer.Hand.HasCard(sender))
                {
                    return ExposeCards(sender, HumanPlayer.ExposedMelds, sender.Bounds);
                }
            }

            // No target matched.
            if (sender.Container.IsDragging == true)
                sender.Container.CancelDrag();
            return false;
        }
        /// <summary>
        /// Reorders a hand card; the drop is always accepted.
        /// </summary>
        private bool RearrangeCard(Card sender)
        {
            HumanPlayer.Hand.InsertCard(sender);
            HumanPlayer.Hand.Invalidate(); // repaints only the hand

            return true;
        }
        /// <summary>
        /// Dumping needs a round in progress and a card already gained by a chow, a stack pick or a
        /// pending chow.
        /// </summary>
        private bool DumpCard(Card sender)
        {
            if (Profile.CurrentRound.EndType != ENDTYPE.None)
            {
                msgBox.ShowWarning("ROUND IS OVER.");
                return false;
            }

            if (!HumanPlayer.HasChowed && !HumanPlayer.HasGotNewCard && !HumanPlayer.AttemptChow)
            {
                msgBox.ShowWarning("You must CHOW or GET a new card\nfrom the stack.");
                return false;
            }

            bool success = false;
            // During a pending chow, only the marked card taken from the dump may go back. That
            // cancels the chow and restores the draw button from CanDraw; any other card is
            // refused.
            if (HumanPlayer.AttemptChow)
            {
                if (sender.Marked)
                {
                    dumpDeck.Add(sender);
                    sender.Marked = false;

                    HumanPlayer.AttemptChow = false;

                    drawButton.Enabled = HumanPlayer.CanDraw;

                    success = true;
                }
                else
                {
                    msgBox.ShowWarning("You are about to CHOW.");
                }
            }
            else
            {
                // A normal dump goes through PerformDump, whose result is returned.
                success = HumanPlayer.PerformDump(dumpDeck, sender);
            }

            // must redraw since we are using animation
            canvass.Invalidate();

            return success;
        }
        /// <summary>
        /// Lays the dragged collection down as a new exposed meld when M125 accepts it.
        /// </summary>
        private bool MeldCards(Card sender)
        {
            if (Profile.CurrentRound.EndType != ENDTYPE.None)
            {
                msgBox.ShowWarning("ROUND IS OVER.");
                return false;
            }

            // While a chow is pending, the collection must contain the marked dump card.
            if (HumanPlayer.AttemptChow && sender.Container.MarkedCard == null)
            {
                msgBox.ShowWarning("You are attempting to CHOW.");
                return false;
            }

            if (Meld.M125(sender.Container))
            {
                if (HumanPlayer.HasChowed || HumanPlayer.HasGotNewCard || HumanPlayer.AttemptChow /*check real quick if human is chowing*/)
                {
                    // Only the call for the collection's top card creates the meld; calls for its
                    // other cards return true without acting.
                    if (sender.Container.TopCard != sender)
                        return true;

                    Meld meld = new Meld(HumanPlayer);
                    HumanPlayer.ExposedMelds.M135(meld);

                    // Replaces any earlier completion action. When the cards arrive, the meld is
                    // filled and a pending chow becomes HasChowed; otherwise the meld counts as
                    // revealed. Either way, drawing is no longer allowed.
                    animator.BatchAnimationCompleted = new Action(() =>
                    {
                        meld.M11(sender.Container);
                        meld.M19();
                        meld.M24();

                        if (HumanPlayer.AttemptChow)
                            HumanPlayer.HasChowed = true;
                        else
                            HumanPlayer.HasRevealedMeld = true;

                        drawButton.Enabled = false;
                        HumanPlayer.AttemptChow = false;

                        // because animation will only redraw the moving card
                        canvass.Invalidate();

                        media.M157();
                    });

                    // Each card animates with EaseOutExpo to the slot the meld computes for its
                    // position.
                    for (int a = 0; a < sender.Container.Count; a++)
                    {
                        CardAnimation ca = new CardAnimation(sender.Container[a], meld.CalculateCardLocation(a));
                        ca.Type = EasingType.EaseOutExpo;
                        animator.M108(ca);
                    }

                    return true;
                }

                // A collection M125 accepts is refused with this warning when there has been no
                // chow or new card; when M125 rejects it, nothing is shown.
                msgBox.ShowWarning("You must CHOW or GET a new card\nfrom the stack.");
            }

            return false;
        }
        /// <summary>
        /// Splits a dragged collection back into the hand through M142. Only the top card's call
        /// acts, and the drop is always accepted.
        /// </summary>
        private bool UnmeldCards(Card sender)
        {
            if (sender.Container.TopCard != sender)
                return true;

            HumanPlayer.Hand.M142(sender.Container);
            canvass.Invalidate();

            return true;
        }
        /// <summary>
        /// Lays the card off onto the first meld in exposedMelds that touches boundsToCheck and
        /// accepts it through M122. It then runs M24 and M148, repaints and plays M158.
        /// </summary>
        private bool ExposeCards(Card sender, ExposedMelds exposedMelds, Rectangle boundsToCheck)
        {
            if (Profile.CurrentRound.EndType != ENDTYPE.None)
            {
                msgBox.ShowWarning("ROUND IS OVER.");
                return false;
            }

            if (!HumanPlayer.HasChowed && !HumanPlayer.HasGotNewCard && !HumanPlayer.AttemptChow)
            {
                msgBox.ShowWarning("You must CHOW or GET a new card\nfrom the stack.");
                return false;
            }

            // Laying off is refused silently while a chow is pending.
            if (HumanPlayer.AttemptChow)
            {
                return false;
            }

            for (int a = 0; a < exposedMelds.Count; a++)
            {
                if (exposedMelds[a].IntersectsWith(boundsToCheck))
                {
                    Meld meld = (Meld)exposedMelds[a];
                    if (meld.M122(sender))
                    {
                        meld.M24();
                        exposedMelds.M148();
                        
                        canvass.Invalidate();

                        media.M158();

                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Takes the top dump card into the hand as a pending chow. The warnings are checked in
        /// order, and only the first that applies is shown.
        /// </summary>
        private bool ChowCard(Card sender)
        {
            // dropped on me
            if (Profile.CurrentRound.EndType != ENDTYPE.None)
            {
                msgBox.ShowWarning("ROUND IS OVER.");
            }
            else if (HumanPlayer.HasGotNewCard)
            {
                msgBox.ShowWarning("You already GOT a new card.");
            }
            else if (HumanPlayer.HasChowed)
            {
                msgBox.ShowWarning("You already CHOWed.");
            }
            else if (HumanPlayer.AttemptChow)
            {
                msgBox.ShowWarning("You are about to CHOW.");
            }
            else
            {
                drawButton.Enabled = false;

                // AttemptChow and the Marked flag together let DumpCard and MeldCards recognise
                // the chowed card later.
                HumanPlayer.AttemptChow = true;
                HumanPlayer.Hand.InsertCard(sender);

                sender.Marked = true;

                canvass.Invalidate();

                return true;
            }

            return false;
        }
        /// <summary>
        /// Takes the dragged stack card into the hand. The mano seat is refused, as is a seat that
        /// already drew, chowed or is chowing.
        /// </summary>
        private bool GetCard(Card sender)
        {
            // dropped on me
            if (Profile.CurrentRound.EndType != ENDTYPE.None)
            {
                msgBox.ShowWarning("ROUND IS OVER.");
            }
            else if (HumanPlayer.IsMano)
            {
                msgBox.ShowWarning("You are the FIRST. Drop a card to DUMP.");
            }
            else if (HumanPlayer.HasGotNewCard)
            {
                msgBox.ShowWarning("You already GOT a new card.");
            }
            else if (HumanPlayer.HasChowed)
            {
                msgBox.ShowWarning("You already CHOWed.");
            }
            else if (HumanPlayer.AttemptChow)
            {
                msgBox.ShowWarning("You are about to CHOW.");
            }
            else
            {
                HumanPlayer.HasGotNewCard = true;

                drawButton.Enabled = false; // you cannot draw anymore after getting a card

                // The card turns face up as it joins the hand.
                sender.IsFaceDown = false;
                HumanPlayer.Hand.InsertCard(sender);
                
                canvass.Invalidate();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Overrides.
        /// </summary>
        public override void Draw(PaintEventArgs e)
        {
            // Paints from bottom to top: hand value, piles, seats, message box, round, hitter and
            // pot texts, dragged cards, animated cards, and finally the name and money labels.
            Graphics g = e.Graphics;
            
            // hand
            if (e.ClipRectangle.IntersectsWith(handValueRect))
            {
                // The hand value text is hidden while dealing and shows "TONG-ITS!" instead when
                // the hand qualifies.
                if (!isDealing)
                {
                    if (HumanPlayer.IsTongIts)
                        TextRenderer.DrawText(g, "TONG-ITS!", Theme.BigFont, handValueRect, Theme.FontColor, TextFormatFlags.Bottom | TextFormatFlags.Right);
                    else
                        TextRenderer.DrawText(g, "HAND: " + HumanPlayer.ComputeHandValue() + " ", Theme.MessageFont, handValueRect, Theme.FontColor, TextFormatFlags.Bottom | TextFormatFlags.Right);
                }
            }

            // piles
            stackDeck.Draw(e);
            dumpDeck.Draw(e);

            // hands and openly exposed melds
            HumanPlayer.Draw(e);
            Jayjay.Draw(e);
            Joyjoy.Draw(e);

            // messages 
            msgBox.Draw(e);
            if (e.ClipRectangle.IntersectsWith(roundRect))
            {
                // The round number is Profile.Rounds.Count, shown once a round exists and dealing
                // is over.
                if (Profile.CurrentRound != null && !isDealing)
                    TextRenderer.DrawText(g, "ROUND " + Profile.Rounds.Count, Theme.BigFont, roundRect, Theme.FontColor, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
            }
            if (e.ClipRectangle.IntersectsWith(lastHitterRect))
            {
                // A LastHitter of -1 is shown as "---".
                TextRenderer.DrawText(g, (Profile.LastHitter == -1) ? "HITTER: ---" : "HITTER: " + players[Profile.LastHitter].Name, Theme.NormalFont, lastHitterRect, Theme.FontColor, TextFormatFlags.VerticalCenter);
            }
            if (e.ClipRectangle.IntersectsWith(potMoneyRect))
            {
                TextRenderer.DrawText(g, "POT: " + Profile.PotMoney.ToString("C"), Theme.NormalFont, potMoneyRect, Theme.FontColor, TextFormatFlags.VerticalCenter);
            }
            
            // card when card is being dragged around
            if (draggedCard != null)
                draggedCard.Draw(e);
            if (draggedCollection != null)
                draggedCollection.Draw(e);
            
            // cards that run the animation
            foreach (Card card in animator.AnimatedCards)
                card.Draw(e);
            
            // player name and money
            DrawPlayerInfo(e, HUMAN);
            DrawPlayerInfo(e, JAYJAY);
            DrawPlayerInfo(e, JOYJOY);
        }
        /// <summary>
        /// Writes the seat's name at the right of its hand area and, lower down, its win count and
        /// money.
        /// </summary>
        private void DrawPlayerInfo(PaintEventArgs e, int playerIndex)
        {
            var bounds = players[playerIndex].Hand.Bounds;
            if (e.ClipRectangle.IntersectsWith(bounds))
            {
                Graphics g = e.Graphics;
                // The human is labelled with Profile.Name instead of the seat name.
                string name = (playerIndex == 0) ? Profile.Name : players[playerIndex].Name;
                TextRenderer.DrawText(g, name, Theme.BigFont, bounds, Color.WhiteSmoke, TextFormatFlags.Right);
                // Inflate then Offset: the human bounds (5,440,790,155) become (5,455,790,125) and
                // then (5,470,790,125).
                bounds.Inflate(0, -15);
                bounds.Offset(0, 15);
                int winsCount = Profile.CountWins(playerIndex);
                // One win is written as "1 WIN"; 0 or 2 wins give "WINS".
                TextRenderer.DrawText(g, winsCount + " WIN" + ((winsCount == 1) ? "" : "S") + " \n" + players[playerIndex].Money.ToString("C") + " ", Theme.TitleFont, bounds, Color.Yellow, TextFormatFlags.Right);
            }
        }
        /// <summary>
        /// Disposes the UI parts and helpers. ServiceLocator.Clear drops every registration,
        /// including the canvass and animator added in CreateGame.
        /// </summary>
        public override void Dispose()
        {
            viewDumpedButton.Dispose();
            viewStackedButton.Dispose();

            startRoundButton.Dispose();
            sortHandButton.Dispose();
            drawButton.Dispose();
            tongItsButton.Dispose();
            viewStatsButton.Dispose();
            exitButton.Dispose();

            doneArrangeButton.Dispose();

            msgBox.Dispose();

            components.Dispose();
            ServiceLocator.Clear();

            animator.Dispose();
            aiTimer.Dispose();
            cardsDialog.Dispose();
            statisticsDialog.Dispose();
        }
    }
}
