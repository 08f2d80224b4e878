/*
 * Draws the engineering screen: a scene, then, only when ProgramState.showUi is set, a centred
 * panel listing addons, damages, the repair cost of the selected damage and a petroop gauge with
 * upgrade and conversion options. After the panel come the countdown box, action hints and the
 * navigation menu. Every value is read from GameState on each call, and the class keeps no state
 * of its own.
 */
namespace Game;

internal class EngineeringRenderer
{
	public void Draw()
	{
		DrawEngineering();
		if (ProgramState.showUi)
		{
			DrawUi();
		}
	}

	private void DrawEngineering()
	{
		ImageDrawUtil.DrawScene(Resource.engineeringScene);
	}

	private void DrawUi()
	{
		// The panel spans 40 columns and 29 rows around the screen centre, and every row below is
		// placed relative to midScreenX and midScreenY, so the layout follows the screen size.
		Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, ProgramState.midScreenX - 20, ProgramState.midScreenY - 10, ProgramState.midScreenX + 20, ProgramState.midScreenY + 19);
		Graphics2D.DrawText(ProgramState.text.GetText("engineering"), ProgramState.midScreenX - 19, ProgramState.midScreenY - 9);
		Graphics2D.DrawLine(15, ProgramState.midScreenX - 19, ProgramState.midScreenY - 8, ProgramState.midScreenX + 19, ProgramState.midScreenY - 8);
		Graphics2D.DrawText(ProgramState.text.GetText("addons"), ProgramState.midScreenX - 19, ProgramState.midScreenY - 7);
		// Each addon gets one bracketed row, starting at midScreenY - 6. Ids 1, 2, 6 and 7 have
		// their own labels, and any other value shows the empty-addon text.
		for (short addonIndex = 0; addonIndex < GameState.addons.Length; addonIndex++)
		{
			Graphics2D.DrawText("[", ProgramState.midScreenX - 19, ProgramState.midScreenY - 6 + addonIndex);
			Graphics2D.DrawText("]", ProgramState.midScreenX + 18, ProgramState.midScreenY - 6 + addonIndex);
			switch (GameState.addons[addonIndex])
			{
			case 1:
				Graphics2D.DrawText(ProgramState.text.GetText("grabberAddon"), ProgramState.midScreenX - 17, ProgramState.midScreenY - 6 + addonIndex);
				break;
			case 2:
				Graphics2D.DrawText(ProgramState.text.GetText("wormHoleAddon"), ProgramState.midScreenX - 17, ProgramState.midScreenY - 6 + addonIndex);
				break;
			case 6:
				Graphics2D.DrawText(ProgramState.text.GetText("zoomDriveAddon"), ProgramState.midScreenX - 17, ProgramState.midScreenY - 6 + addonIndex);
				break;
			case 7:
				Graphics2D.DrawText(ProgramState.text.GetText("radiationCompensator"), ProgramState.midScreenX - 17, ProgramState.midScreenY - 6 + addonIndex);
				break;
			default:
				Graphics2D.DrawText(ProgramState.text.GetText("noAddon"), ProgramState.midScreenX - 17, ProgramState.midScreenY - 6 + addonIndex);
				break;
			}
		}
		Graphics2D.DrawLine(15, ProgramState.midScreenX - 19, ProgramState.midScreenY - 2, ProgramState.midScreenX + 19, ProgramState.midScreenY - 2);
		Graphics2D.DrawText(ProgramState.text.GetText("damage"), ProgramState.midScreenX - 19, ProgramState.midScreenY - 1);
		// Damage k is drawn on row midScreenY + k, the same row the arrow at damageChoice points
		// to. Codes 1 to 4 have labels, and anything else reads as no damage.
		for (short damageIndex = 0; damageIndex < GameState.addons.Length; damageIndex++)
		{
			Graphics2D.DrawText("[", ProgramState.midScreenX - 19, ProgramState.midScreenY + damageIndex);
			Graphics2D.DrawText("]", ProgramState.midScreenX + 18, ProgramState.midScreenY + damageIndex);
			switch (GameState.damages[damageIndex])
			{
			case 1:
				Graphics2D.DrawText(ProgramState.text.GetText("cosmosDriveDamage"), ProgramState.midScreenX - 17, ProgramState.midScreenY + damageIndex);
				break;
			case 2:
				Graphics2D.DrawText(ProgramState.text.GetText("systemDriveDamage"), ProgramState.midScreenX - 17, ProgramState.midScreenY + damageIndex);
				break;
			case 3:
				Graphics2D.DrawText(ProgramState.text.GetText("communicationsDamage"), ProgramState.midScreenX - 17, ProgramState.midScreenY + damageIndex);
				break;
			case 4:
				Graphics2D.DrawText(ProgramState.text.GetText("telepopperDamage"), ProgramState.midScreenX - 17, ProgramState.midScreenY + damageIndex);
				break;
			default:
				Graphics2D.DrawText(ProgramState.text.GetText("noDamage"), ProgramState.midScreenX - 17, ProgramState.midScreenY + damageIndex);
				break;
			}
		}
		Graphics2D.DrawCharacter(4, '→', ProgramState.midScreenX - 20, ProgramState.midScreenY + GameState.damageChoice);
		Graphics2D.DrawLine(15, ProgramState.midScreenX - 19, ProgramState.midScreenY + 4, ProgramState.midScreenX + 19, ProgramState.midScreenY + 4);
		// Takes the first REPAIR_MENU entry whose tile equals the selected damage code; with no
		// match, buildTemplate stays null and no cost is drawn.
		BuildTemplate buildTemplate = null;
		foreach (BuildTemplate candidate in Constant.REPAIR_MENU)
		{
			if (candidate.tile == GameState.damages[GameState.damageChoice])
			{
				buildTemplate = candidate;
				break;
			}
		}
		if (buildTemplate != null)
		{
			Graphics2D.DrawText(ProgramState.text.GetText("repairCost"), ProgramState.midScreenX - 19, ProgramState.midScreenY + 5);
			// Each resource row reads name (held/needed), with the held amount counted from the
			// current inventory, one row per entry starting at midScreenY + 6.
			for (int j = 0; j < buildTemplate.resources.GetLength(0); j++)
			{
				Graphics2D.DrawText(ProgramState.text.GetTileName(buildTemplate.resources[j, 0]) + " (" + InventoryUtil.GetAmount(GameState.inventory, buildTemplate.resources[j, 0]) + "/" + buildTemplate.resources[j, 1] + ")", ProgramState.midScreenX - 19, ProgramState.midScreenY + 6 + j);
			}
		}
		Graphics2D.DrawLine(15, ProgramState.midScreenX - 19, ProgramState.midScreenY + 8, ProgramState.midScreenX + 19, ProgramState.midScreenY + 8);
		Graphics2D.DrawText(ProgramState.text.GetText("petroop"), ProgramState.midScreenX - 19, ProgramState.midScreenY + 9);
		// The gauge is 2 cells wide per unit of capacity and filled with 2 blocks per unit held:
		// with petroop 3 and maxPetroop 10 the box runs from midScreenX - 19 to midScreenX + 1, 6
		// blocks are filled, and 3/10 is written at midScreenX + 2.
		Graphics2D.DrawRoundedBox(0, ProgramState.midScreenX - 19, ProgramState.midScreenY + 10, ProgramState.midScreenX + GameState.maxPetroop * 2 - 19, ProgramState.midScreenY + 13);
		for (short barIndex = 0; barIndex < GameState.petroop * 2; barIndex++)
		{
			Graphics2D.DrawCharacter(13, 0, '█', ProgramState.midScreenX + barIndex - 19, ProgramState.midScreenY + 11);
		}
		Graphics2D.DrawText(GameState.petroop + "/" + GameState.maxPetroop, ProgramState.midScreenX + GameState.maxPetroop * 2 - 18, ProgramState.midScreenY + 11);
		Graphics2D.DrawLine(15, ProgramState.midScreenX - 19, ProgramState.midScreenY + 13, ProgramState.midScreenX + 19, ProgramState.midScreenY + 13);
		// The upgrade option is offered only while maxPetroop is below 15, and fuel conversion
		// only while the gauge is not full; both show a fixed cost of 10 of the named item.
		if (GameState.maxPetroop < 15)
		{
			Graphics2D.DrawText(ProgramState.text.GetText("upgradePetroop"), ProgramState.midScreenX - 19, ProgramState.midScreenY + 14, 'u');
			Graphics2D.DrawText("(" + ProgramState.text.GetTileName(Constant.ITEM_FLUFF) + " x" + 10 + ")", ProgramState.midScreenX - 18, ProgramState.midScreenY + 15);
		}
		if (GameState.petroop < GameState.maxPetroop)
		{
			Graphics2D.DrawText(ProgramState.text.GetText("convertFuel"), ProgramState.midScreenX - 19, ProgramState.midScreenY + 16, 'f');
			Graphics2D.DrawText("(" + ProgramState.text.GetTileName(Constant.ITEM_FUEL) + " x" + 10 + ")", ProgramState.midScreenX - 18, ProgramState.midScreenY + 17);
		}
		// While the destruction countdown is above zero, a box at the top centre shows T - n, and
		// a marker blinks with ProgramState.flash.
		if (GameState.destructionSystemOn && GameState.destructionCountdown > 0)
		{
			Graphics2D.DrawRoundedBox(4, ProgramState.midScreenX - 5, 2, ProgramState.midScreenX + 5, 7);
			Graphics2D.DrawRoundedBox(0, ProgramState.midScreenX - 4, 3, ProgramState.midScreenX + 4, 6);
			Graphics2D.DrawCentreText("T - " + GameState.destructionCountdown, ProgramState.midScreenX, 4);
			if (ProgramState.flash)
			{
				Graphics2D.DrawCharacter(4, '█', 92, 33);
			}
		}
		Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, 0, ProgramState.screenHeight - 5, 16, ProgramState.screenHeight);
		// The repair hotkey appears only when the selected damage slot holds a positive code.
		if (GameState.damages[GameState.damageChoice] > 0)
		{
			Graphics2D.DrawText(ProgramState.text.GetText("repair"), 1, ProgramState.screenHeight - 4, 'p');
		}
		Graphics2D.DrawText(ProgramState.text.GetText("quit"), 1, ProgramState.screenHeight - 2, 'q');
		Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, ProgramState.screenWidth - 16, ProgramState.screenHeight - 8, ProgramState.screenWidth, ProgramState.screenHeight);
		Graphics2D.DrawText(ProgramState.text.GetText("log"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 7, '`');
		Graphics2D.DrawText(ProgramState.text.GetText("transmissions") + (GameState.flashTransmission ? "‼" : ""), ProgramState.screenWidth - 15, ProgramState.screenHeight - 6, 'r');
		Graphics2D.DrawText(ProgramState.text.GetText("bridge"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 5, 'b');
		// The overview entry is hidden while the destruction system is on, and this menu lists the
		// cargo bay where other screens list engineering.
		if (!GameState.destructionSystemOn)
		{
			Graphics2D.DrawText(ProgramState.text.GetText("overview"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 4, 'v');
		}
		Graphics2D.DrawText(ProgramState.text.GetText("cargoBay"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 3, 'c');
		// The banner is drawn only when a last transmission exists and is unseen, and its text
		// alternates with flashTransmission.
		if (GameState.GetLastTransmission() != null && !GameState.GetLastTransmission().seen)
		{
			Graphics2D.DrawButton(GameState.flashTransmission ? ProgramState.text.GetText("incomingTransmission") : ProgramState.text.GetText("incomingTransmissionBlank"), ProgramState.actionInterfaceColour, ProgramState.midScreenX - 13, -1, 2, 'r');
		}
	}
}
