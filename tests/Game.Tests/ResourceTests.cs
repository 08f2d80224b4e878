using System;
using System.IO;
using System.Threading;
using Game;
using Xunit;

namespace Game.Tests {
	public class ResourceTests {
		/// <summary>
		/// Sets the design screen and the text, then loads every resource, as the start does.
		/// </summary>
		static void Load() {
			InitialisationUtil.ResetSettings();
			ProgramState.screenWidth = 128;
			ProgramState.screenHeight = 64;
			ProgramState.midScreenX = 64;
			ProgramState.midScreenY = 32;
			Constant.BUILDING_IMAGES.Clear();
			Resource.Load();
		}

		[Fact]
		public void LoadImageReadsTheDevEditorFormat() {
			// Two rows as the dev editor writes them: a space for transparent, a trailing comma.
			string path = Path.GetTempFileName();
			// A trailing comma gives 5 cells, not 6, and a space reads as 16, the transparent
			// value.
			File.WriteAllText(path, "0,15, , ,4,\n , ,7,1,2,\n");
			short[,] image = ReadUtil.LoadImage(path);
			File.Delete(path);
			// The first index is x and the second is y: 5 columns by 2 rows.
			Assert.Equal(5, image.GetLength(0));
			Assert.Equal(2, image.GetLength(1));
			Assert.Equal(15, image[1, 0]);
			Assert.Equal(16, image[2, 0]);
			Assert.Equal(4, image[4, 0]);
			Assert.Equal(16, image[0, 1]);
			Assert.Equal(7, image[2, 1]);
		}

		[Fact]
		public void LoadFillsEveryTextureAndItemIcon() {
			Load();
			for (int i = 0; i < Resource.textures.Length; i++) {
				// Slots 24 and 47 are not held to the 32x32 size here.
				if (i == 24 || i == 47) continue;
				Assert.Equal(32, Resource.textures[i].bitmap.GetLength(0));
				Assert.Equal(32, Resource.textures[i].bitmap.GetLength(1));
			}
			Assert.NotNull(Resource.textures[21].secondFrame);
			Assert.NotNull(Resource.textures[23].secondFrame);
			int icons = 0;
			foreach (short[,] icon in Resource.items) {
				if (icon != null) icons++;
			}
			// A null slot is an item without an icon; 67 slots have one.
			Assert.Equal(67, icons);
		}

		[Fact]
		public void IntroReachesTheMenu() {
			Load();
			// The fade covers half the screen width: 64 by 64 here.
			GameState.fadeImage = new short[ProgramState.midScreenX, ProgramState.screenHeight];
			// The last slide only, to keep the test short.
			GameState.introSlide = (byte)(Resource.introSlides.Length - 1);
			GameState.introFade = 0;
			ProgramState.mode = Constant.PROGRAM_MODE_INTRO;
			IntroProcessor intro = new IntroProcessor(new Input(), new Beeper());
			// At most 20000 ticks 1 ms apart, so a stuck intro fails instead of hanging.
			for (int i = 0; i < 20000 && ProgramState.mode == Constant.PROGRAM_MODE_INTRO; i++) {
				intro.Process();
				Thread.Sleep(1);
			}
			Assert.Equal(Constant.PROGRAM_MODE_MENU, ProgramState.mode);
		}

		[Fact]
		public void AnyKeySkipsTheIntro() {
			Load();
			GameState.introSlide = 0;
			ProgramState.mode = Constant.PROGRAM_MODE_INTRO;
			Input input = new Input();
			input.Press(new ConsoleKeyInfo('x', ConsoleKey.X, false, false, false));
			// The key counts only after Reset, as in the processor's loop.
			input.Reset();
			new IntroProcessor(input, new Beeper()).Process();
			Assert.Equal(Constant.PROGRAM_MODE_MENU, ProgramState.mode);
		}

		[Fact]
		public void SelfDestructCutsceneReturnsToTheGameWithItsWarning() {
			Load();
			ProgramState.warning = null;
			GameUtil.SelfDestruct();
			CutsceneProcessor cutscene = new CutsceneProcessor(new Input());
			for (int i = 0; i < 20000 && ProgramState.mode == Constant.PROGRAM_MODE_CUTSCENE; i++) {
				cutscene.Process();
				Thread.Sleep(1);
			}
			Assert.Equal(Constant.PROGRAM_MODE_GAME, ProgramState.mode);
			Assert.Equal(ProgramState.text.GetText("selfDestructed"), ProgramState.warning);

			// A key skips the next one mid-slide; the one after still holds its first slide for
			// displayFor + 1 ticks.
			Input input = new Input();
			cutscene = new CutsceneProcessor(input);
			GameUtil.SelfDestruct();
			// Waits past frame 5, so the key lands in the middle of a slide.
			while (GameState.cutsceneFrame < 5) {
				cutscene.Process();
				Thread.Sleep(1);
			}
			input.Press(new ConsoleKeyInfo('x', ConsoleKey.X, false, false, false));
			input.Reset();
			cutscene.Process();
			Assert.Equal(Constant.PROGRAM_MODE_GAME, ProgramState.mode);
			input.Reset();
			GameUtil.SelfDestruct();
			while (GameState.cutsceneSlide == 0) {
				cutscene.Process();
				Thread.Sleep(1);
			}
			Assert.Equal(Resource.cutsceneSlides[0].displayFor + 1, GameState.cutsceneFrame);
		}
	}
}
