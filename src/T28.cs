/*
 * Wraps an irrKlang sound engine. The constructor registers each embedded sound resource under a
 * name, and each M-method plays one of them by that name. Background and Deal loop until
 * StopShuffle, which stops every playing sound. Volume and M149 share lastVolume so that unmuting
 * restores the last level set.
 */
using System;
using IrrKlang;
namespace N0
{
    public sealed class T28 : IDisposable
    {
        private ISoundEngine soundEngine = new ISoundEngine();
        public T28()
        {
            // Captures the starting level so that M149 can unmute even if Volume is never set.
            lastVolume = soundEngine.SoundVolume;
            soundEngine.AddSoundSourceFromIOStream(N0.N1.Resources.Background, "Background");
            soundEngine.AddSoundSourceFromIOStream(N0.N1.Resources.Deal, "Deal");
            soundEngine.AddSoundSourceFromIOStream(N0.N1.Resources.Throw, "Throw");
            soundEngine.AddSoundSourceFromIOStream(N0.N1.Resources.Click, "Click");
            soundEngine.AddSoundSourceFromIOStream(N0.N1.Resources.Melded, "Melded");
            soundEngine.AddSoundSourceFromIOStream(N0.N1.Resources.NotAllowed, "NotAllowed");
            soundEngine.AddSoundSourceFromIOStream(N0.N1.Resources.Sapaw, "Sapaw");
            soundEngine.AddSoundSourceFromIOStream(N0.N1.Resources.CashReg, "CashReg");
            soundEngine.AddSoundSourceFromIOStream(N0.N1.Resources.Win, "Win");
            soundEngine.AddSoundSourceFromIOStream(N0.N1.Resources.Lose, "Lose");
            soundEngine.AddSoundSourceFromIOStream(N0.N1.Resources.ButtonClick, "ButtonClick");
            soundEngine.AddSoundSourceFromIOStream(N0.N1.Resources.ButtonHover, "ButtonHover");
            soundEngine.AddSoundSourceFromIOStream(N0.N1.Resources.Sort, "Sort");
        }
        private float lastVolume;
        public float Volume
        {
            get
            {
                return soundEngine.SoundVolume;
            }
            set
            {
                soundEngine.SoundVolume = value;
                // Stores the level the engine reports, so setting 0 here makes a later M149 unmute
                // back to 0.
                lastVolume = soundEngine.SoundVolume;
            }
        }
        /// <summary>
        /// Toggles mute. At 0 it restores lastVolume; otherwise it sets 0 without touching
        /// lastVolume, so 0.6 goes to 0 and then back to 0.6.
        /// </summary>
        public void M149()
        {
            if (soundEngine.SoundVolume == 0f)
            {
                soundEngine.SoundVolume = lastVolume;
            }
            else
            {
                soundEngine.SoundVolume = 0f;
            }
        }
        public void M150()
        {
            soundEngine.Play2D("Background", true);
        }
        /// <summary>
        /// Loops like Background; only StopShuffle ends it, and that also stops the background
        /// music.
        /// </summary>
        public void M151()
        {
            soundEngine.Play2D("Deal", true);
        }
        public void M152()
        {
            soundEngine.Play2D("Throw");
        }
        /// <summary>
        /// Starts two sounds back to back, so they play together.
        /// </summary>
        public void M153()
        {
            soundEngine.Play2D("CashReg");
            soundEngine.Play2D("Win");
        }
        public void M154()
        {
            soundEngine.Play2D("Click");
        }
        public void M155()
        {
            soundEngine.Play2D("Lose");
        }
        public void M156()
        {
            soundEngine.Play2D("NotAllowed");
        }
        public void M157()
        {
            soundEngine.Play2D("Melded");
        }
        public void M158()
        {
            soundEngine.Play2D("Sapaw");
        }
        public void M159()
        {
            soundEngine.Play2D("ButtonHover");
        }
        public void M160()
        {
            soundEngine.Play2D("ButtonClick");
        }
        public void M161()
        {
            soundEngine.Play2D("Sort");
        }
        public void StopShuffle()
        {
            soundEngine.StopAllSounds();
        }
        /// <summary>
        /// Stops all playback before removing the sources the constructor registered.
        /// </summary>
        public void Dispose()
        {
            StopShuffle();
            soundEngine.RemoveAllSoundSources();
        }
    }
}
