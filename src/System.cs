namespace Game {
	/// <summary>
	/// A star system on the cosmos map. It holds the bodies in orbit, its links to the
	/// neighbouring systems and the player's flag. A link of -1 means there is no neighbour
	/// that way.
	/// </summary>
	class System {
		public Entity[] entities;
		public byte type;
		public string name;
		public int x;
		public int z;
		public int n = -1;
		public int s = -1;
		public int e = -1;
		public int w = -1;
		public byte flag;
		public byte spaceColour;
		public bool visited;

		/// <summary>
		/// The last argument is the number of entity slots, which start empty (null).
		/// </summary>
		public System(string name, byte type, int x, int z, int entityCount) {
			this.name = name;
			this.type = type;
			this.x = x;
			this.z = z;
			entities = new Entity[entityCount];
		}

		/// <summary>
		/// Charging an energy funnel consumes the sun. A sunlit system becomes type 2, which
		/// has no sun; a system with no sun is left as it is.
		/// </summary>
		public void Downgrade() {
			if (GameUtil.SystemHasSun(this)) {
				type = 2;
			}
		}
	}
}
