namespace Game {
	/// <summary>
	/// A flare on the ring around a system's centre. It starts on the ring and its radius
	/// grows while it lives.
	/// </summary>
	class CoronaParticle {
		public int x;
		public int y;
		public float radius;
		public int ticks;
		public short colour;

		public CoronaParticle(int x, int z, int ticks, short colour) {
			Initialise(x, z, ticks, colour);
		}

		public void Initialise(int x, int z, int ticks, short colour) {
			this.x = x;
			this.y = z;
			this.ticks = ticks;
			this.colour = colour;
			radius = 1f;
		}
	}
}
