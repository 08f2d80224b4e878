namespace Game {
	/// <summary>
	/// Stand-in for Unity's console front end. Processor.ProcessFromUnity calls Quit once the program
	/// has stopped; without the engine there is no host to hand back to, so this ends the process.
	/// </summary>
	static class UnityConsole {
		public static void Quit() {
			global::System.Environment.Exit(0);
		}
	}
}
