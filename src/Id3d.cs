namespace Game {
	/// <summary>
	/// Wall, floor and ceiling ids of the maze grids. 0 is an open tile. Wall ids are their
	/// texture slot plus one; the floor and ceiling ids have no texture of their own and are
	/// mapped to loaded ones by Constant.TEXTURE_OF_ID.
	/// </summary>
	static class Id3d {
		public const int EMPTY_3D = 0;
		public const int WALL_3D = 15;
		public const int GOAL_3D = 16;
		public const int DOOR_3D = 18;
		public const int WARP_CORE_UNLIT = 20;
		public const int WARP_CORE = 22;

		public const int GRASS_3D = 48;
		public const int STONE_3D = 49;
		public const int WOOD_3D = 50;
		public const int WIRES_3D = 51;
		public const int DEAD_GRASS_3D = 52;
		public const int FLOOR_WITH_EXIT_3D = 53;
		public const int CLOUDS_BLACK_3D = 54;
		public const int CLOUDS_WHITE_3D = 55;
		public const int CEILING_WITH_UFO_3D = 56;
	}
}
