/*
 * Loads scenes, images, textures, item icons and the intro and cutscene descriptions into static
 * fields, all in one Load call that must run before anything reads them; until then every field is
 * null. The order inside Load matters: images are loaded first, then the objects that hold
 * references to them are built, namely textures, the building image map, the item icon table, the
 * intro slides and the cutscene slides. The intro slides also read localized text and screen sizes
 * from ProgramState, so that must be ready before Load is called.
 */
namespace Game {
	class Resource {
		/// <summary>
		/// Each image field holds the two-dimensional short array returned by ReadUtil.LoadImage
		/// and stays null until Load assigns it.
		/// </summary>
		public static short[,] title;
		public static short[,] transitionDoorTop;
		public static short[,] transitionDoorBottom;
		public static short[,] introBlank;
		public static short[,] introLeftWall;
		public static short[,] introRightWall;
		public static short[,] introScreen;
		public static short[,] introConsole;
		public static short[,] introChair;
		public static short[,] introTower;
		public static short[,] introTowerTop;
		public static short[,] introGround;
		public static short[,] introShipBig;
		public static short[,] introCloud;
		public static short[,] introLeftBridge;
		public static short[,] introRightBridge;
		public static short[,] introBridge;
		public static short[,] introBridgeConsole;
		public static short[,] introBridgeConsoleLeft;
		public static short[,] introBridgeConsoleRight;
		public static short[,] introCattoLeft;
		public static short[,] introCattoRight;
		public static short[,] introStars;
		public static short[,] introPlanet;
		public static short[,] introShipSmall;
		public static short[,] cutsceneShip;
		public static short[,] cutsceneShipExplode1;
		public static short[,] cutsceneShipExplode2;
		public static short[,] cutsceneShipExplode3;
		public static short[,] cutsceneDebris;
		public static short[,] biosphere;
		public static short[,] conduit;
		public static short[,] crystal;
		public static short[,] dwelling;
		public static short[,] explosionChamber;
		public static short[,] extractor;
		public static short[,] factory;
		public static short[,] garden;
		public static short[,] hotel;
		public static short[,] lab;
		public static short[,] mine;
		public static short[,] refinery;
		public static short[,] road;
		public static short[,] sunlightAbsorber;
		public static short[,] wall;
		public static short[,] yard;
		public static short[,] incinerator;
		public static short[,] picker;
		public static short[,] cobweb;
		public static short[,] planetSkybox;
		public static short[,] enGb;
		public static short[,] enUs;
		/// <summary>
		/// A jagged array: the outer index is an item id and each element is a whole image, so
		/// items[id] is null for any id that Load gives no icon.
		/// </summary>
		public static short[][,] items;
		/// <summary>
		/// Each scene field holds the string array returned by ReadUtil.LoadScene for one named
		/// scene file.
		/// </summary>
		public static string[] bridgeScene;
		public static string[] shipScene;
		public static string[] readyroomScene;
		public static string[] cargoBayScene;
		public static string[] engineeringScene;
		public static string[] databaseScene;
		public static string[] partsScene;
		public static string[] pirateScene;
		public static string[] addonsScene;
		public static string[] scrapScene;
		public static string[] barScene;
		public static string[] barcadeScene;
		public static string[] arcadeScene;
		public static string[] tableScene;
		public static string[] bankScene;
		public static string[] administrationScene;
		/// <summary>
		/// The fade and slide arrays are built next to each other in Load, and their numbers
		/// correspond entry for entry, as traced where they are built.
		/// </summary>
		public static Fade[] introFades;
		public static Slide[] introSlides;
		public static CutsceneSlide[] cutsceneSlides;
		/// <summary>
		/// Indexed by texture number. Of the 48 slots, Load fills 0 to 23, 25 and 26 to 46, which
		/// leaves 24 and 47 null, so a lookup of either returns null.
		/// </summary>
		public static Texture[] textures;

		/// <summary>
		/// Runs every load step in sequence. If any ReadUtil call throws, Load stops there, and
		/// every field assigned after that point stays null.
		/// </summary>
		public static void Load ()
		{
			// Nothing later in Load reads the scene arrays, so these calls do not depend on the
			// image loads that follow.
			Resource.bridgeScene = ReadUtil.LoadScene("scene/bridge");
			Resource.shipScene = ReadUtil.LoadScene("scene/ship");
			Resource.readyroomScene = ReadUtil.LoadScene("scene/readyroom");
			Resource.cargoBayScene = ReadUtil.LoadScene("scene/cargoBay");
			Resource.engineeringScene = ReadUtil.LoadScene("scene/engineering");
			Resource.databaseScene = ReadUtil.LoadScene("scene/database");
			Resource.partsScene = ReadUtil.LoadScene("scene/parts");
			Resource.pirateScene = ReadUtil.LoadScene("scene/pirate");
			Resource.addonsScene = ReadUtil.LoadScene("scene/addons");
			Resource.scrapScene = ReadUtil.LoadScene("scene/scrap");
			Resource.barScene = ReadUtil.LoadScene("scene/bar");
			Resource.barcadeScene = ReadUtil.LoadScene("scene/barcade");
			Resource.arcadeScene = ReadUtil.LoadScene("scene/arcade");
			Resource.tableScene = ReadUtil.LoadScene("scene/table");
			Resource.bankScene = ReadUtil.LoadScene("scene/bank");
			Resource.administrationScene = ReadUtil.LoadScene("scene/administration");
			// Resource names are relative paths with no extension, and the folder prefix groups
			// them, for example cutscene/ for the images that the cutscene slides at the end of
			// Load reuse.
			Resource.title = ReadUtil.LoadImage("title");
			Resource.transitionDoorTop = ReadUtil.LoadImage("transitionDoorTop");
			Resource.transitionDoorBottom = ReadUtil.LoadImage("transitionDoorBottom");
			Resource.cutsceneShip = ReadUtil.LoadImage("cutscene/ship");
			Resource.cutsceneShipExplode1 = ReadUtil.LoadImage("cutscene/shipExplode1");
			Resource.cutsceneShipExplode2 = ReadUtil.LoadImage("cutscene/shipExplode2");
			Resource.cutsceneShipExplode3 = ReadUtil.LoadImage("cutscene/shipExplode3");
			Resource.cutsceneDebris = ReadUtil.LoadImage("cutscene/debris");
			// These structure images are the same arrays the BUILDING_IMAGES map receives further
			// down, so they must be loaded before those Add calls.
			Resource.biosphere = ReadUtil.LoadImage("structure/biosphere");
			Resource.conduit = ReadUtil.LoadImage("structure/conduit");
			Resource.crystal = ReadUtil.LoadImage("structure/crystal");
			Resource.dwelling = ReadUtil.LoadImage("structure/dwelling");
			Resource.explosionChamber = ReadUtil.LoadImage("structure/explosionChamber");
			Resource.extractor = ReadUtil.LoadImage("structure/extractor");
			Resource.factory = ReadUtil.LoadImage("structure/factory");
			Resource.garden = ReadUtil.LoadImage("structure/garden");
			Resource.hotel = ReadUtil.LoadImage("structure/hotel");
			Resource.lab = ReadUtil.LoadImage("structure/lab");
			Resource.mine = ReadUtil.LoadImage("structure/mine");
			Resource.refinery = ReadUtil.LoadImage("structure/refinery");
			Resource.road = ReadUtil.LoadImage("structure/road");
			Resource.sunlightAbsorber = ReadUtil.LoadImage("structure/sunlightAbsorber");
			Resource.wall = ReadUtil.LoadImage("structure/wall");
			Resource.yard = ReadUtil.LoadImage("structure/yard");
			Resource.incinerator = ReadUtil.LoadImage("structure/incinerator");
			Resource.picker = ReadUtil.LoadImage("structure/picker");
			// The cobweb image sits under item/ but is kept in its own field rather than in the
			// items table built below.
			Resource.cobweb = ReadUtil.LoadImage("item/cobweb");
			Resource.planetSkybox = ReadUtil.LoadImage("texture/planet");
			Resource.enGb = ReadUtil.LoadImage("flags/en-gb");
			Resource.enUs = ReadUtil.LoadImage("flags/en-us");

			// Texture slots are filled with literal indices: walls at 0 to 21, entity textures at
			// 22, 23 and 25, floors at 26 to 39 and ceilings at 40 to 46. Reusing an index would
			// silently replace the earlier texture, and an index of 48 or more would throw.
			Resource.textures = new Texture[48];
			// Every texture is given 32 and 32 and a material constant; only the material differs
			// between entries, chosen per file as diffuse, reflective or emissive.
			Resource.textures[0] = new Texture(ReadUtil.LoadImage("texture/wall/stationWall"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[1] = new Texture(ReadUtil.LoadImage("texture/wall/stationDoorClosed"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[2] = new Texture(ReadUtil.LoadImage("texture/wall/stationWindow"),
				32, 32, Constant.MATERIAL_REFLECTIVE);
			Resource.textures[3] = new Texture(ReadUtil.LoadImage("texture/wall/stationGrating"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[4] = new Texture(ReadUtil.LoadImage("texture/wall/stationDisplay"),
				32, 32, Constant.MATERIAL_EMISSIVE);
			Resource.textures[5] = new Texture(ReadUtil.LoadImage("texture/wall/stationDoorOpen"),
				32, 32, Constant.MATERIAL_REFLECTIVE);
			Resource.textures[6] = new Texture(ReadUtil.LoadImage("texture/wall/stationShopFront"),
				32, 32, Constant.MATERIAL_REFLECTIVE);
			Resource.textures[7] = new Texture(ReadUtil.LoadImage("texture/wall/stationCounter"),
				32, 32, Constant.MATERIAL_EMISSIVE);
			Resource.textures[8] = new Texture(ReadUtil.LoadImage("texture/wall/stationShip"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[9] = new Texture(ReadUtil.LoadImage("texture/wall/stationBank"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[10] = new Texture(ReadUtil.LoadImage("texture/wall/stationScratchedWindow"),
				32, 32, Constant.MATERIAL_REFLECTIVE);
			Resource.textures[11] = new Texture(ReadUtil.LoadImage("texture/wall/stationScratchedClosedDoor"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[12] = new Texture(ReadUtil.LoadImage("texture/wall/stationPirateDisplay"),
				32, 32, Constant.MATERIAL_EMISSIVE);
			Resource.textures[13] = new Texture(ReadUtil.LoadImage("texture/wall/stationCounterClosed"),
				32, 32, Constant.MATERIAL_EMISSIVE);
			Resource.textures[14] = new Texture(ReadUtil.LoadImage("texture/wall/mazeWall"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[15] = new Texture(ReadUtil.LoadImage("texture/wall/mazeGoal"),
				32, 32, Constant.MATERIAL_EMISSIVE);
			Resource.textures[16] = new Texture(ReadUtil.LoadImage("texture/wall/mazeMap"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[17] = new Texture(ReadUtil.LoadImage("texture/wall/mazeDoorClosed"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[18] = new Texture(ReadUtil.LoadImage("texture/wall/mazeDoorOpen"),
				32, 32, Constant.MATERIAL_EMISSIVE);
			Resource.textures[19] = new Texture(ReadUtil.LoadImage("texture/wall/mazeJefferiesTube"),
				32, 32, Constant.MATERIAL_EMISSIVE);
			Resource.textures[20] = new Texture(ReadUtil.LoadImage("texture/wall/mazeCoreSurround"),
				32, 32, Constant.MATERIAL_EMISSIVE);
			Resource.textures[21] = new Texture(ReadUtil.LoadImage("texture/wall/mazeCoreInterior1"),
				32, 32, Constant.MATERIAL_REFLECTIVE);
			// The animated flag and second frame are set on the object created just above, so
			// these lines must follow its constructor. The second frame is a bare image array, not
			// a separate Texture, and it takes no slot of its own.
			Resource.textures[21].animated = true;
			Resource.textures[21].secondFrame = ReadUtil.LoadImage("texture/wall/mazeCoreInterior2");

			// Floors start at 26. The NW, NE, SW and SE variants of blue metal take 32 to 35 and
			// those of green metal take 36 to 39, four per colour in that order.
			Resource.textures[26] = new Texture(ReadUtil.LoadImage("texture/floor/blueMetal"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[27] = new Texture(ReadUtil.LoadImage("texture/floor/greenMetal"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[28] = new Texture(ReadUtil.LoadImage("texture/floor/redMetal"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[29] = new Texture(ReadUtil.LoadImage("texture/floor/purpleMetal"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[30] = new Texture(ReadUtil.LoadImage("texture/floor/goldMetal"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[31] = new Texture(ReadUtil.LoadImage("texture/floor/grate"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[32] = new Texture(ReadUtil.LoadImage("texture/floor/blueMetalNW"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[33] = new Texture(ReadUtil.LoadImage("texture/floor/blueMetalNE"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[34] = new Texture(ReadUtil.LoadImage("texture/floor/blueMetalSW"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[35] = new Texture(ReadUtil.LoadImage("texture/floor/blueMetalSE"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[36] = new Texture(ReadUtil.LoadImage("texture/floor/greenMetalNW"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[37] = new Texture(ReadUtil.LoadImage("texture/floor/greenMetalNE"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[38] = new Texture(ReadUtil.LoadImage("texture/floor/greenMetalSW"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[39] = new Texture(ReadUtil.LoadImage("texture/floor/greenMetalSE"),
				32, 32, Constant.MATERIAL_DIFFUSE);

			// Ceilings take 40 to 46, with the metal corner variants at 43 to 46 in the same NW,
			// NE, SW, SE order as the floors.
			Resource.textures[40] = new Texture(ReadUtil.LoadImage("texture/ceiling/metal"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[41] = new Texture(ReadUtil.LoadImage("texture/ceiling/window"),
				32, 32, Constant.MATERIAL_REFLECTIVE);
			Resource.textures[42] = new Texture(ReadUtil.LoadImage("texture/ceiling/grate"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[43] = new Texture(ReadUtil.LoadImage("texture/ceiling/metalNW"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[44] = new Texture(ReadUtil.LoadImage("texture/ceiling/metalNE"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[45] = new Texture(ReadUtil.LoadImage("texture/ceiling/metalSW"),
				32, 32, Constant.MATERIAL_DIFFUSE);
			Resource.textures[46] = new Texture(ReadUtil.LoadImage("texture/ceiling/metalSE"),
				32, 32, Constant.MATERIAL_DIFFUSE);

			// The entity textures are assigned after the ceilings in code, but their indices 22,
			// 23 and 25 sit between walls and floors; slot 24 is never assigned and stays null.
			Resource.textures[22] = new Texture(ReadUtil.LoadImage("texture/entity/mazePoints"),
				32, 32, Constant.MATERIAL_REFLECTIVE);
			Resource.textures[23] = new Texture(ReadUtil.LoadImage("texture/entity/mazeBaddy"),
				32, 32, Constant.MATERIAL_REFLECTIVE);
			// Same two-frame setup as slot 21: the flag and second frame are set after the
			// constructor has run.
			Resource.textures[23].animated = true;
			Resource.textures[23].secondFrame = ReadUtil.LoadImage("texture/entity/mazeBaddy2");
			Resource.textures[25] = new Texture(ReadUtil.LoadImage("texture/entity/mazeKey"),
				32, 32, Constant.MATERIAL_REFLECTIVE);

			// Maps each building tile constant to an image field loaded above; the unqualified
			// names are Resource's own static fields, so these calls must come after those loads
			// or they would add null images. Load adds these entries every time it runs and never
			// clears the map first.
			Constant.BUILDING_IMAGES.Add(Constant.TILE_PARK, yard);
			Constant.BUILDING_IMAGES.Add(Constant.TILE_PATH, road);
			Constant.BUILDING_IMAGES.Add(Constant.TILE_CONDUIT, conduit);
			Constant.BUILDING_IMAGES.Add(Constant.TILE_WALL, wall);
			Constant.BUILDING_IMAGES.Add(Constant.TILE_GARDEN, garden);
			Constant.BUILDING_IMAGES.Add(Constant.TILE_DWELLING, dwelling);
			Constant.BUILDING_IMAGES.Add(Constant.TILE_SUNLIGHT_ABSORBER, sunlightAbsorber);
			Constant.BUILDING_IMAGES.Add(Constant.TILE_EXPLOSION_CHAMBER, explosionChamber);
			Constant.BUILDING_IMAGES.Add(Constant.TILE_MINE, mine);
			Constant.BUILDING_IMAGES.Add(Constant.TILE_EXTRACTOR, extractor);
			Constant.BUILDING_IMAGES.Add(Constant.TILE_REFINERY, refinery);
			Constant.BUILDING_IMAGES.Add(Constant.TILE_FACTORY, factory);
			Constant.BUILDING_IMAGES.Add(Constant.TILE_BIOSPHERE, biosphere);
			Constant.BUILDING_IMAGES.Add(Constant.TILE_HOTEL, hotel);
			Constant.BUILDING_IMAGES.Add(Constant.TILE_LAB, lab);
			Constant.BUILDING_IMAGES.Add(Constant.TILE_CRYSTAL, crystal);
			Constant.BUILDING_IMAGES.Add(Constant.TILE_INCINERATOR, incinerator);
			Constant.BUILDING_IMAGES.Add(Constant.TILE_PICKER, picker);

			// Item icons are indexed directly by item id constant, so every ITEM_ constant must be
			// below 256. Ids without an icon stay null, and drawing code must handle that.
			Resource.items = new short[256][,];
			// Each icon is stored at the index given by its ITEM_ constant; if two constants
			// shared a value, the later assignment would replace the earlier icon without any
			// error.
			Resource.items[Constant.ITEM_LITHROGEN] = ReadUtil.LoadImage("item/lithrogen");
			Resource.items[Constant.ITEM_CALCYGEN] = ReadUtil.LoadImage("item/calcygen");
			Resource.items[Constant.ITEM_POTANIUM] = ReadUtil.LoadImage("item/potanium");
			Resource.items[Constant.ITEM_RANIUM] = ReadUtil.LoadImage("item/ranium");
			Resource.items[Constant.ITEM_CHRONC] = ReadUtil.LoadImage("item/chronc");
			Resource.items[Constant.ITEM_COBRON] = ReadUtil.LoadImage("item/cobron");
			Resource.items[Constant.ITEM_IRD] = ReadUtil.LoadImage("item/ird");
			Resource.items[Constant.ITEM_NIPPER] = ReadUtil.LoadImage("item/nipper");
			Resource.items[Constant.ITEM_SUBALT] = ReadUtil.LoadImage("item/subalt");
			Resource.items[Constant.ITEM_GOMIUM] = ReadUtil.LoadImage("item/gomium");
			Resource.items[Constant.ITEM_NITYGEN] = ReadUtil.LoadImage("item/nitygen");
			Resource.items[Constant.ITEM_SILITZ] = ReadUtil.LoadImage("item/silitz");
			Resource.items[Constant.ITEM_SUSNIC] = ReadUtil.LoadImage("item/susnic");
			Resource.items[Constant.ITEM_LETIN] = ReadUtil.LoadImage("item/letin");
			Resource.items[Constant.ITEM_OXORINE] = ReadUtil.LoadImage("item/oxorine");
			Resource.items[Constant.ITEM_PLASNON] = ReadUtil.LoadImage("item/plasnon");
			Resource.items[Constant.ITEM_LITHROGEN_CANISTER] = ReadUtil.LoadImage("item/lithrogenCanister");
			Resource.items[Constant.ITEM_CONDENSED_CALCYGEN] = ReadUtil.LoadImage("item/condensedCalcygen");
			Resource.items[Constant.ITEM_POTANIUM_LATTICE] = ReadUtil.LoadImage("item/potaniumLattice");
			Resource.items[Constant.ITEM_POWDERED_RANIUM] = ReadUtil.LoadImage("item/powderedRanium");
			Resource.items[Constant.ITEM_CHRONC_BAR] = ReadUtil.LoadImage("item/chroncBar");
			Resource.items[Constant.ITEM_REFINED_COBRON] = ReadUtil.LoadImage("item/refinedCobron");
			Resource.items[Constant.ITEM_IRD_BAR] = ReadUtil.LoadImage("item/irdBar");
			Resource.items[Constant.ITEM_NIPPER_BAR] = ReadUtil.LoadImage("item/nipperBar");
			Resource.items[Constant.ITEM_SUBALT_BAR] = ReadUtil.LoadImage("item/subaltBar");
			Resource.items[Constant.ITEM_GOMIUM_BAR] = ReadUtil.LoadImage("item/gomiumBar");
			Resource.items[Constant.ITEM_NITYGEN_CANISTER] = ReadUtil.LoadImage("item/nitygenCanister");
			Resource.items[Constant.ITEM_SILITZ_PELLETS] = ReadUtil.LoadImage("item/silitzPellets");
			Resource.items[Constant.ITEM_REFINED_SUSNIC] = ReadUtil.LoadImage("item/refinedSusnic");
			Resource.items[Constant.ITEM_LETIN_BAR] = ReadUtil.LoadImage("item/letinBar");
			Resource.items[Constant.ITEM_OXORINE_CANISTER] = ReadUtil.LoadImage("item/oxorineCanister");
			Resource.items[Constant.ITEM_METEOR] = ReadUtil.LoadImage("item/meteor");
			Resource.items[Constant.ITEM_SILIRD] = ReadUtil.LoadImage("item/silird");
			Resource.items[Constant.ITEM_CALRON] = ReadUtil.LoadImage("item/calron");
			Resource.items[Constant.ITEM_ORGANICS] = ReadUtil.LoadImage("item/organics");
			Resource.items[Constant.ITEM_LIFE_FORMS] = ReadUtil.LoadImage("item/lifeForms");
			Resource.items[Constant.ITEM_JUICE] = ReadUtil.LoadImage("item/juice");
			Resource.items[Constant.ITEM_FLUFF] = ReadUtil.LoadImage("item/fluff");
			Resource.items[Constant.ITEM_ENRICHED_RANIUM] = ReadUtil.LoadImage("item/enrichedRanium");
			Resource.items[Constant.ITEM_SUPPORT] = ReadUtil.LoadImage("item/support");
			Resource.items[Constant.ITEM_CRAYONS] = ReadUtil.LoadImage("item/crayons");
			Resource.items[Constant.ITEM_PLATING] = ReadUtil.LoadImage("item/plating");
			Resource.items[Constant.ITEM_CONDUCTOR] = ReadUtil.LoadImage("item/conductor");
			Resource.items[Constant.ITEM_SUNLIGHT_CUP] = ReadUtil.LoadImage("item/sunlightCup");
			Resource.items[Constant.ITEM_VALUABLES] = ReadUtil.LoadImage("item/valuables");
			Resource.items[Constant.ITEM_FUEL] = ReadUtil.LoadImage("item/fuel");
			Resource.items[Constant.ITEM_GLASS] = ReadUtil.LoadImage("item/glass");
			Resource.items[Constant.ITEM_POISON] = ReadUtil.LoadImage("item/poison");
			Resource.items[Constant.ITEM_SOFT_PLATING] = ReadUtil.LoadImage("item/softPlating");
			Resource.items[Constant.ITEM_PLASNON_CANISTER] = ReadUtil.LoadImage("item/plasnonCanister");
			Resource.items[Constant.ITEM_STIFF_FIBRES] = ReadUtil.LoadImage("item/stiffFibres");
			Resource.items[Constant.ITEM_HARD_PLATING] = ReadUtil.LoadImage("item/hardPlating");
			Resource.items[Constant.ITEM_GEMSTONE] = ReadUtil.LoadImage("item/gemstone");
			Resource.items[Constant.ITEM_URCHIN] = ReadUtil.LoadImage("item/urchin");
			Resource.items[Constant.ITEM_SOCKS] = ReadUtil.LoadImage("item/socks");
			Resource.items[Constant.ITEM_RECORD] = ReadUtil.LoadImage("item/record");
			Resource.items[Constant.ITEM_SHIP] = ReadUtil.LoadImage("item/ship");
			Resource.items[Constant.ITEM_RELIC] = ReadUtil.LoadImage("item/relic");
			Resource.items[Constant.ITEM_437] = ReadUtil.LoadImage("item/437");
			Resource.items[Constant.ITEM_SCROLLS] = ReadUtil.LoadImage("item/scrolls");
			Resource.items[Constant.ITEM_BEANDOG] = ReadUtil.LoadImage("item/beandog");
			Resource.items[Constant.ITEM_FOSSIL] = ReadUtil.LoadImage("item/fossil");
			Resource.items[Constant.ITEM_TRASH] = ReadUtil.LoadImage("item/trash");
			Resource.items[Constant.ITEM_BLADE] = ReadUtil.LoadImage("item/blade");
			Resource.items[Constant.ITEM_ROBUDDY] = ReadUtil.LoadImage("item/robuddy");
			Resource.items[Constant.ITEM_FOOTPRINT] = ReadUtil.LoadImage("item/footprint");
			Resource.items[Constant.ITEM_FLAG] = ReadUtil.LoadImage("item/flag");

			// The intro images must be loaded here, before introSlides is built, because each
			// SlidePuppet below receives the field's current value when it is constructed;
			// building the slides first would hand them null. The same loaded image, such as
			// introChair or introConsole, is passed to many puppets instead of being loaded again.
			Resource.introBlank = ReadUtil.LoadImage("intro/blank");
			Resource.introLeftWall = ReadUtil.LoadImage("intro/leftWall");
			Resource.introRightWall = ReadUtil.LoadImage("intro/rightWall");
			Resource.introScreen = ReadUtil.LoadImage("intro/screen");
			Resource.introConsole = ReadUtil.LoadImage("intro/console");
			Resource.introChair = ReadUtil.LoadImage("intro/chair");
			Resource.introTower = ReadUtil.LoadImage("intro/tower");
			Resource.introTowerTop = ReadUtil.LoadImage("intro/towerTop");
			Resource.introGround = ReadUtil.LoadImage("intro/ground");
			Resource.introShipBig = ReadUtil.LoadImage("intro/shipBig");
			Resource.introCloud = ReadUtil.LoadImage("intro/cloud");
			Resource.introLeftBridge = ReadUtil.LoadImage("intro/leftBridge");
			Resource.introRightBridge = ReadUtil.LoadImage("intro/rightBridge");
			Resource.introBridge = ReadUtil.LoadImage("intro/bridge");
			Resource.introBridgeConsole = ReadUtil.LoadImage("intro/bridgeConsole");
			Resource.introBridgeConsoleLeft = ReadUtil.LoadImage("intro/bridgeConsoleLeft");
			Resource.introBridgeConsoleRight = ReadUtil.LoadImage("intro/bridgeConsoleRight");
			Resource.introCattoLeft = ReadUtil.LoadImage("intro/cattoLeft");
			Resource.introCattoRight = ReadUtil.LoadImage("intro/cattoRight");
			Resource.introStars = ReadUtil.LoadImage("intro/stars");
			Resource.introPlanet = ReadUtil.LoadImage("intro/planet");
			Resource.introShipSmall = ReadUtil.LoadImage("intro/shipSmall");

			// Nine entries alternate true and false, starting and ending with true. Every true
			// entry carries 50, and the false entries carry 550, 400, 250 and 450. Each false
			// value is 50 less than the final argument of the matching scene slide in introSlides
			// (600, 450, 300 and 500), and the leading slide's 50 matches the first true entry, so
			// changing one of these numbers without its partner breaks that correspondence.
			Resource.introFades = new Fade[] {
				new Fade(true, 50),
				new Fade(false, 550),
				new Fade(true, 50),
				new Fade(false, 400),
				new Fade(true, 50),
				new Fade(false, 250),
				new Fade(true, 50),
				new Fade(false, 450),
				new Fade(true, 50)
			};

			// Five slides. The first is built from Constant.NOTHING and 50 alone; each of the
			// other four gets a kind constant, three strings, a text position, a puppet array and
			// a final number. The last slide passes empty strings and Constant.NOTHING for both
			// positions. The GetText lookups, the padding concatenations and the sums such as
			// ProgramState.midScreenX - 12 and ProgramState.screenHeight - 14 are evaluated once,
			// here, so ProgramState must already hold its text and screen sizes, and later changes
			// to them do not reach these arguments.
			Resource.introSlides = new Slide[] {
				new Slide(Constant.NOTHING, 50),
				new Slide(
					Constant.INTRO_SLIDE_EMPTY ,
					ProgramState.text.GetText("intro0_0") + Constant.SLIDE_DIALOUGE_PADDING,
					ProgramState.text.GetText("intro0_1") + Constant.SLIDE_DIALOUGE_PADDING,
					ProgramState.text.GetText("intro0_2"),
					ProgramState.midScreenX - 12,
					ProgramState.screenHeight - 14,
					new SlidePuppet[]{
						new SlidePuppet(Resource.introBlank, 16, 16, -0.05f, 0f),
						new SlidePuppet(Resource.introLeftWall, 32, 16, -0.05f, 0f),
						new SlidePuppet(Resource.introRightWall, 128, 16, -0.05f, 0f),
						new SlidePuppet(Resource.introScreen, 64, 16, -0.05f, 0f),
					    new SlidePuppet(Resource.introConsole, 56, 32, -0.075f, 0f),
					    new SlidePuppet(Resource.introChair, 60, 35, -0.08f, 0f),
					    new SlidePuppet(Resource.introChair, 70, 35, -0.08f, 0f),
					    new SlidePuppet(Resource.introConsole, 54, 37, -0.1f, 0f),
					    new SlidePuppet(Resource.introChair, 58, 40, -0.105f, 0f),
					    new SlidePuppet(Resource.introChair, 68, 40, -0.105f, 0f),
					    new SlidePuppet(Resource.introConsole, 80, 32, -0.075f, 0f),
					    new SlidePuppet(Resource.introChair, 84, 35, -0.08f, 0f),
					    new SlidePuppet(Resource.introChair, 94, 35, -0.08f, 0f),
					    new SlidePuppet(Resource.introConsole, 78, 37, -0.1f, 0f),
					    new SlidePuppet(Resource.introChair, 82, 40, -0.105f, 0f),
					    new SlidePuppet(Resource.introChair, 92, 40, -0.105f, 0f),
					    new SlidePuppet(Resource.introConsole, 116, 32, -0.075f, 0f),
					    new SlidePuppet(Resource.introChair, 122, 35, -0.08f, 0f),
					    new SlidePuppet(Resource.introChair, 132, 35, -0.08f, 0f),
					    new SlidePuppet(Resource.introConsole, 134, 37, -0.1f, 0f),
					    new SlidePuppet(Resource.introChair, 140, 40, -0.105f, 0f),
					    new SlidePuppet(Resource.introChair, 150, 40, -0.105f, 0f),
					    new SlidePuppet(Resource.introConsole, 140, 32, -0.075f, 0f),
					    new SlidePuppet(Resource.introChair, 146, 35, -0.08f, 0f),
					    new SlidePuppet(Resource.introChair, 156, 35, -0.08f, 0f),
					    new SlidePuppet(Resource.introConsole, 158, 37, -0.1f, 0f),
					    new SlidePuppet(Resource.introChair, 164, 40, -0.105f, 0f),
					    new SlidePuppet(Resource.introChair, 174, 40, -0.105f, 0f),
					},
					600
				),
				new Slide(
					Constant.INTRO_SLIDE_TOWER,
					Constant.SLIDE_DIALOUGE_PADDING,
					Constant.SLIDE_DIALOUGE_PADDING,
					ProgramState.text.GetText("intro1_0"),
					ProgramState.midScreenX - 8,
					ProgramState.screenHeight - 14,
					new SlidePuppet[]{
						new SlidePuppet(Resource.introGround, 16, 48, 0f, -0.04f),
				        new SlidePuppet(Resource.introCloud, 96, 20, -0.1f, -0.04f),
				        new SlidePuppet(Resource.introCloud, 16, 30, -0.1f, -0.08f),
				        new SlidePuppet(Resource.introTowerTop, 18, 48, 0f, -0.1f),
				        new SlidePuppet(Resource.introTower, 18, 64, 0f, -0.1f),
				        new SlidePuppet(Resource.introTower, 18, 80, 0f, -0.1f),
				        new SlidePuppet(Resource.introTower, 18, 96, 0f, -0.1f),
				        new SlidePuppet(Resource.introTower, 18, 112, 0f, -0.1f),
				        new SlidePuppet(Resource.introShipBig, 40, 70, 0f, -0.2f, true)
					},
					450
				),
				new Slide(
					Constant.SLIDE_EMPTY,
					Constant.SLIDE_DIALOUGE_PADDING ,
					ProgramState.text.GetText("intro2_0"),
					"",
					ProgramState.midScreenX - 12,
					ProgramState.screenHeight - 14,
				        new SlidePuppet[]{
				            new SlidePuppet(Resource.introBridge, 0, 0),
				            new SlidePuppet(Resource.introBridge, 64, 0),
				            new SlidePuppet(Resource.introBridge, 0, 32),
				            new SlidePuppet(Resource.introBridge, 64, 32),
				            new SlidePuppet(Resource.introBridgeConsoleLeft, 4, 13),
				            new SlidePuppet(Resource.introBridgeConsoleLeft, 20, 12),
				            new SlidePuppet(Resource.introBridgeConsole, 36, 12),
				            new SlidePuppet(Resource.introBridgeConsole, 52, 12),
				            new SlidePuppet(Resource.introBridgeConsole, 68, 12),
				            new SlidePuppet(Resource.introBridgeConsoleRight, 84, 12),
				            new SlidePuppet(Resource.introBridgeConsoleRight, 100, 13),
				            new SlidePuppet(Resource.introCattoLeft, 72, 20, 0f, 0f, true),
				            new SlidePuppet(Resource.introLeftBridge, 25, 24),
				            new SlidePuppet(Resource.introRightBridge, 60, 24),
				            new SlidePuppet(Resource.introChair, 57, 30, 0f, 0f, true),
				            new SlidePuppet(Resource.introChair, 31, 32, 0f, 0f, true),
				            new SlidePuppet(Resource.introChair, 82, 32, 0f, 0f, true),
				            new SlidePuppet(Resource.introCattoLeft, 57, 27, 0f, 0f, true),
				            new SlidePuppet(Resource.introCattoLeft, 31, 29, 0f, 0f, true),
				            new SlidePuppet(Resource.introCattoRight, 82, 29, 0f, 0f, true)
				        },
				        300
				),
				new Slide(
				          Constant.SLIDE_EMPTY, "", "", "",
				          Constant.NOTHING,
				          Constant.NOTHING,
				          new SlidePuppet[]{
				              new SlidePuppet(Resource.introStars, 16, 16),
				              new SlidePuppet(Resource.introPlanet, 16, 28, -0.04f, 0.04f),
				              new SlidePuppet(Resource.introShipSmall, 32, 40, 0.04f, -0.02f)
				          },
				          500
				),
			};

			// Three cutscene slides. The middle one uses the overload that takes three images,
			// passing the explosion frames in the order 1, 2, 3, while the other two take a single
			// image each. All of them use cutscene images loaded near the top of Load, which is
			// why those loads must come before this array.
			Resource.cutsceneSlides = new CutsceneSlide[] {
				new CutsceneSlide(Constant.CUTSCENE_DIALOUGE, "", "", "", Resource.cutsceneShip, 10),
				new CutsceneSlide(Constant.CUTSCENE_NARRATIVE, "POW", "", "", Resource.cutsceneShipExplode1, Resource.cutsceneShipExplode2, Resource.cutsceneShipExplode3, 20),
				new CutsceneSlide(Constant.CUTSCENE_DIALOUGE, "...", "", "", Resource.cutsceneDebris, 5)
		};
		}
	}
}
