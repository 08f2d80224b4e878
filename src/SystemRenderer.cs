/*
 * Draws one frame of the star-system view: a scrolling star field, dust and corona particles, the
 * system centre, fleet target lines, every entity in the current system, short-lived particles,
 * the player's ship arrow and, when the UI is on, the info panels and key menu. Draw is the only
 * public entry and calls the private steps in a fixed back-to-front order. World coordinates map
 * to the screen by subtracting the camera position (GameState.systemPosX, systemPosZ) and adding
 * the screen midpoint, so the ship always sits at screen centre. Draw first sets
 * ProgramState.wipeColour, which the later steps use as a background colour.
 */
using System;

namespace Game
{
    internal class SystemRenderer
    {
        /// <summary>
        /// Star brightness grid, one cell per screen cell, made once when the renderer is built
        /// from the screen size at that moment. DrawStars treats values above Constant.NULL as
        /// stars and picks their colour from the value.
        /// </summary>
        private readonly byte[,] stars = InitialisationUtil.GenerateStarField(ProgramState.screenWidth, ProgramState.screenHeight);

        /// <summary>
        /// Each step draws after, and so over, the ones before it. Entities cover the centre and
        /// fleet lines, and the ship arrow and UI end up on top.
        /// </summary>
        public void Draw()
        {
            var inSystem = GameUtil.GetCurrentSystem();
            // This must be set before any drawing, because DrawStars, the worm glyphs and the UI
            // flag use wipeColour as their background. For example, a system with spaceColour 2
            // gets background 8, and any value outside 1–3 falls back to 0.
            ProgramState.wipeColour = inSystem.spaceColour switch
            {
                1 => 1,
                2 => 8,
                3 => 5,
                _ => 0
            };
            DrawStars();
            DrawBackgroundParticles();
            DrawCentre(inSystem);
            DrawEntityExtras(inSystem);
            DrawEntities(inSystem);
            DrawParticles();
            // The ship never moves on screen. Only its glyph changes, picked from
            // GameState.shipDirection, while the world scrolls beneath it.
            Graphics2D.DrawCharacter(15, Graphics2D.GetArrow12(GameState.shipDirection), ProgramState.midScreenX, ProgramState.midScreenY);
            if (ProgramState.showUi)
            {
                DrawUi(inSystem);
            }
        }

        private void DrawStars()
        {
            // Each star keeps its grid cell but is shifted by the camera and the current system
            // index. The field therefore scrolls as the ship moves and looks different in each
            // system.
            for (short x = 0; x < ProgramState.screenWidth; x++)
            {
                for (short y = 0; y < ProgramState.screenHeight; y++)
                {
                    if (stars[x, y] > Constant.NULL)
                    {
                        // The two while loops wrap the shifted column back into the screen width.
                        // For example, with width 80, x 5, system index 3 and systemPosX 20, starX
                        // is -12, and one pass of the first loop gives 68.
                        var starX = x + GameState.inSystem - GameState.systemPosX;
                        while (starX < Constant.NULL)
                        {
                            starX += ProgramState.screenWidth;
                        }
                        while (starX >= ProgramState.screenWidth)
                        {
                            starX -= ProgramState.screenWidth;
                        }
                        var starY = y + GameState.inSystem - GameState.systemPosZ;
                        while (starY < Constant.NULL)
                        {
                            starY += ProgramState.screenHeight;
                        }
                        while (starY >= ProgramState.screenHeight)
                        {
                            starY -= ProgramState.screenHeight;
                        }
                        // The value Constant.ONE draws colour 15, Constant.TWO draws 7 and any
                        // other value draws 8. All three use wipeColour behind them so the star
                        // sits on the system's background.
                        Graphics2D.DrawCharacter(stars[x, y] == Constant.ONE ? (short)15 : stars[x, y] == Constant.TWO ? (short)7 : (short)8, ProgramState.wipeColour, '·', starX, starY);
                    }
                }
            }
        }

        private void DrawBackgroundParticles()
        {
            // Null slots and particles whose ticks have run out are skipped, so expired entries
            // can stay in the collection without being drawn. Dust uses its y field as the
            // screen's vertical axis, where entities use z.
            foreach (var dustParticle in GameState.dustParticles)
            {
                if (dustParticle == null || dustParticle.ticks <= 0)
                {
                    continue;
                }
                Graphics2D.DrawCharacter(dustParticle.colour, '•', ProgramState.midScreenX + (int)dustParticle.x - GameState.systemPosX, ProgramState.midScreenY + (int) dustParticle.y - GameState.systemPosZ);
            }
            foreach (var coronaParticle in GameState.coronaParticles)
            {
                if (coronaParticle == null || coronaParticle.ticks <= 0)
                {
                    continue;
                }
                // Each live corona particle becomes a circle of '≡' around its own position, with
                // its radius cast to int. It is drawn here, before the centre and entities, so
                // they cover it.
                SpaceDrawUtil.DrawCircle(coronaParticle.colour, 0, ProgramState.midScreenX + coronaParticle.x - GameState.systemPosX, ProgramState.midScreenY + coronaParticle.y - GameState.systemPosZ, (int)coronaParticle.radius, '≡', 20);
            }
        }

        private void DrawCentre(System inSystem)
        {
            // The system centre sits at the world origin, so its screen position is just the
            // negated camera offset plus the screen midpoint.
            var screenPosX = Constant.NULL - GameState.systemPosX + ProgramState.midScreenX;
            var screenPosY = Constant.NULL - GameState.systemPosZ + ProgramState.midScreenY;
            SpaceDrawUtil.DrawCentre(inSystem.type, screenPosX, screenPosY, GameState.centreScale);
        }

        /// <summary>
        /// Draws a colour-4 line from each type-6 entity that has a target to that target. Doing
        /// this before DrawEntities lets both end glyphs cover the line.
        /// </summary>
        private void DrawEntityExtras(System inSystem)
        {
            if (inSystem.entities.Length <= 0)
            {
                return;
            }

            for (var i = 0; i < inSystem.entities.Length; i++)
            {
                var entity = inSystem.entities[i];
                if (entity == null || entity.type != 6 || entity.target == null)
                {
                    continue;
                }
                var fleetShipX = entity.x - GameState.systemPosX + ProgramState.midScreenX;
                var fleetShipY = entity.z - GameState.systemPosZ + ProgramState.midScreenY;
                var targetX = entity.target.x - GameState.systemPosX + ProgramState.midScreenX;
                var targetY = entity.target.z - GameState.systemPosZ + ProgramState.midScreenY;
                Graphics2D.DrawLine(4, fleetShipX, fleetShipY, targetX, targetY);
            }
        }

        private void DrawEntities(System inSystem)
        {
            // Types 1, 7 and 3 are not treated as solar systems. There, planet-like bodies use
            // flat filled circles instead of shaded spheres, and DrawUi titles 7 as a nebula and 3
            // as a wormhole.
            var isSolarSystem = inSystem.type != 1 && inSystem.type != 7 && inSystem.type != 3;

            if (inSystem.entities.Length <= 0)
            {
                return;
            }

            for (var i = 0; i < inSystem.entities.Length; i++)
            {
                var entity = inSystem.entities[i];
                if (entity == null)
                {
                    continue;
                }

                // For example, an entity at x 30 with systemPosX 25 and midScreenX 40 lands in
                // column 45.
                var screenPosX = entity.x - GameState.systemPosX + ProgramState.midScreenX;
                var screenPosY = entity.z - GameState.systemPosZ + ProgramState.midScreenY;

                // The line from the ship to the chosen target is skipped when the target is
                // exactly under the ship, which would give a zero-length line.
                if (i == GameState.targetEntity && ProgramState.showUi && (screenPosX != ProgramState.midScreenX || screenPosY != ProgramState.midScreenY))
                {
                    Graphics2D.DrawLine(10, ProgramState.midScreenX, ProgramState.midScreenY, screenPosX, screenPosY);
                }

                switch (entity.type)
                {
                    default:
                        // Four arrows point in at the entity that sent the last transmission, but
                        // only when that transmission came from this system and this entity index.
                        // Each case spaces its arrows to fit its own glyph size: 1 cell here, 2
                        // cells for the 3×3 rock.
                        if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == GameState.inSystem && GameState.GetLastTransmission().entityIndex == i && ProgramState.showUi)
                        {
                            Graphics2D.DrawCharacter(1, '►', screenPosX - 1, screenPosY);
                            Graphics2D.DrawCharacter(1, '◄', screenPosX + 1, screenPosY);
                            Graphics2D.DrawCharacter(1, '▼', screenPosX, screenPosY - 1);
                            Graphics2D.DrawCharacter(1, '▲', screenPosX, screenPosY + 1);
                        }
                        // For a type missing from ENTITY_CHARACTERS, TryGetValue leaves
                        // entityCharacter as the default char, and that is what gets drawn.
                        Constant.ENTITY_CHARACTERS.TryGetValue(entity.type, out var entityCharacter);
                        Graphics2D.DrawCharacter(15, entityCharacter, screenPosX, screenPosY);
                        if (!ProgramState.showUi)
                        {
                            break;
                        }
                        Graphics2D.DrawColouredText(entity.name, 10, screenPosX + 1, screenPosY + 1);
                        break;
                    case 1:
                    {
                        if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == GameState.inSystem && GameState.GetLastTransmission().entityIndex == i && ProgramState.showUi)
                        {
                            Graphics2D.DrawCharacter(1, '►', screenPosX - 2, screenPosY);
                            Graphics2D.DrawCharacter(1, '◄', screenPosX + 2, screenPosY);
                            Graphics2D.DrawCharacter(1, '▼', screenPosX, screenPosY - 2);
                            Graphics2D.DrawCharacter(1, '▲', screenPosX, screenPosY + 2);
                        }
                        // Builds a 3×3 block centred on the entity, with cells at offsets -1 to
                        // +1. Each cell's colour and character come from the index i + 3·px +
                        // 9·py, which differs for each of the nine cells. For example, entity 2,
                        // cell px 1, py 2 uses index 23.
                        for (var px = 0; px < 3; px++)
                        {
                            for (var py = 0; py < 3; py++)
                            {
                                Graphics2D.DrawCharacter(SpaceDrawUtil.GetRandomRockColour(i + (px * 3) + (py * 9)), SpaceDrawUtil.GetRandomRockCharacter(i + (px * 3) + (py * 9)), screenPosX + px - 1, screenPosY + py - 1);
                            }
                        }
                        if (!ProgramState.showUi)
                        {
                            break;
                        }
                        Graphics2D.DrawColouredText(entity.name, 10, screenPosX + 2, screenPosY + 2);
                        break;
                    }
                    case 2:
                    {
                        if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == GameState.inSystem && GameState.GetLastTransmission().entityIndex == i && ProgramState.showUi)
                        {
                            // The highlight here is a filled disc of radius 9, two larger than the
                            // radius-7 body drawn next, so a ring of it stays visible around the
                            // body.
                            SpaceDrawUtil.DrawFilledCircle(1, screenPosX, screenPosY, 9);
                        }
                        if (isSolarSystem)
                        {
                            SpaceDrawUtil.DrawSphere(7, 8, screenPosX, screenPosY, 7, entity.angle, entity.distance / 10);
                        }
                        else
                        {
                            SpaceDrawUtil.DrawFilledCircle(8, screenPosX, screenPosY, 7);
                        }
                        if (!ProgramState.showUi)
                        {
                            break;
                        }
                        Graphics2D.DrawColouredText(entity.name, 10, screenPosX + 1, screenPosY + 1);
                        break;
                    }
                    case 3:
                    {
                        if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == GameState.inSystem && GameState.GetLastTransmission().entityIndex == i && ProgramState.showUi)
                        {
                            SpaceDrawUtil.DrawSphere(1, 9, screenPosX, screenPosY, 11, entity.angle, entity.distance / 10);
                        }
                        if (isSolarSystem)
                        {
                            // In solar systems an outer sphere of radius 10 is drawn first, and a
                            // radius-9 layer chosen by subType goes over it. subType 4 uses an egg
                            // shape instead of a sphere, and subTypes 5–8 repeat the outer
                            // colours.
                            SpaceDrawUtil.DrawSphere(9, 1, screenPosX, screenPosY, 10, entity.angle, entity.distance / 10);
                            switch (entity.subType)
                            {
                                case 1:
                                    SpaceDrawUtil.DrawSphere(14, 6, screenPosX, screenPosY, 9, entity.angle, entity.distance / 10);
                                    break;
                                case 2:
                                    SpaceDrawUtil.DrawSphere(13, 5, screenPosX, screenPosY, 9, entity.angle, entity.distance / 10);
                                    break;
                                case 3:
                                    SpaceDrawUtil.DrawSphere(7, 8, screenPosX, screenPosY, 9, entity.angle, entity.distance / 10);
                                    break;
                                case 4:
                                    SpaceDrawUtil.DrawEgg(7, 14, screenPosX, screenPosY, 9, entity.angle);
                                    break;
                                case 5:
                                case 6:
                                case 7:
                                case 8:
                                    SpaceDrawUtil.DrawSphere(9, 1, screenPosX, screenPosY, 9, entity.angle, entity.distance / 10);
                                    break;
                                default:
                                    SpaceDrawUtil.DrawSphere(12, 4, screenPosX, screenPosY, 9, entity.angle, entity.distance / 10);
                                    break;
                            }
                        }
                        else
                        {
                            // Outside solar systems the body is two flat discs: a colour-1 disc of
                            // radius 10 with a colour-4 disc of radius 9 on top.
                            SpaceDrawUtil.DrawFilledCircle(1, screenPosX, screenPosY, 10);
                            SpaceDrawUtil.DrawFilledCircle(4, screenPosX, screenPosY, 9);
                        }
                        if (!ProgramState.showUi)
                        {
                            break;
                        }
                        Graphics2D.DrawColouredText(entity.name, 10, screenPosX + 1, screenPosY + 1);
                        break;
                    }
                    case 4:
                    {
                        if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == GameState.inSystem && GameState.GetLastTransmission().entityIndex == i && ProgramState.showUi)
                        {
                            SpaceDrawUtil.DrawFilledCircle(1, screenPosX, screenPosY, 13);
                        }
                        if (isSolarSystem)
                        {
                            SpaceDrawUtil.DrawSphere(10, 2, screenPosX, screenPosY, 11, entity.angle, entity.distance / 10);
                        }
                        else
                        {
                            SpaceDrawUtil.DrawFilledCircle(2, screenPosX, screenPosY, 11);
                        }
                        // The radius-19 ring is drawn in both branches and after the body, so it
                        // shows whatever the system type. This entity's name is drawn in colour
                        // 15, not 10.
                        SpaceDrawUtil.DrawCircle(15, screenPosX, screenPosY, 19, '≡');
                        if (!ProgramState.showUi)
                        {
                            break;
                        }
                        Graphics2D.DrawColouredText(entity.name, 15, screenPosX + 1, screenPosY + 1);
                        break;
                    }
                    // A chain of five spheres spaced 3 columns apart. Each is shifted vertically
                    // by sin(wormAngle + 30°·k), so
                    // the chain forms a wave that moves as wormAngle changes. Adding 0.5 before
                    // the int cast rounds toward +∞ at half steps. For example, sin(90°) = 1 gives
                    // +1.5 and truncates to +1. The markers span -5 to +16 to bracket the whole
                    // chain.
                    case 8:
                        if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == GameState.inSystem && GameState.GetLastTransmission().entityIndex == i && ProgramState.showUi)
                        {
                            Graphics2D.DrawCharacter(1, '►', screenPosX - 5, screenPosY);
                            Graphics2D.DrawCharacter(1, '◄', screenPosX + 16, screenPosY);
                            Graphics2D.DrawCharacter(1, '▼', screenPosX, screenPosY - 3);
                            Graphics2D.DrawCharacter(1, '▲', screenPosX, screenPosY + 3);
                        }
                        SpaceDrawUtil.DrawSphere(12, 4, screenPosX, screenPosY, 3, entity.angle, entity.distance / 10);
                        SpaceDrawUtil.DrawSphere(12, 4, screenPosX + 3, (int)(screenPosY + Math.Sin((GameState.wormAngle + 30f) * Constant.DEGREES_TO_RADIANS) + 0.5), 2, entity.angle, entity.distance / 10);
                        SpaceDrawUtil.DrawSphere(12, 4, screenPosX + 6, (int)(screenPosY + Math.Sin((GameState.wormAngle + 60f) * Constant.DEGREES_TO_RADIANS) + 0.5), 2, entity.angle, entity.distance / 10);
                        SpaceDrawUtil.DrawSphere(12, 4, screenPosX + 9, (int)(screenPosY + Math.Sin((GameState.wormAngle + 90f) * Constant.DEGREES_TO_RADIANS) + 0.5), 2, entity.angle, entity.distance / 10);
                        SpaceDrawUtil.DrawSphere(12, 4, screenPosX + 12, (int)(screenPosY + Math.Sin((GameState.wormAngle + 120f) * Constant.DEGREES_TO_RADIANS) + 0.5), 2, entity.angle, entity.distance / 10);
                        // The two '◄' glyphs three columns left of the chain's head use wipeColour
                        // as their background, so they blend into the system's space colour.
                        Graphics2D.DrawCharacter(7, ProgramState.wipeColour, '◄', screenPosX - 3, screenPosY - 1);
                        Graphics2D.DrawCharacter(7, ProgramState.wipeColour, '◄', screenPosX - 3, screenPosY);
                        break;
                    case 9:
                    {
                        if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == GameState.inSystem && GameState.GetLastTransmission().entityIndex == i && ProgramState.showUi)
                        {
                            Graphics2D.DrawCharacter(1, '►', screenPosX - 5, screenPosY);
                            Graphics2D.DrawCharacter(1, '◄', screenPosX + 16, screenPosY);
                            Graphics2D.DrawCharacter(1, '▼', screenPosX, screenPosY - 3);
                            Graphics2D.DrawCharacter(1, '▲', screenPosX, screenPosY + 3);
                        }
                        SpaceDrawUtil.DrawSphere(8, 5, screenPosX, screenPosY, 2, entity.angle, entity.distance / 10);
                        // These are the same wave as the worm but driven by
                        // GameState.wormHoleAngle, with 10° phase steps. Neighbouring spheres
                        // therefore shift less against each other than the worm's 30° steps.
                        SpaceDrawUtil.DrawSphere(8, 9, screenPosX + 3, (int)(screenPosY + Math.Sin((GameState.wormHoleAngle + 10f) * Constant.DEGREES_TO_RADIANS) + 0.5), 3, entity.angle, entity.distance / 10);
                        SpaceDrawUtil.DrawSphere(8, 5, screenPosX + 6, (int)(screenPosY + Math.Sin((GameState.wormHoleAngle + 20f) * Constant.DEGREES_TO_RADIANS) + 0.5), 3, entity.angle, entity.distance / 10);
                        // The '☼' sits in column +3 but takes its row from the +20° phase, and
                        // switches between colours 3 and 9 with ProgramState.flash. Because it is
                        // drawn after the third sphere and before the fourth, it shows on top of
                        // the second and third spheres' cells.
                        Graphics2D.DrawCharacter(ProgramState.flash ? (short)3 : (short)9, '☼', screenPosX + 3, (int)(screenPosY + Math.Sin((GameState.wormHoleAngle + 20f) * Constant.DEGREES_TO_RADIANS) + 0.5));
                        SpaceDrawUtil.DrawSphere(8, 9, screenPosX + 9, (int)(screenPosY + Math.Sin((GameState.wormHoleAngle + 30f) * Constant.DEGREES_TO_RADIANS) + 0.5), 2, entity.angle, entity.distance / 10);
                        SpaceDrawUtil.DrawSphere(8, 5, screenPosX + 12, (int)(screenPosY + Math.Sin((GameState.wormHoleAngle + 40f) * Constant.DEGREES_TO_RADIANS) + 0.5), 2, entity.angle, entity.distance / 10);
                        break;
                    }
                }
            }
        }

        private void DrawParticles()
        {
            // Particles are drawn after entities, so they show over bodies.
            foreach (var particle in GameState.particles)
            {
                if (particle == null || particle.ticks <= 0)
                {
                    continue;
                }

                // Particles whose dir is 8 switch to lowColour in their last ticks, below
                // Constant.FOUR. All other particles keep their main colour until they expire.
                if (particle.dir == 8)
                {
                    Graphics2D.DrawCharacter(particle.ticks < Constant.FOUR ? particle.lowColour : particle.colour, '■', ProgramState.midScreenX + particle.x - GameState.systemPosX, ProgramState.midScreenY + particle.y - GameState.systemPosZ);
                }
                else
                {
                    Graphics2D.DrawCharacter(particle.colour, '■', ProgramState.midScreenX + particle.x - GameState.systemPosX, ProgramState.midScreenY + particle.y - GameState.systemPosZ);
                }
            }
        }

        private void DrawUi(System inSystem)
        {
            // When a flag diamond takes the top-left cell, the title starts one column further
            // right so the two do not overlap.
            var offset = inSystem.flag > Constant.NULL ? Constant.ONE : Constant.NULL;
            if (inSystem.flag > Constant.NULL)
            {
                Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[inSystem.flag], ProgramState.wipeColour, '♦', Constant.NULL, Constant.NULL);
            }
            switch (inSystem.type)
            {
                case 7:
                    Graphics2D.DrawText(inSystem.name + " " + ProgramState.text.GetText("nebula"), offset, Constant.NULL);
                    break;
                case 3:
                    Graphics2D.DrawText(inSystem.name + " " + ProgramState.text.GetText("wormHole"), offset, Constant.NULL);
                    break;
                default:
                    Graphics2D.DrawText(inSystem.name + " " + ProgramState.text.GetText("system"), offset, Constant.NULL);
                    break;
            }

            if (inSystem.entities.Length > Constant.NULL)
            {
                // The list panel is sized to the longest entity name, with Constant.FIVE as the
                // minimum. For example, with screen width 80 and a longest name of 9, the box
                // spans columns 64 to 79 and rows 1 to entity count + 3.
                var listWidth = Constant.FIVE;
                foreach (var entity in inSystem.entities)
                {
                    if (entity != null && entity.name.Length > listWidth)
                    {
                        listWidth = entity.name.Length;
                    }
                }
                Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, ProgramState.screenWidth - 7 - listWidth, 1, ProgramState.screenWidth - 1, inSystem.entities.Length + 3);

                // Row 2 + i belongs to entity i even when the slot is null. Null entries therefore
                // leave a blank row, and the row index always matches the entity index used for
                // targeting.
                for (var i = 0; i < inSystem.entities.Length; i++)
                {
                    var entity = inSystem.entities[i];
                    if (entity == null)
                    {
                        continue;
                    }
                    Constant.ENTITY_CHARACTERS.TryGetValue(entity.type, out var entityCharacter);
                    var listElementName = entityCharacter + " " + entity.name;
                    if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == GameState.inSystem && GameState.GetLastTransmission().entityIndex == i)
                    {
                        // The ► is placed just left of the right-aligned text, and the ◄ sits at
                        // the panel's right edge. The marker colour switches to 4 when the panel
                        // colour is 1, so the markers stay distinct from the box.
                        Graphics2D.DrawCharacter(ProgramState.neutralInterfaceColour == 1 ? (short)4 : (short)1, '►', ProgramState.screenWidth - Constant.FIVE - listElementName.Length, Constant.TWO + i);
                        Graphics2D.DrawCharacter(ProgramState.neutralInterfaceColour == 1 ? (short)4 : (short)1, '◄', ProgramState.screenWidth - Constant.TWO, Constant.TWO + i);
                    }
                    Graphics2D.DrawRightText(listElementName, ProgramState.screenWidth - Constant.FOUR, Constant.TWO + i);
                    if (GameState.targetEntity != i)
                    {
                        continue;
                    }
                    // Target arrows sit at the panel's fixed inner edges, found from listWidth,
                    // rather than hugging the text as the transmission markers do.
                    Graphics2D.DrawCharacter(4, '→', ProgramState.screenWidth - Constant.SIX - listWidth, Constant.TWO + i);
                    Graphics2D.DrawCharacter(4, '←', ProgramState.screenWidth - Constant.THREE, Constant.TWO + i);
                }

                if (GameState.targetEntity > -Constant.ONE)
                {
                    // This indexes entities directly with targetEntity, so it assumes the target
                    // index lies inside the current system's entity array.
                    var entity = inSystem.entities[GameState.targetEntity];
                    // The rating panel only appears when at least one rating is above
                    // Constant.NULL.
                    if (entity != null && (entity.ratingScience > Constant.NULL || entity.ratingTourism > Constant.NULL || entity.ratingProduction > Constant.NULL))
                    {
                        Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, Constant.NULL, Constant.TWO, 40, 10);
                        Graphics2D.DrawText(entity.name, Constant.ONE, Constant.THREE);
                        Graphics2D.DrawRightText(ProgramState.text.GetText("science"), Constant.TWELVE, Constant.FIVE);
                        Graphics2D.DrawRightText(ProgramState.text.GetText("tourism"), Constant.TWELVE, Constant.SIX);
                        Graphics2D.DrawRightText(ProgramState.text.GetText("production"), Constant.TWELVE, Constant.SEVEN);
                        Graphics2D.DrawRoundedBox(0, 13, 4, 39, 9);
                        // Each bar draws one '■' for every started step of Constant.TEN, beginning
                        // at column 13. For example, a rating of 25 runs i through 0, 10 and 20
                        // and fills columns 13, 14 and 15.
                        for (short i = Constant.NULL; i < entity.ratingScience; i += Constant.TEN)
                        {
                            Graphics2D.DrawCharacter(9, 0, '■', 13 + i / Constant.TEN, 5);
                        }
                        for (short i = Constant.NULL; i < entity.ratingTourism; i += Constant.TEN)
                        {
                            Graphics2D.DrawCharacter(13, 0, '■', 13 + i / Constant.TEN, 6);
                        }
                        for (short i = Constant.NULL; i < entity.ratingProduction; i += Constant.TEN)
                        {
                            Graphics2D.DrawCharacter(10, 0, '■', 13 + i / Constant.TEN, 7);
                        }
                    }
                }
            }

            // The key menu has a fixed row for each option. An option whose condition fails leaves
            // its row blank rather than moving the others up.
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, Constant.NULL, ProgramState.screenHeight - Constant.EIGHT, 16, ProgramState.screenHeight);
            // Wormhole travel is listed only when GameState.addons contains 2.
            if (AttributeUtil.Contains(GameState.addons, 2))
            {
                Graphics2D.DrawText(ProgramState.text.GetText("wormHoleTravel"), Constant.ONE, ProgramState.screenHeight - Constant.SEVEN, 'h');
            }
            Graphics2D.DrawText(ProgramState.text.GetText("flag"), Constant.ONE, ProgramState.screenHeight - Constant.SIX, 'f');
            if (GameState.bodyAvailable)
            {
                Graphics2D.DrawText(ProgramState.text.GetText("zoomIn"), Constant.ONE, ProgramState.screenHeight - Constant.FIVE, 'i');
            }
            // Zoom-out is listed only once at least one transmission exists.
            if (GameState.transmissions.Count > Constant.NULL)
            {
                Graphics2D.DrawText(ProgramState.text.GetText("zoomOut"), Constant.ONE, ProgramState.screenHeight - Constant.FOUR, 'o');
            }
            Graphics2D.DrawText(ProgramState.text.GetText("quit"), Constant.ONE, ProgramState.screenHeight - Constant.TWO, 'q');

            // A separate box in the action colour, placed right of the key menu, holds the select
            // hint and the go-to-entity option bound to 'g'.
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, 18, ProgramState.screenHeight - Constant.FOUR, 34, ProgramState.screenHeight);
            Graphics2D.DrawText(ProgramState.text.GetText("select"), 19, ProgramState.screenHeight - Constant.THREE);
            Graphics2D.DrawText(ProgramState.text.GetText("goToEntity"), 19, ProgramState.screenHeight - Constant.TWO, 'g');
        }
    }
}
