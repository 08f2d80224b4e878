/*
 * Drives the bar's three arcade games through their own processors one frame at a time, using
 * Press and RunUntil from FrameTests, and then reads the outcome back from static state:
 * GameState, SpacejackGameState, MazeBaseGameState and the RockBlasterProcessor fields. That state
 * is static and outlives each test, so each test first resets what it relies on. It does so either
 * through the utility resets or by writing small hand-made maps, hands and rocks straight into
 * that state. The test that plays a whole maze level uses Route, a breadth-first search over the
 * tile grid, and Walk, which turns the player and steps along that route.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.MazeBase;
using Game.RockBlaster;
using Game.Spacejack;
using Xunit;

namespace Game {
	/// <summary>
	/// The bar's arcade games: Spacejack hands and rounds, Maze Base levels and Rock Blaster hits,
	/// each driven through the game's own processors a frame at a time.
	/// </summary>
	public class ArcadeTests : FrameTests {
		/// <summary>
		/// xUnit builds a new instance for each test, so this runs before every one and puts
		/// settings and the player back to defaults, whatever an earlier test left in the static
		/// state.
		/// </summary>
		public ArcadeTests() {
			InitialisationUtil.ResetSettings();
			GameUtil.ResetPlayer();
		}

		[Fact]
		public void AcesCountBothWaysAndABustHandRanksLast() {
			// The two trailing nulls are empty slots that the hand helpers pass over.
			Card[] hand = { new Card(0, true, 0, 0, 0, 0, false), new Card(12, true, 0, 0, 0, 0, false),
				new Card(13, true, 0, 0, 0, 0, false), null, null };
			int[] totals = MiniGameUtil.GetTotalsWithAces(hand);
			// Sorted before comparing, so only the set of totals is checked and not the order the
			// helper lists them in; four totals are what two aces and a ten-valued card give:
			// 1+1+10, 11+1+10 twice and 11+11+10.
			Assert.Equal(new[] { 12, 22, 22, 32 }, totals.OrderBy(t => t));
			// Only 12 stays at or under the goal, so it is the closest; 22 and 32 already go past
			// it.
			Assert.Equal(12, MiniGameUtil.GetClosestTotal(totals, SpacejackConstant.GOAL_VALUE));
			Assert.Equal(12, MiniGameUtil.GetLowestTotal(totals));
			// A hand whose only total is over the goal scores 0, which ranks it below any hand
			// that stays under.
			Assert.Equal(0, MiniGameUtil.GetClosestTotal(new[] { 25 }, SpacejackConstant.GOAL_VALUE));
		}

		[Fact]
		public void ASpacejackRoundPaysThePotAndTheNextRoundDealsAgain() {
			var spacejack = new SpacejackProcessor(input, new Beeper());
			MiniGameUtil.ResetSpacejack();
			// A large stake keeps the bet from failing for lack of chits.
			GameState.chits = 100000;
			Press(spacejack.Process, i => i.hKey = true);
			// Waiting for DRAW makes sure the deal has finished before the faces below overwrite
			// it.
			RunUntil(spacejack.Process, () => SpacejackGameState.mode == SpacejackConstant.DRAW);
			// Blackjack for the bottom player; the others hold 17, 16 and 15, too little to bet.
			byte[] faces = { 0, 12, 25, 19, 38, 31, 51, 43 };
			Card[][] hands = { SpacejackGameState.playerBottomHand, SpacejackGameState.playerLeftHand,
				SpacejackGameState.playerTopHand, SpacejackGameState.playerRightHand };
			// i / 2 picks the hand and i % 2 its slot, so the faces go in pairs to bottom, left,
			// top and right.
			for (int i = 0; i < 8; i++) hands[i / 2][i % 2].face = faces[i];
			Press(spacejack.Process, i => i.bKey = true);
			// Waiting for BET with halt clear lets the opponents finish their turn before the next
			// key is read.
			RunUntil(spacejack.Process, () => SpacejackGameState.mode == SpacejackConstant.BET && !SpacejackGameState.halt);
			Press(spacejack.Process, i => i.iKey = true);
			Press(spacejack.Process, i => i.pKey = true);
			RunUntil(spacejack.Process, () => SpacejackGameState.mode == SpacejackConstant.REVEAL);
			// Taken just before the payout, so the check below measures the pot alone.
			int chits = GameState.chits;
			// The pot drops to 0 once it has been paid out; lastPot keeps the amount for the
			// checks that follow.
			RunUntil(spacejack.Process, () => SpacejackGameState.pot == 0);
			Assert.Equal(SpacejackConstant.BOTTOM_PLAYER, SpacejackGameState.playerWon);
			Assert.True(SpacejackGameState.lastPot > 0);
			Assert.Equal(chits + SpacejackGameState.lastPot, GameState.chits);

			// These two key frames start a new round; a full deal of eight cards, two to each
			// hand, shows the old cards were cleared rather than added to.
			Press(spacejack.Process, i => i.pKey = true);
			Press(spacejack.Process, i => i.hKey = true);
			RunUntil(spacejack.Process, () => SpacejackGameState.mode == SpacejackConstant.DRAW);
			Assert.Equal(8, SpacejackGameState.cards.Count(card => card != null));
			Assert.All(hands, hand => Assert.Equal(2, hand.Count(card => card != null)));

			// An opponent far below its limit still takes one card a halt: from an empty hand only
			// an ace would stop a second one in the same call.
			for (int round = 0; round < 5; round++) {
				// Each pass resets and jumps straight to the opponents' draw for a single frame;
				// five passes keep one lucky draw from passing the check alone.
				MiniGameUtil.ResetSpacejack();
				SpacejackGameState.mode = SpacejackConstant.OTHER_PLAYERS_DRAW;
				Press(spacejack.Process);
				Assert.Equal(1, SpacejackGameState.playerLeftLastCard);
			}
		}

		/// <summary>
		/// The tiles from the player to the nearest tile that is the target, through open tiles
		/// only, or null.
		/// </summary>
		private static List<(int x, int z)> Route(Func<int, int, bool> target) {
			// Maps each reached tile to the tile it was reached from; the start maps to (-1, -1)
			// so it counts as visited and ends the walk back.
			var from = new Dictionary<(int, int), (int, int)>();
			var queue = new Queue<(int x, int z)>();
			queue.Enqueue((GameState.player3dX, GameState.player3dZ));
			from[(GameState.player3dX, GameState.player3dZ)] = (-1, -1);
			while (queue.Count > 0) {
				var (x, z) = queue.Dequeue();
				// The player's own tile never counts as the target, so a returned route always has
				// at least one step.
				if (target(x, z) && (x, z) != (GameState.player3dX, GameState.player3dZ)) {
					var route = new List<(int x, int z)>();
					// Follows the predecessors back to the start, inserting at the front, so the
					// list runs from the first step to the target and leaves out the start tile.
					for (var tile = (x, z); tile != (GameState.player3dX, GameState.player3dZ); tile = from[tile]) route.Insert(0, tile);
					return route;
				}
				short wall = GameState.wall3dTiles[x, z];
				// A door is reached but not searched past unless the player already stands in it,
				// so a door can only be the last tile of a route.
				if ((x, z) != (GameState.player3dX, GameState.player3dZ) && MiniGameUtil.WallIsDoor(wall)) continue;
				foreach (var next in new[] { (x + 1, z), (x - 1, z), (x, z + 1), (x, z - 1) }) {
					// Neighbours are read without a bounds check, so the search relies on the
					// outermost tiles of the map never being passable.
					if (!from.ContainsKey(next) && MiniGameUtil.WallIsPassable(GameState.wall3dTiles[next.Item1, next.Item2])) {
						from[next] = (x, z);
						queue.Enqueue(next);
					}
				}
			}
			// Null lets the caller fall through its ?? chain to the next kind of target.
			return null;
		}

		/// <summary>
		/// True if a 3D entity of that type stands on the tile; null slots in entities3d are
		/// skipped.
		/// </summary>
		private static bool Holds(byte type, int x, int z) {
			return GameState.entities3d.Any(e => e != null && e.type == type && e.tileX == x && e.tileZ == z);
		}

		/// <summary>
		/// Turns right until facing the next tile, beats any alien on it and steps onto it.
		/// </summary>
		private void Walk(MazeBaseProcessor maze, int x, int z) {
			int dx = x - GameState.player3dX, dz = z - GameState.player3dZ;
			// Turns the one-tile step into a heading: +z is 0, +x is 2, -z is 4 and anything else,
			// meant to be -x, is 6, so the target must be one of the four neighbours.
			byte heading = (byte)(dz == 1 ? 0 : dx == 1 ? 2 : dz == -1 ? 4 : 6);
			while (GameState.player3dDirection != heading) Press(maze.Process, i => i.dKey = true);
			if (Holds(Id.ALIEN_3D, x, z)) {
				// Space is only pressed once swordPosition is back at 0, the value the test treats
				// as ready to strike the alien on the tile.
				RunUntil(maze.Process, () => MazeBaseGameState.swordPosition == 0);
				Press(maze.Process, i => i.spaceKey = true);
			}
			Press(maze.Process, i => i.wKey = true);
			// The goal itself leads on to the next level's start.
			Assert.True((x, z) == (GameState.player3dX, GameState.player3dZ) || MazeBaseGameState.level > 0);
		}

		[Fact]
		public void AMazeLevelCanBeWalkedFromTheStartToTheGoal() {
			// Slot 16 gets a blank 32 by 32 texture and the other 47 slots stay null, so the maze
			// runs without loaded resources.
			Resource.textures = new Texture[48];
			Resource.textures[16] = new Texture(new short[32, 32], 32, 32, Constant.MATERIAL_DIFFUSE);
			MiniGameUtil.ResetMazeBase();
			var maze = new MazeBaseProcessor(input, new Beeper());
			Press(maze.Process, i => i.nKey = true);
			Assert.Equal(MazeBaseConstant.STATE_GAME, MazeBaseGameState.state);
			// Heads for the goal if it is open, else for a key, else through a door with a key.
			while (MazeBaseGameState.level == 0) {
				// Targets in order of preference: the goal, then a key, then, only while a key is
				// held, a door; the route is rebuilt after each one is walked, since picking up a
				// key or opening a door changes what can be reached.
				var route = Route((x, z) => GameState.wall3dTiles[x, z] == Id3d.GOAL_3D) ??
					Route((x, z) => Holds(Id.KEY_3D, x, z)) ??
					(MazeBaseGameState.keys > 0 ? Route((x, z) => MiniGameUtil.WallIsDoor(GameState.wall3dTiles[x, z])) : null);
				// No route to any target means the level cannot be finished this way, so the test
				// fails here instead of looping forever.
				Assert.NotNull(route);
				foreach (var (x, z) in route) Walk(maze, x, z);
			}
			Assert.Equal(MazeBaseConstant.STATE_GAME, MazeBaseGameState.state);
			// Reaching the goal of level 0 puts the player on the next level's starting tile, in
			// both x and z.
			Assert.Equal((MazeBaseConstant.MAP_STARTING_POINT, MazeBaseConstant.MAP_STARTING_POINT), (GameState.player3dX, GameState.player3dZ));
		}

		[Fact]
		public void TheGoalOfTheFifthLevelWinsTheRun() {
			MiniGameUtil.ResetMazeBase();
			MazeBaseGameState.state = MazeBaseConstant.STATE_GAME;
			// Levels count from 0, so 4 is the fifth.
			MazeBaseGameState.level = 4;
			// A 3 by 3 map, all open apart from the goal at (1, 2), directly ahead of the player
			// at (1, 1) facing heading 0, which is +z.
			GameState.wall3dTiles = new short[3, 3];
			GameState.wall3dTiles[1, 2] = Id3d.GOAL_3D;
			// One null slot, so the step meets no entity.
			GameState.entities3d = new Entity3D[1];
			GameState.player3dX = GameState.player3dZ = 1;
			GameState.player3dDirection = 0;
			Press(new MazeBaseProcessor(input, new Beeper()).Process, i => i.wKey = true);
			// The fifth goal ends the run with STATE_WIN instead of loading another level.
			Assert.Equal(MazeBaseConstant.STATE_WIN, MazeBaseGameState.state);
		}

		[Fact]
		public void ADoorOpensOnlyWithAKeyAndUsesIt() {
			MiniGameUtil.ResetMazeBase();
			MazeBaseGameState.state = MazeBaseConstant.STATE_GAME;
			GameState.wall3dTiles = new short[3, 3];
			GameState.floor3dTiles = new short[3, 3];
			GameState.ceiling3dTiles = new short[3, 3];
			// The door is the tile straight ahead, laid out as in the goal test.
			GameState.wall3dTiles[1, 2] = Id3d.DOOR_3D;
			GameState.entities3d = new Entity3D[1];
			GameState.player3dX = GameState.player3dZ = 1;
			GameState.player3dDirection = 0;
			var maze = new MazeBaseProcessor(input, new Beeper());
			Press(maze.Process, i => i.wKey = true);
			// With no key the step is refused and the player stays at z = 1.
			Assert.Equal(1, GameState.player3dZ);
			MazeBaseGameState.keys = 1;
			Press(maze.Process, i => i.wKey = true);
			// With one key the step goes through: the key is spent and the door tile is cleared to
			// EMPTY_3D.
			Assert.Equal(2, GameState.player3dZ);
			Assert.Equal(0, MazeBaseGameState.keys);
			Assert.Equal(Id3d.EMPTY_3D, GameState.wall3dTiles[1, 2]);
		}

		[Fact]
		public void ABulletThatMeetsARockTakesItsHealthAndScores() {
			var rockBlaster = new RockBlasterProcessor(input, new Beeper());
			// These four key frames get a game running with a bullet in flight, which the rock
			// placed below then meets.
			Press(rockBlaster.Process, i => i.lKey = true);
			Press(rockBlaster.Process, i => i.nKey = true);
			Press(rockBlaster.Process, i => i.rightKey = true);
			Press(rockBlaster.Process, i => i.spaceKey = true);
			// Clears the rocks the game made so only the one set here can be hit; its last
			// argument, 2, is the health the checks count down from.
			Array.Clear(RockBlasterProcessor.rocks);
			RockBlasterProcessor.rocks[0] = new Rock(3, 0, 0, 0, 2);
			rockBlaster.Step();
			rockBlaster.Step();
			Assert.Equal(1, RockBlasterProcessor.rocks[0].health);
			Assert.Equal(RockBlasterProcessor.SCORE_PER_HIT, RockBlasterProcessor.score);
			// The hit also leaves a second rock of health 1 besides the struck one, which the
			// search tells apart by reference.
			Assert.Contains(RockBlasterProcessor.rocks, rock => rock != null && rock != RockBlasterProcessor.rocks[0] && rock.health == 1);
		}

		[Fact]
		public void ARockOnTheShipEndsTheGameAndABetterScoreIsKept() {
			var rockBlaster = new RockBlasterProcessor(input, new Beeper());
			Press(rockBlaster.Process, i => i.lKey = true);
			Press(rockBlaster.Process, i => i.nKey = true);
			Array.Clear(RockBlasterProcessor.rocks);
			RockBlasterProcessor.rocks[0] = new Rock(1, 0, -1, 0, 1);
			// A score one above the record, so the single Step shows both the game ending and the
			// record being replaced.
			RockBlasterProcessor.score = GameState.rockBlasterHighScore + 1;
			rockBlaster.Step();
			Assert.Equal(RockBlasterProcessor.STATE_OVER, RockBlasterProcessor.state);
			// The high score takes the run's score because it is higher.
			Assert.Equal(RockBlasterProcessor.score, GameState.rockBlasterHighScore);
		}
	}
}
