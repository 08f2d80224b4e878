/*
 * Draws the overview screen's navigation menu and transmission banner only, with no scene, and
 * draws nothing unless ProgramState.showUi is set.
 */
namespace Game;

internal class OverviewRenderer
{
	public void Draw()
	{
		if (ProgramState.showUi)
		{
			DrawUi();
		}
	}

	private void DrawUi()
	{
		Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, ProgramState.screenWidth - 16, ProgramState.screenHeight - 8, ProgramState.screenWidth, ProgramState.screenHeight);
		Graphics2D.DrawText(ProgramState.text.GetText("log"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 7, '`');
		Graphics2D.DrawText(ProgramState.text.GetText("transmissions") + (GameState.flashTransmission ? "‼" : ""), ProgramState.screenWidth - 15, ProgramState.screenHeight - 6, 'r');
		Graphics2D.DrawText(ProgramState.text.GetText("bridge"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 5, 'b');
		// Unlike the other screens, this one always lists the overview entry and has no quit
		// button or destruction countdown.
		Graphics2D.DrawText(ProgramState.text.GetText("overview"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 4, 'v');
		Graphics2D.DrawText(ProgramState.text.GetText("cargoBay"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 3, 'c');
		Graphics2D.DrawText(ProgramState.text.GetText("engineering"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 2, 'e');
		// The banner appears only for an unseen last transmission, with text that alternates with
		// flashTransmission.
		if (GameState.GetLastTransmission() != null && !GameState.GetLastTransmission().seen)
		{
			Graphics2D.DrawButton(GameState.flashTransmission ? ProgramState.text.GetText("incomingTransmission") : ProgramState.text.GetText("incomingTransmissionBlank"), ProgramState.actionInterfaceColour, ProgramState.midScreenX - 13, -1, 2, 'r');
		}
	}
}
