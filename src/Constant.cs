namespace Game {
	/// <summary>
	/// General constants: program modes, refresh rates, small numbers, angles, languages, the
	/// options rows and the parts of a new cosmos name. The tile, ship, 3D and resource
	/// constants sit in the other parts of this class.
	/// </summary>
	static partial class Constant {
		public const byte PROGRAM_MODE_STOPPED = 0;
		public const byte PROGRAM_MODE_LOADING = 1;
		public const byte PROGRAM_MODE_SPLASH = 2;
		public const byte PROGRAM_MODE_INTRO = 3;
		public const byte PROGRAM_MODE_MENU = 4;
		public const byte PROGRAM_MODE_GAME = 5;
		public const byte PROGRAM_MODE_CUTSCENE = 6;

		public const int REFRESH_10_MS = 10;
		public const int REFRESH_30_MS = 30;
		public const int REFRESH_50_MS = 50;
		public const int REFRESH_200_MS = 200;
		public const int REFRESH_1000_MS = 1000;

		public const int NULL = 0;
		public const int ONE = 1;
		public const int TWO = 2;
		public const int THREE = 3;
		public const int FOUR = 4;
		public const int FIVE = 5;
		public const int SIX = 6;
		public const int SEVEN = 7;
		public const int EIGHT = 8;
		public const int TEN = 10;
		public const int TWELVE = 12;

		/// <summary>
		/// Marks a byte field that holds no choice yet. It stays below BUILD_MENU.Length, since the
		/// build menu starts its choice here.
		/// </summary>
		public const byte NOTHING = 17;

		public const int DEGREES_360 = 360;
		public const double DEGREES_TO_RADIANS = 0.017453292519943295;

		/// <summary>
		/// The language codes that SwitchLanguage knows.
		/// </summary>
		public static readonly string[] LANGUAGES = { "en-gb", "en-us" };

		/// <summary>
		/// The options rows. The terminal refresh belongs to Linux only; the beep is the terminal
		/// bell there.
		/// </summary>
		public static readonly string[] LINUX_OPTIONS = { "language", "autosave", "obfuscateSave", "transitionCinematics", "interfaceBeep", "linuxWindowRefresh", "neutralInterfaceColour", "actionInterfaceColour" };
		public static readonly string[] WINDOWS_OPTIONS = { "language", "autosave", "obfuscateSave", "transitionCinematics", "interfaceBeep", "neutralInterfaceColour", "actionInterfaceColour" };

		/// <summary>
		/// A new cosmos is named prefix + suffix + " " + galaxy type.
		/// </summary>
		public static readonly string[] COSMOS_NAME_PREFIXES = { "And", "Cal", "Dor", "Eri", "Hel", "Kor", "Lyr", "Mir", "Nor", "Ori", "Pha", "Sol", "Tar", "Vel", "Zen" };
		public static readonly string[] COSMOS_NAME_SUFFIXES = { "ara", "edon", "ion", "is", "on", "ora", "us", "ax", "eth", "ia" };
		public static readonly string[] GALAXY_TYPE_NAMES = { "Spiral", "Cluster", "Expanse", "Reach", "Cloud", "Drift" };
	}
}
