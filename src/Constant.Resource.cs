namespace Game {
	static partial class Constant {
		// Wipe colours behind the intro slides: black for the ship and the bridge, dark blue sky
		// behind the tower.
		public const byte INTRO_SLIDE_EMPTY = 0;
		public const byte INTRO_SLIDE_TOWER = 1;
		public const byte SLIDE_EMPTY = 0;
		// Typed after a line of intro text as a pause; every space holds the typing for one step.
		public const string SLIDE_DIALOUGE_PADDING = "          ";
		// Cutscene modes: a single image centred, or three images cycling.
		public const byte CUTSCENE_DIALOUGE = 0;
		public const byte CUTSCENE_NARRATIVE = 2;
	}
}
