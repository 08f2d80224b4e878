namespace Game {
	/// <summary>
	/// One slide of the intro: a wipe colour, the puppets drawn over it, and up to three lines of
	/// text typed out one character at a time.
	/// </summary>
	class Slide {
		public short wipeColour;
		public string topLine;
		public string middleLine;
		public string bottomLine;
		public int topLineLength;
		public int middleLineLength;
		public int bottomLineLength;
		// Counts the typed characters across all three lines; the intro raises it every third tick.
		public short textLength;
		public int textX;
		public int textY;
		public SlidePuppet[] slidePuppets;
		public int displayFor;

		/// <summary>
		/// A slide with no puppets and no text, held for displayFor ticks.
		/// </summary>
		public Slide(short wipeColour, int displayFor) : this(wipeColour, "", "", "", 0, 0, null, displayFor) {
		}

		public Slide(short wipeColour, string topLine, string middleLine, string bottomLine, int textX, int textY, SlidePuppet[] slidePuppets, int displayFor) {
			this.wipeColour = wipeColour;
			this.topLine = topLine;
			this.middleLine = middleLine;
			this.bottomLine = bottomLine;
			topLineLength = topLine.Length;
			middleLineLength = middleLine.Length;
			bottomLineLength = bottomLine.Length;
			this.textX = textX;
			this.textY = textY;
			this.slidePuppets = slidePuppets;
			this.displayFor = displayFor;
		}
	}
}
