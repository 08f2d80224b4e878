/*
 * Drives the story through the stages counted by GameState.storyPoint, checking them in order on
 * each Process call. A completed stage sends a transmission and increments storyPoint; because the
 * checks are consecutive ifs that read the updated value, one call can clear several stages.
 * Stages 2 and 4 scan the tiles of the current entity, while the others test the clock,
 * perspective, inventory or supplied flags.
 */
using UnityEngine;


namespace Game
{
	class StoryProcessor
	{
		public void Process ()
		{
			// Story 0A sends its transmission without advancing storyPoint, and only when
			// cosmosClock is exactly 10 and no transmissions exist yet.
			if (GameState.storyPoint == 0 && Story0AComplete ()) {
				GameUtil.SendTransmission (0, 0, 1, ProgramState.text.GetText ("story0A"));
			}
			if (GameState.storyPoint == 0 && Story0BComplete ()) {
				GameUtil.SendTransmission (0, ProgramState.text.GetText ("story0B"));
				GameState.storyPoint++;
			}
			if (GameState.storyPoint == 1 && Story1Complete ()) {
				GameUtil.SendTransmission (0, ProgramState.text.GetText ("story1"));
				GameState.storyPoint++;
			}
			if (GameState.storyPoint == 2) {
				HandleStory2 ();
			}
			if (GameState.storyPoint == 3 && Story3Complete ()) {
				GameUtil.SendTransmission (0, ProgramState.text.GetText ("story3"));
				GameState.storyPoint++;
			}
			if (GameState.storyPoint == 4) {
				HandleStory4 ();
			}
			if (GameState.storyPoint == 5 && Story5Complete ()) {
				GameUtil.SendTransmission (0, ProgramState.text.GetText ("story5"));
				GameState.storyPoint++;
			}
		}

		private bool Story0AComplete ()
		{
			return (GameState.cosmosClock == 10 && GameState.transmissions.Count == 0);
		}

		private bool Story0BComplete ()
		{
			return (GameState.perspective == 5);
		}

		private bool Story1Complete ()
		{
			// All five minimums must hold together: four each of juice and crayons, three of
			// ITEM_IRD_BAR, and one each of the last two; three juice alone blocks the stage.
			return (InventoryUtil.GetAmount (GameState.inventory, Constant.ITEM_JUICE) >= 4
			&& InventoryUtil.GetAmount (GameState.inventory, Constant.ITEM_CRAYONS) >= 4
			&& InventoryUtil.GetAmount (GameState.inventory, Constant.ITEM_IRD_BAR) >= 3
			&& InventoryUtil.GetAmount (GameState.inventory, Constant.ITEM_STIFF_FIBRES) >= 1
			&& InventoryUtil.GetAmount (GameState.inventory, Constant.ITEM_LIFE_FORMS) >= 1);
		}

		/// <summary>
		/// Sends story2N once while a mine exists without ore, and again only after another
		/// transmission has followed it; storyPoint stays the same.
		/// </summary>
		private void HandleStory2 ()
		{
			bool hasMine = false;
			bool mineOnOre = false;
			Entity entity = GameUtil.GetCurrentEntity ();
			if (entity != null) {
				// only check entity types 1 to 4
				if (entity.type == 1 || entity.type == 2 || entity.type == 3 || entity.type == 4) {
					// The scan never stops early, so one mine on ore anywhere in the width and
					// editable depth sets mineOnOre even when other mines sit on non-ore ground.
					for (int x = 0; x < entity.GetWidth (); x++) {
						for (int y = 0; y < entity.GetEditableDepth (); y++) {
							if (entity.GetAirRaw (x, y) == Constant.TILE_MINE) {
								hasMine = true;
								byte ground = entity.GetGroundRaw (x, y);
								// Ore counts only when it is under a mine cell: ground 2 to 10
								// or 12 to 14, skipping 11.
								if ((ground >= 2 && ground <= 10) || (ground >= 12 && ground <= 14)) {
									mineOnOre = true;
								}
							}
						}
					}
				}
				// A null entity, an entity type outside 1 to 4, or no mine at all leaves
				// storyPoint and the transmissions untouched.
				if (hasMine) {
					if (mineOnOre) {
						// story 2A
						GameUtil.SendTransmission (0, ProgramState.text.GetText ("story2"));
						GameState.storyPoint++;
					} else {
						// story 2B, sent once until another transmission follows it
						if (GameState.GetLastTransmission () == null || !GameState.GetLastTransmission ().text.Equals (ProgramState.text.GetText ("story2N"))) {
							GameUtil.SendTransmission (0, ProgramState.text.GetText ("story2N"));
						}
						// do not progress
					}
				}
			}
		}

		private bool Story3Complete ()
		{
			return (GameState.suppliedMineFlag);
		}

		/// <summary>
		/// Advances as soon as any refinery tile lies in the current entity's editable area; with
		/// no refinery, nothing is sent.
		/// </summary>
		private void HandleStory4 ()
		{
			bool hasRefinery = false;
			Entity entity = GameUtil.GetCurrentEntity ();
			if (entity != null) {
				// only check entity types 1 to 4
				if (entity.type == 1 || entity.type == 2 || entity.type == 3 || entity.type == 4) {
					for (int x = 0; x < entity.GetWidth (); x++) {
						for (int y = 0; y < entity.GetEditableDepth (); y++) {
							if (entity.GetAirRaw (x, y) == Constant.TILE_REFINERY) {
								hasRefinery = true;
							}
						}
					}
				}
			}
			if (hasRefinery) {
				GameUtil.SendTransmission (0, ProgramState.text.GetText ("story4"));
				GameState.storyPoint++;
			}
		}

		private bool Story5Complete ()
		{
			return (GameState.suppliedRefineryFlag);
		}
	}
}
