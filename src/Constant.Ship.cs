namespace Game {
	/// <summary>
	/// Ship and station constants: the shop menus, the add-on shop rows, the bar's job offers and
	/// the words printed on floating scrap.
	/// </summary>
	static partial class Constant {
		/// <summary>
		/// Drinks, small goods and pets sold at the station bar.
		/// </summary>
		public static readonly ShopItem[] BAR_MENU = {
			new ShopItem(ITEM_JUICE, 15, 8),
			new ShopItem(ITEM_ORGANICS, 10, 5),
			new ShopItem(ITEM_CRAYONS, 20, 10),
			new ShopItem(ITEM_SUNLIGHT_CUP, 40, 20),
			new ShopItem(ITEM_FLUFF, 30, 15),
			new ShopItem(ITEM_LIFE_FORMS, 90, 45),
		};

		/// <summary>
		/// Building and ship parts sold at the parts shop (odd station entities).
		/// </summary>
		public static readonly ShopItem[] PARTS_MENU = {
			new ShopItem(ITEM_PLATING, 20, 10),
			new ShopItem(ITEM_SUPPORT, 25, 12),
			new ShopItem(ITEM_CONDUCTOR, 30, 15),
			new ShopItem(ITEM_GLASS, 25, 12),
			new ShopItem(ITEM_SOFT_PLATING, 30, 15),
			new ShopItem(ITEM_HARD_PLATING, 60, 30),
			new ShopItem(ITEM_STIFF_FIBRES, 45, 22),
			new ShopItem(ITEM_FUEL, 50, 25),
		};

		/// <summary>
		/// Raw and refined materials traded at the scrapyard; the rarer finds it only buys.
		/// </summary>
		public static readonly ShopItem[] SCRAP_MENU = {
			new ShopItem(ITEM_POTANIUM, 10, 5),
			new ShopItem(ITEM_RANIUM, 15, 7),
			new ShopItem(ITEM_IRD, 12, 6),
			new ShopItem(ITEM_IRD_BAR, 30, 15),
			new ShopItem(ITEM_CHRONC_BAR, 30, 15),
			new ShopItem(ITEM_SILITZ_PELLETS, 35, 17),
			new ShopItem(ITEM_LETIN_BAR, 35, 17),
			new ShopItem(ITEM_METEOR, -1, 40),
			new ShopItem(ITEM_SILIRD, -1, 60),
			new ShopItem(ITEM_CALRON, -1, 60),
		};

		/// <summary>
		/// Goods traded at a pirate port's hideout.
		/// </summary>
		public static readonly ShopItem[] PIRATE_MENU = {
			new ShopItem(ITEM_LIFE_FORMS, 80, 40),
			new ShopItem(ITEM_POISON, 70, 35),
			new ShopItem(ITEM_ENRICHED_RANIUM, 120, 60),
			new ShopItem(ITEM_VALUABLES, 150, 75),
			new ShopItem(ITEM_GEMSTONE, 200, 100),
			new ShopItem(ITEM_FUEL, 40, 30),
		};

		/// <summary>
		/// Rows of [add-on id, price] in the order the add-on shop labels them: grabber (1), worm
		/// hole (2), pink, mint and cyan thrusters (3, 5, 4), zoom drive (6) and radiation
		/// compensator (7).
		/// </summary>
		public static readonly int[,] ADDONS_MENU = {
			{ 1, 500 },
			{ 2, 1500 },
			{ 3, 250 },
			{ 5, 250 },
			{ 4, 250 },
			{ 6, 1000 },
			{ 7, 750 },
		};

		/// <summary>
		/// Bar job offers, rows of [item id, amount, species of the delegate, reward in chits,
		/// rating raised on hand-in: 0 science, 1 tourism, 2 production].
		/// </summary>
		public static readonly short[,] WORK_OPTIONS = {
			{ ITEM_IRD_BAR, 5, 1, 300, 2 },
			{ ITEM_JUICE, 10, 2, 300, 1 },
			{ ITEM_GLASS, 4, 3, 200, 0 },
			{ ITEM_CRAYONS, 6, 4, 240, 1 },
			{ ITEM_PLATING, 12, 5, 400, 2 },
			{ ITEM_LIFE_FORMS, 2, 6, 350, 0 },
			{ ITEM_CONDUCTOR, 8, 7, 400, 0 },
		};

		/// <summary>
		/// Short words painted on floating scrap, shown two to a piece in a box about 12 columns
		/// wide on the bridge viewscreen.
		/// </summary>
		public static readonly string[] RANDOM_SCRAP_STRINGS = {
			"THIS WAY UP",
			"FRAGILE",
			"NO STEP",
			"KEEP CLEAR",
			"DANGER",
			"CARGO 7B",
			"DO NOT OPEN",
			"AIRLOCK",
			"EXHAUST",
			"HULL PLATE",
		};
	}
}
