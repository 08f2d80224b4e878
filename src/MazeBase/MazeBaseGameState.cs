namespace Game.MazeBase {
	/// <summary>
	/// Shared static state of one Maze Base run, read by the renderer.
	/// </summary>
	static class MazeBaseGameState {
		public static byte state;
		/// <summary>
		/// The current level, 0..4.
		/// </summary>
		public static byte level;
		/// <summary>
		/// Aliens saved over the whole run.
		/// </summary>
		public static int points;
		public static int keys;
		/// <summary>
		/// 0..10, one cell of the health bar each.
		/// </summary>
		public static int health;
		public static Map3D geometry;
		/// <summary>
		/// How many rows the sword stands above the status bar; it is hidden at 0.
		/// </summary>
		public static int swordPosition;
		public static short vignetteColour;
		/// <summary>
		/// The coloured frame round the view shows while this is above 0.
		/// </summary>
		public static int vignetteTicks;
		public static byte cattoFrame;
	}
}
