// Stand-in for the irrKlang sound engine, which no package registry serves and which drives a sound
// device. It holds only what T28 calls: it keeps the sound sources and what is playing, and plays
// nothing aloud.
using System.Collections.Generic;
using System.IO;

namespace IrrKlang
{
    public class ISoundEngine
    {
        private readonly Dictionary<string, Stream> sources = new Dictionary<string, Stream>();
        private readonly List<string> playing = new List<string>();

        public float SoundVolume { get; set; } = 1f;

        public void AddSoundSourceFromIOStream(Stream stream, string name)
        {
            sources[name] = stream;
        }

        public void Play2D(string name)
        {
            Play2D(name, false);
        }

        /// <summary>
        /// Only a registered source starts. A sound that is not looped ends at once, since nothing
        /// is heard; a looped one plays until StopAllSounds.
        /// </summary>
        public void Play2D(string name, bool loop)
        {
            if (sources.ContainsKey(name) && loop)
                playing.Add(name);
        }

        public void StopAllSounds()
        {
            playing.Clear();
        }

        public void RemoveAllSoundSources()
        {
            sources.Clear();
        }
    }
}
