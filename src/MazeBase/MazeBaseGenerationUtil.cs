/*
 * Builds a new random maze level into the shared GameState tile grids and entity array, then
 * prepares its minimap and 3D geometry. CreateNewMap is the only public entry point: it resets
 * counters, fills the map with walls and runs a random walk. The digger position in
 * diggerX/diggerZ is shared by Dig, AttemptToDigRoom, AttemptToPlaceDoor and
 * AttemptToPlaceBaddies, and they move it. Doors and the goal go into temporaryTiles first, so the
 * wall grid still reads open there while later checks run, and they are merged into wall3dTiles
 * only after all placement. Points, keys and warp cores are placed in repeated whole-map passes
 * until the level's quotas are met, and the game state is switched on only at the very end.
 */
using System;

namespace Game.MazeBase {
    /// <summary>
    /// Helper class containing all the logic needed when generating a maze
    /// </summary>
    internal class MazeBaseGenerationUtil {
        
        /// <summary>
        /// Has the goal been placed?
        /// </summary>
        private static bool goalPlaced;
        
        /// <summary>
        /// Temporary tiles that get merged after generation
        /// </summary>
        private static byte[,] temporaryTiles;

        /// <summary>
        /// How many points have been placed?
        /// </summary>
        private static int placedPoints;
        
        /// <summary>
        /// How many doors have been placed?
        /// </summary>
        private static int placedDoors;
        
        /// <summary>
        /// How many keys have been placed?
        /// </summary>
        private static int placedKeys;
        
        /// <summary>
        /// Currently dug x position
        /// </summary>
        private static int diggerX;
        
        /// <summary>
        /// Currently dug z position
        /// </summary>
        private static int diggerZ;
        
        /// <summary>
        /// Random number generator for this class
        /// </summary>
        private static readonly Random random;

        /// <summary>
        /// One Random is created for the class and reused, so successive mazes draw from a single
        /// sequence.
        /// </summary>
        static MazeBaseGenerationUtil() {
            random = new Random();
        }

        /// <summary>
        /// Creates a new maze
        /// </summary>
        public static void CreateNewMap() {
            // Counters from the previous map are cleared first. placedDoors is reset later, after
            // digging, because it is counted from the finished door layout.
            goalPlaced = false;
            placedPoints = 0;
            placedKeys = 0;
            MazeBaseGameState.keys = 0;
            // Each call allocates fresh grids and a fresh entity array, so the previous level's
            // tiles and entities are dropped rather than cleared in place.
            GameState.wall3dTiles = new short[MazeBaseConstant.MAP_SIZE, MazeBaseConstant.MAP_SIZE];
            temporaryTiles = new byte[MazeBaseConstant.MAP_SIZE, MazeBaseConstant.MAP_SIZE];
            GameState.floor3dTiles = new short[MazeBaseConstant.MAP_SIZE, MazeBaseConstant.MAP_SIZE];
            GameState.ceiling3dTiles = new short[MazeBaseConstant.MAP_SIZE, MazeBaseConstant.MAP_SIZE];
            GameState.entities3d = new Entity3D[MazeBaseConstant.MAX_ENTITIES];
            // The player is put back on the start cell facing direction 0, and the camera is
            // refreshed so it matches the new position before anything renders.
            GameState.player3dX = GameState.player3dZ = MazeBaseConstant.MAP_STARTING_POINT;
            GameState.player3dDirection = 0;
            GameUtil.UpdateCamera();
            
            // Every cell starts solid with a floor and ceiling id of 0. A ceiling still at 0 later
            // marks a cell for the floor and ceiling fill pass.
            for (int i = 0; i < MazeBaseConstant.MAP_SIZE; i++) {
                for (int k = 0; k < MazeBaseConstant.MAP_SIZE; k++) {
                    GameState.wall3dTiles[i, k] = Id3d.WALL_3D;
                    temporaryTiles[i, k] = Id3d.EMPTY_3D;
                    GameState.floor3dTiles[i, k] = 0;
                    GameState.ceiling3dTiles[i, k] = 0;
                }
            }

            // 0 = Z+, 1 = X+, 2 = Z-, 3 = X-
            byte direction;
            byte previous = 0;
            // The digger begins on the start cell, and that cell is dug before the walk so the
            // player's position is always open.
            diggerX = MazeBaseConstant.MAP_STARTING_POINT;
            diggerZ = MazeBaseConstant.MAP_STARTING_POINT;
            Dig();
            // Each iteration picks one of the directions at random. A successful step moves the
            // digger two cells, opening both cells on the way.
            for (int i = 0; i < MazeBaseConstant.MAP_GENERATION_ITERATIONS; i++) {
                direction = (byte) random.Next(MazeBaseConstant.DIRECTION_COUNT);
                switch (direction) {
                    case MazeBaseConstant.DIRECTION_ZP:
                        // The soft boundary test comes first and && short-circuits, so the
                        // neighbour reads happen only below that boundary. The step is taken only
                        // when the two cells ahead match (both wall or both open), so the digger
                        // never breaks a single wall cell into open space beyond it.
                        if (diggerZ < MazeBaseConstant.MAX_DIG_SOFT_BOUNDARY &&
                            GameState.wall3dTiles[diggerX, diggerZ + 1] ==
                            GameState.wall3dTiles[diggerX, diggerZ + 2]) {
                            diggerZ++;
                            Dig();
                            diggerZ++;
                            Dig();
                            // Reversing direction (previous was the opposite) may widen the spot
                            // into a room. Going the same way twice may place a door, and the
                            // iteration index is passed so doors appear only late in the walk.
                            if (previous == MazeBaseConstant.DIRECTION_ZN) AttemptToDigRoom();
                            if (previous == MazeBaseConstant.DIRECTION_ZP) AttemptToPlaceDoor(i);
                        } else {
                            // A blocked step sends the digger back to the start, so the walk keeps
                            // branching out from the start cell.
                            diggerX = MazeBaseConstant.MAP_STARTING_POINT;
                            diggerZ = MazeBaseConstant.MAP_STARTING_POINT;
                        }
                        
                        break;
                    case MazeBaseConstant.DIRECTION_XP:
                        if (diggerX < MazeBaseConstant.MAX_DIG_SOFT_BOUNDARY &&
                            GameState.wall3dTiles[diggerX + 1, diggerZ] ==
                            GameState.wall3dTiles[diggerX + 2, diggerZ]) {
                            diggerX++;
                            Dig();
                            diggerX++;
                            Dig();
                            if (previous == MazeBaseConstant.DIRECTION_XN) AttemptToDigRoom();
                            if (previous == MazeBaseConstant.DIRECTION_XP) AttemptToPlaceDoor(i);
                        } else {
                            diggerX = MazeBaseConstant.MAP_STARTING_POINT;
                            diggerZ = MazeBaseConstant.MAP_STARTING_POINT;
                        }
                        break;
                    case MazeBaseConstant.DIRECTION_ZN:
                        if (diggerZ > MazeBaseConstant.MAX_DIG_SOFT_BOUNDARY_INVERSE &&
                            GameState.wall3dTiles[diggerX, diggerZ - 1] ==
                            GameState.wall3dTiles[diggerX, diggerZ - 2]) {
                            diggerZ--;
                            Dig();
                            diggerZ--;
                            Dig();
                            if (previous == MazeBaseConstant.DIRECTION_ZP) AttemptToDigRoom();
                            if (previous == MazeBaseConstant.DIRECTION_ZN) AttemptToPlaceDoor(i);
                        } else {
                            diggerX = MazeBaseConstant.MAP_STARTING_POINT;
                            diggerZ = MazeBaseConstant.MAP_STARTING_POINT;
                        }
                        break;
                    case MazeBaseConstant.DIRECTION_XN:
                        if (diggerX > MazeBaseConstant.MAX_DIG_SOFT_BOUNDARY_INVERSE &&
                            GameState.wall3dTiles[diggerX - 1, diggerZ] ==
                            GameState.wall3dTiles[diggerX - 2, diggerZ]) {
                            diggerX--;
                            Dig();
                            diggerX--;
                            Dig();
                            if (previous == MazeBaseConstant.DIRECTION_XP) AttemptToDigRoom();
                            if (previous == MazeBaseConstant.DIRECTION_XN) AttemptToPlaceDoor(i);
                        } else {
                            diggerX = MazeBaseConstant.MAP_STARTING_POINT;
                            diggerZ = MazeBaseConstant.MAP_STARTING_POINT;
                        }
                        break;
                }

                // Enemies are rolled once per walk iteration, but only from level 1 on. Level 0
                // gets only the guard placed beside the goal.
                if (MazeBaseGameState.level > 0) {
                    AttemptToPlaceBaddies();
                }
                
                // The remembered direction drives the room and door checks on the next iteration.
                previous = direction;
            }

            // Doors are recounted after digging. CleanDoor first drops any door that later digging
            // left outside a straight corridor, so placedDoors matches the surviving doors and
            // keys are placed up to that number.
            placedDoors = 0;
            for (int i = 1; i < MazeBaseConstant.MAP_SIZE_INVERSE; i++) {
                for (int k = 1; k < MazeBaseConstant.MAP_SIZE_INVERSE; k++) {
                    CleanDoor(i, k);
                    if (temporaryTiles[i, k] == Id3d.DOOR_3D) {
                        placedDoors++;
                    }
                }
            }

            // Whole-map passes repeat until a goal exists, the level's point quota is reached and
            // there is one key per door. Each pass is random, so the number of passes varies, and
            // warp cores are rolled again in every pass.
            while (!goalPlaced ||
            placedPoints < MazeBaseConstant.POINTS_PER_LEVEL[MazeBaseGameState.level] ||
            placedKeys < placedDoors) {
                for (int i = 1; i < MazeBaseConstant.MAP_SIZE_INVERSE; i++) {
                    for (int k = 1; k < MazeBaseConstant.MAP_SIZE_INVERSE; k++) {
                        AttemptToPlaceGoal(i, k);
                        AttemptToPlacePoints(i, k);
                        AttemptToPlaceKeys(i, k);
                        AttemptToPlaceWarpCores(i, k);
                    }
                }
            }

            // Tubes are placed after the core passes, so they see the final wall grid including
            // warp cores.
            AttemptToPlaceJefferiesTubes();

            // Merge temporary tiles
            for (int i = 0; i < MazeBaseConstant.MAP_SIZE; i++) {
                for (int k = 0; k < MazeBaseConstant.MAP_SIZE; k++) {
                    // Temporary tiles land only on cells that are open in the wall grid, so a door
                    // or goal on a cell that is now a warp core is not copied.
                    if (GameState.wall3dTiles[i, k] == Id3d.EMPTY_3D && temporaryTiles[i, k] != Id3d.EMPTY_3D) {
                        GameState.wall3dTiles[i, k] = temporaryTiles[i, k];
                    }
                }
            }
            // The start cell is forced open after the merge, so the player never begins inside a
            // door or goal tile.
            GameState.wall3dTiles[MazeBaseConstant.MAP_STARTING_POINT, MazeBaseConstant.MAP_STARTING_POINT] = Id3d.EMPTY_3D;

            // Fill ceiling/floor
            for (int i = 0; i < MazeBaseConstant.MAP_SIZE; i++) {
                for (int k = 0; k < MazeBaseConstant.MAP_SIZE; k++) {
                    if (GameState.wall3dTiles[i, k] != Id3d.EMPTY_3D ||
                        GameState.wall3dTiles[i, k] != Id3d.WALL_3D) {
                        // Floors and ceilings are filled only where the ceiling is still 0. Warp
                        // cores and tubes set their ceiling earlier, so their special floor and
                        // ceiling survive this pass. A level outside 0 to 4 leaves the floor at 0.
                        if (GameState.ceiling3dTiles[i, k] == 0) {
                            switch (MazeBaseGameState.level) {
                                case 0: GameState.floor3dTiles[i, k] = Id3d.GRASS_3D; break;
                                case 1: GameState.floor3dTiles[i, k] = Id3d.STONE_3D; break;
                                case 2: GameState.floor3dTiles[i, k] = Id3d.WOOD_3D; break;
                                case 3: GameState.floor3dTiles[i, k] = Id3d.WIRES_3D; break;
                                case 4: GameState.floor3dTiles[i, k] = Id3d.DEAD_GRASS_3D; break;
                            }
                        }
                        if (GameState.ceiling3dTiles[i, k] == 0) {
                            // Each unfilled ceiling gets one of two sky tiles with equal chance,
                            // chosen per cell.
                            GameState.ceiling3dTiles[i, k] = 
                                (short)(random.Next(2) == 0 ? 
                                    Id3d.CLOUDS_BLACK_3D : Id3d.CLOUDS_WHITE_3D);
                        }
                    }
                }
            }

            // Draw the minimap
            for (int i = 0; i < MazeBaseConstant.MAP_SIZE; i++) {
                for (int k = 0; k < MazeBaseConstant.MAP_SIZE; k++) {
                    switch (GameState.wall3dTiles[i, k]) {
                        // Tile (i, k) is written to bitmap row 25 - i, column k + 6 of texture 16.
                        // For example, tile (0, 0) goes to [25, 6] and tile (3, 2) to [22, 8].
                        // Unlit warp cores get the same value as walls, so tubes look like walls
                        // on the minimap.
                        case Id3d.WALL_3D: Resource.textures[16].bitmap[25 - i, k + 6] = 0; break;
                        case Id3d.GOAL_3D: Resource.textures[16].bitmap[25 - i, k + 6] = 1; break;
                        case Id3d.DOOR_3D: Resource.textures[16].bitmap[25 - i, k + 6] = 4; break;
                        case Id3d.WARP_CORE: Resource.textures[16].bitmap[25 - i, k + 6] = 5; break;
                        case Id3d.WARP_CORE_UNLIT: Resource.textures[16].bitmap[25 - i, k + 6] = 0; break;
                        default: Resource.textures[16].bitmap[25 - i, k + 6] = 15; break;
                    }
                }
            }
            // Point entities and then the player are painted after the tile pass, so they
            // overwrite the tile value beneath them. Other entity types are not shown.
            foreach (Entity3D entity in GameState.entities3d) {
                if (entity == null) continue;
                if (entity.type == Id.POINTS_3D) {
                    Resource.textures[16].bitmap[25 - entity.tileX, entity.tileZ + 6] = 10;
                }
            }
            Resource.textures[16].bitmap[25 - GameState.player3dX, GameState.player3dZ + 6] = 6;

            // Geometry is built from the finished grids, and the state changes only afterwards, so
            // the renderer never draws the game state from a half-built map.
            GeometryUtil.CalculateGeometry(ref MazeBaseGameState.geometry);

            MazeBaseGameState.state = MazeBaseConstant.STATE_GAME;
        }
        
        /// <summary>
        /// Digs a hole at the current digger position
        /// </summary>
        private static void Dig() {
            // Border cells are never opened. A dig on row or column 0 or MAP_SIZE_INVERSE instead
            // returns the digger to the start without digging, which ends the current branch of
            // the walk.
            if (diggerX == 0 || diggerX == MazeBaseConstant.MAP_SIZE_INVERSE ||
                diggerZ == 0 || diggerZ == MazeBaseConstant.MAP_SIZE_INVERSE) {
                diggerX = MazeBaseConstant.MAP_STARTING_POINT;
                diggerZ = MazeBaseConstant.MAP_STARTING_POINT;
                return;
            }
            GameState.wall3dTiles[diggerX, diggerZ] = Id3d.EMPTY_3D;
        }

        /// <summary>
        /// Attempts to dig a small room around the digger, 10% chance
        /// </summary>
        private static void AttemptToDigRoom() {
            // One call in ten widens the corridor, and only outside the central region between
            // ROOM_MIN_BOUNDARY and ROOM_MAX_BOUNDARY.
            if (random.Next(10) == 0) {
                if (diggerX > MazeBaseConstant.ROOM_MAX_BOUNDARY || 
                    diggerX < MazeBaseConstant.ROOM_MIN_BOUNDARY ||
                    diggerZ > MazeBaseConstant.ROOM_MAX_BOUNDARY ||
                    diggerZ < MazeBaseConstant.ROOM_MIN_BOUNDARY) {
                    // Opens the eight neighbours of the digger, making a 3x3 open block around its
                    // cell. Each offset is undone right after its Dig to return to the centre
                    // cell.
                    if (diggerX > 0) {
                        diggerX--;
                        Dig();
                        if (diggerZ > 0) {
                            diggerZ--;
                            Dig();
                            diggerZ++;
                        }
                        if (diggerZ < MazeBaseConstant.MAP_SIZE_INVERSE) {
                            diggerZ++;
                            Dig();
                            diggerZ--;
                        }
                        diggerX++;
                    }
                    if (diggerX < MazeBaseConstant.MAP_SIZE_INVERSE) {
                        diggerX++;
                        Dig();
                        if (diggerZ > 0) {
                            diggerZ--;
                            Dig();
                            diggerZ++;
                        }
                        if (diggerZ < MazeBaseConstant.MAP_SIZE_INVERSE) {
                            diggerZ++;
                            Dig();
                            diggerZ--;
                        }
                        diggerX--;
                    }
                    if (diggerZ > 0) {
                        diggerZ--;
                        Dig();
                        diggerZ++;
                    }
                    if (diggerZ < MazeBaseConstant.MAP_SIZE_INVERSE) {
                        diggerZ++;
                        Dig();
                        diggerZ--;
                    }
                }
            }
        }

        /// <summary>
        /// Attempts to place an enemy at the digger position
        /// </summary>
        private static void AttemptToPlaceBaddies() {
            // One chance in a hundred per walk iteration. An alien is added only off the start row
            // and start column, and only on a tile no existing entity occupies.
            if (random.Next(100) == 0) {
                if (diggerX != MazeBaseConstant.MAP_STARTING_POINT &&
                    diggerZ != MazeBaseConstant.MAP_STARTING_POINT) {
                    foreach (Entity3D e in GameState.entities3d) {
                        if (e != null && e.tileX == diggerX && e.tileZ == diggerZ) {
                            return;
                        }
                    }
                    MiniGameUtil.AddEntity(Id.ALIEN_3D, diggerX, diggerZ);
                }
            }
        }

        /// <summary>
        /// Place doors with a 50% chance once half of the generation is done
        /// </summary>
        /// <param name="iterations"></param>
        private static void AttemptToPlaceDoor(int iterations) {
            // Doors can appear only after iteration 500, then on half of the calls, and only
            // outside the central region.
            if (iterations > 500 && random.Next(2) == 0) {
                if (diggerX > MazeBaseConstant.ROOM_MAX_BOUNDARY || 
                    diggerX < MazeBaseConstant.ROOM_MIN_BOUNDARY ||
                    diggerZ > MazeBaseConstant.ROOM_MAX_BOUNDARY ||
                    diggerZ < MazeBaseConstant.ROOM_MIN_BOUNDARY) {
                    // The cell must sit in a one-wide straight corridor: walls on both x sides
                    // with both z sides open, or the reverse. The door goes into temporaryTiles so
                    // the digger still treats the cell as open.
                    if ((GameState.wall3dTiles[diggerX - 1, diggerZ] == Id3d.WALL_3D &&
                        GameState.wall3dTiles[diggerX + 1, diggerZ] == Id3d.WALL_3D &&
                        GameState.wall3dTiles[diggerX, diggerZ - 1] == Id3d.EMPTY_3D &&
                        GameState.wall3dTiles[diggerX, diggerZ + 1] == Id3d.EMPTY_3D) ||
                        (GameState.wall3dTiles[diggerX, diggerZ - 1] == Id3d.WALL_3D &&
                        GameState.wall3dTiles[diggerX, diggerZ + 1] == Id3d.WALL_3D &&
                        GameState.wall3dTiles[diggerX - 1, diggerZ] == Id3d.EMPTY_3D &&
                        GameState.wall3dTiles[diggerX + 1, diggerZ] == Id3d.EMPTY_3D)) {
                        
                        temporaryTiles[diggerX, diggerZ] = Id3d.DOOR_3D;
                    }
                }
            }
        }

        /// <summary>
        /// Removes doors that no longer sit in a corridor
        /// </summary>
        /// <param name="i">x coord</param>
        /// <param name="k">z coord</param>
        private static void CleanDoor(int i, int k) {
            // Re-runs the door's corridor test on the finished walls, because digging after the
            // door was placed may have opened one of its side walls. It is only called for
            // interior cells, so every i±1 and k±1 index stays in range.
            if (temporaryTiles[i, k] == Id3d.DOOR_3D) {
                if (!(GameState.wall3dTiles[i - 1, k] == Id3d.WALL_3D &&
                    GameState.wall3dTiles[i + 1, k] == Id3d.WALL_3D &&
                    GameState.wall3dTiles[i, k - 1] == Id3d.EMPTY_3D &&
                    GameState.wall3dTiles[i, k + 1] == Id3d.EMPTY_3D) &&
                    !(GameState.wall3dTiles[i, k - 1] == Id3d.WALL_3D &&
                    GameState.wall3dTiles[i, k + 1] == Id3d.WALL_3D &&
                    GameState.wall3dTiles[i - 1, k] == Id3d.EMPTY_3D &&
                    GameState.wall3dTiles[i + 1, k] == Id3d.EMPTY_3D)) {
                    temporaryTiles[i, k] = Id3d.EMPTY_3D;
                }
            }
        }

        /// <summary>
        /// Place points
        /// </summary>
        /// <param name="i">x coord</param>
        /// <param name="k">z coord</param>
        private static void AttemptToPlacePoints(int i, int k) {
            // A point needs a cell open in both grids and wins a one-in-ten roll, up to the
            // level's quota. Because passes repeat, cells rejected in one pass can still get a
            // point in the next.
            if (GameState.wall3dTiles[i, k] == Id3d.EMPTY_3D &&
                temporaryTiles[i, k] == Id3d.EMPTY_3D &&
                random.Next(10) == 0 &&
                placedPoints < MazeBaseConstant.POINTS_PER_LEVEL[MazeBaseGameState.level]) {
                MiniGameUtil.AddEntity(Id.POINTS_3D, i, k);
                placedPoints++;
            }
        }

        /// <summary>
        /// Place keys
        /// </summary>
        /// <param name="i">x coord</param>
        /// <param name="k">z coord</param>
        private static void AttemptToPlaceKeys(int i, int k) {
            // Keys go only inside 6..14 on both axes, off the start row and start column, with a
            // one-in-three roll. They stop once the key count equals the door count; for example,
            // 2 doors allow exactly 2 keys, and 0 doors allow none.
            if (GameState.wall3dTiles[i, k] == Id3d.EMPTY_3D &&
                temporaryTiles[i, k] == Id3d.EMPTY_3D &&
                i < 15 &&
                i > 5 &&
                k < 15 &&
                k > 5 &&
                i != MazeBaseConstant.MAP_STARTING_POINT &&
                k != MazeBaseConstant.MAP_STARTING_POINT &&
                random.Next(3) == 0 &&
                placedKeys < placedDoors) {
                MiniGameUtil.AddEntity(Id.KEY_3D, i, k);
                placedKeys++;
            }
        }

        /// <summary>
        /// Place warp cores
        /// </summary>
        /// <param name="i">x coord</param>
        /// <param name="k">z coord</param>
        private static void AttemptToPlaceWarpCores(int i, int k) {
            // A core needs its cell and all eight neighbours open in the wall grid, so it sits
            // inside an open area at least 3x3. Writing WARP_CORE straight into wall3dTiles makes
            // every later neighbour fail this test, so two cores never touch. Later goal, point
            // and key placements also skip the cell.
            if (i > 0 && i < MazeBaseConstant.MAP_SIZE_INVERSE &&
                k > 0 && k < MazeBaseConstant.MAP_SIZE_INVERSE &&
                random.Next(2) == 0 &&
                GameState.wall3dTiles[i - 1, k - 1] == Id3d.EMPTY_3D &&
                GameState.wall3dTiles[i, k - 1] == Id3d.EMPTY_3D &&
                GameState.wall3dTiles[i + 1, k - 1] == Id3d.EMPTY_3D &&
                GameState.wall3dTiles[i - 1, k] == Id3d.EMPTY_3D &&
                GameState.wall3dTiles[i, k] == Id3d.EMPTY_3D &&
                GameState.wall3dTiles[i + 1, k] == Id3d.EMPTY_3D &&
                GameState.wall3dTiles[i - 1, k + 1] == Id3d.EMPTY_3D &&
                GameState.wall3dTiles[i, k + 1] == Id3d.EMPTY_3D &&
                GameState.wall3dTiles[i + 1, k + 1] == Id3d.EMPTY_3D) {
                // A tile already holding an entity, such as a point or key, is left without a
                // core.
                foreach (Entity3D e in GameState.entities3d) {
                    if (e != null && e.tileX == i && e.tileZ == k) {
                        return;
                    }
                }
                GameState.wall3dTiles[i, k] = Id3d.WARP_CORE;
                GameState.floor3dTiles[i, k] = Id3d.FLOOR_WITH_EXIT_3D;
                GameState.ceiling3dTiles[i, k] = Id3d.CEILING_WITH_UFO_3D;
            }
        }

        /// <summary>
        /// Jefferies Tubes
        /// </summary>
        private static void AttemptToPlaceJefferiesTubes() {
            // Scans interior wall cells and turns some into unlit cores that act as passages
            // through a single wall.
            for (int i = 1; i < MazeBaseConstant.MAP_SIZE_INVERSE; i++) {
                for (int k = 1; k < MazeBaseConstant.MAP_SIZE_INVERSE; k++) {
                    if (GameState.wall3dTiles[i, k] == Id3d.WALL_3D) {

                        // Flags are read from the current grid, so a tube placed earlier in this
                        // scan is no longer a wall for its later neighbours.
                        bool wallX1 = GameState.wall3dTiles[i - 1, k] == Id3d.WALL_3D;
                        bool wallX2 = GameState.wall3dTiles[i + 1, k] == Id3d.WALL_3D;
                        bool wallZ1 = GameState.wall3dTiles[i, k - 1] == Id3d.WALL_3D;
                        bool wallZ2 = GameState.wall3dTiles[i, k + 1] == Id3d.WALL_3D;
                        
                        bool passableX1 = MiniGameUtil.WallIsPassable(GameState.wall3dTiles[i - 1, k]);
                        bool passableX2 = MiniGameUtil.WallIsPassable(GameState.wall3dTiles[i + 1, k]);
                        bool passableZ1 = MiniGameUtil.WallIsPassable(GameState.wall3dTiles[i, k - 1]);
                        bool passableZ2 = MiniGameUtil.WallIsPassable(GameState.wall3dTiles[i, k + 1]);
                        
                        bool doorX1 = MiniGameUtil.WallIsDoor(GameState.wall3dTiles[i - 1, k]);
                        bool doorX2 = MiniGameUtil.WallIsDoor(GameState.wall3dTiles[i + 1, k]);
                        bool doorZ1 = MiniGameUtil.WallIsDoor(GameState.wall3dTiles[i, k - 1]);
                        bool doorZ2 = MiniGameUtil.WallIsDoor(GameState.wall3dTiles[i, k + 1]);

                        // The chance roll comes first. A cell is kept only if it has walls on both
                        // sides along one axis and, along the other axis, either both neighbours
                        // passable and not doors, or exactly one passable and that one not a door.
                        // Otherwise continue moves on to the next k.
                        if (random.Next(MazeBaseConstant.JEFFERIES_TUBE_CHANCE) == 0) {
                            // Rejection criteria
                            if (!(wallX1 && wallX2 && (passableZ1 && !doorZ1 && passableZ2 && !doorZ2 ||
                                                       !passableZ1 && passableZ2 && !doorZ2 ||
                                                       passableZ1 && !passableZ2 && !doorZ1)
                                  ||
                                  wallZ1 && wallZ2 && (passableX1 && !doorX1 && passableX2 && !doorX2 ||
                                                       !passableX1 && passableX2 && !doorX2 ||
                                                       passableX1 && !passableX2 && !doorX1))) {
                                continue;
                            }

                            // A ceiling id of 1 marks the cell as filled, so the floor and ceiling
                            // pass leaves the exit floor in place.
                            GameState.wall3dTiles[i, k] = Id3d.WARP_CORE_UNLIT;
                            GameState.floor3dTiles[i, k] = Id3d.FLOOR_WITH_EXIT_3D;
                            GameState.ceiling3dTiles[i, k] = 1;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Attempts to place a goal
        /// </summary>
        /// <param name="i">x coord</param>
        /// <param name="k">z coord</param>
        private static void AttemptToPlaceGoal(int i, int k) {
            // A goal needs a one-in-five roll and a cell open in both grids. Once goalPlaced is
            // set, later calls do nothing.
            if (!goalPlaced && 
                random.Next(5) == 0 &&
                GameState.wall3dTiles[i, k] == Id3d.EMPTY_3D &&
                temporaryTiles[i, k] == Id3d.EMPTY_3D) {
                // The goal stays outside the central region given by the NO_GOAL_WHOLE_ROOM
                // bounds.
                if (i > MazeBaseConstant.NO_GOAL_WHOLE_ROOM_MAX_BOUNDARY || 
                    i < MazeBaseConstant.NO_GOAL_WHOLE_ROOM_MIN_BOUNDARY ||
                    k > MazeBaseConstant.NO_GOAL_WHOLE_ROOM_MAX_BOUNDARY ||
                    k < MazeBaseConstant.NO_GOAL_WHOLE_ROOM_MIN_BOUNDARY) {
                    // The cell must have walls on at least three of its four sides, making it a
                    // dead end.
                    if (GameState.wall3dTiles[i - 1, k] == Id3d.WALL_3D &&
                        GameState.wall3dTiles[i + 1, k] == Id3d.WALL_3D &&
                        GameState.wall3dTiles[i, k + 1] == Id3d.WALL_3D ||
                        GameState.wall3dTiles[i - 1, k] == Id3d.WALL_3D &&
                        GameState.wall3dTiles[i + 1, k] == Id3d.WALL_3D &&
                        GameState.wall3dTiles[i, k - 1] == Id3d.WALL_3D ||
                        GameState.wall3dTiles[i, k - 1] == Id3d.WALL_3D &&
                        GameState.wall3dTiles[i, k + 1] == Id3d.WALL_3D &&
                        GameState.wall3dTiles[i + 1, k] == Id3d.WALL_3D ||
                        GameState.wall3dTiles[i, k - 1] == Id3d.WALL_3D &&
                        GameState.wall3dTiles[i, k + 1] == Id3d.WALL_3D &&
                        GameState.wall3dTiles[i - 1, k] == Id3d.WALL_3D) {
                        temporaryTiles[i, k] = Id3d.GOAL_3D;
                        goalPlaced = true;
                        // On level 0, an alien is added on the dead end's open neighbour. For
                        // example, with walls at k - 1, i - 1 and i + 1 and k + 1 open, the alien
                        // goes to (i, k + 1). If all four sides are walls, no branch matches and
                        // no alien is added.
                        if (MazeBaseGameState.level == 0) {
                            if (GameState.wall3dTiles[i, k - 1] == Id3d.WALL_3D &&
                                GameState.wall3dTiles[i, k + 1] != Id3d.WALL_3D) {
                                MiniGameUtil.AddEntity(Id.ALIEN_3D, i, k + 1);
                            } else if (GameState.wall3dTiles[i, k - 1] != Id3d.WALL_3D &&
                                       GameState.wall3dTiles[i, k + 1] == Id3d.WALL_3D) {
                                MiniGameUtil.AddEntity(Id.ALIEN_3D, i, k - 1);
                            } else if (GameState.wall3dTiles[i - 1, k] == Id3d.WALL_3D &&
                                       GameState.wall3dTiles[i + 1, k] != Id3d.WALL_3D) {
                                MiniGameUtil.AddEntity(Id.ALIEN_3D, i + 1, k);
                            } else if (GameState.wall3dTiles[i - 1, k] != Id3d.WALL_3D &&
                                       GameState.wall3dTiles[i + 1, k] == Id3d.WALL_3D) {
                                MiniGameUtil.AddEntity(Id.ALIEN_3D, i - 1, k);
                            }
                        }
                    }
                }
            }
        }
    }
}
