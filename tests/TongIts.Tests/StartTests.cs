/*
 * Startup and menu navigation checks. The first test starts the program through its static Main,
 * then reads and closes the window from a timer inside the message loop. The others click the
 * menu's EXIT, CREDITS and BACK buttons on a window opened by Ui.Window.
 */
using System.Drawing;
using System.Reflection;
using N0;
using Xunit;

namespace TongIts.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainOpensTheMenuWindow()
        {
            // A fresh profile folder means no saved profile exists, so no top performer should be
            // found.
            Ui.FreshProfiles();
            ServiceLocator.Clear();
            string title = null;
            Size size = Size.Empty;
            bool hasMenu = false;
            // The callback runs inside the message loop that Main starts. It copies the window's
            // title, size and buttons into locals, then closes the window.
            Ui.WhenShown<T17>(form =>
            {
                title = form.Text;
                size = form.ClientSize;
                hasMenu = Ui.Button(form, "PLAY!!!") != null && Ui.Button(form, "CREDITS") != null;
                form.Close();
            });
            // Main is static and non-public, so it is reached by reflection.
            typeof(T12).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            Assert.Equal(T12.Name + " v.1.3.0.0", title);
            Assert.Equal(new Size(800, 600), size);
            Assert.True(hasMenu);
            Assert.Null(MainMenuScreen.FindTopPerformer());
        }

        [Fact]
        public void ExitClosesTheWindow()
        {
            var form = Ui.Window();
            // EXIT on the menu disposes the whole window.
            Ui.Click(form, "EXIT");
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void CreditsAndBackReturnToTheMenu()
        {
            var form = Ui.Window();
            Ui.Click(form, "CREDITS");
            // The credits screen replaces the menu, so PLAY!!! is hidden until BACK is clicked.
            Assert.Null(Ui.Button(form, "PLAY!!!"));
            Ui.Click(form, "BACK");
            Assert.NotNull(Ui.Button(form, "PLAY!!!"));
            form.Close();
        }
    }
}
