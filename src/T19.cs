/*
 * Shows text in its bounds: a persistent message, or for a while a warning instead. While the
 * warning timer is enabled Draw picks the warning; the first tick stops the timer and redraws,
 * restoring the message.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
namespace N0 {
	public sealed class T19 : DrawableObject, IDisposable {
		public T19() {
			this.timer.Tick += new EventHandler(this.OnWarningTimerTick);
			this.components.Add(this.timer);
		}
		void OnWarningTimerTick(object sender, EventArgs e) {
			this.timer.Stop();
			this.Invalidate();
		}
		public void ShowMessage(string message) {
			this.ShowMessage(message, false);
		}
		public void ShowMessage(string message, bool useSmallFont) {
			this.useSmallFont = useSmallFont;
			this.message = message;
			this.Invalidate();
		}
		/// <summary>
		/// The small font stays set after the warning ends, until a later ShowMessage call chooses
		/// again.
		/// </summary>
		public void ShowWarning(string message) {
			this.useSmallFont = true;
			this.M120(2000, message);
		}
		public void M120(int milliseconds, string message) {
			this.media.M156();
			this.warningMessage = message;
			this.timer.Interval = milliseconds;
			this.timer.Start();
			this.Invalidate();
		}
		public sealed override void Draw(PaintEventArgs e) {
			if (!e.ClipRectangle.IntersectsWith(this.Bounds)) return;
			// The font choice applies to whichever text is drawn; long text wraps and ends in an
			// ellipsis.
			TextRenderer.DrawText(e.Graphics, this.timer.Enabled ? warningMessage : message, this.useSmallFont ? AppFonts.TitleFont : AppFonts.MessageFont, this.Bounds, AppFonts.FontColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
		}
		public void Dispose() {
			this.timer.Stop();
			// Disposing the container also disposes the timer added to it in the constructor.
			this.components.Dispose();
		}
		bool useSmallFont;
		T28 media = (T28)ServiceLocator.GetService(typeof(T28));
		IContainer components = new Container();
		Timer timer = new Timer();
		string message = "";
		string warningMessage = "";
	}
}
