using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using N0;
using TongIts;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TongIts.Tests
{
    /// <summary>
    /// Drives the program as T12.Main joins it: a T17 window holding one T13, profiles kept in a
    /// temporary folder.
    /// </summary>
    public static class Ui
    {
        public static readonly string ConfigHome = Path.Combine(Path.GetTempPath(), "tongits-tests-" + Guid.NewGuid().ToString("N"));

        static Ui()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ConfigHome);
            Application.ThreadException += (s, e) => failure = e.Exception;
        }

        private static Exception failure;

        /// <summary>
        /// A folder of its own for the profiles, so that no other test's profile is seen.
        /// </summary>
        public static void FreshProfiles()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(ConfigHome, Guid.NewGuid().ToString("N")));
        }

        public static T17 Window()
        {
            ServiceLocator.Clear();
            var form = new T17();
            form.Text = T12.Name + " v." + T12.Version;
            form.Show();
            Pump();
            return form;
        }

        public static T13 Canvass(T17 form)
        {
            return (T13)form.Controls[0];
        }

        public static T Get<T>(object o, string field)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null)
                    return (T)f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, field);
        }

        public static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        public static IEnumerable<Control> All(Control root)
        {
            foreach (Control c in root.Controls)
            {
                yield return c;
                foreach (var d in All(c))
                    yield return d;
            }
        }

        public static GameButton Button(Control root, string text)
        {
            return All(root).OfType<GameButton>().FirstOrDefault(b => b.Text == text && b.Visible);
        }

        public static void Click(Control root, string text)
        {
            Button(root, text).SimulateClick();
            Pump();
        }

        public static void Pump()
        {
            for (int i = 0; i < 3; i++)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            if (failure != null)
            {
                var e = failure;
                failure = null;
                throw new InvalidOperationException("the program threw", e);
            }
        }

        public static void WaitUntil(Func<bool> condition, int seconds = 20)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Pump();
            }
        }

        /// <summary>
        /// Acts on the next modal dialog of type T once it shows, from inside its message loop.
        /// </summary>
        public static void WhenShown<T>(Action<T> act) where T : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dialog == null)
                    return;
                timer.Stop();
                timer.Dispose();
                act(dialog);
            };
            timer.Start();
        }

        /// <summary>
        /// PLAY, the profile named in the dialog, and the deal run to its end.
        /// </summary>
        public static TongItsGame Play(T13 canvass, string profile)
        {
            WhenShown<T2>(d =>
            {
                Get<TextBox>(d, "nameTextBox").Text = profile;
                Click(d, "OK");
            });
            Click(canvass, "PLAY!!!");
            var game = Get<TongItsGame>(canvass, "gameScreen");
            WaitIdle(game);
            return game;
        }

        public static void WaitIdle(TongItsGame game)
        {
            var animator = Get<T15>(game, "animator");
            WaitUntil(() => !animator.IsAnimating);
        }

        /// <summary>
        /// A mouse drag on the canvass: press, two small moves that start the drag of a card and of
        /// its group, the move to the target, release. A card ends 4 pixels up and left of the target.
        /// </summary>
        public static void Drag(T13 canvass, Point from, Point to, MouseButtons button = MouseButtons.Left)
        {
            // The drop is taken only while the pointer is over the canvass, where the screen shows it.
            var shown = Rectangle.Intersect(canvass.RectangleToScreen(canvass.ClientRectangle), Screen.PrimaryScreen.Bounds);
            Cursor.Position = new Point(shown.X + shown.Width / 2, shown.Y + shown.Height / 2);
            Call(canvass, "OnMouseDown", new MouseEventArgs(button, 1, from.X, from.Y, 0));
            Call(canvass, "OnMouseMove", new MouseEventArgs(button, 0, from.X + 1, from.Y + 1, 0));
            Call(canvass, "OnMouseMove", new MouseEventArgs(button, 0, from.X + 2, from.Y + 2, 0));
            Call(canvass, "OnMouseMove", new MouseEventArgs(button, 0, to.X, to.Y, 0));
            Call(canvass, "OnMouseUp", new MouseEventArgs(button, 1, to.X, to.Y, 0));
            Pump();
        }

        public static T7 Stack(TongItsGame game)
        {
            return Get<T7>(game, "stackDeck");
        }

        public static T7 Dump(TongItsGame game)
        {
            return Get<T7>(game, "dumpDeck");
        }

        public static string Warning(TongItsGame game)
        {
            return Get<string>(Get<T19>(game, "msgBox"), "warningMessage");
        }

        /// <summary>
        /// Finds a card wherever it lies: the piles, the hands or the exposed melds.
        /// </summary>
        public static T31 Card(TongItsGame game, T23 rank, T26 suit)
        {
            return Stack(game).M17(rank, suit) ?? Dump(game).M17(rank, suit)
                ?? game.players.Select(p => p.Hand.M144(rank, suit) ?? p.ExposedMelds.M144(rank, suit)).FirstOrDefault(c => c != null);
        }

        /// <summary>
        /// Moves the cards into a new group of the player's hand at the given place.
        /// </summary>
        public static T6 Group(TongItsGame game, T10 player, Point at, params T31[] cards)
        {
            foreach (var card in cards)
            {
                card.IsFaceDown = player != game.HumanPlayer;
                card.Location = at;
                player.Hand.InsertCard(card);
            }
            return cards[0].Container;
        }

        /// <summary>
        /// Gives the player an exposed meld of the cards.
        /// </summary>
        public static T20 Meld(T10 player, params T31[] cards)
        {
            var meld = new T20(player);
            player.ExposedMelds.M135(meld);
            foreach (var card in cards)
            {
                card.IsFaceDown = false;
                meld.Add(card);
            }
            return meld;
        }

        /// <summary>
        /// Puts every card of the player's hand back on the stack.
        /// </summary>
        public static void EmptyHand(TongItsGame game, T10 player)
        {
            foreach (var card in player.Hand.MainCollection.M15())
                Stack(game).Add(card);
        }

        public static void SetActive(TongItsGame game, int playerIndex)
        {
            typeof(TongItsGame).GetField("activePlayerIndex", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(game, playerIndex);
        }

        public static void End(T17 form, TongItsGame game)
        {
            game.TerminateGame();
            form.Close();
            Pump();
        }

        public static Point Inside(DrawableObject o)
        {
            return new Point(o.Location.X + 3, o.Location.Y + 3);
        }
    }
}
