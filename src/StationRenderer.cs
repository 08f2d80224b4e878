/*
 * Renders every screen of a space-station visit, choosing what to draw from GameState.room. The
 * walkway rooms render the 3D torus and show a context prompt based on
 * GameState.stationTorusAngle. Other rooms show static scenes with shop, bar, bank, database or
 * fine panels. Rooms 7, 11 and 9 hand the whole frame to minigame renderers. Draw runs DrawRooms
 * and then, when ProgramState.showUi is set, the shared quit, log and transmission overlay on top.
 * The prompt fields are reset and refilled during each walkway frame.
 */
namespace Game
{
	internal class StationRenderer
	{
		/// <summary>
		/// Holds the prompt text and hotkey chosen during the current walkway frame. A null prompt
		/// means no prompt is shown.
		/// </summary>
		private char onScreenPromptKey;
		private string? onScreenPrompt;
		/// <summary>
		/// The three minigame renderers are created once in the constructor and reused on every
		/// frame.
		/// </summary>
		private RockBlaster.RockBlasterRenderer rockBlasterRenderer;
		private MazeBase.MazeBaseRenderer mazeBaseRenderer;
		private Spacejack.SpacejackRenderer spacejackRenderer;

		public StationRenderer()
		{
			this.rockBlasterRenderer = new RockBlaster.RockBlasterRenderer();
			this.mazeBaseRenderer = new MazeBase.MazeBaseRenderer();
			this.spacejackRenderer = new Spacejack.SpacejackRenderer();
		}

		public void Draw()
		{
			this.DrawRooms();
			if (ProgramState.showUi)
			{
				this.DrawGeneralUi();
			}
		}

		public void DrawRooms()
		{
			var system = GameUtil.GetCurrentSystem();
			var entity = GameUtil.GetCurrentEntity(system);
			var isPiratePort = GameUtil.IsEntityPiratePort(system, entity);
			// Rooms 9, 7 and 11 are the minigames, which draw their own full screen, so the space
			// background is skipped for them.
			if (GameState.room != 9 && GameState.room != 7 && GameState.room != 11)
			{
				SpaceDrawUtil.DrawBackground(GameUtil.GetCurrentSystem(), GameUtil.GetCurrentEntity());
			}
			switch (GameState.room)
			{
				case 2:
				case 5:
				// Rooms 2 and 5, and any room number not listed below, all show the 3D walkway.
				default:
					this.Draw3D(isPiratePort);
					if (ProgramState.showUi)
					{
						Graphics2D.DrawButton(entity.name, ProgramState.actionInterfaceColour, 0, 0, 2);

						// When a fine is owed it is appended after the balance. For example, 120
						// chits with a fine of 30 gives the chits label followed by ": ¢120 -
						// ¢30".
						var transactionHighlight = (GameState.fine > 0) ? ProgramState.text.GetText("chits")+": ¢"+GameState.chits+" - ¢"+GameState.fine: ProgramState.text.GetText("chits")+": ¢"+GameState.chits;
						// The button is right-aligned by subtracting the text length plus 6 from
						// the screen width.
						Graphics2D.DrawButton(transactionHighlight, ProgramState.actionInterfaceColour, ProgramState.screenWidth - transactionHighlight.Length - 6, 0, 2);

						// The prompt is cleared every frame, so it only appears while the angle
						// sits inside one of the ranges below. None of these ranges overlap, and
						// angles between them, such as 100, show no prompt.
						this.onScreenPrompt = null;
						if (GameState.stationTorusAngle >= 0 && GameState.stationTorusAngle <= 30)
						{
							// shop
							if (GameState.inEntity % 2 == 0)
							{
								this.ShowOnScreenPrompt(ProgramState.text.GetText("addonsShop"), 'a');
							}
							else
							{
								this.ShowOnScreenPrompt(ProgramState.text.GetText("partsShop"), 'p');
							}
						}
						if (GameState.stationTorusAngle >= 145d && GameState.stationTorusAngle <= 170)
						{
							// walk out
							this.ShowOnScreenPrompt(ProgramState.text.GetText("leave"), 'l');
						}
						if (GameState.stationTorusAngle >= 230 && GameState.stationTorusAngle <= 260)
						{
							// inspect
							this.ShowOnScreenPrompt(ProgramState.text.GetText("database"), 'd');
						}
						if (GameState.stationTorusAngle >= 180 && GameState.stationTorusAngle <= 210)
						{
							// shop2
							this.ShowOnScreenPrompt(ProgramState.text.GetText("scrapShop"), 'c');
						}
						if (GameState.stationTorusAngle >= 270 && GameState.stationTorusAngle <= 300)
						{
							// bar
							this.ShowOnScreenPrompt(ProgramState.text.GetText("bar" + (GameState.inEntity % 6)), 'b');
						}
						if (GameState.stationTorusAngle >= 320 && GameState.stationTorusAngle <= 345)
						{
							// bank
							this.ShowOnScreenPrompt(ProgramState.text.GetText("bank"), 'k');
						}
						if (this.onScreenPrompt != null)
						{
							Graphics2D.DrawButton(this.onScreenPrompt, ProgramState.actionInterfaceColour, ProgramState.halfMidScreenX, ProgramState.midScreenY, 1, this.onScreenPromptKey);
						}
					}
					break;
				case 6:
					ImageDrawUtil.DrawScene(Resource.scrapScene);
					if (ProgramState.showUi)
					{
						this.DrawShop(ProgramState.text.GetText("scrapShop"));
					}
					break;
				case 1:
					// inEntity % 3 picks the bar variant. A remainder of 0 gives an arcade with
					// Rock Blaster and 1 an arcade with Maze Base, while 2 gives a plain bar with
					// no arcade button. For example, inEntity 7 gives 1, so Maze Base is offered.
					if (GameState.inEntity % 3 == 0)
					{
						ImageDrawUtil.DrawScene(Resource.barcadeScene);
						if (ProgramState.showUi)
						{
							Graphics2D.DrawButton(ProgramState.text.GetText("rockBlaster"), ProgramState.actionInterfaceColour, ProgramState.screenWidth - 25, ProgramState.midScreenY - 13, 0, 'a');
						}
					}
					else if (GameState.inEntity % 3 == 1)
					{
						ImageDrawUtil.DrawScene(Resource.barcadeScene);
						if (ProgramState.showUi)
						{
							Graphics2D.DrawButton(ProgramState.text.GetText("mazeBase"), ProgramState.actionInterfaceColour, ProgramState.screenWidth - 25, ProgramState.midScreenY - 13, 0, 'a');
						}
					}
					else
					{
						ImageDrawUtil.DrawScene(Resource.barScene);
					}
					if (ProgramState.showUi)
					{
						// With no conversation running, the bar menu and its talk, Spacejack and
						// work options appear. Otherwise a dialogue panel replaces them.
						if (GameState.conversation == null)
						{
							this.DrawShop(ProgramState.text.GetText("bar" + (GameState.inEntity % 6)));
							Graphics2D.DrawText(ProgramState.text.GetText("talk"), ProgramState.midScreenX - 39, ProgramState.midScreenY + 10, 't');
							Graphics2D.DrawText(ProgramState.text.GetText("playSpacejack"), ProgramState.midScreenX - 19, ProgramState.midScreenY + 10, 'p');
							Graphics2D.DrawText(ProgramState.text.GetText("work"), ProgramState.midScreenX, ProgramState.midScreenY + 10, 'o');
						}
						else
						{
							// The panel grows one row per line of conversation text, so the leave
							// and hand-in options below stay under the text.
							Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, 10, 20, 76, 29 + GameState.conversation.lineCount);
							if (GameState.jobIndex > -1)
							{
								// Column 4 of the selected WORK_OPTIONS row picks the delegate
								// label. A value of 1 gives tourism, 2 gives production, and 0 or
								// any other value gives science.
								var delegateType = Constant.WORK_OPTIONS[GameState.jobIndex, 4];
								switch (delegateType)
								{
									case 0:
									// Unknown delegate types are labelled as science delegates.
									default:
										Graphics2D.DrawText(ProgramState.text.GetText("scienceDelegate"), 11, 21);
										break;
									case 1:
										Graphics2D.DrawText(ProgramState.text.GetText("tourismDelegate"), 11, 21);
										break;
									case 2:
										Graphics2D.DrawText(ProgramState.text.GetText("productionDelegate"), 11, 21);
										break;
								}
							}
							else
							{
								Graphics2D.DrawText(ProgramState.text.GetText("randomPatron"), 11, 21);
							}
							// The small box frames the character portrait and the wider box holds
							// the wrapped conversation text.
							Graphics2D.DrawRoundedBox(0, 11, 23, 19, 27);
							Graphics2D.DrawRoundedBox(0, 20, 23, 74, 26 + GameState.conversation.lineCount);
							ImageDrawUtil.DrawCharacterFrame(GameState.conversation.frame, 12, 23);
							Graphics2D.DrawMultilineText(GameState.conversation.text, 21, 24);
							Graphics2D.DrawRightText(ProgramState.text.GetText("leave"), 73, 27 + GameState.conversation.lineCount, 'l');
							// Hand-in is only offered while a job is selected, that is, while
							// jobIndex is above -1.
							if (GameState.jobIndex > -1)
							{
								Graphics2D.DrawText(ProgramState.text.GetText("handIn"), 11, 27 + GameState.conversation.lineCount, 'h');
							}
						}
					}

					// The headline marquee is drawn in every bar variant even when the rest of the
					// UI is hidden.
					Graphics2D.DrawMarquee(GameState.headline, ProgramState.screenWidth - 33, 7, ProgramState.screenWidth - 18);
					break;
				case 3:
					ImageDrawUtil.DrawScene(Resource.partsScene);
					if (ProgramState.showUi)
					{
						this.DrawShop(ProgramState.text.GetText("partsShop"));
					}
					break;
				case 4:
					ImageDrawUtil.DrawScene(Resource.addonsScene);
					if (ProgramState.showUi)
					{
						// menu
						Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, ProgramState.midScreenX - 40, ProgramState.midScreenY - 5, ProgramState.midScreenX + 20, ProgramState.midScreenY + 10);
						Graphics2D.DrawText(ProgramState.text.GetText("addonsShop"), ProgramState.midScreenX - 39, ProgramState.midScreenY - 4);
						Graphics2D.DrawRightText("¢"+GameState.chits, ProgramState.midScreenX + 18, ProgramState.midScreenY - 4);
						Graphics2D.DrawRightText(ProgramState.text.GetText("buy"), ProgramState.midScreenX + 18, ProgramState.midScreenY - 2);
						// The arrow sits at row midScreenY + menuChoice, which lines up with the
						// seven addon rows at offsets 0 to 6.
						Graphics2D.DrawCharacter(4, '→', ProgramState.midScreenX - 23, ProgramState.midScreenY + GameState.menuChoice);
						Graphics2D.DrawText(ProgramState.text.GetText("grabberAddon"), ProgramState.midScreenX - 22, ProgramState.midScreenY);
						// Column 1 of each ADDONS_MENU row is the price shown beside that addon.
						Graphics2D.DrawRightText("¢"+Constant.ADDONS_MENU[0, 1], ProgramState.midScreenX + 18, ProgramState.midScreenY);
						Graphics2D.DrawText(ProgramState.text.GetText("wormHoleAddon"), ProgramState.midScreenX - 22, ProgramState.midScreenY + 1);
						Graphics2D.DrawRightText("¢"+Constant.ADDONS_MENU[1, 1], ProgramState.midScreenX + 18, ProgramState.midScreenY + 1);
						Graphics2D.DrawText(ProgramState.text.GetText("pinkThrusters"), ProgramState.midScreenX - 22, ProgramState.midScreenY + 2);
						Graphics2D.DrawRightText("¢"+Constant.ADDONS_MENU[2, 1], ProgramState.midScreenX + 18, ProgramState.midScreenY + 2);
						Graphics2D.DrawText(ProgramState.text.GetText("mintThrusters"), ProgramState.midScreenX - 22, ProgramState.midScreenY + 3);
						Graphics2D.DrawRightText("¢"+Constant.ADDONS_MENU[3, 1], ProgramState.midScreenX + 18, ProgramState.midScreenY + 3);
						Graphics2D.DrawText(ProgramState.text.GetText("cyanThrusters"), ProgramState.midScreenX - 22, ProgramState.midScreenY + 4);
						Graphics2D.DrawRightText("¢"+Constant.ADDONS_MENU[4, 1], ProgramState.midScreenX + 18, ProgramState.midScreenY + 4);
						Graphics2D.DrawText(ProgramState.text.GetText("zoomDriveAddon"), ProgramState.midScreenX - 22, ProgramState.midScreenY + 5);
						Graphics2D.DrawRightText("¢"+Constant.ADDONS_MENU[5, 1], ProgramState.midScreenX + 18, ProgramState.midScreenY + 5);
						Graphics2D.DrawText(ProgramState.text.GetText("radiationCompensator"), ProgramState.midScreenX - 22, ProgramState.midScreenY + 6);
						Graphics2D.DrawRightText("¢"+Constant.ADDONS_MENU[6, 1], ProgramState.midScreenX + 18, ProgramState.midScreenY + 6);

						Graphics2D.DrawText(ProgramState.text.GetText("leave"), ProgramState.midScreenX - 39, ProgramState.midScreenY + 8, 'l');
					}
					break;
				// Room 0 shows the database popup over the 3D walkway.
				case 0:
					this.Draw3D(isPiratePort);
					if (ProgramState.showUi)
					{
						// [database popup]
						Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, ProgramState.midScreenX - 30, ProgramState.midScreenY - 10, ProgramState.midScreenX + 30, ProgramState.midScreenY + 10);
						Graphics2D.DrawText(ProgramState.text.GetText("database"), ProgramState.midScreenX - 29, ProgramState.midScreenY - 9);
						if (isPiratePort)
						{
							// The database is indexed [page, line]. Every line of the current page
							// is drawn, and GetLength(0) gives the total page count shown as "page
							// N of M", with the page shown counting from 1.
							for (int i = 0; i < ProgramState.text.pirateDatabase.GetLength(1); i++)
							{
								Graphics2D.DrawText(ProgramState.text.pirateDatabase[GameState.page, i], ProgramState.midScreenX - 29, ProgramState.midScreenY - 7 + i);
							}
							Graphics2D.DrawRightText(ProgramState.text.GetText("page")+(GameState.page + 1)+ProgramState.text.GetText("of")+ProgramState.text.pirateDatabase.GetLength(0), ProgramState.midScreenX + 28, ProgramState.midScreenY + 8);
						}
						else
						{
							for (int i = 0; i < ProgramState.text.database.GetLength(1); i++)
							{
								Graphics2D.DrawText(ProgramState.text.database[GameState.page, i], ProgramState.midScreenX - 29, ProgramState.midScreenY - 7 + i);
							}
							Graphics2D.DrawRightText(ProgramState.text.GetText("page")+(GameState.page + 1)+ProgramState.text.GetText("of")+ProgramState.text.database.GetLength(0), ProgramState.midScreenX + 28, ProgramState.midScreenY + 8);
						}
						Graphics2D.DrawText(ProgramState.text.GetText("leave"), ProgramState.midScreenX - 29, ProgramState.midScreenY + 8, 'l');
					}
					break;
				case 8:
					ImageDrawUtil.DrawScene(Resource.pirateScene);
					if (ProgramState.showUi)
					{
						this.DrawShop(ProgramState.text.GetText("pirateHideout"));
					}
					break;
				case 7:
					// The minigame rooms only delegate here, and the shared UI overlay is still
					// drawn on top by Draw when showUi is set.
					this.rockBlasterRenderer.Draw();
					break;
				case 11:
					this.mazeBaseRenderer.Draw();
					break;
				case 9:
					this.spacejackRenderer.Draw();
					break;
				case 10:
					ImageDrawUtil.DrawScene(Resource.bankScene);
					if (ProgramState.showUi)
					{
						// menu
						Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, ProgramState.midScreenX - 20, ProgramState.midScreenY - 5, ProgramState.midScreenX + 20, ProgramState.midScreenY + 8);
						Graphics2D.DrawText(ProgramState.text.GetText("bank"), ProgramState.midScreenX - 19, ProgramState.midScreenY - 4);
						Graphics2D.DrawText(ProgramState.text.GetText("you")+": ¢"+GameState.chits, ProgramState.midScreenX - 18, ProgramState.midScreenY - 1);
						Graphics2D.DrawRightText(ProgramState.text.GetText("inBank")+": ¢"+GameState.bankChits, ProgramState.midScreenX + 18, ProgramState.midScreenY - 1);
						Graphics2D.DrawCentreText(ProgramState.text.GetText("increase"), ProgramState.midScreenX, ProgramState.midScreenY + 1, 'i');
						Graphics2D.DrawCentreText("¢"+GameState.bankTransactionSize, ProgramState.midScreenX, ProgramState.midScreenY + 2);
						Graphics2D.DrawCentreText(ProgramState.text.GetText("decrease"), ProgramState.midScreenX, ProgramState.midScreenY + 3, 'e');
						Graphics2D.DrawText(ProgramState.text.GetText("withdraw"), ProgramState.midScreenX - 18, ProgramState.midScreenY + 4, 'w');
						Graphics2D.DrawRightText(ProgramState.text.GetText("deposit"), ProgramState.midScreenX + 18, ProgramState.midScreenY + 4, 'd');
						Graphics2D.DrawText(ProgramState.text.GetText("leave"), ProgramState.midScreenX - 19, ProgramState.midScreenY + 6, 'l');
					}
					break;
				case 12:
					ImageDrawUtil.DrawScene(Resource.administrationScene);
					if (ProgramState.showUi)
					{
						ImageDrawUtil.DrawCharacterFrame(26, ProgramState.midScreenX - 3, 16);
						// An outer box two cells wider on each side is drawn first, so the
						// action-coloured panel inside it appears with a colour-4 border.
						Graphics2D.DrawRoundedBox(4, ProgramState.midScreenX - 42, ProgramState.midScreenY - 6, ProgramState.midScreenX + 42, ProgramState.midScreenY + 9);
						Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, ProgramState.midScreenX - 40, ProgramState.midScreenY - 5, ProgramState.midScreenX + 40, ProgramState.midScreenY + 8);
						Graphics2D.DrawText(ProgramState.text.GetText("administration"), ProgramState.midScreenX - 39, ProgramState.midScreenY - 4);
						Graphics2D.DrawRightText(ProgramState.text.GetText("you")+": ¢"+GameState.chits, ProgramState.midScreenX + 38, ProgramState.midScreenY - 4);
						Graphics2D.DrawRightText(ProgramState.text.GetText("yourBank")+": ¢"+GameState.bankChits, ProgramState.midScreenX + 38, ProgramState.midScreenY - 3);
						Graphics2D.DrawCentreText(ProgramState.text.GetText("fine1")+GameState.fine, ProgramState.midScreenX, ProgramState.midScreenY - 1);
						Graphics2D.DrawCentreText(ProgramState.text.GetText("fine2")+entity.name+ProgramState.text.GetText("fine3"), ProgramState.midScreenX, ProgramState.midScreenY + 1);
						Graphics2D.DrawText(ProgramState.text.GetText("pay"), ProgramState.midScreenX - 39, ProgramState.midScreenY + 6, 'p');
						Graphics2D.DrawRightText(ProgramState.text.GetText("leave"), ProgramState.midScreenX + 38, ProgramState.midScreenY + 6, 'l');
					}
					break;
			}
		}

		/// <summary>
		/// Selects the pirate or normal station map from the entity type and stores it in
		/// GameState.currentMap. This assignment happens even when rendering is skipped because 3D
		/// geometry is being recalculated.
		/// </summary>
		public void Draw3D(bool isPiratePort)
		{
			GameState.currentMap = isPiratePort ? GameState.pirateSpaceStationMap : GameState.spaceStationMap;

			if (!GameState.recalculating3dGeometry)
			{
				Graphics3D.Render3D(GameState.currentMap, false);
			}
		}

		/// <summary>
		/// If more than one prompt is set in a frame, the last call wins.
		/// </summary>
		private void ShowOnScreenPrompt(string prompt, char key)
		{
			this.onScreenPrompt = prompt;
			this.onScreenPromptKey = key;
		}

		/// <summary>
		/// Draws a shop panel whose item list scrolls around GameState.menuChoice and wraps at both
		/// ends. The panel has columns for owned amount, buy price and sell price, and a preview of
		/// the selected item.
		/// </summary>
		private void DrawShop(string title)
		{
			// menu
			Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, ProgramState.midScreenX - 40, ProgramState.midScreenY - 10, ProgramState.midScreenX + 20, ProgramState.midScreenY + 12);
			Graphics2D.DrawText(title, ProgramState.midScreenX - 39, ProgramState.midScreenY - 9);
			var chitsText = ProgramState.text.GetText("chits") + ": ¢" + GameState.chits;
			// The balance is right-aligned by subtracting its length from the column edge at
			// midScreenX + 18.
			Graphics2D.DrawColouredText(chitsText, 4, ProgramState.midScreenX + 18 - chitsText.Length, ProgramState.midScreenY - 9);
			Graphics2D.DrawRightText(ProgramState.text.GetText("you"), ProgramState.midScreenX + 7, ProgramState.midScreenY - 7);
			Graphics2D.DrawRightText(ProgramState.text.GetText("buy"), ProgramState.midScreenX + 12, ProgramState.midScreenY - 7);
			Graphics2D.DrawRightText(ProgramState.text.GetText("sell"), ProgramState.midScreenX + 18, ProgramState.midScreenY - 7);
			if (GameState.currentMenu != null)
			{
				// Six rows are shown, two above and three below the selection, each two screen
				// rows apart. The selection stays at midScreenY - 2, where the arrow is drawn.
				for (int i = -2; i <= 3; i++)
				{
					// Out-of-range rows wrap once in either direction. For example, with a 5-item
					// menu and menuChoice 0, offsets -2 and -1 show items 3 and 4.
					var row = GameState.menuChoice + i;
					if (row < 0)
					{
						row += GameState.currentMenu.GetLength(0);
					}
					if (row >= GameState.currentMenu.GetLength(0))
					{
						row -= GameState.currentMenu.GetLength(0);
					}
					Graphics2D.DrawText(ProgramState.text.GetTileName(GameState.currentMenu[row].ItemId), ProgramState.midScreenX - 19, ProgramState.midScreenY - 2 + i * 2);
					// A separator line is drawn above each row except the topmost one.
					if (i > -2)
					{
						Graphics2D.DrawLine(15, ProgramState.midScreenX - 20, ProgramState.midScreenY - 3 + i * 2, ProgramState.midScreenX + 18, ProgramState.midScreenY - 3 + i * 2);
					}
					var amount = InventoryUtil.GetAmount(GameState.inventory, GameState.currentMenu[row].ItemId);
					// The owned count uses colour 4 when the player holds some and colour 15 when
					// they hold none.
					Graphics2D.DrawColouredText("x"+amount, amount > 0 ? (short)4 : (short)15, ProgramState.midScreenX + 2, ProgramState.midScreenY - 2 + (i * 2));
					// A BuyPrice of -1 or lower leaves the buy column blank for that item. The
					// sell price is always shown.
					if (GameState.currentMenu[row].BuyPrice > -1)
					{
						// Both prices are adjusted by the current entity index before display.
						Graphics2D.DrawRightText("¢"+GameUtil.AdjustBuyPrice(GameState.currentMenu[row].BuyPrice, GameState.inEntity), ProgramState.midScreenX + 12, ProgramState.midScreenY - 2 + (i * 2));
					}
					Graphics2D.DrawRightText("¢"+GameUtil.AdjustSellPrice(GameState.currentMenu[row].SellPrice, GameState.inEntity), ProgramState.midScreenX + 18, ProgramState.midScreenY - 2 + (i * 2));
				}
				Graphics2D.DrawCharacter(4, '→', ProgramState.midScreenX - 20, ProgramState.midScreenY - 2);

				// item preview
				Graphics2D.DrawRoundedBox(0, ProgramState.midScreenX - 39, ProgramState.midScreenY - 5, ProgramState.midScreenX - 21, ProgramState.midScreenY + 3);
				ImageDrawUtil.DrawImage(Resource.items[GameState.currentMenu[GameState.menuChoice].ItemId], ProgramState.midScreenX - 38, ProgramState.midScreenY - 4);
			}
			// These three vertical lines separate the amount, buy and sell columns.
			Graphics2D.DrawLine(15, ProgramState.midScreenX + 1, ProgramState.midScreenY - 7, ProgramState.midScreenX + 1, ProgramState.midScreenY + 4);
			Graphics2D.DrawLine(15, ProgramState.midScreenX + 8, ProgramState.midScreenY - 7, ProgramState.midScreenX + 8, ProgramState.midScreenY + 4);
			Graphics2D.DrawLine(15, ProgramState.midScreenX + 13, ProgramState.midScreenY - 7, ProgramState.midScreenX + 13, ProgramState.midScreenY + 4);
			Graphics2D.DrawColouredText(ProgramState.text.GetText("buyHelp"), 4, ProgramState.midScreenX - 19, ProgramState.midScreenY + 6);
			Graphics2D.DrawColouredText(ProgramState.text.GetText("sellHelp"), 4, ProgramState.midScreenX + 18 - ProgramState.text.GetText("sellHelp").Length, ProgramState.midScreenY + 6);
			Graphics2D.DrawLine(15, ProgramState.midScreenX - 39, ProgramState.midScreenY + 8, ProgramState.midScreenX + 18, ProgramState.midScreenY + 8);
			Graphics2D.DrawRightText(ProgramState.text.GetText("leave"), ProgramState.midScreenX + 18, ProgramState.midScreenY + 10, 'l');
		}

		/// <summary>
		/// Draws the overlay shared by every station room: a quit box at the bottom left, log and
		/// transmission entries at the bottom right, a walk hint only in room 5, and an
		/// incoming-transmission banner at the top.
		/// </summary>
		private void DrawGeneralUi()
		{
			Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, 0, ProgramState.screenHeight - 4, 16, ProgramState.screenHeight);
			Graphics2D.DrawText(ProgramState.text.GetText("quit"),  1, ProgramState.screenHeight - 2, 'q');

			Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, ProgramState.screenWidth - 16, ProgramState.screenHeight - 8, ProgramState.screenWidth, ProgramState.screenHeight);
			Graphics2D.DrawText(ProgramState.text.GetText("log"),  ProgramState.screenWidth - 15, ProgramState.screenHeight - 7, '`');
			// The "‼" marker is appended while flashTransmission is set, so it blinks in step with
			// the banner below.
			Graphics2D.DrawText(ProgramState.text.GetText("transmissions")+(GameState.flashTransmission ? "‼" : ""),  ProgramState.screenWidth - 15, ProgramState.screenHeight - 6, 'r');
			if (GameState.room == 5)
			{
				Graphics2D.DrawText(ProgramState.text.GetText("walk"),  ProgramState.screenWidth - 15, ProgramState.screenHeight - 2);
			}

			// The null check comes first, and the && stops GetLastTransmission().seen from being
			// read when there is no transmission.
			if (GameState.GetLastTransmission() != null && !GameState.GetLastTransmission().seen)
			{
				// The banner swaps between its two texts as flashTransmission toggles, and it
				// disappears once the last transmission is marked seen.
				Graphics2D.DrawButton(GameState.flashTransmission ? ProgramState.text.GetText("incomingTransmission") : ProgramState.text.GetText("incomingTransmissionBlank"), ProgramState.actionInterfaceColour, ProgramState.midScreenX - 13, -1, 2, 'r');
			}
		}
	}
}
