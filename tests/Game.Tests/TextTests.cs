using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xunit;

namespace Game {
	/// <summary>
	/// The game's texts in both languages: the language switch, and a text for every key, id and
	/// page the code asks for.
	/// </summary>
	public class TextTests {
		private static readonly Text[] LANGUAGES = { new TextEnGb(), new TextEnUs() };

		[Fact]
		public void SwitchingLanguageChangesSpelling() {
			InitialisationUtil.SwitchLanguage("en-us");
			Assert.Equal("en-us", ProgramState.language);
			Assert.Contains("color", ProgramState.text.GetText("neutralInterfaceColour"));

			// Any other code falls back to en-gb.
			InitialisationUtil.SwitchLanguage("xx");
			Assert.Equal("en-gb", ProgramState.language);
			Assert.Equal((byte)0, ProgramState.languageSelector);
			Assert.Contains("colour", ProgramState.text.GetText("neutralInterfaceColour"));
		}

		[Fact]
		public void EveryLiteralKeyInSourceHasText() {
			var keys = new HashSet<string>();
			foreach (var file in Directory.GetFiles(SourceFolder(), "*.cs", SearchOption.AllDirectories)) {
				foreach (Match match in Regex.Matches(File.ReadAllText(file), @"GetText\s*\(\s*""([^""]+)""\s*\)")) {
					keys.Add(match.Groups[1].Value);
				}
			}
			Assert.True(keys.Count > 300);
			AssertKnown(keys);
		}

		[Fact]
		public void EveryComputedKeyHasText() {
			var keys = new List<string>(Constant.LINUX_OPTIONS);
			keys.AddRange(Constant.WINDOWS_OPTIONS);
			keys.AddRange(Constant.LANGUAGES);
			for (byte i = 0; i < 25; i++) {
				keys.Add("patronConversation" + i);
				keys.Add("bar" + (i % 6));
				keys.Add(ProgramUtil.GetDirectionName((byte)(i % 8)));
				keys.Add(ProgramUtil.GetDetail3dName((byte)(i % 3)));
			}
			AssertKnown(keys);
		}

		/// <summary>
		/// Every tile and item id the code names, builds, repairs with or sells has its own name
		/// rather than the "Unknown" that fills the unused ids, and every database page has a
		/// title and fits the kiosk: 15 lines of at most 58 columns.
		/// </summary>
		[Fact]
		public void EveryTileIdInUseIsNamedAndDatabasePagesFitTheKiosk() {
			var ids = new List<byte>();
			foreach (var field in typeof(Constant).GetFields()) {
				if (field.IsLiteral && field.FieldType == typeof(byte) && (field.Name.StartsWith("ITEM_") || field.Name.StartsWith("TILE_"))) {
					ids.Add((byte)field.GetValue(null));
				}
			}
			Assert.True(ids.Count > 80);
			foreach (var template in Constant.BUILD_MENU) {
				ids.Add(template.tile);
			}
			// A repair row's tile is the damage it mends; only its resources are ids.
			foreach (var template in Constant.BUILD_MENU.Concat(Constant.REPAIR_MENU)) {
				for (int r = 0; r < template.resources.GetLength(0); r++) {
					ids.Add(template.resources[r, 0]);
				}
			}
			foreach (var item in Constant.BAR_MENU.Concat(Constant.PARTS_MENU).Concat(Constant.SCRAP_MENU).Concat(Constant.PIRATE_MENU)) {
				ids.Add(item.ItemId);
			}
			foreach (var text in LANGUAGES) {
				foreach (byte id in ids) {
					Assert.True(text.GetTileName(id) != "Unknown", text.GetType().Name + " has no name for tile " + id);
				}
				foreach (var pages in new[] { text.database, text.pirateDatabase }) {
					Assert.True(pages.GetLength(1) <= 15);
					for (int page = 0; page < pages.GetLength(0); page++) {
						Assert.False(string.IsNullOrEmpty(pages[page, 0]), text.GetType().Name + " database page " + page + " has no title");
						for (int line = 0; line < pages.GetLength(1); line++) {
							Assert.True(pages[page, line].Length <= 58, text.GetType().Name + ": " + pages[page, line]);
						}
					}
				}
			}
		}

		/// <summary>
		/// A known key answers with its own text; an unknown one only echoes the key.
		/// </summary>
		private static void AssertKnown(IEnumerable<string> keys) {
			foreach (var text in LANGUAGES) {
				foreach (var key in keys) {
					var value = text.GetText(key);
					Assert.False(string.IsNullOrEmpty(value) || value == key, text.GetType().Name + " has no text for " + key);
				}
			}
		}

		private static string SourceFolder([CallerFilePath] string testFile = "") {
			return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", "..", "src"));
		}
	}
}
