using System.Threading;
using Game;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests {
	public class ResTmpDebug {
		readonly ITestOutputHelper o;
		public ResTmpDebug(ITestOutputHelper o) { this.o = o; }
		[Fact]
		public void ResTmpIntro() {
			InitialisationUtil.ResetSettings();
			ProgramState.screenWidth = 128; ProgramState.screenHeight = 64; ProgramState.midScreenX = 64; ProgramState.midScreenY = 32;
			Constant.BUILDING_IMAGES.Clear();
			Resource.Load();
			GameState.fadeImage = new short[64, 64];
			GameState.introSlide = 0; GameState.introFade = 0;
			ProgramState.mode = 3;
			var intro = new IntroProcessor(new Input(), new Beeper());
			var sw = global::System.Diagnostics.Stopwatch.StartNew();
			int last = -1;
			while (ProgramState.mode == 3 && sw.ElapsedMilliseconds < 40000) {
				intro.Process();
				if (GameState.introSlide != last) { o.WriteLine(sw.ElapsedMilliseconds + " slide " + GameState.introSlide + " fade " + GameState.introFade); last = GameState.introSlide; }
				Thread.Sleep(15);
			}
			o.WriteLine(sw.ElapsedMilliseconds + " mode " + ProgramState.mode);
		}
	}
}
