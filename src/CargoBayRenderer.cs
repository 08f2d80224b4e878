/*
 * Draws the cargo bay screen: the scene, a crew member whose frame changes at random, a grid of up
 * to 30 inventory slots with the selected one boxed, and a countdown box while the destruction
 * system runs. Draw paints the bay first, then the interface only when ProgramState.showUi is set.
 * The interface is a label over the selected slot, a beam-down hint, and the navigation menu with
 * hotkeys. All data comes from GameState and ProgramState; the instance keeps only the current
 * crew frame and the time of the last reroll check.
 */
using System;

namespace Game;

internal class CargoBayRenderer
{
	/// <summary>
	/// Frame index for the crew member drawn at (10, 20); it starts as a random frame and
	/// DrawCargoBay rerolls it.
	/// </summary>
	private byte crew0;

	/// <summary>
	/// Millisecond time of the last reroll check; it starts at zero, so the first draw already runs
	/// a check.
	/// </summary>
	private long lastMovementTime;

	private readonly Random random;

	public CargoBayRenderer()
	{
		random = new Random();
		crew0 = GameUtil.GetRandomFrame(GameState.crew[0, 0]);
	}

	public void Draw()
	{
		DrawCargoBay();
		if (ProgramState.showUi)
		{
			DrawUi();
		}
	}

	private void DrawCargoBay()
	{
		ImageDrawUtil.DrawScene(Resource.cargoBayScene, false);
		long millis = ProgramUtil.GetMillis();
		// A check runs at most once every 500 ms and rerolls the frame with a chance of 1 in 2
		// while the destruction system is on, and 1 in 10 otherwise.
		if (millis >= lastMovementTime + 500)
		{
			if (random.Next(GameState.destructionSystemOn ? 2 : 10) == 0)
			{
				crew0 = GameUtil.GetRandomFrame(GameState.crew[0, 0]);
			}
			lastMovementTime = millis;
		}
		ImageDrawUtil.DrawCharacterFrame(crew0, 10, 20);
		// Slot i sits at column i % 5 and row i / 5, 18 px apart across and 7 down, so slot 7 is
		// drawn at (58, 25). A slot shows its item only when it has a nonzero id and a positive
		// count. The selected slot also gets a box, even when empty, and its item moves up one row
		// while ProgramState.flash is set.
		for (int i = 0; i < 30; i++)
		{
			if (GameState.inventory[i, 0] != 0 && GameState.inventory[i, 1] > 0)
			{
				if (GameState.cargoChoice == i)
				{
					Graphics2D.DrawRoundedBox(8, 22 + i % 5 * 18, 18 + i / 5 * 7, 38 + i % 5 * 18, 24 + i / 5 * 7);
					ImageDrawUtil.DrawImage(Resource.items[GameState.inventory[i, 0]], 22 + i % 5 * 18, (ProgramState.flash ? 16 : 17) + i / 5 * 7);
				}
				else
				{
					ImageDrawUtil.DrawImage(Resource.items[GameState.inventory[i, 0]], 22 + i % 5 * 18, 18 + i / 5 * 7);
				}
			}
			else if (GameState.cargoChoice == i)
			{
				Graphics2D.DrawRoundedBox(8, 22 + i % 5 * 18, 18 + i / 5 * 7, 38 + i % 5 * 18, 24 + i / 5 * 7);
			}
		}
		if (GameState.destructionSystemOn && GameState.destructionCountdown > 0)
		{
			Graphics2D.DrawRoundedBox(4, ProgramState.screenWidth - 22, 8, ProgramState.screenWidth - 10, 13);
			Graphics2D.DrawRoundedBox(0, ProgramState.screenWidth - 21, 9, ProgramState.screenWidth - 11, 12);
			Graphics2D.DrawRightText("T - " + GameState.destructionCountdown, ProgramState.screenWidth - 14, 10);
		}
	}

	private void DrawUi()
	{
		string text = ProgramState.text.GetText("noCargo");
		if (GameState.inventory[GameState.cargoChoice, 0] != 0 && GameState.inventory[GameState.cargoChoice, 1] > 0)
		{
			text = ProgramState.text.GetTileName((byte)GameState.inventory[GameState.cargoChoice, 0]) + " (x" + GameState.inventory[GameState.cargoChoice, 1] + ")";
		}
		// The label is centred over the selected slot by subtracting half its length from the slot
		// x: slot 7 with a 9-character label starts at 58 - 4 = 54, six rows above the slot.
		Graphics2D.DrawButton(text, 9, 22 + GameState.cargoChoice % 5 * 18 - text.Length / 2, 12 + GameState.cargoChoice / 5 * 7, 3);
		Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, 0, ProgramState.screenHeight - 5, 16, ProgramState.screenHeight);
		if (GameState.location == 2)
		{
			Entity currentEntity = GameUtil.GetCurrentEntity();
			// The hint requires entity type 1 to 4, a nonzero system or entity index, a system
			// other than the three named ones, and a nonempty selected slot.
			if ((currentEntity.type == 2 || currentEntity.type == 3 || currentEntity.type == 1 || currentEntity.type == 4) && (GameState.inSystem != 0 || GameState.inEntity != 0) && GameState.inSystem != GameState.lintorianSystem && GameState.inSystem != GameState.beeboopSystem && GameState.inSystem != GameState.grogSystem && GameState.inventory[GameState.cargoChoice, 0] != 0 && GameState.inventory[GameState.cargoChoice, 1] > 0)
			{
				Graphics2D.DrawText(ProgramState.text.GetText("beamDown"), 1, ProgramState.screenHeight - 4);
			}
		}
		Graphics2D.DrawText(ProgramState.text.GetText("quit"), 1, ProgramState.screenHeight - 2, 'q');
		Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, ProgramState.screenWidth - 16, ProgramState.screenHeight - 8, ProgramState.screenWidth, ProgramState.screenHeight);
		Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, ProgramState.screenWidth - 16, ProgramState.screenHeight - 8, ProgramState.screenWidth, ProgramState.screenHeight);
		Graphics2D.DrawText(ProgramState.text.GetText("log"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 7, '`');
		Graphics2D.DrawText(ProgramState.text.GetText("transmissions") + (GameState.flashTransmission ? "‼" : ""), ProgramState.screenWidth - 15, ProgramState.screenHeight - 6, 'r');
		Graphics2D.DrawText(ProgramState.text.GetText("bridge"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 5, 'b');
		if (!GameState.destructionSystemOn)
		{
			Graphics2D.DrawText(ProgramState.text.GetText("overview"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 4, 'v');
		}
		Graphics2D.DrawText(ProgramState.text.GetText("engineering"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 2, 'e');
		if (GameState.GetLastTransmission() != null && !GameState.GetLastTransmission().seen)
		{
			Graphics2D.DrawButton(GameState.flashTransmission ? ProgramState.text.GetText("incomingTransmission") : ProgramState.text.GetText("incomingTransmissionBlank"), ProgramState.actionInterfaceColour, ProgramState.midScreenX - 13, -1, 2, 'r');
		}
	}
}
