/*
 * Handles cargo slot selection, movement between locations, and beaming items onto a body. Beaming
 * happens at location 2 over an entity of type 1 to 4, where the chosen inventory item is written
 * into that entity's tile map. Process first works out the player's tile on the body and records
 * the ground and air tiles under it. Next it handles keys unless they are locked or being typed.
 * Finally it advances the shared self-destruct countdown through the bridge processor.
 */
namespace Game
{
	internal class CargoBayProcessor
	{
		private Beeper beeper;
		private Input input;
		private BridgeProcessor bridgeProcessor;

		public CargoBayProcessor(Input input, Beeper beeper, BridgeProcessor bridgeProcessor)
		{
			this.input = input;
			this.beeper = beeper;
			this.bridgeProcessor = bridgeProcessor;
		}

		public void Process()
		{
			if (GameState.location == 2)
			{
				this.ProcessInteractingWithBody();
			}

			if (ProgramState.typing == false && ProgramState.keyLock == false)
			{
				this.ProcessPerspectiveControls();
				this.ProcessGeneralControls();
			}

			bridgeProcessor.ProcessDestructionTimer(beeper, ProgramUtil.GetMillis());
		}

		/// <summary>
		/// The player's tile is the body position plus a fixed offset per type. Types 2 and 3 add a
		/// further 64 or 128 in X when flipSide is set. Example: type 3 at bodyPos (10, 10) with
		/// flipSide gives tile (266, 42).
		/// </summary>
		private void ProcessInteractingWithBody()
		{
			Entity entity = GameUtil.GetCurrentEntity();
			if (GameState.location == 2 && (entity.type == 2 || entity.type == 3 || entity.type == 1 || entity.type == 4))
			{
				int playerTileX;
				int playerTileZ;
				switch (entity.type)
				{
					case 4:
						playerTileX = GameState.bodyPosX + 64;
						playerTileZ = GameState.bodyPosZ + 32;
						break;
					case 1:
						playerTileX = GameState.bodyPosX + 32;
						playerTileZ = GameState.bodyPosZ + 16;
						break;
					case 2:
						playerTileX = GameState.bodyPosX + 64 + (GameState.flipSide ? 64 : 0);
						playerTileZ = GameState.bodyPosZ + 16;
						break;
					case 3:
						playerTileX = GameState.bodyPosX + 128 + (GameState.flipSide ? 128 : 0);
						playerTileZ = GameState.bodyPosZ + 32;
						break;
					default:
						playerTileX = 0;
						playerTileZ = 0;
						break;
				}

				// Tiles are read on every call, even while keys are locked, so the transient tiles
				// stay current.
				this.UpdateGroundAndAir(entity, playerTileX, playerTileZ);
				if (ProgramState.typing == false && ProgramState.keyLock == false)
				{
					if (this.input.enterKey == true || this.input.spaceKey == true)
					{
						this.BeamDown(entity, playerTileX, playerTileZ);
					}
				}
			}
		}

		private void ProcessPerspectiveControls()
		{
			if (this.input.bKey == true)
			{
				GameUtil.Transition(GameState.location, 4);
			}
			else if (this.input.eKey == true)
			{
				GameUtil.Transition(GameState.location, 1);
			}
			else if (this.input.vKey == true || this.input.cKey == true)
			{
				if (GameState.destructionSystemOn == false)
				{
					GameUtil.Transition(GameState.location, 0);
				}
			}
		}

		/// <summary>
		/// cargoChoice moves on a grid five wide. Up and down wrap between the top row (0 to 4) and
		/// the bottom row (25 to 29), and left and right wrap within a row, so a value in 0 to 29
		/// stays in that range. Examples: up from 2 gives 27, down from 27 gives 2, left from 10
		/// gives 14, and right from 14 gives 10.
		/// </summary>
		private void ProcessGeneralControls()
		{
			if (this.input.rKey == true)
			{
				GameUtil.ToggleTransmissions();
			}
			else if (this.input.upKey == true || this.input.wKey == true)
			{
				this.beeper.BeepAcknowledge();
				if (GameState.cargoChoice < 5)
				{
					GameState.cargoChoice += 25;
				}
				else
				{
					GameState.cargoChoice -= 5;
				}
			}
			else if (this.input.downKey == true || this.input.sKey == true)
			{
				this.beeper.BeepAcknowledge();
				if (GameState.cargoChoice >= 25)
				{
					GameState.cargoChoice -= 25;
				}
				else
				{
					GameState.cargoChoice += 5;
				}
			}
			else if (this.input.leftKey == true || this.input.aKey == true)
			{
				this.beeper.BeepAcknowledge();
				if (GameState.cargoChoice % 5 == 0)
				{
					GameState.cargoChoice += 4;
				}
				else
				{
					GameState.cargoChoice--;
				}
			}
			else if (this.input.rightKey == true || this.input.dKey == true)
			{
				this.beeper.BeepAcknowledge();
				if (GameState.cargoChoice % 5 == 4)
				{
					GameState.cargoChoice -= 4;
				}
				else
				{
					GameState.cargoChoice++;
				}
			}
		}

		/// <summary>
		/// Blocked with a warning while damages holds 4, and silently when inSystem and inEntity
		/// are both 0. The chosen slot needs a nonzero item id and a positive amount.
		/// </summary>
		private void BeamDown(Entity entity, int x, int z)
		{
			if (AttributeUtil.Contains(GameState.damages, 4))
			{
				ProgramUtil.SetWarning(ProgramState.text.GetText("damagedTelepopper"));
			}
			else if (!(GameState.inSystem == 0 && GameState.inEntity == 0))
			{
				if (GameState.inventory[GameState.cargoChoice, 0] != 0 && GameState.inventory[GameState.cargoChoice, 1] > 0)
				{
					// Item 97 on air tile 103 becomes tile 121 and raises a rating by 25. The
					// headline is set only if all three ratings were 0 before that change.
					if (GameState.inventory[GameState.cargoChoice, 0] == 97 && entity.GetAirRaw(x, z) == 103)
					{
						if (entity.ratingScience == 0 && entity.ratingTourism == 0 && entity.ratingProduction == 0)
						{
							GameState.headline = ProgramState.text.GetText("eventColony") + entity.name;
						}
						GameUtil.ModifyEntityRating(entity, 1, 25);
						entity.SetAirRaw(x, z, Constant.TILE_DWELLING);
						InventoryUtil.Take(GameState.inventory, (byte)GameState.inventory[GameState.cargoChoice, 0]);
					}
					else if (entity.GetAirRaw(x, z) == Constant.TILE_PICKER || entity.GetAirRaw(x, z) == 87)
					{
						// Over air tile TILE_PICKER or 87, the item goes into the ground layer and
						// the air tile stays as it is. Elsewhere the item replaces a passable air
						// tile.
						entity.SetGroundRaw(x, z, (byte)GameState.inventory[GameState.cargoChoice, 0]);
						InventoryUtil.Take(GameState.inventory, (byte)GameState.inventory[GameState.cargoChoice, 0]);
					}
					else if (TileUtil.TileIsPassable(entity.GetAirRaw(x, z)))
					{
						entity.SetAirRaw(x, z, (byte)GameState.inventory[GameState.cargoChoice, 0]);
						InventoryUtil.Take(GameState.inventory, (byte)GameState.inventory[GameState.cargoChoice, 0]);
					}
					else
					{
						ProgramUtil.SetWarning(ProgramState.text.GetText("noBeamSite"));
					}
				}
				else
				{
					ProgramUtil.SetWarning(ProgramState.text.GetText("nothingToBeam"));
				}
			}
		}

		/// <summary>
		/// Z is bounded by GetEditableDepth. A point outside the bounds stores 0 for both transient
		/// tiles.
		/// </summary>
		private void UpdateGroundAndAir(Entity entity, int playerTileX, int playerTileZ)
		{
			if (playerTileX >= 0 && playerTileX < entity.GetWidth() && playerTileZ >= 0 && playerTileZ < entity.GetEditableDepth())
			{
				GameState.transientGroundTile = entity.GetGroundRaw( playerTileX, playerTileZ );
				GameState.transientAirTile = entity.GetAirRaw(playerTileX, playerTileZ);
			}
			else
			{
				GameState.transientGroundTile = 0;
				GameState.transientAirTile = 0;
			}
		}
	}
}
