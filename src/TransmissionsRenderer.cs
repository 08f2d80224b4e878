/*
 * Draws the transmissions panel for the selected transmission, or an empty panel when none can be
 * shown. The panel grows with the message's line count. The portrait switches to flashing static
 * frames under some conditions. Under damage or unshielded system interference, the text is
 * randomly garbled each frame. A counter row and an optional scroll hint follow the message.
 */
namespace Game {
    internal class TransmissionsRenderer {
		private readonly global::System.Random random;

		public TransmissionsRenderer() {
			random = new global::System.Random();
		}

        public void Draw() {
			if (ProgramState.showUi) {
				Transmission transmission = null;
				// The transmission stays null when the list is null or the index is past its end,
				// which leads to the "no transmissions" panel.
				if (GameState.transmissions != null) {
					if (GameState.viewingTransmission < GameState.transmissions.Count) {
						transmission = GameState.transmissions[GameState.viewingTransmission];
					}
				}
				int count = 0;
				if (transmission == null) {
					Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, 1, 10, 67, 19);
					Graphics2D.DrawText(ProgramState.text.GetText("transmissions"), 2, 11, 'r');
					Graphics2D.DrawRoundedBox(0, 2, 13, 10, 17);
					Graphics2D.DrawRoundedBox(0, 11, 13, 65, 16);
					Graphics2D.DrawText(ProgramState.text.GetText("noTransmissions"), 12, 14);
				} else {
					// lineCount stretches both boxes and moves the counter row down. For example,
					// a count of 3 gives an outer box reaching row 22 and puts the counter on row
					// 20.
					count = transmission.lineCount;
					Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, 1, 10, 67, 19 + count);
					Graphics2D.DrawText(ProgramState.text.GetText("transmissions"), 2, 11, 'r');
					Graphics2D.DrawRoundedBox(0, 2, 13, 10, 17);
					Graphics2D.DrawRoundedBox(0, 11, 13, 65, 16 + count);
					// Frames 24 and 25 alternate with the flash flag. This happens when the
					// message itself uses one of them, when damages contain 3, or while the
					// static-update time is still ahead of the current time.
					if (transmission.frame == 24 || transmission.frame == 25 || AttributeUtil.Contains(GameState.damages, 3) || GameState.transmissionStaticUpdate > ProgramUtil.GetMillis()) {
						if (ProgramState.flash) {
							ImageDrawUtil.DrawCharacterFrame(24, 3, 13);
						} else {
							ImageDrawUtil.DrawCharacterFrame(25, 3, 13);
						}
					} else {
						ImageDrawUtil.DrawCharacterFrame(transmission.frame, 3, 13);
					}
					// Each character has a 3 in 10 chance of becoming a random uppercase letter,
					// lowercase letter or digit. Splitting on "<br/>" and re-adding it keeps the
					// line breaks, and a trailing break follows the last line too. Because random
					// is reused, the garbling changes each frame.
					if (AttributeUtil.Contains(GameState.damages, 3) || (GameUtil.SystemHasInterference(GameState.systems[GameState.inSystem]) && !AttributeUtil.Contains(GameState.addons, 7))) {
						string str = "";
						foreach (string lineStr in transmission.text.Split("<br/>")) {
							for (int i = 0; i < lineStr.Length; i++) {
								char character = lineStr[i];
								int r = random.Next(10);
								switch (r) {
									case 0: {
										str += ((char) (0x41 + random.Next(26))).ToString();
										break;
									}
									case 1: {
										str += ((char) (0x61 + random.Next(26))).ToString();
										break;
									}
									case 2: {
										str += ((char) (0x30 + random.Next(10))).ToString();
										break;
									}
									default: {
										str += character.ToString();
										break;
									}
								}
							}
							str += "<br/>";
						}
						Graphics2D.DrawMultilineText(str, 12, 14);
					} else {
						Graphics2D.DrawMultilineText(transmission.text, 12, 14);
					}
				}
				if (GameState.transmissions != null && GameState.transmissions.Count > 0) {
					// The counter is 1-based, so index 0 of 4 shows 1, the "of" text, then 4. The
					// scroll hint appears only when there is more than one transmission.
					Graphics2D.DrawText((GameState.viewingTransmission + 1) + ProgramState.text.GetText("of") + GameState.transmissions.Count, 11, 17 + count);
					if (GameState.transmissions.Count > 1) {
						Graphics2D.DrawRightText(ProgramState.text.GetText("scrollTransmissions"), 65, 17 + count);
					}
				}
			}
        }
    }
}
