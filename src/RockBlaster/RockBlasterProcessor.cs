namespace Game.RockBlaster {
	/// <summary>
	/// Runs the Rock Blaster cabinet: a ship in an 80 by 40 field shoots the rocks that drift in
	/// from its edges. N starts a game; W or ↑, D or →, S or ↓ and A or ← move the ship and turn it
	/// that way, and Space or Z fires ahead. A hit rock breaks into two smaller pieces until the
	/// smallest is gone, and every hit scores. A rock that reaches the ship ends the game, and a
	/// score above GameState.rockBlasterHighScore becomes the high score. The state is static so
	/// the renderer can read it; leaving with L puts the cabinet back on its start screen.
	/// </summary>
	internal class RockBlasterProcessor {
		public const byte STATE_NEW_GAME = 0;
		public const byte STATE_GAME = 1;
		public const byte STATE_OVER = 2;

		/// <summary>
		/// The field reaches this far left and right, and up and down, of its centre.
		/// </summary>
		public const int FIELD_HALF_WIDTH = 39;
		public const int FIELD_HALF_HEIGHT = 19;
		public const int SCORE_PER_HIT = 25;

		public static byte state;
		public static int score;
		public static int shipX;
		public static int shipY;
		/// <summary>
		/// The ship's heading, the same four directions as a bullet's: 0 up, 1 right, 2 down, 3 left.
		/// </summary>
		public static byte shipDirection;
		/// <summary>
		/// Pools: a bullet with no ticks left and a rock with no health are free slots.
		/// </summary>
		public static readonly Bullet[] bullets = new Bullet[16];
		public static readonly Rock[] rocks = new Rock[32];

		private Input input;
		private Beeper beeper;
		private long lastStepUpdate;
		private long lastRockUpdate;
		private readonly global::System.Random random = new global::System.Random();

		public RockBlasterProcessor(Input input, Beeper beeper) {
			this.input = input;
			this.beeper = beeper;
		}

		public void Process() {
			if (input.lKey) {
				state = STATE_NEW_GAME;
				return;
			}
			if (state != STATE_GAME) {
				if (input.nKey && !ProgramState.keyLock && !ProgramState.typing) NewGame();
				return;
			}
			if (!ProgramState.keyLock && !ProgramState.typing) {
				if (input.wKey || input.upKey) Move(0, 0, -1);
				if (input.dKey || input.rightKey) Move(1, 1, 0);
				if (input.sKey || input.downKey) Move(2, 0, 1);
				if (input.aKey || input.leftKey) Move(3, -1, 0);
				if (input.spaceKey || input.zKey) Fire();
			}
			long currentTime = ProgramUtil.GetMillis();
			if (currentTime >= lastRockUpdate + global::System.Math.Max(500, 2000 - score)) {
				lastRockUpdate = currentTime;
				SpawnRock();
			}
			if (currentTime >= lastStepUpdate + 25) {
				lastStepUpdate = currentTime;
				Step();
			}
		}

		private void NewGame() {
			beeper.BeepAcknowledge();
			state = STATE_GAME;
			score = 0;
			shipX = shipY = 0;
			shipDirection = 0;
			foreach (Bullet bullet in bullets) if (bullet != null) bullet.ticks = 0;
			foreach (Rock rock in rocks) if (rock != null) rock.health = 0;
		}

		private void Move(byte direction, int dx, int dy) {
			shipDirection = direction;
			if (global::System.Math.Abs(shipX + dx) <= FIELD_HALF_WIDTH) shipX += dx;
			if (global::System.Math.Abs(shipY + dy) <= FIELD_HALF_HEIGHT) shipY += dy;
		}

		private void Fire() {
			for (int i = 0; i < bullets.Length; i++) {
				if (bullets[i] == null) {
					bullets[i] = new Bullet(shipDirection, shipX, shipY);
				} else if (bullets[i].ticks <= 0) {
					bullets[i].Initialise(shipDirection, shipX, shipY);
				} else {
					continue;
				}
				beeper.Beep(880, 10);
				return;
			}
		}

		/// <summary>
		/// A rock of 1 to 3 hits enters at a random point of a random edge, drifting inwards.
		/// </summary>
		private void SpawnRock() {
			int side = random.Next(4);
			float along = (float)(random.NextDouble() * 2 - 1);
			float drift = (float)(random.NextDouble() - 0.5) * 0.3f;
			float speed = 0.1f + (float)random.NextDouble() * 0.2f;
			int health = 1 + random.Next(3);
			switch (side) {
				case 0: AddRock((int)(along * FIELD_HALF_WIDTH), -FIELD_HALF_HEIGHT, drift, speed / 2, health); break;
				case 1: AddRock(FIELD_HALF_WIDTH, (int)(along * FIELD_HALF_HEIGHT), -speed, drift / 2, health); break;
				case 2: AddRock((int)(along * FIELD_HALF_WIDTH), FIELD_HALF_HEIGHT, drift, -speed / 2, health); break;
				case 3: AddRock(-FIELD_HALF_WIDTH, (int)(along * FIELD_HALF_HEIGHT), speed, drift / 2, health); break;
			}
		}

		private static void AddRock(int x, int y, float vx, float vy, int health) {
			for (int i = 0; i < rocks.Length; i++) {
				if (rocks[i] == null) {
					rocks[i] = new Rock(x, y, vx, vy, health);
					return;
				}
				if (rocks[i].health <= 0) {
					rocks[i].Initialise(x, y, vx, vy, health);
					return;
				}
			}
		}

		/// <summary>
		/// Whether the cell lies on the rock: a rock of health h covers 2h-1 columns and, from 3
		/// up, 3 rows.
		/// </summary>
		private static bool Covers(Rock rock, int x, int y) {
			return global::System.Math.Abs(x - (int)global::System.Math.Round(rock.x)) <= rock.health - 1 &&
				global::System.Math.Abs(y - (int)global::System.Math.Round(rock.y)) <= (rock.health - 1) / 2;
		}

		/// <summary>
		/// One game step: bullets fly a cell and hit rocks, rocks drift and leave the field, and a
		/// rock on the ship ends the game.
		/// </summary>
		public void Step() {
			foreach (Bullet bullet in bullets) {
				if (bullet == null || bullet.ticks <= 0) continue;
				bullet.ticks--;
				switch (bullet.dir) {
					case 0: bullet.y--; break;
					case 1: bullet.x++; break;
					case 2: bullet.y++; break;
					case 3: bullet.x--; break;
				}
				foreach (Rock rock in rocks) {
					if (rock == null || rock.health <= 0 || !Covers(rock, bullet.x, bullet.y)) continue;
					bullet.ticks = 0;
					rock.health--;
					score += SCORE_PER_HIT;
					beeper.Beep(220, 20);
					if (rock.health > 0) {
						// The rock breaks: a second piece of the same size flies off the other way.
						AddRock((int)rock.x, (int)rock.y, -rock.vy * 2, rock.vx / 2, rock.health);
					}
					break;
				}
			}
			foreach (Rock rock in rocks) {
				if (rock == null || rock.health <= 0) continue;
				rock.x += rock.vx;
				rock.y += rock.vy;
				if (global::System.Math.Abs(rock.x) > FIELD_HALF_WIDTH + 3 || global::System.Math.Abs(rock.y) > FIELD_HALF_HEIGHT + 2) {
					rock.health = 0;
				} else if (Covers(rock, shipX, shipY)) {
					state = STATE_OVER;
					beeper.BeepError();
					if (score > GameState.rockBlasterHighScore) GameState.rockBlasterHighScore = score;
					return;
				}
			}
		}
	}
}
