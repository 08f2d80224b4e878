namespace Game {
	/// <summary>
	/// What the 3D view draws, built by GeometryUtil.CalculateGeometry from the wall, floor and
	/// ceiling grids: per tile the textures to draw and whether it is solid. The renderer reads only
	/// this, never the grids, so a rebuild cannot show half-built grids.
	/// </summary>
	class Map3D {
		public int width;
		public int depth;
		public bool[,] solid;
		public Texture[,] walls;
		public Texture[,] floors;
		public Texture[,] ceilings;
	}
}
