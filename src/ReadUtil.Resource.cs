using System;
using System.IO;

namespace Game {
	static partial class ReadUtil {
		// The data folder is copied beside the program, so it is found from any working directory.
		static readonly string resourceRoot = Path.Combine(AppContext.BaseDirectory, "resources");

		/// <summary>
		/// Reads an image in the form the dev image editor writes: one line per pixel row, each
		/// pixel a colour 0..15 followed by a comma, and a blank field for 16, transparent. The
		/// result is indexed [x, y].
		/// </summary>
		public static short[,] LoadImage(string path) {
			string[] lines = File.ReadAllLines(Path.Combine(resourceRoot, path));
			string[][] fields = new string[lines.Length][];
			for (int y = 0; y < lines.Length; y++) {
				fields[y] = lines[y].Split(',');
			}
			// Every row ends with a comma, so the last field is left over.
			int width = lines.Length > 0 ? fields[0].Length - 1 : 0;
			short[,] image = new short[width, lines.Length];
			for (int y = 0; y < lines.Length; y++) {
				for (int x = 0; x < width; x++) {
					string field = fields[y][x].Trim();
					image[x, y] = field.Length == 0 ? (short)16 : short.Parse(field);
				}
			}
			return image;
		}

		/// <summary>
		/// Reads a scene as its lines of text, one per screen row.
		/// </summary>
		public static string[] LoadScene(string path) {
			return File.ReadAllLines(Path.Combine(resourceRoot, path));
		}
	}
}
