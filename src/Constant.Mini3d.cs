namespace Game {
	/// <summary>
	/// The 3D view's constants: texture materials, the id-to-texture table and the station
	/// layouts.
	/// </summary>
	static partial class Constant {
		/// <summary>
		/// Darkens with distance.
		/// </summary>
		public const byte MATERIAL_DIFFUSE = 0;
		/// <summary>
		/// Brightened near the camera and darkens more slowly.
		/// </summary>
		public const byte MATERIAL_REFLECTIVE = 1;
		/// <summary>
		/// Lights itself: never darkened.
		/// </summary>
		public const byte MATERIAL_EMISSIVE = 2;

		/// <summary>
		/// The Resource.textures slot for each wall, floor and ceiling id, or -1 for none. Wall
		/// ids 1..22 are slots 0..21; floor and ceiling ids 26..46 are their own slots; the maze's
		/// floor and ceiling ids 48..56 borrow the station flats.
		/// </summary>
		public static readonly short[] TEXTURE_OF_ID = {
			-1, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21,
			-1, -1, -1, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35, 36, 37, 38, 39,
			40, 41, 42, 43, 44, 45, 46, -1,
			27, 31, 30, 29, 28, 26, 40, 42, 41
		};

		// The station layouts are indexed [x, z], so each row below is one x. The camera walks a
		// ring of radius 2 tiles around tile (3, 3); the shops sit in the outer wall beside the arcs
		// that lead into them: parts or add-ons at (0, 4), bank (0, 2), bar (2, 0), database
		// (4, 0), scrap yard (6, 2), the ship (6, 4) and the pirate shop (4, 6).
		public static readonly short[,] STATION_3D_WALLS = {
			{ 1, 1, 10, 3, 7, 1, 1 },
			{ 1, 1, 0, 0, 0, 1, 1 },
			{ 6, 0, 0, 5, 0, 0, 3 },
			{ 3, 0, 5, 1, 5, 0, 3 },
			{ 5, 0, 0, 5, 0, 0, 3 },
			{ 1, 1, 0, 0, 0, 1, 1 },
			{ 1, 1, 8, 3, 9, 1, 1 }
		};
		public static readonly short[,] STATION_3D_FLOORS = {
			{ 26, 26, 26, 26, 26, 26, 26 },
			{ 26, 26, 26, 26, 26, 26, 26 },
			{ 26, 26, 31, 26, 31, 26, 26 },
			{ 26, 26, 26, 26, 26, 26, 26 },
			{ 26, 26, 31, 26, 31, 26, 26 },
			{ 26, 26, 26, 26, 26, 26, 26 },
			{ 26, 26, 26, 26, 26, 26, 26 }
		};
		public static readonly short[,] STATION_3D_CEILINGS = {
			{ 40, 40, 40, 40, 40, 40, 40 },
			{ 40, 40, 40, 40, 40, 40, 40 },
			{ 40, 40, 41, 40, 41, 40, 40 },
			{ 40, 40, 40, 40, 40, 40, 40 },
			{ 40, 40, 41, 40, 41, 40, 40 },
			{ 40, 40, 40, 40, 40, 40, 40 },
			{ 40, 40, 40, 40, 40, 40, 40 }
		};
		public static readonly short[,] PIRATE_STATION_3D_WALLS = {
			{ 1, 1, 12, 11, 7, 1, 1 },
			{ 1, 1, 0, 0, 0, 1, 1 },
			{ 6, 0, 0, 13, 0, 0, 11 },
			{ 11, 0, 13, 1, 13, 0, 11 },
			{ 13, 0, 0, 13, 0, 0, 7 },
			{ 1, 1, 0, 0, 0, 1, 1 },
			{ 1, 1, 8, 11, 9, 1, 1 }
		};
		public static readonly short[,] PIRATE_STATION_3D_FLOORS = {
			{ 28, 28, 28, 28, 28, 28, 28 },
			{ 28, 28, 28, 28, 28, 28, 28 },
			{ 28, 28, 31, 28, 31, 28, 28 },
			{ 28, 28, 28, 28, 28, 28, 28 },
			{ 28, 28, 31, 28, 31, 28, 28 },
			{ 28, 28, 28, 28, 28, 28, 28 },
			{ 28, 28, 28, 28, 28, 28, 28 }
		};
	}
}
