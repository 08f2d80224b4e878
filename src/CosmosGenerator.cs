using System;

namespace Game {
	/// <summary>
	/// Makes a new cosmos: star systems on a grid around the origin, linked to their
	/// neighbours, with bodies and their tile maps. The player starts on the planet Cattus Prime
	/// in system 0, with a station beside it.
	/// </summary>
	static class CosmosGenerator {
		static readonly Random random = new();

		// The grid is 13 columns by 11 rows, 20 apart in x and 10 apart in z (a cell is twice as
		// tall as wide), trimmed to an ellipse. The outer columns lie past 100 on x, where
		// pirates keep their ports.
		const int COLUMNS = 6;
		const int ROWS = 5;
		const int SPACING_X = 20;
		const int SPACING_Z = 10;

		/// <summary>
		/// Builds the cosmos into GameState, writes the save and leaves a readout. It runs on a
		/// worker thread after GameUtil.ResetPlayer, under GameState.cosmosName.
		/// </summary>
		public static void Start() {
			// Grid cell of each system, and the system at each cell (-1 for none). The centre is
			// system 0.
			int[,] cellSystem = new int[COLUMNS * 2 + 1, ROWS * 2 + 1];
			int[] cellX = new int[cellSystem.Length];
			int[] cellZ = new int[cellSystem.Length];
			int count = 1;
			for (int c = -COLUMNS; c <= COLUMNS; c++) {
				for (int r = -ROWS; r <= ROWS; r++) {
					float ex = c / (COLUMNS + 0.5f);
					float ez = r / (ROWS + 0.5f);
					if (c == 0 && r == 0) {
						cellSystem[c + COLUMNS, r + ROWS] = 0;
					} else if (ex * ex + ez * ez <= 1) {
						cellX[count] = c;
						cellZ[count] = r;
						cellSystem[c + COLUMNS, r + ROWS] = count++;
					} else {
						cellSystem[c + COLUMNS, r + ROWS] = -1;
					}
				}
			}

			System[] systems = new System[count];
			for (int i = 0; i < count; i++) {
				byte type = (byte)(random.Next(5) < 3 ? 8 + random.Next(9) : 1 + random.Next(24));
				systems[i] = new System(LanguageUtil.GenerateUnknownName(), type, cellX[i] * SPACING_X + random.Next(-3, 4), cellZ[i] * SPACING_Z + random.Next(-2, 3), 0);
			}
			systems[0].type = 12;
			LinkSystems(systems, cellSystem, cellX, cellZ);

			// The special systems: two friendly peoples not far from home, and the Grog at the
			// far edge.
			int lintorian = PickSystem(cellX, cellZ, count, 2, 3, -1);
			int beeboop = PickSystem(cellX, cellZ, count, 3, 4, lintorian);
			int grog = 0;
			for (int i = 1; i < count; i++) {
				if (Math.Abs(cellX[i]) + Math.Abs(cellZ[i]) > Math.Abs(cellX[grog]) + Math.Abs(cellZ[grog])) {
					grog = i;
				}
			}
			systems[lintorian].type = 10;
			systems[beeboop].type = 14;
			systems[grog].type = 16;

			// Pirate ports need a dark system (1, 3 or 7) far out: about half of the outer
			// columns, and at least one. Wormholes are type 3; at least three more are made.
			bool[] pirate = new bool[count];
			int ports = 0;
			for (int i = 1; i < count; i++) {
				if (Math.Abs(cellX[i]) == COLUMNS && i != grog && (random.Next(2) == 0 || ports == 0)) {
					pirate[i] = true;
					systems[i].type = new byte[] { 1, 3, 7 }[random.Next(3)];
					ports++;
				}
			}
			for (int made = 0; made < 3;) {
				int i = 1 + random.Next(count - 1);
				if (i != lintorian && i != beeboop && i != grog && !pirate[i] && systems[i].type != 3) {
					systems[i].type = 3;
					made++;
				}
			}

			for (int i = 0; i < count; i++) {
				systems[i].entities = MakeBodies(i, i == 0, pirate[i]);
			}
			systems[lintorian].entities[0] = MakeBody("Lintor Prime", 3, 40);
			systems[beeboop].entities[0] = MakeBody("Beep bop", 3, 40);
			systems[grog].entities[0] = MakeBody("Grog α", 3, 40);
			systems[grog].entities[1] = MakeBody("Grog ß", 2, 65);

			PlaceCollectibles(systems, lintorian, beeboop, grog);

			GameState.systems = systems;
			GameState.systemCount = count;
			GameState.lintorianSystem = lintorian;
			GameState.beeboopSystem = beeboop;
			GameState.grogSystem = grog;
			WriteUtil.SaveCosmos();

			int bodies = 0;
			int stations = 0;
			int wormholes = 0;
			foreach (System system in systems) {
				if (system.type == 3) wormholes++;
				foreach (Entity entity in system.entities) {
					bodies++;
					if (entity.type == 7) stations++;
				}
			}
			GameState.cosmosReadout = GameState.cosmosName + "<br/>" + count + " systems<br/>" + bodies + " bodies<br/>" + stations + " stations<br/>" + wormholes + " wormholes";
		}

		/// <summary>
		/// Links neighbouring cells both ways. A random tree grown from the centre reaches every
		/// system; some more links are then added at random.
		/// </summary>
		static void LinkSystems(System[] systems, int[,] cellSystem, int[] cellX, int[] cellZ) {
			bool[] reached = new bool[systems.Length];
			int[] stack = new int[systems.Length];
			int top = 0;
			stack[top++] = 0;
			reached[0] = true;
			while (top > 0) {
				int i = stack[top - 1];
				int[] free = new int[4];
				int freeCount = 0;
				for (int d = 0; d < 4; d++) {
					int j = Neighbour(cellSystem, cellX[i], cellZ[i], d);
					if (j > -1 && !reached[j]) free[freeCount++] = d;
				}
				if (freeCount == 0) {
					top--;
					continue;
				}
				int dir = free[random.Next(freeCount)];
				int next = Neighbour(cellSystem, cellX[i], cellZ[i], dir);
				Link(systems, i, next, dir);
				reached[next] = true;
				stack[top++] = next;
			}
			for (int i = 0; i < systems.Length; i++) {
				for (int d = 0; d < 4; d++) {
					int j = Neighbour(cellSystem, cellX[i], cellZ[i], d);
					if (j > -1 && random.Next(4) == 0) Link(systems, i, j, d);
				}
			}
		}

		/// <summary>
		/// The system next to a cell: 0 north (smaller z), 1 south, 2 east (larger x), 3 west.
		/// </summary>
		static int Neighbour(int[,] cellSystem, int c, int r, int dir) {
			c += dir == 2 ? 1 : dir == 3 ? -1 : 0;
			r += dir == 1 ? 1 : dir == 0 ? -1 : 0;
			if (c < -COLUMNS || c > COLUMNS || r < -ROWS || r > ROWS) return -1;
			return cellSystem[c + COLUMNS, r + ROWS];
		}

		static void Link(System[] systems, int a, int b, int dir) {
			switch (dir) {
				case 0: systems[a].n = b; systems[b].s = a; break;
				case 1: systems[a].s = b; systems[b].n = a; break;
				case 2: systems[a].e = b; systems[b].w = a; break;
				default: systems[a].w = b; systems[b].e = a; break;
			}
		}

		/// <summary>
		/// A random system other than 0 and other than the one given, between near and far
		/// grid steps from the centre.
		/// </summary>
		static int PickSystem(int[] cellX, int[] cellZ, int count, int near, int far, int not) {
			while (true) {
				int i = 1 + random.Next(count - 1);
				int steps = Math.Abs(cellX[i]) + Math.Abs(cellZ[i]);
				if (i != not && steps >= near && steps <= far) return i;
			}
		}

		/// <summary>
		/// The bodies of one system, on orbits further out with each index. The home system
		/// holds the start planet and a station beside it; a pirate system holds a station.
		/// </summary>
		static Entity[] MakeBodies(int systemIndex, bool home, bool pirate) {
			Entity[] entities = new Entity[2 + random.Next(5)];
			for (int i = 0; i < entities.Length; i++) {
				int distance = 40 + i * 25 + random.Next(10);
				byte type = (byte)(1 + random.Next(9));
				if (random.Next(3) == 0) type = 3;
				if (home && i == 0 || pirate && i == 0) type = (byte)(home ? 3 : 7);
				if (home && i == 1) type = 7;
				entities[i] = MakeBody(type == 6 ? LanguageUtil.GenerateVesselName() : LanguageUtil.GenerateUnknownName(), type, distance);
			}
			if (home) entities[0].name = "Cattus Prime";
			return entities;
		}

		static Entity MakeBody(string name, byte type, int distance) {
			byte subType = type == 3 ? (byte)random.Next(9) : (byte)0;
			Entity entity = new(name, type, subType, distance, random.Next(36) * 10);
			GeneratePlanetMap(entity, type != 1 && type != 4, true, type == 7);
			return entity;
		}

		/// <summary>
		/// Puts the sixteen collectibles 240-255 in the air of bodies away from home and the
		/// special systems, one each, on cells that have ground.
		/// </summary>
		static void PlaceCollectibles(System[] systems, int lintorian, int beeboop, int grog) {
			byte collectible = 240;
			while (true) {
				int s = 1 + random.Next(systems.Length - 1);
				Entity entity = systems[s].entities[random.Next(systems[s].entities.Length)];
				if (s == lintorian || s == beeboop || s == grog || entity.type < 1 || entity.type > 4) continue;
				int x = random.Next(entity.GetWidth());
				int z = random.Next(entity.GetEditableDepth());
				if (entity.GetGroundRaw(x, z) == 0) continue;
				entity.SetAirRaw(x, z, collectible);
				if (collectible == 255) return;
				collectible++;
			}
		}

		/// <summary>
		/// Fills the tile map of a body of any map type (1-4 and 7) in place. vegetation grows
		/// patches of plants (ground 100 and 101), deposits scatters the resources that can be
		/// mined or extracted (ground 1-16), and dock gives a station its dock (ground 104) and
		/// refuel tile (126). Planets have 15 as their empty air, every other body 0.
		/// </summary>
		public static void GeneratePlanetMap(Entity entity, bool vegetation, bool deposits, bool dock) {
			int width = entity.GetWidth();
			int depth = entity.GetEditableDepth();
			if (width == 0) return;
			byte plain = entity.type == 3 ? (byte)99 : (byte)98;
			for (int x = 0; x < width; x++) {
				for (int z = 0; z < depth; z++) {
					entity.ground[x, z] = 0;
					entity.air[x, z] = entity.type == 3 ? (byte)15 : (byte)0;
				}
			}
			switch (entity.type) {
				case 1:
					// Rocks floating in the void, one of them where the player lands.
					Blob(entity, width / 2, depth / 2, 5, plain, false);
					for (int i = 0; i < 14; i++) {
						Blob(entity, random.Next(width), random.Next(depth), 2 + random.Next(4), plain, false);
					}
					break;
				case 4:
					// A platform in the clouds where the player lands.
					Blob(entity, width / 2, depth / 2, 4, plain, false);
					break;
				case 7:
					// A hull of plating around the dock, where the player arrives.
					if (dock) {
						for (int x = 6; x < 26; x++) {
							for (int z = 3; z < 13; z++) {
								entity.ground[x, z] = Constant.ITEM_PLATING;
							}
						}
						entity.ground[width / 2, depth / 2] = 104;
						entity.ground[width / 2 - 2, depth / 2] = Constant.TILE_CRYSTAL;
					}
					return;
				default:
					for (int x = 0; x < width; x++) {
						for (int z = 0; z < depth; z++) {
							entity.ground[x, z] = plain;
						}
					}
					break;
			}
			if (vegetation) {
				for (int i = 0; i < width / 8; i++) {
					Blob(entity, random.Next(width), random.Next(depth), 2 + random.Next(6), (byte)(100 + random.Next(2)), true);
				}
			}
			if (deposits) {
				for (int i = 0; i < width / 8; i++) {
					// Gas giants hold the gases that are extracted: 1, 11, 15 and 16.
					byte deposit = entity.type == 4 ? new byte[] { 1, 11, 15, 16 }[random.Next(4)] : (byte)(1 + random.Next(16));
					Blob(entity, random.Next(width), random.Next(depth), 1 + random.Next(3), deposit, entity.type != 4);
				}
			}
		}

		/// <summary>
		/// Sets the ground in a rough ellipse, twice as wide as deep. onGround keeps it to cells
		/// that already have ground.
		/// </summary>
		static void Blob(Entity entity, int cx, int cz, int radius, byte ground, bool onGround) {
			for (int x = cx - radius * 2; x <= cx + radius * 2; x++) {
				for (int z = cz - radius; z <= cz + radius; z++) {
					if (x < 0 || z < 0 || x >= entity.GetWidth() || z >= entity.GetEditableDepth()) continue;
					float dx = (x - cx) / (radius * 2f);
					float dz = (z - cz) / (float)radius;
					if (dx * dx + dz * dz > 1 || random.Next(5) == 0) continue;
					if (onGround && entity.ground[x, z] == 0) continue;
					entity.ground[x, z] = ground;
				}
			}
		}
	}
}
