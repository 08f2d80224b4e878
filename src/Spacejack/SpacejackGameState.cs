/*
 * Static table state that the processor writes and the renderer only reads. It covers the mode and
 * betting turn, fold flags, bets and pot, each hand with its next-free-slot counter, every dealt
 * card, and the used-card flags. While halt is set, the processor skips its mode logic.
 */
namespace Game.Spacejack
{
	class SpacejackGameState
	{
		public static bool halt;
		public static bool playerBottomFold;
		public static bool playerLeftFold;
		public static bool playerTopFold;
		public static bool playerRightFold;

		/// <summary>
		/// Indexed by card number 0–51; GetRandomCard redraws while it lands on an entry that is
		/// already set.
		/// </summary>
		public static bool[] cardsInPlay;

		public static byte mode;
		public static byte dealCounter;
		public static byte lastCard;
		public static byte playerBottomLastCard;
		public static byte playerLeftLastCard;
		public static byte playerTopLastCard;
		public static byte playerRightLastCard;
		public static byte playerBetting;
		public static byte playerWon;
		public static byte leftFrame;
		public static byte topFrame;
		public static byte rightFrame;

		public static int pot;
		public static int lastPot;
		public static int playerBottomBet;
		public static int playerLeftBet;
		public static int playerTopBet;
		public static int playerRightBet;
		public static int lastHighestBet;

		public static Card[] cards;
		public static Card[] playerBottomHand;
		public static Card[] playerLeftHand;
		public static Card[] playerRightHand;
		public static Card[] playerTopHand;
	}
}
