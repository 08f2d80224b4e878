using System;

namespace Game {
	/// <summary>
	/// Plays console beeps on a worker loop. Other code asks for a sound through Beep, which sets
	/// fields that Start polls.
	/// </summary>
	class Beeper {
		public volatile bool running = false;
		public bool on = false;

		public volatile bool beep = false;
		public int tone;
		public int time;

		/// <summary>
		/// Continuously play sound beeps as they are requested.
		/// </summary>
		public void Start ()
		{
			running = true;
			while (running) {
				if (beep) {
					// Console.Beep takes a frequency in hertz and a duration in milliseconds, and
					// it blocks until the tone ends. It works only on Windows; elsewhere the
					// terminal bell rings instead.
					if (ProgramUtil.isWindows) Console.Beep (tone, time);
					else Console.Write ('\a');
					// The flag is cleared only after the tone finishes. A request made while a
					// tone is playing is cleared here too and never plays.
					beep = false;
				} else {
					// Waits a little between polls rather than holding a core.
					global::System.Threading.Thread.Sleep (1);
				}
			}
		}

		/// <summary>
		/// Request a beeping sound to be played.
		/// </summary>
		/// <param name="tone">Tone.</param>
		/// <param name="time">Time.</param>
		public void Beep (int tone, int time)
		{
			if (on) {
				// tone and time are written before beep is set to true, so the loop never sees the
				// flag with stale values from this call.
				this.tone = tone;
				this.time = time;
				this.beep = true;
			}
		}

		/// <summary>
		/// An acknowledgement sound to confirm an action.
		/// </summary>
		public void BeepAcknowledge ()
		{
			// All three cues last 50 ms. This one is the highest, at 392 Hz.
			Beep (392, 50);
		}

		/// <summary>
		/// A sound for an announcement or new message arriving.
		/// </summary>
		public void BeepMessage ()
		{
			Beep (349, 50);
		}

		/// <summary>
		/// A low sound to describe a negative action or error.
		/// </summary>
		public void BeepError ()
		{
			// This is the lowest cue, at 262 Hz, and it is used for errors.
			Beep (262, 50);
		}
	}
}
