/*
 * Draws the captain's log panel when the UI is shown, with sixteen stored lines, where the line
 * being edited shows the typed string instead and gets a flashing cursor just past its end.
 */
namespace Game {
    internal class CaptainsLogRenderer {
        public void Draw() {
            if (ProgramState.showUi) {
				Graphics2D.DrawRoundedBox(0x8, 1, 10, 51, 30);
				Graphics2D.DrawText(ProgramState.text.GetText("captainsLog"), 2, 11);
				Graphics2D.DrawBox(0, 2, 13, 49, 29);
				for (int i = 0; i < 16; i++) {
					if (i == GameState.captainsLogLine) {
						Graphics2D.DrawText(ProgramState.typedString, 2, 13 + i);
					} else {
						Graphics2D.DrawText(GameState.captainsLog[i], 2, 13 + i);
					}
				}
				if (ProgramState.flash) {
					Graphics2D.DrawCharacter(0xF, '▌', 2 + ProgramState.typedString.Length, 13 + GameState.captainsLogLine);
				}
			}
        }
    }
}
