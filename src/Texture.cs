namespace Game {
	/// <summary>
	/// A square colour image for the 3D view: walls, floors, ceilings and sprites. Each texel is a
	/// colour 0..15, and 16 is transparent. The renderer samples bitmap itself, so changes made to
	/// it after loading (the maze minimap) show up at once.
	/// </summary>
	class Texture {
		public short[,] bitmap;
		/// <summary>
		/// Shown in turn with bitmap while animated is set.
		/// </summary>
		public short[,] secondFrame;
		public bool animated;
		public int width;
		public int height;
		/// <summary>
		/// One of Constant.MATERIAL_DIFFUSE, MATERIAL_REFLECTIVE or MATERIAL_EMISSIVE.
		/// </summary>
		public byte material;

		public Texture(short[,] bitmap, int width, int height, byte material) {
			this.bitmap = bitmap;
			this.width = width;
			this.height = height;
			this.material = material;
		}
	}
}
