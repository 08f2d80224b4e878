/*
 * Runs the program's main loop. Each tick updates the shared timers, passes the tick to the
 * processor for the current ProgramState.mode, and then records and clears input. Start drives
 * ticks itself at about 15 ms intervals until the mode becomes stopped, while ProcessFromUnity
 * throttles external calls to the same interval. All sub-processors share one Input and one
 * Beeper.
 */
using System;
using System.Threading;

namespace Game
{
	class Processor
	{
		private long lastFlashUpdate = 0;
		private long lastAnimationUpdate = 0;
		private long lastMessageUpdate = 0;
		private long lastProcessFromUnityUpdate = 0;
		private long lastGeneralAngleUpdate = 0;
		private long lastAutosaveUpdate = 0;

		private Beeper beeper;
		private Input input;

		private SplashProcessor splashProcessor;
		private IntroProcessor introProcessor;
		private GameProcessor gameProcessor;
		private MenuProcessor menuProcessor;
		private CutsceneProcessor cutsceneProcessor;

		/// <summary>
		/// The menu's backdrop system and planet, along with the planet map, are created once here;
		/// MenuProcessor only turns the planet.
		/// </summary>
		public Processor(Input input, Beeper beeper)
		{
			this.input = input;
			this.beeper = beeper;
			splashProcessor = new(input);
			menuProcessor = new(input, beeper);
			gameProcessor = new(input, beeper);
			introProcessor = new(input, beeper);
			cutsceneProcessor = new(input);

			lastAutosaveUpdate = ProgramUtil.GetMillis();

			GameState.menuSystem = new("Menu Land", 12, 0, 0, 0);
			GameState.menuPlanet = new("Menu Prime", 3, 0, 50, 135);
			CosmosGenerator.GeneratePlanetMap(GameState.menuPlanet, true, false, false);
		}

		public void Start()
		{
			while (ProgramState.mode != Constant.PROGRAM_MODE_STOPPED)
            {
				// The loop sleeps only for what is left of 15 ms: a tick taking 4 ms sleeps 11,
				// and one taking 15 or more does not sleep.
				long tickTime = ProgramUtil.GetMillis();
				Process();
				int delay = (int)(ProgramUtil.GetMillis() - tickTime);
				if (delay < 15)
                {
					Thread.Sleep(15 - delay);
                }
            }
		}

		public void ProcessFromUnity()
		{
			long millis = ProgramUtil.GetMillis();
			if (millis >= lastProcessFromUnityUpdate + 15)
			{
				lastProcessFromUnityUpdate = millis;
				Process();
			}
			// Checked on every call, including throttled ones, so the host is told to quit as soon
			// as the mode is stopped.
			if (ProgramState.mode == Constant.PROGRAM_MODE_STOPPED) UnityConsole.Quit();
		}

		private void Process()
		{
			ProcessGeneral();
			switch (ProgramState.mode)
			{
				case Constant.PROGRAM_MODE_SPLASH:
					splashProcessor.Process();
					break;
				case Constant.PROGRAM_MODE_INTRO:
					introProcessor.Process();
					break;
				case Constant.PROGRAM_MODE_MENU:
					GameState.camPosX = GameState.camPosZ = 0;
					menuProcessor.Process();
					break;
				case Constant.PROGRAM_MODE_LOADING:
					// Loading waits for the save task to finish, then moves to the mode held in
					// transitionToMode.
					if (WriteUtil.saveThread.IsCompleted)
						ProgramState.mode = ProgramState.transitionToMode;
					break;
				case Constant.PROGRAM_MODE_GAME:
					gameProcessor.Process();
					break;
				case Constant.PROGRAM_MODE_CUTSCENE:
					cutsceneProcessor.Process();
					break;
				case Constant.PROGRAM_MODE_STOPPED:
					break;
			}
			// keyLock records whether any key was held this tick before Reset clears the input for
			// the next one.
			ProgramState.keyLock = input.GetAnyKey();
			input.Reset();
		}

		private void ProcessGeneral()
		{
			long millis = ProgramUtil.GetMillis();

			beeper.on = ProgramState.beeperOn;

			// Messages count down in 100 ms steps, paused during the splash; when messageTick
			// reaches zero, both message and warning are cleared.
			if (ProgramState.mode != Constant.PROGRAM_MODE_SPLASH && millis >= lastMessageUpdate + 100)
			{
				if (ProgramState.messageTick > 0)
					ProgramState.messageTick--;
				else
				{
					ProgramState.message = null;
					ProgramState.warning = null;
				}
				lastMessageUpdate = millis;
			}

			if (millis >= lastFlashUpdate + 200)
			{
				ProgramState.flash = !ProgramState.flash;
				GameState.tileFrame++;
				if (GameState.tileFrame > 2) GameState.tileFrame = 0;
				ProgramState.marqueeIndex++;
				if (ProgramState.marqueeIndex > 1023) ProgramState.marqueeIndex = 0;
				lastFlashUpdate = millis;
			}

			if (millis >= lastAnimationUpdate + 500)
			{
				GameState.fluidFrameX++;
				if (GameState.fluidFrameX > 7) GameState.fluidFrameX = 0;
				GameState.fluidFrameZ++;
				if (GameState.fluidFrameZ > 4) GameState.fluidFrameZ = 0;
				lastAnimationUpdate = millis;
			}

			// generalAngle rises 2 degrees every 50 ms and resets at 360, one turn about every 9
			// s. The samples follow it: at 45 degrees, U is about -0.15 and V about 0.21.
			if (millis >= lastGeneralAngleUpdate + 50)
			{
				ProgramState.generalAngle += 2;
				if (ProgramState.generalAngle - 360 >= 0)
					ProgramState.generalAngle = 0;
				GameState.animatedFlatSampleU = Math.Cos(ProgramState.generalAngle * Constant.DEGREES_TO_RADIANS)
					* -Math.Sin(ProgramState.generalAngle * Constant.DEGREES_TO_RADIANS) * 0.3;
				GameState.animatedFlatSampleV = Math.Cos(ProgramState.generalAngle * Constant.DEGREES_TO_RADIANS) * 0.3;
				lastGeneralAngleUpdate = millis;
			}
		}
	}
}
