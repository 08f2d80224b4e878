/*
 * Runs one frame of play while the player is on a body's surface. It works out the tile under the
 * player, reads that tile's ground and air layers, passes key presses to whichever interface is
 * open, and then advances several timers, each gated by the clock. Process is the only entry point
 * and calls the rest in a fixed order, so the transient tile values written by GrabGroundAndAir
 * are what the interface handlers and the mining timer read later in the same pass. Nearly all
 * state lives in the static GameState and ProgramState; this class keeps only per-timer
 * timestamps, a random source and a harvest counter.
 */
using System;
using UnityEngine;

namespace Game {
    /// <summary>
    /// Each periodic task keeps its own last-run timestamp, so the tasks fire independently of one
    /// another and of the frame rate.
    /// </summary>
    class BodyProcessor {
        /// <summary>
        /// Shared between Collect and the recursive SearchYardForResource: Collect resets it to 0,
        /// each matching tile the fill clears adds 1, and Collect then reads the total for the
        /// message and the inventory grant.
        /// </summary>
        short resourceCount;
        /// <summary>
        /// A single generator for the instance, used for particle directions and lifetimes, hive
        /// placement, portal colours and the orbits of newly added entities.
        /// </summary>
        readonly global::System.Random random;
        Beeper beeper;
        Input input;
        /// <summary>
        /// Millisecond timestamps from ProgramUtil.GetMillis, one per timer. A timer runs when the
        /// current time is at least its stored time plus its interval, and then stores the current
        /// time; each starts at 0.
        /// </summary>
        long lastSystemEntityUpdateTime;
        long lastSystemEntityAngleTime;
        long lastMineUpdate;
        long lastCosmosUpdate;
        long lastParticlesUpdate;
        long lastCloudsUpdate;

        /// <summary>
        /// Keeps the injected input and beeper for the lifetime of the processor; every handler
        /// below reads keys from the same Input instance.
        /// </summary>
        public BodyProcessor(Input input, Beeper beeper) {
            this.input = input;
            this.beeper = beeper;
            random = new global::System.Random();
        }

        /// <summary>
        /// Order matters here. The player tile must be computed and the tiles grabbed before
        /// ProcessInterface reads the transient values. The super-structure scan runs last, after
        /// any building this pass, and only when both check coordinates have been set to 0 or more.
        /// </summary>
        public void Process() {
            long currentTime = ProgramUtil.GetMillis();
            System system = GameUtil.GetCurrentSystem();
            Entity entity = GameUtil.GetCurrentEntity(system);
            // Both flags are cleared before any other step of the pass runs.
            GameState.bodyHasTerraformer = GameState.bodyHasEnergyFunnel = false;
            // The player's tile is the body position plus a per-type offset. For example, type 3
            // with flipSide and bodyPosX -10 gives tile X -10 + 128 + 128 = 246, or 118 without
            // the flip; bodyPosZ 0 gives tile Z 32.
            switch (entity.type) {
                default:
                    GameState.transientPlayerTileX = GameState.bodyPosX + 16;
                    GameState.transientPlayerTileZ = GameState.bodyPosZ + 8;
                    break;
                case 1:
                    GameState.transientPlayerTileX = GameState.bodyPosX + 32;
                    GameState.transientPlayerTileZ = GameState.bodyPosZ + 16;
                    break;
                case 2:
                    GameState.transientPlayerTileX = GameState.bodyPosX + 64 + (GameState.flipSide ? 64 : 0);
                    GameState.transientPlayerTileZ = GameState.bodyPosZ + 16;
                    break;
                case 3:
                    GameState.transientPlayerTileX = GameState.bodyPosX + 128 + (GameState.flipSide ? 128 : 0);
                    GameState.transientPlayerTileZ = GameState.bodyPosZ + 32;
                    break;
                case 4:
                    GameState.transientPlayerTileX = GameState.bodyPosX + 64;
                    GameState.transientPlayerTileZ = GameState.bodyPosZ + 32;
                    break;
            }
            // Fills the transient ground, air and status values that the interface step and later
            // timers depend on.
            GrabGroundAndAir(system, entity, GameState.transientPlayerTileX, GameState.transientPlayerTileZ);
            ProcessInterface(system, entity, GameState.transientPlayerTileX, GameState.transientPlayerTileZ);
            // The timers run every pass, whichever interface is open, but each does its work only
            // once its own interval has elapsed.
            ProcessMovingSystemEntitiesTimer(system, currentTime);
            ProcessUpdatingSystemEntitiesTimer(system, currentTime);
            ProcessMiningTimer(currentTime);
            ProcessCurrentTiles(entity, currentTime);
            ProcessParticlesTimer(currentTime);
            ProcessCloudsTimer(entity, currentTime);
            // found a super-structure to build?
            if (GameState.checkForSuperStructureX > -1 && GameState.checkForSuperStructureZ > -1) {
                CheckAreaForSuperStructure(system, entity, GameState.checkForSuperStructureX, GameState.checkForSuperStructureZ);
            }
        }

        /// <summary>
        /// Copies the ground and air bytes under the player into GameState, together with a status
        /// code from 0 to 9 for the air tile. The status depends on neighbouring tiles and on the
        /// system type.
        /// </summary>
        void GrabGroundAndAir(System system, Entity entity, int playerTileX, int playerTileZ) {
            // Sunlight absorbers (air 110) report a different status depending on whether the system
            // type is one of 1, 7 or 3.
            bool systemLit = system.type != 1 && system.type != 7 && system.type != 3;
            // Types 2 and 3 have two halves. Without the flip the valid X range is 0 up to the
            // editable width; with the flip it runs from the editable width up to the full width.
            // For example, with an editable width of 128 and a width of 256, a flipped player is
            // in range from X 128 to 255.
            int startXPos = 0, sizeXPos = entity.GetEditableWidth();
            if (entity.type == 3 || entity.type == 2) {
                startXPos = GameState.flipSide ? entity.GetEditableWidth() : 0;
                sizeXPos = GameState.flipSide ? entity.GetWidth() : entity.GetEditableWidth();
            }
            // The status is reset first, so air tiles with no case below, and positions out of
            // range, report 0.
            GameState.transientAirStatus = 0;
            // Outside the valid range both tiles read as 0, so later checks such as minability,
            // docking or beaming find nothing there.
            if (playerTileX >= startXPos && playerTileX < sizeXPos && playerTileZ >= 0 && playerTileZ < entity.GetEditableDepth()) {
                GameState.transientGroundTile = entity.GetGroundRaw(playerTileX, playerTileZ);
                // For type 7 the air layer is never read and counts as empty; Deconstruct and
                // CheckTileDestroyedRatings follow the same rule.
                GameState.transientAirTile = entity.type != 7 ? entity.GetAirRaw(playerTileX, playerTileZ) : (byte) 0;
                switch (GameState.transientAirTile) {
                    case Constant.TILE_DWELLING: 
                        // A dwelling reports 4 when it has ground 101 or 100, a garden or a
                        // biosphere beside it, and 3 otherwise.
                        if (TileUtil.TileIsAdjacentToGround(entity, playerTileX, playerTileZ, 101) 
                            || TileUtil.TileIsAdjacentToGround(entity, playerTileX, playerTileZ, 100) 
                            || TileUtil.TileIsAdjacentToAir(entity, playerTileX, playerTileZ, Constant.TILE_GARDEN)
                            || TileUtil.TileIsAdjacentToAir(entity, playerTileX, playerTileZ, Constant.TILE_BIOSPHERE)) {
                            GameState.transientAirStatus = 4;
                        } else {
                            GameState.transientAirStatus = 3;
                        }
                        break;
                    case Constant.TILE_SUNLIGHT_ABSORBER:
                        // When the system type is 1, 7 or 3 the status is always 5. Otherwise it
                        // is 6 next to ground 101 and 7 without it.
                        if (systemLit) {
                            if (TileUtil.TileIsAdjacentToGround(entity, playerTileX, playerTileZ, 101)) {
                                GameState.transientAirStatus = 6;
                            } else {
                                GameState.transientAirStatus = 7;
                            }
                        } else {
                            GameState.transientAirStatus = 5;
                        }
                        break;
                    case Constant.TILE_EXPLOSION_CHAMBER:
                        // The test for 1 is made against both the ground and the air neighbours: 8
                        // if either layer has a 1 beside the tile, 9 if neither does.
                        if (TileUtil.TileIsAdjacentToGround(entity, playerTileX, playerTileZ, 1)
                            || TileUtil.TileIsAdjacentToAir(entity, playerTileX, playerTileZ, 1)) {
                            GameState.transientAirStatus = 8;
                        } else {
                            GameState.transientAirStatus = 9;
                        }
                        break;
                    case Constant.TILE_MINE:
                    case Constant.TILE_EXTRACTOR:
                    case Constant.TILE_REFINERY:
                    case Constant.TILE_FACTORY:
                    case Constant.TILE_INCINERATOR:
                    case Constant.TILE_PICKER:
                        // These six are the active forms that Toggle switches; each maps to the
                        // tile codes 87 to 92 handled below.
                        GameState.transientAirStatus = 2;
                        break;
                    case 87:
                    case 88:
                    case 89:
                    case 90:
                    case 91:
                    case 92:
                        // 87 to 92 are the values that Toggle writes in place of the six active
                        // tiles above, and all of them report status 1.
                        GameState.transientAirStatus = 1;
                        break;
                }
            } else {
                GameState.transientGroundTile = 0;
                GameState.transientAirTile = 0;
            }
        }

        /// <summary>
        /// userInterface 1 and 2 each take over the frame's key handling; any other value runs the
        /// main surface controls. Only the default branch can move the player or open the build
        /// menu.
        /// </summary>
        void ProcessInterface(System inSystem, Entity entity, int playerTileX, int playerTileZ) {
            switch (GameState.userInterface) {
                default:
                    // The main interface is also the only path that can switch to the other two,
                    // through InterfaceWith.
                    ProcessMainInterface(inSystem, entity, playerTileX, playerTileZ);
                    break;
                case 1:
                    ProcessTerraformerInterface(entity);
                    break;
                case 2:
                    ProcessEnergyFunnelInterface(inSystem, entity, playerTileX, playerTileZ);
                    break;
            }
        }

        void ProcessMainInterface(System inSystem, Entity entity, int playerTileX, int playerTileZ) {
            // While a mining countdown is running, or the perspective is not 0, the player can
            // neither move nor press any action key. Mining therefore locks the player in place
            // until ProcessMiningTimer brings mineTick back to 0.
            if (GameState.mineTick == 0 && GameState.perspective == 0) {
                // adapt to bounds
                switch (entity.type) {
                    default:
                        // The four bounds are the minimum and maximum bodyPosX and bodyPosZ, and
                        // ProcessMovement clamps to them; larger body types allow wider ranges.
                        ProcessMovement(entity, -64, 64, -32, 32);
                        break;
                    case 2:
                        ProcessMovement(entity, -96, 32, -24, 24);
                        break;
                    case 3:
                        ProcessMovement(entity, -192, 64, -48, 48);
                        break;
                    case 4:
                        ProcessMovement(entity, -128, 128, -64, 64);
                        break;
                }
                // no typing
                if (!ProgramState.keyLock && !ProgramState.typing) {
                    // The edit actions need an editable body type, a location other than system 0
                    // with entity 0, and a system other than the three named systems.
                    // ProcessBuildableEntity and CheckForHives apply the same location guard.
                    if (entity.type == 2 || entity.type == 3 || 
                        entity.type == 1 || entity.type == 4 || entity.type == 7) {
                        if (GameState.inSystem != 0 || GameState.inEntity != 0) {
                            if (GameState.inSystem != GameState.lintorianSystem && GameState.inSystem != GameState.beeboopSystem && GameState.inSystem != GameState.grogSystem) {
                                // Deconstruct
                                if (input.tKey || input.backSpaceKey) {
                                    Deconstruct(inSystem, entity, playerTileX, playerTileZ);
                                // Mine
                                } else if (input.nKey) {
                                    Mine(entity);
                                // Collect
                                } else if (input.lKey) {
                                    Collect(entity, playerTileX, playerTileZ);
                                // Interface 
                                } else if (input.iKey) {
                                    beeper.BeepAcknowledge();
                                    InterfaceWith();
                                // Toggle
                                } else if (input.gKey) {
                                    beeper.BeepAcknowledge();
                                    Toggle(entity, playerTileX, playerTileZ);
                                }
                            }
                        }
                    }
                    // buildable
                    ProcessBuildableEntity(entity, playerTileX, playerTileZ);
                    // flip side
                    if (input.fKey) {
                        // F flips only on types 2 and 3. On other types the press is used up here
                        // and does not reach the contextual branch below.
                        if (entity.type == 2 || entity.type == 3) {
                            beeper.BeepMessage();
                            GameState.flipSide = !GameState.flipSide;
                        }
                    // Spacebar contextual gamestate
                    } else if (input.gKey || input.spaceKey || input.iKey || input.kKey) {
                        // Docking with space stations
                        if (GameState.transientGroundTile == 104 || GameState.transientAirTile == 104) {
                            Dock(inSystem, entity);
                        // Refuelling
                        } else if (GameState.transientGroundTile == Constant.TILE_CRYSTAL || GameState.transientAirTile == Constant.TILE_CRYSTAL) {
                            Refuel(entity);
                        }
                    // Look Up
                    } else if (input.oKey) {
                        // O leaves the surface. ZoomOut records where the player was so the
                        // location can be restored later.
                        beeper.BeepMessage();
                        ZoomOut(entity);
                    }
                }
            }
        }

        /// <summary>
        /// Moves the body one step per pressed direction within the given bounds. The directions
        /// are checked on their own, so a diagonal move is possible, and the last of up, down,
        /// left, right to be pressed sets shipDirection. The body position is copied to the entity
        /// even when no key is held, so the entity always stores the latest position for a return.
        /// </summary>
        void ProcessMovement(Entity entity, int minBodyPosX, int maxBodyPosX, int minBodyPosY, int maxBodyPosY) {
            // no typing
            if (!ProgramState.typing) {
                // Up
                if (input.upKey || input.wKey) {
                    // At the bound the position stays put, but shipDirection and the flip check
                    // still update. For example, pressing up with bodyPosZ already at -32 on the
                    // default bounds leaves it at -32.
                    if (GameState.bodyPosZ > minBodyPosY) {
                        GameState.bodyPosZ--;
                    }
                    GameState.shipDirection = 0;
                    // Each step can cross the seam between the two halves; CheckFlippers then
                    // moves the body and toggles flipSide.
                    CheckFlippers(entity, beeper);
                }
                // Down
                if (input.downKey || input.sKey) {
                    if (GameState.bodyPosZ < maxBodyPosY) {
                        GameState.bodyPosZ++;
                    }
                    GameState.shipDirection = 2;
                    CheckFlippers(entity, beeper);
                }
                // Left
                if (input.leftKey || input.aKey) {
                    if (GameState.bodyPosX > minBodyPosX) {
                        GameState.bodyPosX--;
                    }
                    GameState.shipDirection = 3;
                    CheckFlippers(entity, beeper);
                }
                // Right
                if (input.rightKey || input.dKey) {
                    if (GameState.bodyPosX < maxBodyPosX) {
                        GameState.bodyPosX++;
                    }
                    GameState.shipDirection = 1;
                    CheckFlippers(entity, beeper);
                }
                // moving: remember body position when you leave
                entity.lastPlayerX = GameState.bodyPosX;
                entity.lastPlayerZ = GameState.bodyPosZ;
            }
        }

        /// <summary>
        /// Removes the tile under the player. It fails with the damagedTelepopper warning when
        /// damages contains 4. The valid X range follows the same flip rule as GrabGroundAndAir.
        /// </summary>
        void Deconstruct(System inSystem, Entity entity, int playerTileX, int playerTileZ) {
            if (AttributeUtil.Contains(GameState.damages, 4)) {
                beeper.BeepError();
                ProgramUtil.SetWarning(ProgramState.text.GetText("damagedTelepopper"));
                return;
            } 
            beeper.BeepAcknowledge();
            int startXPos = 0, sizeXPos = entity.GetEditableWidth();
            if (entity.type == 2 || entity.type == 3) {
                if (GameState.flipSide) {
                    startXPos = entity.GetEditableWidth();
                    sizeXPos = entity.GetWidth();
                }
            }
            if (playerTileX >= startXPos && playerTileX < sizeXPos && playerTileZ >= 0 && playerTileZ < entity.GetEditableDepth()) { 
                // hives on planets break rules
                if (entity.GetGroundRaw(playerTileX, playerTileZ) == 205) {
                    // Removing ground 205 sends a transmission, sets the headline, adds 1000 to
                    // the fine and lowers rating 0 of the entity by 150, before the tile itself is
                    // removed.
                    GameUtil.SendTransmission(0, GameState.inSystem, GameState.inEntity, ProgramState.text.GetText("primeDirective"));
                    GameState.headline = ProgramState.text.GetText("eventHiveDestroy") + entity.name;
                    // modify rating of current object
                    GameState.fine += 1000;
                    GameUtil.ModifyEntityRating(entity, 0, -150);
                }
                // Particles and the station-damage check happen only when something is there. An
                // empty tile still goes through the rating check and DeconstructTile.
                if (entity.GetGroundRaw(playerTileX, playerTileZ) != 0 ||
                    (entity.type != 7 && entity.GetAirRaw(playerTileX, playerTileZ) != 0)) {
                    for (int i = 0; i < 8; i++) {
                        EmitParticle(GameState.bodyPosX, GameState.bodyPosZ);
                    }
                    CheckForSpaceStationDamage(inSystem, entity);
                }
                // The rating check must read the air tile before DeconstructTile removes it; if
                // the order were swapped, the rating loss for a biosphere, hotel or garden would
                // never be applied.
                CheckTileDestroyedRatings(entity, entity.type != 7 ? entity.GetAirRaw(playerTileX, playerTileZ) : (byte) 0);
                TileUtil.DeconstructTile(entity, playerTileX, playerTileZ, true);
            }
        }

        /// <summary>
        /// Starts a mining countdown that ProcessMiningTimer completes. It is ignored on type 7,
        /// and the acknowledge beep sounds even when the ground cannot be mined.
        /// </summary>
        void Mine(Entity entity) {
            if (entity.type != 7) {
                beeper.BeepAcknowledge();
                if (TileUtil.TileIsMinableOrExtractable(GameState.transientGroundTile)) {
                    if (AttributeUtil.Contains(GameState.damages, 4)) {
                        ProgramUtil.SetWarning(ProgramState.text.GetText("telepopperMiningDoubled"));
                        // When damages contains 4 the countdown is doubled: 40 ticks of 100 ms
                        // instead of 20, about 4 s instead of 2.
                        GameState.mineTick = 40;
                    } else {
                        GameState.mineTick = 20;
                    }
                }
            }
        }

        /// <summary>
        /// Harvests every tile matching the plant under the player across the connected park
        /// ground. It works on types 1 to 4 only, and the total goes into the inventory in one
        /// grant.
        /// </summary>
        void Collect(Entity entity, int x, int z) {
            bool isWorldOrRecon = entity.type == 1 || entity.type == 4 || entity.type == 2 || entity.type == 3;
            if (isWorldOrRecon) {
                if (AttributeUtil.Contains(GameState.damages, 4)) {
                    beeper.BeepError();
                    ProgramUtil.SetWarning(ProgramState.text.GetText("damagedTelepopper"));
                    return;
                }
                byte foundPlant = entity.GetAirRaw(x, z);
                // The starting tile must hold a non-passable air tile on park ground; anything
                // else gives the warnHarvest warning and changes nothing.
                if (TileUtil.TileIsPassable(foundPlant) || entity.GetGroundRaw(x, z) != Constant.TILE_PARK) {
                    beeper.BeepError();
                    ProgramUtil.SetWarning(ProgramState.text.GetText("warnHarvest"));
                    return;
                }
                // The visited map is shared state, so it is fully cleared before each harvest;
                // otherwise marks left from an earlier fill would block tiles here.
                for (int i = 0; i < 256; i++) {
                    for (int j = 0; j < 128; j++) {
                        GameState.floodFillMap[i, j] = false;
                    }
                }
                resourceCount = 0;
                // Harvested tiles become 15 on type 3 and 0 elsewhere, the same empty air value
                // used by BeamUp and ClearArea.
                byte empty = entity.type == 3 ? (byte) 15 : (byte)0;
                SearchYardForResource(entity, x, z, foundPlant, empty);
                beeper.BeepAcknowledge();
                // The message and the grant both use the final count. For example, three connected
                // matching plants give x3.
                ProgramUtil.SetMessage(ProgramState.text.GetText("pickedUp") + ProgramState.text.GetTileName(foundPlant) + " (x" + resourceCount + ")");
                InventoryUtil.Give(GameState.inventory, foundPlant, resourceCount);
            }
        }

        /// <summary>
        /// A depth-first flood fill in four directions. It stops at any tile that is not park
        /// ground or that has already been visited. Each matching air tile is emptied and counted,
        /// and non-matching tiles on park ground are still passed through, so the fill spreads
        /// across the whole connected park.
        /// </summary>
        void SearchYardForResource(Entity entity, int x, int z, short resource, byte empty) {
            if (entity.GetGroundRaw(x, z) != Constant.TILE_PARK || GameState.floodFillMap[x, z]) {
                return;
            }
            // Marking the tile before recursing keeps neighbours from revisiting each other
            // without end.
            GameState.floodFillMap[x, z] = true;
            if (entity.GetAirRaw(x, z) == resource) {
                entity.SetAirRaw(x, z, empty);
                resourceCount++;
            }
            // The recursion depth grows with the size of the connected park region.
            SearchYardForResource(entity, x, z + 1, resource, empty);
            SearchYardForResource(entity, x, z - 1, resource, empty);
            SearchYardForResource(entity, x - 1, z, resource, empty);
            SearchYardForResource(entity, x + 1, z, resource, empty);
        }

        /// <summary>
        /// Air tile 215 opens interface 1. Tiles 216 and 217 open interface 2, with the aim
        /// starting on the player's own system and entity, which
        /// ProcessAimingEnergyFunnelAtSystemLevel then refuses to fire at.
        /// </summary>
        void InterfaceWith() {
            if (GameState.transientAirTile == 215) {
                GameState.userInterface = 1;
            } else if (GameState.transientAirTile == 216 || GameState.transientAirTile == 217) {
                GameState.energyFunnelAimSystem = GameState.inSystem;
                GameState.energyFunnelAimEntity = GameState.inEntity;
                GameState.userInterface = 2;
            }
        }

        /// <summary>
        /// Swaps each of the six active tiles with its paired code among 87 to 92, in both
        /// directions, so pressing G twice restores the original tile. Any other air tile is left
        /// unchanged.
        /// </summary>
        void Toggle(Entity entity, int x, int z) {
            switch (entity.GetAir(x, z)) {
                case Constant.TILE_MINE:
                    entity.SetAir(x, z, 89);
                    break;
                case Constant.TILE_EXTRACTOR:
                    entity.SetAir(x, z, 90);
                    break;
                case Constant.TILE_REFINERY:
                    entity.SetAir(x, z, 91);
                    break;
                case Constant.TILE_FACTORY:
                    entity.SetAir(x, z, 92);
                    break;
                case Constant.TILE_INCINERATOR:
                    entity.SetAir(x, z, 88);
                    break;
                case Constant.TILE_PICKER:
                    entity.SetAir(x, z, 87);
                    break;
                case 89:
                    entity.SetAir(x, z, Constant.TILE_MINE);
                    break;
                case 90:
                    entity.SetAir(x, z, Constant.TILE_EXTRACTOR);
                    break;
                case 91:
                    entity.SetAir(x, z, Constant.TILE_REFINERY);
                    break;
                case 92:
                    entity.SetAir(x, z, Constant.TILE_FACTORY);
                    break;
                case 88:
                    entity.SetAir(x, z, Constant.TILE_INCINERATOR);
                    break;
                case 87:
                    entity.SetAir(x, z, Constant.TILE_PICKER);
                    break;
            }
        }

        /// <summary>
        /// Building and beaming up are only allowed on types 1 to 4, not type 7, and under the same
        /// location guard as the edit actions. Enter or Space builds while the menu is open and
        /// beams up otherwise.
        /// </summary>
        void ProcessBuildableEntity(Entity entity, int playerTileX, int playerTileZ) {
            if (entity.type == 2 || entity.type == 3 ||
                entity.type == 1 || entity.type == 4) {
                if (GameState.inSystem != 0 || GameState.inEntity != 0) {
                    if (GameState.inSystem != GameState.lintorianSystem && GameState.inSystem != GameState.beeboopSystem && GameState.inSystem != GameState.grogSystem) {
                        // Interface 
                        if (input.uKey) {
                            ToggleBuildMenu();
                        }
                        if (GameState.buildMenuOpen) {
                            ProcessBuildMenu();
                            if (input.enterKey || input.spaceKey) {
                                ProcessBuilding(entity, playerTileX, playerTileZ);
                            }
                        } else if (input.enterKey || input.spaceKey) {
                            BeamUp(entity, playerTileX, playerTileZ);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opening beeps an acknowledgement and closing beeps a message, so the two states sound
        /// different.
        /// </summary>
        void ToggleBuildMenu() {
            GameState.buildMenuOpen = !GameState.buildMenuOpen;
            if (GameState.buildMenuOpen) {
                beeper.BeepAcknowledge();
            } else {
                beeper.BeepMessage();
            }
        }

        /// <summary>
        /// Ctrl+Up and Ctrl+Down step through BUILD_MENU and wrap at both ends. For example, with
        /// 10 entries, Up from 0 goes to 9 and Down from 9 goes to 0.
        /// </summary>
        void ProcessBuildMenu() {
            if (input.ctrlUpKey) {
                beeper.BeepMessage();
                if (GameState.buildChoice > 0) {
                    GameState.buildChoice--;
                } else {
                    GameState.buildChoice = (byte)(Constant.BUILD_MENU.Length - 1);
                }
            } else if (input.ctrlDownKey) {
                beeper.BeepMessage();
                if (GameState.buildChoice < Constant.BUILD_MENU.Length - 1) {
                    GameState.buildChoice++;
                } else {
                    GameState.buildChoice = 0;
                }
            }
        }

        void ProcessBuilding(Entity entity, int playerTileX, int playerTileZ) {
            // Same range test as Deconstruct. Building outside the editable area gives
            // buildWarningInvalid.
            int startXPos = 0, sizeXPos = entity.GetEditableWidth();
            if (entity.type == 2 || entity.type == 3) {
                if (GameState.flipSide) {
                    startXPos = entity.GetEditableWidth();
                    sizeXPos = entity.GetWidth();
                }
            }
            if (playerTileX >= startXPos && playerTileX < sizeXPos && playerTileZ >= 0 && playerTileZ < entity.GetEditableDepth()) {
                // Each row of resources is an item id and the amount needed.
                BuildTemplate buildTemplate = Constant.BUILD_MENU[GameState.buildChoice];
                bool canAfford = true;
                // The loop does not stop at the first shortfall; any row the inventory cannot
                // cover marks the build as unaffordable.
                for (int i = 0; i < buildTemplate.resources.GetLength(0); i++) {
                    if (InventoryUtil.GetAmount(GameState.inventory, buildTemplate.resources[i, 0]) < buildTemplate.resources[i, 1]) {
                        canAfford = false;
                    }
                }
                // buildUnlimited skips both the cost check here and the deduction in
                // BuildTemplate.
                if (canAfford || GameState.buildUnlimited) {
                    bool canPlace; 
                    // Placement depends on the tile. A mine needs minable ground, an extractor
                    // fits on any ground, and other tiles need ground 98 or 99. On types 1 and 4,
                    // tiles that do not require ground may also go on empty ground 0.
                    if (Constant.BUILD_MENU[GameState.buildChoice].tile == Constant.TILE_MINE) {
                        // can only tillage minable ground
                        canPlace = TileUtil.TileIsMinable(GameState.transientGroundTile);
                    } else if (Constant.BUILD_MENU[GameState.buildChoice].tile == Constant.TILE_EXTRACTOR) {
                        // can build irrigation anywhere
                        canPlace = true;
                    } else {
                        if (entity.type == 1 || entity.type == 4) {
                            if (TileUtil.RequiresGround(Constant.BUILD_MENU[GameState.buildChoice].tile)) {
                                canPlace = GameState.transientGroundTile == 98 ||
                                    GameState.transientGroundTile == 99;
                            } else {
                                canPlace = GameState.transientGroundTile == 0 ||
                                    GameState.transientGroundTile == 98 ||
                                    GameState.transientGroundTile == 99;
                            }
                        } else {
                            // air tiles can go onto passable ground (ie space ground)
                            canPlace = GameState.transientGroundTile == 98 ||
                                GameState.transientGroundTile == 99;
                        }
                    }
                    // Whatever the ground rule said, the air tile must also be passable, so no
                    // tile is ever built over an existing structure.
                    canPlace &= TileUtil.TileIsPassable(GameState.transientAirTile);
                    if (canPlace) {
                        beeper.BeepAcknowledge();
                        BuildTemplate(entity, playerTileX, playerTileZ, buildTemplate);
                    } else {
                        beeper.BeepError();
                        ProgramUtil.SetWarning(ProgramState.text.GetText("buildWarningNotClear"));
                    }
                } else {
                    beeper.BeepError();
                    ProgramUtil.SetWarning(ProgramState.text.GetText("buildWarningInsufficient"));
                }
            } else {
                beeper.BeepError();
                ProgramUtil.SetWarning(ProgramState.text.GetText("buildWarningInvalid"));
            }
        }

        void BuildTemplate(Entity entity, int x, int z, BuildTemplate buildTemplate) {
            // Reads the tile from the current menu choice, which ProcessBuilding also used to pick
            // buildTemplate.
            byte tile = Constant.BUILD_MENU[GameState.buildChoice].tile;
            // place template at cursor
            TileUtil.AddTile(entity, x, z, tile);
            // These rating changes are the exact opposite of CheckTileDestroyedRatings, so
            // building and then deconstructing one tile leaves the ratings where they were.
            CheckTileBuiltRatings(entity, tile);
            // take back resources
            if (!GameState.buildUnlimited) {
                // Takes the amount in each resource row, matching the rows that ProcessBuilding
                // checked.
                for (int i = 0; i < buildTemplate.resources.GetLength(0); i++) {
                    InventoryUtil.Take(GameState.inventory, buildTemplate.resources[i, 0], buildTemplate.resources[i, 1]);
                }
            }
            ProgramUtil.SetMessage(ProgramState.text.GetTileName(tile) + ProgramState.text.GetText("built"));
            // enable active tiles
            if (TileUtil.AirTileTypeIsActive(tile)) {
                // The flag makes ProcessCurrentTiles re-sort the active-tile list on its next
                // pass.
                GameState.activeTilesDirty = true;
            }
        }
        
        /// <summary>
        /// Only biosphere, hotel and garden change the ratings. A biosphere adds 15 to rating 0 and
        /// 10 to rating 1; the other tiles add only to rating 1.
        /// </summary>
        void CheckTileBuiltRatings(Entity entity, byte tile) {
            switch (tile) { 
                case Constant.TILE_BIOSPHERE:
                    GameUtil.ModifyEntityRating(entity, 0, 15);
                    GameUtil.ModifyEntityRating(entity, 1, 10);
                    break;
                case Constant.TILE_HOTEL:
                    GameUtil.ModifyEntityRating(entity, 1, 25);
                    break;
                case Constant.TILE_GARDEN:
                    GameUtil.ModifyEntityRating(entity, 1, 5);
                    break;
            }
        }

        /// <summary>
        /// The mirror of CheckTileBuiltRatings. Deconstruct calls it with the air tile that is
        /// about to be removed.
        /// </summary>
        void CheckTileDestroyedRatings(Entity entity, byte tile) {
            switch (tile) { 
                case Constant.TILE_BIOSPHERE:
                    GameUtil.ModifyEntityRating(entity, 0, -15);
                    GameUtil.ModifyEntityRating(entity, 1, -10);
                    break;
                case Constant.TILE_HOTEL:
                    GameUtil.ModifyEntityRating(entity, 1, -25);
                    break;
                case Constant.TILE_GARDEN:
                    GameUtil.ModifyEntityRating(entity, 1, -5);
                    break;
            }
        }

        /// <summary>
        /// Picks up whatever is under the player, checking in order: a collectible in air, a
        /// resource in air, then ground 100 or 101. It fails with the damagedTelepopper warning
        /// when damages contains 4.
        /// </summary>
        void BeamUp(Entity entity, int playerTileX, int playerTileZ) {
            if (AttributeUtil.Contains(GameState.damages, 4)) {
                beeper.BeepError();
                ProgramUtil.SetWarning(ProgramState.text.GetText("damagedTelepopper"));
                return;
            }
            // Air codes 240 and above are collectibles. They go into the collectibles set rather
            // than the inventory, and they also set the headline.
            if (GameState.transientAirTile >= 240) {
                beeper.BeepAcknowledge();
                AttributeUtil.Add(GameState.collectibles, GameState.transientAirTile);
                ProgramUtil.SetMessage(ProgramState.text.GetText("collectedCollectible") + ProgramState.text.GetTileName(GameState.transientAirTile));
                GameState.headline = ProgramState.text.GetText("eventCollectible") + entity.name;
                // collect plant
                if (entity.type != 3) {
                    // The emptied tile becomes 15 on type 3 and 0 elsewhere, as in Collect.
                    entity.SetAirRaw(playerTileX, playerTileZ, 0);
                } else {
                    entity.SetAirRaw(playerTileX, playerTileZ, 15);
                }
            } else if ((GameState.transientAirTile >= 1 && GameState.transientAirTile <= 14) || (GameState.transientAirTile >= 16 && GameState.transientAirTile <= 97) ||
                (GameState.transientAirTile >= 128 && GameState.transientAirTile <= 130) || GameState.transientAirTile == 144) {
                // The resource ranges are 1 to 14, 16 to 97, 128 to 130 and 144. Code 15 is left
                // out, and 15 is the empty air value that type 3 bodies use.
                beeper.BeepAcknowledge();
                // give resource to hold and say
                byte foundResource = GameState.transientAirTile;
                // Gives one unit. The quantity in the message counts consecutive pickups of the
                // same resource: three pickups in a row show x1, x2, x3, and a different resource
                // resets the count to x1.
                InventoryUtil.Give(GameState.inventory, foundResource);
                // quantity messages
                if (ProgramState.lastMessageResource == foundResource) {
                    ProgramState.messageQuantity++;
                } else {
                    ProgramState.lastMessageResource = 0;
                    ProgramState.messageQuantity = 1;
                }
                ProgramState.lastMessageResource = foundResource;
                ProgramUtil.SetMessage(ProgramState.text.GetText("received") + ProgramState.text.GetTileName(foundResource) + " (x" + ProgramState.messageQuantity + ")");

                // collect plant
                if (entity.type != 3) {
                    entity.SetAirRaw(playerTileX, playerTileZ, 0);
                } else {
                    entity.SetAirRaw(playerTileX, playerTileZ, 15);
                }
            } else if (GameState.transientGroundTile == 100 || GameState.transientGroundTile == 101) {
                // Ground 100 or 101 always gives resource 96, and the ground is then replaced.
                beeper.BeepAcknowledge();
                // give resource to hold and say
                byte foundResource = 96;
                InventoryUtil.Give(GameState.inventory, foundResource);
                // quantity messages
                if (ProgramState.lastMessageResource == foundResource) {
                    ProgramState.messageQuantity++;
                } else {
                    ProgramState.lastMessageResource = 0;
                    ProgramState.messageQuantity = 1;
                }
                ProgramState.lastMessageResource = foundResource;
                ProgramUtil.SetMessage(ProgramState.text.GetText("received") + ProgramState.text.GetTileName(foundResource) + " (x" + ProgramState.messageQuantity + ")");
                // destroy the tile
                if (entity.type != 3) {
                    // The ground becomes 98, or 99 on type 3, the same values ClearArea writes, so
                    // the tile can be built on afterwards.
                    entity.SetGroundRaw(playerTileX, playerTileZ, 98);
                } else {
                    entity.SetGroundRaw(playerTileX, playerTileZ, 99);
                }
            } else {
                beeper.BeepError();
            }
        }

        /// <summary>
        /// Only ground 104 docks. It sets up the station scene, choosing the pirate-port variant
        /// from the entity, and moves to location 5.
        /// </summary>
        void Dock(System inSystem, Entity entity) {
            if (GameState.transientGroundTile == 104) {
                beeper.BeepAcknowledge();
                GameUtil.SetUp3DSpaceStation(GameUtil.IsEntityPiratePort(inSystem, entity));
                GameUtil.Transition(GameState.location, 5);
            }
        }

        void Refuel(Entity entity) {
            // When the tank is full the press only shows the fuelPumpFull message and costs
            // nothing.
            if (GameState.petroop < GameState.maxPetroop) {
                // Needs strictly more than 250 chits, unless buildUnlimited is set.
                if (GameState.chits > 250 || GameState.buildUnlimited) {
                    beeper.BeepAcknowledge();
                    // The price falls with the science rating, using integer division. For
                    // example, ratingScience 61 gives 250 - 30 = 220 chits for one unit of fuel.
                    GameState.chits -= 250 - (entity.ratingScience / 2);
                    GameState.petroop++;
                    ProgramUtil.SetMessage(ProgramState.text.GetText("fuelPumpSuccess"));
                } else {
                    beeper.BeepError();
                    ProgramUtil.SetWarning(ProgramState.text.GetText("fuelPumpWarning"));
                }
            } else {
                beeper.BeepMessage();
                ProgramUtil.SetMessage(ProgramState.text.GetText("fuelPumpFull"));
            }
        }

        /// <summary>
        /// Records the current system and entity as the last ones, stamps the entity with the
        /// cosmos clock and points the system view at the entity's orbital position before the
        /// transition. The transient tiles are cleared so nothing on the surface acts on the next
        /// pass.
        /// </summary>
        void ZoomOut(Entity entity) {
            GameState.lastSystem = GameState.inSystem;
            GameState.lastEntity = GameState.inEntity;
            entity.absentTime = GameState.cosmosClock;
            GameState.systemPosX = entity.x;
            GameState.systemPosZ = entity.z;
            GameState.transientAirTile = 0;
            GameState.transientGroundTile = 0;
            // The move goes to location 1 and keeps the current perspective.
            GameUtil.Transition(1, GameState.perspective);
            GameState.energyFunnelFired = 0;
            // Closing the menu and clearing the funnel-fired countdown keeps either from carrying
            // over to a later visit.
            GameState.buildMenuOpen = false;
        }

        /// <summary>
        /// While interface 1 is open, arrows change the surface variant, T and G add features to
        /// the entity, and L or O returns to the main interface.
        /// </summary>
        void ProcessTerraformerInterface(Entity entity) {
            if (!ProgramState.typing) {
                if (entity.type == 3) {
                    if (input.leftKey) {
                        beeper.BeepMessage();
                        // subType moves around two separate rings, 0 to 3 and 5 to 8. For example,
                        // left from 0 gives 3 and right from 8 gives 5. Value 4, or any value
                        // outside the rings, is left unchanged, and the beep still sounds.
                        switch (entity.subType) {
                            case 0: entity.subType = 3; break;
                            case 1: entity.subType = 0; break;
                            case 2: entity.subType = 1; break;
                            case 3: entity.subType = 2; break;
                            case 5: entity.subType = 8; break;
                            case 6: entity.subType = 5; break;
                            case 7: entity.subType = 6; break;
                            case 8: entity.subType = 7; break;
                        }
                    }
                    if (input.rightKey) {
                        beeper.BeepMessage();
                        switch (entity.subType) {
                            case 0: entity.subType = 1; break;
                            case 1: entity.subType = 2; break;
                            case 2: entity.subType = 3; break;
                            case 3: entity.subType = 0; break;
                            case 5: entity.subType = 6; break;
                            case 6: entity.subType = 7; break;
                            case 7: entity.subType = 8; break;
                            case 8: entity.subType = 5; break;
                        }
                    }
                }
                // These keys work on any entity type; only the variant cycling is limited to type
                // 3.
                if (input.tKey) {
                    beeper.BeepAcknowledge();
                    TileUtil.AddTreeToEntity(entity);
                }
                if (input.gKey) {
                    beeper.BeepAcknowledge();
                    TileUtil.AddGrassToEntity(entity);
                }
                // lock in and exit
                if (input.lKey || input.oKey) {
                    beeper.BeepMessage();
                    // Returning to interface 0 gives the next pass back to ProcessMainInterface.
                    GameState.userInterface = 0;
                }
            }
        }

        /// <summary>
        /// Charging and aiming both need ratingScience of at least 100. Below that the interface
        /// can only be closed with L.
        /// </summary>
        void ProcessEnergyFunnelInterface(System inSystem, Entity entity, int playerTileX, int playerTileZ) {
            if (entity.ratingScience >= 100) {
                ProcessGeneralEnergyFunnel(inSystem, entity, playerTileX, playerTileZ);
                ProcessAimingEnergyFunnel(entity, playerTileX, playerTileZ);
            }
            if (!ProgramState.typing && input.lKey) {
                beeper.BeepMessage();
                GameState.userInterface = 0;
            }
        }

        /// <summary>
        /// F charges the funnel on tile 216 in a system with a sun: the system is downgraded and
        /// the tile becomes 217, the charged form that aiming requires.
        /// </summary>
        void ProcessGeneralEnergyFunnel(System inSystem, Entity entity, int playerTileX, int playerTileZ) {
            if (GameState.transientAirTile == 216 
                && GameUtil.SystemHasSun(inSystem) 
                && input.fKey) { 
                inSystem.Downgrade();
                entity.SetAirRaw(playerTileX, playerTileZ, 217);
                entity.hasChargedEnergyFunnel = true;
            }
        }

        /// <summary>
        /// Aiming only works while the tile is 217. The zoom flag chooses between picking a target
        /// entity and moving between systems.
        /// </summary>
        void ProcessAimingEnergyFunnel(Entity entity, int playerTileX, int playerTileZ) {
            if (GameState.transientAirTile == 217) {
                // energyFunnelAimSystem indexes GameState.systems directly. InterfaceWith and the
                // neighbour moves in cosmos-level aiming are the only places here that set it.
                System aimedSystem = GameState.systems[GameState.energyFunnelAimSystem];
                if (GameState.energyFunnelZoomedIn) {
                    ProcessAimingEnergyFunnelAtSystemLevel(entity, playerTileX, playerTileZ, aimedSystem);
                } else {
                    ProcessAimingEnergyFunnelAtCosmosLevel(aimedSystem);
                }
            }
        }

        /// <summary>
        /// Picks a target entity in the aimed system and fires at it with P.
        /// </summary>
        void ProcessAimingEnergyFunnelAtSystemLevel(Entity entity, int playerTileX, int playerTileZ, System aimedSystem) {
            if (input.upKey || input.wKey) {
                beeper.BeepMessage();
                // Up and Down cycle the target index with wrap-around. For example, in a system
                // with 5 entities, Up from 0 selects 4.
                if (GameState.energyFunnelAimEntity > 0) {
                    GameState.energyFunnelAimEntity--;
                } else {
                    GameState.energyFunnelAimEntity = aimedSystem.entities.Length - 1;
                }
            } else if (input.downKey || input.sKey) {
                beeper.BeepMessage();
                if (GameState.energyFunnelAimEntity < aimedSystem.entities.Length - 1) {
                    GameState.energyFunnelAimEntity++;
                } else {
                    GameState.energyFunnelAimEntity = 0;
                }
            }
            // Zoom In/Out/Enter
            if (input.oKey) {
                // O returns to cosmos-level aiming and keeps the current target index.
                GameState.energyFunnelZoomedIn = false;
            }
            // Firing needs a non-empty system and a non-null target slot, so a slot already
            // destroyed cannot be fired at again.
            if (aimedSystem.entities.Length != 0 && aimedSystem.entities[GameState.energyFunnelAimEntity] != null) {
                if (input.pKey) {
                    // Firing at the player's own system and entity is refused with a warning, and
                    // the funnel stays charged.
                    if (GameState.energyFunnelAimSystem == GameState.inSystem && GameState.energyFunnelAimEntity == GameState.inEntity) {
                        ProgramUtil.SetWarning(ProgramState.text.GetText("energyFunnelSelf"));
                        return;
                    } else {
                        // The named targets send a special transmission. The two Grog targets also
                        // move the story point to 10 or 11.
                        switch (aimedSystem.entities[GameState.energyFunnelAimEntity].name) {
                            case "Cattus Prime":
                                GameUtil.SendTransmission(26, ProgramState.text.GetText("cattusPrimeDestroyed"));
                                break;
                            case "Beep bop":
                                GameUtil.SendTransmission(26, ProgramState.text.GetText("beeboopsDestroyed"));
                                break;
                            case "Lintor Prime":
                                GameUtil.SendTransmission(26, ProgramState.text.GetText("lintoriansDestroyed"));
                                break;
                            case "Grog α":
                                GameUtil.SendTransmission(0, ProgramState.text.GetText("grogADestroyed"));
                                GameState.storyPoint = 10;
                                break;
                            case "Grog ß":
                                GameUtil.SendTransmission(0, ProgramState.text.GetText("grogBDestroyed"));
                                GameState.storyPoint = 11;
                                break;
                        }
                        // The target slot is set to null rather than removed, so the entities
                        // array keeps its length and every loop over it skips nulls.
                        aimedSystem.entities[GameState.energyFunnelAimEntity] = null;
                        entity.SetAirRaw(playerTileX, playerTileZ, 216);
                        // The funnel goes back to 216, uncharged. The fired count of 16 counts
                        // down by one per second in ProcessMovingSystemEntitiesTimer.
                        GameState.energyFunnelFired = 16;
                        GameState.energyFunnelFiredPosX = GameState.bodyPosX;
                        GameState.energyFunnelFiredPosY = GameState.bodyPosZ;
                        // Resetting the draw position restarts the ramp in ProcessParticlesTimer,
                        // which adds 1 per 10 ms up to 255.
                        GameState.energyFunnelDrawToX = 0;
                        GameState.userInterface = 0;
                        entity.hasChargedEnergyFunnel = false;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the aim to a neighbouring system in the direction pressed and resets the target to
        /// entity 0. A neighbour value of -1, or a null system, gives an error beep and leaves the
        /// aim unchanged.
        /// </summary>
        void ProcessAimingEnergyFunnelAtCosmosLevel(System aimedSystem) {
            if (input.upKey || input.wKey) {
                if (aimedSystem.n > -1 && GameState.systems[aimedSystem.n] != null) {
                    beeper.BeepMessage();
                    GameState.energyFunnelAimSystem = aimedSystem.n;
                    GameState.energyFunnelAimEntity = 0;
                } else {
                    beeper.BeepError();
                }
            } else if (input.downKey || input.sKey) {
                if (aimedSystem.s > -1 && GameState.systems[aimedSystem.s] != null) {
                    beeper.BeepMessage();
                    GameState.energyFunnelAimSystem = aimedSystem.s;
                    GameState.energyFunnelAimEntity = 0;
                } else {
                    beeper.BeepError();
                }
            } else if (input.leftKey || input.aKey) {
                if (aimedSystem.w > -1 && GameState.systems[aimedSystem.w] != null) {
                    beeper.BeepMessage();
                    GameState.energyFunnelAimSystem = aimedSystem.w;
                    GameState.energyFunnelAimEntity = 0;
                } else {
                    beeper.BeepError();
                }
            } else if (input.rightKey || input.dKey) {
                if (aimedSystem.e > -1 && GameState.systems[aimedSystem.e] != null) {
                    beeper.BeepMessage();
                    GameState.energyFunnelAimSystem = aimedSystem.e;
                    GameState.energyFunnelAimEntity = 0;
                } else {
                    beeper.BeepError();
                }
            }
            if (input.iKey) {
                GameState.energyFunnelZoomedIn = true;
            }
        }

        /// <summary>
        /// Once per REFRESH_1000_MS, advances each orbiting entity by one degree and counts the
        /// funnel-fired display down.
        /// </summary>
        void ProcessMovingSystemEntitiesTimer(System inSystem, long currentTime) {
            if (currentTime >= lastSystemEntityAngleTime + Constant.REFRESH_1000_MS) {
                if (GameState.energyFunnelFired > 0) {
                    GameState.energyFunnelFired--;
                }
                // Null slots left by the energy funnel are skipped.
                foreach (Entity entity in inSystem.entities) {
                    if (entity != null) {
                        // The angle wraps at DEGREES_360. For example, with 360 an angle of 359
                        // becomes 360 and then 0.
                        entity.angle++;
                        if (entity.angle >= Constant.DEGREES_360) {
                            entity.angle -= Constant.DEGREES_360;
                        }
                    }
                }
                lastSystemEntityAngleTime = currentTime;
            }
        }

        /// <summary>
        /// Every REFRESH_30_MS, recomputes orbital positions from angle and distance, so positions
        /// follow the slower angle steps without being stored elsewhere.
        /// </summary>
        void ProcessUpdatingSystemEntitiesTimer(System inSystem, long currentTime) {
            if (currentTime >= lastSystemEntityUpdateTime + Constant.REFRESH_30_MS) {
                if (inSystem.entities.Length != 0) {
                    foreach (Entity entity in inSystem.entities) {
                        if (entity != null) {
                            // Positions lie on an ellipse whose depth is half its width, with
                            // angles in degrees. For example, distance 100 gives x 0 and z -50 at
                            // angle 0, and x 100 and z 0 at angle 90, since the tiny cosine result
                            // truncates to 0.
                            entity.x = (int) (Math.Sin(entity.angle * (Math.PI / 180)) * entity.distance);
                            entity.z = (int) -(Math.Cos(entity.angle * (Math.PI / 180)) * 0.5 * entity.distance);
                        }
                    }
                }
                lastSystemEntityUpdateTime = currentTime;
            }
        }

        /// <summary>
        /// Every 100 ms, counts mineTick down. The resource is granted on the pass where the tick
        /// is 1, so a countdown of 20 pays out on its 20th pass, about 2 s after Mine.
        /// </summary>
        void ProcessMiningTimer(long currentTime) {
            if (currentTime >= lastMineUpdate + 100) {
                if (GameState.mineTick > 0) {
                    // Minability is checked again on the final tick, so a ground tile that has
                    // changed by then gives nothing, but the countdown still ends.
                    if (GameState.mineTick == 1 && TileUtil.TileIsMinableOrExtractable(GameState.transientGroundTile)) {
                        beeper.BeepAcknowledge();
                        byte foundResource = GameState.transientGroundTile;
                        InventoryUtil.Give(GameState.inventory, foundResource);
                        // quantity messages
                        if (ProgramState.lastMessageResource == foundResource) {
                            ProgramState.messageQuantity++;
                        } else {
                            ProgramState.lastMessageResource = 0;
                            ProgramState.messageQuantity = 1;
                        }
                        ProgramState.lastMessageResource = foundResource;
                        // The quantity uses the same consecutive-resource count as BeamUp, so
                        // mining and beaming the same resource add to one counter.
                        ProgramUtil.SetMessage(ProgramState.text.GetText("received") + ProgramState.text.GetTileName(GameState.transientGroundTile) + " (x" + ProgramState.messageQuantity + ")");
                        for (int i = 0; i < 8; i++) {
                            EmitParticle(GameState.bodyPosX, GameState.bodyPosZ);
                        }
                    }
                    // The decrement comes after the grant, so the pass that pays out also brings
                    // mineTick to 0 and unlocks the main controls.
                    GameState.mineTick--;
                }
                lastMineUpdate = currentTime;
            }
        }

        /// <summary>
        /// Every REFRESH_50_MS, and only when cosmosTick is 0, refreshes the active tiles on
        /// editable bodies and runs the hive check.
        /// </summary>
        void ProcessCurrentTiles(Entity entity, long currentTime) {
            if (currentTime >= lastCosmosUpdate + Constant.REFRESH_50_MS) {
                if (GameState.cosmosTick == 0) {
                    if (entity.type == 2 || entity.type == 3 || 
                        entity.type == 1 || entity.type == 4) {
                        // The first free slot is updated before the entity is scanned, so any
                        // newly found active tiles can use it.
                        GameUtil.UpdateFirstFreeActiveTile();
                        GameUtil.CheckEntityForActiveTiles(entity, GameState.inSystem, GameState.inEntity);
                        // re-sort the active tile list when it changed
                        if (GameState.activeTilesDirty) {
                            // Sorting only follows a change marked by BuildTemplate or other code
                            // that sets the flag.
                            GameUtil.SortActiveTiles();
                        }
                    }
                    // check for Hives on planetary surfaces
                    CheckForHives(entity);
                }
                lastCosmosUpdate = currentTime;
            }
        }

        /// <summary>
        /// Scans a 5-by-5 block of candidate top-left corners, from 4 tiles up and to the left of
        /// the check point down to the point itself. The first corner that forms a structure gets
        /// built, and the check point is then cleared.
        /// </summary>
        void CheckAreaForSuperStructure(System system, Entity entity, int x, int z) {
            bool hasFound = false;
            for (int i = GameState.checkForSuperStructureX - 4; i <= GameState.checkForSuperStructureX && !hasFound; i++) {
                for (int j = GameState.checkForSuperStructureZ - 4; j <= GameState.checkForSuperStructureZ && !hasFound; j++) {
                    // Codes 212 to 216 choose which structure to build. Any other result keeps the
                    // scan going.
                    byte superStructureFound = TileUtil.FindSuperStructure(entity, i, j);
                    switch (superStructureFound) {
                        case 212:
                            BuildVersePortal(system, entity, i, j);
                            hasFound = true;
                            break;
                        case 213:
                            BuildParticleAccelerator(entity, i, j);
                            hasFound = true;
                            break;
                        case 214:
                            BuildShipFactory(system, entity, i, j);
                            hasFound = true;
                            break;
                        case 215:
                            BuildTerraformer(entity, i, j);
                            hasFound = true;
                            break;
                        case 216:
                            BuildEnergyFunnel(entity, i, j);
                            hasFound = true;
                            break;
                    }
                }
            }
            // Clearing both coordinates to -1 stops Process from repeating the scan on the next
            // pass, whether or not anything was found.
            GameState.checkForSuperStructureX = GameState.checkForSuperStructureZ = -1;
        }

        /// <summary>
        /// Clears a 5-by-5 area, places the portal at its centre and adds one new orbiting entity
        /// to the system.
        /// </summary>
        void BuildVersePortal(System system, Entity entity, int x, int z) {
            ClearArea(entity, x, z, 5);
            entity.SetAirRaw(x + 2, z + 2, 212);
            // Next(3) returns 0 to 2, so the space colour becomes 1, 2 or 3.
            system.spaceColour = (byte)(1 + random.Next(3));
            // add a new entity to that system
            Entity[] newEntities = new Entity[system.entities.Length + 1];
            // Grows the entities array by one and copies the old entries, nulls included, in
            // order.
            int i = 0;
            foreach (Entity currentEntity in system.entities) {
                newEntities[i] = currentEntity;
                i++;
            }
            // A coin flip chooses type 8 or type 9. The distance is taken from 40 to 179 and the
            // angle is a multiple of 10 from 0 to 350.
            if (random.Next(2) == 0) {
                newEntities[newEntities.Length - 1] = new Entity(LanguageUtil.GenerateUnknownName(), 8, 0, random.Next(40, 180), random.Next(36) * 10, 
                    true, 30, 4, 100);
            } else {
                newEntities[newEntities.Length - 1] = new Entity(LanguageUtil.GenerateUnknownName(), 9, 0, random.Next(40, 180), random.Next(36) * 10, 
                    false, 20, 100, 25);
            }
            // The grown array is copied once more into a fresh array of the same length before
            // being stored on the system.
            system.entities = new Entity[newEntities.Length];
            i = 0;
            foreach (Entity currentEntity in newEntities) {
                system.entities[i] = currentEntity;
                i++;
            }
        }

        /// <summary>
        /// Clears a 5-by-5 area and places the accelerator tile at its centre.
        /// </summary>
        void BuildParticleAccelerator(Entity entity, int x, int z) {
            ClearArea(entity, x, z, 5);
            entity.SetAirRaw(x + 2, z + 2, 213);
        }

        /// <summary>
        /// Uses a 3-by-3 area with the factory at its centre, and adds three type 6 entities at
        /// distances from 40 to 199.
        /// </summary>
        void BuildShipFactory(System system, Entity entity, int x, int z) {
            ClearArea(entity, x, z, 3);
            entity.SetAirRaw(x + 1, z + 1, 214);
            // add new entities to that system
            Entity[] newEntities = new Entity[system.entities.Length + 3];
            // Old entries keep their indices, so an existing aim index stays valid; the three new
            // ones go in the last three slots.
            int i = 0;
            foreach (Entity currentEntity in system.entities) {
                newEntities[i] = currentEntity;
                i++;
            }
            newEntities[newEntities.Length - 3] = new Entity(LanguageUtil.GenerateVesselName(), 6, 0, random.Next(40, 200), random.Next(36) * 10, 
                true, 0, 100, 100);
            newEntities[newEntities.Length - 2] = new Entity(LanguageUtil.GenerateVesselName(), 6, 0, random.Next(40, 200), random.Next(36) * 10, 
                true, 0, 100, 100);
            newEntities[newEntities.Length - 1] = new Entity(LanguageUtil.GenerateVesselName(), 6, 0, random.Next(40, 200), random.Next(36) * 10, 
                true, 0, 100, 100);
            system.entities = new Entity[newEntities.Length];
            i = 0;
            foreach (Entity currentEntity in newEntities) {
                system.entities[i] = currentEntity;
                i++;
            }
        }

        /// <summary>
        /// Same layout as the accelerator: a 5-by-5 clear area with tile 215 at its centre, which
        /// InterfaceWith opens as interface 1.
        /// </summary>
        void BuildTerraformer(Entity entity, int x, int z) {
            ClearArea(entity, x, z, 5);
            entity.SetAirRaw(x + 2, z + 2, 215);
        }

        /// <summary>
        /// Places uncharged funnel tile 216 at the centre of a cleared 5-by-5 area.
        /// </summary>
        void BuildEnergyFunnel(Entity entity, int x, int z) {
            ClearArea(entity, x, z, 5);
            entity.SetAirRaw(x + 2, z + 2, 216);
        }
        
        /// <summary>
        /// Sets every tile in a size-by-size square, starting at (x, z), to ground 98 with empty
        /// air 0, or to ground 99 with air 15 on type 3. These are the values that the build checks
        /// accept.
        /// </summary>
        void ClearArea(Entity entity, int x, int z, int size) {
            byte space = entity.type == 3 ? (byte) 99 : (byte) 98;
            byte empty = entity.type == 3 ? (byte) 15 : (byte) 0;
            for (int i = x; i < x + size; i++) {
                for (int j = z; j < z + size; j++) {
                    entity.SetGroundRaw(i, j, space);
                    entity.SetAirRaw(i, j, empty);
                }
            }
        }

        /// <summary>
        /// Randomly places hives on, or removes them from, one tile of a type 2 or 3 body.
        /// </summary>
        void CheckForHives(Entity entity) {
            // Runs only when the cosmos clock is a positive multiple of 700 and the entity index
            // is a multiple of 3. For example, clock 1400 with entity 6 qualifies, and clock 1400
            // with entity 4 does not.
            if (GameState.cosmosClock > 0 && GameState.cosmosClock % 700 == 0 && GameState.inEntity % 3 == 0) { 
                if (GameState.inSystem != 0 || GameState.inEntity != 0) {
                    if (GameState.inSystem != GameState.lintorianSystem && GameState.inSystem != GameState.beeboopSystem && GameState.inSystem != GameState.grogSystem) {
                        if (entity.type == 2 || entity.type == 3) { 
                            // X covers the full width, both halves, while Z stays within the
                            // editable depth.
                            int x = random.Next(entity.GetWidth());
                            int z = random.Next(entity.GetEditableDepth());
                            byte ground = entity.GetGroundRaw(x, z);
                            // On ground 98 to 101 with passable air a hive 205 is added to the air
                            // layer. When the ground itself is 205 it is removed instead.
                            if (ground == 98 || ground == 99 || ground == 100 || ground == 101) {
                                if (TileUtil.TileIsPassable(entity.GetAirRaw(x, z))) {
                                    entity.SetAirRaw(x, z, 205);
                                }
                            } else if (ground == 205) {
                                TileUtil.DeconstructTile(entity, x, z, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every REFRESH_10_MS, ramps the funnel beam, leaves an engine trail while the body moves
        /// and steps all particles.
        /// </summary>
        void ProcessParticlesTimer(long currentTime) {
            // move and ripup any old particles
            if (currentTime >= lastParticlesUpdate + Constant.REFRESH_10_MS) {
                // ramp the funnel
                if (GameState.energyFunnelDrawToX < 255) {
                    // Stops at 255, so a beam that starts from 0 takes about 2.55 s to reach full
                    // length.
                    GameState.energyFunnelDrawToX++;
                }
                // moving?
                if (GameState.bodyPosX != GameState.lastBodyPosX || GameState.bodyPosZ != GameState.lastBodyPosZ) {
                    // Movement is detected against the position stored on the previous particle
                    // pass, so one trail particle appears per 10 ms step while moving.
                    EmitParticle(8, GameState.bodyPosX, GameState.bodyPosZ, random.Next(50), GameState.engineColour);
                }
                // Stored after the comparison, so the next pass compares against this pass's
                // position.
                GameState.lastBodyPosX = GameState.bodyPosX;
                GameState.lastBodyPosZ = GameState.bodyPosZ;
                // Each slot is passed to ProcessParticle as it is; a slot is null until
                // EmitParticle first fills it.
                foreach (Particle particle in GameState.particles) {
                    ParticleUtil.ProcessParticle(particle);
                }
                lastParticlesUpdate = currentTime;
            }
        }

        /// <summary>
        /// Clouds move every REFRESH_200_MS, only on types 2, 3 and 4, each with its own map and
        /// dimensions. The map is passed by ref, so the callee may replace it.
        /// </summary>
        void ProcessCloudsTimer(Entity entity, long currentTime) {
            if (currentTime >= lastCloudsUpdate + Constant.REFRESH_200_MS) {
                switch (entity.type) {
                    case 2: GameUtil.ProcessClouds(ref GameState.moonCloudMap, 160, 40); break;
                    case 3: GameUtil.ProcessClouds(ref GameState.planetCloudMap, 320, 80); break;
                    case 4: GameUtil.ProcessClouds(ref GameState.gasGiantCloudMap, 320, 80); break;
                }
                lastCloudsUpdate = currentTime;
            }
        }

        /// <summary>
        /// Writes a debris particle with a random direction from 0 to 7 and a lifetime from 0 to 19
        /// into the ring slot at lastParticle.
        /// </summary>
        void EmitParticle(int x, int z) {
            // An existing particle object is reused through Initialise; a new one is created only
            // the first time a slot is used.
            if (GameState.particles[GameState.lastParticle] == null) {
                GameState.particles[GameState.lastParticle] = new Particle((byte)random.Next(0, 8), x, z, random.Next(20), 7);
            } else {
                GameState.particles[GameState.lastParticle].Initialise((byte)random.Next(0, 8), x, z, random.Next(20), 7);
            }
            // The index wraps at 64, so the 65th emission overwrites the oldest slot. The
            // particles array must have at least 64 entries.
            GameState.lastParticle++;
            if (GameState.lastParticle >= 64) {
                GameState.lastParticle = 0;
            }
        }

        /// <summary>
        /// Same 64-slot ring as the overload above, but the caller supplies the direction, lifetime
        /// and colour.
        /// </summary>
        void EmitParticle(byte dir, int x, int y, int ticks, short colour) {
            if (GameState.particles[GameState.lastParticle] == null) {
                GameState.particles[GameState.lastParticle] = new Particle(dir, x, y, ticks, colour);
            } else {
                GameState.particles[GameState.lastParticle].Initialise(dir, x, y, ticks, colour);
            }
            GameState.lastParticle++;
            if (GameState.lastParticle >= 64) {
                GameState.lastParticle = 0;
            }
        }

        /// <summary>
        /// Moves the player between the two halves of a type 2 or 3 body when they step just past
        /// the middle block on its centre row.
        /// </summary>
        void CheckFlippers(Entity entity, Beeper beeper) {
            // build side automatic flipping
            if (entity.type == 3 || entity.type == 2) {
                // The camera and screen terms cancel in both tests below. The left test reduces to
                // bodyPosZ 0 with bodyPosX at minus the editable width minus 2, and the right test
                // to bodyPosZ 0 with bodyPosX 2.
                int middle = entity.GetEditableWidth();
                int playerX = GameState.bodyPosX - GameState.camPosX + ProgramState.midScreenX;
                int playerY = GameState.bodyPosZ - GameState.camPosZ + ProgramState.midScreenY;
                // do for left/right edges of middle
                int middleLeft = ProgramState.midScreenX - middle - GameState.camPosX;
                int verticalMiddle = ProgramState.midScreenY - entity.GetEditableDepth() / 2 - GameState.camPosZ;
                // Leftward jump: with an editable width of 128, bodyPosX -130 moves to 0 and the
                // camera snaps to it.
                if (playerX == middleLeft - 2 && playerY == verticalMiddle + entity.GetEditableDepth() / 2) {
                    beeper.BeepAcknowledge();
                    GameState.bodyPosX += middle + 2;
                    GameState.camPosX = GameState.bodyPosX;
                    GameState.flipSide = !GameState.flipSide;
                }
                // Rightward jump: with an editable width of 128, bodyPosX 2 moves to -128, and
                // flipSide toggles back.
                if (playerX == middleLeft + middle + 2 && playerY == verticalMiddle + entity.GetEditableDepth() / 2) {
                    beeper.BeepAcknowledge();
                    GameState.bodyPosX -= middle + 2;
                    GameState.camPosX = GameState.bodyPosX;
                    GameState.flipSide = !GameState.flipSide;
                }
            }
        }

        /// <summary>
        /// Deconstructing on a type 7 body sets a headline naming the entity and its system and
        /// adds 250 to the fine on every call.
        /// </summary>
        void CheckForSpaceStationDamage(System system, Entity entity) {
            if (entity.type == 7) {
                GameState.headline = ProgramState.text.GetText("eventSpaceStationAttack") + entity.name + ProgramState.text.GetText("eventIn") + system.name + ProgramState.text.GetText("eventSystem");
                GameState.fine += 250;
                // The transmission is sent only when an earlier one exists and its text differs
                // from this warning, so repeated damage in a row does not stack identical
                // messages.
                if (GameState.GetLastTransmission() != null && !GameState.GetLastTransmission().text.Equals(ProgramState.text.GetText("spaceStationDamage"))) {
                    GameUtil.SendTransmission(5, GameState.inSystem, GameState.inEntity, ProgramState.text.GetText("spaceStationDamage"));
                }
            }
        }
    }
}
