namespace Game {
	/// <summary>
	/// A working air tile that the tile simulation visits. A SystemIndex of -1 marks a free
	/// slot in GameState.activeTiles.
	/// </summary>
	class ActiveTile {
		public int SystemIndex;
		public int EntityIndex;
		public int X;
		public int Z;

		public ActiveTile(int systemIndex, int entityIndex, int x, int z) {
			SystemIndex = systemIndex;
			EntityIndex = entityIndex;
			X = x;
			Z = z;
		}
	}
}
