using System;
using System.Threading;
using Xunit;

namespace Game {
	/// <summary>
	/// Base for tests that drive the game's processors a frame at a time.
	/// </summary>
	public abstract class FrameTests {
		private protected readonly Input input = new Input();

		/// <summary>
		/// Runs one frame with the given key down, as Processor does between two Resets.
		/// </summary>
		private protected void Press(Action process, Action<Input> key = null) {
			ProgramState.keyLock = false;
			key?.Invoke(input);
			process();
			input.Reset();
		}

		private protected void RunUntil(Action process, Func<bool> done) {
			DateTime stop = DateTime.Now.AddSeconds(10);
			while (!done()) {
				Assert.True(DateTime.Now < stop);
				Press(process);
				Thread.Sleep(5);
			}
		}
	}
}
