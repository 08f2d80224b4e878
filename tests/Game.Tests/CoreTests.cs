/*
 * Runs the program core, Processor, MenuProcessor, Input and Graphics2D, through real ticks rather
 * than calling their internals. Boot repeats the start-up steps on a fresh temporary data folder
 * and a 128 by 64 screen, and stores the Input and Beeper it makes in static fields shared by Tick
 * and the tests. Menu tests feed one key per Tick straight into a MenuProcessor, while
 * whole-program tests call Processor.ProcessFromUnity through RunUntil until a condition holds.
 * ProgramState and GameState are static, so the tests that shrink the screen or change options
 * restore them at the end.
 */
using System;
using System.IO;
using System.Threading;
using Game;
using Xunit;

namespace Game.Tests {
	public class CoreTests {
		/// <summary>
		/// Replaced by each Boot; TypingGoesIntoTypedString makes its own input instead.
		/// </summary>
		static Input input;
		static Beeper beeper;

		/// <summary>
		/// Everything the start does before its loops, on a 128x64 screen and an empty data
		/// folder.
		/// </summary>
		static Processor Boot() {
			// A new GUID folder per boot means LoadConfig finds no config and there are no saves,
			// whatever other tests wrote.
			ProgramUtil.dataPath = Path.Combine(Path.GetTempPath(), "core_tests_" + Guid.NewGuid());
			// Defaults come first so the loaded config, if there is one, overrides them.
			InitialisationUtil.ResetSettings();
			ReadUtil.LoadConfig();
			ProgramState.screenWidth = 128;
			ProgramState.screenHeight = 64;
			ProgramState.menuMode = 0;
			ProgramState.devMode = ProgramState.itemMode = ProgramState.typing = false;
			Constant.BUILDING_IMAGES.Clear();
			input = new Input();
			beeper = new Beeper();
			// Built only for what its constructor sets up; the instance itself is not kept.
			new Renderer();
			var processor = new Processor(input, beeper);
			// Run after the screen size is set, since values such as midScreenX come from it: a
			// width of 128 gives 64.
			Program.SetScreenDependentValues();
			ProgramState.mode = Constant.PROGRAM_MODE_SPLASH;
			return processor;
		}

		/// <summary>
		/// The two false arguments are shift and alt; control sets the third modifier.
		/// </summary>
		static ConsoleKeyInfo Key(char c, ConsoleKey key, bool control = false) {
			return new ConsoleKeyInfo(c, key, false, false, control);
		}

		/// <summary>
		/// One key, then one menu tick, as the processor runs it.
		/// </summary>
		static void Tick(MenuProcessor menu, ConsoleKeyInfo key) {
			// Input is Reset on both sides of Process, the same pairing the typing test uses
			// without a menu.
			input.Press(key);
			input.Reset();
			menu.Process();
			input.Reset();
		}

		internal static bool RunUntil(Processor processor, Func<bool> done) {
			// At most 1000 ticks with 5 ms sleeps, about five seconds plus the work, so countdowns
			// measured in real time can run down.
			for (int i = 0; i < 1000 && !done(); i++) {
				processor.ProcessFromUnity();
				Thread.Sleep(5);
			}
			// Returns the condition rather than failing, so each test asserts on it.
			return done();
		}

		[Fact]
		public void SplashScrollsOffAndEndsAtTheIntroWithoutSaves() {
			// midScreenX 64 is a multiple of 2: line 1 steps from 64 by 4 onto -64 exactly.
			var processor = Boot();
			Assert.True(RunUntil(processor, () => ProgramState.mode != Constant.PROGRAM_MODE_SPLASH));
			Assert.Equal(Constant.PROGRAM_MODE_INTRO, ProgramState.mode);
			Assert.True(ProgramState.creditsSplashPosition2 <= -ProgramState.midScreenX);
		}

		[Fact]
		public void AnyKeySkipsTheSplashToTheMenu() {
			var processor = Boot();
			// A single key press before the first tick is enough to leave the splash.
			input.Press(Key('m', ConsoleKey.M));
			Assert.True(RunUntil(processor, () => ProgramState.mode == Constant.PROGRAM_MODE_MENU));
		}

		[Fact]
		public void MessagesExpire() {
			var processor = Boot();
			ProgramState.mode = Constant.PROGRAM_MODE_MENU;
			ProgramUtil.SetMessage("hello");
			ProgramUtil.SetWarning("careful");
			// One step of the 3 s countdown a tick of 100 ms.
			Assert.True(RunUntil(processor, () => ProgramState.messageTick < 30));
			// The first value under 30 is 29, so the countdown went down one step and not several.
			Assert.Equal(29, ProgramState.messageTick);
			// Both the message and the warning clear once the countdown ends.
			Assert.True(RunUntil(processor, () => ProgramState.message == null && ProgramState.warning == null));
		}

		[Fact]
		public void OptionsRowsChangeAndSurviveARestart() {
			Boot();
			var menu = new MenuProcessor(input, beeper);
			// O opens the options page, menu mode 4.
			Tick(menu, Key('o', ConsoleKey.O));
			Assert.Equal(4, ProgramState.menuMode);
			// The options list differs by platform, so the rows come from the same table the menu
			// uses.
			string[] rows = ProgramUtil.isWindows ? Constant.WINDOWS_OPTIONS : Constant.LINUX_OPTIONS;
			ProgramState.optionsChoice = 0;
			for (int row = 0; row < rows.Length; row++) {
				// Language and colour rows step right and every other row steps left, then Down
				// moves on, so each row is changed once.
				if (rows[row] == "language") Tick(menu, Key('\0', ConsoleKey.RightArrow));
				else if (rows[row].EndsWith("Colour")) Tick(menu, Key('\0', ConsoleKey.RightArrow));
				else Tick(menu, Key('\0', ConsoleKey.LeftArrow));
				Tick(menu, Key('\0', ConsoleKey.DownArrow));
			}
			Assert.Equal("en-us", ProgramState.language);
			Assert.IsType<TextEnUs>(ProgramState.text);
			// L returns to menu mode 0; the reload below proves the changed rows reached the
			// config file.
			Tick(menu, Key('l', ConsoleKey.L));
			Assert.Equal(0, ProgramState.menuMode);

			// Resetting and then reloading acts as a restart, so every value checked below came
			// back from the file.
			InitialisationUtil.ResetSettings();
			ReadUtil.LoadConfig();
			Assert.Equal("en-us", ProgramState.language);
			Assert.IsType<TextEnUs>(ProgramState.text);
			Assert.Equal(1, ProgramState.languageSelector);
			Assert.Equal(10000, ProgramState.autosaveInterval);
			Assert.False(ProgramState.obfuscatePlayerData);
			Assert.False(GameState.transitionCinematics);
			Assert.False(ProgramState.beeperOn);
			// Compared with the platform flag, so the check holds on either system.
			Assert.Equal(ProgramUtil.isWindows, ProgramState.refreshLinuxTerminalOnDraw);
			Assert.Equal(8, ProgramState.neutralInterfaceColour);
			Assert.Equal(2, ProgramState.actionInterfaceColour);
			// Back to defaults so later tests in the process do not inherit the changed settings.
			InitialisationUtil.ResetSettings();
		}

		[Fact]
		public void CreditsOpenOnCAndLGoesBackToTheBar() {
			Boot();
			var menu = new MenuProcessor(input, beeper);
			// C opens the credits, menu mode 3, and L leaves them for mode 0.
			Tick(menu, Key('c', ConsoleKey.C));
			Assert.Equal(3, ProgramState.menuMode);
			Tick(menu, Key('l', ConsoleKey.L));
			Assert.Equal(0, ProgramState.menuMode);
		}

		[Fact]
		public void QuitSavesTheConfigAndStops() {
			Boot();
			ProgramState.mode = Constant.PROGRAM_MODE_MENU;
			var menu = new MenuProcessor(input, beeper);
			// Q stops the program and writes config.txt into this boot's data folder.
			Tick(menu, Key('q', ConsoleKey.Q));
			Assert.Equal(Constant.PROGRAM_MODE_STOPPED, ProgramState.mode);
			Assert.True(File.Exists(Path.Combine(ProgramUtil.dataPath, "config.txt")));
		}

		[Fact]
		public void DevEditorPaintsFillsPicksAndOutputsTheImage() {
			Boot();
			var menu = new MenuProcessor(input, beeper);
			// D turns the developer editor on; C is pressed next and the cursor and colour are
			// then set to 0 by hand.
			Tick(menu, Key('d', ConsoleKey.D));
			Assert.True(ProgramState.devMode);
			Tick(menu, Key('c', ConsoleKey.C));
			ProgramState.devCursorX = ProgramState.devCursorY = 0;
			ProgramState.devColour = 0;
			// Control with Up or Down changes the colour, not the cursor: from 0 Up wraps to 16,
			// and two Downs go 16, 0, 1, so Enter paints colour 1 at (0, 0).
			Tick(menu, Key('\0', ConsoleKey.UpArrow, true));
			Assert.Equal(16, ProgramState.devColour);
			Assert.Equal(0, ProgramState.devCursorY);
			Tick(menu, Key('\0', ConsoleKey.DownArrow, true));
			Tick(menu, Key('\0', ConsoleKey.DownArrow, true));
			Tick(menu, Key('\r', ConsoleKey.Enter));
			Assert.Equal(1, ProgramState.devImage[0, 0]);
			// One step right and one colour step to 2, then F fills from (1, 0): the far corner
			// (31, 31) takes colour 2 while the painted (0, 0) keeps 1.
			Tick(menu, Key('\0', ConsoleKey.RightArrow));
			Tick(menu, Key('\0', ConsoleKey.DownArrow, true));
			Tick(menu, Key('f', ConsoleKey.F));
			Assert.Equal(2, ProgramState.devImage[31, 31]);
			Assert.Equal(1, ProgramState.devImage[0, 0]);
			Tick(menu, Key('\0', ConsoleKey.LeftArrow));
			// Back on (0, 0), G copies that cell's colour into devColour.
			Tick(menu, Key('g', ConsoleKey.G));
			Assert.Equal(1, ProgramState.devColour);

			// The image is written to standard error, so it is caught in a StringWriter and the
			// real writer is restored afterwards.
			var error = new StringWriter();
			TextWriter old = Console.Error;
			Console.SetError(error);
			Tick(menu, Key('o', ConsoleKey.O));
			Console.SetError(old);
			string[] lines = error.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
			// One line per row of the 32 by 32 image, values comma separated; row 0 starts with
			// the painted 1 and then the filled 2s.
			Assert.Equal(32, lines.Length);
			Assert.StartsWith("1,2,2,", lines[0]);
			Tick(menu, Key('d', ConsoleKey.D));
			Assert.False(ProgramState.devMode);
		}

		[Fact]
		public void ItemBrowserReachesItem255AndDrawsIt() {
			Boot();
			var menu = new MenuProcessor(input, beeper);
			Tick(menu, Key('i', ConsoleKey.I));
			Assert.True(ProgramState.itemMode);
			// 300 presses go well past 255, and the item stops there instead of wrapping.
			for (int i = 0; i < 300; i++) Tick(menu, Key('\0', ConsoleKey.RightArrow));
			Assert.Equal(255, ProgramState.debugItem);
			Graphics2D.ClearScreenBuffer();
			// Drawing the last item must complete without throwing.
			new MenuRenderer().Draw();
			Tick(menu, Key('i', ConsoleKey.I));
			Assert.False(ProgramState.itemMode);
		}

		[Fact]
		public void UTogglesBuildUnlimitedWithAMessage() {
			Boot();
			var menu = new MenuProcessor(input, beeper);
			Tick(menu, Key('u', ConsoleKey.U));
			Assert.True(GameState.buildUnlimited);
			// The message shown is the localised text for the on state.
			Assert.Equal(ProgramState.text.GetText("buildUnlimitedOn"), ProgramState.message);
			Tick(menu, Key('u', ConsoleKey.U));
			Assert.False(GameState.buildUnlimited);
		}

		[Fact]
		public void TypingGoesIntoTypedString() {
			// Runs without Boot; only Input and the typing flag take part.
			input = new Input();
			ProgramState.typing = true;
			ProgramState.typedString = "";
			// Backspace removes the B, the space is kept and the backtick is not added, which
			// leaves "a ".
			foreach (var key in new[] { Key('a', ConsoleKey.A), Key('B', ConsoleKey.B), Key('\b', ConsoleKey.Backspace), Key(' ', ConsoleKey.Spacebar), Key('`', ConsoleKey.Oem3) }) {
				input.Press(key);
				input.Reset();
				input.Reset();
			}
			// Typing is turned off again so that later tests' keys are not taken as text.
			ProgramState.typing = false;
			Assert.Equal("a ", ProgramState.typedString);
		}

		[Fact]
		public void RenderWritesColouredCellsAndHalfBlocks() {
			ProgramState.screenWidth = 4;
			ProgramState.screenHeight = 2;
			ProgramState.refreshLinuxTerminalOnDraw = true;
			Graphics2D.ClearScreenBuffer();
			Graphics2D.DrawCharacter(12, 1, 'X', 0, 0);
			Graphics2D.DrawBox(4, 1, 0, 1, 0);
			// The top pixel is transparent, so the top half keeps the box's red.
			ImageDrawUtil.DrawImage(new short[,] { { 16, 2 } }, 1, 0);
			var output = new StringWriter();
			TextWriter old = Console.Out;
			Console.SetOut(output);
			Graphics2D.Render();
			Console.SetOut(old);
			// Each cell is written as a foreground escape, then a background escape, then its
			// character.
			Assert.Contains("\x1b[91m\x1b[44mX", output.ToString());
			// The upper half block shows the top pixel in the foreground colour and the bottom
			// pixel in the background, so one cell holds two pixels.
			Assert.Contains("\x1b[31m\x1b[42m▀", output.ToString());
			// Restored to the size Boot uses, because the screen size is static.
			ProgramState.screenWidth = 128;
			ProgramState.screenHeight = 64;
		}
	}
}
