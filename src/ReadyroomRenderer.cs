/*
 * Draws the ready room: the current system background, the room scene, and two shelves of 16
 * collectible slots, followed by the navigation menu when ProgramState.showUi is set. Shelf items
 * are collectible ids 240 to 255, each drawn only if GameState.collectibles contains it. The slot
 * in lookingAtCollectible gets a blinking marker and a name label.
 */
namespace Game;

internal class ReadyroomRenderer
{
	public void Draw()
	{
		SpaceDrawUtil.DrawBackground(GameUtil.GetCurrentSystem(), GameUtil.GetCurrentEntity());
		DrawReadyroom();
		if (ProgramState.showUi)
		{
			DrawUi();
		}
	}

	private void DrawReadyroom()
	{
		bool hasCollectible = false;
		ImageDrawUtil.DrawScene(Resource.readyroomScene);
		// Slots 0 to 7 fill the lower shelf at y 19 and slots 8 to 15 the upper shelf at y 10, 10
		// px apart from x 40, so slot 11 is drawn at (70, 10). The marker sits 5 px right of and 1
		// row above the item, and it is drawn even for an empty slot.
		for (byte slot = 0; slot < 16; slot = (byte)(slot + 1))
		{
			if (GameState.lookingAtCollectible == slot && ProgramState.flash && ProgramState.showUi)
			{
				if (slot >= 8)
				{
					Graphics2D.DrawCharacter(1, '▼', 45 + (slot - 8) * 10, 9);
				}
				else
				{
					Graphics2D.DrawCharacter(1, '▼', 45 + slot * 10, 18);
				}
			}
			if (!AttributeUtil.Contains(GameState.collectibles, (byte)(slot + 240)))
			{
				continue;
			}
			hasCollectible = true;
			if (slot >= 8)
			{
				ImageDrawUtil.DrawImage(Resource.items[slot + 240], 40 + (slot - 8) * 10, 10);
			}
			else
			{
				ImageDrawUtil.DrawImage(Resource.items[slot + 240], 40 + slot * 10, 19);
			}
			if (GameState.lookingAtCollectible == slot && ProgramState.showUi)
			{
				Graphics2D.DrawButton(ProgramState.text.GetTileName((byte)(slot + 240)), ProgramState.actionInterfaceColour, 40, 4);
			}
		}
		// This pass handles empty slots. Once any collectible is owned, it only labels a selected
		// empty slot. With none owned, slots 2, 8 and 14 (shelfSlot % 6 == 2) get a cobweb and
		// every other slot reads as dust.
		for (byte shelfSlot = 0; shelfSlot < 16; shelfSlot = (byte)(shelfSlot + 1))
		{
			if (hasCollectible)
			{
				if (!AttributeUtil.Contains(GameState.collectibles, (byte)(shelfSlot + 240)) && GameState.lookingAtCollectible == shelfSlot && ProgramState.showUi)
				{
					Graphics2D.DrawButton(ProgramState.text.GetText("noCollectible"), ProgramState.actionInterfaceColour, 40, 4);
				}
				continue;
			}
			if (shelfSlot % 6 == 2)
			{
				if (shelfSlot >= 8)
				{
					ImageDrawUtil.DrawImage(Resource.cobweb, 40 + (shelfSlot - 8) * 10, 10);
				}
				else
				{
					ImageDrawUtil.DrawImage(Resource.cobweb, 40 + shelfSlot * 10, 19);
				}
			}
			if (GameState.lookingAtCollectible == shelfSlot && ProgramState.showUi)
			{
				Graphics2D.DrawButton(ProgramState.text.GetText((shelfSlot % 6 == 2) ? "cobweb" : "dust"), ProgramState.actionInterfaceColour, 40, 4);
			}
		}
		// A small box blinks here while the destruction countdown is above zero.
		if (GameState.destructionSystemOn && GameState.destructionCountdown > 0 && ProgramState.flash)
		{
			Graphics2D.DrawRoundedBox(4, 110, 35, 112, 37);
		}
	}

	private void DrawUi()
	{
		Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, 0, ProgramState.screenHeight - 4, 16, ProgramState.screenHeight);
		Graphics2D.DrawText(ProgramState.text.GetText("quit"), 1, ProgramState.screenHeight - 2, 'q');
		Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, ProgramState.screenWidth - 16, ProgramState.screenHeight - 8, ProgramState.screenWidth, ProgramState.screenHeight);
		Graphics2D.DrawText(ProgramState.text.GetText("log"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 7, '`');
		Graphics2D.DrawText(ProgramState.text.GetText("transmissions") + (GameState.flashTransmission ? "‼" : ""), ProgramState.screenWidth - 15, ProgramState.screenHeight - 6, 'r');
		Graphics2D.DrawText(ProgramState.text.GetText("bridge"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 5, 'b');
		if (!GameState.destructionSystemOn)
		{
			Graphics2D.DrawText(ProgramState.text.GetText("overview"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 4, 'v');
		}
		Graphics2D.DrawText(ProgramState.text.GetText("cargoBay"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 3, 'c');
		Graphics2D.DrawText(ProgramState.text.GetText("engineering"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 2, 'e');
		// A fixed hint box beside the quit button holds the shelf selection text.
		Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, 18, ProgramState.screenHeight - 3, 34, ProgramState.screenHeight);
		Graphics2D.DrawText(ProgramState.text.GetText("shelfSelect"), 19, ProgramState.screenHeight - 2);
		if (GameState.GetLastTransmission() != null && !GameState.GetLastTransmission().seen)
		{
			Graphics2D.DrawButton(GameState.flashTransmission ? ProgramState.text.GetText("incomingTransmission") : ProgramState.text.GetText("incomingTransmissionBlank"), ProgramState.actionInterfaceColour, ProgramState.midScreenX - 13, -1, 2, 'r');
		}
	}
}
