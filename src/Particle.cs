namespace Game {
	/// <summary>
	/// A spark on the system or body view. dir 0-7 moves it one cell a step (see
	/// ParticleUtil), 8 keeps it in place. lowColour is the dim shade shown when a still
	/// particle is about to go out.
	/// </summary>
	class Particle {
		public byte dir;
		public int x;
		public int y;
		public int ticks;
		public short colour;
		public short lowColour;

		public Particle(byte dir, int x, int z, int ticks, short colour) {
			Initialise(dir, x, z, ticks, colour);
		}

		public void Initialise(byte dir, int x, int z, int ticks, short colour) {
			this.dir = dir;
			this.x = x;
			this.y = z;
			this.ticks = ticks;
			this.colour = colour;
			// The dim shade of a bright colour (9-15) is its dark partner (1-7); the dark ones go grey.
			lowColour = (short)(colour > 8 ? colour - 8 : 8);
		}
	}
}
