namespace Game {
	/// <summary>
	/// Draws playing cards for the arcade card table. A card is placed by its centre column x and
	/// its top row y: upright it is 7 columns by 4 rows, sideways 11 columns by 3 rows.
	/// </summary>
	static class MiniGameDrawUtil {
		private static readonly string[] RANKS = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
		private static readonly char[] SUITS = { '♠', '♥', '♦', '♣' };

		/// <summary>
		/// Draws a face-down card in the given back colour.
		/// </summary>
		public static void DrawingPlayingCardBack(int x, int y, bool sideways, short colour) {
			int halfWidth = sideways ? 5 : 3;
			int height = sideways ? 3 : 4;
			for (int i = -halfWidth; i <= halfWidth; i++) {
				for (int k = 0; k < height; k++) {
					Graphics2D.DrawCharacter(15, colour, '░', x + i, y + k);
				}
			}
		}

		/// <summary>
		/// Draws a face-up card: the rank in two corners and the suit in the middle, hearts and
		/// diamonds in red.
		/// </summary>
		public static void DrawingPlayingCardFront(byte face, int x, int y, bool sideways) {
			int halfWidth = sideways ? 5 : 3;
			int height = sideways ? 3 : 4;
			string rank = RANKS[face % 13];
			char suit = SUITS[face / 13];
			short ink = (short)(suit == '♥' || suit == '♦' ? 4 : 0);
			Graphics2D.DrawBox(15, x - halfWidth, y, x + halfWidth, y + height - 1);
			for (int i = 0; i < rank.Length; i++) {
				Graphics2D.DrawCharacter(ink, 15, rank[i], x - halfWidth + i, y);
				Graphics2D.DrawCharacter(ink, 15, rank[i], x + halfWidth - rank.Length + 1 + i, y + height - 1);
			}
			Graphics2D.DrawCharacter(ink, 15, suit, x, y + height / 2);
		}
	}
}
