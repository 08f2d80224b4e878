namespace Game {
	/// <summary>
	/// A message received by the ship. Its text breaks into lines at each "&lt;br/&gt;", and
	/// systemIndex and entityIndex point at what it is about, or are -1 for none.
	/// </summary>
	class Transmission {
		public byte frame;
		public int systemIndex;
		public int entityIndex;
		public int bodyX;
		public int bodyZ;
		public string text;
		/// <summary>
		/// The number of line breaks in the text, which is how far the message box grows.
		/// </summary>
		public int lineCount;
		public bool seen;

		public Transmission(byte frame, int systemIndex, int entityIndex, int bodyX, int bodyZ, string text) {
			this.frame = frame;
			this.systemIndex = systemIndex;
			this.entityIndex = entityIndex;
			this.bodyX = bodyX;
			this.bodyZ = bodyZ;
			this.text = text;
			lineCount = text.Split("<br/>").Length - 1;
		}
	}
}
