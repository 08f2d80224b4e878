namespace Game {
	/// <summary>
	/// One row of the build or repair menu: the tile it places (or, in the repair menu, the
	/// damage code it mends) and the resources it costs as rows of [item id, amount].
	/// </summary>
	class BuildTemplate {
		public byte tile;
		public byte[,] resources;

		public BuildTemplate(byte tile, byte[,] resources) {
			this.tile = tile;
			this.resources = resources;
		}
	}
}
