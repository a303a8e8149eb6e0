/*
 * Provides one shared set of bold fonts and a fixed yellow text color through static properties,
 * so every screen and button draws with the same Font objects. The four fonts are created once,
 * when the private static instance is initialized on first use of the type.
 */
using System;
using System.Drawing;

namespace N0
{
    public class AppFonts : IDisposable
    {
        private AppFonts() { }

        static readonly AppFonts _instance = new AppFonts();

        public static Font NormalFont { get { return _instance.normalFont; } }
        public static Font TitleFont { get { return _instance.titleFont; } }
        public static Font MessageFont { get { return _instance.messageFont; } }
        public static Font BigFont { get { return _instance.bigFont; } }
        public static Color FontColor { get { return Color.Yellow; } }

        Font normalFont = new Font("Comic Sans MS", 8, FontStyle.Bold);
        Font titleFont = new Font("Comic Sans MS", 9.25f, FontStyle.Bold);
        Font messageFont = new Font("Comic Sans MS", 11, FontStyle.Bold);
        Font bigFont = new Font("Comic Sans MS", 18, FontStyle.Bold);

        public void Dispose()
        {
            normalFont.Dispose();
            messageFont.Dispose();
            titleFont.Dispose();
            bigFont.Dispose();
        }
    }
}
