namespace Game.MazeBase {
	/// <summary>
	/// Runs the Maze Base cabinet once per tick. N starts a run. In the maze W or ↑ steps forward,
	/// S or ↓ steps back, A or ← and D or → turn, and Space or Z swings the sword at the tile
	/// ahead. A door opens with a key, points and keys are picked up by walking onto them, and an
	/// alien next to the player hits it once a second. The goal leads to the next level, and after
	/// the fifth the run is won; no health left loses it. B goes back to the new-game screen.
	/// </summary>
	internal class MazeBaseProcessor {
		private Input input;
		private Beeper beeper;
		private long lastAlienUpdate;
		private long lastAnimationUpdate;
		private readonly global::System.Random random = new global::System.Random();

		public MazeBaseProcessor(Input input, Beeper beeper) {
			this.input = input;
			this.beeper = beeper;
		}

		public void Process() {
			if (ProgramState.keyLock || ProgramState.typing) {
				if (MazeBaseGameState.state == MazeBaseConstant.STATE_GAME) Animate();
				return;
			}
			switch (MazeBaseGameState.state) {
				case MazeBaseConstant.STATE_NEW_GAME:
					if (input.nKey) {
						beeper.BeepAcknowledge();
						NewMap();
					}
					break;
				case MazeBaseConstant.STATE_GAME:
					if (input.wKey || input.upKey) Step(1);
					if (input.sKey || input.downKey) Step(-1);
					if (input.aKey || input.leftKey) Turn(-2);
					if (input.dKey || input.rightKey) Turn(2);
					if ((input.spaceKey || input.zKey) && MazeBaseGameState.swordPosition == 0) Swing();
					Animate();
					break;
				case MazeBaseConstant.STATE_WIN:
				case MazeBaseConstant.STATE_LOSE:
					if (input.bKey) {
						beeper.BeepAcknowledge();
						MiniGameUtil.ResetMazeBase();
					}
					break;
			}
		}

		/// <summary>
		/// Builds the current level's maze; the renderer skips the 3D view while it is rebuilt.
		/// </summary>
		private void NewMap() {
			GameState.recalculating3dGeometry = true;
			MazeBaseGenerationUtil.CreateNewMap();
			GameState.recalculating3dGeometry = false;
		}

		private void Turn(int by) {
			GameState.player3dDirection = (byte)((GameState.player3dDirection + by + 8) % 8);
			GameUtil.UpdateCamera();
		}

		/// <summary>
		/// The tile ahead along the heading: 0 is Z+, 2 is X+, 4 is Z- and 6 is X-.
		/// </summary>
		private static void GetAhead(int sign, out int x, out int z) {
			x = GameState.player3dX;
			z = GameState.player3dZ;
			switch (GameState.player3dDirection) {
				case 0: z += sign; break;
				case 2: x += sign; break;
				case 4: z -= sign; break;
				case 6: x -= sign; break;
			}
		}

		private void Step(int sign) {
			GetAhead(sign, out int x, out int z);
			short wall = GameState.wall3dTiles[x, z];
			if (!MiniGameUtil.WallIsPassable(wall) || GetEntity(Id.ALIEN_3D, x, z) != null) {
				beeper.BeepError();
				return;
			}
			if (MiniGameUtil.WallIsDoor(wall)) {
				if (MazeBaseGameState.keys == 0) {
					beeper.BeepError();
					return;
				}
				MazeBaseGameState.keys--;
				GameState.wall3dTiles[x, z] = Id3d.EMPTY_3D;
				GameState.recalculating3dGeometry = true;
				GeometryUtil.CalculateGeometry(ref MazeBaseGameState.geometry);
				GameState.recalculating3dGeometry = false;
				Flash(6);
			}
			GameState.player3dX = x;
			GameState.player3dZ = z;
			GameUtil.UpdateCamera();

			// Every entity on the tile is picked up, since points can share a tile.
			for (int i = 0; i < GameState.entities3d.Length; i++) {
				Entity3D entity = GameState.entities3d[i];
				if (entity == null || entity.tileX != x || entity.tileZ != z) continue;
				if (entity.type == Id.POINTS_3D) MazeBaseGameState.points++;
				if (entity.type == Id.KEY_3D) MazeBaseGameState.keys++;
				GameState.entities3d[i] = null;
				beeper.BeepMessage();
				Flash(10);
			}

			if (wall == Id3d.GOAL_3D) {
				beeper.BeepAcknowledge();
				if (MazeBaseGameState.level + 1 >= MazeBaseConstant.POINTS_PER_LEVEL.Length) {
					MazeBaseGameState.state = MazeBaseConstant.STATE_WIN;
				} else {
					MazeBaseGameState.level++;
					NewMap();
				}
			}
		}

		/// <summary>
		/// Raises the sword; an alien on the tile ahead is beaten.
		/// </summary>
		private void Swing() {
			MazeBaseGameState.swordPosition = 8;
			GetAhead(1, out int x, out int z);
			Entity3D alien = GetEntity(Id.ALIEN_3D, x, z);
			if (alien != null) {
				GameState.entities3d[global::System.Array.IndexOf(GameState.entities3d, alien)] = null;
				beeper.BeepAcknowledge();
				Flash(15);
			}
		}

		private static Entity3D GetEntity(byte type, int x, int z) {
			foreach (Entity3D entity in GameState.entities3d) {
				if (entity != null && entity.type == type && entity.tileX == x && entity.tileZ == z) return entity;
			}
			return null;
		}

		private static void Flash(short colour) {
			MazeBaseGameState.vignetteColour = colour;
			MazeBaseGameState.vignetteTicks = 10;
		}

		/// <summary>
		/// Aliens beside the player hit it once a second; every 50 ms the sword sinks, the frame
		/// fades and Harold sometimes changes his look.
		/// </summary>
		private void Animate() {
			long currentTime = ProgramUtil.GetMillis();
			if (currentTime >= lastAlienUpdate + 1000) {
				lastAlienUpdate = currentTime;
				int x = GameState.player3dX;
				int z = GameState.player3dZ;
				if (GetEntity(Id.ALIEN_3D, x + 1, z) != null || GetEntity(Id.ALIEN_3D, x - 1, z) != null ||
					GetEntity(Id.ALIEN_3D, x, z + 1) != null || GetEntity(Id.ALIEN_3D, x, z - 1) != null) {
					MazeBaseGameState.health--;
					beeper.BeepError();
					Flash(4);
					if (MazeBaseGameState.health <= 0) MazeBaseGameState.state = MazeBaseConstant.STATE_LOSE;
				}
			}
			if (currentTime >= lastAnimationUpdate + 50) {
				lastAnimationUpdate = currentTime;
				if (MazeBaseGameState.swordPosition > 0) MazeBaseGameState.swordPosition--;
				if (MazeBaseGameState.vignetteTicks > 0) MazeBaseGameState.vignetteTicks--;
				if (random.Next(40) == 0) MazeBaseGameState.cattoFrame = GameUtil.GetRandomFrame(1);
			}
		}
	}
}
