/*
 * Handles location moves and the transmissions toggle, with no timers. Key presses are ignored
 * while keys are locked or typing.
 */
namespace Game
{
	internal class OverviewProcessor
	{
		private Beeper beeper;
		private Input input;

		public OverviewProcessor(Input input, Beeper beeper)
		{
			this.input = input;
			this.beeper = beeper;
		}

		public void Process()
		{
			if (ProgramState.keyLock == false && ProgramState.typing == false)
			{
				this.ProcessPerspectiveControls();
				this.ProcessGeneralControls();
			}
		}

		private void ProcessPerspectiveControls()
		{
			if (this.input.bKey == true)
			{
				// b replaces both chat logs with fresh six-entry arrays and lowers shields before
				// moving to location 4.
				GameState.leftBridgeChat = new string[6];
				GameState.rightBridgeChat = new string[6];
				GameState.shields = false;
				GameUtil.Transition(GameState.location, 4);
			}
			else if (this.input.cKey == true)
			{
				GameUtil.Transition(GameState.location, 2);
			}
			else if (this.input.eKey == true)
			{
				GameUtil.Transition(GameState.location, 1);
			}
		}

		private void ProcessGeneralControls()
		{
			if (this.input.rKey == true)
			{
				GameUtil.ToggleTransmissions();
			}
		}
	}
}
