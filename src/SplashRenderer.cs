namespace Game {
	/// <summary>
	/// The splash screen: the two credit lines, each centred on the position that
	/// SplashProcessor scrolls.
	/// </summary>
	class SplashRenderer {
		public void Draw() {
			Graphics2D.DrawCentreText(ProgramState.text.GetText("credits1"), ProgramState.creditsSplashPosition1, ProgramState.midScreenY - 1);
			Graphics2D.DrawCentreText(ProgramState.text.GetText("credits2"), ProgramState.creditsSplashPosition2, ProgramState.midScreenY + 1);
		}
	}
}
