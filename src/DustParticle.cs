namespace Game {
	/// <summary>
	/// A speck of dust drifting through a star system with its own velocity.
	/// </summary>
	class DustParticle {
		public float x;
		public float y;
		public float vx;
		public float vy;
		public int ticks;
		public short colour;

		public DustParticle(int x, int z, float vx, float vz, int ticks, short colour) {
			Initialise(x, z, vx, vz, ticks, colour);
		}

		public void Initialise(int x, int z, float vx, float vz, int ticks, short colour) {
			this.x = x;
			this.y = z;
			this.vx = vx;
			this.vy = vz;
			this.ticks = ticks;
			this.colour = colour;
		}
	}
}
