namespace Game {
	/// <summary>
	/// Builds the Map3D that Graphics3D.Render3D draws.
	/// </summary>
	static class GeometryUtil {
		/// <summary>
		/// Makes a new map from GameState.wall3dTiles, floor3dTiles and ceiling3dTiles, sized as
		/// they are, and puts it in map. recalculating3dGeometry is raised meanwhile.
		/// </summary>
		public static void CalculateGeometry(ref Map3D map) {
			GameState.recalculating3dGeometry = true;
			short[,] walls = GameState.wall3dTiles;
			Map3D built = new Map3D();
			built.width = walls.GetLength(0);
			built.depth = walls.GetLength(1);
			built.solid = new bool[built.width, built.depth];
			built.walls = new Texture[built.width, built.depth];
			built.floors = new Texture[built.width, built.depth];
			built.ceilings = new Texture[built.width, built.depth];
			for (int x = 0; x < built.width; x++) {
				for (int z = 0; z < built.depth; z++) {
					built.solid[x, z] = walls[x, z] != Id3d.EMPTY_3D;
					built.walls[x, z] = GetTexture(walls[x, z]);
					built.floors[x, z] = GetTexture(GameState.floor3dTiles[x, z]);
					built.ceilings[x, z] = GetTexture(GameState.ceiling3dTiles[x, z]);
				}
			}
			map = built;
			GameState.recalculating3dGeometry = false;
		}

		private static Texture GetTexture(short id) {
			int slot = Constant.TEXTURE_OF_ID[id];
			return slot < 0 ? null : Resource.textures[slot];
		}
	}
}
