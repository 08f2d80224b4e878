/*
 * Lets the player page through transmissions while the window is open and at least one exists,
 * marking the latest as seen on every call and wrapping viewingTransmission at both ends.
 */
using UnityEngine;


namespace Game
{
	class TransmissionsProcessor
	{
		Input input;

		public TransmissionsProcessor (Input input)
		{
			this.input = input;
		}

		public void Process ()
		{
			if (GameState.transmissionsOpen && GameState.GetLastTransmission () != null) {
				// always mark the latest as seen when the window is open
				GameState.GetLastTransmission ().seen = true;
				// allow the user to toggle through transmissions
				if (input.ctrlUpKey) {
					if (GameState.viewingTransmission > 0) {
						GameState.viewingTransmission--;
					} else {
						// With five transmissions, ctrl-up from index 0 goes to index 4.
						GameState.viewingTransmission = (GameState.transmissions.Count - 1);
					}
					// Each page change pushes transmissionStaticUpdate 500 ms ahead.
					GameState.transmissionStaticUpdate = ProgramUtil.GetMillis () + 500;
				} else if (input.ctrlDownKey) {
					if (GameState.viewingTransmission < (GameState.transmissions.Count - 1)) {
						GameState.viewingTransmission++;
					} else {
						GameState.viewingTransmission = 0;
					}
					GameState.transmissionStaticUpdate = ProgramUtil.GetMillis () + 500;
				}
			}
		}
	}
}
