namespace Game.Spacejack {
	/// <summary>
	/// One playing card on the Spacejack table. The face is 0..51: its rank is face % 13 with 0
	/// the ace, and its suit is face / 13. The card slides from x, y towards its destination.
	/// </summary>
	class Card {
		public byte face;
		public bool shown;
		public int x;
		public int y;
		public int destinationX;
		public int destinationY;
		public bool sideways;

		public Card(byte face, bool shown, int x, int y, int destinationX, int destinationY, bool sideways) {
			this.face = face;
			this.shown = shown;
			this.x = x;
			this.y = y;
			this.destinationX = destinationX;
			this.destinationY = destinationY;
			this.sideways = sideways;
		}
	}
}
