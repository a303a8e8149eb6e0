/*
 * Models a meld owned by a T10 player and keeps its T34 Type in step with its cards. Add and the
 * static validator classify the cards as a set, a run or none. M121 and M122 handle sapaw: they
 * place one more card at the start or end of an existing meld and move it out of its previous
 * container. SapawReposition records in hasBeenOwnSapaw whether that card came from the owner's
 * own hand, and M124 consumes that flag once. IsOpenForDraw reports whether no card in the meld is
 * marked.
 */
using System;
using System.Linq;
namespace N0
{
    /// <summary>
    /// Represents a meld a set of cards with the same rank; or a sequence of cards of the same suit (run).
    /// </summary>
    public sealed class T20 : T6
    {
        public readonly T10 Owner;
        public T34 Type;
        /// <summary>
        /// Set by SapawReposition when the sapawed card was in the owner's hand; read and cleared
        /// by M124.
        /// </summary>
        private bool hasBeenOwnSapaw;
        public T20(T10 owner)
        {
            Owner = owner;
        }
        /// <summary>
        /// True only while no card in the meld has Marked set; Add and M122 both clear Marked on
        /// the incoming card, so cards added through them never close the meld.
        /// </summary>
        public bool IsOpenForDraw
        {
            get
            {
                return cards.Count(c => c.Marked) == 0;
            }
        }
        public override void Add(T31 card)
        {
            card.Marked = false;
            base.Add(card);
            // Re-classified after every add, so Type stays None until at least three cards form a
            // set or run.
            Type = CollectionValidator(this);
            M19();
        }
        /// <summary>
        /// Returns the index where the card may be sapawed, or -1 when it cannot; a return of Count
        /// means append. Type is recomputed first so the answer reflects the current cards.
        /// </summary>
        public int M121(T31 card)
        {
            Type = CollectionValidator(this);
            if (Type == T34.None)
            {
                return -1;
            }
            if (Type == T34.SpecialSet)
            {
                // sapaw not allowed for this meld
                return -1;
            }
            if (Type == T34.Set)
            {
                // can only be sapawed on the end
                if (card.Rank == BottomCard.Rank)
                {
                    return Count;
                }
                return -1;
            }
            // Run and SpecialRun reach here. Only a card of the meld's suit whose rank is one
            // below BottomCard or one above TopCard fits. With a 4-5-6 run where BottomCard is the
            // 4 and TopCard the 6, a 3 of that suit gives 0 and a 7 gives 3.
            if (card.Suit != BottomCard.Suit)
            {
                return -1;
            }
            // assert same suit
            if ((int)card.Rank == (int)BottomCard.Rank - 1)
            {
                return 0;
            }
            if ((int)card.Rank == (int)TopCard.Rank + 1)
            {
                return Count;
            }
            // invalid
            return -1;
        }
        /// <summary>
        /// On -1 it returns false and leaves the meld unchanged; only the card's Marked and
        /// IsFaceDown flags have already been reset before the check.
        /// </summary>
        public bool M122(T31 card)
        {
            card.Marked = false;
            card.IsFaceDown = false;
            int index = M121(card);
            if (index == -1)
            {
                return false;
            }
            if (index == Count)
            {
                cards.Add(card);
            }
            else
            {
                cards.Insert(index, card);
            }
            SapawReposition(card, index);
            M13();
            // Type still holds the value M121 computed before the insert, so this upgrade goes by
            // the new count. Three 8s plus a fourth become SpecialSet, and a four-card run growing
            // to five becomes SpecialRun.
            if (Type == T34.Run
                && cards.Count >= 5)
            {
                Type = T34.SpecialRun;
            }
            else if (Type == T34.Set
                && cards.Count >= 4)
            {
                Type = T34.SpecialSet;
            }
            return true;
        }
        /// <summary>
        /// Ownership is tested while Container still refers to the card's previous holder, before
        /// M12 is called on that holder and Container is switched to this meld.
        /// </summary>
        private void SapawReposition(T31 card, int index)
        {
            card.Location = CalculateCardLocation(index);
            if (Owner.Hand.HasCard(card))
            {
                hasBeenOwnSapaw = true;
            }
            card.Container.M12(card);
            card.Container = this;
            M24();
        }
        /// <summary>
        /// When the last sapaw moved a card from the owner's hand, calls M13 and resets the flag so
        /// it applies once; otherwise calls M14.
        /// </summary>
        public void M124()
        {
            if (hasBeenOwnSapaw)
            {
                M13();
                hasBeenOwnSapaw = false;
                return;
            }
            M14();
        }
        /// <summary>
        /// True when the collection has at least three cards forming a set or a run of any kind.
        /// </summary>
        public static bool M125(T6 collection)
        {
            return CollectionValidator(collection) != T34.None;
        }
        /// <summary>
        /// Works on a rank-sorted copy, so the collection itself is not reordered.
        /// </summary>
        private static T34 CollectionValidator(T6 collection)
        {
            if (collection.Count < 3)
            {
                return T34.None;
            }
            // get list of all cards
            System.Collections.Generic.List<T31> cardArr = new System.Collections.Generic.List<T31>();
            for (int i = 0; i < collection.Count; i++)
            {
                cardArr.Add(collection[i]);
            }
            // this is so that we can easily differentiate among types of sets - run and set
            cardArr.Sort((c1, c2) => c1.Rank.CompareTo(c2.Rank));
            // Counts, from the lowest rank upward, how many cards share the highest rank and stops
            // at the first mismatch. The count equals the total only when every card has one rank.
            int rankMatchers = 0;
            for (int i = 0; i < cardArr.Count; i++)
            {
                T31 c = cardArr[i];
                if (c.Rank != cardArr[cardArr.Count - 1].Rank)
                {
                    break;
                }
                rankMatchers++;
            }
            // True when all cards are of the same rank
            if (rankMatchers == cardArr.Count)
            {
                // Exactly four of a rank is SpecialSet and three is Set; more than four of a rank
                // also falls to Set.
                if (rankMatchers == 4)
                {
                    return T34.SpecialSet;
                }
                return T34.Set;
            }
            // check if all cards are of the same suit
            for (int i = 0; i < cardArr.Count; i++)
            {
                if (cardArr[i].Suit != cardArr[0].Suit)
                {
                    return T34.None;
                }
            }
            // check if all cards are getting larger in numeric value
            for (int i = 0; i < cardArr.Count - 1; i++)
            {
                T31 c1 = cardArr[i];
                T31 c2 = cardArr[i + 1];
                if ((int)c2.Rank - (int)c1.Rank != 1)
                {
                    return T34.None;
                }
            }
            // Five or more consecutive cards of one suit count as SpecialRun.
            if (cardArr.Count >= 5)
            {
                return T34.SpecialRun;
            }
            return T34.Run;
        }
    }
}
