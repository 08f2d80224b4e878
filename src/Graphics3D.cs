using System;

namespace Game {
	/// <summary>
	/// The first-person view: a per-column raycaster over a Map3D, drawn into the Graphics2D
	/// screen buffer inside the rectangle given to SetUp. A tile is 8 world units and tile (x, z)
	/// is centred at (8x, 8z); the eye is at height 0, halfway between floor and ceiling, and a yaw
	/// of 0 looks along +Z, 90 along +X. Black and transparent texels take the surface's base
	/// colour, so walls, floors and ceilings stay apart while the art is blank.
	/// </summary>
	static class Graphics3D {
		private static int viewWidth, viewHeight, viewLeft, viewTop;

		/// <summary>
		/// Base colours of walls, floors and ceilings.
		/// </summary>
		private const short WALL_COLOUR = 7;
		private const short FLOOR_COLOUR = 6;
		private const short CEILING_COLOUR = 1;
		/// <summary>
		/// The colour one shade darker, per console colour.
		/// </summary>
		private static readonly short[] DARKER = { 0, 0, 0, 0, 0, 0, 0, 8, 0, 1, 2, 3, 4, 5, 6, 7 };

		/// <summary>
		/// Sets the rectangle, in screen cells, that Render3D draws into. It may lie partly off the
		/// screen.
		/// </summary>
		public static void SetUp(int width, int height, int left, int top) {
			viewWidth = width;
			viewHeight = height;
			viewLeft = left;
			viewTop = top;
		}

		/// <summary>
		/// Draws map from the camera in GameState, over what the buffer holds. Cells that show no
		/// surface are left as they are. detail3dLevel 0 casts a ray every second column and leaves
		/// floors and ceilings untextured, 1 casts every column, and 2 also draws two texel rows per
		/// cell with half blocks. inMaze (true from the maze) changes nothing here.
		/// </summary>
		public static void Render3D(Map3D map, bool inMaze) {
			if (map == null) return;
			// Read once, since SetUp and F4 run on the processor thread.
			int width = viewWidth, height = viewHeight, left = viewLeft, top = viewTop;
			byte detail = GameState.detail3dLevel;
			int rows = detail == 2 ? height * 2 : height;
			short[,] frame = new short[width, rows];
			double[] depths = new double[width];
			double yaw = GameState.camera3dAngleY * Constant.DEGREES_TO_RADIANS;
			double forwardX = Math.Sin(yaw), forwardZ = Math.Cos(yaw);
			double rightX = Math.Cos(yaw), rightZ = -Math.Sin(yaw);
			// A cell is about twice as tall as it is wide, so a texel row is as tall as a column
			// is wide only with half blocks.
			double focalX = width / 2.0 / Math.Tan(GameState.fov * Constant.DEGREES_TO_RADIANS / 2);
			double focalY = focalX * rows / (2.0 * height);
			bool secondFrame = Environment.TickCount64 / 500 % 2 == 1;
			int step = detail == 0 ? 2 : 1;

			for (int x = 0; x < width; x += step) {
				double k = (x + step / 2.0 - width / 2.0) / focalX;
				double rayX = forwardX + rightX * k, rayZ = forwardZ + rightZ * k;
				DrawColumn(map, frame, depths, x, rows, focalY, rayX, rayZ, detail, secondFrame);
				if (step == 2 && x + 1 < width) {
					depths[x + 1] = depths[x];
					for (int y = 0; y < rows; y++) frame[x + 1, y] = frame[x, y];
				}
			}
			if (GameState.entities3d != null) {
				DrawSprites(frame, depths, rows, focalX, focalY, forwardX, forwardZ, rightX, rightZ, secondFrame);
			}

			for (int x = 0; x < width; x++) {
				for (int y = 0; y < height; y++) {
					if (detail == 2) {
						short upper = frame[x, y * 2], lower = frame[x, y * 2 + 1];
						if (upper < 0 && lower < 0) continue;
						if (upper < 0) Graphics2D.DrawCharacter(lower, 16, '▄', left + x, top + y);
						else Graphics2D.DrawCharacter(upper, lower < 0 ? (short)16 : lower, '▀', left + x, top + y);
					} else if (frame[x, y] >= 0) {
						Graphics2D.DrawCharacter(frame[x, y], frame[x, y], ' ', left + x, top + y);
					}
				}
			}
		}

		/// <summary>
		/// Casts one ray through the grid and fills one column of frame with wall, floor and
		/// ceiling colours (-1 where there is nothing), recording the wall's distance in depths.
		/// </summary>
		private static void DrawColumn(Map3D map, short[,] frame, double[] depths, int x, int rows,
			double focalY, double rayX, double rayZ, byte detail, bool secondFrame) {
			// Grid units: tile i spans [i, i + 1).
			double posX = (GameState.camera3dX + 4) / 8, posZ = (GameState.camera3dZ + 4) / 8;
			int tileX = (int)Math.Floor(posX), tileZ = (int)Math.Floor(posZ);
			double deltaX = Math.Abs(1 / rayX), deltaZ = Math.Abs(1 / rayZ);
			int stepX = rayX < 0 ? -1 : 1, stepZ = rayZ < 0 ? -1 : 1;
			double sideX = (rayX < 0 ? posX - tileX : tileX + 1 - posX) * deltaX;
			double sideZ = (rayZ < 0 ? posZ - tileZ : tileZ + 1 - posZ) * deltaZ;
			bool xFace = false;
			double distance = double.MaxValue;
			Texture wall = null;
			while (tileX >= 0 && tileZ >= 0 && tileX < map.width && tileZ < map.depth) {
				if (map.solid[tileX, tileZ]) {
					distance = 8 * (xFace ? sideX - deltaX : sideZ - deltaZ);
					wall = map.walls[tileX, tileZ];
					break;
				}
				if (sideX < sideZ) {
					sideX += deltaX;
					tileX += stepX;
					xFace = true;
				} else {
					sideZ += deltaZ;
					tileZ += stepZ;
					xFace = false;
				}
			}
			depths[x] = distance;

			double wallHalf = distance == double.MaxValue ? 0 : 4 * focalY / distance;
			for (int y = 0; y < rows; y++) {
				double offset = y + 0.5 - rows / 2.0;
				frame[x, y] = -1;
				if (Math.Abs(offset) < wallHalf) {
					double hit = xFace ? (GameState.camera3dZ + 4) / 8 + distance / 8 * rayZ
						: (GameState.camera3dX + 4) / 8 + distance / 8 * rayX;
					double u = hit - Math.Floor(hit);
					if (xFace ? rayX < 0 : rayZ > 0) u = 1 - u;
					double v = (offset + wallHalf) / (2 * wallHalf);
					frame[x, y] = Shade(Sample(wall, u, v, secondFrame, WALL_COLOUR), wall, distance + (xFace ? 16 : 0));
				} else {
					// Floor below the horizon, ceiling above, both 4 units from the eye.
					double flatDistance = 4 * focalY / Math.Abs(offset);
					double worldX = (GameState.camera3dX + 4) / 8 + flatDistance / 8 * rayX;
					double worldZ = (GameState.camera3dZ + 4) / 8 + flatDistance / 8 * rayZ;
					int flatX = (int)Math.Floor(worldX), flatZ = (int)Math.Floor(worldZ);
					if (flatX < 0 || flatZ < 0 || flatX >= map.width || flatZ >= map.depth) continue;
					Texture flat = offset > 0 ? map.floors[flatX, flatZ] : map.ceilings[flatX, flatZ];
					if (flat == null) continue;
					short colour = offset > 0 ? FLOOR_COLOUR : CEILING_COLOUR;
					if (detail > 0) {
						colour = Sample(flat, worldX - flatX + GameState.animatedFlatSampleU,
							worldZ - flatZ + GameState.animatedFlatSampleV, secondFrame, colour);
					}
					frame[x, y] = Shade(colour, flat, flatDistance);
				}
			}
		}

		/// <summary>
		/// Draws every entity in GameState.entities3d as an upright sprite half a tile wide and
		/// tall, standing on the floor in the tile's middle, farthest first, hidden behind nearer
		/// walls. Black texels take the type's colour: green points, a red alien, a yellow key.
		/// </summary>
		private static void DrawSprites(short[,] frame, double[] depths, int rows, double focalX, double focalY,
			double forwardX, double forwardZ, double rightX, double rightZ, bool secondFrame) {
			Entity3D[] entities = (Entity3D[])GameState.entities3d.Clone();
			double[] distances = new double[entities.Length];
			for (int i = 0; i < entities.Length; i++) {
				if (entities[i] == null) continue;
				distances[i] = -((8 * entities[i].tileX - GameState.camera3dX) * forwardX
					+ (8 * entities[i].tileZ - GameState.camera3dZ) * forwardZ);
			}
			Array.Sort(distances, entities);
			foreach (Entity3D entity in entities) {
				if (entity == null) continue;
				double dx = 8 * entity.tileX - GameState.camera3dX, dz = 8 * entity.tileZ - GameState.camera3dZ;
				double depth = dx * forwardX + dz * forwardZ;
				if (depth < 0.5) continue;
				double centre = frame.GetLength(0) / 2.0 + (dx * rightX + dz * rightZ) / depth * focalX;
				double halfWidth = 2 * focalX / depth, halfHeight = 2 * focalY / depth;
				double middle = rows / 2.0 + halfHeight;
				short spriteColour = (short)(entity.type == Id.ALIEN_3D ? 12 : entity.type == Id.KEY_3D ? 14 : 10);
				Texture texture = Resource.textures[entity.type];
				for (int x = Math.Max(0, (int)(centre - halfWidth)); x < Math.Min(frame.GetLength(0), (int)(centre + halfWidth)); x++) {
					if (depth >= depths[x]) continue;
					double u = (x + 0.5 - centre + halfWidth) / (2 * halfWidth);
					for (int y = Math.Max(0, (int)(middle - halfHeight)); y < Math.Min(rows, (int)(middle + halfHeight)); y++) {
						short colour = Sample(texture, u, (y + 0.5 - middle + halfHeight) / (2 * halfHeight), secondFrame);
						if (colour != 16) frame[x, y] = Shade(colour == 0 ? spriteColour : colour, texture, depth);
					}
				}
			}
		}

		/// <summary>
		/// The texel at (u, v), both wrapped into 0..1, from the frame on show.
		/// </summary>
		private static short Sample(Texture texture, double u, double v, bool secondFrame) {
			short[,] bitmap = texture.animated && secondFrame ? texture.secondFrame : texture.bitmap;
			int tx = (int)((u - Math.Floor(u)) * texture.width), ty = (int)((v - Math.Floor(v)) * texture.height);
			return bitmap[tx, ty];
		}

		/// <summary>
		/// As Sample, but a missing texture, a black or a transparent texel gives fallback.
		/// </summary>
		private static short Sample(Texture texture, double u, double v, bool secondFrame, short fallback) {
			if (texture == null) return fallback;
			short colour = Sample(texture, u, v, secondFrame);
			return colour == 0 || colour == 16 ? fallback : colour;
		}

		/// <summary>
		/// Lights a colour by its texture's material: diffuse darkens a shade every 16 units,
		/// reflective is brighter within a tile and darkens every 24, emissive keeps its colour.
		/// </summary>
		private static short Shade(short colour, Texture texture, double distance) {
			byte material = texture == null ? Constant.MATERIAL_DIFFUSE : texture.material;
			if (material == Constant.MATERIAL_EMISSIVE) return colour;
			if (material == Constant.MATERIAL_REFLECTIVE && distance < 8) return Colour.Brighten(colour);
			for (int shade = (int)(distance / (material == Constant.MATERIAL_REFLECTIVE ? 24 : 16)); shade > 0 && colour > 0; shade--) {
				colour = DARKER[colour];
			}
			return colour;
		}
	}
}
