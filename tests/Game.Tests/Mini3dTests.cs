using System;
using Xunit;

namespace Game {
	/// <summary>
	/// The first-person view: the station promenade as docking and walking join it, and the
	/// renderer on small grids.
	/// </summary>
	public class Mini3dTests {
		public Mini3dTests() {
			InitialisationUtil.ResetSettings();
			ProgramState.screenWidth = 40;
			ProgramState.screenHeight = 20;
			GameState.detail3dLevel = 1;
			GameState.fov = 100.62241826252883;
			GameState.entities3d = null;
			// Each slot gets one plain colour (slot % 15 + 1) that no shading changes.
			Resource.textures = new Texture[48];
			for (short slot = 0; slot < 48; slot++) {
				short[,] bitmap = new short[32, 32];
				for (int x = 0; x < 32; x++) {
					for (int y = 0; y < 32; y++) bitmap[x, y] = (short)(slot % 15 + 1);
				}
				Resource.textures[slot] = new Texture(bitmap, 32, 32, Constant.MATERIAL_EMISSIVE);
			}
			Graphics2D.ClearScreenBuffer();
			Graphics3D.SetUp(40, 20, 0, 0);
		}

		/// <summary>
		/// A 5 by 5 grid, open inside, with wall id 1 (texture 0) across z = 4 and wall id 10
		/// (texture 9) across z = 0, the camera on tile (2, 2).
		/// </summary>
		private static Map3D BuildRoom(short front, short back) {
			GameState.wall3dTiles = new short[5, 5];
			GameState.floor3dTiles = new short[5, 5];
			GameState.ceiling3dTiles = new short[5, 5];
			for (int x = 0; x < 5; x++) {
				GameState.wall3dTiles[x, 4] = front;
				GameState.wall3dTiles[x, 0] = back;
			}
			GameState.camera3dX = 16;
			GameState.camera3dZ = 16;
			Map3D map = null;
			GeometryUtil.CalculateGeometry(ref map);
			return map;
		}

		private static string Snapshot() {
			var text = new global::System.Text.StringBuilder();
			for (int y = 0; y < 20; y++) {
				for (int x = 0; x < 40; x++) {
					ColouredChar cell = Graphics2D.GetCell(x, y);
					text.Append(cell.Character).Append(cell.FrontColour).Append(cell.BackColour);
				}
			}
			return text.ToString();
		}

		[Fact]
		public void AWallAheadFillsTheCentreColumnWithItsColours() {
			GameState.camera3dAngleY = 0;
			Graphics3D.Render3D(BuildRoom(1, 0), false);
			Assert.False(GameState.recalculating3dGeometry);
			// Texture 0 is colour 1; the wall two tiles ahead covers the middle rows, not the top.
			Assert.Equal(1, Graphics2D.GetCell(20, 10).BackColour);
			Assert.Equal(1, Graphics2D.GetCell(20, 7).BackColour);
			Assert.Equal(0, Graphics2D.GetCell(20, 0).BackColour);

			Graphics2D.ClearScreenBuffer();
			Graphics3D.Render3D(BuildRoom(0, 0), false);
			Assert.Equal(0, Graphics2D.GetCell(20, 10).BackColour);
		}

		[Fact]
		public void TurningHalfATurnShowsTheWallBehind() {
			Map3D map = BuildRoom(1, 10);
			GameState.camera3dAngleY = 180;
			Graphics3D.Render3D(map, false);
			Assert.Equal(10, Graphics2D.GetCell(20, 10).BackColour);
			// The station's yaw runs past 360 unwrapped.
			GameState.camera3dAngleY = 360;
			Graphics3D.Render3D(map, false);
			Assert.Equal(1, Graphics2D.GetCell(20, 10).BackColour);
		}

		[Fact]
		public void FloorsAndCeilingsAreDrawnFromTheirIds() {
			Map3D map = BuildRoom(0, 0);
			for (int x = 0; x < 5; x++) {
				for (int z = 0; z < 5; z++) {
					GameState.floor3dTiles[x, z] = 26;
					GameState.ceiling3dTiles[x, z] = Id3d.CLOUDS_WHITE_3D;
				}
			}
			GeometryUtil.CalculateGeometry(ref map);
			Graphics3D.Render3D(map, true);
			// Floor 26 is texture 26 (colour 12); the maze's white clouds borrow texture 42 (colour 13).
			Assert.Equal(12, Graphics2D.GetCell(20, 19).BackColour);
			Assert.Equal(13, Graphics2D.GetCell(20, 0).BackColour);
		}

		[Fact]
		public void AnEntityAheadIsDrawnStandingOnTheFloor() {
			Map3D map = BuildRoom(0, 0);
			GameState.camera3dAngleY = 0;
			GameState.entities3d = new Entity3D[4];
			GameState.entities3d[2] = new Entity3D(Id.ALIEN_3D, 2, 3);
			Graphics3D.Render3D(map, true);
			// Texture 23 is colour 9; the sprite stands below the eye, not above it.
			Assert.Equal(9, Graphics2D.GetCell(20, 12).BackColour);
			Assert.Equal(0, Graphics2D.GetCell(20, 8).BackColour);
		}

		[Fact]
		public void ANewMazeIsDrawnFromItsOwnMap() {
			MiniGameUtil.ResetMazeBase();
			Graphics3D.SetUp(40, 20, 0, 0);
			MazeBase.MazeBaseGenerationUtil.CreateNewMap();
			Assert.False(GameState.recalculating3dGeometry);
			Graphics3D.Render3D(MazeBase.MazeBaseGameState.geometry, true);
			// The level 1 floor, grass, borrows texture 27 (colour 13).
			Assert.Equal(13, Graphics2D.GetCell(20, 19).BackColour);
		}

		[Fact]
		public void EveryTileOnTheRingIsOpenInBothPorts() {
			for (double angle = 0; angle < 360; angle += 0.5) {
				int x = (int)Math.Floor((24 - 16 * Math.Cos(angle * Constant.DEGREES_TO_RADIANS) + 4) / 8);
				int z = (int)Math.Floor((24 + 16 * Math.Sin(angle * Constant.DEGREES_TO_RADIANS) + 4) / 8);
				Assert.Equal(0, Constant.STATION_3D_WALLS[x, z]);
				Assert.Equal(0, Constant.PIRATE_STATION_3D_WALLS[x, z]);
			}
		}

		[Fact]
		public void DockedPromenadeTurnsAsTheRingIsWalkedAndF4ChangesTheDetail() {
			GameUtil.ResetPlayer();
			var system = new System("Test", 5, 0, 0, 3);
			system.entities[1] = new Entity("Port", 7, 0, 20, 0);
			GameState.systems = new System[] { system };
			GameState.systemCount = 1;
			GameState.inSystem = 0;
			GameState.inEntity = 1;
			ProgramState.mode = Constant.PROGRAM_MODE_GAME;
			GameUtil.SetUp3DSpaceStation(false);
			Graphics3D.SetUp(40, 20, 0, 0);
			GameState.location = 2;
			GameState.perspective = 5;
			GameState.room = 5;
			GameState.stationTorusAngle = 0;
			var input = new Input();
			var game = new GameProcessor(input, new Beeper());
			var renderer = new StationRenderer();
			Action<Action<Input>> press = key => {
				ProgramState.keyLock = false;
				key(input);
				game.Process();
				input.Reset();
			};

			press(i => { });
			renderer.Draw3D(false);
			string start = Snapshot();
			// Looking along the walk from angle 0, the corner wall (1, 5), id 1 = texture 0, is ahead.
			Assert.Equal(1, Graphics2D.GetCell(20, 10).BackColour);
			for (int step = 0; step < 40; step++) press(i => i.wKey = true);
			Graphics2D.ClearScreenBuffer();
			renderer.Draw3D(false);
			Assert.Equal(40, GameState.stationTorusAngle);
			Assert.NotEqual(start, Snapshot());

			string medium = Snapshot();
			press(i => i.f4Key = true);
			Assert.Equal(2, GameState.detail3dLevel);
			Graphics2D.ClearScreenBuffer();
			renderer.Draw3D(false);
			Assert.NotEqual(medium, Snapshot());
		}
	}
}
