namespace Game {
	/// <summary>
	/// Names made up from word lists: creatures that come through a verse portal, new vessels
	/// from a ship factory, and the crew. The names are the same in every language, because
	/// entities keep the name they were given.
	/// </summary>
	class LanguageUtil {
		private static readonly global::System.Random random = new global::System.Random();

		private static readonly string[] UNKNOWN_STARTS = { "Bl", "Gl", "Kr", "M", "Ooz", "Qu", "Sh", "Th", "Vr", "W", "X", "Zh" };
		private static readonly string[] UNKNOWN_MIDDLES = { "a", "ee", "o", "oo", "u", "ui", "y" };
		private static readonly string[] UNKNOWN_ENDS = { "b", "bble", "lk", "mph", "rg", "rp", "sk", "th", "ng", "x" };

		private static readonly string[] VESSEL_ADJECTIVES = { "Dusty", "Lucky", "Silent", "Crimson", "Restless", "Lonely", "Jolly", "Rusty", "Golden", "Wandering", "Sleepy", "Bold" };
		private static readonly string[] VESSEL_NOUNS = { "Comet", "Lantern", "Drifter", "Nomad", "Spark", "Voyager", "Kettle", "Sparrow", "Meteor", "Pilgrim", "Moth", "Tide" };

		/// <summary>
		/// Crew names by species (1 to 7); the crew type picks the name. Species 0 is an empty slot.
		/// </summary>
		private static readonly string[][] CREW_NAMES = {
			new string[0],
			new string[] { "Whiskers", "Mittens", "Tabby", "Paws", "Ginger", "Socks", "Purrkins", "Tiddles" },
			new string[] { "Beep", "Bop", "Bleep", "Bloop", "Zip", "Zap", "Ping", "Boop" },
			new string[] { "Scratch", "Patch", "Hook", "Grim", "Ratchet", "Snag", "Rusty", "Crook" },
			new string[] { "Lintara", "Ossel", "Vireth", "Nalu", "Tesk", "Imra", "Quell", "Sorin" },
			new string[] { "Grub", "Mossy", "Fenn", "Bramble", "Tuft", "Burr", "Pip", "Nettle" },
			new string[] { "Kron", "Vex", "Drax", "Zarn", "Korr", "Thex", "Brak", "Vorn" },
			new string[] { "Glim", "Flicker", "Shimmer", "Spark", "Glow", "Wisp", "Dazzle", "Twinkle" }
		};

		/// <summary>
		/// A made-up word for a creature nobody has named yet, for example "Kroosk Wub".
		/// </summary>
		public static string GenerateUnknownName() {
			return MakeWord() + " " + MakeWord();
		}

		/// <summary>
		/// A starship name such as "Rusty Kettle".
		/// </summary>
		public static string GenerateVesselName() {
			return Pick(VESSEL_ADJECTIVES) + " " + Pick(VESSEL_NOUNS);
		}

		/// <summary>
		/// The name shown for a crew slot; an empty slot (species 0) and unknown species show nothing.
		/// </summary>
		public static string GetCrewName(byte species, byte type) {
			if (species >= CREW_NAMES.Length || CREW_NAMES[species].Length == 0) {
				return "";
			}
			return CREW_NAMES[species][type % CREW_NAMES[species].Length];
		}

		private static string MakeWord() {
			return Pick(UNKNOWN_STARTS) + Pick(UNKNOWN_MIDDLES) + Pick(UNKNOWN_ENDS);
		}

		private static string Pick(string[] words) {
			return words[random.Next(words.Length)];
		}
	}
}
