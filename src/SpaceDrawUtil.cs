using System;
using System.Collections.Generic;

namespace Game {
	/// <summary>
	/// Draws space: the star backdrop, the galaxy, system centres, planets and rocks. A screen
	/// cell is about twice as tall as it is wide, so every round shape is half as tall as it is
	/// wide: radius r spans r columns but r / 2 rows.
	/// </summary>
	static class SpaceDrawUtil {
		static readonly short[] GALAXY_COLOURS = { 8, 7, 8, 15, 9, 8, 5 };
		static readonly char[] GALAXY_CHARACTERS = { '·', '.', '·', '∙', '*', '·', '.', '°', '·', '+' };
		static readonly short[] ROCK_COLOURS = { 8, 7, 6, 8, 7, 8 };
		static readonly char[] ROCK_CHARACTERS = { '▓', '▒', '█', '░', '▓', '▒', '■' };

		static byte[,] stars;

		/// <summary>
		/// The cells of a disc and of an outline by radius, worked out once and kept until the
		/// view changes. The processor clears them while the renderer may be drawing, so they are
		/// replaced rather than emptied.
		/// </summary>
		static Dictionary<int, List<int[]>> discBuffer = new Dictionary<int, List<int[]>>();
		static Dictionary<int, List<int[]>> circleBuffer = new Dictionary<int, List<int[]>>();

		public static void ClearCircleBuffer() {
			discBuffer = new Dictionary<int, List<int[]>>();
			circleBuffer = new Dictionary<int, List<int[]>>();
		}

		/// <summary>
		/// Fills the screen with the space colour and a star field that drifts with
		/// ProgramState.menuStarsX. A system with a sun shows it on the side that lights the
		/// body, or in the top left when there is no body.
		/// </summary>
		public static void DrawBackground(System system, Entity entity) {
			int width = ProgramState.screenWidth;
			int height = ProgramState.screenHeight;
			if (stars == null || stars.GetLength(0) != width || stars.GetLength(1) != height) {
				stars = InitialisationUtil.GenerateStarField(width, height);
			}
			int scroll = ProgramState.menuStarsX / 8;
			for (int x = 0; x < width; x++) {
				for (int y = 0; y < height; y++) {
					byte star = stars[((x + scroll) % width + width) % width, y];
					if (star > 0) {
						Graphics2D.DrawCharacter(star == 1 ? (short) 15 : star == 2 ? (short) 7 : (short) 8, ProgramState.wipeColour, '·', x, y);
					} else {
						Graphics2D.DrawCharacter(0, ProgramState.wipeColour, ' ', x, y);
					}
				}
			}
			if (system != null && GameUtil.SystemHasSun(system)) {
				int sunX = width / 6;
				int sunY = height / 6;
				if (entity != null) {
					// The star sits at the centre of the system, so from the body it lies against
					// the orbit angle.
					double angle = entity.angle * Constant.DEGREES_TO_RADIANS;
					sunX = width / 2 - (int) (Math.Sin(angle) * (width / 2 - 10));
					sunY = height / 2 + (int) (Math.Cos(angle) * (height / 2 - 6));
				}
				DrawFilledCircle(GetSunColour(system.type), sunX, sunY, 4);
			}
		}

		/// <summary>
		/// A two-armed spiral of dim stars, turning with angle.
		/// </summary>
		public static void DrawGalaxy(int cx, int cy, int size, float angle) {
			for (int arm = 0; arm < 2; arm++) {
				for (int r = 2; r < size; r++) {
					double theta = (angle + arm * 180 + r * 3) * Constant.DEGREES_TO_RADIANS;
					int x = cx + (int) (Math.Cos(theta) * r);
					int y = cy + (int) (Math.Sin(theta) * r / 2);
					Graphics2D.DrawCharacter(r < size / 4 ? (short) 7 : (short) 8, r % 3 == 0 ? '∙' : '·', x, y);
				}
			}
			Graphics2D.DrawCharacter(15, '☼', cx, cy);
		}

		public static short GetGalaxyColour(int i) {
			return GALAXY_COLOURS[i % GALAXY_COLOURS.Length];
		}

		public static char GetGalaxyCharacter(int i) {
			return GALAXY_CHARACTERS[i % GALAXY_CHARACTERS.Length];
		}

		/// <summary>
		/// The same seed always gives the same colour.
		/// </summary>
		public static short GetRandomRockColour(int seed) {
			return ROCK_COLOURS[Hash(seed) % ROCK_COLOURS.Length];
		}

		public static char GetRandomRockCharacter(int seed) {
			return ROCK_CHARACTERS[Hash(seed * 7 + 3) % ROCK_CHARACTERS.Length];
		}

		/// <summary>
		/// The object at the centre of a system, by system type; scale grows it during a
		/// wormhole jump.
		/// </summary>
		public static void DrawCentre(byte systemType, int x, int y, float scale) {
			switch (systemType) {
				case 1:
					// a dark field: no centre
					break;
				case 3:
					// wormhole
					for (int r = 8; r > 0; r -= 2) {
						DrawCircle(r % 4 == 0 ? (short) 13 : (short) 5, x, y, (int) (r * scale), '@');
					}
					Graphics2D.DrawCharacter(15, '@', x, y);
					break;
				case 7:
					// nebula
					for (int i = 0; i < 60; i++) {
						int cloudX = x + (int) ((Hash(i) % 41 - 20) * scale);
						int cloudY = y + (int) ((Hash(i + 100) % 21 - 10) * scale);
						Graphics2D.DrawCharacter(i % 3 == 0 ? (short) 13 : (short) 5, i % 2 == 0 ? '░' : '▒', cloudX, cloudY);
					}
					break;
				case 17:
					// black hole
					DrawCircle(13, x, y, (int) (6 * scale), '≡');
					DrawFilledCircle(0, x, y, (int) (4 * scale));
					break;
				default:
					DrawFilledCircle(GetSunColour(systemType), x, y, (int) (GetSunRadius(systemType) * scale));
					break;
			}
		}

		public static void DrawCircle(short colour, int x, int y, int r, char character) {
			DrawCircle(colour, 16, x, y, r, character);
		}

		public static void DrawCircle(short front, short back, int x, int y, int r, char character) {
			foreach (int[] cell in GetCircle(r)) {
				Graphics2D.DrawCharacter(front, back, character, x + cell[0], y + cell[1]);
			}
		}

		/// <summary>
		/// A dotted outline of count points.
		/// </summary>
		public static void DrawCircle(short front, short back, int x, int y, int r, char character, int count) {
			for (int i = 0; i < count; i++) {
				double theta = 2 * Math.PI * i / count;
				Graphics2D.DrawCharacter(front, back, character, x + (int) Math.Round(Math.Cos(theta) * r), y + (int) Math.Round(Math.Sin(theta) * r / 2));
			}
		}

		public static void DrawFilledCircle(short colour, int x, int y, int r) {
			foreach (int[] cell in GetDisc(r)) {
				Graphics2D.DrawCharacter(colour, colour, '█', x + cell[0], y + cell[1]);
			}
		}

		/// <summary>
		/// A disc lit on the side that faces the system centre; the body's orbit angle gives the
		/// direction. A body at distance 0 is lit all over.
		/// </summary>
		public static void DrawSphere(short lit, short dark, int x, int y, int r, int angle, int distance) {
			double theta = angle * Constant.DEGREES_TO_RADIANS;
			double lightX = -Math.Sin(theta);
			double lightY = Math.Cos(theta);
			foreach (int[] cell in GetDisc(r)) {
				double facing = distance == 0 ? 1 : cell[0] * lightX + cell[1] * 2 * lightY;
				Graphics2D.DrawCharacter(facing > 0 ? lit : dark, dark, facing > 0 && facing < r / 3.0 ? '▓' : '█', x + cell[0], y + cell[1]);
			}
		}

		/// <summary>
		/// An egg standing upright, narrower at the top, lit like a sphere.
		/// </summary>
		public static void DrawEgg(short lit, short dark, int x, int y, int r, int angle) {
			double theta = angle * Constant.DEGREES_TO_RADIANS;
			double lightX = -Math.Sin(theta);
			double lightY = Math.Cos(theta);
			int rows = (int) (r * 0.65);
			for (int dy = -rows; dy <= rows; dy++) {
				double half = r * 0.8 * Math.Sqrt(Math.Max(0, 1 - (double) dy * dy / (rows * rows + 1))) * (dy < 0 ? 0.8 : 1);
				for (int dx = (int) -half; dx <= (int) half; dx++) {
					double facing = dx * lightX + dy * 2 * lightY;
					Graphics2D.DrawCharacter(facing > 0 ? lit : dark, dark, '█', x + dx, y + dy);
				}
			}
		}

		/// <summary>
		/// A glowing ring between the inner and outer radius.
		/// </summary>
		public static void DrawAtmosphere(short colour, int cx, int cy, int inner, int outer) {
			for (int dy = -outer / 2 - 1; dy <= outer / 2 + 1; dy++) {
				for (int dx = -outer; dx <= outer; dx++) {
					int distance = dx * dx + dy * dy * 4;
					if (distance >= inner * inner && distance <= outer * outer) {
						Graphics2D.DrawCharacter(colour, distance < (inner + outer) * (inner + outer) / 4 ? '▒' : '░', cx + dx, cy + dy);
					}
				}
			}
		}

		/// <summary>
		/// A banded gas giant of the given width behind the tiles. variant shifts the bands
		/// per system and angle turns the swirls.
		/// </summary>
		public static void DrawGasGiant(short c1, short c2, int cx, int cy, int size, float variant, int angle) {
			int r = size / 2;
			foreach (int[] cell in GetDisc(r)) {
				int band = (int) ((cell[1] * 2.0 / r + variant) * 6 + Math.Sin((cell[0] + angle) * 0.1) * 0.6);
				char character = ((cell[0] + angle) / 3 + band) % 4 == 0 ? '▒' : '░';
				Graphics2D.DrawCharacter(band % 2 == 0 ? c1 : c2, 0, character, cx + cell[0], cy + cell[1]);
			}
		}

		static short GetSunColour(byte systemType) {
			switch (systemType) {
				case 2: return 8;
				case 4: return 6;
				case 5: return 5;
				case 6: case 11: return 15;
				case 9: case 10: case 13: case 15: return 12;
				case 14: case 16: return 9;
			}
			return 14;
		}

		/// <summary>
		/// Each sun sits just inside the ring where its corona flares start.
		/// </summary>
		static int GetSunRadius(byte systemType) {
			switch (systemType) {
				case 2: case 4: case 5: return 3;
				case 6: return 2;
				case 9: case 10: case 11: return 6;
				case 12: return 10;
				case 13: return 12;
				case 14: return 14;
				case 15: return 20;
				case 16: return 18;
			}
			return 6;
		}

		static List<int[]> GetDisc(int r) {
			Dictionary<int, List<int[]>> buffer = discBuffer;
			if (!buffer.TryGetValue(r, out List<int[]> cells)) {
				cells = new List<int[]>();
				for (int dy = -r / 2; dy <= r / 2; dy++) {
					for (int dx = -r; dx <= r; dx++) {
						if (dx * dx + dy * dy * 4 <= r * r) {
							cells.Add(new[] { dx, dy });
						}
					}
				}
				buffer[r] = cells;
			}
			return cells;
		}

		static List<int[]> GetCircle(int r) {
			Dictionary<int, List<int[]>> buffer = circleBuffer;
			if (!buffer.TryGetValue(r, out List<int[]> cells)) {
				cells = new List<int[]>();
				int steps = 8 * r + 8;
				for (int i = 0; i < steps; i++) {
					double theta = 2 * Math.PI * i / steps;
					int[] cell = { (int) Math.Round(Math.Cos(theta) * r), (int) Math.Round(Math.Sin(theta) * r / 2) };
					if (!cells.Exists(c => c[0] == cell[0] && c[1] == cell[1])) {
						cells.Add(cell);
					}
				}
				buffer[r] = cells;
			}
			return cells;
		}

		static int Hash(int seed) {
			unchecked {
				uint h = (uint) seed * 2654435761u;
				h ^= h >> 15;
				return (int) (h % 1000);
			}
		}
	}
}
