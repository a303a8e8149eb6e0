/*
 * Base for per-card animations that a caller advances tick by tick. M127 counts down Delay and
 * then starts the animation, and IsDone polls the subclass through IsAnimationComplete. On
 * completion the card's IsAnimating flag is cleared, and M128 runs PerformAfter once and plays the
 * Click sound through the shared T28 service.
 */
using System;
namespace N0
{
    public abstract class T21
    {
        public Action PerformAfter;
        public T31 Card;
        public int Delay;
        public bool PlaySound;
        public abstract void Update();
        public abstract bool IsAnimationComplete();
        protected T28 media
            = (T28)ServiceLocator.GetService(typeof(T28));
        public T21(T31 card)
        {
            Card = card;
            Delay = 0;
        }
        /// <summary>
        /// Once this returns true, M128 has set Card and media to null, so the instance is spent
        /// and must not be polled or started again.
        /// </summary>
        public bool IsDone
        {
            get
            {
                bool isDone = IsAnimationComplete();
                if (isDone)
                {
                    Card.IsAnimating = false;
                    M128();
                }
                return isDone;
            }
        }
        protected bool hasStarted;
        /// <summary>
        /// Delay counts calls, not time. With Delay 2, the first two calls only decrement it and
        /// the third plays Throw if PlaySound is set and marks the card animating.
        /// </summary>
        public void M127()
        {
            if (!hasStarted)
            {
                if (Delay <= 0)
                {
                    if (PlaySound)
                    {
                        media.M152();
                    }
                    hasStarted = true;
                    Card.IsAnimating = true;
                }
                else
                {
                    Delay--;
                }
            }
        }
        protected void M128()
        {
            if (PerformAfter != null)
            {
                PerformAfter();
                PerformAfter = null;
            }
            if (PlaySound)
            {
                media.M154();
            }
            media = null;
            Card = null;
        }
    }
}
