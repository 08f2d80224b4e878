using System;
using System.Text;
using System.Threading;

namespace Game {
	/// <summary>
	/// The start: sets up the settings, the screen size, the input, the beeper, the renderer and
	/// the processor, runs their loops until the mode becomes 0, and then gives the terminal back.
	/// </summary>
	static class Program {
		static void Main() {
			if (!ProgramUtil.isWindows) Libc.setlocale(Libc.LC_ALL, "");
			InitialisationUtil.ResetSettings();
			ReadUtil.LoadConfig();

			ProgramState.screenWidth = (short)Console.WindowWidth;
			ProgramState.screenHeight = (short)Console.WindowHeight;
			ProgramState.squished = ProgramState.screenHeight < 64;

			var input = new Input();
			var beeper = new Beeper();
			var renderer = new Renderer();
			var processor = new Processor(input, beeper);
			SetScreenDependentValues();
			ProgramState.mode = Constant.PROGRAM_MODE_SPLASH;

			Console.OutputEncoding = new UTF8Encoding(false);
			// The alternate screen keeps the shell's text safe until the program ends.
			Console.Out.Write("\x1b[?1049h\x1b[?25l\x1b[2J");

			var rendering = new Thread(renderer.Start);
			rendering.Start();
			new Thread(beeper.Start) { IsBackground = true }.Start();
			new Thread(input.ReadKeys) { IsBackground = true }.Start();
			processor.Start();
			rendering.Join();

			Console.Out.Write("\x1b[0m\x1b[2J\x1b[H\x1b[?25h\x1b[?1049l");
			Console.Out.Flush();
		}

		/// <summary>
		/// The starting values that need the screen size: the credit lines, the menu title and
		/// buttons, and the intro buffers.
		/// </summary>
		public static void SetScreenDependentValues() {
			ProgramState.creditsSplashPosition1 = ProgramState.midScreenX;
			ProgramState.creditsSplashPosition2 = ProgramState.midScreenX;
			ProgramState.menuTitlePosition = 0;
			ProgramState.menuButtonPosition = ProgramState.screenHeight;
			GameState.bufferedIntroImage = new short[ProgramState.screenWidth, ProgramState.doubleScreenY];
			GameState.fadeImage = new short[ProgramState.midScreenX, ProgramState.screenHeight];
		}
	}
}
