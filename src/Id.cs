namespace Game {
	/// <summary>
	/// Entity types of the 3D view. Each value is the slot of the sprite's texture in
	/// Resource.textures.
	/// </summary>
	static class Id {
		public const byte POINTS_3D = 22;
		public const byte ALIEN_3D = 23;
		public const byte KEY_3D = 25;
	}
}
