namespace Game {
	/// <summary>
	/// One step of the intro fade: true blacks the screen out, false reveals it, for displayFor
	/// ticks.
	/// </summary>
	class Fade {
		public bool fadeDirection;
		public int displayFor;

		public Fade(bool fadeDirection, int displayFor) {
			this.fadeDirection = fadeDirection;
			this.displayFor = displayFor;
		}
	}
}
