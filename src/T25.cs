/*
 * Serializable record of one game: its start and end times, end type, Hitter, and three pairs of
 * challenge and burned flags.
 */
using System;
namespace N0
{
	[Serializable]
    public class T25
    {
        public DateTime DateTimeStart;
        public DateTime DateTimeEnd;
        public T0 EndType;
        public int Hitter;
        public bool JoyjoyChallenge;
        public bool JoyjoyBurned;
        public bool JayjayChallenge;
        public bool JayjayBurned;
        public bool YouChallenge;
        public bool YouBurned;
    }
}
