/*
 * Runs one frame of game logic. Process handles general keys, story and events, then the processor
 * for the current location and the one for the current perspective, then transmissions and the
 * captain's log, and last the timers. One timer steps the cosmos and periodically walks the active
 * tile list, where each building tile picks an input near itself and floods along connected ground
 * of one type to find a free cell for its output. PickResource, TileIsNearby, FindLocationToPlace
 * and FindFloodable return their results through instance fields rather than return values, so
 * each tile case must call them and read the fields straight away. The flood map in GameState is
 * shared by consecutive tiles on the same body.
 */
using System;

namespace Game
{
	class GameProcessor
	{
		/// <summary>
		/// Set by PickResource: -1 when nothing was picked, otherwise the tile value to place as
		/// output. It is a short so that -1 can sit beside byte values 0–255.
		/// </summary>
		short pickedResource = 0;
		/// <summary>
		/// Set by PickResource: -1, or a value for the source cell. The refinery and factory set
		/// 255 only to mark success, and their callers write the empty value instead.
		/// </summary>
		short pickedTileResult = 0;
		/// <summary>
		/// Output cell found by FindFloodable. ProcessTile resets both to -1, so -1 after a search
		/// means no cell was found.
		/// </summary>
		int lastFilledX = 0;
		int lastFilledZ = 0;
		/// <summary>
		/// Source cell written by PickResource. It only holds for the current tile when
		/// PickResource set a result, because branches that find nothing leave the earlier values
		/// in place.
		/// </summary>
		int pickedFromX = 0;
		int pickedFromZ = 0;
		/// <summary>
		/// Second input cell, written only by TileIsNearby. The refinery resets it to -1 before
		/// each pick.
		/// </summary>
		int pickedFromX2 = 0;
		int pickedFromZ2 = 0;
		/// <summary>
		/// Millisecond timestamps of the last run of each timer in ProcessTimers.
		/// </summary>
		long lastAutosaveUpdate = 0;
		long lastTransitionUpdate = 0;
		long lastCosmosUpdate = 0;
		Random random = new Random();
		Beeper beeper;
		Input input;
		OverviewProcessor overviewProcessor;
		BridgeProcessor bridgeProcessor;
		CargoBayProcessor cargoBayProcessor;
		EngineeringProcessor engineeringProcessor;
		StationProcessor stationProcessor;
		ReadyroomProcessor readyroomProcessor;
		CosmosProcessor cosmosProcessor;
		SystemProcessor systemProcessor;
		BodyProcessor bodyProcessor;
		TransmissionsProcessor transmissionsProcessor;
		CaptainsLogProcessor captainsLogProcessor;
		StoryProcessor storyProcessor;
		EventsProcessor eventsProcessor;
		/// <summary>
		/// Builds one processor per screen and location. The cargo bay, engineering and ready room
		/// processors all receive the same bridge processor instance.
		/// </summary>
		public GameProcessor(Input input, Beeper beeper)
		{
			this.input = input;
			this.beeper = beeper;
			overviewProcessor = new OverviewProcessor(input, beeper);
			bridgeProcessor = new BridgeProcessor(input, beeper);
			cargoBayProcessor = new CargoBayProcessor(input, beeper, bridgeProcessor);
			engineeringProcessor = new EngineeringProcessor(input, beeper, bridgeProcessor);
			stationProcessor = new StationProcessor(input, beeper);
			readyroomProcessor = new ReadyroomProcessor(input, beeper, bridgeProcessor);
			cosmosProcessor = new CosmosProcessor(input, beeper);
			systemProcessor = new SystemProcessor(input, beeper);
			bodyProcessor = new BodyProcessor(input, beeper);
			transmissionsProcessor = new TransmissionsProcessor(input);
			captainsLogProcessor = new CaptainsLogProcessor(input);
			storyProcessor = new StoryProcessor();
			eventsProcessor = new EventsProcessor();
		}

		/// <summary>
		/// Runs once per frame in a fixed order: input, story and events, then location and
		/// perspective, then the overlays, with the timers last.
		/// </summary>
		public void Process()
		{
			ProcessGeneral();
			ProcessLocation();
			ProcessPerspective();
			transmissionsProcessor.Process();
			captainsLogProcessor.Process();
			ProcessTimers();
		}

		void ProcessLocation()
		{
			// Location 1 runs the system processor and 2 runs the body processor. Any other value,
			// including 0, runs the cosmos processor.
			switch(GameState.location)
			{
				case 1: systemProcessor.Process(); break;
				case 2: bodyProcessor.Process(); break;
				default: cosmosProcessor.Process(); break;
			}
		}

		void ProcessPerspective()
		{
			// Perspective values not listed, such as 0 or 3, fall through to the overview.
			switch(GameState.perspective)
			{
				case 4: bridgeProcessor.Process(); break;
				case 2: cargoBayProcessor.Process(); break;
				case 1: engineeringProcessor.Process(); break;
				case 5: stationProcessor.Process(); break;
				case 6: readyroomProcessor.Process(); break;
				default: overviewProcessor.Process(); break;
			}
		}

		void ProcessGeneral()
		{
			// keyLock blocks only leaving the game and the log toggle. Story, events and function
			// keys still run.
			if(!ProgramState.keyLock)
			{
				// While typing, escape and q do not leave the game, so q can be typed into the
				// log.
				if(!ProgramState.typing && (input.escapeKey || input.qKey))
				{
					Save(Constant.PROGRAM_MODE_MENU);
				}
				// Closing the log writes the typed text back to the current log line. Opening it
				// closes transmissions and loads that line into the typing buffer.
				if(input.gravKey)
				{
					if(GameState.captainsLogOpen)
					{
						GameState.captainsLog[GameState.captainsLogLine] = ProgramState.typedString;
					}
					else
					{
						GameState.transmissionsOpen = false;
						ProgramState.typedString = GameState.captainsLog[GameState.captainsLogLine];
					}
					GameState.captainsLogOpen = !GameState.captainsLogOpen;
					// Typing follows the open state of the log, so the keys handled above stay
					// free while the log is shut.
					ProgramState.typing = GameState.captainsLogOpen;
				}
			}

			storyProcessor.Process();
			eventsProcessor.Process();
			ProcessFunctionKeys();
		}

		void ProcessFunctionKeys()
		{
			if(input.f1Key)
			{
				ProgramState.showDebug = !ProgramState.showDebug;
			}
			if(input.f3Key)
			{
				ProgramState.showUi = !ProgramState.showUi;
			}
			if(input.f4Key)
			{
				// Cycles the detail level through 0, 1, 2 and back to 0.
				GameState.detail3dLevel++;
				if(GameState.detail3dLevel > 2)
				{
					GameState.detail3dLevel = 0;
				}
			}
			if(input.f5Key)
			{
				// F5 saves and returns to game mode, whereas escape and q save and go to the menu.
				Save(Constant.PROGRAM_MODE_GAME);
			}
		}

		/// <summary>
		/// Switches to loading mode, sets a saving countdown (15 on Windows, 40 otherwise), clears
		/// the message and starts a new save thread. transitionToMode records the mode to enter
		/// afterwards.
		/// </summary>
		void Save(byte transitionToMode)
		{
			ProgramState.mode = Constant.PROGRAM_MODE_LOADING;
			ProgramState.savingTick = (short)(ProgramUtil.isWindows ? 15 : 40);
			ProgramUtil.SetMessage(null);
			WriteUtil.saveThread = WriteUtil.GetNewSaveThread();
			WriteUtil.saveThread.Start();
			ProgramState.transitionToMode = transitionToMode;
		}

		void ProcessTimers()
		{
			// One timestamp is read for all timers in the frame.
			long currentTime = ProgramUtil.GetMillis();
			ProcessMessaging();
			ProcessAutosave(currentTime);
			ProcessTransmissions();
			ProcessTransitions(currentTime);
			ProcessCosmos(currentTime);
		}

		void ProcessCosmos(long currentTime)
		{
			// Runs at most once per 50 ms. The heavy work happens only when cosmosTick is 0, which
			// then becomes 20 and is decremented to 19. The next 19 updates bring it back to 0, so
			// tiles and the cosmos are processed on every 20th update, about once a second.
			if(currentTime >= lastCosmosUpdate + 50)
			{
				if(GameState.cosmosTick == 0)
				{
					ProcessActiveTiles();
					GameUtil.ProcessCosmosNew();
					GameState.cosmosTick = 20;
				}
				GameState.cosmosTick--;
				lastCosmosUpdate = currentTime;
			}
		}

		/// <summary>
		/// Walks activeTiles up to lastActiveTile and skips entries whose SystemIndex is -1. An
		/// entry is cleared when its body slot is null or its air tile is no longer active. The
		/// flood map is reset only when the body differs from the previous entry's, so a later tile
		/// on the same body cannot visit cells an earlier tile's flood already marked in this pass.
		/// floodFillResets counts the resets in the pass.
		/// </summary>
		void ProcessActiveTiles()
		{
			int lastSystemIndex = -1;
			int lastEntityIndex = -1;
			GameState.floodFillResets = 0;
			for(int tileIndex = 0; tileIndex < GameState.lastActiveTile; tileIndex++)
			{
				// Only the excavator sets a cancel target; any other tile's flood must not stop on
				// the previous tile's pick, or its inputs are used up and its output is lost.
				cancelFlood = false;
				cancelFloodOnX = cancelFloodOnZ = -1;
				ActiveTile activeTile = GameState.activeTiles[tileIndex];
				if(activeTile.SystemIndex != -1)
				{
					System system = GameState.systems[activeTile.SystemIndex];
					Entity entity = system.entities[activeTile.EntityIndex];
					// The tiles of a destroyed body (a null slot) are dropped.
					if(entity == null)
					{
						TileUtil.ClearActiveTile(tileIndex);
						continue;
					}
					if(activeTile.SystemIndex != lastSystemIndex || activeTile.EntityIndex != lastEntityIndex)
					{
						ResetFloodFill();
					}
					byte groundTile = entity.GetGroundRaw(activeTile.X, activeTile.Z);
					byte airTile = entity.GetAirRaw(activeTile.X, activeTile.Z);
					if(TileUtil.AirTileTypeIsActive(airTile))
					{
						// The empty value is 15 on entity type 3 and 0 otherwise. The system
						// counts as lit unless its type is 1, 3 or 7.
						ProcessTile(entity, groundTile, airTile, activeTile.X, activeTile.Z, entity.type == 3 ? (byte)15 : (byte)0, system.type != 1 && system.type != 7 && system.type != 3);
					}
					else
					{
						TileUtil.ClearActiveTile(tileIndex);
					}
					lastSystemIndex = activeTile.SystemIndex;
					lastEntityIndex = activeTile.EntityIndex;
				}
			}
			// activeTileTick cycles 0–9 once per pass. The `% 3 == 0` checks in ProcessTile
			// therefore pass on ticks 0, 3, 6 and 9, which is 4 passes in 10.
			GameState.activeTileTick++;
			if(GameState.activeTileTick > 9)
			{
				GameState.activeTileTick = 0;
			}
		}

		/// <summary>
		/// Clears a fixed 256×128 area of the shared map and counts the reset.
		/// </summary>
		void ResetFloodFill()
		{
			for(int x = 0; x < 256; x++)
			{
				for(int z = 0; z < 128; z++)
				{
					GameState.floodFillMap[x, z] = false;
				}
			}
			GameState.floodFillResets++;
		}

		/// <summary>
		/// Dispatches on the air tile. An IndexOutOfRangeException from raw access or from the
		/// flood map abandons the rest of this tile and shows a warning naming the tile.
		/// </summary>
		void ProcessTile(Entity entity, byte groundTile, byte airTile, int x, int z, byte empty, bool systemLit)
		{
			// Reset so that every case can test -1 to mean "no place found".
			lastFilledX = -1;
			lastFilledZ = -1;
			try
			{
				switch(airTile)
				{
					case Constant.TILE_DWELLING:
						// A dwelling with air value 17 on any of its four sides (each side
						// bounds-checked) becomes 103, and rating 1 of the body drops by 25.
						if((x > 0 && entity.GetAirRaw(x - 1, z) == 17) || (x < entity.GetWidth() - 1 && entity.GetAirRaw(x + 1, z) == 17) || (z > 0 && entity.GetAirRaw(x, z - 1) == 17) || (z < entity.GetEditableDepth() - 1 && entity.GetAirRaw(x, z + 1) == 17))
						{
							entity.SetAirRaw(x, z, 103);
							GameUtil.ModifyEntityRating(entity, 1, -25);
							GameState.headline = ProgramState.text.GetText("eventPollution") + entity.name;
						}
						else
						{
							bool process = false;
							// Otherwise the dwelling works when it is next to ground 100 or 101 or
							// to a garden or biosphere, and on other passes only when the tick is
							// divisible by 3.
							if(TileUtil.TileIsAdjacentToGround(entity, x, z, 101) || TileUtil.TileIsAdjacentToGround(entity, x, z, 100) || TileUtil.TileIsAdjacentToAir(entity, x, z, Constant.TILE_GARDEN) || TileUtil.TileIsAdjacentToAir(entity, x, z, Constant.TILE_BIOSPHERE) || GameState.activeTileTick % 3 == 0)
							{
								process = true;
							}
							if(process)
							{
								// On success the dwelling drops air value 97 onto a free cell of
								// the connected path network.
								FindLocationToPlace(entity, x, z, Constant.TILE_PATH);
								if(lastFilledX > -1 && lastFilledZ > -1)
								{
									entity.SetAirRaw(lastFilledX, lastFilledZ, 97);
								}
							}
						}
					break;
					case Constant.TILE_SUNLIGHT_ABSORBER: //producer (plant)
						bool doGrowth = true;
						// Next to ground 101 or air 17, the tile grows only on every third pass,
						// and it always needs a lit system.
						if(TileUtil.TileIsAdjacentToGround(entity, x, z, 101) || TileUtil.TileIsAdjacentToAir(entity, x, z, 17)) //died
						{
							if(GameState.activeTileTick % 3 != 0) //check next time
							{
								doGrowth = false;
							}
						}
						if(systemLit && doGrowth) //producer
						{
							FindLocationToPlace(entity, x, z, Constant.TILE_CONDUIT);
							if(lastFilledX > -1 && lastFilledZ > -1)
							{
								entity.SetAirRaw(lastFilledX, lastFilledZ, Constant.ITEM_ORGANICS);
							}
						}
					break;
					case Constant.TILE_EXPLOSION_CHAMBER: //producer (mine)
						// The source cell is emptied before the conduit search, so the input is
						// gone even if no conduit cell is free.
						PickResource(entity, groundTile, airTile, x, z);
						if(pickedResource > -1 && !TileUtil.TileIsPassable((byte)pickedResource))
						{
							entity.SetAirRaw(pickedFromX, pickedFromZ, empty);
							FindLocationToPlace(entity, x, z, Constant.TILE_CONDUIT);
							if(lastFilledX > -1 && lastFilledZ > -1)
							{
								entity.SetAirRaw(lastFilledX, lastFilledZ, Constant.ITEM_ORGANICS);
							}
						}
					break;
					case Constant.TILE_MINE: case Constant.TILE_EXTRACTOR: //miner (deep miner, scoop miner)
						PickResource(entity, groundTile, airTile, x, z);
						// `&&` short-circuits: organics are asked for only after 97 succeeds, and
						// both are asked for before a park cell is looked for.
						if(pickedResource > -1 && !TileUtil.TileIsPassable((byte)pickedResource) && TileUtil.UseResource(entity, x, z, 97, empty) && TileUtil.UseResource(entity, x, z, Constant.ITEM_ORGANICS, empty))
						{
							// Set once the inputs are accepted, whether or not a cell is found.
							GameState.suppliedMineFlag = true;
							FindLocationToPlace(entity, x, z, Constant.TILE_PARK);
							if(lastFilledX > -1 && lastFilledZ > -1)
							{
								GameUtil.ModifyEntityRating(entity, 2, 1);
								entity.SetAirRaw(lastFilledX, lastFilledZ, (byte)pickedResource);
								// A mine leaves pickedTileResult at -1. An extractor that caught a
								// jobling sets the source to the empty value.
								if(pickedTileResult > -1)
								{
									entity.SetAirRaw(pickedFromX, pickedFromZ, (byte)pickedTileResult);
								}
							}
						}
					break;
					case Constant.TILE_REFINERY: //miner (refinery)
						// Reset here so that pickedFromX2 is valid only if TileIsNearby found a
						// second input during this pick.
						pickedFromX2 = pickedFromZ2 = -1;
						PickResource(entity, groundTile, airTile, x, z);
						if(pickedResource > -1 && !TileUtil.TileIsPassable((byte)pickedResource) && TileUtil.UseResource(entity, x, z, 97, empty) && TileUtil.UseResource(entity, x, z, Constant.ITEM_ORGANICS, empty))
						{
							GameState.suppliedRefineryFlag = true;
							FindLocationToPlace(entity, x, z, Constant.TILE_PARK);
							if(lastFilledX > -1 && lastFilledZ > -1)
							{
								GameUtil.ModifyEntityRating(entity, 2, 2);
								entity.SetAirRaw(lastFilledX, lastFilledZ, (byte)pickedResource);
								if(pickedTileResult > -1)
								{
									// Both the source and any second input cell are emptied; the
									// 255 only marks success.
									entity.SetAirRaw(pickedFromX, pickedFromZ, empty);
									if(pickedFromX2 > -1 && pickedFromZ2 > -1)
									{
										entity.SetAirRaw(pickedFromX2, pickedFromZ2, empty);
									}
								}
								// Each successful refine also calls GeneratePollution on a random
								// cell nearby.
								GeneratePollution(entity, x, z);
							}
						}
					break;
					case Constant.TILE_FACTORY: //miner (bioengineering miner)
						PickResource(entity, groundTile, airTile, x, z);
						// As with the other miners, a miss gives 0, which counts as passable and
						// skips the work, so no inputs are used.
						if(pickedResource > -1 && !TileUtil.TileIsPassable((byte)pickedResource) && TileUtil.UseResource(entity, x, z, 97, empty) && TileUtil.UseResource(entity, x, z, Constant.ITEM_ORGANICS, empty))
						{
							FindLocationToPlace(entity, x, z, Constant.TILE_PARK);
							if(lastFilledX > -1 && lastFilledZ > -1)
							{
								GameUtil.ModifyEntityRating(entity, 2, 2);
								entity.SetAirRaw(lastFilledX, lastFilledZ, (byte)pickedResource);
								if(pickedTileResult > -1)
								{
									entity.SetAirRaw(pickedFromX, pickedFromZ, empty);
								}
							}
						}
						break;
					// Has a 1-in-100 chance per pass. Direction 0 (the default) is z-1, 1 is x-1,
					// 2 is z+1 and 3 is x+1. This case uses GetAir/SetAir rather than the Raw
					// versions used elsewhere.
					case 205: //jobant
						if(random.Next(100) == 0)
						{
							int addX = 0;
							int addZ = -1;
							switch(random.Next(4))
							{
								case 1: addX = -1; addZ = 0; break;
								case 2: addX = 0; addZ = 1; break;
								case 3: addX = 1; addZ = 0; break;
							}
							if(TileUtil.TileIsPassable(entity.GetAir(x + addX, z + addZ)))
							{
								entity.SetAir(x + addX, z + addZ, 204);
							}
						}
					break;
					case 204: //jobling
						bool burnedDown = false;
						// On ground 100, 101, 192 or 196, the ground becomes 98 on body type 2, 99
						// on type 3, and the empty value otherwise. Ground 205 removes the
						// jobling.
						switch(groundTile)
						{
							case 100: case 101: case 192: case 196:
								switch(entity.type)
								{
									case 2:
										entity.SetGroundRaw(x, z, 98);
										break;
									case 3:
										entity.SetGroundRaw(x, z, 99);
										break;
									default:
										entity.SetGroundRaw(x, z, empty);
										break;
								}
							break;
							case 205: burnedDown = true; break;
						}
						if(burnedDown)
						{
							entity.SetAirRaw(x, z, empty);
						}
						else
						{
							// Picks one of four steps and moves only if the target is in bounds,
							// has non-zero ground and passable air. The move clears the current
							// cell and writes airTile to the target.
							switch(random.Next(4))
							{
								case 0:
									if(z > 0 && entity.GetGroundRaw(x, z - 1) != 0 && TileUtil.TileIsPassable(entity.GetAirRaw(x, z - 1)))
									{
										entity.SetAirRaw(x, z, empty);
										entity.SetAirRaw(x, z - 1, airTile);
									}
								break;
								case 2:
									if(z < entity.GetEditableDepth() - 1 && entity.GetGroundRaw(x, z + 1) != 0 && TileUtil.TileIsPassable(entity.GetAirRaw(x, z + 1)))
									{
										entity.SetAirRaw(x, z, empty);
										entity.SetAirRaw(x, z + 1, airTile);
									}
								break;
								case 1:
									if(x < entity.GetWidth() - 1 && entity.GetGroundRaw(x + 1, z) != 0 && TileUtil.TileIsPassable(entity.GetAirRaw(x + 1, z)))
									{
										entity.SetAirRaw(x, z, empty);
										entity.SetAirRaw(x + 1, z, airTile);
									}
								break;
								case 3:
									if(x > 0 && entity.GetGroundRaw(x - 1, z) != 0 && TileUtil.TileIsPassable(entity.GetAirRaw(x - 1, z)))
									{
										entity.SetAirRaw(x, z, empty);
										entity.SetAirRaw(x - 1, z, airTile);
									}
								break;
							}
						}
						break;
					case Constant.TILE_INCINERATOR: //scattered
						PickResource(entity, groundTile, airTile, x, z);
						// Only pickedTileResult matters here. An empty neighbour (air 0) gives 0,
						// which is greater than -1, so organics are used and the cell is set to
						// the empty value again.
						if(pickedTileResult > -1 && TileUtil.UseResource(entity, x, z, Constant.ITEM_ORGANICS, empty))
						{
							entity.SetAirRaw(pickedFromX, pickedFromZ, empty);
						}
					break;
					case Constant.TILE_LAB: //guest house
						PickResource(entity, groundTile, airTile, x, z);
						// Needs air value 40 within one cell plus organics. It consumes the 40 and
						// raises rating 0 by 5.
						if(pickedTileResult > -1 && TileUtil.UseResource(entity, x, z, Constant.ITEM_ORGANICS, empty))
						{
							GameUtil.ModifyEntityRating(entity, 0, 5);
							entity.SetAirRaw(pickedFromX, pickedFromZ, empty);
						}
						break;
					case 213: //pit
						PickResource(entity, groundTile, airTile, x, z);
						if(pickedResource > -1)
						{
							// The park search starts two cells towards lower z rather than beside
							// the pit.
							FindLocationToPlace(entity, x, z - 2, Constant.TILE_PARK);
							if(lastFilledX > -1 && lastFilledZ > -1)
							{
								entity.SetAirRaw(lastFilledX, lastFilledZ, (byte)pickedResource);
							}
						}
						break;
					case Constant.TILE_PICKER: //excavator
						PickResource(entity, groundTile, airTile, x, z);
						// Organics are used before the search, and cancelFloodOn is then set to
						// the source. If the flood reaches the source cell, cancelFlood is set and
						// nothing moves. Otherwise the resource moves from the source to the found
						// cell.
						if(pickedResource > -1 && TileUtil.UseResource(entity, x, z, Constant.ITEM_ORGANICS, empty))
						{
							cancelFloodOnX = pickedFromX;
							cancelFloodOnZ = pickedFromZ;
							FindLocationToPlace(entity, x, z, Constant.TILE_PARK);
							if(!cancelFlood && lastFilledX > -1 && lastFilledZ > -1)
							{
								entity.SetAirRaw(lastFilledX, lastFilledZ, (byte)pickedResource);
								entity.SetAirRaw(pickedFromX, pickedFromZ, empty);
							}
						}
					break;
				}
			}
			catch(IndexOutOfRangeException)
			{
				ProgramUtil.SetWarning("Something's going wrong processing " + ProgramState.text.GetTileName(airTile));
			}
		}

		void GeneratePollution(Entity entity, int x, int z)
		{
			// Next's upper bound is exclusive, so each offset is -2 to +2. Value 15 turns into 17
			// with rating 1 lowered by 2, and 17 turns back into 15.
			int randomX = x + random.Next(-2, 3);
			int randomZ = z + random.Next(-2, 3);
			if(entity.GetAir(randomX, randomZ) == 15)
			{
				entity.SetAir(randomX, randomZ, 17);
				GameUtil.ModifyEntityRating(entity, 1, -2);
			}
			else if(entity.GetAir(randomX, randomZ) == 17)
			{
				entity.SetAir(randomX, randomZ, 15);
				if(entity.ratingTourism > 0) //tourism doesn't get better with better ecology
				{
					GameUtil.ModifyEntityRating(entity, 1, 2);
				}
			}
		}

		/// <summary>
		/// First tries the neighbours in the order z-1, x+1, z+1, x-1 whose ground matches and
		/// whose air is passable. It then tries the same order with blocked air, which makes
		/// FindFloodable look past resources. Only the first match starts a flood; with no match,
		/// lastFilled stays at -1.
		/// </summary>
		void FindLocationToPlace(Entity entity, int x, int z, byte floodableType)
		{
			if(entity.GetGround(x, z - 1) == floodableType && TileUtil.TileIsPassable(entity.GetAir(x, z - 1)))
			{
				FindFloodable(entity, x, z - 1, false, floodableType);
			}
			else if(entity.GetGround(x + 1, z) == floodableType && TileUtil.TileIsPassable(entity.GetAir(x + 1, z)))
			{
				FindFloodable(entity, x + 1, z, false, floodableType);
			}
			else if(entity.GetGround(x, z + 1) == floodableType && TileUtil.TileIsPassable(entity.GetAir(x, z + 1)))
			{
				FindFloodable(entity, x, z + 1, false, floodableType);
			}
			else if(entity.GetGround(x - 1, z) == floodableType && TileUtil.TileIsPassable(entity.GetAir(x - 1, z)))
			{
				FindFloodable(entity, x - 1, z, false, floodableType);
			}
			else if(entity.GetGround(x, z - 1) == floodableType && !TileUtil.TileIsPassable(entity.GetAir(x, z - 1)))
			{
				FindFloodable(entity, x, z - 1, true, floodableType);
			}
			else if(entity.GetGround(x + 1, z) == floodableType && !TileUtil.TileIsPassable(entity.GetAir(x + 1, z)))
			{
				FindFloodable(entity, x + 1, z, true, floodableType);
			}
			else if(entity.GetGround(x, z + 1) == floodableType && !TileUtil.TileIsPassable(entity.GetAir(x, z + 1)))
			{
				FindFloodable(entity, x, z + 1, true, floodableType);
			}
			else if(entity.GetGround(x - 1, z) == floodableType && !TileUtil.TileIsPassable(entity.GetAir(x - 1, z)))
			{
				FindFloodable(entity, x - 1, z, true, floodableType);
			}
		}

		void PickResource(Entity entity, byte groundTile, byte airTile, int x, int z)
		{
			// Both outputs start at -1. Branches that find nothing leave them there, and
			// pickedFrom keeps its earlier value.
			pickedResource = -1;
			pickedTileResult = -1;
			switch(airTile)
			{
				case Constant.TILE_EXPLOSION_CHAMBER: //producer (mine)
					// Checks x-1, x+1, z-1 and z+1 in that order for value 1 in either the ground
					// or the air layer.
					if(entity.GetGround(x - 1, z) == 1 || entity.GetAir(x - 1, z) == 1)
					{
						pickedFromX = x - 1;
						pickedFromZ = z;
						pickedResource = 1;
					}
					else if(entity.GetGround(x + 1, z) == 1 || entity.GetAir(x + 1, z) == 1)
					{
						pickedFromX = x + 1;
						pickedFromZ = z;
						pickedResource = 1;
					}
					else if(entity.GetGround(x, z - 1) == 1 || entity.GetAir(x, z - 1) == 1)
					{
						pickedFromX = x;
						pickedFromZ = z - 1;
						pickedResource = 1;
					}
					else if(entity.GetGround(x, z + 1) == 1 || entity.GetAir(x, z + 1) == 1)
					{
						pickedFromX = x;
						pickedFromZ = z + 1;
						pickedResource = 1;
					}
				break;
				case Constant.TILE_MINE: //miner (deep miner)
					// Has a 1-in-20 chance on minable ground. Of those hits, 1 in 100 gives hard
					// plating, about 1 in 2000 passes overall, and the rest give the ground value.
					if(TileUtil.TileIsMinable(groundTile) && random.Next(20) == 0)
					{
						if(random.Next(100) == 0)
						{
							pickedResource = Constant.ITEM_HARD_PLATING;
						}
						else
						{
							pickedResource = groundTile;
						}
					}
				break;
				case Constant.TILE_EXTRACTOR: //miner (scoop miner)
					// Extractable ground gives its own value, or juice with a 1-in-100 chance.
					// Otherwise the extractor samples a random cell within ±2 and takes any
					// jobling there.
					if(TileUtil.TileIsExtractable(groundTile))
					{
						if(random.Next(100) == 0)
						{
							pickedResource = Constant.ITEM_JUICE;
						}
						else
						{
							pickedResource = groundTile;
						}
					}
					else
					{
						pickedFromX = x + random.Next(5) - 2;
						pickedFromZ = z + random.Next(5) - 2;
						if(entity.GetAir(pickedFromX, pickedFromZ) == 204) //jobling; autonomous scoop miners should remove jobs, but...
						{
							pickedTileResult = entity.type == 3 ? (byte)15 : (byte)0;
							pickedResource = Constant.ITEM_LIFE_FORMS;
						}
					}
				break;
				case Constant.TILE_REFINERY: //miner (refinery)
					// Samples one random cell in the 5×5 area. Values 6 and 7 give their alternate
					// outputs when value 2 or 12 lies within ±2 of the refinery, and that cell is
					// then recorded as the second input.
					pickedFromX = x + random.Next(5) - 2;
					pickedFromZ = z + random.Next(5) - 2;
					switch(entity.GetAir(pickedFromX, pickedFromZ))
					{
						case 2: pickedTileResult = 255; pickedResource = 33; break;
						case 3: pickedTileResult = 255; pickedResource = 34; break;
						case 4: pickedTileResult = 255; pickedResource = 35; break;
						case 5: pickedTileResult = 255; pickedResource = 36; break;
						case 6:
							pickedTileResult = 255;
							if(TileIsNearby(entity, x, z, 2))
							{
								pickedResource = 65;
							}
							else
							{
								pickedResource = 37;
							}
							break;
						case 7:
							pickedTileResult = 255;
							if(TileIsNearby(entity, x, z, 12))
							{
								pickedResource = 64;
							}
							else
							{
								pickedResource = 38;
							}
							break;
						case 8: pickedTileResult = 255; pickedResource = 39; break;
						case 9: pickedTileResult = 255; pickedResource = 40; break;
						case 10: pickedTileResult = 255; pickedResource = 41; break;
						case 12: pickedTileResult = 255; pickedResource = 43; break;
						case 13: pickedTileResult = 255; pickedResource = 44; break;
						case 14: pickedTileResult = 255; pickedResource = 45; break;
						default: pickedResource = 0; break;
					}
				break;
				case Constant.TILE_FACTORY: //miner (bioengineering miner)
					// Converts refinery outputs into further products. Both 34 and 65 map to 130.
					pickedFromX = x + random.Next(5) - 2;
					pickedFromZ = z + random.Next(5) - 2;
					switch(entity.GetAir(pickedFromX, pickedFromZ))
					{
						case 33: pickedTileResult = 255; pickedResource = 129; break;
						case 34: pickedTileResult = 255; pickedResource = 130; break;
						case 35: pickedTileResult = 255; pickedResource = 131; break;
						case 36: pickedTileResult = 255; pickedResource = 132; break;
						case 37: pickedTileResult = 255; pickedResource = 133; break;
						case 38: pickedTileResult = 255; pickedResource = 134; break;
						case 39: pickedTileResult = 255; pickedResource = 135; break;
						case 40: pickedTileResult = 255; pickedResource = 136; break;
						case 41: pickedTileResult = 255; pickedResource = 137; break;
						case 43: pickedTileResult = 255; pickedResource = 139; break;
						case 44: pickedTileResult = 255; pickedResource = 140; break;
						case 45: pickedTileResult = 255; pickedResource = 141; break;
						case 64: pickedTileResult = 255; pickedResource = 143; break;
						case 65: pickedTileResult = 255; pickedResource = 130; break;
						default: pickedResource = 0; break;
					}
				break;
				case Constant.TILE_INCINERATOR: //scattered
					// Offsets are -1 to +1, so the incinerator's own cell can be sampled.
					pickedFromX = x + random.Next(3) - 1;
					pickedFromZ = z + random.Next(3) - 1;
					byte air = entity.GetAir(pickedFromX, pickedFromZ);
					// Accepts air values below 32 or from 128 to 191.
					if(air < 32 || (air > 127 && air < 192))
					{
						pickedTileResult = air;
					}
				break;
				case Constant.TILE_LAB: //guest house
					pickedFromX = x + random.Next(3) - 1;
					pickedFromZ = z + random.Next(3) - 1;
					air = entity.GetAir(pickedFromX, pickedFromZ);
					if(air == 40)
					{
						pickedTileResult = air;
					}
				break;
				case 213: //pit
					// Yields a canister with a 1-in-20 chance per pass, needing no input.
					if(random.Next(20) == 0)
					{
						pickedResource = Constant.ITEM_PLASNON_CANISTER;
					}
				break;
				case Constant.TILE_PICKER: //excavator
					// Offsets range from -2 to +2 around the tile.
					pickedFromX = x + random.Next(5) - 2;
					pickedFromZ = z + random.Next(5) - 2;
					air = entity.GetAir(pickedFromX, pickedFromZ);
					// Picks only when the sampled air equals the excavator's own ground value and
					// falls in the accepted ranges.
					if(air == groundTile && (air < 32 || (air > 127 && air < 192)))
					{
						pickedResource = air;
					}
				break;
			}
		}

		/// <summary>
		/// Scans the 5×5 area with x outermost, from low to high. It stores the first match in
		/// pickedFromX2/Z2 as a side effect.
		/// </summary>
		bool TileIsNearby(Entity entity, int x, int z, byte tile)
		{
			for(int otherX = x - 2; otherX <= x + 2; otherX++)
			{
				for(int otherZ = z - 2; otherZ <= z + 2; otherZ++)
				{
					if(entity.GetAir(otherX, otherZ) == tile)
					{
						pickedFromX2 = otherX;
						pickedFromZ2 = otherZ;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Reset by ProcessActiveTiles for every tile; only the excavator sets a target cell.
		/// </summary>
		bool cancelFlood = false;
		int cancelFloodOnX = 0;
		int cancelFloodOnZ = 0;

		/// <summary>
		/// Depth-first flood over the four neighbours in the order z+1, z-1, x-1, x+1. It stops at
		/// cells with other ground, at blocked air unless overlooking resources, and at cells
		/// already marked. lastFilled ends at the last qualifying cell visited. For example, a
		/// straight run of path cells at z, z+1 and z+2 ends at z+2. When overlooking resources,
		/// the flood passes through occupied cells but records only passable ones.
		/// </summary>
		void FindFloodable(Entity entity, int x, int z, bool overlookResources, byte floodableType)
		{
			// Once cancelled, every pending call in the recursion returns at once.
			if((x == cancelFloodOnX && z == cancelFloodOnZ) || cancelFlood)
			{
				cancelFlood = true;
				return;
			}
			// Because of the grouping, the cell is rejected when its ground differs, when its air
			// is blocked and resources are not overlooked, or when it is already marked.
			if(entity.GetGround(x, z) != floodableType || (!overlookResources && !TileUtil.TileIsPassable(entity.GetAir(x, z)) || GameState.floodFillMap[x, z]))
			{
				return;
			}
			GameState.floodFillMap[x, z] = true;
			if(overlookResources)
			{
				if(TileUtil.TileIsPassable(entity.GetAirRaw(x, z)))
				{
					lastFilledX = x;
					lastFilledZ = z;
				}
			}
			else
			{
				lastFilledX = x;
				lastFilledZ = z;
			}
			FindFloodable(entity, x, z + 1, overlookResources, floodableType);
			FindFloodable(entity, x, z - 1, overlookResources, floodableType);
			FindFloodable(entity, x - 1, z, overlookResources, floodableType);
			FindFloodable(entity, x + 1, z, overlookResources, floodableType);
		}

		void ProcessMessaging()
		{
			// Processor.ProcessGeneral steps the message timer every 100 ms and clears the message
			// and warning at zero; the quantity counter is cleared with them.
			if(ProgramState.messageTick == 0)
			{
				// These stay reset on every frame while the tick remains at zero.
				ProgramState.lastMessageResource = 0;
				ProgramState.messageQuantity = 1;
			}
		}

		void ProcessAutosave(long currentTime)
		{
			// Autosave runs only with an interval above 10000 ms. Unlike Save, it leaves the mode
			// and transition untouched, so play continues while the thread writes.
			if(ProgramState.autosaveInterval > 10000 && currentTime >= lastAutosaveUpdate + ProgramState.autosaveInterval)
			{
				ProgramState.savingTick = (short)(ProgramUtil.isWindows ? 15 : 40);
				WriteUtil.saveThread = WriteUtil.GetNewSaveThread();
				WriteUtil.saveThread.Start();
				lastAutosaveUpdate = currentTime;
			}
		}

		void ProcessTransmissions()
		{
			Transmission lastTransmission = GameState.GetLastTransmission();
			// The flash follows the global flash only while the newest transmission is unseen.
			if(lastTransmission != null && !lastTransmission.seen)
			{
				GameState.flashTransmission = ProgramState.flash;
			}
			else
			{
				GameState.flashTransmission = false;
			}
		}

		void ProcessTransitions(long currentTime)
		{
			// Takes at most one 10 ms step per frame. Stage 1 widens the door by 1 per step until
			// it reaches midScreenY, then applies the sought location and perspective and moves to
			// stage 2. Stage 2 narrows the door back to 0 and ends the transition. For example,
			// with midScreenY 300 each half takes at least 300 steps, about 3 s, or longer when
			// frames are slower.
			if(currentTime >= lastTransitionUpdate + 10)
			{
				switch(ProgramState.transitionStage)
				{
					case 1:
						ProgramState.transitionDoor++;
						if(ProgramState.transitionDoor >= ProgramState.midScreenY)
						{
							ProgramState.transitionStage = 2;
							GameUtil.SetLocation(GameState.seekingLocation);
							GameState.perspective = GameState.seekingPerspective;
						}
					break;
					case 2:
						ProgramState.transitionDoor--;
						if(ProgramState.transitionDoor <= 0)
						{
							ProgramState.transitionStage = 0;
							ProgramState.transitionDoor = 0;
						}
					break;
				}
				lastTransitionUpdate = currentTime;
			}
		}
	}
}
