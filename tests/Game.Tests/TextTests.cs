using System.Collections.Generic;
using System.IO;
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

		[Fact]
		public void EveryTileIdAndDatabaseLineHasText() {
			foreach (var text in LANGUAGES) {
				for (int id = 0; id < 256; id++) {
					Assert.False(string.IsNullOrEmpty(text.GetTileName((byte)id)), text.GetType().Name + " tile " + id);
					Assert.False(string.IsNullOrEmpty(text.GetCentreName((byte)id)), text.GetType().Name + " centre " + id);
				}
				foreach (var lines in new[] { text.database, text.pirateDatabase }) {
					foreach (var line in lines) {
						Assert.NotNull(line);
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
