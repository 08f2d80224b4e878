/*
 * Edits a log one line at a time while captainsLogOpen is set: typedString holds the line being
 * typed, and every cursor move writes it back into captainsLog at captainsLogLine before changing
 * the index and loading the new line's text.
 */
using UnityEngine;


namespace Game
{
	class CaptainsLogProcessor
	{
		Input input;

		public CaptainsLogProcessor (Input input)
		{
			this.input = input;
		}

		public void Process ()
		{
			if (GameState.captainsLogOpen) {
				if (ProgramState.typedString.Length >= 48) {
					// A 50-character string keeps its first 47 characters.
					ProgramState.typedString = ProgramState.typedString.Substring (0, 47);
				}
				if (!ProgramState.keyLock) {
					if (input.upKey && GameState.captainsLogLine > 0) {
						MoveCursorUp ();
					}
					if (input.downKey || input.enterKey) {
						if (GameState.captainsLogLine < 15) {
							MoveCursorDown ();
						} else {
							ResetCursor ();
						}
					}
				}
			}
		}

		private void MoveCursorUp ()
		{
			GameState.captainsLog [GameState.captainsLogLine] = ProgramState.typedString;
			GameState.captainsLogLine--;
			ProgramState.typedString = GameState.captainsLog [GameState.captainsLogLine];
		}

		private void MoveCursorDown ()
		{
			GameState.captainsLog [GameState.captainsLogLine] = ProgramState.typedString;
			GameState.captainsLogLine++;
			ProgramState.typedString = GameState.captainsLog [GameState.captainsLogLine];
		}

		private void ResetCursor ()
		{
			GameState.captainsLog [GameState.captainsLogLine] = ProgramState.typedString;
			GameState.captainsLogLine = 0;
			ProgramState.typedString = GameState.captainsLog [GameState.captainsLogLine];
		}
	}
}
