using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace N0 {
	public sealed class T15 : IDisposable {
		public Action BatchAnimationCompleted;
		public T15() {
			this.animations = new List<T21>();
			this.timer = new Timer();
			this.timer.Interval = 20;
			// Ticks every 20 ms, so about 50 animation steps a second while any animation is
			// queued.
			this.timer.Tick += new EventHandler(this.OnTimerTick);
		}
		public IEnumerable<T31> AnimatedCards {
			get { return this.animations.ConvertAll<T31>(((T21 a) => { return a.Card; })); }
		}
		public bool IsAnimating {
			get { return this.timer.Enabled; }
		}
		/// <summary>
		/// Advances every queued animation by one step, drops the finished ones, and repaints the
		/// canvas once per tick.
		/// </summary>
		void OnTimerTick(object sender, EventArgs e) {
			for (int i = 0; i < this.animations.Count; i++) {
				this.animations[i].M127();
				if (this.animations[i].IsDone) {
					// Removing shifts the next animation into slot i, so the index steps back to
					// avoid skipping it.
					this.animations.RemoveAt(i);
					i--;
				} else
					this.animations[i].Update();
			}
			if (this.animations.Count == 0) {
				this.timer.Stop();
				// The callback fires once, when the list empties. It is cleared before it runs, so a
				// later batch does not fire it again and a callback it sets for the next batch stays.
				if (this.BatchAnimationCompleted != null) {
					Action completed = this.BatchAnimationCompleted;
					this.BatchAnimationCompleted = null;
					completed();
				}
			}
			this.canvass.Invalidate(false);
		}
		/// <summary>
		/// Stops and empties the queue without invoking BatchAnimationCompleted.
		/// </summary>
		public void M107() {
			this.timer.Stop();
			this.animations.Clear();
		}
		public void M108(T21 animation) {
			this.animations.Add(animation);
			// Only starts the timer when it is idle, so adding to a running batch does not restart
			// it.
			if (!this.timer.Enabled)
				this.timer.Start();
		}
		public void Dispose() {
			this.BatchAnimationCompleted = null;
			this.timer.Dispose();
			this.animations.Clear();
			this.canvass = null;
		}
		List<T21> animations;
		Timer timer;
		T1 canvass = (T1)ServiceLocator.GetService(typeof(T1));
	}
}
