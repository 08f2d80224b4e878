/*
 * Draws one frame of the close-up view of the current body (entity) in the current system, plus
 * the on-screen interface panels that go with it. Draw first sets the wipe colour and stores
 * per-type sizes, cloud maps and cloud colours in fields, then moves the camera one step toward
 * the body position. It then paints in back-to-front order: background, rear clouds, body tiles,
 * particles, front clouds, flip arrows, the player marker and, when enabled, the UI. DrawBody,
 * DrawClouds and DrawFlippers read the fields that Draw's type switch fills, so they depend on
 * Draw having run first in the same frame. Lighting comes from entity.angle, which picks one of
 * four light directions and a band of lit columns that wraps around the map width.
 */
using System;

namespace Game
{
    class BodyRenderer
    {
        /// <summary>
        /// The Random created here is used only to pick the flicker colour of the energy funnel
        /// beam.
        /// </summary>
        public BodyRenderer()
        {
            random = new Random();
        }

        /// <summary>
        /// Cloud colours set per body type in Draw: lit or dim, each in a front and a rear variant.
        /// DrawClouds picks one of the four for each cloud cell.
        /// </summary>
        private short litFrontCloudColour;
        private short litRearCloudColour;
        private short dimFrontCloudColour;
        private short dimRearCloudColour;

        /// <summary>
        /// halfDepth centres the body vertically on screen. quarterWidth is only read to set
        /// cloudSphereSize for body types 2 and 3.
        /// </summary>
        private int halfDepth;
        private int quarterWidth;
        /// <summary>
        /// The half and quarter values are kept in step by hand with the full sizes, for example
        /// 320, 160 and 80 for planets. Any new body type must set all of them consistently,
        /// because DrawClouds uses them for both centring and array bounds.
        /// </summary>
        private int cloudMapWidth;
        private int cloudMapDepth;
        private int halfCloudMapWidth;
        private int halfCloudMapDepth;
        private int quarterCloudMapWidth;
        /// <summary>
        /// Added to cloudSphereSize to get the radius of the disc in which cloud cells are drawn.
        /// </summary>
        private int cloudHeight;

        /// <summary>
        /// Offsets added to the cloud drawing origin. Only gas giants use a non-zero value (64 on
        /// X), which cancels their cloudSphereSize in DrawClouds' start column.
        /// </summary>
        private int cloudTrimX;
        private int cloudTrimZ;

        private int cloudSphereSize;
        /// <summary>
        /// Points at one of the shared GameState cloud maps, indexed [column, row]. DrawBody also
        /// reads it for cloud shadows, so it must be set for types 2, 3 and 4 before those are
        /// drawn.
        /// </summary>
        private bool[,] cloudMap;

        /// <summary>
        /// Millisecond timestamp of the last gas giant rotation step. DrawBody advances the
        /// rotation only when at least 200 ms have passed since this value.
        /// </summary>
        private long lastGasGiantUpdate;

        private readonly Random random;

        /// <summary>
        /// Entry point for one frame. The order of calls below matters: rear clouds go down before
        /// the body, and front clouds after the body and particles, so each layer covers the ones
        /// before it.
        /// </summary>
        public void Draw()
        {
            System system = GameUtil.GetCurrentSystem();
            Entity entity = GameUtil.GetCurrentEntity();
            bool systemLit;

            // Wipe the screen.
            switch (system.spaceColour)
            {
                // Maps system.spaceColour 0–3 to a palette index for clearing the screen. Any
                // other value falls through default to 0.
                case 0:
                default:
                    ProgramState.wipeColour = 0;
                    break;
                case 1:
                    ProgramState.wipeColour = 1;
                    break;
                case 2:
                    ProgramState.wipeColour = 8;
                    break;
                case 3:
                    ProgramState.wipeColour = 5;
                    break;
            }

            // Fills the shared fields for the current body type. Types 2, 3 and 4 also get cloud
            // settings, while 1 and 7 set only sizes. Any other type draws the "invalid" text and
            // keeps the fields from an earlier frame. Drawing continues either way.
            switch (entity.type)
            {
                case 1:
                    halfDepth = 16;
                    quarterWidth = 16;
                    break;
                case 2:
                    halfDepth = 16;
                    quarterWidth = 32;

                    // For moons and planets the cloud disc radius equals quarterWidth, which is 32
                    // or 64.
                    cloudSphereSize = quarterWidth;
                    cloudMap = GameState.moonCloudMap;
                    cloudMapWidth = 160;
                    cloudMapDepth = 40;
                    halfCloudMapWidth = 80;
                    halfCloudMapDepth = 20;
                    quarterCloudMapWidth = 40;

                    cloudTrimX = 0;
                    cloudTrimZ = 0;
                    cloudHeight = 3;
                    litFrontCloudColour = 15;
                    litRearCloudColour = 7;
                    dimFrontCloudColour = 7;
                    dimRearCloudColour = 8;
                    break;
                case 3:
                    halfDepth = 32;
                    quarterWidth = 64;

                    cloudSphereSize = quarterWidth;
                    cloudMap = GameState.planetCloudMap;
                    cloudMapWidth = 320;
                    cloudMapDepth = 80;
                    halfCloudMapWidth = 160;
                    halfCloudMapDepth = 40;
                    quarterCloudMapWidth = 80;

                    cloudTrimX = 0;
                    cloudTrimZ = 0;
                    cloudHeight = 6;
                    litFrontCloudColour = 15;
                    litRearCloudColour = 11;
                    dimFrontCloudColour = 8;
                    dimRearCloudColour = 1;
                    break;
                case 4:
                    halfDepth = 32;
                    quarterWidth = 32;

                    cloudSphereSize = 64; // Gas giants are special case.
                    cloudMap = GameState.gasGiantCloudMap;
                    cloudMapWidth = 320;
                    cloudMapDepth = 80;
                    halfCloudMapWidth = 160;
                    halfCloudMapDepth = 40;
                    quarterCloudMapWidth = 80;

                    // With cloudTrimX equal to cloudSphereSize, the gas giant cloud start column
                    // becomes midScreenX - 80 - camPosX. A planet's is midScreenX - 80 - camPosX -
                    // 64.
                    cloudTrimX = 64;
                    cloudTrimZ = 0;
                    cloudHeight = 12;
                    litFrontCloudColour = 10;
                    litRearCloudColour = 14;
                    dimFrontCloudColour = 2;
                    dimRearCloudColour = 6;
                    break;
                case 7:
                    halfDepth = 8;
                    quarterWidth = 8;
                    break;
                default: // Invalid.
                    Graphics2D.DrawText(ProgramState.text.GetText("invalid"), ProgramState.midScreenX, ProgramState.midScreenY);
                    break;
            }

            // The camera moves by at most one cell per axis per frame, and only when the body is
            // more than 20 columns or 10 rows from it. Example: bodyPosX 30 with camPosX 5 gives
            // 30 > 25, so camPosX becomes 6 and keeps moving on later frames until the gap is 20
            // or less.
            if (GameState.bodyPosX < GameState.camPosX - 20)
            {
                GameState.camPosX--;
            }
            if (GameState.bodyPosX > GameState.camPosX + 20)
            {
                GameState.camPosX++;
            }
            if (GameState.bodyPosZ < GameState.camPosZ - 10)
            {
                GameState.camPosZ--;
            }
            if (GameState.bodyPosZ > GameState.camPosZ + 10)
            {
                GameState.camPosZ++;
            }

            // System types 1, 3 and 7 count as unlit. In an unlit system every tile and cloud uses
            // its unlit or dim form.
            systemLit = (system.type != 1)
                && (system.type != 7)
                && (system.type != 3);

            SpaceDrawUtil.DrawBackground(system, entity);
            DrawClouds(entity, systemLit, false);
            DrawBody(entity, systemLit);
            DrawParticles();
            DrawClouds(entity, systemLit, true);
            DrawFlippers(entity);
            // Converts the body-space position to screen cells the same way particles do: position
            // minus camera, plus the screen midpoint.
            DrawEntities(GameState.bodyPosX - GameState.camPosX + ProgramState.midScreenX, GameState.bodyPosZ - GameState.camPosZ + ProgramState.midScreenY);

            if (ProgramState.showUi)
            {
                DrawUi(system, entity);
            }
        }

        /// <summary>
        /// Draws the body's tile grid for the current entity type. Each tile is lit or dark
        /// depending on the light direction, its neighbours and, on spheres, the lit column band
        /// and cloud shadow.
        /// </summary>
        private void DrawBody(Entity entity, bool systemLit)
        {
            int drawStartX, drawStartY;
            int editableWidth, editableDepth, halfEditableWidth, fullWidth;

            byte lightFrom;

            editableWidth = entity.GetEditableWidth();
            editableDepth = entity.GetEditableDepth();
            halfEditableWidth = editableWidth / 2;
            fullWidth = entity.GetWidth();

            // The light direction comes from 360 - angle, split into 90-degree quarters. Examples:
            // angle 300 gives 60, so lightFrom 2. Angle 200 gives 160, so 1. Angle 100 gives 260,
            // so 0. Angle 30 or 0 gives 330 or 360, so 3.
            if (360 - entity.angle < 90)
            {
                lightFrom = 2;
            }
            else if ((360 - entity.angle >= 90) && (360 - entity.angle < 180))
            {
                lightFrom = 1;
            }
            else if ((360 - entity.angle >= 180) && (360 - entity.angle < 270))
            {
                lightFrom = 0;
            }
            else
            {
                lightFrom = 3;
            }

            // Flat bodies (1, 4) and ship interiors (7) are centred on half their editable width.
            // Spheres (2, 3) start a full editableWidth left of the midpoint.
            switch (entity.type)
            {
                case 1:
                case 4:
                    drawStartX = ProgramState.midScreenX - halfEditableWidth - GameState.camPosX;
                    drawStartY = ProgramState.midScreenY - halfDepth - GameState.camPosZ;

                    if (entity.type == 4)
                    {
                        // The gas giant backdrop is drawn under the tile grid. Its fifth argument
                        // is derived from the system index: 0.1 × (inSystem % 10), giving 0.0 to
                        // 0.9. gasGiantAngle advances through ProgramUtil.WrapValue one step per
                        // 200 ms. Because this happens inside drawing, the spin only advances
                        // while this view is being drawn.
                        SpaceDrawUtil.DrawGasGiant(2, 6, drawStartX + halfEditableWidth, drawStartY + halfDepth, 128, 0.1f * (GameState.inSystem % 10), GameState.gasGiantAngle);
                        long millis = ProgramUtil.GetMillis();
                        if (millis >= lastGasGiantUpdate + 200)
                        {
                            GameState.gasGiantAngle = ProgramUtil.WrapValue(GameState.gasGiantAngle + 1);
                            lastGasGiantUpdate = millis;
                        }
                    }

                    for (int x = 0; x < editableWidth; x++)
                    {
                        for (int z = 0; z < editableDepth; z++)
                        {
                            bool neighbourLit;

                            // A tile is lit by whether its neighbour on the light side has ground.
                            // Cases 1 and 2 need a non-zero left or right neighbour, so edge
                            // columns stay dark. Cases 3 and default need an empty neighbour, so
                            // edge columns are always lit.
                            switch (lightFrom)
                            {
                                case 1:
                                    neighbourLit = ((x != 0) && (entity.GetGroundRaw(x - 1, z) != 0));
                                    break;
                                case 2:
                                    neighbourLit = ((x != editableWidth - 1) && (entity.GetGroundRaw(x + 1, z) != 0));
                                    break;
                                case 3:
                                    neighbourLit = ((x == 0) || (entity.GetGroundRaw(x - 1, z) == 0));
                                    break;
                                default:
                                    neighbourLit = ((x == editableWidth - 1) || (entity.GetGroundRaw(x + 1, z) == 0));
                                    break;
                            }

                            // On flat bodies the screen column and the map column are the same x,
                            // so it is passed twice.
                            TileDrawUtil.DrawAirOnGround(entity, entity.GetAirRaw(x, z), entity.GetGroundRaw(x, z), drawStartX, drawStartY, x, z, x, systemLit && neighbourLit, 8);
                        }
                    }

                    // Second pass over the same area that adds the special air tiles and the
                    // funnel beam on top of the normal tiles.
                    DrawExtraFlatLayer(entity, editableWidth, editableDepth, drawStartX, drawStartY, 8);
                    break;
                case 2:
                case 3:
                    drawStartX = ProgramState.midScreenX - editableWidth - GameState.camPosX;
                    drawStartY = ProgramState.midScreenY - halfDepth - GameState.camPosZ;

                    // The lit band spans columns from (360 - angle - 90)/360 to (360 - angle +
                    // 90)/360 of fullWidth. Example with fullWidth 320: angle 90 gives 160 and
                    // 320. Angle 0 gives 240 and 400, and the wrap test below then also lights
                    // columns below 400 - 320 = 80.
                    int cloudLineTop = (int)(((360 - entity.angle - 90) / 360f) * fullWidth);
                    int cloudLineBottom = (int)(((360 - entity.angle + 90) / 360f) * fullWidth);
                    // Moons keep ground colour 8. Planets take the soil colour from their subType.
                    short groundColour = 8;

                    float translationHorizontal;
                    float translationVertical;

                    if (entity.type == 3)
                    {
                        groundColour = GameUtil.GetSoilColour(entity.subType);

                        // The atmosphere is drawn before the tiles. Its offsets of 64 and 32 match
                        // the planet quarterWidth and halfDepth set in Draw.
                        SpaceDrawUtil.DrawAtmosphere(9, drawStartX + 64, drawStartY + 32, 62, 68);
                        // Both scale factors are 1 in either branch, so the cloud map is read at
                        // exactly (cloudMapRowIndex, z).
                        translationHorizontal = 1f;
                        translationVertical = 1f;
                    }
                    else
                    {
                        translationHorizontal = 1f;
                        translationVertical = 1f;
                    }

                    for (int x = 0; x < editableWidth; x++)
                    {
                        // Only half of a sphere's map is visible at a time. flipSide shifts the
                        // map column by editableWidth, while the cloud column uses the opposite
                        // half of the cloud map. Example for a planet: x 0 unflipped gives mapX 0
                        // and cloud column 160. For the index to stay in range, editableWidth must
                        // not exceed halfCloudMapWidth.
                        int mapX = x + (GameState.flipSide ? editableWidth : 0);
                        int cloudMapRowIndex = x + (GameState.flipSide ? 0 : halfCloudMapWidth);
                        for (int z = 0; z < editableDepth; z++)
                        {
                            // The first clause covers a band inside the map. The other two catch
                            // the parts that wrap past the right edge (top + fullWidth) or start
                            // before the left edge (bottom - fullWidth).
                            bool inLitBand = (((mapX > cloudLineTop) && (mapX < cloudLineBottom))
                                    || (mapX > fullWidth + cloudLineTop)
                                    || (mapX < cloudLineBottom - fullWidth));

                            // A cloud cell over a tile shades it, so a tile is lit only if the
                            // system is lit, the tile is in the band and it has no cloud above it.
                            bool clouded = cloudMap[(int)(cloudMapRowIndex * translationHorizontal), (int)(z * translationVertical)];

                            byte airRaw = entity.GetAirRaw(mapX, z);

                            TileDrawUtil.DrawAirOnGround(entity, airRaw, entity.GetGroundRaw(mapX, z), drawStartX, drawStartY, x, z, mapX, systemLit && inLitBand && !clouded, groundColour);
                        }
                    }

                    // Overlay pass for walls and special tiles. It gets the same band limits so
                    // walls follow the same day side.
                    DrawExtraSphereLayer(entity, editableWidth, editableDepth, lightFrom, drawStartX, drawStartY, cloudLineTop, cloudLineBottom, fullWidth, groundColour);
                    break;
                // Ship interiors use the same four light rules as flat bodies, but the right-edge
                // column is the constant 31.
                case 7:
                    drawStartX = ProgramState.midScreenX - halfEditableWidth - GameState.camPosX;
                    drawStartY = ProgramState.midScreenY - halfDepth - GameState.camPosZ;

                    for (int x = 0; x < editableWidth; x++)
                    {
                        for (int z = 0; z < editableDepth; z++)
                        {
                            bool neighbourLit;

                            switch (lightFrom)
                            {
                                case 1:
                                    neighbourLit = ((x != 0) && (entity.GetGroundRaw(x - 1, z) != 0));
                                    break;
                                case 2:
                                    neighbourLit = ((x != 31) && (entity.GetGroundRaw(x + 1, z) != 0));
                                    break;
                                case 3:
                                    neighbourLit = ((x == 0) || (entity.GetGroundRaw(x - 1, z) == 0));
                                    break;
                                default:
                                    neighbourLit = ((x == 31) || (entity.GetGroundRaw(x + 1, z) == 0));
                                    break;
                            }

                            byte groundRaw = entity.GetGroundRaw(x, z);
                            if (groundRaw != 0)
                            {
                                // Ship tiles (type 7) are drawn only where the ground is non-zero.
                                // The raw ground byte is passed in the air slot, over a fixed
                                // plating ground tile, as on the bridge viewscreen.
                                TileDrawUtil.DrawAirOnGround(entity, groundRaw, Constant.ITEM_PLATING, drawStartX, drawStartY, x, z, x, systemLit && neighbourLit, 8);
                            }
                        }
                    }

                    break;
                default: // Invalid.
                    Graphics2D.DrawText(ProgramState.text.GetText("invalid"), ProgramState.midScreenX, ProgramState.midScreenY);
                    break;
            }
        }

        // Sometimes special tiles.
        private void DrawExtraFlatLayer(Entity entity, int editableWidth, int height, int drawX, int drawY, short groundColour)
        {
            // Second pass over the flat grid. Air values 0 and 15 are skipped, and of the rest
            // only 212–217 are drawn, as special tiles. Every such tile redraws the funnel beam
            // while energyFunnelFired is above zero, so the beam appears once per special tile
            // present.
            for (int x = 0; x < editableWidth; x++)
            {
                for (int z = 0; z < height; z++)
                {
                    byte airRaw = entity.GetAirRaw(x, z);

                    if ((airRaw != 15) && (airRaw != 0))
                    {
                        switch (airRaw)
                        {
                            case 212:
                            case 213:
                            case 214:
                            case 215:
                            case 216:
                            case 217:
                                TileDrawUtil.DrawSpecialAirTile(airRaw, drawX + x, drawY + z, groundColour, false);
                                if (GameState.energyFunnelFired > 0)
                                {
                                    // The beam starts at the funnel fire position, converted from
                                    // body space to screen cells with the camera offset. It runs
                                    // left by energyFunnelDrawToX columns on the same row.
                                    int funnelStartX = GameState.energyFunnelFiredPosX - GameState.camPosX + ProgramState.midScreenX;
                                    int funnelStartY = GameState.energyFunnelFiredPosY - GameState.camPosZ + ProgramState.midScreenY;

                                    // A coin flip picks one of two colours each call. Above 8 the
                                    // pair is 9 and 15, and at 8 or below it is 1 and 8.
                                    Graphics2D.DrawThickLine(
                                        // Flicker effect.
                                        random.Next(0, 2) == 0 ?
                                        GameState.energyFunnelFired > 8 ? (short)9 : (short)1
                                        : GameState.energyFunnelFired > 8 ? (short)15 : (short)8,
                                        funnelStartX, funnelStartY,
                                        funnelStartX - GameState.energyFunnelDrawToX, funnelStartY);
                                }
                                break;
                        }
                    }
                }
            }
        }

        // Sometimes special tiles.
        private void DrawExtraSphereLayer(Entity entity, int editableWidth, int editableDepth, int lightFrom, int drawX, int drawY, int sunMin, int sunMax, int totalWidth, short groundColour)
        {
            // Overlay for sphere maps that works in map columns (mapX), so edge tests use
            // totalWidth rather than editableWidth. Walls are drawn as ground tiles with their own
            // lighting, and tiles 212–217 as special air tiles with the funnel beam. Other air
            // values draw nothing here.
            for (int x = 0; x < editableWidth; x++)
            {
                int mapX = x + (GameState.flipSide ? editableWidth : 0);
                for (int z = 0; z < editableDepth; z++)
                {
                    // Same wrapping lit-band test as in DrawBody, using sunMin and sunMax as the
                    // band ends.
                    bool inLitBand = (((mapX > sunMin) && (mapX < sunMax))
                            || (mapX > totalWidth + sunMin)
                            || (mapX < sunMax - totalWidth));

                    byte airRaw = entity.GetAirRaw(mapX, z);

                    if ((airRaw != 15) && (airRaw != 0))
                    {
                        if (airRaw == Constant.TILE_WALL)
                        {
                            bool neighbourLit;

                            // Wall lighting compares neighbours against TILE_WALL in the air layer
                            // rather than against ground. Cases 1 and 2 light a wall that has a
                            // wall on the light side, while 3 and default light a wall whose
                            // neighbour there is not a wall.
                            switch (lightFrom)
                            {
                                case 1:
                                    neighbourLit = ((mapX != 0) && (entity.GetAirRaw(mapX - 1, z) == Constant.TILE_WALL));
                                    break;
                                case 2:
                                    neighbourLit = ((mapX != totalWidth - 1) && (entity.GetAirRaw(mapX + 1, z) == Constant.TILE_WALL));
                                    break;
                                case 3:
                                    neighbourLit = ((mapX == 0) || (entity.GetAirRaw(mapX - 1, z) != Constant.TILE_WALL));
                                    break;
                                default:
                                    neighbourLit = ((mapX == totalWidth - 1) || (entity.GetAirRaw(mapX + 1, z) != Constant.TILE_WALL));
                                    break;
                            }

                            // On the flipped side the neighbour result is inverted before use.
                            if (GameState.flipSide)
                            {
                                neighbourLit = !neighbourLit;
                            }

                            // A wall's light depends only on the band and its neighbours.
                            // systemLit and cloud cover are not used in this call.
                            TileDrawUtil.DrawNormalGroundTile(airRaw, drawX + x, drawY + z, x, z, groundColour, inLitBand && neighbourLit);
                        }
                        else
                        {
                            switch (airRaw)
                            {
                                case 212:
                                case 213:
                                case 214:
                                case 215:
                                case 216:
                                case 217:
                                    TileDrawUtil.DrawSpecialAirTile(airRaw, drawX + x, drawY + z, groundColour, false);
                                    if (GameState.energyFunnelFired > 0)
                                    {
                                        int funnelStartX = GameState.energyFunnelFiredPosX - GameState.camPosX + ProgramState.midScreenX;
                                        int funnelStartY = GameState.energyFunnelFiredPosY - GameState.camPosZ + ProgramState.midScreenY;

                                        Graphics2D.DrawThickLine(
                                            // Flicker effect.
                                            random.Next(0, 2) == 0 ?
                                            GameState.energyFunnelFired > 8 ? (short)9 : (short)1
                                            : GameState.energyFunnelFired > 8 ? (short)15 : (short)8,
                                            funnelStartX, funnelStartY,
                                            funnelStartX - GameState.energyFunnelDrawToX, funnelStartY);
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Particles with ticks of 0 or less, and null slots, are skipped. Positions are in body
        /// space and converted to screen cells with the camera offset.
        /// </summary>
        private void DrawParticles()
        {
            foreach (Particle particle in GameState.particles)
            {
                if (particle != null && particle.ticks > 0)
                {
                    // Direction-8 particles draw a block and switch to lowColour for their last
                    // three ticks (1 to 3). All others draw a star in their normal colour.
                    if (particle.dir == 8)
                    {
                        Graphics2D.DrawCharacter(particle.ticks < 4 ? particle.lowColour : particle.colour, '■', ProgramState.midScreenX + particle.x - GameState.camPosX, ProgramState.midScreenY + particle.y - GameState.camPosZ);
                    }
                    else
                    {
                        Graphics2D.DrawCharacter(particle.colour, '*', ProgramState.midScreenX + particle.x - GameState.camPosX, ProgramState.midScreenY + particle.y - GameState.camPosZ);
                    }
                }
            }
        }

        /// <summary>
        /// Drawn twice per frame. The rear pass (front false) comes before the body and the front
        /// pass after it. The rear pass reads the other half of the cloud map (flipSide != front)
        /// and is mirrored horizontally around the disc. It also uses lighter shading characters,
        /// so the far side looks thinner.
        /// </summary>
        private void DrawClouds(Entity entity, bool systemLit, bool front)
        {
            if (entity.type == 2 || entity.type == 3 || entity.type == 4)
            {
                int entityWidth = entity.GetWidth();
                // The start column puts the centre cloud column (quarterCloudMapWidth) at the body
                // centre, moved left by the sphere size and right by cloudTrimX.
                int drawStartX = ProgramState.midScreenX - quarterCloudMapWidth - GameState.camPosX - cloudSphereSize + cloudTrimX;
                int drawStartY = ProgramState.midScreenY - halfCloudMapDepth - GameState.camPosZ + cloudTrimZ;

                int cloudLineTop;

                cloudLineTop = (int)(((360 - entity.angle - 90) / 360f) * entityWidth);
                int cloudLineBottom = (int)(((360 - entity.angle + 90) / 360f) * entityWidth);

                // The band edges are moved by 20 and 40 columns before the lit test below.
                cloudLineTop += 20;
                cloudLineBottom += 40;

                // Cells are drawn only inside an ellipse of radius cloudSphereSize + cloudHeight.
                // Row distance is doubled before squaring, so the shape is half as tall in rows as
                // it is wide in columns. Example for a planet: radius 70, limit 4900. Centre
                // column 80 at row 5 gives (35×2)² = 4900, which is not below the limit, so the
                // cell is skipped.
                int cloudHeightSizeSquared = (cloudSphereSize + cloudHeight) * (cloudSphereSize + cloudHeight);
                for (int column = 0; column < halfCloudMapWidth; column++)
                {
                    int offsetCloudMapRowIndex = column + (GameState.flipSide != front ? halfCloudMapWidth : 0);
                    int xSquaredCentreDistance = (quarterCloudMapWidth - column) * (quarterCloudMapWidth - column);

                    for (int z = 0; z < cloudMapDepth; z++)
                    {
                        bool interior = false;

                        int zSquaredCentreDistance = (halfCloudMapDepth - z) * 2 * (halfCloudMapDepth - z) * 2;

                        if (xSquaredCentreDistance + zSquaredCentreDistance < cloudHeightSizeSquared && cloudMap[offsetCloudMapRowIndex, z])
                        {
                            // A cloud cell counts as interior only when it is not on the map
                            // border and all four direct neighbours are also clouded. Interior
                            // cells get the denser character.
                            if (offsetCloudMapRowIndex > 0 && offsetCloudMapRowIndex < cloudMapWidth - 1 && z > 0 && z < cloudMapDepth - 1
                                    && cloudMap[offsetCloudMapRowIndex - 1, z]
                                    && cloudMap[offsetCloudMapRowIndex + 1, z]
                                    && cloudMap[offsetCloudMapRowIndex, z - 1]
                                    && cloudMap[offsetCloudMapRowIndex, z + 1])
                            {
                                interior = true;
                            }

                            // Cloud cells are lit outside the moved band but inside its wrap
                            // limits. Example with entityWidth 320 and angle 90: top becomes 180
                            // and bottom 360, so lit cells are those from column 40 to column 180.
                            Graphics2D.DrawCharacter(systemLit && ((offsetCloudMapRowIndex <= cloudLineTop) || (offsetCloudMapRowIndex >= cloudLineBottom))
                                                            && ((offsetCloudMapRowIndex <= entityWidth + cloudLineTop) && (offsetCloudMapRowIndex >= cloudLineBottom - entityWidth)) ?
                                                    (front ? litFrontCloudColour : litRearCloudColour) : (front ? dimFrontCloudColour : dimRearCloudColour),
                                                    front ? (interior ? '█' : '▓') : (interior ? '▓' : '▒'),
                                                    front ? (drawStartX + column) : (drawStartX + halfCloudMapWidth - column),
                                                    drawStartY + z);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws arrows two columns outside each side of the visible half on the body's middle row,
        /// only for moons and planets, which can be flipped. Foreground and background colours swap
        /// on each flash.
        /// </summary>
        private void DrawFlippers(Entity entity)
        {
            if (entity.type == 3 || entity.type == 2)
            {
                int drawStartX = ProgramState.midScreenX - entity.GetEditableWidth() - GameState.camPosX;
                int drawStartY = ProgramState.midScreenY - halfDepth - GameState.camPosZ;

                Graphics2D.DrawCharacter(ProgramState.flash ? (short)4 : (short)1, ProgramState.flash ? (short)1 : (short)4, '◄', drawStartX - 2, drawStartY + halfDepth);
                Graphics2D.DrawCharacter(ProgramState.flash ? (short)4 : (short)1, ProgramState.flash ? (short)1 : (short)4, '►', drawStartX + entity.GetEditableWidth() + 2, drawStartY + halfDepth);
            }
        }

        /// <summary>
        /// Draws the player marker at the given screen cell. With the build menu open it
        /// alternates, on flash, between the direction arrow and the selected build tile. With the
        /// UI on, edge ticks mark the marker's row and column on the screen border, swapping
        /// between plain and inverted colours on flash. The catchment highlight is drawn last.
        /// </summary>
        private void DrawEntities(int drawX, int drawY)
        {
            if (GameState.buildMenuOpen)
            {
                if (ProgramState.flash)
                {
                    Graphics2D.DrawCharacter(15, Graphics2D.GetArrow4(GameState.shipDirection), drawX, drawY);
                }
                else
                {
                    TileDrawUtil.DrawNormalAirTile(Constant.BUILD_MENU[GameState.buildChoice].tile, drawX, drawY, 0, 0, true);
                }
            }
            else
            {
                Graphics2D.DrawCharacter(15, Graphics2D.GetArrow4(GameState.shipDirection), drawX, drawY);
            }

            if (ProgramState.showUi)
            {
                if (ProgramState.flash)
                {
                    Graphics2D.DrawCharacter(15, '├', 0, drawY);
                    Graphics2D.DrawCharacter(15, '┤', ProgramState.screenWidth - 1, drawY);

                    Graphics2D.DrawCharacter(15, '┬', drawX, 0);
                    Graphics2D.DrawCharacter(15, '┴', drawX, ProgramState.screenHeight - 1);
                }
                else
                {
                    Graphics2D.DrawCharacter(0, 15, '├', 0, drawY);
                    Graphics2D.DrawCharacter(0, 15, '┤', ProgramState.screenWidth - 1, drawY);

                    Graphics2D.DrawCharacter(0, 15, '┬', drawX, 0);
                    Graphics2D.DrawCharacter(0, 15, '┴', drawX, ProgramState.screenHeight - 1);
                }
            }

            DrawCatchmentArea(GameState.transientAirTile, drawX, drawY);
        }

        /// <summary>
        /// Tints backgrounds around the marker by tile type. TILE_EXPLOSION_CHAMBER tints the four
        /// orthogonal neighbours. Extractor, refinery, factory and picker tint a 5×5 square
        /// including the centre, and incinerator and lab a 3×3 square. Park, sunlight absorber and
        /// any unlisted tile draw nothing. The colour alternates between 5 and 1 on flash.
        /// </summary>
        private void DrawCatchmentArea(byte tile, int drawX, int drawY)
        {
            short colour = ProgramState.flash ? (short)5 : (short)1;

            switch (tile)
            {
                case Constant.TILE_EXPLOSION_CHAMBER:
                    Graphics2D.SetBackgroundRaw(colour, drawX + 1, drawY);
                    Graphics2D.SetBackgroundRaw(colour, drawX - 1, drawY);
                    Graphics2D.SetBackgroundRaw(colour, drawX, drawY + 1);
                    Graphics2D.SetBackgroundRaw(colour, drawX, drawY - 1);
                    break;
                case Constant.TILE_EXTRACTOR:
                case Constant.TILE_REFINERY:
                case Constant.TILE_FACTORY:
                case Constant.TILE_PICKER:
                    for (int x = drawX - 2; x <= drawX + 2; x++)
                    {
                        for (int z = drawY - 2; z <= drawY + 2; z++)
                        {
                            Graphics2D.SetBackgroundRaw(colour, x, z);
                        }
                    }
                    break;
                case Constant.TILE_INCINERATOR:
                case Constant.TILE_LAB:
                    for (int x = drawX - 1; x <= drawX + 1; x++)
                    {
                        for (int z = drawY - 1; z <= drawY + 1; z++)
                        {
                            Graphics2D.SetBackgroundRaw(colour, x, z);
                        }
                    }
                    break;
                case Constant.TILE_PARK:
                case Constant.TILE_SUNLIGHT_ABSORBER:
                    break;
            }
        }

        /// <summary>
        /// The panel is chosen by GameState.userInterface, and any unknown value shows the general
        /// panel. halfMidScreenY is used as both the panel's left and top offset and its right
        /// margin.
        /// </summary>
        private void DrawUi(System system, Entity entity)
        {
            Graphics2D.DrawText(entity.name, 0, 0);

            switch (GameState.userInterface)
            {
                case 0:
                default:
                    DrawGeneralInterface(entity);
                    break;
                case 1:
                    DrawTerraformerInterface(entity, ProgramState.halfMidScreenY, ProgramState.halfMidScreenY, ProgramState.screenWidth - ProgramState.halfMidScreenY);
                    break;
                case 2:
                    DrawEnergyFunnelInterface(system, entity, ProgramState.halfMidScreenY, ProgramState.halfMidScreenY, ProgramState.screenWidth - ProgramState.halfMidScreenY);
                    break;
            }
        }

        /// <summary>
        /// Draws the bottom-left command list, the build menu or its prompt, and the air and ground
        /// previews for the tile under the marker.
        /// </summary>
        private void DrawGeneralInterface(Entity entity)
        {
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, 0, ProgramState.screenHeight - 13, 16, ProgramState.screenHeight);

            // && binds tighter than ||, so build options are hidden when the type is not 1–4, or
            // when inSystem and inEntity are both 0, or when the system is one of the three named
            // systems.
            if (!(entity.type != 2 && entity.type != 3
                    && entity.type != 1 && entity.type != 4
                    || GameState.inSystem == 0 && GameState.inEntity == 0
                    || GameState.inSystem == GameState.lintorianSystem || GameState.inSystem == GameState.beeboopSystem || GameState.inSystem == GameState.grogSystem))
            {
                if (GameState.buildMenuOpen)
                {
                    DrawBuildMenu();
                    DrawBuildOverview();
                }
                else
                {
                    Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, ProgramState.screenWidth - 24, 1, ProgramState.screenWidth, 4);
                    Graphics2D.DrawText(ProgramState.text.GetText("buildMenu"), ProgramState.screenWidth - 23, 2, 'u');
                    Graphics2D.DrawText(ProgramState.text.GetText("beamUp"), 1, ProgramState.screenHeight - 8);
                }
            }

            // The interface hint appears only over air tiles 215, 216 and 217.
            if (GameState.transientAirTile == 215 || GameState.transientAirTile == 216 || GameState.transientAirTile == 217)
            {
                Graphics2D.DrawText(ProgramState.text.GetText("interface"), 1, ProgramState.screenHeight - 10, 'i');
            }

            if (entity.type == 2 || entity.type == 3)
            {
                Graphics2D.DrawText(ProgramState.text.GetText("flip"), 1, ProgramState.screenHeight - 9, 'f');
            }

            // Uses the same system exclusion as the build menu, but without the entity type check.
            // Collect and toggle share row screenHeight - 6, and mine, dock and refuel share row -
            // 5, so a later line draws over an earlier one on the same row.
            if (!(GameState.inSystem == 0 && GameState.inEntity == 0
                    || GameState.inSystem == GameState.lintorianSystem || GameState.inSystem == GameState.beeboopSystem || GameState.inSystem == GameState.grogSystem))
            {
                Graphics2D.DrawText(ProgramState.text.GetText("deconstruct"), 1, ProgramState.screenHeight - 7, 't');

                if (GameState.transientGroundTile == Constant.TILE_PARK)
                {
                    Graphics2D.DrawText(ProgramState.text.GetText("collect"), 1, ProgramState.screenHeight - 6, 'l');
                }

                if (TileUtil.TileCanBeToggled(GameState.transientAirTile))
                {
                    Graphics2D.DrawText(ProgramState.text.GetText("toggle"), 1, ProgramState.screenHeight - 6, 'g');
                }

                if (GameState.mineTick == 0)
                {
                    if (TileUtil.TileIsMinableOrExtractable(GameState.transientGroundTile))
                    {
                        Graphics2D.DrawText(ProgramState.text.GetText("mine"), 1, ProgramState.screenHeight - 5, 'n');
                    }
                }
                else
                {
                    // The dot count is 3 - mineTick % 4, since the first iteration adds nothing.
                    // mineTick % 4 values 0, 1, 2, 3 give 3, 2, 1, 0 dots, which makes the pulse.
                    string pulse = "";
                    for (int i = 0; i < 4 - GameState.mineTick % 4; i++)
                    {
                        if (i > 0)
                        {
                            pulse += ".";
                        }
                    }
                    Graphics2D.DrawText(ProgramState.text.GetText("mining") + pulse, 1, ProgramState.screenHeight - 5);
                }
            }

            if (GameState.transientGroundTile == 104)
            {
                Graphics2D.DrawText(ProgramState.text.GetText("dock"), 1, ProgramState.screenHeight - 5, 'k');
            }
            if (GameState.transientGroundTile == Constant.TILE_CRYSTAL || GameState.transientAirTile == Constant.TILE_CRYSTAL)
            {
                Graphics2D.DrawText(ProgramState.text.GetText("refuel"), 1, ProgramState.screenHeight - 5);
            }

            // The zoom-out option is hidden while mining is under way.
            if (GameState.mineTick == 0)
            {
                Graphics2D.DrawText(ProgramState.text.GetText("zoomOut"), 1, ProgramState.screenHeight - 4, 'o');
            }

            Graphics2D.DrawText(ProgramState.text.GetText("quit"), 1, ProgramState.screenHeight - 2, 'q');

            DrawAirPreview(18, ProgramState.screenHeight - 6);

            // Planets show the ground preview in their soil colour, and every other body in colour
            // 8, matching DrawBody.
            if (entity.type == 3)
            {
                DrawGroundPreview(18, ProgramState.screenHeight - 3, GameUtil.GetSoilColour(entity.subType));
            }
            else
            {
                DrawGroundPreview(18, ProgramState.screenHeight - 3, 8);
            }
        }

        /// <summary>
        /// The text is padded with two spaces, and the tile icon's column is worked out from the
        /// text length. This keeps the icon just past the text for any tile name or status length.
        /// </summary>
        private void DrawAirPreview(int x, int y)
        {
            string text = ProgramState.text.GetText("aboveGround") + ProgramState.text.GetTileName(GameState.transientAirTile) + " " + ProgramState.text.GetTileStatusName(GameState.transientAirStatus);
            Graphics2D.DrawButton(text + "  ", ProgramState.actionInterfaceColour, x, y);
            TileDrawUtil.DrawNormalAirTile(GameState.transientAirTile, x + text.Length + 2, y + 1, 0, 0, false);
        }

        private void DrawGroundPreview(int x, int y, short groundColour)
        {
            string text = ProgramState.text.GetText("onGround") + ProgramState.text.GetTileName(GameState.transientGroundTile);
            Graphics2D.DrawButton(text + "  ", ProgramState.actionInterfaceColour, x, y);
            TileDrawUtil.DrawNormalGroundTile(GameState.transientGroundTile, x + text.Length + 2, y + 1, 0, 0, groundColour, false);
        }

        /// <summary>
        /// Four soil swatches sit two columns apart. The marker arrow goes at 4 + subType × 2, so
        /// subType 0 to 3 points at colours 4, 6, 5 and 8. Example: subType 2 gives offset 8, under
        /// the third swatch.
        /// </summary>
        private void DrawTerraformerInterface(Entity entity, int boxStartX, int boxStartY, int boxEndX)
        {
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, boxStartX, boxStartY, boxEndX, boxStartY + 20);

            Graphics2D.DrawText(ProgramState.text.GetText("terraformer"), boxStartX + 2, boxStartY + 1);
            Graphics2D.DrawText(ProgramState.text.GetText("soilColour"), boxStartX + 3, boxStartY + 3);

            // Soil
            if (entity.type == 3)
            {
                Graphics2D.DrawCharacter(4, '█', boxStartX + 4, boxStartY + 4);
                Graphics2D.DrawCharacter(6, '█', boxStartX + 6, boxStartY + 4);
                Graphics2D.DrawCharacter(5, '█', boxStartX + 8, boxStartY + 4);
                Graphics2D.DrawCharacter(8, '█', boxStartX + 10, boxStartY + 4);
                Graphics2D.DrawCharacter(4, '↑', boxStartX + 4 + (entity.subType * 2), boxStartY + 5);
            }
            else
            {
                Graphics2D.DrawText(ProgramState.text.GetText("noSoil"), boxStartX + 4, boxStartY + 4);
            }

            Graphics2D.DrawText(ProgramState.text.GetText("generateTree"), boxStartX + 3, boxStartY + 6, 't');
            Graphics2D.DrawText(ProgramState.text.GetText("generateGrass"), boxStartX + 3, boxStartY + 8, 'g');

            Graphics2D.DrawRightText(ProgramState.text.GetText("leave"), boxEndX - 3, boxStartY + 18, 'l');
        }

        /// <summary>
        /// Air tile 216 shows the online or offline status, depending on whether the system has a
        /// sun. Tile 217 shows the aim view. Other tiles show neither.
        /// </summary>
        private void DrawEnergyFunnelInterface(System system, Entity entity, int boxStartX, int boxStartY, int boxEndX)
        {
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, boxStartX, boxStartY, boxEndX, boxStartY + 20);

            Graphics2D.DrawText(ProgramState.text.GetText("energyFunnel"), boxStartX + 2, boxStartY + 1);

            // The display centre is boxEndX - 16, the middle of the inner box from boxEndX - 30 to
            // boxEndX - 2. The Y expression reduces to boxStartY + 7.
            int clockBoxCentreX = boxEndX - 16;
            int clockBoxCentreY = (boxStartY + 7 + boxStartY + 7) / 2;

            Graphics2D.DrawRoundedBox(0, boxEndX - 30, boxStartY + 1, boxEndX - 2, boxStartY + 14);
            if (GameState.transientAirTile == 216)
            {
                if (GameUtil.SystemHasSun(system))
                {
                    Graphics2D.DrawText(ProgramState.text.GetText("energyFunnelOnline"), boxStartX + 3, boxStartY + 3);
                    Graphics2D.DrawText(ProgramState.text.GetText("energyFunnelFunnel1"), boxStartX + 3, boxStartY + 5, 'f');
                    Graphics2D.DrawText(ProgramState.text.GetText("energyFunnelFunnel2"), boxStartX + 3, boxStartY + 6, 'f');
                    Graphics2D.DrawText(ProgramState.text.GetText("energyFunnelNotCharged"), boxStartX + 3, boxStartY + 7);
                }
                else
                {
                    Graphics2D.DrawText(ProgramState.text.GetText("energyFunnelOffline"), boxStartX + 3, boxStartY + 3);
                }
            }
            if (GameState.transientAirTile == 217)
            {
                System aimedSystem = GameState.systems[GameState.energyFunnelAimSystem];
                // aimedEntity is null when the aimed system has no entities. Otherwise it is
                // whatever the array holds at energyFunnelAimEntity, which may itself be null.
                Entity aimedEntity = aimedSystem.entities.Length == 0 ? null : aimedSystem.entities[GameState.energyFunnelAimEntity];

                Graphics2D.DrawText(ProgramState.text.GetText("energyFunnelCharged"), boxStartX + 3, boxStartY + 5);
                Graphics2D.DrawText(ProgramState.text.GetText("energyFunnelAimedAt"), boxStartX + 3, boxStartY + 7);
                Graphics2D.DrawText(aimedSystem.name, boxStartX + 4, boxStartY + 8);

                if (GameState.energyFunnelZoomedIn)
                {
                    DrawEnergyFunnelZoomedInInterface(aimedSystem, aimedEntity, boxStartX, boxStartY, clockBoxCentreX, clockBoxCentreY, boxEndX);
                }
                else
                {
                    DrawEnergyFunnelZoomedOutInterface(aimedSystem, boxStartY, clockBoxCentreX, clockBoxCentreY, boxEndX);
                }
            }
            // A flashing warning is shown when the current body's science rating is below 100.
            if (entity.ratingScience < 100)
            {
                string message = ProgramState.text.GetText("energyFunnelLowScience");
                Graphics2D.DrawColouredText(message, ProgramState.flash ? (short)4 : (short)15, (boxStartX + boxEndX) / 2 - message.Length / 2, boxStartY + 16);
            }

            Graphics2D.DrawRightText(ProgramState.text.GetText("leave"), boxEndX - 3, boxStartY + 18, 'l');
        }

        /// <summary>
        /// Only called while zoomed in, so the key letter shown is always 'o'.
        /// </summary>
        private void DrawEnergyFunnelZoomedInInterface(System aimedSystem, Entity aimedEntity, int boxStartX, int boxStartY, int boxDisplayCentreX, int boxDisplayCentreY, int boxEndX)
        {
            Graphics2D.DrawRightText(ProgramState.text.GetText("energyFunnelAimSystem"), boxEndX - 3, boxStartY + 15);
            Graphics2D.DrawRightText(ProgramState.text.GetText("energyFunnelZoomOut"), boxEndX - 3, boxStartY + 16, GameState.energyFunnelZoomedIn ? 'o' : 'i');

            // A null entity in a system that still has entities is shown as destroyed. An empty
            // system shows the no-entity text.
            if (aimedEntity == null)
            {
                if (aimedSystem.entities.Length != 0)
                {
                    Graphics2D.DrawCentreText(ProgramState.text.GetText("energyFunnelEntityDestroyed"), boxDisplayCentreX, boxDisplayCentreY);
                }
                else
                {
                    Graphics2D.DrawCentreText(ProgramState.text.GetText("energyFunnelNoEntity"), boxDisplayCentreX, boxDisplayCentreY);
                }
            }
            else
            {
                DrawAimedEnergyFunnelInterface(aimedSystem, aimedEntity, boxStartX, boxStartY, boxDisplayCentreX, boxDisplayCentreY);
            }
        }

        /// <summary>
        /// Draws a small picture of the aimed body at the display centre, with the same lit or
        /// unlit system rule as Draw. Unlit moons, planets and gas giants become flat circles.
        /// distance / 10 is integer division, so distances 0–9 all pass 0.
        /// </summary>
        private void DrawAimedEnergyFunnelInterface(System aimedSystem, Entity aimedEntity, int boxStartX, int boxStartY, int boxDisplayCentreX, int boxDisplayCentreY)
        {
            bool systemLit = (aimedSystem.type != 1)
                && (aimedSystem.type != 7)
                && (aimedSystem.type != 3);

            Graphics2D.DrawText(aimedEntity.name, boxStartX + 4, boxStartY + 9);
            Graphics2D.DrawText(ProgramState.text.GetText("energyFunnelFire"), boxStartX + 3, boxStartY + 11, 'p');
            Graphics2D.DrawText(ProgramState.text.GetText("energyFunnelDisclaimer"), boxStartX + 3, boxStartY + 18);

            switch (aimedEntity.type)
            {
                case 2:
                    if (systemLit)
                    {
                        SpaceDrawUtil.DrawSphere(7, 8, boxDisplayCentreX, boxDisplayCentreY, 3, aimedEntity.angle, aimedEntity.distance / 10);
                    }
                    else
                    {
                        SpaceDrawUtil.DrawFilledCircle(8, boxDisplayCentreX, boxDisplayCentreY, 3);
                    }
                    break;
                case 3:
                    if (systemLit)
                    {
                        SpaceDrawUtil.DrawSphere(9, 1, boxDisplayCentreX, boxDisplayCentreY, 5, aimedEntity.angle, aimedEntity.distance / 10);
                        // Planet subTypes choose the colour of the inner sphere, and subType 4
                        // uses DrawEgg instead. SubTypes 5–8 repeat the outer colours, and any
                        // other value uses colours 12 and 4.
                        switch (aimedEntity.subType)
                        {
                            case 1:
                                SpaceDrawUtil.DrawSphere(14, 6, boxDisplayCentreX, boxDisplayCentreY, 4, aimedEntity.angle, aimedEntity.distance / 10);
                                break;
                            case 2:
                                SpaceDrawUtil.DrawSphere(13, 5, boxDisplayCentreX, boxDisplayCentreY, 4, aimedEntity.angle, aimedEntity.distance / 10);
                                break;
                            case 3:
                                SpaceDrawUtil.DrawSphere(7, 8, boxDisplayCentreX, boxDisplayCentreY, 4, aimedEntity.angle, aimedEntity.distance / 10);
                                break;
                            case 4:
                                SpaceDrawUtil.DrawEgg(7, 14, boxDisplayCentreX, boxDisplayCentreY, 4, aimedEntity.angle);
                                break;
                            case 5:
                            case 6:
                            case 7:
                            case 8:
                                SpaceDrawUtil.DrawSphere(9, 1, boxDisplayCentreX, boxDisplayCentreY, 4, aimedEntity.angle, aimedEntity.distance / 10);
                                break;
                            default:
                                SpaceDrawUtil.DrawSphere(12, 4, boxDisplayCentreX, boxDisplayCentreY, 4, aimedEntity.angle, aimedEntity.distance / 10);
                                break;
                        }
                    }
                    else
                    {
                        SpaceDrawUtil.DrawFilledCircle(1, boxDisplayCentreX, boxDisplayCentreY, 5);
                        SpaceDrawUtil.DrawFilledCircle(4, boxDisplayCentreX, boxDisplayCentreY, 4);
                    }
                    break;
                case 4:
                    if (systemLit)
                    {
                        SpaceDrawUtil.DrawSphere(10, 2, boxDisplayCentreX, boxDisplayCentreY, 5, aimedEntity.angle, aimedEntity.distance / 10);
                    }
                    else
                    {
                        SpaceDrawUtil.DrawFilledCircle(2, boxDisplayCentreX, boxDisplayCentreY, 5);
                    }
                    SpaceDrawUtil.DrawCircle(15, ProgramState.wipeColour, boxDisplayCentreX, boxDisplayCentreY, 9, '≡');
                    break;
                case 8:
                    SpaceDrawUtil.DrawSphere(12, 4, boxDisplayCentreX, boxDisplayCentreY, 3, aimedEntity.angle, aimedEntity.distance / 10);
                    // Chain segments sit three columns apart. Their rows move by a sine of the
                    // animation angle plus a fixed phase, rounded by adding 0.5 and truncating, so
                    // they shift by at most one row. Example: centre 10 with sine 0.8 gives 11.3,
                    // so row 11. With sine -0.8 it gives 9.7, so row 9.
                    SpaceDrawUtil.DrawSphere(12, 4, boxDisplayCentreX + 3, (int)(boxDisplayCentreY + Math.Sin((GameState.wormAngle + 30) * Math.PI / 180) + 0.5), 2, aimedEntity.angle, aimedEntity.distance / 10);
                    SpaceDrawUtil.DrawSphere(12, 4, boxDisplayCentreX + 6, (int)(boxDisplayCentreY + Math.Sin((GameState.wormAngle + 60) * Math.PI / 180) + 0.5), 2, aimedEntity.angle, aimedEntity.distance / 10);
                    SpaceDrawUtil.DrawSphere(12, 4, boxDisplayCentreX + 9, (int)(boxDisplayCentreY + Math.Sin((GameState.wormAngle + 90) * Math.PI / 180) + 0.5), 2, aimedEntity.angle, aimedEntity.distance / 10);
                    SpaceDrawUtil.DrawSphere(12, 4, boxDisplayCentreX + 12, (int)(boxDisplayCentreY + Math.Sin((GameState.wormAngle + 120) * Math.PI / 180) + 0.5), 2, aimedEntity.angle, aimedEntity.distance / 10);
                    Graphics2D.DrawCharacter(7, ProgramState.wipeColour, '◄', boxDisplayCentreX - 3, boxDisplayCentreY - 1);
                    Graphics2D.DrawCharacter(7, ProgramState.wipeColour, '◄', boxDisplayCentreX - 3, boxDisplayCentreY);
                    break;
                case 9:
                    SpaceDrawUtil.DrawSphere(8, 5, boxDisplayCentreX, boxDisplayCentreY, 2, aimedEntity.angle, aimedEntity.distance / 10);
                    SpaceDrawUtil.DrawSphere(8, 9, boxDisplayCentreX + 3, (int)(boxDisplayCentreY + Math.Sin((GameState.wormHoleAngle + 10) * Math.PI / 180) + 0.5), 3, aimedEntity.angle, aimedEntity.distance / 10);
                    SpaceDrawUtil.DrawSphere(8, 5, boxDisplayCentreX + 6, (int)(boxDisplayCentreY + Math.Sin((GameState.wormHoleAngle + 20) * Math.PI / 180) + 0.5), 3, aimedEntity.angle, aimedEntity.distance / 10);
                    Graphics2D.DrawCharacter(ProgramState.flash ? (short)3 : (short)9, '☼', boxDisplayCentreX + 3, (int)(boxDisplayCentreY + Math.Sin((GameState.wormHoleAngle + 20) * Math.PI / 180) + 0.5));
                    SpaceDrawUtil.DrawSphere(8, 9, boxDisplayCentreX + 9, (int)(boxDisplayCentreY + Math.Sin((GameState.wormHoleAngle + 30) * Math.PI / 180) + 0.5), 2, aimedEntity.angle, aimedEntity.distance / 10);
                    SpaceDrawUtil.DrawSphere(8, 5, boxDisplayCentreX + 12, (int)(boxDisplayCentreY + Math.Sin((GameState.wormHoleAngle + 40) * Math.PI / 180) + 0.5), 2, aimedEntity.angle, aimedEntity.distance / 10);
                    break;
                default:
                    // If the type has no entry, TryGetValue leaves entityCharacter as the default
                    // char.
                    Constant.ENTITY_CHARACTERS.TryGetValue(aimedEntity.type, out char entityCharacter);
                    Graphics2D.DrawCharacter(15, entityCharacter, boxDisplayCentreX, boxDisplayCentreY);
                    break;
            }
        }

        /// <summary>
        /// Shows the aimed system's symbol with lines to its north, east, south and west
        /// neighbours. A neighbour index of -1 means there is none. Vertical links reach 5 rows and
        /// horizontal links 10 columns, and each line gets its own last argument from 0 to 3.
        /// </summary>
        private void DrawEnergyFunnelZoomedOutInterface(System aimedSystem, int boxStartY, int boxDisplayCentreX, int boxDisplayCentreY, int boxEndX)
        {
            Graphics2D.DrawRightText(ProgramState.text.GetText("energyFunnelAimCosmos"), boxEndX - 3, boxStartY + 15);
            Graphics2D.DrawRightText(ProgramState.text.GetText("energyFunnelZoomIn"), boxEndX - 3, boxStartY + 16, GameState.energyFunnelZoomedIn ? 'o' : 'i');

            Constant.CENTRE_CHARACTERS.TryGetValue(aimedSystem.type, out char centreCharacter);
            Graphics2D.DrawCharacter(15, 0, centreCharacter, boxDisplayCentreX, boxDisplayCentreY);

            // System to the north?
            if (aimedSystem.n > -1)
            {
                System systemToTheNorth = GameState.systems[aimedSystem.n];

                Constant.CENTRE_CHARACTERS.TryGetValue(systemToTheNorth.type, out char northCharacter);
                Graphics2D.DrawLine(8, boxDisplayCentreX, boxDisplayCentreY - 1, boxDisplayCentreX, boxDisplayCentreY - 5, 0);
                Graphics2D.DrawCharacter(15, 0, northCharacter, boxDisplayCentreX, boxDisplayCentreY - 5);
            }

            // East?
            if (aimedSystem.e > -1)
            {
                System systemToTheEast = GameState.systems[aimedSystem.e];

                Constant.CENTRE_CHARACTERS.TryGetValue(systemToTheEast.type, out char eastCharacter);
                Graphics2D.DrawLine(8, boxDisplayCentreX + 1, boxDisplayCentreY, boxDisplayCentreX + 10, boxDisplayCentreY, 1);
                Graphics2D.DrawCharacter(15, 0, eastCharacter, boxDisplayCentreX + 10, boxDisplayCentreY);
            }

            // South?
            if (aimedSystem.s > -1)
            {
                System systemToTheSouth = GameState.systems[aimedSystem.s];

                Constant.CENTRE_CHARACTERS.TryGetValue(systemToTheSouth.type, out char southCharacter);
                Graphics2D.DrawLine(8, boxDisplayCentreX, boxDisplayCentreY + 1, boxDisplayCentreX, boxDisplayCentreY + 5, 2);
                Graphics2D.DrawCharacter(15, 0, southCharacter, boxDisplayCentreX, boxDisplayCentreY + 5);
            }

            // West?
            if (aimedSystem.w > -1)
            {
                System systemToTheWest = GameState.systems[aimedSystem.w];

                Constant.CENTRE_CHARACTERS.TryGetValue(systemToTheWest.type, out char westCharacter);
                Graphics2D.DrawLine(8, boxDisplayCentreX - 1, boxDisplayCentreY, boxDisplayCentreX - 10, boxDisplayCentreY, 3);
                Graphics2D.DrawCharacter(15, 0, westCharacter, boxDisplayCentreX - 10, boxDisplayCentreY);
            }
        }

        /// <summary>
        /// The box height grows with the number of build entries. Each entry sits on row 3 + its
        /// index, the arrows mark row 3 + buildChoice, and the instructions go one row below the
        /// last entry. For a one-dimensional array, GetLength(0) equals Length.
        /// </summary>
        private void DrawBuildMenu()
        {
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, ProgramState.screenWidth - 24, 1, ProgramState.screenWidth, 6 + Constant.BUILD_MENU.Length);
            Graphics2D.DrawCharacter(4, '→', ProgramState.screenWidth - 23, 3 + GameState.buildChoice);
            Graphics2D.DrawCharacter(4, '←', ProgramState.screenWidth - 3, 3 + GameState.buildChoice);

            Graphics2D.DrawText(ProgramState.text.GetText("buildMenu"), ProgramState.screenWidth - 23, 2, 'u');

            int buildRow = 0;
            foreach (BuildTemplate buildTemplate in Constant.BUILD_MENU)
            {
                Graphics2D.DrawText(ProgramState.text.GetTileName(buildTemplate.tile), ProgramState.screenWidth - 20, 3 + buildRow);
                TileDrawUtil.DrawNormalAirTile(buildTemplate.tile, ProgramState.screenWidth - 22, 3 + buildRow, 0, 0, true);
                buildRow++;
            }
            Graphics2D.DrawText(ProgramState.text.GetText("buildMenuInstructions"), ProgramState.screenWidth - 23, 4 + Constant.BUILD_MENU.GetLength(0));
        }

        private void DrawBuildOverview()
        {
            // buildChoice must be a valid index into BUILD_MENU, as it is also in DrawBuildMenu
            // and DrawEntities.
            BuildTemplate buildTemplate = Constant.BUILD_MENU[GameState.buildChoice];

            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, 0, 1, 30, 20);

            string buildText = ProgramState.text.GetText("build") + ProgramState.text.GetTileName(buildTemplate.tile);
            Graphics2D.DrawText(buildText, 1, 2);
            TileDrawUtil.DrawNormalAirTile(buildTemplate.tile, buildText.Length + 2, 2, 0, 0, true);

            // Each resources row holds a resource id in column 0 and the required amount in column
            // 1. A shortfall line is drawn in colour 4 only on flash frames, so it blinks.
            for (int i = 0; i < buildTemplate.resources.GetLength(0); i++)
            {
                byte resource = buildTemplate.resources[i, 0];
                int amount = InventoryUtil.GetAmount(GameState.inventory, resource);
                int amountRequired = buildTemplate.resources[i, 1];

                if (amount < amountRequired && ProgramState.flash)
                {
                    Graphics2D.DrawColouredText(ProgramState.text.GetTileName(resource) + " (" + amount + "/" + amountRequired + ")", 4, 2, 3 + i);
                }
                else
                {
                    Graphics2D.DrawText(ProgramState.text.GetTileName(resource) + " (" + amount + "/" + amountRequired + ")", 2, 3 + i);
                }
            }

            // Resource lines start at row 3, so up to seven of them fit above this fixed
            // instructions row 10.
            Graphics2D.DrawText(ProgramState.text.GetText("buildInstructions"), 1, 10);

            // The preview image and its frame are drawn only for tiles that have an entry in
            // BUILDING_IMAGES.
            if (Constant.BUILDING_IMAGES.TryGetValue(buildTemplate.tile, out short[,] buildMenuImage))
            {
                Graphics2D.DrawRoundedBox(0, 1, 11, 19, 19);
                ImageDrawUtil.DrawImage(buildMenuImage, 2, 12);
            }
        }
    }
}
