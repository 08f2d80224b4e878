namespace Game {
	/// <summary>
	/// One row of a station shop menu: the item it trades and the base prices, which
	/// GameUtil.AdjustBuyPrice and AdjustSellPrice change per station. A BuyPrice of -1 means the
	/// shop only buys this item from the player.
	/// </summary>
	internal class ShopItem {
		public byte ItemId { get; }
		public int BuyPrice { get; }
		public int SellPrice { get; }

		public ShopItem(byte itemId, int buyPrice, int sellPrice) {
			ItemId = itemId;
			BuyPrice = buyPrice;
			SellPrice = sellPrice;
		}
	}
}
