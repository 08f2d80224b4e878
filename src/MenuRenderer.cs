/*
 * Draws one frame of the main menu from the shared ProgramState and GameState values: a space
 * backdrop, the menu planet between a back and a front cloud layer, the title with the buttons for
 * the current menu mode, then either a loading box or a full-screen window whose contents depend
 * on ProgramState.menuMode. Draw is the only public entry point and calls the other methods in a
 * fixed order, because each later call paints over what came before. Window contents appear only
 * after GameState.windowScale passes 0.9. The class's own state is transparentColour, which
 * DrawDevMode cycles once per frame.
 */
namespace Game {

    class MenuRenderer {
        /// <summary>
        /// Steps through 0 to 15, one step per DrawDevMode call, so a cursor cell drawn with dev
        /// colour 16 changes colour every frame.
        /// </summary>
        short transparentColour;
        public void Draw() {
            // Background
            SpaceDrawUtil.DrawBackground(GameState.menuSystem, GameState.menuPlanet);

            // Clouds
            DrawClouds(GameState.menuPlanet, false);

            // Planet
            DrawPlanet(GameState.menuPlanet);

            // Front clouds
            DrawClouds(GameState.menuPlanet, true);

            // Title & buttons
            DrawMenuBar();

            // Dev mode
            if (ProgramState.devMode) {
                // Puts the dev image editor at a quarter of the screen width and height.
                DrawDevMode(ProgramState.halfMidScreenX, ProgramState.halfMidScreenY);
            }

            // Loading
            if (ProgramState.loading) {
                // While loading, this box replaces every menu-mode window. It is 20 columns wide
                // and runs from two rows above the middle to nine rows below it, which encloses
                // both the label and the spinner.
                Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, ProgramState.midScreenX - 10, ProgramState.midScreenY - 2, ProgramState.midScreenX + 10, ProgramState.midScreenY + 9);

                // Centres the label by subtracting half its length from midScreenX, plus 3 more;
                // for an 8-character label with midScreenX 60 it starts at column 60 - 4 - 3 = 53.
                Graphics2D.DrawButton(ProgramState.text.GetText("loading"), 0, ProgramState.midScreenX - ProgramState.text.GetText("loading").Length / 2 - 3, ProgramState.midScreenY, 2);

                ImageDrawUtil.DrawLoadingSpinner(ProgramState.midScreenX - 2, ProgramState.midScreenY + 5);
            }
            else {

                // Selecting cosmos
                if (ProgramState.menuMode == 1) {
                    // Each menu window is inset 10 cells from every screen edge.
                    Graphics2D.DrawWindow(ProgramState.text.GetText("chooseCosmos"), ProgramState.actionInterfaceColour, 10, 10, ProgramState.screenWidth - 10, ProgramState.screenHeight - 10);
                    // Below the threshold only the empty window frame is drawn, so its contents
                    // appear once the scale passes 0.9.
                    if (GameState.windowScale > 0.9f) {
                        DrawCosmosList();
                    }

                }

                // Generating cosmos
                else if (ProgramState.menuMode == 2) {
                    Graphics2D.DrawWindow(ProgramState.text.GetText("generateCosmos"), ProgramState.actionInterfaceColour, 10, 10, ProgramState.screenWidth - 10, ProgramState.screenHeight - 10);
                    if (GameState.windowScale > 0.9f) {
                        DrawGeneration();
                    }

                }

                // Options
                else if (ProgramState.menuMode == 4) {
                    // Modes are tested by value rather than in numeric order, so 4 coming before 3
                    // does not change which branch runs.
                    Graphics2D.DrawWindow(ProgramState.text.GetText("options"), ProgramState.actionInterfaceColour, 10, 10, ProgramState.screenWidth - 10, ProgramState.screenHeight - 10);
                    if (GameState.windowScale > 0.9f) {
                        DrawOptions();
                    }

                }

                // Credits
                else if (ProgramState.menuMode == 3) {
                    Graphics2D.DrawWindow(ProgramState.text.GetText("credits"), ProgramState.actionInterfaceColour, 10, 10, ProgramState.screenWidth - 10, ProgramState.screenHeight - 10);
                    if (GameState.windowScale > 0.9f) {
                        DrawCredits();
                    }

                }

                // Delete confirmation
                else if (ProgramState.menuMode == 5) {
                    // DrawConfirmDelete indexes cosmosInfos with highlightedCosmos, so this mode
                    // needs that index to be inside the list.
                    Graphics2D.DrawWindow(ProgramState.text.GetText("confirmDelete"), ProgramState.actionInterfaceColour, 10, 10, ProgramState.screenWidth - 10, ProgramState.screenHeight - 10);
                    if (GameState.windowScale > 0.9f) {
                        DrawConfirmDelete();
                    }

                }

            }

            // Version number and credits
            Graphics2D.DrawText("v0.88", 0, ProgramState.screenHeight - 4 - 1);
            // The footer sits five rows above the bottom edge, with the version at the left and
            // the joined credits text right-aligned to the last column.
            Graphics2D.DrawRightText(ProgramState.text.GetText("credits1") + " " + ProgramState.text.GetText("credits2"), ProgramState.screenWidth - 1, ProgramState.screenHeight - 4 - 1);

        }

        /// <summary>
        /// Draws 128 columns by 64 rows of planet tiles, taking air and ground from the entity's
        /// raw map. Each tile is marked as day or night from the entity's angle, and tiles lying
        /// under front cloud are always passed as night.
        /// </summary>
        void DrawPlanet(Entity entity) {
            // A 360 degree planet;
            int RENDER = 256;
            int HEIGHT = 64;
            int radius = 128;

            int midX = ProgramState.midScreenX - 6;
            int midY = ProgramState.midScreenY;

            // Upper and lower limits for daylight relative to planet rotation
            int daylightMinX = (int)(((360 - entity.angle - 90) / 360f) * RENDER);
            int daylightMaxX = (int)(((360 - entity.angle + 90) / 360f) * RENDER);

            // This fallback soil colour is kept for any entity that is not a planet.
            short defaultSoilColour = 8;

            if (entity.type == EntityType.PLANET) {
                defaultSoilColour = GameUtil.GetSoilColour(entity.subType);

                // Draw atmosphere under all tiles
                SpaceDrawUtil.DrawAtmosphere(9, (int)((midX + 64) * ProgramState.menuZoom), (int)((midY + 32) * ProgramState.menuZoom), (int)(62 * ProgramState.menuZoom), (int)(68 * ProgramState.menuZoom));
            }

            // Only the first 128 of the 256 map columns (radius) are drawn, so one half of the
            // circumference is shown.
            for (int x = 0; x < radius; x++) {
                int column = (x);
                int realCol = (x + 160);

                for (int y = 0; y < HEIGHT; y++) {
                    // With angle 0 (min 192, max 320), the first test needs 192 < column < 320 and
                    // the second needs column > 448, which no drawn column reaches. The third
                    // gives column < 64, so columns 0 to 63 are day.
                    bool isDay = (column > daylightMinX && column < daylightMaxX) || (column > RENDER + daylightMinX) || (column < daylightMaxX - RENDER);

                    // Adding 160 reads the front half of planetCloudMap, the same columns
                    // DrawClouds uses when front is true.
                    bool isFront = GameState.planetCloudMap[realCol, y];

                    // A tile is drawn lit only if it is day and not hidden by front cloud.
                    TileDrawUtil.DrawScaledAirOnGround(entity, entity.GetAirRaw(column, y), entity.GetGroundRaw(column, y), midX, midY, x, y, column, isDay && !isFront, defaultSoilColour, ProgramState.menuZoom);
                }
            }

        }

        /// <summary>
        /// Draws one cloud layer from GameState.planetCloudMap, which the neighbour checks treat as
        /// 320 by 80 cells. The back layer reads columns 0 to 159 and draws them mirrored (midX +
        /// 160 - x); the front layer reads columns 160 to 319 left to right. Only cells inside an
        /// ellipse around the planet centre are drawn.
        /// </summary>
        void DrawClouds(Entity entity, bool front) {
            // A 360 degree planet;
            int RENDER = 256;
            int HEIGHT = 64;

            // Unlike DrawPlanet, this position follows camPosX and camPosZ, so the clouds shift
            // with the camera.
            int midX = ProgramState.midScreenX + 128 - 6 - 80 - GameState.camPosX - HEIGHT;
            int midY = ProgramState.midScreenY + 32 - 40 - GameState.camPosZ;

            int daylightMinX = (int)(((360 - entity.angle - 90) / 360f) * RENDER);
            int daylightMaxX = (int)(((360 - entity.angle + 90) / 360f) * RENDER);

            // Offsetting is nowhere near right but I can't think how to make it right so there you are
            daylightMinX += 20;
            daylightMaxX += 40;

            // The radius is 70, so its square is 4900. Because deltaY is doubled below, the
            // ellipse reaches 70 columns sideways but only 35 rows up and down.
            int radiusSquared = (HEIGHT + 6) * (HEIGHT + 6);

            for (int x = 0; x < 160; x++) {
                int realCol = x + (front ? 160 : 0);
                // Measured from the centre column 80. At x = 10, deltaX is 70 and 4900 is not
                // below 4900, so edge cells are skipped.
                int deltaX = 80 - x;
                int deltaXSquared = deltaX * deltaX;

                for (int y = 0; y < 80; y++) {

                    bool surroundedByCloud = false; // Set when the cloud cell is surrounded by cloud, which draws a denser character

                    int deltaY = (40 - y) * 2;
                    int deltaYSquared = deltaY * deltaY;

                    // Only cloud cells inside the ellipse are drawn; all others are left alone, so
                    // the planet behind them shows through.
                    if (deltaXSquared + deltaYSquared < radiusSquared && GameState.planetCloudMap[realCol, y]) {

                        // All four neighbours are cloud
                        if (realCol > 0 && realCol < 319 && y > 0 && y < 79 && GameState.planetCloudMap[realCol - 1, y] && GameState.planetCloudMap[realCol + 1, y] && GameState.planetCloudMap[realCol, y - 1] && GameState.planetCloudMap[realCol, y + 1]) {
                            // The bounds checks keep the neighbour reads inside the map, so cells
                            // on the map edge never count as surrounded.
                            surroundedByCloud = true;
                        }

                        // The daylight test picks the colour pair: 15 for the front layer and 11
                        // for the back here, or 8 and 1 in the else branch. Both branches draw the
                        // same characters, with denser blocks for surrounded cells and the back
                        // layer always one step lighter than the front.
                        if (((realCol <= daylightMinX) || (realCol >= daylightMaxX)) && ((realCol <= RENDER + daylightMinX) && (realCol >= daylightMaxX - RENDER))) {
                            Graphics2D.DrawCharacter(front ? (short)15
                                                          : (short)11, front ? surroundedByCloud
                                                                                    ? '█' : '▓'
                                                                                    : surroundedByCloud
                                                                                        ? '▓' : '▒',
                                                                                        (int)((front ? midX + x : midX + 160 - x) * ProgramState.menuZoom),
                                                                                        (int)((midY + y) * ProgramState.menuZoom));
                        }
                        else {
                            // Same character and position as above, with the other colour pair.
                            Graphics2D.DrawCharacter(front ? (short)8 : (short)1, front ? surroundedByCloud ? '█' : '▓' : surroundedByCloud ? '▓' : '▒', (int)((front ? midX + x : midX + 160 - x) * ProgramState.menuZoom), (int)((midY + y) * ProgramState.menuZoom));
                        }
                    }

                }
            }

        }

        /// <summary>
        /// Draws the title, the bottom buttons for the current menu mode, a status badge while the
        /// generation or save task runs, and the item picker when itemMode is set.
        /// </summary>
        void DrawMenuBar() {
            // The title's row comes from menuTitlePosition, cast to int, so changing that value
            // moves the title.
            ImageDrawUtil.DrawImage(Resource.title, ProgramState.midScreenX - 32, (int)ProgramState.menuTitlePosition);

            // The two help lines sit just above the footer, at screenHeight - 8 and - 7.
            if (ProgramState.squished) {
                Graphics2D.DrawCentreText(ProgramState.text.GetText("squishedHelp1"), ProgramState.midScreenX, ProgramState.screenHeight - 4 - 4);
                Graphics2D.DrawCentreText(ProgramState.text.GetText("squishedHelp2"), ProgramState.midScreenX, ProgramState.screenHeight - 4 - 3);
            }

            // The main menu buttons go at columns 0, 30, midScreenX and screenWidth - 30, all on
            // the menuButtonPosition row.
            if (ProgramState.menuMode == 0) {
                // Main menu
                Graphics2D.DrawMenuButton(ProgramState.actionInterfaceColour, Colour.Brighten(ProgramState.actionInterfaceColour), ProgramState.text.GetText("play"), 'p', 0, (int)ProgramState.menuButtonPosition, true);
                Graphics2D.DrawMenuButton(ProgramState.actionInterfaceColour, Colour.Brighten(ProgramState.actionInterfaceColour), ProgramState.text.GetText("options"), 'o', 30, (int)ProgramState.menuButtonPosition, true);
                Graphics2D.DrawMenuButton(ProgramState.actionInterfaceColour, Colour.Brighten(ProgramState.actionInterfaceColour), ProgramState.text.GetText("credits"), 'c', ProgramState.midScreenX, (int)ProgramState.menuButtonPosition, true);
                // Quit uses fixed colours 12 and 15. Its last argument is false while the save
                // task is running, where every other button passes true.
                Graphics2D.DrawMenuButton(12, 15, ProgramState.text.GetText("quit"), 'q', ProgramState.screenWidth - 30, (int)ProgramState.menuButtonPosition, !(WriteUtil.saveThread.Status == global::System.Threading.Tasks.TaskStatus.Running));

            }
            else if (ProgramState.menuMode == 1) {
                // Cosmos list
                Graphics2D.DrawMenuButton(ProgramState.actionInterfaceColour, Colour.Brighten(ProgramState.actionInterfaceColour), ProgramState.text.GetText("generation"), 'g', 30, (int)ProgramState.menuButtonPosition, true);
                // Mode 5 has no branch here, so the confirm-delete window shows no bottom buttons;
                // its keys are drawn inside the window instead.
                Graphics2D.DrawMenuButton(ProgramState.actionInterfaceColour, Colour.Brighten(ProgramState.actionInterfaceColour), ProgramState.text.GetText("leave"), 'l', ProgramState.screenWidth - 30, (int)ProgramState.menuButtonPosition, true);
            }
            else if (ProgramState.menuMode == 2) {
                // Generation
                Graphics2D.DrawMenuButton(ProgramState.actionInterfaceColour, Colour.Brighten(ProgramState.actionInterfaceColour), ProgramState.text.GetText("play"), 'p', 0, (int)ProgramState.menuButtonPosition, true);
                Graphics2D.DrawMenuButton(ProgramState.actionInterfaceColour, Colour.Brighten(ProgramState.actionInterfaceColour), ProgramState.text.GetText("leave"), 'l', ProgramState.screenWidth - 30, (int)ProgramState.menuButtonPosition, true);
            }
            else if (ProgramState.menuMode == 4) {
                // Options
                Graphics2D.DrawMenuButton(ProgramState.actionInterfaceColour, Colour.Brighten(ProgramState.actionInterfaceColour), ProgramState.text.GetText("leave"), 'l', ProgramState.screenWidth - 30, (int)ProgramState.menuButtonPosition, true);
            }
            else if (ProgramState.menuMode == 3) {
                // Credits
                Graphics2D.DrawMenuButton(ProgramState.actionInterfaceColour, Colour.Brighten(ProgramState.actionInterfaceColour), ProgramState.text.GetText("leave"), 'l', ProgramState.screenWidth - 30, (int)ProgramState.menuButtonPosition, true);
            }

            // When both tasks are running, only the generating badge is shown.
            if (WriteUtil.generationThread.Status == global::System.Threading.Tasks.TaskStatus.Running) {
                Graphics2D.DrawButton(ProgramState.text.GetText("generating"), ProgramState.actionInterfaceColour, 1, 1, 4);
            }
            else if (WriteUtil.saveThread.Status == global::System.Threading.Tasks.TaskStatus.Running) {
                Graphics2D.DrawButton(ProgramState.text.GetText("saving"), ProgramState.actionInterfaceColour, 1, 1, 4);
            }

            // Item picker
            if (ProgramState.itemMode) {
                // Counts only non-null items, so missing entries leave no gaps. The grid is 7
                // items per row, 16 columns and 6 rows apart; the eighth drawn item (counter 7)
                // lands at (0, 6).
                int counter = 0;
                for (int x = 0; x < Resource.items.Length; x++) {
                    if (Resource.items[x] != null) {
                        ImageDrawUtil.DrawImage(Resource.items[x], 16 * (counter % 7), 6 * (counter / 7));
                        counter++;
                    }
                }

                // Item name
                if (Resource.items[ProgramState.debugItem] != null) {
                    // The selected item is drawn again at the top-left over the grid, with its
                    // name on row 7. debugItem must be a valid index into Resource.items.
                    ImageDrawUtil.DrawImage(Resource.items[ProgramState.debugItem], 0, 0);
                    Graphics2D.DrawText(ProgramState.text.GetTileName(ProgramState.debugItem), 0, 7);
                }
            }
        }

        /// <summary>
        /// Shows a sliding window of saved cosmoses around highlightedCosmos, one entry per 6 rows,
        /// and passes a flag marking the highlighted entry.
        /// </summary>
        static void DrawCosmosList() {
            int i = 0;
            int j = 0;
            if (GameState.cosmosInfos.Length > 0) {
                // The window runs from two entries before the highlighted one to two after, or one
                // after when squished. With highlightedCosmos 10 that is entries 8 to 12.
                int min = GameState.highlightedCosmos - 2;
                int max = GameState.highlightedCosmos + (ProgramState.squished ? 1 : 2);

                // Clamped at 0 so the window never starts before the first entry.
                if (min < 0) {
                    min = 0;
                }
                // Raises the upper bound so the first screens still show 5 entries (4 when
                // squished). With highlightedCosmos 0, max goes from 2 to 4, giving entries 0 to
                // 4. max may pass the end of the list; the loop simply stops there.
                if (max < (ProgramState.squished ? 3 : 4)) {
                    max = (ProgramState.squished ? 3 : 4);
                }

                foreach (CosmosInfo cosmosInfo in GameState.cosmosInfos) {
                    if (i >= min && i <= max) {
                        Graphics2D.DrawCosmosInfo(cosmosInfo.PrettyName, cosmosInfo.Version, cosmosInfo.PrettyDate, ProgramState.halfMidScreenX, ProgramState.halfMidScreenY + j * 6, GameState.highlightedCosmos == i);
                        // j counts only drawn entries, so the first shown entry always sits on the
                        // top row whatever min is.
                        j++;
                    }
                    i++;
                }
            }
            else {
                Graphics2D.DrawCentreText(ProgramState.text.GetText("noCosmos"), ProgramState.midScreenX, ProgramState.midScreenY);
            }
        }

        static void DrawGeneration() {
            // The readout is skipped when null or empty.
            if (GameState.cosmosReadout != null && GameState.cosmosReadout.Length > 0) {
                Graphics2D.DrawMultilineButton(GameState.cosmosReadout, ProgramState.actionInterfaceColour, 12, ProgramState.midScreenY + 2, 2);
            }

            Graphics2D.DrawRightText(ProgramState.text.GetText("cosmosName"), ProgramState.midScreenX - 1, 12);
            Graphics2D.DrawText(GameState.desiredCosmosName, ProgramState.midScreenX + 1, 12);

            // The 'r' and 'g' characters passed here are shown with these lines as their keys.
            Graphics2D.DrawText(ProgramState.text.GetText("newCosmosName"), ProgramState.midScreenX + 1, 13, 'r');
            Graphics2D.DrawRightText(ProgramState.text.GetText("generateCosmos"), ProgramState.midScreenX - 1, 15, 'g');

            if (WriteUtil.generationThread.Status == global::System.Threading.Tasks.TaskStatus.Running) {
                // The generating box is 30 columns wide, wider than the 20-column saving box, and
                // generation takes precedence when both tasks are running.
                Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, ProgramState.midScreenX - 15, ProgramState.midScreenY - 2, ProgramState.midScreenX + 15, ProgramState.midScreenY + 9);
                Graphics2D.DrawButton(ProgramState.text.GetText("generating"), 0, ProgramState.midScreenX - ProgramState.text.GetText("generating").Length / 2 - 3, ProgramState.midScreenY, 2);

                ImageDrawUtil.DrawLoadingSpinner(ProgramState.midScreenX - 2, ProgramState.midScreenY + 5);
            }

            else if (WriteUtil.saveThread.Status == global::System.Threading.Tasks.TaskStatus.Running) {
                Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, ProgramState.midScreenX - 10, ProgramState.midScreenY - 2, ProgramState.midScreenX + 10, ProgramState.midScreenY + 9);
                Graphics2D.DrawButton(ProgramState.text.GetText("saving"), 0, ProgramState.midScreenX - ProgramState.text.GetText("saving").Length / 2 - 3, ProgramState.midScreenY, 2);

                ImageDrawUtil.DrawLoadingSpinner(ProgramState.midScreenX - 2, ProgramState.midScreenY + 5);
            }
            else {
                // The prompt to go on with 'p' shows only when no task is running and
                // justGenerated is set.
                if (GameState.justGenerated) {
                    Graphics2D.DrawCentreText(ProgramState.text.GetText("cosmosListPrompt"), ProgramState.midScreenX, ProgramState.midScreenY, 'p');
                }
            }
        }

        /// <summary>
        /// Lists the options for the current platform, one every two rows starting at midScreenY -
        /// 8, with labels right-aligned left of centre and values from column midScreenX + 3. It
        /// then marks the selected row with an arrow.
        /// </summary>
        static void DrawOptions() {
            byte j = 0;
            byte neutralColourRow = 0;
            string[] options = ProgramUtil.isWindows ? Constant.WINDOWS_OPTIONS : Constant.LINUX_OPTIONS;
            // j rises with i, so row j always belongs to option i; both the arrow and the sample
            // text rely on this to find their row.
            for (int i = 0; i < options.Length; i++, j++) {
                string id = options[i];
                Graphics2D.DrawRightText(ProgramState.text.GetText(id), ProgramState.midScreenX - 1, ProgramState.midScreenY + (j * 2) - 8);

                switch (id) {
                case "language":
                    Graphics2D.DrawText(ProgramState.text.GetText(ProgramState.language), ProgramState.midScreenX + 3, ProgramState.midScreenY + (j * 2) - 8);
                    ImageDrawUtil.DrawFlag(ProgramState.language, ProgramState.midScreenX + ProgramState.halfMidScreenX, ProgramState.midScreenY + (j * 2) - 8 - 1);
                    break;
                case "autosave":
                    // Shown as on only when the interval is above 10000; exactly 10000 shows as
                    // off.
                    Graphics2D.DrawText(GetOnOffString(ProgramState.autosaveInterval > 10000), ProgramState.midScreenX + 3, ProgramState.midScreenY + (j * 2) - 8);
                    break;
                case "obfuscateSave":
                    Graphics2D.DrawText(GetOnOffString(ProgramState.obfuscatePlayerData), ProgramState.midScreenX + 3, ProgramState.midScreenY + (j * 2) - 8);
                    break;
                case "transitionCinematics":
                    Graphics2D.DrawText(GetOnOffString(GameState.transitionCinematics), ProgramState.midScreenX + 3, ProgramState.midScreenY + (j * 2) - 8);
                    break;
                case "interfaceBeep":
                    Graphics2D.DrawText(GetOnOffString(ProgramState.beeperOn), ProgramState.midScreenX + 3, ProgramState.midScreenY + (j * 2) - 8);
                    break;
                case "linuxWindowRefresh":
                    Graphics2D.DrawText(GetOnOffString(ProgramState.refreshLinuxTerminalOnDraw), ProgramState.midScreenX + 3, ProgramState.midScreenY + (j * 2) - 8);
                    break;
                case "neutralInterfaceColour":
                    Graphics2D.DrawText(ProgramState.text.GetColourName(ProgramState.neutralInterfaceColour), ProgramState.midScreenX + 3, ProgramState.midScreenY + (j * 2) - 8);
                    // Records the row of this option so the sample text can be drawn beside it
                    // after the loop.
                    neutralColourRow = j;
                    break;
                case "actionInterfaceColour":
                    Graphics2D.DrawText(ProgramState.text.GetColourName(ProgramState.actionInterfaceColour), ProgramState.midScreenX + 3, ProgramState.midScreenY + (j * 2) - 8);
                    break;
                default:
                    break;
                }
            }

            // neutralColourRow stays 0 if the list has no neutralInterfaceColour entry, and then the
            // sample text shows while the first option is selected.
            if (ProgramState.optionsChoice == neutralColourRow) {
                Graphics2D.DrawButton(ProgramState.text.GetText("sampleText"), ProgramState.neutralInterfaceColour, ProgramState.screenWidth - ProgramState.halfMidScreenY, ProgramState.midScreenY + (neutralColourRow * 2) - 8);
            }

            // Indexes the same platform list again with optionsChoice, so that value must be
            // inside the list. The arrow is placed two columns left of the selected label's start.
            Graphics2D.DrawCharacter(4, '→', ProgramState.midScreenX - 2 - ProgramState.text.GetText((ProgramUtil.isWindows ? Constant.WINDOWS_OPTIONS : Constant.LINUX_OPTIONS)[ProgramState.optionsChoice]).Length, ProgramState.midScreenY + (ProgramState.optionsChoice * 2) - 8);
            // A vertical divider between labels and values, from row midScreenY - 8 to midScreenY
            // + 4.
            Graphics2D.DrawLine(15, ProgramState.midScreenX + 1, ProgramState.midScreenY - 8, ProgramState.midScreenX + 1, ProgramState.midScreenY + 4);
            Graphics2D.DrawCentreText(ProgramState.text.GetText("optionsSelect"), ProgramState.midScreenX, ProgramState.midScreenY + 8);
        }

        /// <summary>
        /// Lays out credit lines credits3 to credits11 as centred rows from midScreenY + 7 down,
        /// with blank rows between groups, and puts the title image at the centre row above them.
        /// </summary>
        static void DrawCredits() {
            Graphics2D.DrawCentreText(ProgramState.text.GetText("credits3"), ProgramState.midScreenX, ProgramState.midScreenY + 7);
            Graphics2D.DrawCentreText(ProgramState.text.GetText("credits4"), ProgramState.midScreenX, ProgramState.midScreenY + 8);
            Graphics2D.DrawCentreText(ProgramState.text.GetText("credits5"), ProgramState.midScreenX, ProgramState.midScreenY + 9);

            Graphics2D.DrawCentreText(ProgramState.text.GetText("credits6"), ProgramState.midScreenX, ProgramState.midScreenY + 11);

            Graphics2D.DrawCentreText(ProgramState.text.GetText("credits7"), ProgramState.midScreenX, ProgramState.midScreenY + 13);
            Graphics2D.DrawCentreText(ProgramState.text.GetText("credits8"), ProgramState.midScreenX, ProgramState.midScreenY + 14);

            Graphics2D.DrawCentreText(ProgramState.text.GetText("credits9"), ProgramState.midScreenX, ProgramState.midScreenY + 16);
            Graphics2D.DrawCentreText(ProgramState.text.GetText("credits10"), ProgramState.midScreenX, ProgramState.midScreenY + 17);

            Graphics2D.DrawCentreText(ProgramState.text.GetText("credits11"), ProgramState.midScreenX, ProgramState.midScreenY + 19);

            ImageDrawUtil.DrawImage(Resource.title, ProgramState.midScreenX - 32, ProgramState.midScreenY);
        }

        /// <summary>
        /// The 's' and 'c' characters passed here are shown with these lines as their confirm and
        /// cancel keys.
        /// </summary>
        static void DrawConfirmDelete() {
            Graphics2D.DrawCentreText(ProgramState.text.GetText("confirmDeleteCosmos") + GameState.cosmosInfos[GameState.highlightedCosmos].PrettyName + "?", ProgramState.midScreenX, ProgramState.midScreenY);

            Graphics2D.DrawRightText(ProgramState.text.GetText("confirm"), ProgramState.midScreenX - 1, ProgramState.midScreenY + 2, 's');
            Graphics2D.DrawText(ProgramState.text.GetText("cancel"), ProgramState.midScreenX + 1, ProgramState.midScreenY + 2, 'c');
        }

        /// <summary>
        /// Draws the dev image editor: the colour swatch with a pointer at row 10 + devColour, a
        /// bordered image at (x, y), and a blinking cursor. Each character cell holds two image
        /// rows, so image row devCursorY is on screen row devCursorY / 2.
        /// </summary>
        void DrawDevMode(int x, int y) {
            // Render pallette
            ImageDrawUtil.DrawDevColourSwatch();

            // Choosing colour
            Graphics2D.DrawCharacter(15, '►', 0, 10 + ProgramState.devColour);

            // Border around dev image
            Graphics2D.DrawRoundedBox(1, x - 1, y - 1, x + 32 + 1, y + 16 + 1);

            // Mini image
            ImageDrawUtil.DrawImage(ProgramState.devHash, x, y);
            // devImage is drawn over devHash at the same position.
            ImageDrawUtil.DrawImage(ProgramState.devImage, x, y);

            // Cursor inverting
            if (ProgramState.flash) {
                // An even row is the top half of its cell ('▀'), and the row below (devCursorY +
                // 1) supplies the second colour; an odd row uses '▄' with the row above. For
                // devCursorY 5 that gives '▄' on screen row y + 2 with image row 4 as the other
                // half.
                if (ProgramState.devCursorY % 2 == 0) {
                    Graphics2D.DrawCharacter(ProgramState.devColour == 16 ? transparentColour : ProgramState.devColour, ProgramState.devImage[ProgramState.devCursorX, ProgramState.devCursorY + 1], '▀', x + ProgramState.devCursorX, y + ProgramState.devCursorY / 2);
                }
                else {
                    Graphics2D.DrawCharacter(ProgramState.devColour == 16 ? transparentColour : ProgramState.devColour, ProgramState.devImage[ProgramState.devCursorX, ProgramState.devCursorY - 1], '▄', x + ProgramState.devCursorX, y + ProgramState.devCursorY / 2);
                }
            }
            else {
                if (ProgramState.devCursorY % 2 == 0) {
                    // On the other flash phase the cursor colour is inverted. Dev colour 16 uses
                    // the cycling transparentColour in both phases.
                    Graphics2D.DrawCharacter(ProgramState.devColour == 16 ? transparentColour : Colour.Invert(ProgramState.devColour), ProgramState.devImage[ProgramState.devCursorX, ProgramState.devCursorY + 1], '▀', x + ProgramState.devCursorX, y + ProgramState.devCursorY / 2);
                }
                else {
                    Graphics2D.DrawCharacter(ProgramState.devColour == 16 ? transparentColour : Colour.Invert(ProgramState.devColour), ProgramState.devImage[ProgramState.devCursorX, ProgramState.devCursorY - 1], '▄', x + ProgramState.devCursorX, y + ProgramState.devCursorY / 2);
                }
            }

            // Advanced once per call and wrapped after 15, so it goes 0 to 15 and repeats.
            transparentColour++;
            if (transparentColour > 15) {
                transparentColour = 0;
            }
        }

        /// <summary>
        /// Turns a flag into the localised on or off text.
        /// </summary>
        static string GetOnOffString(bool onOff) {
            return onOff ? ProgramState.text.GetText("on") : ProgramState.text.GetText("off");
        }

    }
}
