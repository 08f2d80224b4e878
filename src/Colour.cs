namespace Game {
	/// <summary>
	/// Colour helpers for the 16 console colours, in ConsoleColor order.
	/// </summary>
	static class Colour {
		/// <summary>
		/// The bright counterpart of a colour: dark colours 1-6 become 9-14, black becomes dark
		/// grey, grey becomes white and dark grey becomes grey.
		/// </summary>
		public static short Brighten(short colour) {
			if (colour == 0) return 8;
			if (colour < 7) return (short)(colour + 8);
			if (colour == 8) return 7;
			return 15;
		}

		/// <summary>
		/// The opposite colour, 15 - colour.
		/// </summary>
		public static short Invert(short colour) {
			return (short)(15 - colour);
		}
	}
}
