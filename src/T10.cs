using System;
using System.Windows.Forms;

namespace N0
{
    /// <summary>
    /// A player: a hand, the exposed melds, money and the flags of the current turn.
    /// </summary>
    public class T10
    {
        public readonly string Name;
        public float Money;
        public readonly T27 Hand;
        public readonly T27 ExposedMelds;

        protected T15 animator = (T15)ServiceLocator.GetService(typeof(T15));
        protected T28 media = (T28)ServiceLocator.GetService(typeof(T28));

        public event EventHandler DoneTurn;
        public event EventHandler Drawed;

        public bool HasGotNewCard;
        public bool HasChowed;
        public bool AttemptChow;
        public bool HasRevealedMeld;
        public bool IsMano;
        private bool hasDoneTurn;

        public T10(string name)
        {
            Name = name;
            Hand = new T27(this);
            ExposedMelds = new T27(this);
        }

        /// <summary>
        /// Setting it to true ends the turn and raises DoneTurn.
        /// </summary>
        public bool HasDoneTurn
        {
            get { return hasDoneTurn; }
            set
            {
                hasDoneTurn = value;
                if (value && DoneTurn != null)
                    DoneTurn(this, EventArgs.Empty);
            }
        }

        public bool IsTongIts
        {
            get { return Hand.TotalCards == 0 && ExposedMelds.TotalCards > 0; }
        }

        public bool IsBurned
        {
            get { return ExposedMelds.TotalCards == 0; }
        }

        /// <summary>
        /// A draw is called before a card is taken, with an exposed meld, and while no meld has
        /// been laid off on since the player's last dump.
        /// </summary>
        public bool CanDraw
        {
            get
            {
                if (HasGotNewCard || HasChowed || AttemptChow || ExposedMelds.TotalCards == 0)
                    return false;
                for (int i = 0; i < ExposedMelds.Count; i++)
                {
                    if (!((T20)ExposedMelds[i]).IsOpenForDraw)
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Begins the player's turn: the flags of the last turn are cleared.
        /// </summary>
        public void TakeCard()
        {
            HasGotNewCard = HasChowed = AttemptChow = HasRevealedMeld = IsMano = false;
            hasDoneTurn = false;
        }

        /// <summary>
        /// Calls a draw.
        /// </summary>
        public void Draw()
        {
            if (Drawed != null)
                Drawed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Groups in the hand that form a valid meld count 0.
        /// </summary>
        public virtual int ComputeHandValue()
        {
            int value = 0;
            for (int i = 0; i < Hand.Count; i++)
            {
                if (!T20.M125(Hand[i]))
                    value += Hand[i].Value;
            }
            return value;
        }

        /// <summary>
        /// Puts the card face up on the dump and ends the turn. Each own meld drops or keeps its
        /// lay-off mark for the next turn.
        /// </summary>
        public virtual bool PerformDump(T7 dumpDeck, T31 cardToDump)
        {
            cardToDump.IsFaceDown = false;
            cardToDump.Marked = false;
            dumpDeck.Add(cardToDump);
            for (int i = 0; i < ExposedMelds.Count; i++)
                ((T20)ExposedMelds[i]).M124();
            HasDoneTurn = true;
            return true;
        }

        /// <summary>
        /// This player pays the winner for the way the round was lost.
        /// </summary>
        public void ExecuteFunction(T10 winner, WinType type)
        {
            float amount = type == WinType.NormalWin ? 10 : type == WinType.TongItsDraw ? 15 : 5;
            Money -= amount;
            winner.Money += amount;
        }

        public void Draw(PaintEventArgs e)
        {
            Hand.Draw(e);
            ExposedMelds.Draw(e);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
