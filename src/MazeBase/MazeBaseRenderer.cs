/*
 * Draws the Maze Base screen each frame from MazeBaseGameState. Draw picks what to show by state,
 * then always paints the arcade scene and the title and leave labels after it. In the game state,
 * the 3D view is rendered from the stored geometry and DrawUi adds the status bar: health, keys,
 * level, points, an optional vignette frame and the sword box. Only reads game state; it does not
 * change it.
 */
using System;

namespace Game.MazeBase {
    /// <summary>
    /// Handles drawing the Maze Base screen
    /// </summary>
    internal class MazeBaseRenderer {

        /// <summary>
        /// Draws the Maze Base "game" screen
        /// </summary>
        public void Draw() {
            switch (MazeBaseGameState.state) {
                case MazeBaseConstant.STATE_NEW_GAME:
                    // A new game is going to start
                    Graphics2D.DrawCentreText(ProgramState.text.GetText("newGame"),
                        ProgramState.midScreenX, ProgramState.midScreenY, 'n');
                    Graphics2D.DrawCentreText(ProgramState.text.GetText("mazeBaseBlurb0"),
                        ProgramState.midScreenX, ProgramState.midScreenY + 2);
                    Graphics2D.DrawCentreText(ProgramState.text.GetText("mazeBaseBlurb1"),
                        ProgramState.midScreenX, ProgramState.midScreenY + 3);
                    Graphics2D.DrawCentreText(ProgramState.text.GetText("mazeBaseBlurb2"),
                        ProgramState.midScreenX, ProgramState.midScreenY + 4);
                    break;
                case MazeBaseConstant.STATE_GAME:
                    // The game's running
                    if (!GameState.recalculating3dGeometry) {
                        Graphics3D.Render3D(MazeBaseGameState.geometry, true);
                    }
                    DrawUi();
                    break;
                case MazeBaseConstant.STATE_WIN:
                    // Maze completed
                    DateTime today = DateTime.Today;
                    // When today's month and day match the APRIL_FOOLS constants, a seven-line
                    // alternate text replaces the single normal win line.
                    if (today.Month == MazeBaseConstant.APRIL_FOOLS_MONTH &&
                        today.Day == MazeBaseConstant.APRIL_FOOLS_DAY) {
                        Graphics2D.DrawCentreText(ProgramState.text.GetText("mazeBaseWinLolBlurb0"),
                            ProgramState.midScreenX, ProgramState.midScreenY - 6);
                        Graphics2D.DrawCentreText(ProgramState.text.GetText("mazeBaseWinLolBlurb1"),
                            ProgramState.midScreenX, ProgramState.midScreenY - 4);
                        Graphics2D.DrawCentreText(ProgramState.text.GetText("mazeBaseWinLolBlurb2"),
                            ProgramState.midScreenX, ProgramState.midScreenY - 3);
                        Graphics2D.DrawCentreText(ProgramState.text.GetText("mazeBaseWinLolBlurb3"),
                            ProgramState.midScreenX, ProgramState.midScreenY - 1);
                        Graphics2D.DrawCentreText(ProgramState.text.GetText("mazeBaseWinLolBlurb4"),
                            ProgramState.midScreenX, ProgramState.midScreenY);
                        Graphics2D.DrawCentreText(ProgramState.text.GetText("mazeBaseWinLolBlurb5"),
                            ProgramState.midScreenX, ProgramState.midScreenY + 2);
                        Graphics2D.DrawCentreText(ProgramState.text.GetText("mazeBaseWinLolBlurb6"),
                            ProgramState.midScreenX, ProgramState.midScreenY + 3);
                    } else {
                        Graphics2D.DrawCentreText(ProgramState.text.GetText("mazeBaseWinBlurb"),
                            ProgramState.midScreenX, ProgramState.midScreenY);
                    }
                    // The maximum is the sum of every level's quota; for example, quotas {3, 4, 5,
                    // 6, 7} give 25. The extra lines appear only when points equal it exactly.
                    int maxPoints = 0;
                    foreach (int i in MazeBaseConstant.POINTS_PER_LEVEL) {
                        maxPoints += i;
                    }
                    Graphics2D.DrawCentreText(ProgramState.text.GetText("mazeBaseAliensSaved") +
                                              MazeBaseGameState.points + "/" + maxPoints,
                        ProgramState.midScreenX, ProgramState.midScreenY + 8);
                    if (maxPoints == MazeBaseGameState.points) {
                        Graphics2D.DrawCentreText(ProgramState.text.GetText("mazeBaseWinCookie0"),
                            ProgramState.midScreenX, ProgramState.midScreenY + 10);
                        Graphics2D.DrawCentreText(ProgramState.text.GetText("mazeBaseWinCookie1"),
                            ProgramState.midScreenX, ProgramState.midScreenY + 11);
                    }
                    Graphics2D.DrawCentreText(ProgramState.text.GetText("back"),
                        ProgramState.midScreenX, ProgramState.midScreenY + 14, 'b');
                    break;
                 case MazeBaseConstant.STATE_LOSE:
                     // Player lost
                     Graphics2D.DrawCentreText(ProgramState.text.GetText("mazeBaseLoseBlurb0"),
                         ProgramState.midScreenX, ProgramState.midScreenY);
                     Graphics2D.DrawCentreText(ProgramState.text.GetText("mazeBaseLoseBlurb1"),
                         ProgramState.midScreenX, ProgramState.midScreenY + 2);
                     Graphics2D.DrawCentreText(ProgramState.text.GetText("back"),
                         ProgramState.midScreenX, ProgramState.midScreenY + 14, 'b');
                    break;
            }

            // Drawn after the state content, so the scene is painted over whatever the state put
            // on screen, followed by the title and the leave label.
            ImageDrawUtil.DrawScene(Resource.arcadeScene);

            Graphics2D.DrawText(ProgramState.text.GetText("mazeBase"),
                ProgramState.midScreenX - 40, ProgramState.midScreenY - 22);

            Graphics2D.DrawText(ProgramState.text.GetText("leave"),
                ProgramState.midScreenX - 40, ProgramState.midScreenY + 21, 'l');
        }

        /// <summary>
        /// Draws the UI elements in the maze
        /// </summary>
        private void DrawUi() {
            // Vignette
            if (MazeBaseGameState.vignetteTicks > 0) {
                // Four boxes form a frame around the view while vignetteTicks is positive: a top
                // band from midScreenY - 20 to -16, a bottom band from +12 to +16, and 4-column
                // strips at the left and right edges.
                Graphics2D.DrawRoundedBox(MazeBaseGameState.vignetteColour,
                    ProgramState.midScreenX - 40, ProgramState.midScreenY - 20,
                    ProgramState.midScreenX + 40, ProgramState.midScreenY - 16);
                
                Graphics2D.DrawRoundedBox(MazeBaseGameState.vignetteColour,
                    ProgramState.midScreenX - 40, ProgramState.midScreenY + 12,
                    ProgramState.midScreenX + 40, ProgramState.midScreenY + 16);

                Graphics2D.DrawRoundedBox(MazeBaseGameState.vignetteColour,
                    ProgramState.midScreenX - 40, ProgramState.midScreenY - 20,
                    ProgramState.midScreenX - 36, ProgramState.midScreenY + 20);
                
                Graphics2D.DrawRoundedBox(MazeBaseGameState.vignetteColour,
                    ProgramState.midScreenX + 36, ProgramState.midScreenY - 20,
                    ProgramState.midScreenX + 40, ProgramState.midScreenY + 20);
            }

            // Status bar background
            Graphics2D.DrawRoundedBox(8, ProgramState.midScreenX - 40, 
                ProgramState.midScreenY + 16, ProgramState.midScreenX + 40, ProgramState.midScreenY + 20);

            // Harold icon background
            Graphics2D.DrawRoundedBox(0,
                ProgramState.midScreenX - 4, ProgramState.midScreenY + 16,
                ProgramState.midScreenX + 4, ProgramState.midScreenY + 20);

            // Harold icon
            ImageDrawUtil.DrawCharacterFrame(MazeBaseGameState.cattoFrame,
                ProgramState.midScreenX - 3, ProgramState.midScreenY + 16);
            
            // Health
            Graphics2D.DrawCharacter(4, 15, '+',
                ProgramState.midScreenX - 39, ProgramState.midScreenY + 17);
            // Health is shown as ten cells starting at midScreenX - 37. Cell i gets colour 4 when
            // i < health, otherwise colour 0; for example, health 3 fills cells 0 to 2 and leaves
            // seven dark. Health above 10 still shows only ten cells.
            for (int i = 0; i < 10; i++) {
                if (i < MazeBaseGameState.health) {
                    Graphics2D.DrawCharacter(4, 4, '█',
                        ProgramState.midScreenX - 37 + i, ProgramState.midScreenY + 17);
                } else {
                    Graphics2D.DrawCharacter(0, 0, '█',
                        ProgramState.midScreenX - 37 + i, ProgramState.midScreenY + 17);
                }
            }

            // Keys
            for (int i = 0; i < MazeBaseGameState.keys; i++) {
                // One glyph per held key on the row below health, starting from the same column.
                // The count is not capped here.
                Graphics2D.DrawCharacter(6, 4, '¥',
                    ProgramState.midScreenX - 37 + i, ProgramState.midScreenY + 18);
            }

            // Level
            Graphics2D.DrawRightText(
                ProgramState.text.GetText("level") + (MazeBaseGameState.level + 1) + "/5",
                ProgramState.midScreenX + 38, ProgramState.midScreenY + 17
            );

            // Points
            if (MazeBaseGameState.points > 0) {
                // At most 30 icons are drawn, leftward from midScreenX + 34; for example, 5 points
                // fill columns +34 down to +30. The exact count is right-aligned at +38 on the
                // same row.
                for (int i = 0; i < MazeBaseGameState.points && i < 30; i++) {
                    Graphics2D.DrawCharacter(10, 'δ',
                        ProgramState.midScreenX + 34 - i, ProgramState.midScreenY + 18);
                }
                Graphics2D.DrawRightText("x" + MazeBaseGameState.points,
                    ProgramState.midScreenX + 38, ProgramState.midScreenY + 18);
            }

            // N.F.G.
            if (MazeBaseGameState.swordPosition > 0) {
                // The sword box rises above the bar top by swordPosition rows; for example,
                // swordPosition 4 spans midScreenY + 12 to + 16. The inner box in colour 15 is
                // narrower and two rows shorter.
                Graphics2D.DrawRoundedBox(GameState.engineColour,
                    ProgramState.midScreenX + 10,
                    ProgramState.midScreenY + 16 - MazeBaseGameState.swordPosition,
                    ProgramState.midScreenX + 20, ProgramState.midScreenY + 16);
                Graphics2D.DrawRoundedBox(15,
                    ProgramState.midScreenX + 12,
                    ProgramState.midScreenY + 18 - MazeBaseGameState.swordPosition,
                    ProgramState.midScreenX + 18, ProgramState.midScreenY + 16);
            }
        }
    }
}
