/*
 * Draws the star-map view: a wrapping star background, the galaxy with its systems and the links
 * between them, flag markers, the ship and an optional interface overlay. Every world position
 * goes through one projection: world coordinate minus GameState.cosmosPosX or cosmosPosZ, plus the
 * screen midpoint. The view is therefore centred on the cosmos position, and the ship glyph stays
 * at screen centre. Draw is the only public method and calls the layer methods in a fixed order,
 * each writing straight to Graphics2D. The only state the class holds is the star grid built at
 * construction; everything else is read from GameState and ProgramState on each call.
 */
using Game;

namespace Game {
    internal class CosmosRenderer {
        /// <summary>
        /// Built once at construction from the screen size at that moment. DrawStars reads it as
        /// stars[x, y] over screen cells, where a value above zero marks a star.
        /// </summary>
        private readonly byte[,] stars =
            InitialisationUtil.GenerateStarField(ProgramState.screenWidth, ProgramState.screenHeight);

        /// <summary>
        /// The call order is the layering, since later steps overwrite earlier ones. System glyphs
        /// cover star characters, flags and the ship cover the map, and the UI, drawn only when
        /// showUi is set, sits on top.
        /// </summary>
        public void Draw() {
            DrawStars();
            DrawSystems();
            DrawFlags();
            DrawEntities();
            if (ProgramState.showUi) {
                DrawUi();
            }
        }

        private void DrawStars() {
            // count rises once per column and once per cell, so cell (x, y) sees count = x *
            // (screenHeight + 1) + y + 2; for example, cell (0, 11) gets 13. The count decides
            // which stars show and how they look, tied to the grid cell rather than the scrolled
            // position.
            var count = 0;
            for (short x = 0; x < ProgramState.screenWidth; x++) {
                count++;
                for (short y = 0; y < ProgramState.screenHeight; y++) {
                    count++;
                    // Only stars whose running count is a multiple of 13 are drawn, which thins
                    // the grid to roughly one cell in thirteen.
                    if (stars[x, y] > 0 && count % 13 == 0) {
                        // Shifts the star against the cosmos position and wraps it back onto the
                        // screen, so the background tiles endlessly. With screenWidth 80, x 5 and
                        // cosmosPosX 10, galaxyX is -5 and wraps to 75. The while loops handle
                        // offsets of any size, at one pass per screen width.
                        var galaxyX = x - GameState.cosmosPosX;
                        var galaxyZ = y - GameState.cosmosPosZ;
                        while (galaxyX < 0) {
                            galaxyX += ProgramState.screenWidth;
                        }

                        while (galaxyX >= ProgramState.screenWidth) {
                            galaxyX -= ProgramState.screenWidth;
                        }

                        while (galaxyZ < 0) {
                            galaxyZ += ProgramState.screenHeight;
                        }

                        while (galaxyZ >= ProgramState.screenHeight) {
                            galaxyZ -= ProgramState.screenHeight;
                        }

                        // Colour index count % 7 and character index count % 10 come from the same
                        // count, so a given star keeps its look while it scrolls.
                        Graphics2D.DrawCharacter(SpaceDrawUtil.GetGalaxyColour(count % 7), ProgramState.wipeColour,
                            SpaceDrawUtil.GetGalaxyCharacter(count % 10), galaxyX, galaxyZ);
                    }
                }
            }
        }

        private void DrawSystems() {
            // The galaxy graphic is centred on the world origin (0, 0) projected to the screen,
            // with 120 and GameState.galaxyAngle passed through to SpaceDrawUtil.DrawGalaxy.
            SpaceDrawUtil.DrawGalaxy(0 - GameState.cosmosPosX + ProgramState.midScreenX,
                                     0 - GameState.cosmosPosZ + ProgramState.midScreenY, 120, GameState.galaxyAngle);
            // This first pass draws every neighbour link in colour 8 before any system glyph, so
            // the glyphs drawn later cover the line ends.
            for (var i = 0; i < GameState.systemCount; i++) {
                var system = GameState.systems[i];
                var nx = system.x - GameState.cosmosPosX + ProgramState.midScreenX;
                var nz = system.z - GameState.cosmosPosZ + ProgramState.midScreenY;
                // A neighbour index of -1 means no link in that direction. Each link is split at
                // its midpoint and drawn as two halves, whose last DrawLine argument is 0 and then
                // 1. The midpoint uses integer division: with this system at (10, 4) and its north
                // neighbour at (10, 0), the halves meet at (10, 2).
                if (system.n != -1) {
                    var other = GameState.systems[system.n];
                    if (other != null) {
                        var ox = other.x - GameState.cosmosPosX + ProgramState.midScreenX;
                        var oz = other.z - GameState.cosmosPosZ + ProgramState.midScreenY;
                        var midX = (ox + nx) / 2;
                        var midZ = (oz + nz) / 2;
                        Graphics2D.DrawLine(8, nx, nz, midX, midZ, 0);
                        Graphics2D.DrawLine(8, midX, midZ, ox, oz, 1);
                    }
                }

                // South and west links run from the neighbour towards this system, the reverse of
                // north and east. A link stored at both ends, as A's north and B's south, is
                // therefore drawn from the same end in both passes.
                if (system.s != -1) {
                    var other = GameState.systems[system.s];
                    if (other != null) {
                        var ox = other.x - GameState.cosmosPosX + ProgramState.midScreenX;
                        var oz = other.z - GameState.cosmosPosZ + ProgramState.midScreenY;
                        var midX = (ox + nx) / 2;
                        var midZ = (oz + nz) / 2;
                        Graphics2D.DrawLine(8, ox, oz, midX, midZ, 0);
                        Graphics2D.DrawLine(8, midX, midZ, nx, nz, 1);
                    }
                }

                if (system.e != -1) {
                    var other = GameState.systems[system.e];
                    if (other != null) {
                        var ox = other.x - GameState.cosmosPosX + ProgramState.midScreenX;
                        var oz = other.z - GameState.cosmosPosZ + ProgramState.midScreenY;
                        var midX = (ox + nx) / 2;
                        var midZ = (oz + nz) / 2;
                        Graphics2D.DrawLine(8, nx, nz, midX, midZ, 0);
                        Graphics2D.DrawLine(8, midX, midZ, ox, oz, 1);
                    }
                }

                if (system.w != -1) {
                    var other = GameState.systems[system.w];
                    if (other != null) {
                        var ox = other.x - GameState.cosmosPosX + ProgramState.midScreenX;
                        var oz = other.z - GameState.cosmosPosZ + ProgramState.midScreenY;
                        var midX = (ox + nx) / 2;
                        var midZ = (oz + nz) / 2;
                        Graphics2D.DrawLine(8, ox, oz, midX, midZ, 0);
                        Graphics2D.DrawLine(8, midX, midZ, nx, nz, 1);
                    }
                }
            }

            // The current system is projected like the rest; it lands at screen centre exactly
            // when the cosmos position equals its world position.
            var current = GameUtil.GetCurrentSystem();
            var cx = current.x - GameState.cosmosPosX + ProgramState.midScreenX;
            var cz = current.z - GameState.cosmosPosZ + ProgramState.midScreenY;
            bool atDestination;
            if (cx == ProgramState.midScreenX && cz == ProgramState.midScreenY) {
                // current at centre? must be at destination
                atDestination = true;
            } else {
                atDestination = false;
                // While the view is away from the current system, a colour 10 line joins the ship
                // at screen centre to that system.
                Graphics2D.DrawLine(10, ProgramState.midScreenX, ProgramState.midScreenY, cx, cz);
            }

            // Once the view sits on the current system and the UI is on, that system's links are
            // redrawn in colour 1 over the first pass, with a direction arrow at each midpoint.
            // North maps to up and east to right on screen.
            if (atDestination && ProgramState.showUi) {
                if (current.n > -1 && GameState.systems[current.n] != null) {
                    var nx1 = GameState.systems[current.n].x - GameState.cosmosPosX + ProgramState.midScreenX;
                    var nz1 = GameState.systems[current.n].z - GameState.cosmosPosZ + ProgramState.midScreenY;
                    var midX = (nx1 + cx) / 2;
                    var midZ = (nz1 + cz) / 2;
                    Graphics2D.DrawLine(1, cx, cz, midX, midZ, 0);
                    Graphics2D.DrawLine(1, midX, midZ, nx1, nz1, 1);
                    Graphics2D.DrawCharacter(10, '↑', midX, midZ);
                }

                if (current.s > -1 && GameState.systems[current.s] != null) {
                    var nx1 = GameState.systems[current.s].x - GameState.cosmosPosX + ProgramState.midScreenX;
                    var nz1 = GameState.systems[current.s].z - GameState.cosmosPosZ + ProgramState.midScreenY;
                    var midX = (nx1 + cx) / 2;
                    var midZ = (nz1 + cz) / 2;
                    Graphics2D.DrawLine(1, nx1, nz1, midX, midZ, 0);
                    Graphics2D.DrawLine(1, midX, midZ, cx, cz, 1);
                    Graphics2D.DrawCharacter(10, '↓', midX, midZ);
                }

                if (current.e > -1 && GameState.systems[current.e] != null) {
                    var nx1 = GameState.systems[current.e].x - GameState.cosmosPosX + ProgramState.midScreenX;
                    var nz1 = GameState.systems[current.e].z - GameState.cosmosPosZ + ProgramState.midScreenY;
                    var midX = (nx1 + cx) / 2;
                    var midZ = (nz1 + cz) / 2;
                    Graphics2D.DrawLine(1, cx, cz, midX, midZ, 0);
                    Graphics2D.DrawLine(1, midX, midZ, nx1, nz1, 1);
                    Graphics2D.DrawCharacter(10, '→', midX, midZ);
                }

                if (current.w > -1 && GameState.systems[current.w] != null) {
                    var nx1 = GameState.systems[current.w].x - GameState.cosmosPosX + ProgramState.midScreenX;
                    var nz1 = GameState.systems[current.w].z - GameState.cosmosPosZ + ProgramState.midScreenY;
                    var midX = (nx1 + cx) / 2;
                    var midZ = (nz1 + cz) / 2;
                    Graphics2D.DrawLine(1, nx1, nz1, midX, midZ, 0);
                    Graphics2D.DrawLine(1, midX, midZ, cx, cz, 1);
                    Graphics2D.DrawCharacter(10, '←', midX, midZ);
                }
            }

            // This second pass draws the system glyphs over the links already on screen.
            for (var j = 0; j < GameState.systemCount; j++) {
                var system = GameState.systems[j];
                var x = system.x - GameState.cosmosPosX + ProgramState.midScreenX;
                var z = system.z - GameState.cosmosPosZ + ProgramState.midScreenY;
                // If the type has no entry, TryGetValue leaves centreCharacter as the default char.
                Constant.CENTRE_CHARACTERS.TryGetValue(system.type, out var centreCharacter);

                // spaceColour values 1, 2 and 3 map to background colours 1, 8 and 5; any other
                // value, including 0, gives 0.
                var backColour = system.spaceColour switch {
                    1 => (short)1,
                    2 => (short)8,
                    3 => (short)5,
                    _ => (short)0
                };

                // The system named by the last transmission has its background swapped to colour 1
                // whenever ProgramState.flash is true, so it blinks while the UI is on. A null
                // transmission skips this branch.
                if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == j &&
                    ProgramState.showUi) {
                    Graphics2D.DrawCharacter(15, ProgramState.flash ? (short)1 : backColour, centreCharacter, x, z);
                } else {
                    Graphics2D.DrawCharacter(15, backColour, centreCharacter, x, z);
                }
            }

            // Runs after the glyph pass so the name, written one cell right of and one cell below
            // the system, is not overwritten. It is drawn only while ProgramState.flash is true,
            // which makes it blink.
            if (atDestination && ProgramState.showUi && ProgramState.flash) {
                // flicker destination label
                current = GameUtil.GetCurrentSystem();
                var x = current.x - GameState.cosmosPosX + ProgramState.midScreenX;
                var z = current.z - GameState.cosmosPosZ + ProgramState.midScreenY;
                Graphics2D.DrawText(current.name, x + 1, z + 1);
            }
        }

        private void DrawFlags() {
            // Flag markers come after the systems pass and sit one row above each glyph, so they
            // do not hide it.
            for (var i = 0; i < GameState.systemCount; i++) {
                var system = GameState.systems[i];
                var x = system.x - GameState.cosmosPosX + ProgramState.midScreenX;
                var z = system.z - GameState.cosmosPosZ + ProgramState.midScreenY;

                if (system.flag > 0) {
                    // A flag of 0 or less means no flag. A positive flag indexes FLAG_COLOURS
                    // directly, so each flag value in use needs an entry there.
                    Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[system.flag], 0, '♦', x, z - 1);
                }
            }
        }

        private void DrawLines(int systemIndex, byte excludeDirection) {
            var system = GameState.systems[systemIndex];
            var lineColour = systemIndex == GameState.inSystem && ProgramState.showUi ? (short)1 : (short)8;
            var x = system.x - GameState.cosmosPosX + ProgramState.midScreenX;
            var z = system.z - GameState.cosmosPosZ + ProgramState.midScreenY;

            if (excludeDirection != 0 && system.n > -1) {
                var n = system.n;
                var other = GameState.systems[n];
                var nx = other.x - GameState.cosmosPosX + ProgramState.midScreenX;
                var nz = other.z - GameState.cosmosPosZ + ProgramState.midScreenY;
                if (system.n == GameState.inSystem && ProgramState.showUi) {
                    Graphics2D.DrawLine(1, x, z, nx, nz, 0);
                    Graphics2D.DrawCharacter(10, '↓', x + 1, z + 1);
                } else {
                    Graphics2D.DrawLine(lineColour, x, z, nx, nz, 0);
                }

                DrawLines(system.n, 2);
            }

            if (excludeDirection != 2 && system.s > -1) {
                var ss = GameState.systems[system.s].x - GameState.cosmosPosX + ProgramState.midScreenX;
                var sz = GameState.systems[system.s].z - GameState.cosmosPosZ + ProgramState.midScreenY;
                if (system.s == GameState.inSystem && ProgramState.showUi) {
                    Graphics2D.DrawLine(1, x, z, ss, sz, 2);
                    Graphics2D.DrawCharacter(10, '↑', x + 1, z + 1);
                } else {
                    Graphics2D.DrawLine(lineColour, x, z, ss, sz, 2);
                }

                DrawLines(system.s, 0);
            }

            if (excludeDirection != 1 && system.e > -1) {
                var es = GameState.systems[system.e].x - GameState.cosmosPosX + ProgramState.midScreenX;
                var ez = GameState.systems[system.e].z - GameState.cosmosPosZ + ProgramState.midScreenY;
                if (system.e == GameState.inSystem && ProgramState.showUi) {
                    Graphics2D.DrawLine(1, x, z, es, ez, 1);
                    Graphics2D.DrawCharacter(10, '←', x + 1, z + 1);
                } else {
                    Graphics2D.DrawLine(lineColour, x, z, es, ez, 1);
                }

                DrawLines(system.e, 3);
            }

            if (excludeDirection != 3 && system.w > -1) {
                var ws = GameState.systems[system.w].x - GameState.cosmosPosX + ProgramState.midScreenX;
                var wz = GameState.systems[system.w].z - GameState.cosmosPosZ + ProgramState.midScreenY;
                if (system.w == GameState.inSystem && ProgramState.showUi) {
                    Graphics2D.DrawLine(1, x, z, ws, wz, 3);
                    Graphics2D.DrawCharacter(10, '→', x + 1, z + 1);
                } else {
                    Graphics2D.DrawLine(lineColour, x, z, ws, wz, 3);
                }

                DrawLines(system.w, 1);
            }
        }

        private void DrawEntities() {
            // The ship glyph never moves from screen centre; movement shows through the scrolled
            // map. GetArrow4 picks the glyph from GameState.shipDirection.
            Graphics2D.DrawCharacter(15, Graphics2D.GetArrow4(GameState.shipDirection), ProgramState.midScreenX,
                ProgramState.midScreenY);
        }

        /// <summary>
        /// Interface overlay, drawn only when showUi is set: a title button at the top left, a menu
        /// box along the bottom left and an optional pan button.
        /// </summary>
        private void DrawUi() {
            var currentSystem = GameUtil.GetCurrentSystem();
            Constant.CENTRE_CHARACTERS.TryGetValue(currentSystem.type, out var centreCharacter);
            // The title pairs the current system's centre character with its name, using the same
            // CENTRE_CHARACTERS lookup as the glyph pass.
            Graphics2D.DrawButton($"{centreCharacter} {currentSystem.name}", ProgramState.actionInterfaceColour, 0, 0);
            // The box spans columns 0 to 16 and the last six rows. Menu lines sit at screenHeight
            // - 5, - 4 and - 2 inside it, each with its key character passed to DrawText.
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, 0, ProgramState.screenHeight - 6, 16,
                ProgramState.screenHeight);
            Graphics2D.DrawText(ProgramState.text.GetText("flag"), 1, ProgramState.screenHeight - 5, 'f');
            // The zoom-in entry appears only when GameState.systemAvailable is set. Its row stays
            // empty otherwise, so the quit line keeps its place.
            if (GameState.systemAvailable) {
                Graphics2D.DrawText(ProgramState.text.GetText("zoomIn"), 1, ProgramState.screenHeight - 4, 'i');
            }

            Graphics2D.DrawText(ProgramState.text.GetText("quit"), 1, ProgramState.screenHeight - 2, 'q');
            // The pan button sits just right of the box at column 18 and shows only while
            // GameState.petroop is above zero.
            if (GameState.petroop > 0) {
                Graphics2D.DrawButton(ProgramState.text.GetText("pan"), ProgramState.actionInterfaceColour, 18,
                    ProgramState.screenHeight - 3);
            }
        }
    }
}
