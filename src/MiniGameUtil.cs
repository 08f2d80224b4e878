using Game.MazeBase;
using Game.Spacejack;

namespace Game {
	/// <summary>
	/// Helpers shared by the bar's arcade games: the maze's entities and walls, the resets that
	/// start each game, and the Spacejack hand totals.
	/// </summary>
	static class MiniGameUtil {
		/// <summary>
		/// Puts a new 3D entity into the first free slot; when every slot is taken it is dropped.
		/// </summary>
		public static void AddEntity(byte type, int tileX, int tileZ) {
			for (int i = 0; i < GameState.entities3d.Length; i++) {
				if (GameState.entities3d[i] == null) {
					GameState.entities3d[i] = new Entity3D(type, tileX, tileZ);
					return;
				}
			}
		}

		/// <summary>
		/// Open tiles, doors and the goal can be walked into; walls, warp cores and tubes cannot.
		/// </summary>
		public static bool WallIsPassable(short id) {
			return id == Id3d.EMPTY_3D || id == Id3d.DOOR_3D || id == Id3d.GOAL_3D;
		}

		public static bool WallIsDoor(short id) {
			return id == Id3d.DOOR_3D;
		}

		/// <summary>
		/// Puts the maze cabinet on its new-game screen with a fresh run, and sets the 3D view to
		/// the cabinet's window above the status bar.
		/// </summary>
		public static void ResetMazeBase() {
			MazeBaseGameState.state = MazeBaseConstant.STATE_NEW_GAME;
			MazeBaseGameState.level = 0;
			MazeBaseGameState.points = 0;
			MazeBaseGameState.keys = 0;
			MazeBaseGameState.health = 10;
			MazeBaseGameState.swordPosition = 0;
			MazeBaseGameState.vignetteTicks = 0;
			MazeBaseGameState.cattoFrame = GameUtil.GetRandomFrame(1);
			Graphics3D.SetUp(80, 36, ProgramState.midScreenX - 40, ProgramState.midScreenY - 20);
		}

		/// <summary>
		/// Empties the table for a new round: no cards dealt, empty hands, no bets and an empty
		/// pot, the bottom player to bet first, waiting for the deal.
		/// </summary>
		public static void ResetSpacejack() {
			SpacejackGameState.cards = new Card[52];
			SpacejackGameState.cardsInPlay = new bool[52];
			SpacejackGameState.playerBottomHand = new Card[SpacejackConstant.MAX_HAND];
			SpacejackGameState.playerLeftHand = new Card[SpacejackConstant.MAX_HAND];
			SpacejackGameState.playerTopHand = new Card[SpacejackConstant.MAX_HAND];
			SpacejackGameState.playerRightHand = new Card[SpacejackConstant.MAX_HAND];
			SpacejackGameState.lastCard = 0;
			SpacejackGameState.playerBottomLastCard = 0;
			SpacejackGameState.playerLeftLastCard = 0;
			SpacejackGameState.playerTopLastCard = 0;
			SpacejackGameState.playerRightLastCard = 0;
			SpacejackGameState.dealCounter = 0;
			SpacejackGameState.playerBottomBet = 0;
			SpacejackGameState.playerLeftBet = 0;
			SpacejackGameState.playerTopBet = 0;
			SpacejackGameState.playerRightBet = 0;
			SpacejackGameState.pot = 0;
			SpacejackGameState.lastHighestBet = 0;
			SpacejackGameState.playerBottomFold = false;
			SpacejackGameState.playerLeftFold = false;
			SpacejackGameState.playerTopFold = false;
			SpacejackGameState.playerRightFold = false;
			SpacejackGameState.playerBetting = SpacejackConstant.BOTTOM_PLAYER;
			SpacejackGameState.playerWon = SpacejackConstant.NO_PLAYER;
			SpacejackGameState.halt = false;
			SpacejackGameState.mode = SpacejackConstant.END;
			for (byte player = SpacejackConstant.LEFT_PLAYER; player <= SpacejackConstant.RIGHT_PLAYER; player++) {
				Fidget(player);
			}
		}

		/// <summary>
		/// Every total of the hand, with each ace counted both as 1 and as 11. Face cards count 10.
		/// </summary>
		public static int[] GetTotalsWithAces(Card[] hand) {
			int[] totals = { 0 };
			foreach (Card card in hand) {
				if (card == null) continue;
				int rank = card.face % 13;
				if (rank == 0) {
					int[] both = new int[totals.Length * 2];
					for (int i = 0; i < totals.Length; i++) {
						both[i * 2] = totals[i] + 1;
						both[i * 2 + 1] = totals[i] + 11;
					}
					totals = both;
				} else {
					for (int i = 0; i < totals.Length; i++) {
						totals[i] += rank < 10 ? rank + 1 : 10;
					}
				}
			}
			return totals;
		}

		/// <summary>
		/// The hand's best total: the highest that is not over the goal, or 0 when every total is
		/// over it, so a bust hand ranks below any other.
		/// </summary>
		public static int GetClosestTotal(int[] totals, int goal) {
			int closest = 0;
			foreach (int total in totals) {
				if (total <= goal && total > closest) closest = total;
			}
			return closest;
		}

		public static int GetLowestTotal(int[] totals) {
			int lowest = int.MaxValue;
			foreach (int total in totals) {
				if (total < lowest) lowest = total;
			}
			return lowest;
		}

		/// <summary>
		/// Gives the opponent in that seat another portrait frame. The seats' species follow the
		/// station, so each bar keeps its own players.
		/// </summary>
		public static void Fidget(byte player) {
			byte frame = GameUtil.GetRandomFrame((byte)((GameState.inEntity + player * 2) % 7 + 1));
			switch (player) {
				case SpacejackConstant.LEFT_PLAYER: SpacejackGameState.leftFrame = frame; break;
				case SpacejackConstant.TOP_PLAYER: SpacejackGameState.topFrame = frame; break;
				case SpacejackConstant.RIGHT_PLAYER: SpacejackGameState.rightFrame = frame; break;
			}
		}
	}
}
