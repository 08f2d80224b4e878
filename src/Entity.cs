using System;

namespace Game {
	/// <summary>
	/// A body or object in a system: rock field (1), moon (2), planet (3), gas giant (4),
	/// scrap (5), ship (6), station (7), worm (8) or whale (9). Types 1 to 4 and 7 carry a tile
	/// map of two byte layers, ground and air, indexed [x, z]. Moons and planets have two
	/// hemispheres side by side, so their full width is twice the editable width.
	/// </summary>
	class Entity {
		public string name;
		public byte type;
		public byte subType;
		public int distance;
		public int angle;
		public int x;
		public int z;
		/// <summary>
		/// Only ships (type 6) use this, to fly towards another body. It is not saved.
		/// </summary>
		public Entity target;
		public byte varB;
		public int completedJobs;
		public byte ratingScience;
		public byte ratingTourism;
		public byte ratingProduction;
		public int lastPlayerX;
		public int lastPlayerZ;
		public long absentTime;
		public bool hasChargedEnergyFunnel;

		public byte[,] ground;
		public byte[,] air;

		public Entity(string name, byte type, byte subType, int distance, int angle) : this(name, type, subType, distance, angle, false, 0, 0, 0) {
		}

		/// <summary>
		/// The three numbers are the starting science, tourism and production ratings. The flag
		/// is accepted as the callers pass it; nothing reads it.
		/// </summary>
		public Entity(string name, byte type, byte subType, int distance, int angle, bool flag, int science, int tourism, int production) {
			this.name = name;
			this.type = type;
			this.subType = subType;
			this.distance = distance;
			this.angle = angle;
			ratingScience = (byte)science;
			ratingTourism = (byte)tourism;
			ratingProduction = (byte)production;
			x = (int)(Math.Sin(angle * (Math.PI / 180)) * distance);
			z = (int)-(Math.Cos(angle * (Math.PI / 180)) * 0.5 * distance);
			// The player stands on tile bodyPos + half the width, so the player lands in the middle
			// of the editable part: on a moon or planet that is a quarter of the width to the left.
			lastPlayerX = (GetEditableWidth() - GetWidth()) / 2;
			if (GetWidth() > 0) {
				ground = new byte[GetWidth(), GetEditableDepth()];
				air = new byte[GetWidth(), GetEditableDepth()];
			}
		}

		public int GetWidth() {
			switch (type) {
				case 1: return 64;
				case 2: return 128;
				case 3: return 256;
				case 4: return 128;
				case 7: return 32;
				default: return 0;
			}
		}

		public int GetEditableWidth() {
			switch (type) {
				case 2: return 64;
				case 3: return 128;
				default: return GetWidth();
			}
		}

		public int GetEditableDepth() {
			switch (type) {
				case 1: return 32;
				case 2: return 32;
				case 3: return 64;
				case 4: return 64;
				case 7: return 16;
				default: return 0;
			}
		}

		bool InMap(int x, int z) {
			return x >= 0 && z >= 0 && x < GetWidth() && z < GetEditableDepth();
		}

		public byte GetAirRaw(int x, int z) {
			return air[x, z];
		}

		public void SetAirRaw(int x, int z, byte tile) {
			air[x, z] = tile;
		}

		public byte GetGroundRaw(int x, int z) {
			return ground[x, z];
		}

		public void SetGroundRaw(int x, int z, byte tile) {
			ground[x, z] = tile;
		}

		/// <summary>
		/// Off the map this returns 255, a collectible id that no tile rule accepts.
		/// </summary>
		public byte GetAir(int x, int z) {
			return InMap(x, z) ? air[x, z] : (byte)255;
		}

		public void SetAir(int x, int z, byte tile) {
			if (InMap(x, z)) {
				air[x, z] = tile;
			}
		}

		/// <summary>
		/// Off the map this returns 0, no ground.
		/// </summary>
		public byte GetGround(int x, int z) {
			return InMap(x, z) ? ground[x, z] : (byte)0;
		}

		/// <summary>
		/// True when no ground tile is left, as for a station whose tiles were all taken down.
		/// </summary>
		public bool IsEmpty() {
			foreach (byte tile in ground) {
				if (tile != 0) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Rating 0 is science, 1 tourism and 2 production. Each stays within 0..255.
		/// </summary>
		public void ModifyRating(byte ratingType, short amount) {
			switch (ratingType) {
				case 0: ratingScience = (byte)Math.Clamp(ratingScience + amount, 0, 255); break;
				case 1: ratingTourism = (byte)Math.Clamp(ratingTourism + amount, 0, 255); break;
				case 2: ratingProduction = (byte)Math.Clamp(ratingProduction + amount, 0, 255); break;
			}
		}
	}
}
