/*
 * Holds the whole game session as static fields on one class, so every part of the program reads
 * and writes the same values without passing them between methods. Many byte fields start at
 * Constant.NOTHING and many int fields start at -1, which keeps a value outside the normal index
 * range until something real is stored. Several arrays and object references start null and must
 * be assigned before use. The single method returns the newest transmission and copes with a null
 * or empty list.
 */
using System;
using System.Collections.Generic;

namespace Game {
	class GameState {
		public static byte perspective = 0;
		public static byte location = 0;
		public static byte storyPoint = 0;
		public static byte[] addons = new byte[4]; // stores what add-ons are built on ship
		public static byte[] damages = new byte[4]; // stores what dammage the ship has taken
		public static byte[] collectibles = new byte[16];
		/// <summary>
		/// Twelve rows of two bytes each, addressed as crew[i, 0] and crew[i, 1] with i from 0 to
		/// 11; any other row index throws.
		/// </summary>
		public static byte[,] crew = new byte[12, 2];
		public static short[,] inventory = new short[30, 2]; // stores all items on the ship, first layer is item id and the second is quantity
		/// <summary>
		/// Both start at -1, which is below every valid array index, so using either as an index
		/// before it is set would throw.
		/// </summary>
		public static int inSystem = -1;
		public static int inEntity = -1;
		/// <summary>
		/// Sixteen slots that all start null, so readers must allow for lines that were never
		/// written.
		/// </summary>
		public static string[] captainsLog = new string[16];
		public static byte transientGroundTile = 0;
		public static byte transientAirTile = 0;
		public static byte transientAirStatus = 0;

		public static bool buildUnlimited = false;
		public static bool buildMenuOpen = false;
		public static bool captainsLogOpen = false;
		public static bool transmissionsOpen = false;
		public static bool flashTransmission = false;
		public static bool suppliedMineFlag = false;
		public static bool suppliedRefineryFlag = false;
		public static bool vibrate = false;
		public static bool flipSide = false;

		public static bool atLeastOneCosmosExists = false;
		public static bool systemAvailable = false;
		public static bool bodyAvailable = false;
		public static bool bodyHasTerraformer = false;
		public static bool bodyHasEnergyFunnel = false;
		public static bool actionStations = false;
		public static bool destructionSystemOn = false;
		public static bool shields = false;
		public static bool drawRamLines = false;
		public static bool drawEvasion = false;
		public static bool energyFunnelZoomedIn = false;

		public static bool recalculating3dGeometry = false;
		public static bool activeTilesDirty = false;
		public static bool justGenerated;

		/// <summary>
		/// Constant.NOTHING initializes byte fields here and an int field further down, so its
		/// value must fit in a byte for these initializers to compile.
		/// </summary>
		public static byte buildChoice = Constant.NOTHING;
		public static byte room = 5;
		public static byte page = Constant.NOTHING;
		public static byte captainsLogLine = 0;
		public static byte tileFrame = 0;
		public static byte fluidFrameX = 0;
		public static byte fluidFrameZ = 0;
		public static byte menuChoice = 0;
		public static byte cargoChoice = 0;
		public static byte damageChoice = 0;
		public static byte introSlide;
		public static byte introFade;
		public static byte seekingLocation;
		public static byte seekingPerspective;
		public static byte encounterCountdown = Constant.NOTHING;
		public static byte energyFunnelFired = Constant.NOTHING;
		public static byte shipDirection = 0;
		public static byte userInterface = Constant.NOTHING;
		public static byte destructionCode = Constant.NOTHING;
		public static byte destructionCountdown = Constant.NOTHING;
		public static byte lookingAtCollectible = Constant.NOTHING;
		public static byte player3dDirection;
		public static byte cutscene;
		public static byte cutsceneSlide = 0;

		/// <summary>
		/// The planet and gas giant maps are 320 by 80, twice the moon map's 160 by 40 in each
		/// dimension, which gives four times the cells (25600 against 6400).
		/// </summary>
		public static bool[,] moonCloudMap = new bool[160, 40];
		public static bool[,] planetCloudMap = new bool[320, 80];
		public static bool[,] gasGiantCloudMap = new bool[320, 80];
		/// <summary>
		/// Not allocated here; both stay null until something assigns them, so any read before that
		/// throws.
		/// </summary>
		public static bool[,] fogMap3d;
		public static bool[,] floodFillMap;

		public static byte detail3dLevel;
		public static byte lastLeftBridgeChatIndex = Constant.NOTHING;
		public static byte lastRightBridgeChatIndex = Constant.NOTHING;

		public static short mineTick = 0;
		public static short cosmosTick = 0;
		public static short cutsceneFrame = 0;
		public static short stationFloorLightColourOverride;
		public static short stationFloorDarkColourOverride;
		public static short engineColour;
		public static short introFrame = 0;
		public static short bridgeDrawOffsetX = 0;
		public static short bridgeDrawOffsetY;

		public static int gasGiantAngle = 0;
		public static int systemCount = 0;
		public static int lastParticle = 0;
		public static int lastDustParticle = 0;
		public static int lastCoronaParticle = 0;
		public static int cosmosPosX; // in entities
		public static int cosmosPosZ;
		public static int systemPosX; // in tiles
		public static int systemPosZ;
		public static int bodyPosX;
		public static int bodyPosZ;
		public static int chits = 0;
		public static int bankChits = 0;
		public static int visitedSystems;
		public static int rockBlasterHighScore; // in chits
		public static int bankTransactionSize = 1;
		public static int lastSystem = 0;
		public static int lastEntity = 0;
		public static int viewingTransmission = 0;
		/// <summary>
		/// This and several int fields below start at -1; each needs a sign check before it is used
		/// as an array index.
		/// </summary>
		public static int wormHoleTargetSystem = -1;
		public static int lintorianSystem;
		public static int beeboopSystem;
		public static int grogSystem;
		public static int target3DAngleFrom = -1;
		public static int target3DAngleTo = -1;
		public static int petroop;
		public static int maxPetroop;
		public static int fine; // in chits
		public static int energyFunnelFiredPosX;
		public static int energyFunnelFiredPosY;
		public static int energyFunnelAimSystem = -1;
		public static int energyFunnelAimEntity = -1;
		public static int energyFunnelDrawToX;
		public static int checkForSuperStructureX = -1;
		public static int checkForSuperStructureZ = -1;
		public static int tileCount3d = 0;
		public static int entityCount3d = 0;
		public static int firstUnusedActiveTile;
		public static int lastActiveTile;
		public static int floodFillResets;
		public static int jobIndex = -1;
		public static int highlightedCosmos;
		public static int activeTileTick = 0;
		public static int orbitAngle;

		public static long transmissionStaticUpdate = 0;
		public static int transientPlayerTileX;
		public static int transientPlayerTileZ;
		public static long cosmosClock;
		public static long lastCountdownTime;
		/// <summary>
		/// Starts at -1, unlike the other long timestamps beside it, which start at 0 either
		/// explicitly or by default.
		/// </summary>
		public static long lastBridgeMessageTime = -1;
		public static long lastFutonJoke = 0;

		public static float wormAngle = 0f;
		public static float wormHoleAngle = 0;
		public static float pulsarAngle = 0;
		public static float galaxyAngle;
		public static float windowScale;
		public static float centreScale = 1f;

		public static double camera3dX = 0;
		public static double camera3dY = 0;
		public static double camera3dZ = 0;
		public static double camera3dAngleX = 0;
		public static double camera3dAngleY = 0;

		public static string cosmosName;
		public static string cosmosReadout;
		public static string desiredCosmosName;
		public static string headline;

		/// <summary>
		/// Six lines per side, all null at start.
		/// </summary>
		public static string[] leftBridgeChat = new string[6];
		public static string[] rightBridgeChat = new string[6];

		public static System menuSystem;
		public static Entity menuPlanet;
		public static Map3D currentMap;
		public static Map3D spaceStationMap;
		public static Map3D pirateSpaceStationMap;
		/// <summary>
		/// Each particle array has exactly 64 slots, so any index kept for them must stay within 0
		/// to 63; storing past 63 throws.
		/// </summary>
		public static Particle[] particles = new Particle[64];
		public static DustParticle[] dustParticles = new DustParticle[64];
		public static CoronaParticle[] coronaParticles = new CoronaParticle[64];
		/// <summary>
		/// Not sized here; these stay null until assigned.
		/// </summary>
		public static Entity3D[] entities3d;
		public static ActiveTile[] activeTiles;
		public static CosmosInfo[] cosmosInfos;

		public static bool playerDataObfuscated;
		public static bool transitionCinematics;

		/// <summary>
		/// An int field set from the same Constant.NOTHING that the byte fields above use, so a
		/// comparison against NOTHING works the same for both types.
		/// </summary>
		public static int targetEntity = Constant.NOTHING;
		public static int lastSystemPosX = 0;
		public static int lastSystemPosZ = 0;
		public static int lastBodyPosX = 0;
		public static int lastBodyPosZ = 0;
		public static int evasionAngle;
		public static int player3dX;
		public static int player3dZ;
		public static int camPosX = 0;
		public static int camPosZ = 0;

		public static double fov;
		public static double fovOverlap;
		public static double doubleFov;
		public static double animatedFlatSampleU;
		public static double animatedFlatSampleV;
		public static double stationTorusAngle;

		public static short[,] wall3dTiles;
		public static short[,] floor3dTiles;
		public static short[,] ceiling3dTiles;
		public static short[,] bufferedIntroImage;
		public static short[,] fadeImage;

		public static Transmission conversation;
		public static List<Transmission> transmissions;
		public static ShopItem[] currentMenu;
		public static System[] systems;

		/// <summary>
		/// Returns the last element of the list, which is the most recently added one, or null when
		/// the list is null or has no entries, so callers must check the result for null.
		/// </summary>
		public static Transmission GetLastTransmission ()
		{
			// The null test runs first, so Count is never read on a null list; Count < 1 covers
			// the empty case. With three entries the method returns transmissions[2].
			if (transmissions == null || transmissions.Count < 1)
				return null;

			return transmissions [transmissions.Count - 1];
		}
	}
}
