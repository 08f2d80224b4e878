namespace Game {
	/// <summary>
	/// Named entity types. The body code mostly uses the literal numbers.
	/// </summary>
	static class EntityType {
		public const byte PLANET = 3;
	}
}
