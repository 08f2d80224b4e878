namespace Game {
	/// <summary>
	/// A small set of codes kept as value slots in a byte array (addons, damages,
	/// collectibles). A slot holding 0 is empty.
	/// </summary>
	static class AttributeUtil {
		public static bool Contains(byte[] set, byte value) {
			foreach (byte slot in set) {
				if (slot == value) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Writes the value into the first empty slot. A full set stays as it is.
		/// </summary>
		public static void Add(byte[] set, byte value) {
			for (int i = 0; i < set.Length; i++) {
				if (set[i] == 0) {
					set[i] = value;
					return;
				}
			}
		}

		public static void Remove(byte[] set, byte value) {
			for (int i = 0; i < set.Length; i++) {
				if (set[i] == value) {
					set[i] = 0;
					return;
				}
			}
		}
	}
}
