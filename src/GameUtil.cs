/*
 * Static helpers that read and change the shared GameState and ProgramState. They cover resetting
 * a new player or a destroyed ship, crew and bridge chat, damage rolls, transmissions and location
 * changes, lookups by system, room and planet type, and shop price tweaks. ResetPlayer clears the
 * story fields first and then runs ResetActiveTiles, ResetBridge and ResetShip; SelfDestruct
 * reuses only ResetShip. Active tiles live in a fixed 8192-slot array, where lastActiveTile marks
 * the used length and firstUnusedActiveTile the next slot to fill. CheckCosmosForActiveTiles
 * refreshes that cursor, scans every system for active air tiles, adds the missing ones and sorts
 * the array. ProcessCosmosNew advances the clock that CheckForDamage tests.
 */
using System;
using System.Collections.Generic;

namespace Game
{
    class GameUtil
    {
        /// <summary>
        /// One generator is shared by GetRandomFrame and CheckForDamage, so their results draw from
        /// the same sequence.
        /// </summary>
        private static readonly Random random;

        static GameUtil()
        {
            random = new Random();
        }

        public static void ResetPlayer()
        {
            GameState.playerDataObfuscated = false;
            GameState.storyPoint = 0;
            GameState.suppliedMineFlag = GameState.suppliedRefineryFlag = false;
            GameState.visitedSystems = 0;
            GameState.rockBlasterHighScore = 1337;
            GameState.lintorianSystem = -1;
            GameState.beeboopSystem = -1;
            GameState.grogSystem = -1;
            GameState.galaxyAngle = 0f;
            GameState.cosmosClock = 0;
            GameState.headline = ProgramState.text.GetText("eventSpace");
            GameState.transmissions = new List<Transmission>();
            GameState.cargoChoice = 0;
            // bankChits is zeroed before ResetShip runs, so ResetShip's starting-chits formula
            // always yields the full 2500 for a new player.
            GameState.bankChits = 0;
            GameState.buildMenuOpen = false;
            // The tile table is reset before the ship, so no entries from an earlier game survive
            // into the new one.
            ResetActiveTiles();
            ResetBridge();
            ResetShip();
        }

        private static void ResetActiveTiles()
        {
            // The flood-fill map is reallocated as a new all-false 256 by 128 grid rather than
            // cleared in place.
            GameState.floodFillMap = new bool[256, 128];
            GameState.activeTiles = new ActiveTile[8192];
            // Every slot gets a cleared tile rather than being left null, because the scans and
            // the sort read SystemIndex and EntityIndex from slots directly.
            for (int i = 0; i < 8192; i++)
            {
                TileUtil.ClearActiveTile(i);
            }
            // A lastActiveTile of 0 means the table is empty, so later scans stop at once and the
            // first addition goes to slot 0.
            GameState.lastActiveTile = 0;
        }

        public static void ResetBridge()
        {
            // Both chat panes become six empty (null) lines, matching the six-line windows that
            // AddLeftBridgeMessage and AddRightBridgeMessage fill.
            GameState.leftBridgeChat = new string[6];
            GameState.rightBridgeChat = new string[6];
            // A time of -1 marks that no bridge message has been posted yet; the add methods
            // overwrite it with the current milliseconds.
            GameState.lastBridgeMessageTime = -1;
        }

        private static void ResetShip()
        {
            GameState.perspective = 0;
            GameState.location = 2;
            GameState.addons = new byte[4];
            GameState.damages = new byte[4];
            GameState.collectibles = new byte[16];
            // Each of the 12 crew rows holds species in column 0 and type in column 1, and a row
            // of two zeros counts as empty for AddCrew.
            GameState.crew = new byte[12, 2];
            GameState.engineColour = 9;
            // The inventory is 30 rows of 4 shorts, all zero, so every row starts as a blank slot
            // for InventoryUtil.Give.
            GameState.inventory = new short[30, 4];
            GameState.cosmosPosX = 0; GameState.cosmosPosZ = 0;
            GameState.systemPosX = 0; GameState.systemPosZ = 0;
            GameState.bodyPosX = 0; GameState.bodyPosZ = 0;
            GameState.inSystem = 0;
            GameState.inEntity = GameState.targetEntity = 0;
            // The ship's chits top the player up to 2500 together with the bank. For example,
            // bankChits 1000 gives 1500, and bankChits 3000 gives 0. This matters after
            // SelfDestruct, which keeps bankChits.
            GameState.chits = GameState.bankChits < 2500 ? 2500 - GameState.bankChits : 0;
            GameState.fine = 0;
            GameState.petroop = 5;
            GameState.maxPetroop = 5;
            GameState.captainsLog = new string[16];
            GameState.flipSide = false;
            GameState.room = 5;
            GameState.destructionCode = 0;
            GameState.destructionCountdown = 0;
            GameState.destructionSystemOn = false;
            GameState.actionStations = false;
            GameState.camPosX = GameState.camPosZ = 0;
            ResetBridge();
            for (var i = 0; i < 16; i++)
            {
                // Log entries are set to empty strings so readers of the log never meet null
                // entries.
                GameState.captainsLog[i] = "";
            }
            // The inventory is freshly zeroed, so these six gifts land in blank slots 0 to 5 in
            // this order.
            InventoryUtil.Give(GameState.inventory, Constant.ITEM_SUPPORT, 10);
            InventoryUtil.Give(GameState.inventory, Constant.ITEM_PLATING, 25);
            InventoryUtil.Give(GameState.inventory, Constant.ITEM_POTANIUM, 10);
            InventoryUtil.Give(GameState.inventory, Constant.ITEM_SOFT_PLATING, 10);
            InventoryUtil.Give(GameState.inventory, Constant.ITEM_CONDUCTOR, 10);
            InventoryUtil.Give(GameState.inventory, Constant.ITEM_SUNLIGHT_CUP, 4);
            // The crew array is freshly zeroed, so these two members take rows 0 and 1.
            AddCrew(1, 1);
            AddCrew(2, 7);
        }

        /// <summary>
        /// Starts the cutscene at its first frame and slide, and rebuilds only the ship. Story
        /// point, visited systems, transmissions and bank chits carry over, and the new starting
        /// chits depend on the kept bank balance.
        /// </summary>
        public static void SelfDestruct()
        {
            ProgramState.mode = Constant.PROGRAM_MODE_CUTSCENE;
            GameState.cutscene = 0;
            GameState.cutsceneFrame = 0;
            GameState.cutsceneSlide = 0;
            ResetShip();
        }

        /// <summary>
        /// Places the member in the first row whose species and type are both 0. If all 12 rows are
        /// taken, nothing changes and a crew-full warning is shown. Passing species 0 and type 0
        /// would write a row that still reads as empty.
        /// </summary>
        public static void AddCrew(byte species, byte type)
        {
            var crewAdded = false;
            for (byte i = 0; i < 12 && !crewAdded; i++)
            {
                if (GameState.crew[i, 0] == 0 && GameState.crew[i, 1] == 0)
                {
                    GameState.crew[i, 0] = species;
                    GameState.crew[i, 1] = type;
                    crewAdded = true;
                }
            }
            if (!crewAdded)
            {
                ProgramUtil.SetWarning(ProgramState.text.GetText("crewFull"));
            }
        }

        /// <summary>
        /// Species 1 to 6 each get a block of four frames starting at 4 × (species − 1); for
        /// example, species 3 gives 8 to 11. Species 7 instead draws from 27 to 30, and any other
        /// species returns frame 0.
        /// </summary>
        public static byte GetRandomFrame(byte species)
        {
            switch (species)
            {
                case 1:
                    return (byte)random.Next(4);
                case 2:
                    return (byte)(4 + random.Next(4));
                case 3:
                    return (byte)(8 + random.Next(4));
                case 4:
                    return (byte)(12 + random.Next(4));
                case 5:
                    return (byte)(16 + random.Next(4));
                case 6:
                    return (byte)(20 + random.Next(4));
                case 7:
                    return (byte)(27 + random.Next(4));
                default:
                    return 0;
            }
        }

        public static void CheckForDamage()
        {
            // The roll runs only when the clock is a positive multiple of 5000, such as 5000 or
            // 10000, never at 0. A roll that picks an already damaged part changes nothing and
            // shows no warning.
            if (GameState.cosmosClock > 0 && GameState.cosmosClock % 5000 == 0)
            {
                // The roll is 1 to 4, one case a damage.
                switch (1 + random.Next(4))
                {
                    case 1:
                        if (!AttributeUtil.Contains(GameState.damages, 1))
                        {
                            AttributeUtil.Add(GameState.damages, 1);
                            ProgramUtil.SetWarning(ProgramState.text.GetText("damagedCosmosDrive"));
                        }
                        break;
                    case 2:
                        if (!AttributeUtil.Contains(GameState.damages, 2))
                        {
                            AttributeUtil.Add(GameState.damages, 2);
                            ProgramUtil.SetWarning(ProgramState.text.GetText("damagedSystemDrive"));
                        }
                        break;
                    case 3:
                        if (!AttributeUtil.Contains(GameState.damages, 3))
                        {
                            AttributeUtil.Add(GameState.damages, 3);
                            ProgramUtil.SetWarning(ProgramState.text.GetText("damagedCommunications"));
                        }
                        break;
                    case 4:
                        if (!AttributeUtil.Contains(GameState.damages, 4))
                        {
                            AttributeUtil.Add(GameState.damages, 4);
                            ProgramUtil.SetWarning(ProgramState.text.GetText("damagedTelepopper"));
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The headline check runs before the rating changes. A headline is set only when the
        /// rating is already 255 and the amount is positive; a rating that only reaches 255 through
        /// this call sets none. The entity's rating is changed in every case.
        /// </summary>
        public static void ModifyEntityRating(Entity entity, byte ratingType, short amount)
        {
            if (amount > 0)
            {
                switch (ratingType)
                {
                    case 0:
                        if (entity.ratingScience == 255)
                        {
                            GameState.headline = ProgramState.text.GetText("eventScience") + entity.name;
                        }
                        break;
                    case 1:
                        if (entity.ratingTourism == 255)
                        {
                            GameState.headline = ProgramState.text.GetText("eventTourism") + entity.name;
                        }
                        break;
                }
            }
            entity.ModifyRating(ratingType, amount);
        }

        /// <summary>
        /// The shorter overloads pass -1 for every location field they lack; for example, this one
        /// leaves system, entity and both body coordinates at -1.
        /// </summary>
        public static void SendTransmission(byte frame, string text)
        {
            SendTransmission(frame, -1, -1, -1, -1, text);
        }

        public static void SendTransmission(byte frame, int systemIndex, string text)
        {
            SendTransmission(frame, systemIndex, -1, -1, -1, text);
        }

        public static void SendTransmission(byte frame, int systemIndex, int entityIndex, string text)
        {
            SendTransmission(frame, systemIndex, entityIndex, -1, -1, text);
        }

        public static void SendTransmission(byte frame, int systemIndex, int entityIndex, int bodyX, int bodyZ, string text)
        {
            GameState.transmissions.Add(new Transmission(frame, systemIndex, entityIndex, bodyX, bodyZ, text));
            // Each new transmission becomes the one being viewed, because its index is the last in
            // the list.
            GameState.viewingTransmission = GameState.transmissions.Count - 1;
        }

        public static void AddLeftBridgeMessage(string message)
        {
            if (GameState.lastLeftBridgeChatIndex < 6)
            {
                GameState.leftBridgeChat[GameState.lastLeftBridgeChatIndex] = message;
                GameState.lastLeftBridgeChatIndex++;
            }
            else
            {
                for (var i = 0; i < 5; i++)
                {
                    GameState.leftBridgeChat[i] = GameState.leftBridgeChat[i + 1];
                }
                GameState.leftBridgeChat[5] = message;
            }
            // Both panes share one timestamp, so a message on either side updates it.
            GameState.lastBridgeMessageTime = ProgramUtil.GetMillis();
        }

        public static void AddRightBridgeMessage(string message)
        {
            if (GameState.lastRightBridgeChatIndex < 6)
            {
                GameState.rightBridgeChat[GameState.lastRightBridgeChatIndex] = message;
                GameState.lastRightBridgeChatIndex++;
            }
            else
            {
                for (var i = 0; i < 5; i++)
                {
                    GameState.rightBridgeChat[i] = GameState.rightBridgeChat[i + 1];
                }
                GameState.rightBridgeChat[5] = message;
            }
            GameState.lastBridgeMessageTime = ProgramUtil.GetMillis();
        }

        public static System GetCurrentSystem()
        {
            // An inSystem of -1 or any value past the end of the systems array gives null rather
            // than an exception.
            if (GameState.inSystem > -1 && GameState.inSystem < GameState.systems.Length)
            {
                return GameState.systems[GameState.inSystem];
            }
            return null;
        }

        /// <summary>
        /// Maps a system type to an orbit size. Types 9 to 11 share 10, unlisted types fall back to
        /// 24, and type 15 matches that default.
        /// </summary>
        public static int GetSystemOrbitSize(byte type)
        {
            switch (type)
            {
                case 6:
                    return 6;
                case 9:
                case 10:
                case 11:
                    return 10;
                case 12:
                    return 14;
                case 13:
                    return 16;
                case 14:
                    return 18;
                case 16:
                    return 22;
                case 15:
                    return 24;
                default:
                    return 24;
            }
        }

        public static Entity GetCurrentEntity()
        {
            return GetCurrentEntity(GetCurrentSystem());
        }

        /// <summary>
        /// Returns null if the system is null or inEntity is outside its entity array. It can also
        /// return null when the slot has been cleared by SetLocation.
        /// </summary>
        public static Entity GetCurrentEntity(System inSystem)
        {
            if (inSystem != null && GameState.inEntity > -1 && GameState.inEntity < inSystem.entities.Length)
            {
                return inSystem.entities[GameState.inEntity];
            }
            return null;
        }

        /// <summary>
        /// With cinematics on, a call made while a transition is already running (stage not 0) is
        /// ignored, and the first target stays. Otherwise only the target is recorded and stage 1
        /// starts. With cinematics off, the move applies at once through SetLocation, so the empty
        /// type-7 cleanup still runs.
        /// </summary>
        public static void Transition(byte location, byte perspective)
        {
            ProgramState.wipeColour = 0;
            if (GameState.transitionCinematics)
            {
                if (ProgramState.transitionStage == 0)
                {
                    ProgramState.transitionStage = 1;
                    GameState.seekingLocation = location;
                    GameState.seekingPerspective = perspective;
                }
            }
            else
            {
                ProgramState.transitionStage = 0;
                GameState.seekingLocation = location;
                GameState.seekingPerspective = perspective;
                SetLocation(location);
                GameState.perspective = perspective;
            }
        }

        public static void SetLocation(byte location)
        {
            // Leaving an empty type-7 entity removes it from its system by nulling its slot,
            // before the location changes; a room change keeps the location, so nothing is left.
            if (location != GameState.location && GameState.inSystem > -1 && GameState.inEntity > -1 && GameState.systems[GameState.inSystem].entities.Length != 0)
            {
                var entity = GameState.systems[GameState.inSystem].entities[GameState.inEntity];
                if (entity != null && entity.type == 7 && entity.IsEmpty())
                {
                    GameState.systems[GameState.inSystem].entities[GameState.inEntity] = null;
                }
            }
            GameState.location = location;
        }

        /// <summary>
        /// Types 1 to 7 and 17 have no sun; every other type has one.
        /// </summary>
        public static bool SystemHasSun(System system)
        {
            if ((system.type >= 1 && system.type <= 7) || system.type == 17)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Types 1 and 6 and the range 17 to 24 have interference; type 17 is both sunless and
        /// interfered.
        /// </summary>
        public static bool SystemHasInterference(System system)
        {
            if (system.type == 1 ||
                system.type == 6 ||
                (system.type >= 17 && system.type <= 24))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rooms 7, 9 and 11 collapse to room 1; every other room number is returned as is.
        /// </summary>
        public static byte SimplifyRoom(byte room)
        {
            switch (room)
            {
                case 7:
                case 9:
                case 11:
                    return 1;
            }
            return room;
        }

        /// <summary>
        /// Only rooms 1, 3, 6 and 8 have a shop menu; every other room returns null, so callers
        /// must handle a missing menu.
        /// </summary>
        public static ShopItem[] GetCurrentMenuFromRoom(byte room)
        {
            switch (room)
            {
                case 1:
                    return Constant.BAR_MENU;
                case 3:
                    return Constant.PARTS_MENU;
                case 6:
                    return Constant.SCRAP_MENU;
                case 8:
                    return Constant.PIRATE_MENU;
            }
            return null;
        }

        public static void UpdateCamera()
        {
            // The camera sits at eight times the player's coordinates. Direction steps are scaled
            // by 45 degrees; for example, direction 2 gives an angle of 90.
            GameState.camera3dX = 8d * GameState.player3dX;
            GameState.camera3dZ = 8d * GameState.player3dZ;
            GameState.camera3dAngleY = GameState.player3dDirection * 45;
        }

        /// <summary>
        /// Types 1, 5, 6 and 7 give 2, types 3 and 4 give 9, and type 2 and every unlisted type
        /// give 7.
        /// </summary>
        public static int GetOrbitSize(short type)
        {
            switch (type)
            {
                case 3:
                    return 9;
                case 4:
                    return 9;
                case 6:
                case 7:
                    return 2;
                case 1:
                case 5:
                    return 2;
                case 2:
                    return 7;
            }
            return 7;
        }

        public static void ToggleTransmissions()
        {
            // The warning shows only when the panel is opening. This step indexes the systems
            // array with inSystem, so inSystem must point at a valid system whenever the panel is
            // opened.
            GameState.transmissionsOpen = !GameState.transmissionsOpen;
            if (GameState.transmissionsOpen && SystemHasInterference(GameState.systems[GameState.inSystem]))
            {
                // Addon 7 on the ship changes the message from plain interference to neutralised
                // interference; the panel opens either way.
                if (AttributeUtil.Contains(GameState.addons, 7))
                {
                    ProgramUtil.SetWarning(ProgramState.text.GetText("interferenceNeutralised"));
                }
                else
                {
                    ProgramUtil.SetWarning(ProgramState.text.GetText("interference"));
                }
            }
        }

        public static void SetUp3DSpaceStation(bool piratePort)
        {
            // Each call allocates fresh 20 by 20 grids and a fresh entity table. Only the 7 by 7
            // corner is copied from the constants; the other cells stay 0.
            GameState.wall3dTiles = new short[20, 20];
            GameState.floor3dTiles = new short[20, 20];
            GameState.ceiling3dTiles = new short[20, 20];
            GameState.entities3d = new Entity3D[128];
            // The 120 by 60 view is centred on screen. For a 320 by 200 screen its top-left corner
            // is at (100, 70).
            Graphics3D.SetUp(120, 60, (ProgramState.screenWidth - 120) / 2, (ProgramState.screenHeight - 60) / 2);
            if (piratePort)
            {
                for (var z = 0; z < 7; z++)
                {
                    for (var x = 0; x < 7; x++)
                    {
                        GameState.wall3dTiles[x, z] = Constant.PIRATE_STATION_3D_WALLS[x, z];
                        GameState.floor3dTiles[x, z] = Constant.PIRATE_STATION_3D_FLOORS[x, z];
                        GameState.ceiling3dTiles[x, z] = Constant.STATION_3D_CEILINGS[x, z];
                    }
                }
                // The pirate map is passed by ref, so CalculateGeometry can replace the stored map
                // itself. The ceilings are the same as for a normal station.
                GeometryUtil.CalculateGeometry(ref GameState.pirateSpaceStationMap);
            }
            else
            {
                for (var z = 0; z < 7; z++)
                {
                    for (var x = 0; x < 7; x++)
                    {
                        GameState.wall3dTiles[x, z] = Constant.STATION_3D_WALLS[x, z];
                        GameState.floor3dTiles[x, z] = Constant.STATION_3D_FLOORS[x, z];
                        GameState.ceiling3dTiles[x, z] = Constant.STATION_3D_CEILINGS[x, z];
                    }
                }
                GeometryUtil.CalculateGeometry(ref GameState.spaceStationMap);
            }
            // doubleFov is exactly twice fov, and fovOverlap is fov plus 2.
            GameState.fov = 100.62241826252883;
            GameState.fovOverlap = 102.62241826252883;
            GameState.doubleFov = 201.24483652505765;
        }

        /// <summary>
        /// A pirate port is a type-7 entity whose system lies beyond 100 on either axis in either
        /// direction, and whose system type is 1, 3 or 7. For example, a type-3 system at x = 150
        /// qualifies, while one at (50, −80) never does.
        /// </summary>
        public static bool IsEntityPiratePort(System system, Entity entity)
        {
            if (entity.type == 7 && (system.x > 100 || system.x < -100 || system.z > 100 || system.z < -100))
            {
                if (system.type == 1 || system.type == 3 || system.type == 7)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The entity index picks the price change. Multiples of 3 add 5 (index 0 included). Other
        /// even indexes subtract 5, but only from prices above 5, so a discount never drops the
        /// price below 1. For example, index 6 turns 20 into 25, and index 4 turns 20 into 15.
        /// </summary>
        public static int AdjustBuyPrice(int price, int entityIndex)
        {
            if (entityIndex % 3 == 0)
            {
                price += 5;
            }
            else if (price > 5 && entityIndex % 2 == 0)
            {
                price -= 5;
            }
            return price;
        }

        /// <summary>
        /// Multiples of 4 add 1 and take priority over multiples of 5, so index 20 adds 1. Other
        /// multiples of 5 subtract 1 only from positive prices, so the result never goes below 0.
        /// </summary>
        public static int AdjustSellPrice(int price, int entityIndex)
        {
            if (entityIndex % 4 == 0)
            {
                price += 1;
            }
            else if (price > 0 && entityIndex % 5 == 0)
            {
                price -= 1;
            }
            return price;
        }

        /// <summary>
        /// Rotates each row one column to the left and wraps the saved first column to the last.
        /// For example, a row of a, b, c, d becomes b, c, d, a. The width check keeps a zero-width
        /// map from reading column 0.
        /// </summary>
        public static void ProcessClouds(ref bool[,] cloudMap, int width, int height)
        {
            for (var z = 0; z < height; z++)
            {
                var firstColumn = width > 0 && cloudMap[0, z];
                for (var x = 0; x < width; x++)
                {
                    if (x < width - 1)
                    {
                        cloudMap[x, z] = cloudMap[x + 1, z];
                    }
                    else
                    {
                        cloudMap[width - 1, z] = firstColumn;
                    }
                }
            }
        }

        public static void ProcessCosmosNew()
        {
            GameState.cosmosClock++;
            // The angle drops 0.1 per tick and is wrapped back into range. For example, 0 becomes
            // −0.1 and then 359.9.
            GameState.galaxyAngle += -0.1f;
            if (GameState.galaxyAngle > 360f)
            {
                GameState.galaxyAngle -= 360f;
            }
            if (GameState.galaxyAngle < 0f)
            {
                GameState.galaxyAngle += 360f;
            }
        }

        public static void CheckCosmosForActiveTiles()
        {
            // The free-slot cursor is refreshed first, so new tiles fill holes before the table
            // grows.
            UpdateFirstFreeActiveTile();
            for (var i = 0; i < GameState.systemCount; i++)
            {
                var checkSystem = GameState.systems[i];
                for (var j = 0; j < checkSystem.entities.Length; j++)
                {
                    // A destroyed body leaves a null slot, which is skipped.
                    if (checkSystem.entities[j] != null)
                    {
                        CheckEntityForActiveTiles(checkSystem.entities[j], i, j);
                    }
                }
            }
            // Sorting happens after all additions, so the table ends grouped by system and then by
            // entity.
            SortActiveTiles();
        }

        public static void CheckEntityForActiveTiles(Entity entity, int systemIndex, int entityIndex)
        {
            // Only entity types 1 to 4 are scanned. Every cell in the entity's width and editable
            // depth with an active air tile is added once, and the duplicate check keeps repeated
            // scans from adding a tile twice.
            if (entity.type == 1 ||
                entity.type == 2 ||
                entity.type == 3 ||
                entity.type == 4)
            {
                for (var x = 0; x < entity.GetWidth(); x++)
                {
                    for (var z = 0; z < entity.GetEditableDepth(); z++)
                    {
                        if (TileUtil.AirTileTypeIsActive(entity.GetAirRaw(x, z)))
                        {
                            if (!TileIsInActiveTiles(systemIndex, entityIndex, x, z))
                            {
                                AddTileToActiveTiles(systemIndex, entityIndex, x, z);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A slot with SystemIndex -1 counts as a free hole. The cursor is set to the lowest hole
        /// below lastActiveTile, or to lastActiveTile itself, the append position, when there is
        /// none.
        /// </summary>
        public static void UpdateFirstFreeActiveTile()
        {
            GameState.firstUnusedActiveTile = -1;
            for (var i = 0; i < GameState.lastActiveTile; i++)
            {
                if (GameState.activeTiles[i].SystemIndex == -1)
                {
                    GameState.firstUnusedActiveTile = i;
                    break;
                }
            }
            if (GameState.firstUnusedActiveTile == -1)
            {
                GameState.firstUnusedActiveTile = GameState.lastActiveTile;
            }
        }

        public static bool TileIsInActiveTiles(int systemIndex, int entityIndex, int x, int z)
        {
            // This is a linear search over the used part of the table, so each check costs up to
            // lastActiveTile comparisons.
            for (var i = 0; i < GameState.lastActiveTile; i++)
            {
                var checkActiveTile = GameState.activeTiles[i];
                if (checkActiveTile.SystemIndex == systemIndex && checkActiveTile.EntityIndex == entityIndex && checkActiveTile.X == x && checkActiveTile.Z == z)
                {
                    return true;
                }
            }
            return false;
        }

        public static void AddTileToActiveTiles(int systemIndex, int entityIndex, int x, int z)
        {
            // Filling a hole moves firstUnusedActiveTile on to the next hole, or past the end.
            // Nothing here checks the 8192 limit.
            GameState.activeTiles[GameState.firstUnusedActiveTile] = new ActiveTile(systemIndex, entityIndex, x, z);
            // Appending at the end grows the used length by one, and the cursor follows it.
            // Filling a hole leaves the length unchanged and searches for the next hole.
            if (GameState.firstUnusedActiveTile == GameState.lastActiveTile)
            {
                GameState.lastActiveTile++;
                GameState.firstUnusedActiveTile = GameState.lastActiveTile;
            }
            else
            {
                UpdateFirstFreeActiveTile();
            }
        }

        public static void SortActiveTiles()
        {
            // With an empty table the range is 0 to −1, so the partition loop never runs and no
            // recursion follows.
            SortActiveTilesBySystemThenEntity(0, GameState.lastActiveTile - 1);
            GameState.activeTilesDirty = false;
        }

        /// <summary>
        /// A Hoare-style quicksort that uses the first element of the range as pivot. The key is
        /// SystemIndex × 1000 + EntityIndex; for example, system 2, entity 5 gives 2005. This sorts
        /// by system first only while entity indexes stay below 1000.
        /// </summary>
        public static void SortActiveTilesBySystemThenEntity(int leftMostIndex, int rightMostIndex)
        {
            // quicksort array
            var left = leftMostIndex;
            var right = rightMostIndex;
            var pivot = GameState.activeTiles[leftMostIndex];

            while (left <= right)
            {
                while (GameState.activeTiles[left].SystemIndex * 1000 + GameState.activeTiles[left].EntityIndex < pivot.SystemIndex * 1000 + pivot.EntityIndex)
                {
                    left++;
                }
                while (GameState.activeTiles[right].SystemIndex * 1000 + GameState.activeTiles[right].EntityIndex > pivot.SystemIndex * 1000 + pivot.EntityIndex)
                {
                    right--;
                }
                if (left <= right)
                {
                    var temp = GameState.activeTiles[left];
                    GameState.activeTiles[left] = GameState.activeTiles[right];
                    GameState.activeTiles[right] = temp;
                    left++;
                    right--;
                }
            }
            // Each side is recursed into only when it still holds at least two elements, which
            // stops the recursion.
            if (leftMostIndex < right)
            {
                SortActiveTilesBySystemThenEntity(leftMostIndex, right);
            }
            if (left < rightMostIndex)
            {
                SortActiveTilesBySystemThenEntity(left, rightMostIndex);
            }
        }

        public static string GetRandomScrapString(int index)
        {
            // The index wraps by modulo, so any non-negative index selects a string however large
            // it is.
            return Constant.RANDOM_SCRAP_STRINGS[index % Constant.RANDOM_SCRAP_STRINGS.Length];
        }

        /// <summary>
        /// Planet types 0 and 5 and every unlisted type fall back to colour 4.
        /// </summary>
        public static short GetSoilColour(byte planetType)
        {
            switch (planetType)
            {
                case 1:
                    return 6;
                case 2:
                    return 5;
                case 3:
                    return 8;
                case 0:
                case 5:
                    return 4;
                case 4:
                    return 14;
                case 6:
                    return 6;
                case 7:
                    return 5;
                case 8:
                    return 8;
            }
            return 4;
        }
    }
}
