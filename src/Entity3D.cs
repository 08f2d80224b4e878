namespace Game {
	/// <summary>
	/// A sprite standing in the middle of a tile of the 3D view. type is one of the Id constants,
	/// which are also the texture slots the sprite is drawn with.
	/// </summary>
	class Entity3D {
		public byte type;
		public int tileX;
		public int tileZ;

		public Entity3D(byte type, int tileX, int tileZ) {
			this.type = type;
			this.tileX = tileX;
			this.tileZ = tileZ;
		}
	}
}
