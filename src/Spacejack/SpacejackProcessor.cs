/*
 * Advances the card game one step per call. A mode state machine runs dealing, the human's draws,
 * opponent draws, a betting round and the reveal; after it, card positions ease toward their
 * destinations. All shared state lives in SpacejackGameState. DealCard, MoveHand and GetRandomCard
 * place cards, while Bet and CheckBetsMatch update the pot and end betting. Halt pauses the mode
 * logic until the 1000 ms check at the end of Process clears it, which spaces opponent actions
 * about a second apart. The opponent totals cached while drawing are read again during betting and
 * the reveal.
 */
using System;
using Game.Spacejack;

namespace Game.Spacejack
{
	class SpacejackProcessor
	{
		/// <summary>
		/// Each opponent's possible totals are computed in OTHER_PLAYERS_DRAW and reused unchanged
		/// by BET and REVEAL. All three are filled before BET starts, because BET is only entered
		/// in a call where all three draw loops ran.
		/// </summary>
		private int[] leftTotals;
		private int[] topTotals;
		private int[] rightTotals;
		/// <summary>
		/// Millisecond timestamps that throttle each activity: a deal step every 250 ms, vertical
		/// card moves every 20 ms, horizontal moves every 7 ms, and halt clearing every 1000 ms.
		/// </summary>
		private long lastDealUpdate;
		private long lastVerticalMoveUpdate;
		private long lastHorizontalMoveUpdate;
		private long lastHaltUpdate;
		private readonly global::System.Random random;
		private Beeper beeper;
		private Input input;

		public SpacejackProcessor(Input input, Beeper beeper)
		{
			this.input = input;
			this.beeper = beeper;
			random = new global::System.Random();
		}

		/// <summary>
		/// Does nothing while ProgramState.keyLock is set. The mode switch runs only when halt is
		/// clear, but card movement and the halt timer run on every call, so cards keep sliding
		/// during a pause.
		/// </summary>
		public void Process()
		{
			if (!ProgramState.keyLock)
			{
				long currentTime = ProgramUtil.GetMillis();
				
				if (!SpacejackGameState.halt)
				{
					switch (SpacejackGameState.mode)
					{
						case SpacejackConstant.END:
							// Starts a new round from the idle state by resetting the table and
							// switching to dealing.
							if (input.hKey || input.dKey)
							{
								MiniGameUtil.ResetSpacejack();
								SpacejackGameState.mode = SpacejackConstant.DEAL;
							}

							break;
						case SpacejackConstant.DEAL:
							// One deal step per 250 ms. dealCounter 1–8 gives two cards to each
							// seat in turn (bottom, left, top, right), and only the human's cards
							// are dealt face up.
							if (currentTime >= lastDealUpdate + 250)
							{
								SpacejackGameState.dealCounter++;

								switch (SpacejackGameState.dealCounter)
								{
									case 1:
									case 5:
										DealCard(SpacejackConstant.BOTTOM_PLAYER, true);
										break;
									case 2:
									case 6:
										DealCard(SpacejackConstant.LEFT_PLAYER, false);
										break;
									case 3:
									case 7:
										DealCard(SpacejackConstant.TOP_PLAYER, false);
										break;
									case 4:
										DealCard(SpacejackConstant.RIGHT_PLAYER, false);
										break;
									// The mode switches before the eighth card is dealt; that card
									// still lands, because DealCard does not look at the mode.
									case 8:
										SpacejackGameState.mode = SpacejackConstant.DRAW;
										DealCard(SpacejackConstant.RIGHT_PLAYER, false);
										break;
									default:
										break;
								}

								lastDealUpdate = currentTime;
							}

							break;
						case SpacejackConstant.DRAW:
							if (input.hKey || input.dKey)
							{
								// playerBottomLastCard is both the card count and the next free
								// index, so the human stops at MAX_HAND, five cards.
								if (SpacejackGameState.playerBottomLastCard < SpacejackConstant.MAX_HAND)
								{
									DealCard(SpacejackConstant.BOTTOM_PLAYER, true);
								}
							}

							// Ends the human's drawing. The Halt makes opponents wait about a
							// second before their first draw.
							if (input.bKey)
							{
								Halt(currentTime);
								SpacejackGameState.mode = SpacejackConstant.OTHER_PLAYERS_DRAW;
							}

							break;
						case SpacejackConstant.OTHER_PLAYERS_DRAW:
							// Each opponent draws at most one card per halt. Halt sets the flag,
							// so the rest of its loop and the later checks in this same call are
							// skipped, and the next card waits until the halt clears about a
							// second later.
							if (!SpacejackGameState.halt)
							{
								for (int i = 0; i < SpacejackConstant.MAX_HAND && !SpacejackGameState.halt; i++)
								{
									leftTotals = MiniGameUtil.GetTotalsWithAces(SpacejackGameState.playerLeftHand);

									// An opponent draws while its closest total plus its margin is
									// under 14 (21 − 7). Left (+3) draws at 10 or below, top (+2)
									// at 11 or below, right (+1) at 12 or below. For example, left
									// at 10 gives 13 < 14, so it draws.
									if (MiniGameUtil.GetClosestTotal(leftTotals, SpacejackConstant.GOAL_VALUE) + 3 < SpacejackConstant.GOAL_VALUE - SpacejackConstant.AVERAGE_VALUE)
									{
										Halt(currentTime);
										DealCard(SpacejackConstant.LEFT_PLAYER, true);
									}
								}
							}

							if (!SpacejackGameState.halt)
							{
								for (int i = 0; i < SpacejackConstant.MAX_HAND && !SpacejackGameState.halt; i++)
								{
									topTotals = MiniGameUtil.GetTotalsWithAces(SpacejackGameState.playerTopHand);

									if (MiniGameUtil.GetClosestTotal(topTotals, SpacejackConstant.GOAL_VALUE) + 2 < SpacejackConstant.GOAL_VALUE - SpacejackConstant.AVERAGE_VALUE)
									{
										Halt(currentTime);
										DealCard(SpacejackConstant.TOP_PLAYER, true);
									}
								}
							}

							if (!SpacejackGameState.halt)
							{
								for (int i = 0; i < SpacejackConstant.MAX_HAND && !SpacejackGameState.halt; i++)
								{
									rightTotals = MiniGameUtil.GetTotalsWithAces(SpacejackGameState.playerRightHand);

									if (MiniGameUtil.GetClosestTotal(rightTotals, SpacejackConstant.GOAL_VALUE) + 1 < SpacejackConstant.GOAL_VALUE - SpacejackConstant.AVERAGE_VALUE)
									{
										Halt(currentTime);
										DealCard(SpacejackConstant.RIGHT_PLAYER, true);
									}
								}
							}

							// Reached only in a call where no opponent drew, so all three have
							// finished. The human's bet starts at the current highest bet.
							if (!SpacejackGameState.halt)
							{
								SpacejackGameState.playerBottomBet = SpacejackGameState.lastHighestBet;
								SpacejackGameState.mode = SpacejackConstant.BET;
							}

							break;
						case SpacejackConstant.BET:
							// Seats act in the order bottom, left, top, right, then back to
							// bottom. Each opponent turn ends with Halt, so their turns appear a
							// second apart.
							switch (SpacejackGameState.playerBetting)
							{
								case SpacejackConstant.BOTTOM_PLAYER:
									// A folded human passes the turn without a Halt, so the left
									// opponent acts on the next call.
									if (SpacejackGameState.playerBottomFold)
									{
										SpacejackGameState.playerBetting = SpacejackConstant.LEFT_PLAYER;

										break;
									}

									// Keeps the human's stake at least equal to the latest bet
									// after an opponent raises.
									if (SpacejackGameState.playerBottomBet < SpacejackGameState.lastHighestBet)
									{
										SpacejackGameState.playerBottomBet = SpacejackGameState.lastHighestBet;
									}

									// Each call with the key down adds 1, up to HIGHEST_BET
									// (10000). Lowering stops at lastHighestBet, so the human can
									// only call or raise.
									if (input.iKey || input.upKey || input.wKey)
									{
										if (SpacejackGameState.playerBottomBet < SpacejackConstant.HIGHEST_BET)
										{
											SpacejackGameState.playerBottomBet++;
										}
									}

									if (input.oKey || input.downKey || input.sKey)
									{
										if (SpacejackGameState.playerBottomBet > SpacejackGameState.lastHighestBet)
										{
											SpacejackGameState.playerBottomBet--;
										}
									}

									// A stake above the chit balance only shows a warning.
									// Otherwise the stake moves from the balance into the pot, and
									// CheckBetsMatch may end the betting.
									if (input.pKey || input.spaceKey)
									{
										if (SpacejackGameState.playerBottomBet > GameState.chits)
										{
											ProgramUtil.SetWarning(ProgramState.text.GetText("noFunds"));
										}
										else
										{
											Halt(currentTime);
											Bet(SpacejackGameState.playerBottomBet);
											GameState.chits -= SpacejackGameState.playerBottomBet;
											SpacejackGameState.playerBetting = SpacejackConstant.LEFT_PLAYER;
											CheckBetsMatch();
										}
									}

									// Folding forfeits chits already bet. CheckBetsMatch then
									// always switches to REVEAL, because each of its three tests
									// accepts playerBottomFold.
									if (input.fKey || input.backSpaceKey)
									{
										Halt(currentTime);
										SpacejackGameState.playerBottomFold = true;
										SpacejackGameState.playerBetting = SpacejackConstant.LEFT_PLAYER;
										CheckBetsMatch();
									}

									break;
								case SpacejackConstant.LEFT_PLAYER:
									if (!SpacejackGameState.playerLeftFold)
									{
										// A hand whose lowest total is over 21 is bust: the
										// opponent folds and its cards are turned face up.
										if (MiniGameUtil.GetLowestTotal(leftTotals) > SpacejackConstant.GOAL_VALUE)
										{
											SpacejackGameState.playerLeftFold = true;

											foreach (Card card in SpacejackGameState.playerLeftHand)
											{
												if (card != null)
												{
													card.shown = true;
												}
											}
										}
										else
										{
											int closestTotal = MiniGameUtil.GetClosestTotal(leftTotals, SpacejackConstant.GOAL_VALUE);

											// Left bets only when its closest total is over 17 (21
											// − 7 + 3). Top needs over 16 and right over 15; below
											// that, they fold.
											if (closestTotal > SpacejackConstant.GOAL_VALUE - SpacejackConstant.AVERAGE_VALUE + SpacejackConstant.LEFT_DRAW_COMFORT_ZONE)
											{
												// playerValue is how far the total sits above 14. At
												// 20 it is 6: Next(6) == 0 (one chance in six) just
												// calls the last bet. Otherwise the bet raises by 6
												// × (1 to 6), so 6 to 36 chits.
												int playerValue = closestTotal - (SpacejackConstant.GOAL_VALUE - SpacejackConstant.AVERAGE_VALUE);

												if (random.Next(playerValue) == 0)
												{
													SpacejackGameState.playerLeftBet = SpacejackGameState.lastHighestBet;
												}
												else
												{
													SpacejackGameState.playerLeftBet = SpacejackGameState.lastHighestBet + (playerValue * (1 + random.Next(playerValue)));
												}

												// Opponent bets go into the pot without being taken
												// from any balance in this code.
												Bet(SpacejackGameState.playerLeftBet);
											}
											else
											{
												SpacejackGameState.playerLeftFold = true;
											}
										}
										// Checked after every opponent action, including a fold.
										CheckBetsMatch();
									}

									// Runs even for a seat that has already folded, so every seat
									// still takes a one-second pause.
									Halt(currentTime);
									SpacejackGameState.playerBetting = SpacejackConstant.TOP_PLAYER;

									break;
								case SpacejackConstant.TOP_PLAYER:
									// Same rules as the left seat, using the top seat's smaller
									// margin.
									if (!SpacejackGameState.playerTopFold)
									{
										if (MiniGameUtil.GetLowestTotal(topTotals) > SpacejackConstant.GOAL_VALUE)
										{
											SpacejackGameState.playerTopFold = true;

											foreach (Card card in SpacejackGameState.playerTopHand)
											{
												if (card != null)
												{
													card.shown = true;
												}
											}
										}
										else
										{
											int closestTotal = MiniGameUtil.GetClosestTotal(topTotals, SpacejackConstant.GOAL_VALUE);

											if (closestTotal > SpacejackConstant.GOAL_VALUE - SpacejackConstant.AVERAGE_VALUE + SpacejackConstant.TOP_DRAW_COMFORT_ZONE)
											{
												int playerValue = closestTotal - (SpacejackConstant.GOAL_VALUE - SpacejackConstant.AVERAGE_VALUE);

												if (random.Next(playerValue) == 0)
												{
													SpacejackGameState.playerTopBet = SpacejackGameState.lastHighestBet;
												}
												else
												{
													SpacejackGameState.playerTopBet = SpacejackGameState.lastHighestBet + (playerValue * (1 + random.Next(playerValue)));
												}

												Bet(SpacejackGameState.playerTopBet);
											}
											else
											{
												SpacejackGameState.playerTopFold = true;
											}
										}
										CheckBetsMatch();
									}

									Halt(currentTime);
									SpacejackGameState.playerBetting = SpacejackConstant.RIGHT_PLAYER;

									break;
								case SpacejackConstant.RIGHT_PLAYER:
									// Same rules again, using the right seat's margin; after this
									// turn, control passes back to the human.
									if (!SpacejackGameState.playerRightFold)
									{
										if (MiniGameUtil.GetLowestTotal(rightTotals) > SpacejackConstant.GOAL_VALUE)
										{
											SpacejackGameState.playerRightFold = true;

											foreach (Card card in SpacejackGameState.playerRightHand)
											{
												if (card != null)
												{
													card.shown = true;
												}
											}
										}
										else
										{
											int closestTotal = MiniGameUtil.GetClosestTotal(rightTotals, SpacejackConstant.GOAL_VALUE);

											if (closestTotal > SpacejackConstant.GOAL_VALUE - SpacejackConstant.AVERAGE_VALUE + SpacejackConstant.RIGHT_DRAW_COMFORT_ZONE)
											{
												int playerValue = closestTotal - (SpacejackConstant.GOAL_VALUE - SpacejackConstant.AVERAGE_VALUE);

												if (random.Next(playerValue) == 0)
												{
													SpacejackGameState.playerRightBet = SpacejackGameState.lastHighestBet;
												}
												else
												{
													SpacejackGameState.playerRightBet = SpacejackGameState.lastHighestBet + (playerValue * (1 + random.Next(playerValue)));
												}

												Bet(SpacejackGameState.playerRightBet);
											}
											else
											{
												SpacejackGameState.playerRightFold = true;
											}
										}
										CheckBetsMatch();
									}

									Halt(currentTime);
									SpacejackGameState.playerBetting = SpacejackConstant.BOTTOM_PLAYER;

									break;
							}

							break;
						case SpacejackConstant.REVEAL:
							// Each seat scores its closest total, or 0 once folded, so a folded
							// seat can never beat a seat that is still in with a positive total.
							int playerBottom = MiniGameUtil.GetClosestTotal(MiniGameUtil.GetTotalsWithAces(SpacejackGameState.playerBottomHand), SpacejackConstant.GOAL_VALUE);

							if (SpacejackGameState.playerBottomFold)
							{
								playerBottom = 0;
							}

							int playerLeft = MiniGameUtil.GetClosestTotal(leftTotals, SpacejackConstant.GOAL_VALUE);

							if (SpacejackGameState.playerLeftFold)
							{
								playerLeft = 0;
							}

							int playerTop = MiniGameUtil.GetClosestTotal(topTotals, SpacejackConstant.GOAL_VALUE);

							if (SpacejackGameState.playerTopFold)
							{
								playerTop = 0;
							}

							int playerRight = MiniGameUtil.GetClosestTotal(rightTotals, SpacejackConstant.GOAL_VALUE);

							if (SpacejackGameState.playerRightFold)
							{
								playerRight = 0;
							}

							// A seat wins only by beating all three others strictly; ties leave
							// NO_PLAYER. playerWon is reset on every call and then recomputed.
							SpacejackGameState.playerWon = SpacejackConstant.NO_PLAYER;

							if (!SpacejackGameState.playerBottomFold)
							{
								if (SpacejackGameState.playerWon == SpacejackConstant.NO_PLAYER)
								{
									if (playerBottom > playerLeft)
									{
										if (playerBottom > playerTop)
										{
											if (playerBottom > playerRight)
											{
												// This case runs on every call while REVEAL lasts,
												// so the pot drains by one chit per call. The
												// human's chits grow only on a human win; for an
												// opponent win the chits just vanish. lastPot keeps
												// the full amount for display.
												if (SpacejackGameState.pot > 0)
												{
													SpacejackGameState.pot--;
													GameState.chits++;
												}
												SpacejackGameState.playerWon = SpacejackConstant.BOTTOM_PLAYER;
											}
										}
									}
								}
							}

							if (!SpacejackGameState.playerLeftFold)
							{
								if (SpacejackGameState.playerWon == SpacejackConstant.NO_PLAYER)
								{
									if (playerLeft > playerBottom)
									{
										if (playerLeft > playerTop)
										{
											if (playerLeft > playerRight)
											{
												if (SpacejackGameState.pot > 0)
												{
													SpacejackGameState.pot--;
												}
												SpacejackGameState.playerWon = SpacejackConstant.LEFT_PLAYER;
											}
										}
									}
								}
							}

							if (!SpacejackGameState.playerTopFold)
							{
								if (SpacejackGameState.playerWon == SpacejackConstant.NO_PLAYER)
								{
									if (playerTop > playerBottom)
									{
										if (playerTop > playerLeft)
										{
											if (playerTop > playerRight)
											{
												if (SpacejackGameState.pot > 0)
												{
													SpacejackGameState.pot--;
												}
												SpacejackGameState.playerWon = SpacejackConstant.TOP_PLAYER;
											}
										}
									}
								}
							}

							if (!SpacejackGameState.playerRightFold)
							{
								if (SpacejackGameState.playerWon == SpacejackConstant.NO_PLAYER)
								{
									if (playerRight > playerBottom)
									{
										if (playerRight > playerLeft)
										{
											if (playerRight > playerTop)
											{
												if (SpacejackGameState.pot > 0)
												{
													SpacejackGameState.pot--;
												}
												SpacejackGameState.playerWon = SpacejackConstant.RIGHT_PLAYER;
											}
										}
									}
								}
							}

							if (SpacejackGameState.playerWon != SpacejackConstant.NO_PLAYER)
							{
								// A win from a pot of at least 5000 (HIGHEST_BET / 2) sets the
								// headline. lastPot was captured when betting ended.
								if (SpacejackGameState.lastPot >= SpacejackConstant.HIGHEST_BET / 2)
								{
									GameState.headline = ProgramState.text.GetText("eventGamble");
								}
							}

							// Clears the table: each card turns face down and heads back to the
							// deck point (midScreenX, 24), where dealt cards start, and the mode
							// returns to END.
							if (input.pKey || input.spaceKey)
							{
								foreach (Card card in SpacejackGameState.cards)
								{
									if (card != null)
									{
										card.shown = false;
										card.sideways = false;
										card.destinationX = ProgramState.midScreenX;
										card.destinationY = 24;
									}
								}

								SpacejackGameState.mode = SpacejackConstant.END;
							}

							break;
					}
				}

				// Cards step one unit per axis, vertically every 20 ms and horizontally every 7
				// ms, so sideways travel is roughly three times faster.
				if (currentTime >= lastVerticalMoveUpdate + 20)
				{
					foreach (Card card in SpacejackGameState.cards)
					{
						if (card != null)
						{
							if (card.destinationY < card.y)
							{
								card.y--;
							}

							if (card.destinationY > card.y)
							{
								card.y++;
							}
						}
					}

					lastVerticalMoveUpdate = currentTime;
				}

				if (currentTime >= lastHorizontalMoveUpdate + 7)
				{
					foreach (Card card in SpacejackGameState.cards)
					{
						if (card != null)
						{
							if (card.destinationX < card.x)
							{
								card.x--;
							}

							if (card.destinationX > card.x)
							{
								card.x++;
							}
						}
					}

					lastHorizontalMoveUpdate = currentTime;
				}

				// Because Halt also sets lastHaltUpdate, a pause lasts from the Halt until the
				// first call at least 1000 ms later.
				if (currentTime >= lastHaltUpdate + 1000)
				{
					SpacejackGameState.halt = false;
					lastHaltUpdate = currentTime;
				}
			}
		}

		/// <summary>
		/// Switches to REVEAL when every opponent has matched the human's bet or folded, or when
		/// the human has folded. lastPot records the pot before the reveal drains it. For example,
		/// bets of 12, 12, fold and 12 reveal; 12 against a raise to 15 does not, so the human must
		/// answer.
		/// </summary>
		private void CheckBetsMatch()
		{
			if (SpacejackGameState.playerBottomBet == SpacejackGameState.playerLeftBet || SpacejackGameState.playerLeftFold || SpacejackGameState.playerBottomFold)
			{
				if (SpacejackGameState.playerBottomBet == SpacejackGameState.playerTopBet || SpacejackGameState.playerTopFold || SpacejackGameState.playerBottomFold)
				{
					if (SpacejackGameState.playerBottomBet == SpacejackGameState.playerRightBet || SpacejackGameState.playerRightFold || SpacejackGameState.playerBottomFold)
					{
						SpacejackGameState.mode = SpacejackConstant.REVEAL;
						SpacejackGameState.lastPot = SpacejackGameState.pot;
					}
				}
			}
		}

		/// <summary>
		/// Pauses the mode logic in Process and restarts the one-second timer that clears it.
		/// </summary>
		private void Halt(long currentTime)
		{
			SpacejackGameState.halt = true;
			lastHaltUpdate = currentTime;
		}

		/// <summary>
		/// MoveHand shifts the seat's existing cards first, so the new card is not shifted. An
		/// unused card is then stored in the table list at lastCard and in the seat's hand at that
		/// seat's counter. For example, the bottom seat's first card targets midScreenX − 20; on
		/// the second deal it moves to −9, and the new card takes −20. lastCard advances whether or
		/// not a card was placed.
		/// </summary>
		private void DealCard(byte player, bool shown)
		{
			MoveHand(player);
		
			switch (player) 
			{
				case SpacejackConstant.BOTTOM_PLAYER:
					if (SpacejackGameState.cards[SpacejackGameState.lastCard] == null)
					{
						Card card = new Card(GetRandomCard(), shown, ProgramState.midScreenX, 24, ProgramState.midScreenX - 20, 36, false);

						SpacejackGameState.cards[SpacejackGameState.lastCard] = card;
						SpacejackGameState.playerBottomHand[SpacejackGameState.playerBottomLastCard] = card;
						SpacejackGameState.playerBottomLastCard++;
					}

					break;
				case SpacejackConstant.LEFT_PLAYER:
					if (SpacejackGameState.cards[SpacejackGameState.lastCard] == null)
					{
						Card card = new Card(GetRandomCard(), shown, ProgramState.midScreenX, 24, 17, 13, true);

						SpacejackGameState.cards[SpacejackGameState.lastCard] = card;
						SpacejackGameState.playerLeftHand[SpacejackGameState.playerLeftLastCard] = card;
						SpacejackGameState.playerLeftLastCard++;

						// Card values 0, 13, 26 and 39, every thirteenth number, make that
						// opponent fidget.
						if (card.face == 0 || card.face == 13 || card.face == 26 || card.face == 39)
						{
							MiniGameUtil.Fidget(SpacejackConstant.LEFT_PLAYER);
						}
					}

					break;
				case SpacejackConstant.TOP_PLAYER:
					if (SpacejackGameState.cards[SpacejackGameState.lastCard] == null)
					{
						Card card = new Card(GetRandomCard(), shown, ProgramState.midScreenX, 24, ProgramState.midScreenX + 20, 13, false);

						SpacejackGameState.cards[SpacejackGameState.lastCard] = card;
						SpacejackGameState.playerTopHand[SpacejackGameState.playerTopLastCard] = card;
						SpacejackGameState.playerTopLastCard++;

						if (card.face == 0 || card.face == 13 || card.face == 26 || card.face == 39)
						{
							MiniGameUtil.Fidget(SpacejackConstant.TOP_PLAYER);
						}
					}

					break;
				case SpacejackConstant.RIGHT_PLAYER:
					if (SpacejackGameState.cards[SpacejackGameState.lastCard] == null)
					{
						Card card = new Card(GetRandomCard(), shown, ProgramState.midScreenX, 24, ProgramState.screenWidth - 17, 35, true);

						SpacejackGameState.cards[SpacejackGameState.lastCard] = card;
						SpacejackGameState.playerRightHand[SpacejackGameState.playerRightLastCard] = card;
						SpacejackGameState.playerRightLastCard++;

						if (card.face == 0 || card.face == 13 || card.face == 26 || card.face == 39)
						{
							MiniGameUtil.Fidget(SpacejackConstant.RIGHT_PLAYER);
						}
					}

					break;
			}

			SpacejackGameState.lastCard++;
		}

		/// <summary>
		/// Offsets follow each seat's layout: as a hand grows, bottom cards shift right by 11 and
		/// top cards left by 11, while left cards shift down by 6 and right cards up by 6.
		/// </summary>
		private void MoveHand(byte player)
		{
			switch (player) 
			{
				case SpacejackConstant.BOTTOM_PLAYER:
					foreach (Card card in SpacejackGameState.playerBottomHand)
					{
						if (card != null)
						{
							card.destinationX += 11;
						}
					}

					break;
				case SpacejackConstant.LEFT_PLAYER:
					foreach (Card card in SpacejackGameState.playerLeftHand)
					{
						if (card != null)
						{
							card.destinationY += 6;
						}
					}

					break;
				case SpacejackConstant.TOP_PLAYER:
					foreach (Card card in SpacejackGameState.playerTopHand)
					{
						if (card != null)
						{
							card.destinationX -= 11;
						}
					}

					break;
				case SpacejackConstant.RIGHT_PLAYER:
					foreach (Card card in SpacejackGameState.playerRightHand)
					{
						if (card != null)
						{
							card.destinationY -= 6;
						}
					}

					break;
			}
		}

		/// <summary>
		/// Redraws from 0–51 until it finds a number not yet marked in cardsInPlay, then marks it.
		/// If all 52 are marked, the loop never ends.
		/// </summary>
		private byte GetRandomCard()
		{
			byte card = (byte)random.Next(52);

			while (SpacejackGameState.cardsInPlay[card])
			{
				card = (byte)random.Next(52);
			}

			SpacejackGameState.cardsInPlay[card] = true;

			return card;
		}

		/// <summary>
		/// The pot grows by the whole amount, and lastHighestBet becomes that amount, which later
		/// stakes are measured against.
		/// </summary>
		private void Bet(int amount)
		{
			SpacejackGameState.pot += amount;
			SpacejackGameState.lastHighestBet = amount;
		}
	}
}
