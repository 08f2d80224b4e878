/*
 * Handles browsing collectible slots and moving between locations. It then advances the shared
 * self-destruct countdown through the bridge processor, even while keys are locked.
 */
namespace Game
{
	internal class ReadyroomProcessor
	{
		private Beeper beeper;
		private Input input;
		private BridgeProcessor bridgeProcessor;

		public ReadyroomProcessor(Input input, Beeper beeper, BridgeProcessor bridgeProcessor)
		{
			this.input = input;
			this.beeper = beeper;
			this.bridgeProcessor = bridgeProcessor;
		}

		public void Process()
		{
			if (ProgramState.typing == false && ProgramState.keyLock == false)
			{
				this.ProcessPerspectiveControls();
				this.ProcessGeneralControls();
			}

			bridgeProcessor.ProcessDestructionTimer(beeper, ProgramUtil.GetMillis());
		}

		private void ProcessPerspectiveControls()
		{
			if (this.input.cKey == true)
			{
				GameUtil.Transition(GameState.location, 2);
			}
			else if (this.input.eKey == true)
			{
				GameUtil.Transition(GameState.location, 1);
			}
			else if (this.input.vKey == true)
			{
				if (GameState.destructionSystemOn == false)
				{
					GameUtil.Transition(GameState.location, 0);
				}
			}
			else if (this.input.bKey == true || this.input.aKey == true)
			{
				// Both b and a lead to location 4. v to location 0 is blocked while the
				// destruction system is on.
				GameUtil.Transition(GameState.location, 4);
			}
		}

		/// <summary>
		/// Slots 0 to 15 do not wrap: left at 0 and right at 15 do nothing. Example: left from 3
		/// gives 2, and right from 14 gives 15.
		/// </summary>
		private void ProcessGeneralControls()
		{
			if (this.input.rKey == true)
			{
				GameUtil.ToggleTransmissions();
			}
			else if (this.input.leftKey == true)
			{
				// From no slot (Constant.NOTHING) left goes to the last slot and right to the first.
				if (GameState.lookingAtCollectible > 0)
				{
					GameState.lookingAtCollectible = (byte)(GameState.lookingAtCollectible > 15 ? 15 : GameState.lookingAtCollectible - 1);
				}
			}
			else if (this.input.rightKey == true)
			{
				if (GameState.lookingAtCollectible != 15)
				{
					GameState.lookingAtCollectible = (byte)(GameState.lookingAtCollectible > 15 ? 0 : GameState.lookingAtCollectible + 1);
				}
			}
		}
	}
}
