namespace Game.MazeBase {
	/// <summary>
	/// Sizes, boundaries and states of the Maze Base cabinet. The map is 20 by 20 tiles with the
	/// start in the middle; the boundaries keep rooms, doors and the goal out of the middle.
	/// </summary>
	static class MazeBaseConstant {
		public const int MAP_SIZE = 20;
		public const int MAP_SIZE_INVERSE = MAP_SIZE - 1;
		public const int MAP_STARTING_POINT = 10;
		public const int MAX_DIG_SOFT_BOUNDARY = 16;
		public const int MAX_DIG_SOFT_BOUNDARY_INVERSE = MAP_SIZE_INVERSE - MAX_DIG_SOFT_BOUNDARY;
		public const int MAX_ENTITIES = 128;
		public const int MAP_GENERATION_ITERATIONS = 1000;

		/// <summary>
		/// Digging directions: 0 = Z+, 1 = X+, 2 = Z-, 3 = X-.
		/// </summary>
		public const byte DIRECTION_ZP = 0;
		public const byte DIRECTION_XP = 1;
		public const byte DIRECTION_ZN = 2;
		public const byte DIRECTION_XN = 3;
		public const int DIRECTION_COUNT = 4;

		public const int ROOM_MIN_BOUNDARY = 6;
		public const int ROOM_MAX_BOUNDARY = 14;
		public const int NO_GOAL_WHOLE_ROOM_MIN_BOUNDARY = 7;
		public const int NO_GOAL_WHOLE_ROOM_MAX_BOUNDARY = 13;

		/// <summary>
		/// One chance in this many for each wall tile to become a Jefferies tube.
		/// </summary>
		public const byte JEFFERIES_TUBE_CHANCE = 10;

		/// <summary>
		/// Points to place on each of the five levels.
		/// </summary>
		public static readonly byte[] POINTS_PER_LEVEL = { 3, 4, 5, 6, 7 };

		public const byte STATE_NEW_GAME = 0;
		public const byte STATE_GAME = 1;
		public const byte STATE_WIN = 2;
		public const byte STATE_LOSE = 3;

		public const int APRIL_FOOLS_MONTH = 4;
		public const int APRIL_FOOLS_DAY = 1;
	}
}
