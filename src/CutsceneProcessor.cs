/*
 * Advances a cutscene once per 100 ms tick, moving to the next slide when its tick count exceeds
 * displayFor; any key, or passing the last slide, returns to game mode.
 */
using UnityEngine;


namespace Game
{
	class CutsceneProcessor
	{
		static short frameCount;
		static long lastTick;
		Input input;

		public CutsceneProcessor (Input input)
		{
			this.input = input;
		}

		public void Process ()
		{
			if (this.input.GetAnyKey ()) {
				ProgramState.mode = Constant.PROGRAM_MODE_GAME;
			}

			long now = ProgramUtil.GetMillis ();
			if (now >= lastTick + 100) {
				// A new cutscene starts with cutsceneFrame 0, so no count is left from the last one.
				if (GameState.cutsceneFrame == 0) {
					frameCount = 0;
				}
				frameCount++;
				GameState.cutsceneFrame++;
				if (GameState.cutsceneSlide >= Resource.cutsceneSlides.Length) {
					if (GameState.cutscene == 0) {
						ProgramUtil.SetWarning (ProgramState.text.GetText ("selfDestructed"));
					}
					ProgramState.mode = Constant.PROGRAM_MODE_GAME;
				} else if (frameCount > Resource.cutsceneSlides [GameState.cutsceneSlide].displayFor) {
					frameCount = 0;
					GameState.cutsceneSlide++;
				}
				lastTick = now;
			}
		}
	}
}
