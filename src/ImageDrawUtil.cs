namespace Game {
	/// <summary>
	/// Draws images, scenes, character frames, the spinner, flags and the dev palette. Images are
	/// short[x, y] with two pixel rows per character cell, drawn as half blocks; a pixel outside
	/// 0..15 (16 by custom) is transparent.
	/// </summary>
	static class ImageDrawUtil {
		static bool Opaque(short pixel) {
			return pixel >= 0 && pixel < 16;
		}

		/// <summary>
		/// Draws the image with its top left at cell (x, y). A null image draws nothing.
		/// </summary>
		public static void DrawImage(short[,] image, int x, int y) {
			if (image == null) return;
			int w = image.GetLength(0), h = image.GetLength(1);
			for (int i = 0; i < w; i++) {
				for (int j = 0; j < h; j += 2) {
					short top = image[i, j];
					short bottom = j + 1 < h ? image[i, j + 1] : (short)16;
					if (!Opaque(top) && !Opaque(bottom)) continue;
					int cx = x + i, cy = y + j / 2;
					if (cx < 0 || cy < 0 || cx >= ProgramState.screenWidth || cy >= ProgramState.screenHeight) continue;
					// A transparent half keeps the colour that is already in that half of the cell.
					ColouredChar cell = Graphics2D.GetCell(cx, cy);
					short oldTop = cell.Character == '▀' ? cell.FrontColour : cell.BackColour;
					short oldBottom = cell.Character == '▄' ? cell.FrontColour : cell.BackColour;
					Graphics2D.DrawCharacter(Opaque(top) ? top : oldTop, Opaque(bottom) ? bottom : oldBottom, '▀', cx, cy);
				}
			}
		}

		/// <summary>
		/// Copies the image into the buffer with its top left at pixel (x, y), skipping
		/// transparent pixels.
		/// </summary>
		public static void BufferImage(short[,] buffer, short[,] image, int x, int y) {
			if (buffer == null || image == null) return;
			for (int i = 0; i < image.GetLength(0); i++)
				for (int j = 0; j < image.GetLength(1); j++)
					if (Opaque(image[i, j]) && x + i >= 0 && y + j >= 0 && x + i < buffer.GetLength(0) && y + j < buffer.GetLength(1))
						buffer[x + i, y + j] = image[i, j];
		}

		/// <summary>
		/// Fills the buffer with one colour.
		/// </summary>
		public static void WipeBuffer(short[,] buffer, short colour) {
			if (buffer == null) return;
			for (int i = 0; i < buffer.GetLength(0); i++)
				for (int j = 0; j < buffer.GetLength(1); j++)
					buffer[i, j] = colour;
		}

		/// <summary>
		/// Draws a text-art scene, one line a row, from the top left of the screen. Spaces are
		/// see-through unless seeThrough is false.
		/// </summary>
		public static void DrawScene(string[] scene, bool seeThrough = true) {
			if (scene == null) return;
			for (int y = 0; y < scene.Length; y++) {
				string line = scene[y];
				for (int x = 0; x < line.Length; x++) {
					if (line[x] == ' ') {
						if (!seeThrough) Graphics2D.DrawCharacter(7, 0, ' ', x, y);
					}
					else Graphics2D.DrawCharacter(7, line[x], x, y);
				}
				if (!seeThrough)
					for (int x = line.Length; x < ProgramState.screenWidth; x++) Graphics2D.DrawCharacter(7, 0, ' ', x, y);
			}
		}

		/// <summary>
		/// A character portrait, 7 columns by 5 rows. There is no portrait art, so every frame is
		/// the same blank placeholder.
		/// </summary>
		public static void DrawCharacterFrame(byte frame, int x, int y) {
			Graphics2D.DrawRoundedBox(8, x, y, x + 6, y + 4);
		}

		/// <summary>
		/// A 12-frame spinner, 5 columns by 3 rows, following ProgramState.loadingSpinner: a dot
		/// going round a ring.
		/// </summary>
		public static void DrawLoadingSpinner(int x, int y) {
			int[] ringX = { 2, 3, 4, 4, 4, 3, 2, 1, 0, 0, 0, 1 };
			int[] ringY = { 0, 0, 0, 1, 2, 2, 2, 2, 2, 1, 0, 0 };
			for (int i = 0; i < 12; i++) {
				bool lit = i == ProgramState.loadingSpinner;
				Graphics2D.DrawCharacter(lit ? (short)15 : (short)8, lit ? '●' : '·', x + ringX[i], y + ringY[i]);
			}
		}

		/// <summary>
		/// The flag image of a language.
		/// </summary>
		public static void DrawFlag(string language, int x, int y) {
			DrawImage(language == "en-us" ? Resource.enUs : Resource.enGb, x, y);
		}

		/// <summary>
		/// The 17 colours of the dev image editor, colour c on row 10 + c beside column 0; 16 is
		/// transparent and drawn as a checker.
		/// </summary>
		public static void DrawDevColourSwatch() {
			for (short c = 0; c < 16; c++) {
				Graphics2D.DrawCharacter(c, c, '█', 1, 10 + c);
				Graphics2D.DrawCharacter(c, c, '█', 2, 10 + c);
			}
			Graphics2D.DrawCharacter(7, 8, '▚', 1, 26);
			Graphics2D.DrawCharacter(7, 8, '▚', 2, 26);
		}
	}
}
