namespace Game {
	/// <summary>
	/// What the list of saves shows for one save: its name, the version that wrote it and the
	/// date it was written.
	/// </summary>
	class CosmosInfo {
		public string PrettyName { get; set; }
		public string Version { get; set; }
		public string PrettyDate { get; set; }
		/// <summary>
		/// When the save was written, used to sort the list.
		/// </summary>
		public global::System.DateTime Date { get; set; }
	}
}
