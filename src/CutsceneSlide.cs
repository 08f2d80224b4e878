namespace Game {
	/// <summary>
	/// One slide of a cutscene: a mode that says how its images are shown, three centred lines of
	/// text and up to three images, held for displayFor ticks.
	/// </summary>
	class CutsceneSlide {
		public byte mode;
		public string topLine;
		public string middleLine;
		public string bottomLine;
		public short[,] image1;
		public short[,] image2;
		public short[,] image3;
		public bool hasImage1;
		public bool hasImage2;
		public bool hasImage3;
		public int displayFor;

		public CutsceneSlide(byte mode, string topLine, string middleLine, string bottomLine, short[,] image1, int displayFor) : this(mode, topLine, middleLine, bottomLine, image1, null, null, displayFor) {
		}

		public CutsceneSlide(byte mode, string topLine, string middleLine, string bottomLine, short[,] image1, short[,] image2, short[,] image3, int displayFor) {
			this.mode = mode;
			this.topLine = topLine;
			this.middleLine = middleLine;
			this.bottomLine = bottomLine;
			this.image1 = image1;
			this.image2 = image2;
			this.image3 = image3;
			hasImage1 = image1 != null;
			hasImage2 = image2 != null;
			hasImage3 = image3 != null;
			this.displayFor = displayFor;
		}
	}
}
