/*
 * Shared codes and limits for the card game: the mode values the processor switches on, and seat
 * indexes 0–3 with NO_PLAYER marking no winner. It also holds per-opponent betting margins, the
 * hand and bet caps, and the card-back colours.
 */
namespace Game.Spacejack
{
	class SpacejackConstant 
	{
		public const byte MAX_HAND = 5;
		public const byte GOAL_VALUE = 21;
		public const byte AVERAGE_VALUE = 7;

		public const byte END = 0;
		public const byte DEAL = 1;
		public const byte DRAW = 2;
		public const byte OTHER_PLAYERS_DRAW = 3;
		public const byte BET = 4;
		public const byte REVEAL = 5;
		
		public const byte BOTTOM_PLAYER = 0;
		public const byte LEFT_PLAYER = 1;
		public const byte TOP_PLAYER = 2;
		public const byte RIGHT_PLAYER = 3;
		public const byte NO_PLAYER = 4;
	
		public const byte LEFT_DRAW_COMFORT_ZONE = 3;
		public const byte TOP_DRAW_COMFORT_ZONE = 2;
		public const byte RIGHT_DRAW_COMFORT_ZONE = 1;
	
		public const byte LEFT_BET_COMFORT_ZONE = 4;
		public const byte TOP_BET_COMFORT_ZONE = 5;
		public const byte RIGHT_BET_COMFORT_ZONE = 6;
		
		/// <summary>
		/// The renderer picks one of these by GameState.inEntity modulo the array length.
		/// </summary>
		public static readonly short[] CARD_BACK_COLOURS = new short[] {1, 6, 4, 5};
		
		public const int HIGHEST_BET = 10000;
	}
}
