/*
 * Draws one frame of the bridge view in layers: the space background, a picture of the entity the
 * ship is in, the bridge image with two animated crew members, then one of three panels and the
 * interface buttons. Draw is the only public entry point and fixes that order, so each later call
 * paints over earlier ones. Crew and pirate frames are kept in fields between frames and re-rolled
 * at most once per 500 ms in DrawBridge, so the animation pace follows the clock, not the frame
 * rate. Every method reads GameState and ProgramState and none writes to them.
 */
using System;

namespace Game
{
	/// <summary>
	/// Manage everything that renders the bridge scene.
	/// </summary>
	internal class BridgeRenderer
	{
		/// <summary>
		/// Current frames for the two crew characters and the pirate. They persist across calls so
		/// each character holds a pose until DrawBridge rolls a new one.
		/// </summary>
		private byte crew0, crew1, pirate;
		/// <summary>
		/// Millisecond time of the last re-roll check. It starts at 0, so the first DrawBridge call
		/// re-rolls as soon as the clock reads 500 or more.
		/// </summary>
		private long lastMovementTime;



		/// <summary>
		/// One Random instance reused for every frame roll, rather than a new one per call.
		/// </summary>
		private readonly Random random;

		/// <summary>
		/// Constructor that picks the initial character frames.
		/// </summary>
		public BridgeRenderer()
		{
			random = new Random();

			// Crew frames are chosen from the first column of crew slots 0 and 1, the same values
			// DrawBridge uses later when it re-rolls them.
			crew0 = GameUtil.GetRandomFrame(GameState.crew[0, 0]);
			crew1 = GameUtil.GetRandomFrame(GameState.crew[1, 0]);
			// The pirate always uses the fixed argument 3, both here and in DrawBridge.
			pirate = GameUtil.GetRandomFrame(3);
		}

		/// <summary>
		/// Render the bridge scene.
		/// </summary>
		public void Draw()
		{
			// The background goes first because every later call draws over it.
			SpaceDrawUtil.DrawBackground(GameUtil.GetCurrentSystem(), GameUtil.GetCurrentEntity());

			// The view screen picture is drawn before the bridge scene, so the bridge image is
			// painted over it.
			DrawViewScreenEntity();
			DrawBridge();
			// Panel choice: action stations with the destruction system on shows the self destruct
			// panel, action stations alone shows the order list, and otherwise the stats panel
			// appears only when the UI is shown.
			if (GameState.actionStations)
			{
				if (GameState.destructionSystemOn) { DrawSelfDestruct(); }
				else { DrawActionStations(); } //We're in the other panel state.
			}
			else if (ProgramState.showUi) { DrawSystemStats(); }

			// Interface buttons come last so they sit on top of whichever panel was drawn.
			if (ProgramState.showUi) { DrawUi(); }
		}

		/// <summary>
		/// Put an artistic representation of your current entity on the bridge screen.
		/// </summary>
		private void DrawViewScreenEntity()
		{
			// The system is needed only by the planetoid case, to decide whether its tiles can be
			// lit.
			System system = GameUtil.GetCurrentSystem();
			Entity inEntity = GameUtil.GetCurrentEntity();

			// With no current entity the switch is skipped and control falls through to the ram
			// lines.
			if (inEntity != null)
			{
				// Every handled case ends in return, so the ram lines below are drawn only when
				// there is no entity or its type is outside 1 to 9.
				switch (inEntity.type)
				{
					case 1: //field
						// All positions in this switch are offsets from bridgeDrawOffsetX/Y, so
						// moving that anchor moves the whole picture.
						SpaceDrawUtil.DrawSphere(7, 8, GameState.bridgeDrawOffsetX - 20, GameState.bridgeDrawOffsetY - 9, 5, 135, 10);
						SpaceDrawUtil.DrawSphere(7, 8, GameState.bridgeDrawOffsetX - 25, GameState.bridgeDrawOffsetY - 7, 5, 135, 10);
						SpaceDrawUtil.DrawSphere(7, 8, GameState.bridgeDrawOffsetX + 14, GameState.bridgeDrawOffsetY - 15, 3, 135, 10);
						SpaceDrawUtil.DrawSphere(7, 8, GameState.bridgeDrawOffsetX + 18, GameState.bridgeDrawOffsetY - 14, 3, 135, 10);
						SpaceDrawUtil.DrawSphere(7, 8, GameState.bridgeDrawOffsetX + 10, GameState.bridgeDrawOffsetY - 7, 5, 135, 10);
						SpaceDrawUtil.DrawSphere(7, 8, GameState.bridgeDrawOffsetX - 19, GameState.bridgeDrawOffsetY - 20, 3, 135, 10);
						SpaceDrawUtil.DrawSphere(7, 8, GameState.bridgeDrawOffsetX + 35, GameState.bridgeDrawOffsetY - 20, 5, 135, 10);
						return;
					case 2: //player
						SpaceDrawUtil.DrawSphere(7, 8, GameState.bridgeDrawOffsetX - 30, GameState.bridgeDrawOffsetY - 10, 12, 135, 10);
						return;
					case 3: //planet
						// subType chooses the two colour arguments of the sphere. Subtypes 5 to 8
						// share one look, 4 uses DrawEgg, and any other value looks the same as 0.
						switch (inEntity.subType)
						{
							case 0:
								SpaceDrawUtil.DrawSphere(12, 4, GameState.bridgeDrawOffsetX - 30, GameState.bridgeDrawOffsetY - 10, 20, 135, 10);
								return;
							case 1:
								SpaceDrawUtil.DrawSphere(14, 6, GameState.bridgeDrawOffsetX - 30, GameState.bridgeDrawOffsetY - 10, 20, 135, 10);
								return;
							case 2:
								SpaceDrawUtil.DrawSphere(13, 5, GameState.bridgeDrawOffsetX - 30, GameState.bridgeDrawOffsetY - 10, 20, 135, 10);
								return;
							case 3:
								SpaceDrawUtil.DrawSphere(7, 8, GameState.bridgeDrawOffsetX - 30, GameState.bridgeDrawOffsetY - 10, 20, 135, 10);
								return;
							case 4:
								SpaceDrawUtil.DrawEgg(7, 14, GameState.bridgeDrawOffsetX - 30, GameState.bridgeDrawOffsetY - 10, 20, 0);
								return;
							case 5:
							case 6:
							case 7:
							case 8:
								SpaceDrawUtil.DrawSphere(9, 1, GameState.bridgeDrawOffsetX - 30, GameState.bridgeDrawOffsetY - 10, 20, 135, 10);
								return;
							default:
								SpaceDrawUtil.DrawSphere(12, 4, GameState.bridgeDrawOffsetX - 30, GameState.bridgeDrawOffsetY - 10, 20, 135, 10);
								return;
						}
					case 4: //asteroid
						SpaceDrawUtil.DrawSphere(10, 2, GameState.bridgeDrawOffsetX - 30, GameState.bridgeDrawOffsetY - 10, 20, 135, 10);
						// The rows of ≡ are drawn over the sphere from row -13 down to -7. They
						// narrow to one character at row -11 and then widen to sixteen.
						Graphics2D.DrawText("≡≡≡", GameState.bridgeDrawOffsetX - 10, GameState.bridgeDrawOffsetY - 13);
						Graphics2D.DrawText("≡≡", GameState.bridgeDrawOffsetX - 7, GameState.bridgeDrawOffsetY - 12);
						Graphics2D.DrawText("≡", GameState.bridgeDrawOffsetX - 5, GameState.bridgeDrawOffsetY - 11);
						Graphics2D.DrawText("≡≡", GameState.bridgeDrawOffsetX - 7, GameState.bridgeDrawOffsetY - 10);
						Graphics2D.DrawText("≡≡≡≡", GameState.bridgeDrawOffsetX - 11, GameState.bridgeDrawOffsetY - 9);
						Graphics2D.DrawText("≡≡≡≡≡≡≡≡≡≡≡", GameState.bridgeDrawOffsetX - 22, GameState.bridgeDrawOffsetY - 8);
						Graphics2D.DrawText("≡≡≡≡≡≡≡≡≡≡≡≡≡≡≡≡", GameState.bridgeDrawOffsetX - 38, GameState.bridgeDrawOffsetY - 7);
						return;
					case 5: // scrap
						Graphics2D.DrawRoundedBox(7, GameState.bridgeDrawOffsetX - 5, GameState.bridgeDrawOffsetY - 13, GameState.bridgeDrawOffsetX + 8, GameState.bridgeDrawOffsetY - 7);
						Graphics2D.DrawRoundedBox(8, GameState.bridgeDrawOffsetX - 6, GameState.bridgeDrawOffsetY - 12, GameState.bridgeDrawOffsetX + 7, GameState.bridgeDrawOffsetY - 6);
						// The two arguments are built from the current entity index so that they
						// differ from each other; for index 4 they are 8 and 9.
						Graphics2D.DrawText(GameUtil.GetRandomScrapString(GameState.inEntity * 2), GameState.bridgeDrawOffsetX - 5, GameState.bridgeDrawOffsetY - 10);
						Graphics2D.DrawText(GameUtil.GetRandomScrapString(GameState.inEntity * 2 + 1), GameState.bridgeDrawOffsetX - 5, GameState.bridgeDrawOffsetY - 9);
						return;
					case 6: //starship
						// A varB of zero draws the ship from stacked rounded boxes. Any other
						// value draws the ship scene image with the pirate frame on top.
						if (inEntity.varB == 0)
						{
							Graphics2D.DrawRoundedBox(7, GameState.bridgeDrawOffsetX - 6, GameState.bridgeDrawOffsetY - 12, GameState.bridgeDrawOffsetX + 10, GameState.bridgeDrawOffsetY - 8);
							Graphics2D.DrawRoundedBox(7, GameState.bridgeDrawOffsetX - 7, GameState.bridgeDrawOffsetY - 11, GameState.bridgeDrawOffsetX + 9, GameState.bridgeDrawOffsetY - 7);
							Graphics2D.DrawRoundedBox(8, GameState.bridgeDrawOffsetX - 8, GameState.bridgeDrawOffsetY - 10, GameState.bridgeDrawOffsetX + 8, GameState.bridgeDrawOffsetY - 6);
							Graphics2D.DrawRoundedBox(9, GameState.bridgeDrawOffsetX - 4, GameState.bridgeDrawOffsetY - 9, GameState.bridgeDrawOffsetX + 4, GameState.bridgeDrawOffsetY - 7);
							Graphics2D.DrawRoundedBox(4, GameState.bridgeDrawOffsetX - 7, GameState.bridgeDrawOffsetY - 8, GameState.bridgeDrawOffsetX - 5, GameState.bridgeDrawOffsetY - 6);
							Graphics2D.DrawRoundedBox(4, GameState.bridgeDrawOffsetX + 5, GameState.bridgeDrawOffsetY - 8, GameState.bridgeDrawOffsetX + 7, GameState.bridgeDrawOffsetY - 6);
						}
						else
						{
							ImageDrawUtil.DrawScene(Resource.shipScene);
							ImageDrawUtil.DrawCharacterFrame(pirate, GameState.bridgeDrawOffsetX - 2, GameState.bridgeDrawOffsetY - 15);
						}
						return;
					case 7: //planetoid
						// Top-left cell of the tile grid, cast to short for the tile drawing call.
						short x = (short)(GameState.bridgeDrawOffsetX - 30);
						short y = (short)(GameState.bridgeDrawOffsetY - 18);
						// Systems of type 1, 3 or 7 turn lighting off for every tile, whatever its
						// neighbours.
						bool systemLit = system.type != 1 && system.type != 7 && system.type != 3;

						byte viewSide;
						// The side comes from the quadrant of 360 minus angle. For example, angle
						// 300 gives 60 and side 2, angle 200 gives 160 and side 1, angle 120 gives
						// 240 and side 0, and angle 0 gives 360 and side 3.
						if ((360 - inEntity.angle) < 90) { viewSide = 2; }
						else if ((360 - inEntity.angle) >= 90 && (360 - inEntity.angle) < 180) { viewSide = 1; }
						else if ((360 - inEntity.angle) >= 180 && (360 - inEntity.angle) < 270) { viewSide = 0; }
						else { viewSide = 3; }

						for (int i = 0; i < inEntity.GetEditableWidth(); i++)
						{
							for (int j = 0; j < inEntity.GetEditableDepth(); j++)
							{
								// Lighting depends on the horizontal neighbour only. Sides 0 and 3
								// light a tile when the neighbour on their side is empty or the
								// tile is at column 31 or 0. Sides 1 and 2 light it only when that
								// neighbour is solid and the tile is not on the edge. The default
								// arm repeats side 0.
								bool neighbourLit = viewSide switch
								{
									0 => i == 31 || inEntity.GetGroundRaw(i + 1, j) == 0,
									1 => i != 0 && inEntity.GetGroundRaw(i - 1, j) != 0,
									2 => i != 31 && inEntity.GetGroundRaw(i + 1, j) != 0,
									3 => i == 0 || inEntity.GetGroundRaw(i - 1, j) == 0,
									_ => i == 31 || inEntity.GetGroundRaw(i + 1, j) == 0,
								};

								// Tiles with value 0 are empty and are not drawn.
								byte tile = inEntity.GetGroundRaw(i, j);
								// The single & joins two bools that were already computed, so
								// neither side is skipped. Column i is passed twice as the tile
								// call takes it in two parameters.
								if (tile > 0) { TileDrawUtil.DrawAirOnGround(inEntity, tile, Constant.ITEM_PLATING, x, y, i, j, i, systemLit & neighbourLit, 8); }
							}
						}

						return;
					case 8: //pall
						// Each colour 12 circle is followed by a colour 4 circle of the same
						// radius, shifted one column right and one row down, so colour 12 is left
						// visible only along the upper-left rim of each pair.
						SpaceDrawUtil.DrawFilledCircle(12, GameState.bridgeDrawOffsetX + 23, GameState.bridgeDrawOffsetY - 15, 6);
						SpaceDrawUtil.DrawFilledCircle(4, GameState.bridgeDrawOffsetX + 24, GameState.bridgeDrawOffsetY - 14, 6);
						SpaceDrawUtil.DrawFilledCircle(12, GameState.bridgeDrawOffsetX + 19, GameState.bridgeDrawOffsetY - 13, 6);
						SpaceDrawUtil.DrawFilledCircle(4, GameState.bridgeDrawOffsetX + 20, GameState.bridgeDrawOffsetY - 12, 6);
						SpaceDrawUtil.DrawFilledCircle(12, GameState.bridgeDrawOffsetX - 9, GameState.bridgeDrawOffsetY - 11, 12);
						SpaceDrawUtil.DrawFilledCircle(4, GameState.bridgeDrawOffsetX - 8, GameState.bridgeDrawOffsetY - 10, 12);
						SpaceDrawUtil.DrawFilledCircle(12, GameState.bridgeDrawOffsetX + 7, GameState.bridgeDrawOffsetY - 11, 12);
						SpaceDrawUtil.DrawFilledCircle(4, GameState.bridgeDrawOffsetX + 8, GameState.bridgeDrawOffsetY - 10, 12);
						SpaceDrawUtil.DrawFilledCircle(12, GameState.bridgeDrawOffsetX + 7, GameState.bridgeDrawOffsetY - 17, 12);
						SpaceDrawUtil.DrawFilledCircle(4, GameState.bridgeDrawOffsetX + 8, GameState.bridgeDrawOffsetY - 16, 12);
						SpaceDrawUtil.DrawFilledCircle(12, GameState.bridgeDrawOffsetX - 9, GameState.bridgeDrawOffsetY - 17, 12);
						SpaceDrawUtil.DrawFilledCircle(4, GameState.bridgeDrawOffsetX - 8, GameState.bridgeDrawOffsetY - 16, 12);
						// A colour 0 circle at the centre is drawn before the block text, so the
						// text rows that follow land on top of it.
						SpaceDrawUtil.DrawFilledCircle(0, GameState.bridgeDrawOffsetX, GameState.bridgeDrawOffsetY - 12, 10);
						Graphics2D.DrawText("███", GameState.bridgeDrawOffsetX - 6, GameState.bridgeDrawOffsetY - 17);
						Graphics2D.DrawText("██████", GameState.bridgeDrawOffsetX - 9, GameState.bridgeDrawOffsetY - 16);
						Graphics2D.DrawText("█████", GameState.bridgeDrawOffsetX - 9, GameState.bridgeDrawOffsetY - 15);
						Graphics2D.DrawText("███", GameState.bridgeDrawOffsetX - 8, GameState.bridgeDrawOffsetY - 14);
						Graphics2D.DrawText("█", GameState.bridgeDrawOffsetX - 7, GameState.bridgeDrawOffsetY - 13);
						Graphics2D.DrawText("███", GameState.bridgeDrawOffsetX + 4, GameState.bridgeDrawOffsetY - 17);
						Graphics2D.DrawText("██████", GameState.bridgeDrawOffsetX + 4, GameState.bridgeDrawOffsetY - 16);
						Graphics2D.DrawText("█████", GameState.bridgeDrawOffsetX + 5, GameState.bridgeDrawOffsetY - 15);
						Graphics2D.DrawText("███", GameState.bridgeDrawOffsetX + 6, GameState.bridgeDrawOffsetY - 14);
						Graphics2D.DrawText("█", GameState.bridgeDrawOffsetX + 7, GameState.bridgeDrawOffsetY - 13);
						Graphics2D.DrawText("█", GameState.bridgeDrawOffsetX - 7, GameState.bridgeDrawOffsetY - 11);
						Graphics2D.DrawText("███", GameState.bridgeDrawOffsetX - 8, GameState.bridgeDrawOffsetY - 10);
						Graphics2D.DrawText("████", GameState.bridgeDrawOffsetX - 8, GameState.bridgeDrawOffsetY - 9);
						Graphics2D.DrawText("███", GameState.bridgeDrawOffsetX - 6, GameState.bridgeDrawOffsetY - 8);
						Graphics2D.DrawText("█", GameState.bridgeDrawOffsetX + 7, GameState.bridgeDrawOffsetY - 11);
						Graphics2D.DrawText("███", GameState.bridgeDrawOffsetX + 6, GameState.bridgeDrawOffsetY - 10);
						Graphics2D.DrawText("████", GameState.bridgeDrawOffsetX + 5, GameState.bridgeDrawOffsetY - 9);
						Graphics2D.DrawText("███", GameState.bridgeDrawOffsetX + 4, GameState.bridgeDrawOffsetY - 8);
						return;
					case 9: //whale
						// The same paired-circle pattern as the pall, with colours 9 or 5 under
						// colour 8.
						SpaceDrawUtil.DrawFilledCircle(9, GameState.bridgeDrawOffsetX + 23, GameState.bridgeDrawOffsetY - 15, 6);
						SpaceDrawUtil.DrawFilledCircle(8, GameState.bridgeDrawOffsetX + 24, GameState.bridgeDrawOffsetY - 14, 6);
						SpaceDrawUtil.DrawFilledCircle(5, GameState.bridgeDrawOffsetX + 19, GameState.bridgeDrawOffsetY - 13, 7);
						SpaceDrawUtil.DrawFilledCircle(8, GameState.bridgeDrawOffsetX + 20, GameState.bridgeDrawOffsetY - 12, 7);
						SpaceDrawUtil.DrawFilledCircle(9, GameState.bridgeDrawOffsetX + 9, GameState.bridgeDrawOffsetY - 11, 10);
						SpaceDrawUtil.DrawFilledCircle(8, GameState.bridgeDrawOffsetX + 10, GameState.bridgeDrawOffsetY - 10, 10);
						SpaceDrawUtil.DrawFilledCircle(5, GameState.bridgeDrawOffsetX - 1, GameState.bridgeDrawOffsetY - 9, 12);
						SpaceDrawUtil.DrawFilledCircle(8, GameState.bridgeDrawOffsetX, GameState.bridgeDrawOffsetY - 8, 12);
						SpaceDrawUtil.DrawFilledCircle(9, GameState.bridgeDrawOffsetX - 9, GameState.bridgeDrawOffsetY - 9, 8);
						SpaceDrawUtil.DrawFilledCircle(8, GameState.bridgeDrawOffsetX - 8, GameState.bridgeDrawOffsetY - 8, 8);
						// ProgramState.flash switches this small circle between colours 3 and 9
						// from frame to frame.
						SpaceDrawUtil.DrawFilledCircle(ProgramState.flash ? (short)3 : (short)9, GameState.bridgeDrawOffsetX + 10, GameState.bridgeDrawOffsetY - 8, 3);
						return;
				}
			}

			// Reached only when no entity case returned above.
			if (GameState.drawRamLines)
			{
				// Four diagonals spread from a point 14 rows above the screen middle. Each step
				// moves 2 columns outward and 1 row. At i=0 the cells sit at mid±10 on rows mid-17
				// and mid-11; at i=6 they sit at mid±22 on rows mid-23 and mid-5.
				for (int i = 0; i < 7; i++)
				{
					Graphics2D.DrawCharacterRaw(15, '█', ProgramState.midScreenX - 10 - i * 2, ProgramState.midScreenY - 3 - i - 14);
					Graphics2D.DrawCharacterRaw(15, '█', ProgramState.midScreenX + 10 + i * 2, ProgramState.midScreenY - 3 - i - 14);
					Graphics2D.DrawCharacterRaw(15, '█', ProgramState.midScreenX - 10 - i * 2, ProgramState.midScreenY + 3 + i - 14);
					Graphics2D.DrawCharacterRaw(15, '█', ProgramState.midScreenX + 10 + i * 2, ProgramState.midScreenY + 3 + i - 14);
				}
			}
		}

		/// <summary>
		/// Put the bridge and crew on the bridge screen.
		/// </summary>
		private void DrawBridge()
		{
			long now = ProgramUtil.GetMillis();
			// Rolls happen at most once per 500 ms. Between rolls the stored frames are drawn
			// unchanged.
			if (now >= lastMovementTime + 500)
			{
				// Each check has a 1 in 2 chance of a new crew frame while the destruction system
				// is on, and a 1 in 10 chance otherwise.
				if (random.Next(GameState.destructionSystemOn ? 2 : 10) == 0) { crew0 = GameUtil.GetRandomFrame(GameState.crew[0, 0]); }
				if (random.Next(GameState.destructionSystemOn ? 2 : 10) == 0) { crew1 = GameUtil.GetRandomFrame(GameState.crew[1, 0]); }
				// The pirate is re-rolled here even though only the starship view draws it, so its
				// pose keeps changing in the background.
				if (random.Next(10) == 0) { pirate = GameUtil.GetRandomFrame(3); }
				// The timestamp is updated whether or not any frame changed, which keeps the
				// checks 500 ms apart.
				lastMovementTime = now;
			}

			// The crew are drawn at fixed coordinates after the scene image, not relative to
			// bridgeDrawOffsetX/Y.
			ImageDrawUtil.DrawScene(Resource.bridgeScene);
			ImageDrawUtil.DrawCharacterFrame(crew0, 9, 45);
			ImageDrawUtil.DrawCharacterFrame(crew1, 103, 40);
		}

		/// <summary>
		/// Display the crew names and the general ship statistics.
		/// </summary>
		private void DrawSystemStats()
		{
			// Crew names.
			Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, ProgramState.midScreenX - 30, ProgramState.midScreenY + 5, ProgramState.midScreenX + 30, ProgramState.midScreenY + 25);
			// Every element of this panel is placed relative to the screen centre, inside the box
			// from mid-30 to mid+30 and rows +5 to +25.
			Graphics2D.DrawText(ProgramState.text.GetText("generalStats"), ProgramState.midScreenX - 29, ProgramState.midScreenY + 6);
			Graphics2D.DrawLine(15, ProgramState.midScreenX - 29, ProgramState.midScreenY + 7, ProgramState.midScreenX + 28, ProgramState.midScreenY + 7);
			Graphics2D.DrawText(ProgramState.text.GetText("crew"), ProgramState.midScreenX - 29, ProgramState.midScreenY + 8);
			// The three rows between the crew label and the stats line list the first three crew
			// slots, one row each, starting 9 rows below the centre.
			for (byte i = 0; i < 3; i++)
			{
				// Both columns of the crew slot are passed to build the displayed name.
				Graphics2D.DrawText(LanguageUtil.GetCrewName(GameState.crew[i, 0], GameState.crew[i, 1]), ProgramState.midScreenX - 28, ProgramState.midScreenY + 9 + i);
			}
			Graphics2D.DrawText(ProgramState.text.GetText("chits"), ProgramState.midScreenX, ProgramState.midScreenY + 8);
			// The chit count is shown with a ¢ prefix, one row under its label in the right half.
			Graphics2D.DrawText("¢" + GameState.chits, ProgramState.midScreenX + 1, ProgramState.midScreenY + 9);

			// Stats.
			Graphics2D.DrawLine(15, ProgramState.midScreenX - 29, ProgramState.midScreenY + 12, ProgramState.midScreenX + 28, ProgramState.midScreenY + 12);
			// The system is fetched once and reused for the target lookup and the current entity
			// below.
			System system = GameUtil.GetCurrentSystem();
			Graphics2D.DrawText(ProgramState.text.GetText("inSystem"), ProgramState.midScreenX - 29, ProgramState.midScreenY + 13);
			Graphics2D.DrawText(system.name, ProgramState.midScreenX - 28, ProgramState.midScreenY + 14);
			Graphics2D.DrawText(ProgramState.text.GetCentreName(system.type), ProgramState.midScreenX - 28, ProgramState.midScreenY + 15);
			Graphics2D.DrawText(ProgramState.text.GetText("targetEntity"), ProgramState.midScreenX, ProgramState.midScreenY + 13);

			// A negative targetEntity means no target. An empty slot in the entity array also
			// leaves the target name blank.
			if (GameState.targetEntity > -1)
			{
				Entity target = system.entities[GameState.targetEntity];
				if (target != null)
				{
					Graphics2D.DrawText(target.name, ProgramState.midScreenX + 1, ProgramState.midScreenY + 14);
				}
			}

			Graphics2D.DrawLine(15, ProgramState.midScreenX - 29, ProgramState.midScreenY + 16, ProgramState.midScreenX + 28, ProgramState.midScreenY + 16);
			Graphics2D.DrawText(ProgramState.text.GetText("entity"), ProgramState.midScreenX - 29, ProgramState.midScreenY + 17);
			// This overload takes the system already fetched, avoiding another lookup.
			Entity entity = GameUtil.GetCurrentEntity(system);
			if (entity != null) { Graphics2D.DrawText(entity.name, ProgramState.midScreenX - 28, ProgramState.midScreenY + 18); }
			Graphics2D.DrawText(ProgramState.text.GetText("overTile"), ProgramState.midScreenX, ProgramState.midScreenY + 17);
			Graphics2D.DrawText(ProgramState.text.GetTileName(GameState.transientGroundTile), ProgramState.midScreenX + 1, ProgramState.midScreenY + 18);
			Graphics2D.DrawLine(15, ProgramState.midScreenX - 29, ProgramState.midScreenY + 19, ProgramState.midScreenX + 28, ProgramState.midScreenY + 19);
			Graphics2D.DrawText(ProgramState.text.GetText("petroop"), ProgramState.midScreenX - 29, ProgramState.midScreenY + 20);
			// The bar's box width follows maxPetroop. For example, a maximum of 40 puts the right
			// edge at mid+11.
			Graphics2D.DrawRoundedBox(0, ProgramState.midScreenX - 29, ProgramState.midScreenY + 21, ProgramState.midScreenX + GameState.maxPetroop - 29, ProgramState.midScreenY + 24);
			
			// One block is drawn per unit of petroop, from column mid-29 to the right; a value of
			// 0 draws no blocks.
			for (short i = 0; i < GameState.petroop; i++){ Graphics2D.DrawCharacter(13, 0, '█', ProgramState.midScreenX + i - 29, ProgramState.midScreenY + 22); }
			// The footer names the action stations panel, and that panel's footer names general
			// stats, both with the same 't' argument.
			Graphics2D.DrawCentreText(ProgramState.text.GetText("actionStations"), ProgramState.midScreenX, ProgramState.midScreenY + 24, 't');
		}

		/// <summary>
		/// Display the self destruct screen.
		/// </summary>
		private void DrawSelfDestruct()
		{
			// A colour 4 frame is drawn with a colour 0 box inside it, leaving a one-cell border.
			Graphics2D.DrawRoundedBox(4, ProgramState.midScreenX - 30, ProgramState.midScreenY + 5, ProgramState.midScreenX + 30, ProgramState.midScreenY + 25);
			Graphics2D.DrawRoundedBox(0, ProgramState.midScreenX - 28, ProgramState.midScreenY + 6, ProgramState.midScreenX + 28, ProgramState.midScreenY + 24);
			Graphics2D.DrawCentreText(ProgramState.text.GetText("destructTitle"), ProgramState.midScreenX, ProgramState.midScreenY + 6);
			Graphics2D.DrawCentreText(ProgramState.text.GetText("destructDisclaimer"), ProgramState.midScreenX, ProgramState.midScreenY + 8);
			Graphics2D.DrawText(ProgramState.text.GetText("destructAbort"), ProgramState.midScreenX - 27, ProgramState.midScreenY + 22, 'b');
			// destructionCode 1 to 3 shows one, two or three letters. Any other value shows no
			// letters.
			if(GameState.destructionCode == 1) { Graphics2D.DrawText("D", ProgramState.midScreenX - 2, ProgramState.midScreenY + 20); }
			else if(GameState.destructionCode == 2) { Graphics2D.DrawText("D E", ProgramState.midScreenX - 2, ProgramState.midScreenY + 20); }
			else if(GameState.destructionCode == 3) { Graphics2D.DrawText("D E A", ProgramState.midScreenX - 2, ProgramState.midScreenY + 20); }
			// While the countdown is running, the procedure text is replaced by the timer in three
			// places: the panel centre and the top-left and top-right corners.
			if (GameState.destructionCountdown > 0)
			{
				Graphics2D.DrawText("T - " + GameState.destructionCountdown, ProgramState.midScreenX - 2, ProgramState.midScreenY + 14);
				
				Graphics2D.DrawRoundedBox(4, 6, 10, 18, 15);
				Graphics2D.DrawRoundedBox(0, 7, 11, 17, 14);
				Graphics2D.DrawText("T - " + GameState.destructionCountdown, 9, 12);

				// The right-hand box mirrors the left one from screenWidth, and its timer is
				// right-aligned so longer numbers grow leftward.
				Graphics2D.DrawRoundedBox(4, ProgramState.screenWidth - 18, 10, ProgramState.screenWidth - 6, 15);
				Graphics2D.DrawRoundedBox(0, ProgramState.screenWidth - 17, 11, ProgramState.screenWidth - 7, 14);
				Graphics2D.DrawRightText("T - " + GameState.destructionCountdown, ProgramState.screenWidth - 10, 12);
				// The loops draw 10 × 4 × 3 × 4 = 480 cells forming an X of 4-wide, 3-tall blocks.
				// At i=0 the block spans columns mid-2 to mid+1 and rows mid-15 to mid-13; each
				// step moves it 4 columns outward and 1 row up or down.
				for (int i = 0; i < 10; i++)
				{
					for (int j = 0; j < 4; j++)
					{
						for (int k = 13; k <= 15; k++)
						{
							Graphics2D.DrawCharacterRaw(4, '█', ProgramState.midScreenX - 2 - i * 4 + j, ProgramState.midScreenY - i - k);
							Graphics2D.DrawCharacterRaw(4, '█', ProgramState.midScreenX - 2 + i * 4 + j, ProgramState.midScreenY - i - k);
							Graphics2D.DrawCharacterRaw(4, '█', ProgramState.midScreenX - 2 - i * 4 + j, ProgramState.midScreenY + i - k);
							Graphics2D.DrawCharacterRaw(4, '█', ProgramState.midScreenX - 2 + i * 4 + j, ProgramState.midScreenY + i - k);
						}
					}
				}
			}
			else
			{
				// Before the countdown starts, the three procedure lines are shown instead.
				Graphics2D.DrawText(ProgramState.text.GetText("destructProcedure1"), ProgramState.midScreenX - 27, ProgramState.midScreenY + 12);
				Graphics2D.DrawText(ProgramState.text.GetText("destructProcedure2"), ProgramState.midScreenX - 27, ProgramState.midScreenY + 14);
				Graphics2D.DrawText(ProgramState.text.GetText("destructProcedure3"), ProgramState.midScreenX - 27, ProgramState.midScreenY + 16);
			}
		}

		/// <summary>
		/// Display the action stations options.
		/// </summary>
		private void DrawActionStations()
		{
			// Used for every order label that names the target when there is no current entity.
			string target = "nothing";
			Entity entity = GameUtil.GetCurrentEntity();
			if (entity != null) { target = entity.name; }
			Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, ProgramState.midScreenX - 30, ProgramState.midScreenY + 5, ProgramState.midScreenX + 30, ProgramState.midScreenY + 25);
			Graphics2D.DrawText(ProgramState.text.GetText("actionStations"), ProgramState.midScreenX - 29, ProgramState.midScreenY + 6);
			// The trailing character argument differs for each order line; the list has gaps at
			// rows +11 and +19 between groups.
			Graphics2D.DrawText(ProgramState.text.GetText("hail") + target, ProgramState.midScreenX - 27, ProgramState.midScreenY + 8, 'h');
			Graphics2D.DrawText(ProgramState.text.GetText("jam"), ProgramState.midScreenX - 27, ProgramState.midScreenY + 9, 'j');
			Graphics2D.DrawText(ProgramState.text.GetText("scan") + target, ProgramState.midScreenX - 27, ProgramState.midScreenY + 10, 'n');
			Graphics2D.DrawText(ProgramState.text.GetText("shields"), ProgramState.midScreenX - 27, ProgramState.midScreenY + 12, 'l');
			Graphics2D.DrawText(ProgramState.text.GetText("beamIn") + target, ProgramState.midScreenX - 27, ProgramState.midScreenY + 13, 'i');
			Graphics2D.DrawText(ProgramState.text.GetText("beamOut") + target, ProgramState.midScreenX - 27, ProgramState.midScreenY + 14, 'o');
			// The grab line appears only with a current entity of type 5, a body available and the
			// tractor addon fitted; otherwise row +15 stays blank.
			if (entity != null && GameState.bodyAvailable && AttributeUtil.Contains(GameState.addons, Addon.TRACTOR) && entity.type == 5) { Graphics2D.DrawText(ProgramState.text.GetText("grab") + target, ProgramState.midScreenX - 27, ProgramState.midScreenY + 15, 'g'); }
			Graphics2D.DrawText(ProgramState.text.GetText("ram"), ProgramState.midScreenX - 27, ProgramState.midScreenY + 16, 'p');
			Graphics2D.DrawText(ProgramState.text.GetText("backAway"), ProgramState.midScreenX - 27, ProgramState.midScreenY + 17, 'k');
			Graphics2D.DrawText(ProgramState.text.GetText("evasiveManeuvers"), ProgramState.midScreenX - 27, ProgramState.midScreenY + 18, 's');
			Graphics2D.DrawText(ProgramState.text.GetText("fireFutons") + target, ProgramState.midScreenX - 27, ProgramState.midScreenY + 20, 'f');
			Graphics2D.DrawText(ProgramState.text.GetText("zap") + target, ProgramState.midScreenX - 27, ProgramState.midScreenY + 21, 'z');
			Graphics2D.DrawText(ProgramState.text.GetText("destruct"), ProgramState.midScreenX - 27, ProgramState.midScreenY + 22, 'd');

			// The shield display sits in its own box at the right edge of the panel.
			Graphics2D.DrawRoundedBox(0, ProgramState.midScreenX + 14, ProgramState.midScreenY + 6, ProgramState.midScreenX + 28, ProgramState.midScreenY + 24);
			if (GameState.shields)
			{
				// A colour 9 ring is drawn around a colour 1 centre only when shields are up.
				SpaceDrawUtil.DrawFilledCircle(9, ProgramState.midScreenX + 21, ProgramState.midScreenY + 9, 4);
				SpaceDrawUtil.DrawFilledCircle(1, ProgramState.midScreenX + 21, ProgramState.midScreenY + 9, 3);
				Graphics2D.DrawCentreText(ProgramState.text.GetText("shieldsUp"), ProgramState.midScreenX + 21, ProgramState.midScreenY + 12);
			}
			else { Graphics2D.DrawCentreText(ProgramState.text.GetText("shieldsDown"), ProgramState.midScreenX + 21, ProgramState.midScreenY + 12); }

			// The ▲ is drawn after the circles, so it shows in both shield states.
			Graphics2D.DrawCharacter(15, '▲', ProgramState.midScreenX + 21, ProgramState.midScreenY + 9);
			Graphics2D.DrawCentreText(ProgramState.text.GetText("generalStats"), ProgramState.midScreenX, ProgramState.midScreenY + 24, 't');
		}

		/// <summary>
		/// Show the user interface elements.
		/// </summary>
		private void DrawUi()
		{
			// The quit box is anchored to the bottom-left corner and is the same 16 cells wide as
			// the box on the right.
			Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, 0, ProgramState.screenHeight - 4, 16, ProgramState.screenHeight);
			Graphics2D.DrawText(ProgramState.text.GetText("quit"), 1, ProgramState.screenHeight - 2, 'q');

			Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, ProgramState.screenWidth - 16, ProgramState.screenHeight - 8, ProgramState.screenWidth, ProgramState.screenHeight);
			Graphics2D.DrawText(ProgramState.text.GetText("log"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 7, '`');
			// While flashTransmission is set, ‼ is appended to the transmissions label.
			Graphics2D.DrawText(ProgramState.text.GetText("transmissions") + (GameState.flashTransmission ? "‼" : ""), ProgramState.screenWidth - 15, ProgramState.screenHeight - 6, 'r');
			Graphics2D.DrawText(ProgramState.text.GetText("readyroom"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 5, 'a');

			// The overview is hidden while the self destruct system is on.
			if (!GameState.destructionSystemOn) { Graphics2D.DrawText(ProgramState.text.GetText("overview"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 4, 'v'); }
			Graphics2D.DrawText(ProgramState.text.GetText("cargoBay"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 3, 'c');
			Graphics2D.DrawText(ProgramState.text.GetText("engineering"), ProgramState.screenWidth - 15, ProgramState.screenHeight - 2, 'e');

			// The button appears only when a last transmission exists and is unseen. Its label
			// alternates with flashTransmission between the full and blank texts.
			if (GameState.GetLastTransmission() != null && !GameState.GetLastTransmission().seen) { Graphics2D.DrawButton(GameState.flashTransmission ? ProgramState.text.GetText("incomingTransmission") : ProgramState.text.GetText("incomingTransmissionBlank"), ProgramState.actionInterfaceColour, ProgramState.midScreenX - 13, -1, 2, 'r'); }

			// count advances only for non-null entries, so empty slots leave no gaps. Buttons
			// start at row 4, three rows apart; for [null, "a", "b"] they land on rows 4 and 7.
			byte count = 0;
			foreach(string chat in GameState.leftBridgeChat)
			{
				if(chat != null) { Graphics2D.DrawMultilineButton(chat, ProgramState.actionInterfaceColour, 1, (short)(4 + count * 3), 1); ++count; }
			}
			count = 0;
			foreach(string chat in GameState.rightBridgeChat)
			{
				// Right-side chats are placed from the right edge using the string's length, so
				// each ends about four cells from the edge; count restarts at 0 so both columns
				// begin at row 4.
				if(chat != null) { Graphics2D.DrawMultilineButton(chat, ProgramState.actionInterfaceColour, (short)(ProgramState.screenWidth - 4 - chat.Length), (short)(4 + count * 3), 1); ++count; }
			}
		}
	}
}
