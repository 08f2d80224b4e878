using System.Collections.Generic;

namespace Game {
	/// <summary>
	/// The game's words in American English. They differ from the British text in spelling only,
	/// so this takes the British text and respells the words listed here.
	/// </summary>
	class TextEnUs : TextEnGb {
		private static readonly string[,] SPELLINGS = {
			{ "colour", "color" },
			{ "Colour", "Color" },
			{ "grey", "gray" },
			{ "manoeuvres", "maneuvers" },
			{ "neutralised", "neutralized" },
			{ "Refuelled", "Refueled" },
			{ "artefact", "artifact" },
			{ "fibres", "fibers" },
			{ "traveller", "traveler" },
			{ "neighbouring", "neighboring" },
			{ "centre", "center" }
		};

		public TextEnUs() {
			foreach (var key in new List<string>(texts.Keys)) {
				texts[key] = Respell(texts[key]);
			}
			Respell(tileNames);
			Respell(tileStatusNames);
			Respell(centreNames);
			Respell(colourNames);
			Respell(database);
			Respell(pirateDatabase);
		}

		private static string Respell(string text) {
			for (int i = 0; i < SPELLINGS.GetLength(0); i++) {
				text = text.Replace(SPELLINGS[i, 0], SPELLINGS[i, 1]);
			}
			return text;
		}

		private static void Respell(string[] texts) {
			for (int i = 0; i < texts.Length; i++) {
				texts[i] = Respell(texts[i]);
			}
		}

		private static void Respell(string[,] pages) {
			for (int page = 0; page < pages.GetLength(0); page++) {
				for (int line = 0; line < pages.GetLength(1); line++) {
					pages[page, line] = Respell(pages[page, line]);
				}
			}
		}
	}
}
