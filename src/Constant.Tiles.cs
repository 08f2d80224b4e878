using System.Collections.Generic;

namespace Game {
	/// <summary>
	/// Tile and item ids, the build and repair menus, the loot table and the glyphs and colours
	/// of the cosmos, system and body views. Tiles and items share one byte id space.
	/// </summary>
	static partial class Constant {
		// The buildings. Each id is the tile its BUILD_MENU row places; park, path and conduit
		// are ground tiles, the rest are air tiles.
		public const byte TILE_WALL = 93;
		public const byte TILE_GARDEN = 94;
		public const byte TILE_MINE = 105;
		public const byte TILE_EXTRACTOR = 106;
		public const byte TILE_REFINERY = 107;
		public const byte TILE_FACTORY = 108;
		public const byte TILE_PARK = 109;
		public const byte TILE_SUNLIGHT_ABSORBER = 110;
		public const byte TILE_EXPLOSION_CHAMBER = 111;
		public const byte TILE_INCINERATOR = 112;
		public const byte TILE_PICKER = 113;
		public const byte TILE_DWELLING = 121;
		public const byte TILE_BIOSPHERE = 122;
		public const byte TILE_HOTEL = 123;
		public const byte TILE_LAB = 124;
		public const byte TILE_CRYSTAL = 126;
		public const byte TILE_PATH = 192;
		public const byte TILE_CONDUIT = 196;

		// Raw resources: the deposit grounds 1-16 and the items they give.
		public const byte ITEM_LITHROGEN = 1;
		public const byte ITEM_CALCYGEN = 2;
		public const byte ITEM_POTANIUM = 3;
		public const byte ITEM_RANIUM = 4;
		public const byte ITEM_CHRONC = 5;
		public const byte ITEM_COBRON = 6;
		public const byte ITEM_IRD = 7;
		public const byte ITEM_NIPPER = 8;
		public const byte ITEM_SUBALT = 9;
		public const byte ITEM_GOMIUM = 10;
		public const byte ITEM_NITYGEN = 11;
		public const byte ITEM_SILITZ = 12;
		public const byte ITEM_SUSNIC = 13;
		public const byte ITEM_LETIN = 14;
		public const byte ITEM_OXORINE = 15;
		public const byte ITEM_PLASNON = 16;
		// Refined resources: the refinery turns raw id n into n + 31.
		public const byte ITEM_LITHROGEN_CANISTER = 32;
		public const byte ITEM_CONDENSED_CALCYGEN = 33;
		public const byte ITEM_POTANIUM_LATTICE = 34;
		public const byte ITEM_POWDERED_RANIUM = 35;
		public const byte ITEM_CHRONC_BAR = 36;
		public const byte ITEM_REFINED_COBRON = 37;
		public const byte ITEM_IRD_BAR = 38;
		public const byte ITEM_NIPPER_BAR = 39;
		public const byte ITEM_SUBALT_BAR = 40;
		public const byte ITEM_GOMIUM_BAR = 41;
		public const byte ITEM_NITYGEN_CANISTER = 42;
		public const byte ITEM_SILITZ_PELLETS = 43;
		public const byte ITEM_REFINED_SUSNIC = 44;
		public const byte ITEM_LETIN_BAR = 45;
		public const byte ITEM_OXORINE_CANISTER = 46;
		public const byte ITEM_METEOR = 47;
		// The refinery's two blends: ird with silitz, cobron with calcygen.
		public const byte ITEM_SILIRD = 64;
		public const byte ITEM_CALRON = 65;
		// Machine input and the bio-factory's products.
		public const byte ITEM_ORGANICS = 127;
		public const byte ITEM_LIFE_FORMS = 128;
		public const byte ITEM_JUICE = 129;
		public const byte ITEM_FLUFF = 130;
		public const byte ITEM_ENRICHED_RANIUM = 131;
		public const byte ITEM_SUPPORT = 132;
		public const byte ITEM_CRAYONS = 133;
		public const byte ITEM_PLATING = 134;
		public const byte ITEM_CONDUCTOR = 135;
		public const byte ITEM_SUNLIGHT_CUP = 136;
		public const byte ITEM_VALUABLES = 137;
		public const byte ITEM_FUEL = 138;
		public const byte ITEM_GLASS = 139;
		public const byte ITEM_POISON = 140;
		public const byte ITEM_SOFT_PLATING = 141;
		public const byte ITEM_PLASNON_CANISTER = 142;
		public const byte ITEM_STIFF_FIBRES = 143;
		public const byte ITEM_HARD_PLATING = 144;
		public const byte ITEM_GEMSTONE = 145;
		// Collectibles, kept in GameState.collectibles rather than the inventory.
		public const byte ITEM_URCHIN = 240;
		public const byte ITEM_SOCKS = 241;
		public const byte ITEM_RECORD = 242;
		public const byte ITEM_SHIP = 243;
		public const byte ITEM_RELIC = 244;
		public const byte ITEM_437 = 245;
		public const byte ITEM_SCROLLS = 246;
		public const byte ITEM_BEANDOG = 247;
		public const byte ITEM_FOSSIL = 248;
		public const byte ITEM_TRASH = 249;
		public const byte ITEM_BLADE = 250;
		public const byte ITEM_ROBUDDY = 251;
		public const byte ITEM_FOOTPRINT = 252;
		public const byte ITEM_FLAG = 253;

		/// <summary>
		/// The build menu, in the order it lists. Costs are rows of [item id, amount].
		/// </summary>
		public static readonly BuildTemplate[] BUILD_MENU = {
			new BuildTemplate(TILE_PATH, new byte[,] { { ITEM_PLATING, 1 } }),
			new BuildTemplate(TILE_CONDUIT, new byte[,] { { ITEM_PLATING, 1 }, { ITEM_CONDUCTOR, 1 } }),
			new BuildTemplate(TILE_PARK, new byte[,] { { ITEM_PLATING, 1 } }),
			new BuildTemplate(TILE_WALL, new byte[,] { { ITEM_PLATING, 2 } }),
			new BuildTemplate(TILE_DWELLING, new byte[,] { { ITEM_SUPPORT, 1 }, { ITEM_PLATING, 2 } }),
			new BuildTemplate(TILE_GARDEN, new byte[,] { { ITEM_POTANIUM, 2 } }),
			new BuildTemplate(TILE_SUNLIGHT_ABSORBER, new byte[,] { { ITEM_SUNLIGHT_CUP, 1 }, { ITEM_CONDUCTOR, 1 } }),
			new BuildTemplate(TILE_EXPLOSION_CHAMBER, new byte[,] { { ITEM_SUPPORT, 1 }, { ITEM_SOFT_PLATING, 2 } }),
			new BuildTemplate(TILE_MINE, new byte[,] { { ITEM_SUPPORT, 2 }, { ITEM_PLATING, 2 }, { ITEM_CONDUCTOR, 1 } }),
			new BuildTemplate(TILE_EXTRACTOR, new byte[,] { { ITEM_SUPPORT, 2 }, { ITEM_SOFT_PLATING, 2 }, { ITEM_CONDUCTOR, 1 } }),
			new BuildTemplate(TILE_REFINERY, new byte[,] { { ITEM_PLATING, 4 }, { ITEM_CONDUCTOR, 2 }, { ITEM_POTANIUM, 2 } }),
			new BuildTemplate(TILE_FACTORY, new byte[,] { { ITEM_IRD_BAR, 2 }, { ITEM_SILITZ_PELLETS, 2 }, { ITEM_CONDUCTOR, 2 } }),
			new BuildTemplate(TILE_INCINERATOR, new byte[,] { { ITEM_CHRONC_BAR, 2 }, { ITEM_PLATING, 1 } }),
			new BuildTemplate(TILE_PICKER, new byte[,] { { ITEM_NIPPER_BAR, 2 }, { ITEM_SUPPORT, 1 } }),
			new BuildTemplate(TILE_BIOSPHERE, new byte[,] { { ITEM_GLASS, 4 }, { ITEM_ORGANICS, 4 } }),
			new BuildTemplate(TILE_HOTEL, new byte[,] { { ITEM_HARD_PLATING, 2 }, { ITEM_SOFT_PLATING, 4 }, { ITEM_VALUABLES, 2 } }),
			new BuildTemplate(TILE_LAB, new byte[,] { { ITEM_ENRICHED_RANIUM, 2 }, { ITEM_GLASS, 2 }, { ITEM_CONDUCTOR, 2 } }),
			new BuildTemplate(TILE_CRYSTAL, new byte[,] { { ITEM_GEMSTONE, 1 }, { ITEM_POWDERED_RANIUM, 4 } })
		};

		/// <summary>
		/// What mending each ship damage costs. tile holds the damage code: 1 cosmos drive,
		/// 2 system drive, 3 comms, 4 telepopper.
		/// </summary>
		public static readonly BuildTemplate[] REPAIR_MENU = {
			new BuildTemplate(1, new byte[,] { { ITEM_PLATING, 4 }, { ITEM_CONDUCTOR, 2 } }),
			new BuildTemplate(2, new byte[,] { { ITEM_PLATING, 2 }, { ITEM_SUPPORT, 2 } }),
			new BuildTemplate(3, new byte[,] { { ITEM_CONDUCTOR, 3 } }),
			new BuildTemplate(4, new byte[,] { { ITEM_SOFT_PLATING, 2 }, { ITEM_CONDUCTOR, 1 } })
		};

		/// <summary>
		/// The preview image of each building, filled by Resource.Load.
		/// </summary>
		public static readonly Dictionary<byte, short[,]> BUILDING_IMAGES = new Dictionary<byte, short[,]>();

		/// <summary>
		/// Loot from a grabbed wreck: rows of item id, exclusive upper bound of the amount, and
		/// the cumulative upper bound of a 0-99 roll.
		/// </summary>
		public static readonly int[,] MATERIAL_LOOT_TABLE = {
			{ ITEM_PLATING, 6, 30 },
			{ ITEM_SUPPORT, 4, 50 },
			{ ITEM_CONDUCTOR, 4, 65 },
			{ ITEM_SOFT_PLATING, 4, 80 },
			{ ITEM_SUNLIGHT_CUP, 3, 90 },
			{ ITEM_HARD_PLATING, 3, 97 },
			{ ITEM_GEMSTONE, 2, 100 }
		};

		/// <summary>
		/// The glyph of a system's centre object by system type.
		/// </summary>
		public static readonly Dictionary<int, char> CENTRE_CHARACTERS = new Dictionary<int, char> {
			{ 0, '☼' }, { 1, '·' }, { 2, '○' }, { 3, '@' }, { 4, '*' }, { 5, '°' }, { 6, '%' },
			{ 7, ' ' }, { 8, '☼' }, { 9, '☼' }, { 10, '☼' }, { 11, '☼' }, { 12, '☼' },
			{ 13, '✶' }, { 14, '✶' }, { 15, '✶' }, { 16, '✶' }, { 17, '●' }, { 18, '◘' },
			{ 19, '◘' }, { 20, '◘' }, { 21, '◙' }, { 22, '◙' }, { 23, '◙' }, { 24, '◙' }
		};

		/// <summary>
		/// The glyph of a system body by entity type.
		/// </summary>
		public static readonly Dictionary<int, char> ENTITY_CHARACTERS = new Dictionary<int, char> {
			{ 0, '?' }, { 1, '•' }, { 2, 'o' }, { 3, 'O' }, { 4, '◎' }, { 5, '¤' },
			{ 6, '►' }, { 7, '♯' }, { 8, '§' }, { 9, 'Ω' }
		};

		/// <summary>
		/// The colours of the flag a player can put on a system; 0 is no flag.
		/// </summary>
		public static readonly short[] FLAG_COLOURS = { 0, 12, 14, 10, 11, 9, 13, 15 };
	}
}
