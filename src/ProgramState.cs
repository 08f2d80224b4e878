namespace Game {
	/// <summary>
	/// State of the program as a whole: mode, screen size, settings, messages, menu animation and
	/// the dev tools. The processor and renderer threads both read it.
	/// </summary>
	static class ProgramState {
		public static volatile byte mode = Constant.PROGRAM_MODE_SPLASH;
		public static byte transitionToMode;
		public static byte menuMode = 0;
		public static Text text;

		public static short screenWidth;
		public static short screenHeight;
		public static short midScreenX;
		public static short midScreenY;
		public static short halfMidScreenX;
		public static short halfMidScreenY;
		public static short doubleScreenY;

		public static bool flash;
		public static bool keyLock;
		/// <summary>
		/// While true, Input appends typed characters to typedString.
		/// </summary>
		public static bool typing = false;
		public static string typedString = "";
		public static bool showUi = true;
		public static bool showDebug = false;
		public static bool devMode = false;
		public static bool itemMode = false;
		public static bool loading = false;
		public static bool squished = false;
		public static bool optionsModified;

		public static bool beeperOn = true;
		public static bool obfuscatePlayerData = true;
		public static bool refreshLinuxTerminalOnDraw = true;
		public static string language = "en-gb";
		public static int autosaveInterval = 600000;
		public static byte languageSelector = 0;
		public static short wipeColour = 0;
		public static short actionInterfaceColour = 1;
		public static short neutralInterfaceColour = 6;
		public static int windowX = 400;
		public static int windowY = 40;

		public static string message;
		public static string warning;
		/// <summary>
		/// Message lifetime in 100 ms steps.
		/// </summary>
		public static int messageTick = 0;
		public static int messageQuantity = 1;
		public static byte lastMessageResource = 0;

		public static int optionsChoice = 0;
		public static short savingTick = 0;
		public static int generalAngle = 0;
		public static int marqueeIndex = 0;
		public static byte loadingSpinner = 0;
		public static byte transitionStage = 0;
		public static int transitionDoor = 0;

		public static float menuZoom = 0;
		public static float menuTitlePosition = 0;
		public static float menuButtonPosition;
		public static int menuStarsX = 0;
		public static int creditsSplashPosition1;
		public static int creditsSplashPosition2;

		public static byte debugItem = 0;
		public static short devColour = 0;
		public static byte devCursorX = 0;
		public static byte devCursorY = 0;
		public static short[,] devImage = new short[32, 32];
		/// <summary>
		/// A checker pattern drawn under devImage, so that transparent pixels show it.
		/// </summary>
		public static short[,] devHash = MakeHash();

		static short[,] MakeHash() {
			var hash = new short[32, 32];
			for (int x = 0; x < 32; x++)
				for (int y = 0; y < 32; y++)
					hash[x, y] = (short)((x / 2 + y / 2) % 2 == 0 ? 7 : 8);
			return hash;
		}
	}
}
