/*
 * Moves one card, one step per Update call, from where it stood when the animation was created to
 * a target point. Each step computes both coordinates with the easing formula chosen by Type,
 * using the step counter as time and MoveRate as the duration in steps. The animation counts as
 * complete only when the card's location equals the destination exactly.
 */
using System;
using System.Drawing;
using N0;

namespace N0
{
    public sealed class MoveAnimation : T21
    {
        public T29 Type;
        public float moveRate;
        private Point source;
        private Point destination;
        private float updateCtr;

        public MoveAnimation(T31 card, Point destination)
            : this(card, destination, 0) { }

        public MoveAnimation(T31 card, Point destination, int delay)
            : base(card)
        {
            source = card.Location;
            this.destination = destination;
            this.Delay = delay;

            Type = T29.EaseInOutQuad;
            // On Windows versions before 6 the setter scales this to (int)(18 * 0.65) = 11 steps;
            // elsewhere it stays 18.
            MoveRate = 18;
            updateCtr = 0;
        }

        public float MoveRate
        {
            get { return moveRate; }
            set
            {
                if (Environment.OSVersion.Version.Major < 6)
                    moveRate = (int)(value * 0.65f);
                else
                    moveRate = (int)value;
            }
        }

        public sealed override void Update()
        {
            // Nothing moves until the inherited hasStarted flag is set, so updateCtr counts only
            // started steps.
            if (hasStarted == true)
            {
                Card.Location = new Point(Ease(source.X, destination.X), Ease(source.Y, destination.Y));
                updateCtr++;
            }
        }

        /// <summary>
        /// Uses exact equality. With the default EaseInOutQuad, the update made when updateCtr
        /// equals MoveRate lands on the destination. For a 0 to 100 move over 18 steps, time 18
        /// becomes 18 / 9 = 2, then --time = 1, and -50 * (1 * -1 - 1) = 100.
        /// </summary>
        public sealed override bool IsAnimationComplete()
        {
            return destination == Card.Location;
        }

        private int Ease(int source, int destination)
        {
            float time = updateCtr;
            float start = source;
            float change = destination - source;
            float duration = MoveRate;

            switch (Type)
            {
                case T29.Linear:                                return (int)(change * time/duration + start);
                case T29.EaseInQuad:                            return (int)(change * (time/= duration) * time + start);
                case T29.EaseOutQuad:                           return (int)(-change * (time/= duration) * (time-2) + start);
                case T29.EaseInOutQuad:
                    // At the halfway point of a 0 to 100 move over 18 steps, time 9 becomes 9 / 9
                    // = 1. That is not below 1, so the second branch gives -50 * (0 * -2 - 1) =
                    // 50.
                    if ((time/= duration / 2) < 1)              return (int)(change / 2 * time * time + start);
                    else                                        return (int)(-change/2 * ((--time)*(time-2) - 1) + start);
                case T29.EaseInCubic:                           return (int)(change * (time/= duration) * time * time + start);
                case T29.EaseOutCubic:                          return (int)(change * ((time= time / duration - 1) * time * time + 1) + start);
                case T29.EaseInOutCubic:
                    if ((time /= duration / 2) < 1)             return (int)((change / 2) * time * time * time + start);
                    else                                        return (int)((change / 2) * ((time -= 2) * time * time + 2) + start);
                
                // Quartic Ease In
                case T29.EaseInQuart:                           return (int)(change * (time /= duration) * time * time * time + start);

                // Exponential Ease In
                case T29.EaseInExpo:
                    if (time == 0)                              return (int)start;
                    else                                        return (int)(change * Math.Pow(2, 10 * ((time / duration) - 1)) + start);

                // Any Type not listed falls here: an exponential ease-out that returns the exact
                // end value when time equals the duration.
                default:
                    if ((time == duration)) return (int)(start + change);
                    return (int)(change * (-Math.Pow(2, -10 * time / duration) + 1) + start);
            }
        }
    }
}
