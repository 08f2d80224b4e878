namespace Game {
	/// <summary>
	/// Named ship add-on codes, as stored in GameState.addons.
	/// </summary>
	static class Addon {
		public const byte TRACTOR = 1;
	}
}
