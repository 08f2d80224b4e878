using System.Collections.Generic;

namespace Game {
	/// <summary>
	/// The words of one language. Every screen asks ProgramState.text for them by key, so the
	/// subclasses fill the same keys, ids and page shapes.
	/// </summary>
	abstract class Text {
		protected Dictionary<string, string> texts;
		protected string[] tileNames;
		protected string[] tileStatusNames;
		protected string[] centreNames;
		protected string[] colourNames;
		public string[,] database;
		public string[,] pirateDatabase;

		/// <summary>
		/// The text of a key. An unknown key answers with the key itself.
		/// </summary>
		public string GetText(string key) {
			return texts.TryGetValue(key, out var text) ? text : key;
		}

		/// <summary>
		/// The name of a tile or item id; every id from 0 to 255 has one.
		/// </summary>
		public string GetTileName(byte id) {
			return tileNames[id];
		}

		/// <summary>
		/// The word shown after the name of the air tile under the cursor, for statuses 0 to 9.
		/// </summary>
		public string GetTileStatusName(byte status) {
			return tileStatusNames[status];
		}

		/// <summary>
		/// The name of what sits at the centre of a system of the given type; every type has one.
		/// </summary>
		public string GetCentreName(byte systemType) {
			return centreNames[systemType];
		}

		/// <summary>
		/// The name of a colour of the 16-colour palette. A config file may hold another number,
		/// which is shown as it is.
		/// </summary>
		public string GetColourName(short colour) {
			return colour >= 0 && colour < colourNames.Length ? colourNames[colour] : colour.ToString();
		}
	}
}
