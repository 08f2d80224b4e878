/*
 * Runs the cosmos, system and body processors a frame at a time on a two-system cosmos and checks
 * flying, landing, docking, building, mining and the tile simulation. The constructor resets the
 * static state and links West (x 0) to East (x 3). It puts the player in East's only moon at tile
 * (X, Z), waits until the program clock passes 100 ms, and only then creates BodyProcessor. Tests
 * drive frames through Press and RunUntil from FrameTests. RunTiles scans the cosmos for working
 * tiles and then calls the private ProcessActiveTiles through reflection, so machines can run many
 * passes without waiting for real seconds. Results are read back through Moon.
 */
using System;
using System.Reflection;
using System.Threading;
using Xunit;

namespace Game {
	/// <summary>
	/// The cosmos map, the system view and the body view: flying, building, mining, the tile
	/// simulation and the super-structures, driven through the game's own processors a frame at
	/// a time on a small hand-made cosmos: two lit systems side by side, each with one moon of
	/// plain ground.
	/// </summary>
	public class TileTests : FrameTests {
		/// <summary>
		/// A single Beeper is shared by the body processor and every processor a test builds.
		/// </summary>
		private readonly Beeper beeper = new Beeper();
		private readonly BodyProcessor body;

		/// <summary>
		/// The simulation's pass over the active tiles, which the game runs once a second.
		/// </summary>
		private static readonly MethodInfo processActiveTiles = typeof(GameProcessor).GetMethod("ProcessActiveTiles", BindingFlags.NonPublic | BindingFlags.Instance);

		// The player stands on tile (32, 16) of the moon.
		private const int X = 32, Z = 16;

		public TileTests() {
			InitialisationUtil.ResetSettings();
			GameUtil.ResetPlayer();
			GameState.transitionCinematics = false;
			GameState.systems = new[] { NewSystem("West", 0, 1), NewSystem("East", 3, 1) };
			// The link indices make West's east neighbour system 1 and East's west neighbour
			// system 0; the flying test follows this link with the right key.
			GameState.systems[0].e = 1;
			GameState.systems[1].w = 0;
			GameState.systemCount = 2;
			GameState.inSystem = 1;
			// East with body 0 makes Moon the body the player is on.
			GameState.inEntity = 0;
			GameState.location = 2;
			GameState.userInterface = 0;
			GameState.buildMenuOpen = GameState.energyFunnelZoomedIn = false;
			GameState.cosmosTick = 0;
			// The value -1 means no super-structure check is pending; the super-structure tests
			// expect it back at -1 after a frame.
			GameState.checkForSuperStructureX = GameState.checkForSuperStructureZ = -1;
			// These offsets put the player on (X, Z): -32 + 64 = 32 and 0 + 16 = 16. The machine
			// test repeats them with 10 to stand on (10, 10).
			GameState.bodyPosX = X - 64;
			GameState.bodyPosZ = Z - 16;
			GameState.wormHoleTargetSystem = -1;
			GameState.centreScale = 1.0f;
			ProgramState.keyLock = ProgramState.typing = false;
			// The processors' timers first step once the program clock has passed their period.
			while (ProgramUtil.GetMillis() < 100) {
				Thread.Sleep(5);
			}
			body = new BodyProcessor(input, beeper);
		}

		/// <summary>
		/// Each body gets ground 98 across its whole width and editable depth. Many tests treat 98
		/// as the unbuilt ground they expect to see again.
		/// </summary>
		private static System NewSystem(string name, int x, int bodies) {
			System system = new System(name, 12, x, 0, bodies);
			for (int i = 0; i < bodies; i++) {
				Entity moon = new Entity(name + " moon " + i, 2, 0, 100, 90);
				for (int j = 0; j < moon.GetWidth(); j++) {
					for (int k = 0; k < moon.GetEditableDepth(); k++) {
						moon.ground[j, k] = 98;
					}
				}
				system.entities[i] = moon;
			}
			return system;
		}

		private static Entity Moon => GameState.systems[1].entities[0];

		/// <summary>
		/// The scan runs first so the pass has working tiles to visit. The loop is bounded at 5000
		/// passes, so a done check that never becomes true, as in the "makes nothing" tests, runs
		/// all 5000 and then lets the assertion judge.
		/// </summary>
		private static void RunTiles(GameProcessor game, Func<bool> done) {
			GameUtil.CheckCosmosForActiveTiles();
			for (int i = 0; i < 5000 && !done(); i++) {
				processActiveTiles.Invoke(game, null);
			}
		}

		/// <summary>
		/// A machine on (10, 10), fed with 97 along a path on its left and 127 along a conduit
		/// below, with a yard on its right for its output.
		/// </summary>
		private static void SetUpMachine(byte machine, byte groundUnder) {
			Moon.SetGroundRaw(10, 10, groundUnder);
			Moon.SetAirRaw(10, 10, machine);
			Moon.SetGroundRaw(9, 10, 192);
			Moon.SetAirRaw(9, 10, 97);
			Moon.SetGroundRaw(10, 11, 196);
			Moon.SetAirRaw(10, 11, 127);
			// The cell on the right gets ground and no air; tests watch its air turn non-zero as
			// the output.
			Moon.SetGroundRaw(11, 10, 109);
		}

		[Fact]
		public void FlyingAlongALinkSpendsPetroopAndTheShipArrivesAndEnters() {
			CosmosProcessor cosmos = new CosmosProcessor(input, beeper);
			GameState.location = 0;
			GameState.inSystem = 0;
			GameState.cosmosPosX = GameState.cosmosPosZ = 0;
			GameState.systemAvailable = true;
			// The zoom drive steps every 10 ms instead of 100.
			AttributeUtil.Add(GameState.addons, 6);
			// One right press moves along the link to system 1 and spends one petroop, 5 down to
			// 4.
			Press(cosmos.Process, i => i.rightKey = true);
			Assert.Equal(1, GameState.inSystem);
			Assert.Equal(4, GameState.petroop);
			// The move finishes once systemAvailable is set again, with the ship at East's x of 3.
			RunUntil(cosmos.Process, () => GameState.systemAvailable);
			Assert.Equal(3, GameState.cosmosPosX);
			Press(cosmos.Process, i => i.fKey = true);
			Assert.Equal(1, GameState.systems[1].flag);
			Press(cosmos.Process, i => i.iKey = true);
			Assert.Equal(1, GameState.location);
			Assert.True(GameState.systems[1].visited);
		}

		[Fact]
		public void AWormholeJumpIntoASmallerSystemDropsTheOldTarget() {
			GameState.systems = new[] { NewSystem("Small", 0, 1), NewSystem("Big", 3, 5) };
			GameState.systems[0].type = GameState.systems[1].type = 3;
			GameState.location = 1;
			// The target is body 4 of the five-body system, an index the one-body system has no
			// body for.
			GameState.targetEntity = GameState.inEntity = 4;
			GameState.wormHoleTargetSystem = 0;
			GameState.centreScale = 3.0f;
			// One Process carries out the wormhole jump to system 0 and drops the target to -1.
			new SystemProcessor(input, beeper).Process();
			Assert.Equal(0, GameState.inSystem);
			Assert.Equal(-1, GameState.targetEntity);
			ProgramState.screenWidth = 128;
			ProgramState.screenHeight = 64;
			Graphics2D.ClearScreenBuffer();
			// Drawing on a 128 by 64 buffer after the jump must finish without throwing.
			new SystemRenderer().Draw();
		}

		[Fact]
		public void TheFirstLandingOnABodyStandsOnItsGround() {
			GameState.location = 1;
			GameState.bodyAvailable = true;
			// Landing from the system view takes one frame, and the first body frame then records
			// the ground under the player.
			Press(new SystemProcessor(input, beeper).Process, i => i.iKey = true);
			Press(body.Process);
			Assert.Equal(98, GameState.transientGroundTile);
		}

		[Fact]
		public void SpaceOnTheDockingPortDocksAtTheStation() {
			// Docking builds the 3D station from the loaded textures.
			Constant.BUILDING_IMAGES.Clear();
			Resource.Load();
			// Ground 104 under the player makes Space dock, reaching perspective 5 at location 2.
			Moon.SetGroundRaw(X, Z, 104);
			Press(body.Process, i => i.spaceKey = true);
			Assert.Equal(5, GameState.perspective);
			Assert.Equal(2, GameState.location);
		}

		[Fact]
		public void ThePumpSellsPetroopUntilTheTankIsFull() {
			Moon.SetGroundRaw(X, Z, 126);
			Moon.ratingScience = 100;
			GameState.petroop = 4;
			int chits = GameState.chits;
			// Trace: at 4 petroop with ground 126 and science 100, Space buys one for 200 chits.
			// At 5 the second press neither fills nor charges.
			Press(body.Process, i => i.spaceKey = true);
			Assert.Equal(5, GameState.petroop);
			Assert.Equal(chits - 200, GameState.chits);
			Press(body.Process, i => i.spaceKey = true);
			Assert.Equal(5, GameState.petroop);
			Assert.Equal(chits - 200, GameState.chits);
		}

		[Fact]
		public void BuildingTakesTheResourcesAndTheTileJoinsTheSimulation() {
			int row = Array.FindIndex(Constant.BUILD_MENU, template => template.tile == Constant.TILE_DWELLING);
			Press(body.Process, i => i.uKey = true);
			// The cursor steps down to the dwelling's row, and the loop is capped at 40 presses so
			// a missing row cannot hang the test.
			for (int i = 0; i < 40 && GameState.buildChoice != row; i++) {
				Press(body.Process, i => i.ctrlDownKey = true);
			}
			Press(body.Process, i => i.enterKey = true);
			Assert.Equal(Constant.TILE_DWELLING, Moon.GetAirRaw(X, Z));
			// 23 and 9 are what is left of the reset inventory after the dwelling's cost.
			Assert.Equal(23, InventoryUtil.GetAmount(GameState.inventory, Constant.ITEM_PLATING));
			Assert.Equal(9, InventoryUtil.GetAmount(GameState.inventory, Constant.ITEM_SUPPORT));
			// The body view adds the current body's working tiles on the next cosmos step.
			Thread.Sleep(60);
			Press(body.Process);
			// The arguments name system 1, body 0 and cell (X, Z).
			Assert.True(GameUtil.TileIsInActiveTiles(1, 0, X, Z));
		}

		[Fact]
		public void BuildingOnABuildingOrWithoutTheResourcesIsRefused() {
			// The wall fills the air of the player's cell, so a built ground still leaves the cell
			// blocked.
			Moon.SetAirRaw(X, Z, Constant.TILE_WALL);
			Press(body.Process, i => i.uKey = true);
			for (int i = 0; i < 40 && GameState.buildChoice != 0; i++) {
				Press(body.Process, i => i.ctrlDownKey = true);
			}
			// The first row is the path, laid as ground, but the wall still stands on the cell.
			Press(body.Process, i => i.enterKey = true);
			Assert.Equal(98, Moon.GetGroundRaw(X, Z));
			Moon.SetAirRaw(X, Z, 0);
			// With the air cleared, taking 25 plating leaves too little for the path, and the
			// ground again stays 98.
			InventoryUtil.Take(GameState.inventory, Constant.ITEM_PLATING, 25);
			Press(body.Process, i => i.enterKey = true);
			Assert.Equal(98, Moon.GetGroundRaw(X, Z));
		}

		[Fact]
		public void DeconstructingTakesTheAirFirstThenTheBuiltGround() {
			Moon.SetGroundRaw(X, Z, Constant.TILE_PATH);
			Moon.SetAirRaw(X, Z, 97);
			// The first T removes the air and keeps the path; the second returns the ground to 98.
			Press(body.Process, i => i.tKey = true);
			Assert.Equal(0, Moon.GetAirRaw(X, Z));
			Assert.Equal(Constant.TILE_PATH, Moon.GetGroundRaw(X, Z));
			Press(body.Process, i => i.tKey = true);
			Assert.Equal(98, Moon.GetGroundRaw(X, Z));
		}

		[Fact]
		public void ToggledOffMachinesLeaveTheSimulation() {
			SetUpMachine(Constant.TILE_MINE, 4);
			GameState.bodyPosX = 10 - 64;
			GameState.bodyPosZ = 10 - 16;
			GameUtil.CheckCosmosForActiveTiles();
			// G toggles the mine off, turning the air to 89, and one pass then drops the cell from
			// the working tiles.
			Press(body.Process, i => i.gKey = true);
			Assert.Equal(89, Moon.GetAirRaw(10, 10));
			processActiveTiles.Invoke(new GameProcessor(input, beeper), null);
			Assert.False(GameUtil.TileIsInActiveTiles(1, 0, 10, 10));
			// A second G restores the mine tile.
			Press(body.Process, i => i.gKey = true);
			Assert.Equal(Constant.TILE_MINE, Moon.GetAirRaw(10, 10));

			// The next scan puts the mine back in the hole it left and a new one after it.
			Moon.SetAirRaw(20, 20, Constant.TILE_MINE);
			GameUtil.CheckCosmosForActiveTiles();
			Assert.True(GameUtil.TileIsInActiveTiles(1, 0, 10, 10));
			Assert.True(GameUtil.TileIsInActiveTiles(1, 0, 20, 20));
		}

		[Fact]
		public void MiningByHandGivesTheGroundAfterTheCountdown() {
			// N starts a countdown, and the ground item is given once mineTick reaches zero.
			Moon.SetGroundRaw(X, Z, Constant.ITEM_SILITZ);
			Press(body.Process, i => i.nKey = true);
			Assert.True(GameState.mineTick > 0);
			RunUntil(body.Process, () => GameState.mineTick == 0);
			Assert.Equal(1, InventoryUtil.GetAmount(GameState.inventory, Constant.ITEM_SILITZ));
		}

		[Fact]
		public void BeamingUpTakesItemsToTheHoldAndCollectiblesToTheirSet() {
			Moon.SetAirRaw(X, Z, Constant.ITEM_RECORD);
			// Enter beams up the air item as a collectible. Space then takes ground 101 as one of
			// item 96 and leaves ground 98.
			Press(body.Process, i => i.enterKey = true);
			Assert.True(AttributeUtil.Contains(GameState.collectibles, Constant.ITEM_RECORD));
			Moon.SetGroundRaw(X, Z, 101);
			Press(body.Process, i => i.spaceKey = true);
			Assert.Equal(1, InventoryUtil.GetAmount(GameState.inventory, 96));
			Assert.Equal(98, Moon.GetGroundRaw(X, Z));
		}

		[Fact]
		public void CollectingAYardTakesEveryCellOfThatItem() {
			for (int i = 0; i < 3; i++) {
				Moon.SetGroundRaw(X + i, Z, Constant.TILE_PARK);
				Moon.SetAirRaw(X + i, Z, Constant.ITEM_IRD_BAR);
			}
			// One L collects all three adjacent park cells holding the same item.
			Press(body.Process, i => i.lKey = true);
			Assert.Equal(3, InventoryUtil.GetAmount(GameState.inventory, Constant.ITEM_IRD_BAR));
			Assert.Equal(0, Moon.GetAirRaw(X + 2, Z));
		}

		[Fact]
		public void ADeepMinerOnMinableGroundPutsItsOreOnTheYard() {
			SetUpMachine(Constant.TILE_MINE, Constant.ITEM_RANIUM);
			RunTiles(new GameProcessor(input, beeper), () => Moon.GetAirRaw(11, 10) != 0);
			// One dig in a hundred turns up hard plating instead.
			Assert.Contains(Moon.GetAirRaw(11, 10), new byte[] { Constant.ITEM_RANIUM, Constant.ITEM_HARD_PLATING });
			// Both input cells end empty, so the dig used the path item and the conduit item.
			Assert.Equal(0, Moon.GetAirRaw(9, 10));
			Assert.Equal(0, Moon.GetAirRaw(10, 11));
		}

		[Fact]
		public void ADeepMinerWithoutItsOrganicsMakesNothing() {
			SetUpMachine(Constant.TILE_MINE, Constant.ITEM_RANIUM);
			// Replacing the ground under the (10, 11) input with plain 98 cuts the feed, and 5000
			// passes leave the yard empty.
			Moon.SetGroundRaw(10, 11, 98);
			RunTiles(new GameProcessor(input, beeper), () => false);
			Assert.Equal(0, Moon.GetAirRaw(11, 10));
		}

		[Fact]
		public void AFactoryWithNothingToConvertKeepsItsInputs() {
			SetUpMachine(Constant.TILE_FACTORY, 98);
			// On plain ground with these inputs, 5000 passes leave both inputs in place and the
			// production rating at 0.
			RunTiles(new GameProcessor(input, beeper), () => false);
			Assert.Equal(97, Moon.GetAirRaw(9, 10));
			Assert.Equal(127, Moon.GetAirRaw(10, 11));
			Assert.Equal(0, Moon.ratingProduction);
		}

		[Fact]
		public void TheRefineryTurnsRawIntoRefined() {
			SetUpMachine(Constant.TILE_REFINERY, 98);
			// Every empty plain cell in the 5 by 5 square around the refinery gets raw potanium to
			// draw from.
			for (int x = 8; x <= 12; x++) {
				for (int z = 8; z <= 12; z++) {
					if (Moon.GetAirRaw(x, z) == 0 && Moon.GetGroundRaw(x, z) == 98) {
						Moon.SetAirRaw(x, z, Constant.ITEM_POTANIUM);
					}
				}
			}
			RunTiles(new GameProcessor(input, beeper), () => Moon.GetAirRaw(11, 10) != 0);
			Assert.Equal(Constant.ITEM_POTANIUM_LATTICE, Moon.GetAirRaw(11, 10));
		}

		[Theory]
		[InlineData(212, 5, Constant.TILE_WALL, false, Constant.TILE_CRYSTAL)]
		[InlineData(213, 5, Constant.TILE_CONDUIT, true, Constant.TILE_EXPLOSION_CHAMBER)]
		[InlineData(214, 3, Constant.TILE_WALL, false, Constant.TILE_FACTORY)]
		[InlineData(215, 5, Constant.TILE_GARDEN, false, Constant.TILE_BIOSPHERE)]
		[InlineData(216, 5, Constant.TILE_SUNLIGHT_ABSORBER, false, Constant.TILE_LAB)]
		public void ASuperStructureFormsFromItsFootprint(byte structure, int size, byte ring, bool ringIsGround, byte centre) {
			// The body count is read before the frame because structure 214 adds three bodies to
			// the system.
			int bodies = GameState.systems[1].entities.Length;
			for (int i = 0; i < size; i++) {
				for (int j = 0; j < size; j++) {
					// Only border cells get the ring; AddTile puts the conduit in the ground and
					// the other rings in the air, as ringIsGround expects.
					if (i == 0 || j == 0 || i == size - 1 || j == size - 1) {
						TileUtil.AddTile(Moon, 20 + i, 10 + j, ring);
					}
				}
			}
			// The centre sits at offset size / 2: (22, 12) for size 5 and (21, 11) for size 3.
			TileUtil.AddTile(Moon, 20 + size / 2, 10 + size / 2, centre);
			Press(body.Process);
			Assert.Equal(structure, Moon.GetAirRaw(20 + size / 2, 10 + size / 2));
			// Forming clears the ring: air back to 0, or ground back to 98 for the conduit ring,
			// checked at the corner (20, 10).
			Assert.Equal(ringIsGround ? 98 : 0, ringIsGround ? Moon.GetGroundRaw(20, 10) : Moon.GetAirRaw(20, 10));
			Assert.Equal(-1, GameState.checkForSuperStructureX);
			if (structure == 214) {
				Assert.Equal(bodies + 3, GameState.systems[1].entities.Length);
			}
		}

		[Fact]
		public void AnIncompleteFootprintFormsNothing() {
			// Two walls beside a factory do not complete any footprint, so the factory stays.
			TileUtil.AddTile(Moon, 20, 10, Constant.TILE_WALL);
			TileUtil.AddTile(Moon, 21, 10, Constant.TILE_WALL);
			TileUtil.AddTile(Moon, 21, 11, Constant.TILE_FACTORY);
			Press(body.Process);
			Assert.Equal(Constant.TILE_FACTORY, Moon.GetAirRaw(21, 11));
			Assert.Equal(-1, GameState.checkForSuperStructureX);
		}

		[Fact]
		public void TheTerraformerGrowsTreesAndGrass() {
			Moon.SetAirRaw(X, Z, 215);
			Press(body.Process, i => i.iKey = true);
			Assert.Equal(1, GameState.userInterface);
			Press(body.Process, i => i.tKey = true);
			Press(body.Process, i => i.gKey = true);
			Press(body.Process, i => i.lKey = true);
			Assert.Equal(0, GameState.userInterface);
			int trees = 0, grass = 0;
			// Ground 101 is counted as trees and 100 as grass across the whole body.
			for (int x = 0; x < Moon.GetWidth(); x++) {
				for (int z = 0; z < Moon.GetEditableDepth(); z++) {
					trees += Moon.GetGroundRaw(x, z) == 101 ? 1 : 0;
					grass += Moon.GetGroundRaw(x, z) == 100 ? 1 : 0;
				}
			}
			Assert.True(trees > 0 && grass > 0);
		}

		[Fact]
		public void TheEnergyFunnelChargesFromTheSunAndFiresAtTheAimedBody() {
			Moon.SetAirRaw(X, Z, 216);
			Moon.ratingScience = 100;
			Press(body.Process, i => i.iKey = true);
			Assert.Equal(2, GameState.userInterface);
			// With science at 100, F charges the funnel to 217 and leaves East with no sun.
			Press(body.Process, i => i.fKey = true);
			Assert.Equal(217, Moon.GetAirRaw(X, Z));
			Assert.False(GameUtil.SystemHasSun(GameState.systems[1]));
			// Aim one system west, then at its first body, and fire.
			Press(body.Process, i => i.leftKey = true);
			Assert.Equal(0, GameState.energyFunnelAimSystem);
			Press(body.Process, i => i.iKey = true);
			Press(body.Process, i => i.pKey = true);
			Assert.Null(GameState.systems[0].entities[0]);
			Assert.Equal(216, Moon.GetAirRaw(X, Z));
			Assert.Equal(0, GameState.userInterface);
		}

		[Fact]
		public void HivesComeOnPlainGround() {
			// At a clock of 700, one frame places exactly one air 205 on the plain moon.
			GameState.cosmosClock = 700;
			Press(body.Process);
			int hives = 0;
			for (int x = 0; x < Moon.GetWidth(); x++) {
				for (int z = 0; z < Moon.GetEditableDepth(); z++) {
					hives += Moon.GetAirRaw(x, z) == 205 ? 1 : 0;
				}
			}
			Assert.Equal(1, hives);
		}

		[Fact]
		public void OnlyEmptyAirIsPassable() {
			Assert.True(TileUtil.TileIsPassable(0));
			Assert.True(TileUtil.TileIsPassable(15));
			// Every item a machine puts down or picks up, and the value read off the map.
			foreach (byte tile in new byte[] { 1, 16, 33, 45, 64, 65, 97, 127, 128, 144, 204, 255 }) {
				Assert.False(TileUtil.TileIsPassable(tile));
			}
		}
	}
}
