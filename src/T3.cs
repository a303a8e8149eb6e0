/*
 * Caches one Image per card face plus a card back, loaded once from the embedded resources by a
 * private constructor behind a static instance. M7 and M8 look up a card's image by its Text, and
 * M7 returns the back instead for face-down cards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
namespace N0
{
    public sealed class T3 : IDisposable
    {
        private readonly Dictionary<string, Image> cardImages
            = new Dictionary<string, Image>();
        private T3()
        {
            foreach (T23 rank in Enum.GetValues(typeof(T23)))
            {
                foreach (Enum suit in Enum.GetValues(typeof(T26)))
                {
                    // The key is the suit name followed directly by the rank name. A card's Text
                    // must match one of these keys exactly, or the dictionary lookup in M7 or M8
                    // throws KeyNotFoundException.
                    string key = suit.ToString() + rank;
                    cardImages.Add(key, (Image)N0.N1.Resources.ResourceManager.GetObject(key));
                }
            }
            cardImages.Add("CardBack", (Image)N0.N1.Resources.ResourceManager.GetObject("CardBack"));
        }
        private static readonly T3 instance = new T3();
        public static Image M7(T31 card)
        {
            if (card.IsFaceDown)
            {
                return instance.cardImages["CardBack"];
            }
            return instance.cardImages[card.Text];
        }
        /// <summary>
        /// Returns the face image even when the card is face down.
        /// </summary>
        public static Image M8(T31 card)
        {
            return instance.cardImages[card.Text];
        }
        /// <summary>
        /// Afterwards the dictionary is empty, so any later M7 or M8 call throws.
        /// </summary>
        public void Dispose()
        {
            foreach (Image image in cardImages.Values)
            {
                image.Dispose();
            }
            cardImages.Clear();
        }
    }
}
