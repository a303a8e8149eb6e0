/*
 * Lays out and draws a player's cards as a row of T6 collections inside this object's bounds. A
 * dropped card or collection joins the last collection in list order whose bounds it intersects,
 * or else starts a new one. M148 then removes empty collections and keeps the list sorted left to
 * right by X, so index order is screen order. FitCollection wraps a collection that overflows the
 * right edge back to the left and steps it down until it no longer sits on another collection.
 * M131 resets the list, optionally with a fresh main collection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
namespace N0
{
    public sealed class T27 : DrawableObject
    {
        public T10 Owner;
        private List<T6> collections = new List<T6>();
        public T27(T10 owner)
        {
            Owner = owner;
        }
        /// <summary>
        /// Returns whichever collection sorts first after the last M148 call, which may not be the
        /// one M131 created; the List indexer throws when the list is empty.
        /// </summary>
        public T6 MainCollection
        {
            get
            {
                return collections[0];
            }
        }
        public int Count
        {
            get
            {
                return collections.Count;
            }
        }
        public int TotalCards
        {
            get
            {
                return collections.Sum(c => c.Count);
            }
        }
        public T6 this[int index]
        {
            get
            {
                return collections[index];
            }
        }
        // for use during reset
        public void M131(bool createMainCollection)
        {
            collections.Clear();
            if (createMainCollection)
            {
                collections.Add(new T6());
                collections[0].Location = Location;
            }
        }
        public void M132(T31 card)
        {
            collections[0].Add(card);
            M148();
        }
        public void M133(T6 collection, T31 card)
        {
            collection.Add(card);
            M148();
            FitCollection(collection);
        }
        /// <summary>
        /// Calls M12 on the card's own container and then prunes and re-sorts, so any collection
        /// now empty is removed.
        /// </summary>
        public void M134(T31 card)
        {
            card.Container.M12(card);
            M148();
        }
        /// <summary>
        /// Prunes first so that M139 measures from the rightmost remaining collection, then appends
        /// this one directly to its right and wraps it if it overflows.
        /// </summary>
        public void M135(T6 collection)
        {
            M148();
            collection.Location = M139();
            collections.Add(collection);
            FitCollection(collection);
        }
        public void M136(T6 collection)
        {
            collections.Remove(collection);
        }
        public bool M137(T6 collection)
        {
            return collections.Contains(collection);
        }
        /// <summary>
        /// True only when the card's Container is one of this object's collections; a card in any
        /// other holder counts as absent.
        /// </summary>
        public bool HasCard(T31 card)
        {
            if (!collections.Contains(card.Container))
            {
                return false;
            }
            foreach (T6 t in this.collections)
            {
                if (card.Container == t)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Next free slot is the area's own Location when the list is empty, otherwise the last
        /// collection's top-left moved right by its width. A last collection at (100, 20) with
        /// width 80 gives (180, 20).
        /// </summary>
        public Point M139()
        {
            if (collections.Count == 0)
            {
                return Location;
            }
            Point point = collections[collections.Count - 1].Location;
            point.Offset(collections[collections.Count - 1].Size.Width, 0);
            return point;
        }
        public void Sort()
        {
            foreach (T6 current in collections)
            {
                current.M19();
            }
        }
        /// <summary>
        /// The old container is handled and pruned before the search, so the card cannot rejoin a
        /// collection that just emptied. The search runs from the end, which after sorting is the
        /// rightmost collection, and the first overlap wins. With no overlap, a new collection is
        /// created at the card's current position.
        /// </summary>
        public void InsertCard(T31 card)
        {
            // append/add to existing contianer card stack
            card.Container.M12(card);
            M148();
            for (int i = collections.Count - 1; i > -1; i--)
            {
                T6 c = collections[i];
                if (c.IntersectsWith(card.Bounds))
                {
                    M133(c, card);
                    return;
                }
            }
            T6 newCollection = new T6();
            newCollection.Location = card.Location;
            collections.Add(newCollection);
            M133(newCollection, card);
            return;
        }
        /// <summary>
        /// Merges a dragged collection into the rightmost other collection it overlaps through M11,
        /// then prunes and fits the target. With no overlap, the dragged collection is only fitted
        /// where it lies.
        /// </summary>
        public void M142(T6 cards)
        {
            for (int i = collections.Count - 1; i > -1; i--)
            {
                T6 c = collections[i];
                if (c != cards
                    && c.IntersectsWith(cards.Bounds))
                {
                    c.M11(cards);
                    M148();
                    FitCollection(c);
                    return;
                }
            }
            FitCollection(cards);
        }
        /// <summary>
        /// Copies and clears the list so that M135 can re-append every collection from the left
        /// edge, packing them edge to edge in their current X order.
        /// </summary>
        public void ArrangeCards()
        {
            List<T6> colls = new List<T6>();
            for (int i = 0; i < collections.Count; i++)
            {
                colls.Add(collections[i]);
            }
            collections.Clear();
            foreach (T6 collection in colls)
            {
                M135(collection);
            }
        }
        /// <summary>
        /// Returns the first match in list order, or null when no collection holds that rank and
        /// suit.
        /// </summary>
        public T31 M144(T23 rank, T26 suit)
        {
            foreach (T6 collection in collections)
            {
                T31 card = collection.M17(rank, suit);
                if (card != null)
                {
                    return card;
                }
            }
            return null;
        }
        public T31 M145(T23 rank)
        {
            foreach (T6 collection in collections)
            {
                // M18 is searched from index 0 in each collection; the first collection with a hit
                // supplies the card.
                int index = collection.M18(0, rank);
                if (index != -1)
                {
                    return collection[index];
                }
            }
            return null;
        }
        /// <summary>
        /// Acts only when the right edge passes the area's right edge and the collection is
        /// narrower than the area. A collection at X 420 with width 120 in an area at X 0 with
        /// width 500 ends at 540. It therefore moves to Location, then drops by one card height
        /// plus CardMaxYOffset per step while its top-left lies inside another collection.
        /// </summary>
        private void FitCollection(T6 collection)
        {
            Point location = collection.Location;
            if (location.X + collection.Size.Width > Location.X + Size.Width && collection.Size.Width < Size.Width)
            {
                collection.Location = Location;
                while (TryModifyCollection(collection))
                {
                    collection.Offset(0, T31.CardSize.Height + T6.CardMaxYOffset);
                }
            }
        }
        private bool TryModifyCollection(T6 collection)
        {
            foreach (T6 playCard in collections)
            {
                if (playCard != collection
                    && playCard.Contains(collection.Location))
                {
                    return true;
                }
            }
            return false;
        }
        public void M148()
        {
            // Iterates backwards so that RemoveAt does not shift indices still to be checked.
            for (int i = collections.Count - 1; i > -1; i--)
            {
                if (collections[i].Count == 0)
                {
                    collections.RemoveAt(i);
                }
            }
            collections.Sort((cs1, cs2) => cs1.Location.X.CompareTo(cs2.Location.X));
        }
        /// <summary>
        /// Skips all work when the repainted region misses this area, and leaves out collections
        /// being dragged.
        /// </summary>
        public sealed override void Draw(PaintEventArgs e)
        {
            if (!e.ClipRectangle.IntersectsWith(Bounds))
            {
                return;
            }
            foreach (T6 collection in collections)
            {
                if (!collection.IsDragging)
                {
                    collection.Draw(e);
                }
            }
        }
    }
}
