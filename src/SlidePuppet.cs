namespace Game {
	/// <summary>
	/// An image placed on an intro slide at (x, y) in cells, drifting by (vx, vy) each tick. A
	/// vibrating puppet shakes one column left and right.
	/// </summary>
	class SlidePuppet {
		public short[,] image;
		public float x;
		public float y;
		public float vx;
		public float vy;
		public bool vibrate;

		public SlidePuppet(short[,] image, float x, float y, float vx = 0, float vy = 0, bool vibrate = false) {
			this.image = image;
			this.x = x;
			this.y = y;
			this.vx = vx;
			this.vy = vy;
			this.vibrate = vibrate;
		}
	}
}
