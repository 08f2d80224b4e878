/*
 * Draws the card table from SpacejackGameState, which it only reads, in three layers. First comes
 * the table scene with its boxes and the three opponent portraits. Then come the deck and every
 * dealt card. Last come the title, the chit count, and the labels and prompts for the current
 * mode. A card shows its face when it is marked shown, or for every card once the mode is REVEAL.
 */
using Game;
using Game.Spacejack;

namespace Game.Spacejack
{
	class SpacejackRenderer
	{
		/// <summary>
		/// Later layers paint over earlier ones, so the background must come first and the text
		/// last.
		/// </summary>
		public void Draw()
		{
			int midTableX = ProgramState.midScreenX;
			// The deck back is drawn at midTableY − 1, row 24, the same point the processor deals
			// from and returns cards to.
			int midTableY = 25;

			DrawBackground(midTableX, midTableY);
			DrawGame(midTableX, midTableY);
			DrawUi(midTableX, midTableY);
		}

		private void DrawBackground(int midTableX, int midTableY)
		{
			ImageDrawUtil.DrawScene(Resource.tableScene);

			// Three stacked boxes form the table. The third is inset by one on every side of the
			// second and paints over its inside, while the first reaches down to row 42 beneath
			// them.
			Graphics2D.DrawRoundedBox(8,
						9, 39,
						ProgramState.screenWidth - 9, 42);

				Graphics2D.DrawRoundedBox(7,
					9, 9,
						ProgramState.screenWidth - 9, 41);

				Graphics2D.DrawRoundedBox(2,
						10, 10, ProgramState.screenWidth - 10, 40);

			// The portraits sit at the left edge, top centre and right edge, matching the three
			// opponent seats.
			ImageDrawUtil.DrawCharacterFrame(SpacejackGameState.leftFrame, 2, midTableY);
			ImageDrawUtil.DrawCharacterFrame(SpacejackGameState.topFrame, midTableX, 4);
			ImageDrawUtil.DrawCharacterFrame(SpacejackGameState.rightFrame, ProgramState.screenWidth - 8, midTableY);
		}

		private void DrawGame(int midTableX, int midTableY)
		{
			// The modulo keeps any non-negative inEntity within the four colours; for example, 6
			// picks index 2.
			short cardBackColour = SpacejackConstant.CARD_BACK_COLOURS[GameState.inEntity % SpacejackConstant.CARD_BACK_COLOURS.Length];

			switch (SpacejackGameState.mode)
			{
				// The deck is hidden during betting and the reveal; in other modes it is drawn
				// with a box behind it.
				case SpacejackConstant.BET:
				case SpacejackConstant.REVEAL:
					break;
				default:
					Graphics2D.DrawRoundedBox(7,
								midTableX - 5, midTableY - 3,
								midTableX + 5, midTableY + 3 + 1);

					MiniGameDrawUtil.DrawingPlayingCardBack(midTableX, midTableY - 1, false, cardBackColour);
				
					break;
			}

			foreach (Card card in SpacejackGameState.cards)
			{
				if (card != null)
				{
					// In REVEAL every card shows its face, whatever its own shown flag says.
					if (card.shown || SpacejackGameState.mode == SpacejackConstant.REVEAL)
					{
						MiniGameDrawUtil.DrawingPlayingCardFront(card.face, card.x, card.y, card.sideways);
					}
					else
					{
						MiniGameDrawUtil.DrawingPlayingCardBack(card.x, card.y, card.sideways, cardBackColour);
					}
				}
			}
		}

		/// <summary>
		/// Draws the top bar and leave prompt on every call, then only the prompts and labels the
		/// current mode uses.
		/// </summary>
		private void DrawUi(int midTableX, int midTableY)
		{
			Graphics2D.DrawButton(ProgramState.text.GetText("spacejack"), ProgramState.actionInterfaceColour, 0, 0, 2);

			string chitsText = ProgramState.text.GetText("chits") + ": ¢" + GameState.chits.ToString();

			// Right-aligns the chit button, using the text length plus 6 as the offset from the
			// screen edge.
			Graphics2D.DrawButton(chitsText, ProgramState.actionInterfaceColour, ProgramState.screenWidth - chitsText.Length - 6, 0, 2);
			
			Graphics2D.DrawCentreText(ProgramState.text.GetText("leave"), ProgramState.midScreenX, ProgramState.screenHeight - 2, 'l');

			switch (SpacejackGameState.mode)
			{
				case SpacejackConstant.END:
					Graphics2D.DrawCentreText(ProgramState.text.GetText("deal"), midTableX, midTableY - 3 - 2, 'd');
					break;
				case SpacejackConstant.DRAW:
					// The draw prompt disappears once the human holds five cards, matching the
					// processor's MAX_HAND check.
					if (SpacejackGameState.playerBottomLastCard < SpacejackConstant.MAX_HAND)
					{
						Graphics2D.DrawCentreText(ProgramState.text.GetText("drawCard"), midTableX, midTableY - 3 - 2, 'd');
					}
					Graphics2D.DrawText(ProgramState.text.GetText("bet"), midTableX - 5, midTableY + 3 + 1, 'b');
					break;
				case SpacejackConstant.OTHER_PLAYERS_DRAW:
					Graphics2D.DrawCentreText(ProgramState.text.GetText("otherPlayersDrawing"), midTableX, midTableY + 3 + 1);
					break;
				case SpacejackConstant.BET:
					// An opponent's label appears only after it has bet something or folded; a bet
					// of 0 with no fold shows nothing.
					if (SpacejackGameState.playerLeftBet > 0 || SpacejackGameState.playerLeftFold)
					{
						Graphics2D.DrawRightText(SpacejackGameState.playerLeftFold ? ProgramState.text.GetText("fold") : ProgramState.text.GetText("betChits") + SpacejackGameState.playerLeftBet.ToString(), midTableX - 5 - 3, midTableY);
					}

					if (SpacejackGameState.playerTopBet > 0 || SpacejackGameState.playerTopFold)
					{
						Graphics2D.DrawCentreText(SpacejackGameState.playerTopFold ? ProgramState.text.GetText("fold") : ProgramState.text.GetText("betChits") + SpacejackGameState.playerTopBet.ToString(), midTableX, midTableY - 3 - 4);
					}

					if (SpacejackGameState.playerRightBet > 0 || SpacejackGameState.playerRightFold)
					{
						Graphics2D.DrawText(SpacejackGameState.playerRightFold ? ProgramState.text.GetText("fold") : ProgramState.text.GetText("betChits") + SpacejackGameState.playerRightBet.ToString(), midTableX + 5 + 2, midTableY);
					}

					// The pot appears only once it holds chits.
					if (SpacejackGameState.pot > 0)
					{
						Graphics2D.DrawButton("¢" + SpacejackGameState.pot.ToString(), 6, midTableX - 2, midTableY);
					}

					if (SpacejackGameState.playerBottomFold)
					{
						Graphics2D.DrawCentreText(ProgramState.text.GetText("fold"), midTableX, midTableY + 3 + 3);
					}

					// Controls show only on the human's turn; otherwise the waiting text reuses
					// the drawing prompt.
					if (SpacejackGameState.playerBetting == SpacejackConstant.BOTTOM_PLAYER)
					{
						if (SpacejackGameState.playerBottomFold)
						{
							Graphics2D.DrawCentreText(ProgramState.text.GetText("fold"), midTableX, midTableY + 3 + 2);
						}
						else
						{
							// The bet controls are hidden during a halt, so they disappear for
							// about a second after each action.
							if (!SpacejackGameState.halt)
							{
								Graphics2D.DrawText("↑", midTableX + 5, midTableY + 3 + 2, '↑');
								Graphics2D.DrawText("↓", midTableX + 5 + 1, midTableY + 3 + 2, '↓');

								Graphics2D.DrawCentreText(ProgramState.text.GetText("betChits") + SpacejackGameState.playerBottomBet.ToString(), midTableX, midTableY + 3 + 2);
								Graphics2D.DrawText(ProgramState.text.GetText("placeBet"), midTableX - 5, midTableY + 3 + 3, 'p');
								Graphics2D.DrawText(ProgramState.text.GetText("fold"), midTableX - 5, midTableY + 3 + 4, 'f');
							}
						}
					}
					else
					{
						Graphics2D.DrawCentreText(ProgramState.text.GetText("otherPlayersDrawing"), midTableX, midTableY + 3 + 1);
					}
				
					break;
				case SpacejackConstant.REVEAL:
					// During the reveal all four seats show their final bet or fold, including the
					// human below the table.
					if (SpacejackGameState.playerBottomBet > 0 || SpacejackGameState.playerBottomFold)
					{
						Graphics2D.DrawCentreText(SpacejackGameState.playerBottomFold ? ProgramState.text.GetText("fold") : ProgramState.text.GetText("betChits") + SpacejackGameState.playerBottomBet.ToString(), midTableX, midTableY + 3 + 2);
					}

					if (SpacejackGameState.playerLeftBet > 0 || SpacejackGameState.playerLeftFold)
					{
						Graphics2D.DrawRightText(SpacejackGameState.playerLeftFold ? ProgramState.text.GetText("fold") : ProgramState.text.GetText("betChits") + SpacejackGameState.playerLeftBet.ToString(), midTableX - 5 - 3, midTableY);
					}

					if (SpacejackGameState.playerTopBet > 0 || SpacejackGameState.playerTopFold)
					{
						Graphics2D.DrawCentreText(SpacejackGameState.playerTopFold ? ProgramState.text.GetText("fold") : ProgramState.text.GetText("betChits") + SpacejackGameState.playerTopBet.ToString(), midTableX, midTableY - 3 - 4);
					}

					if (SpacejackGameState.playerRightBet > 0 || SpacejackGameState.playerRightFold)
					{
						Graphics2D.DrawText(SpacejackGameState.playerRightFold ? ProgramState.text.GetText("fold") : ProgramState.text.GetText("betChits") + SpacejackGameState.playerRightBet.ToString(), midTableX + 5 + 2, midTableY);
					}

					if (SpacejackGameState.pot > 0)
					{
						Graphics2D.DrawButton("¢" + SpacejackGameState.pot.ToString(), 6, midTableX - 2, midTableY);
					}

					// The key hint matches the p and space keys that the processor reads in
					// REVEAL.
					Graphics2D.DrawCentreText(ProgramState.text.GetText("playAgain"), midTableX, midTableY - 3 - 2, 'p');

					// Results wait until the halt clears, so they appear about a second after
					// betting ends. The pot above counts down as the processor pays it out, while
					// the winnings line uses lastPot.
					if (!SpacejackGameState.halt)
					{
						switch (SpacejackGameState.playerWon)
						{
							case SpacejackConstant.BOTTOM_PLAYER:
								Graphics2D.DrawCentreText(ProgramState.text.GetText("youWin"), midTableX, midTableY - 2);
								Graphics2D.DrawCentreText(ProgramState.text.GetText("winnings") + SpacejackGameState.lastPot.ToString(), midTableX, midTableY - 1);
								break;
							case SpacejackConstant.LEFT_PLAYER:
								Graphics2D.DrawCentreText(ProgramState.text.GetText("leftWin"), midTableX, midTableY - 2);
								Graphics2D.DrawCentreText(ProgramState.text.GetText("winnings") + SpacejackGameState.lastPot.ToString(), midTableX, midTableY - 1);
					
								break;
							case SpacejackConstant.TOP_PLAYER:
								Graphics2D.DrawCentreText(ProgramState.text.GetText("topWin"), midTableX, midTableY - 2);
								Graphics2D.DrawCentreText(ProgramState.text.GetText("winnings") + SpacejackGameState.lastPot.ToString(), midTableX, midTableY - 1);
					
								break;
							case SpacejackConstant.RIGHT_PLAYER:
								Graphics2D.DrawCentreText(ProgramState.text.GetText("rightWin"), midTableX, midTableY - 2);
								Graphics2D.DrawCentreText(ProgramState.text.GetText("winnings") + SpacejackGameState.lastPot.ToString(), midTableX, midTableY - 1);
					
								break;
							case SpacejackConstant.NO_PLAYER:
								Graphics2D.DrawCentreText(ProgramState.text.GetText("noWin"), midTableX, midTableY - 2);

								break;
						}
					}

					break;
			}
		}
	}
}
