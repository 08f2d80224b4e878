using System;

namespace Game {
	/// <summary>
	/// The rules of the tiles on a body: which tiles work, can be walked over, mined, built,
	/// toggled or taken down, and which footprints of built tiles make a super-structure.
	///
	/// Super-structures (FindSuperStructure). Each one is a square of built tiles: a ring on
	/// the border cells and one tile in the centre; the cells between ring and centre may hold
	/// anything. When it forms, the square is cleared and the structure stands in the centre.
	///   Verse portal (212):          5x5, ring of 16 walls (93), crystal (126) in the centre.
	///   Particle accelerator (213):  5x5, ring of 16 conduits (ground 196), explosion chamber
	///                                (111) in the centre.
	///   Ship factory (214):          3x3, ring of 8 walls (93), factory (108) in the centre.
	///   Terraformer (215):           5x5, ring of 16 gardens (94), biosphere (122) in the centre.
	///   Energy funnel (216):         5x5, ring of 16 sunlight absorbers (110), lab (124) in the
	///                                centre.
	/// </summary>
	static class TileUtil {
		/// <summary>
		/// The air tiles that the tile simulation runs each cosmos tick.
		/// </summary>
		public static bool AirTileTypeIsActive(byte air) {
			switch (air) {
				case Constant.TILE_MINE: case Constant.TILE_EXTRACTOR: case Constant.TILE_REFINERY: case Constant.TILE_FACTORY:
				case Constant.TILE_SUNLIGHT_ABSORBER: case Constant.TILE_EXPLOSION_CHAMBER: case Constant.TILE_INCINERATOR: case Constant.TILE_PICKER:
				case Constant.TILE_DWELLING: case Constant.TILE_LAB: case 204: case 205: case 213:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Marks a slot of the active tile table free, making the entry if the slot is empty.
		/// </summary>
		public static void ClearActiveTile(int index) {
			if (GameState.activeTiles[index] == null) {
				GameState.activeTiles[index] = new ActiveTile(-1, -1, -1, -1);
			} else {
				GameState.activeTiles[index].SystemIndex = -1;
			}
		}

		public static bool TileIsAdjacentToGround(Entity entity, int x, int z, byte tile) {
			return entity.GetGround(x - 1, z) == tile || entity.GetGround(x + 1, z) == tile
				|| entity.GetGround(x, z - 1) == tile || entity.GetGround(x, z + 1) == tile;
		}

		public static bool TileIsAdjacentToAir(Entity entity, int x, int z, byte tile) {
			return entity.GetAir(x - 1, z) == tile || entity.GetAir(x + 1, z) == tile
				|| entity.GetAir(x, z - 1) == tile || entity.GetAir(x, z + 1) == tile;
		}

		/// <summary>
		/// Only empty air (0, or 15 on planets) is free; every item and building blocks.
		/// </summary>
		public static bool TileIsPassable(byte air) {
			return air == 0 || air == 15;
		}

		/// <summary>
		/// Deposits the deep miner digs and the refinery refines.
		/// </summary>
		public static bool TileIsMinable(byte ground) {
			return (ground >= 2 && ground <= 10) || (ground >= 12 && ground <= 14);
		}

		/// <summary>
		/// Deposits the scoop miner draws off: the gases kept in canisters.
		/// </summary>
		public static bool TileIsExtractable(byte ground) {
			return ground == 1 || ground == 11 || ground == 15 || ground == 16;
		}

		public static bool TileIsMinableOrExtractable(byte ground) {
			return TileIsMinable(ground) || TileIsExtractable(ground);
		}

		/// <summary>
		/// Takes one resource tile that reaches the machine at (x, z) along its carrier ground
		/// (97 along paths 192, anything else along conduits 196) and empties it.
		/// </summary>
		public static bool UseResource(Entity entity, int x, int z, byte resource, byte empty) {
			byte carrier = resource == 97 ? Constant.TILE_PATH : Constant.TILE_CONDUIT;
			int width = entity.GetWidth();
			int depth = entity.GetEditableDepth();
			bool[,] visited = new bool[width, depth];
			int[] queueX = new int[width * depth];
			int[] queueZ = new int[width * depth];
			int head = 0, tail = 0;
			int[] stepX = { 0, 1, 0, -1 };
			int[] stepZ = { -1, 0, 1, 0 };
			for (int i = 0; i < 4; i++) {
				int nextX = x + stepX[i], nextZ = z + stepZ[i];
				if (entity.GetGround(nextX, nextZ) == carrier && !visited[nextX, nextZ]) {
					visited[nextX, nextZ] = true;
					queueX[tail] = nextX;
					queueZ[tail++] = nextZ;
				}
			}
			while (head < tail) {
				int cellX = queueX[head], cellZ = queueZ[head++];
				if (entity.GetAirRaw(cellX, cellZ) == resource) {
					entity.SetAirRaw(cellX, cellZ, empty);
					return true;
				}
				for (int i = 0; i < 4; i++) {
					int nextX = cellX + stepX[i], nextZ = cellZ + stepZ[i];
					if (entity.GetGround(nextX, nextZ) == carrier && !visited[nextX, nextZ]) {
						visited[nextX, nextZ] = true;
						queueX[tail] = nextX;
						queueZ[tail++] = nextZ;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// On rock fields and gas giants, park, path and conduit may be laid over the void;
		/// every other building needs plain ground.
		/// </summary>
		public static bool RequiresGround(byte buildTile) {
			return !IsGroundTile(buildTile);
		}

		/// <summary>
		/// The toggle pairs: working machines and their switched-off forms.
		/// </summary>
		public static bool TileCanBeToggled(byte air) {
			switch (air) {
				case Constant.TILE_MINE: case Constant.TILE_EXTRACTOR: case Constant.TILE_REFINERY: case Constant.TILE_FACTORY: case Constant.TILE_INCINERATOR: case Constant.TILE_PICKER:
				case 87: case 88: case 89: case 90: case 91: case 92:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Places a built tile and asks for a super-structure scan around it.
		/// </summary>
		public static void AddTile(Entity entity, int x, int z, byte tile) {
			if (IsGroundTile(tile)) {
				entity.SetGroundRaw(x, z, tile);
			} else {
				entity.SetAirRaw(x, z, tile);
			}
			GameState.checkForSuperStructureX = x;
			GameState.checkForSuperStructureZ = z;
		}

		/// <summary>
		/// Takes down what stands on a cell: a station tile, else the air tile (only when the
		/// player asks), else a built or hive ground, which goes back to plain ground.
		/// </summary>
		public static void DeconstructTile(Entity entity, int x, int z, bool byPlayer) {
			if (entity.type == 7) {
				entity.SetGroundRaw(x, z, 0);
				return;
			}
			byte empty = entity.type == 3 ? (byte) 15 : (byte) 0;
			if (byPlayer && !TileIsPassable(entity.GetAirRaw(x, z))) {
				entity.SetAirRaw(x, z, empty);
			} else if (IsGroundTile(entity.GetGroundRaw(x, z)) || entity.GetGroundRaw(x, z) == 205) {
				entity.SetGroundRaw(x, z, entity.type == 3 ? (byte) 99 : (byte) 98);
			}
		}

		/// <summary>
		/// The super-structure whose footprint has its top-left corner at (x, z), or 0. The
		/// recipes are at the top of this file.
		/// </summary>
		public static byte FindSuperStructure(Entity entity, int x, int z) {
			if (IsRing(entity, x, z, 3, Constant.TILE_WALL, false) && entity.GetAir(x + 1, z + 1) == Constant.TILE_FACTORY) {
				return 214;
			}
			byte centre = entity.GetAir(x + 2, z + 2);
			if (centre == Constant.TILE_CRYSTAL && IsRing(entity, x, z, 5, Constant.TILE_WALL, false)) {
				return 212;
			}
			if (centre == Constant.TILE_EXPLOSION_CHAMBER && IsRing(entity, x, z, 5, Constant.TILE_CONDUIT, true)) {
				return 213;
			}
			if (centre == Constant.TILE_BIOSPHERE && IsRing(entity, x, z, 5, Constant.TILE_GARDEN, false)) {
				return 215;
			}
			if (centre == Constant.TILE_LAB && IsRing(entity, x, z, 5, Constant.TILE_SUNLIGHT_ABSORBER, false)) {
				return 216;
			}
			return 0;
		}

		/// <summary>
		/// Terraformer: grows trees (ground 101) on some plain ground.
		/// </summary>
		public static void AddTreeToEntity(Entity entity) {
			Plant(entity, 101);
		}

		/// <summary>
		/// Terraformer: grows grass (ground 100) on some plain ground.
		/// </summary>
		public static void AddGrassToEntity(Entity entity) {
			Plant(entity, 100);
		}

		static void Plant(Entity entity, byte vegetation) {
			Random random = new Random();
			for (int i = 0; i < 64; i++) {
				int x = random.Next(entity.GetWidth());
				int z = random.Next(entity.GetEditableDepth());
				byte ground = entity.GetGroundRaw(x, z);
				if (ground == 98 || ground == 99) {
					entity.SetGroundRaw(x, z, vegetation);
				}
			}
		}

		/// <summary>
		/// Park, path and conduit are laid as ground.
		/// </summary>
		static bool IsGroundTile(byte tile) {
			return tile == Constant.TILE_PARK || tile == Constant.TILE_PATH || tile == Constant.TILE_CONDUIT;
		}

		static bool IsRing(Entity entity, int x, int z, int size, byte tile, bool ground) {
			for (int i = 0; i < size; i++) {
				for (int j = 0; j < size; j++) {
					if (i == 0 || j == 0 || i == size - 1 || j == size - 1) {
						if ((ground ? entity.GetGround(x + i, z + j) : entity.GetAir(x + i, z + j)) != tile) {
							return false;
						}
					}
				}
			}
			return true;
		}
	}
}
