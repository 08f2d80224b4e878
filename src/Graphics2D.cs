using System;
using System.Text;

namespace Game {
	/// <summary>
	/// The screen buffer and everything that draws into it. Colours are the 16 console colours in
	/// ConsoleColor order. End points are inclusive and every call clips to the screen. Render
	/// writes the buffer to the terminal with ANSI escape sequences.
	/// </summary>
	static class Graphics2D {
		static ColouredChar[,] buffer = new ColouredChar[0, 0];
		static ColouredChar[,] shown = new ColouredChar[0, 0];
		static readonly StringBuilder frame = new();

		/// <summary>
		/// The ANSI colour number for each ConsoleColor in 0..7 (and 8..15 in the bright range).
		/// </summary>
		static readonly int[] ansi = { 0, 4, 2, 6, 1, 5, 3, 7 };

		static bool OnScreen(int x, int y) {
			return x >= 0 && y >= 0 && x < buffer.GetLength(0) && y < buffer.GetLength(1);
		}

		static void Set(short front, short back, char character, int x, int y) {
			if (!OnScreen(x, y)) return;
			if (front >= 0 && front < 16) buffer[x, y].FrontColour = front;
			if (back >= 0 && back < 16) buffer[x, y].BackColour = back;
			buffer[x, y].Character = character;
		}

		/// <summary>
		/// Blanks every cell, and sizes the buffer to the screen.
		/// </summary>
		public static void ClearScreenBuffer() {
			if (buffer.GetLength(0) != ProgramState.screenWidth || buffer.GetLength(1) != ProgramState.screenHeight)
				buffer = new ColouredChar[ProgramState.screenWidth, ProgramState.screenHeight];
			for (int x = 0; x < buffer.GetLength(0); x++)
				for (int y = 0; y < buffer.GetLength(1); y++)
					buffer[x, y] = new ColouredChar { Character = ' ', FrontColour = 7, BackColour = 0 };
		}

		/// <summary>
		/// Reads one cell back (for the image drawer and the tests).
		/// </summary>
		public static ColouredChar GetCell(int x, int y) {
			return OnScreen(x, y) ? buffer[x, y] : new ColouredChar { Character = ' ', FrontColour = 7 };
		}

		/// <summary>
		/// Writes the frame to the terminal in one write. With the Linux terminal refresh on, the
		/// whole screen is written every frame; otherwise only the cells that changed.
		/// </summary>
		public static void Render() {
			int w = buffer.GetLength(0), h = buffer.GetLength(1);
			bool full = ProgramState.refreshLinuxTerminalOnDraw || shown.GetLength(0) != w || shown.GetLength(1) != h;
			if (full && (shown.GetLength(0) != w || shown.GetLength(1) != h)) shown = new ColouredChar[w, h];
			frame.Clear();
			frame.Append("\x1b[?25l");
			int front = -1, back = -1;
			for (int y = 0; y < h; y++) {
				bool placed = false;
				for (int x = 0; x < w; x++) {
					ColouredChar c = buffer[x, y];
					if (!full && c.Equals(shown[x, y])) {
						placed = false;
						continue;
					}
					shown[x, y] = c;
					if (!placed) {
						frame.Append("\x1b[").Append(y + 1).Append(';').Append(x + 1).Append('H');
						placed = true;
					}
					if (c.FrontColour != front) {
						front = c.FrontColour;
						frame.Append("\x1b[").Append((front < 8 ? 30 : 90) + ansi[front & 7]).Append('m');
					}
					if (c.BackColour != back) {
						back = c.BackColour;
						frame.Append("\x1b[").Append((back < 8 ? 40 : 100) + ansi[back & 7]).Append('m');
					}
					frame.Append(c.Character < ' ' ? ' ' : c.Character);
				}
			}
			Console.Out.Write(frame);
			Console.Out.Flush();
		}

		static void Text(string text, short front, int x, int y, char key) {
			if (text == null) return;
			int keyAt = key == '\0' ? -1 : text.IndexOf(key.ToString(), StringComparison.OrdinalIgnoreCase);
			for (int i = 0; i < text.Length; i++) Set(front, 16, text[i], x + i, y);
			short keyColour = ProgramState.actionInterfaceColour < 8 ? Colour.Brighten(ProgramState.actionInterfaceColour) : ProgramState.actionInterfaceColour;
			if (keyAt >= 0) Set(keyColour, 16, text[keyAt], x + keyAt, y);
		}

		/// <summary>
		/// A hotkey that is not in the label is added after it.
		/// </summary>
		static string WithKey(string text, char key) {
			if (text == null || text.IndexOf(key.ToString(), StringComparison.OrdinalIgnoreCase) >= 0) return text;
			return text + " " + key;
		}

		public static void DrawText(string text, int x, int y) {
			Text(text, 15, x, y, '\0');
		}

		/// <summary>
		/// Text with its hotkey marked in the action colour (brightened when it is a dark one).
		/// </summary>
		public static void DrawText(string text, int x, int y, char key) {
			Text(WithKey(text, key), 15, x, y, key);
		}

		/// <summary>
		/// Text that ends at column x.
		/// </summary>
		public static void DrawRightText(string text, int x, int y) {
			if (text != null) Text(text, 15, x - text.Length + 1, y, '\0');
		}

		public static void DrawRightText(string text, int x, int y, char key) {
			text = WithKey(text, key);
			if (text != null) Text(text, 15, x - text.Length + 1, y, key);
		}

		/// <summary>
		/// Text centred on column x.
		/// </summary>
		public static void DrawCentreText(string text, int x, int y) {
			if (text != null) Text(text, 15, x - text.Length / 2, y, '\0');
		}

		public static void DrawCentreText(string text, int x, int y, char key) {
			text = WithKey(text, key);
			if (text != null) Text(text, 15, x - text.Length / 2, y, key);
		}

		public static void DrawColouredText(string text, short colour, int x, int y) {
			Text(text, colour, x, y, '\0');
		}

		/// <summary>
		/// Lines split at "&lt;br/&gt;", one row each.
		/// </summary>
		public static void DrawMultilineText(string text, int x, int y) {
			if (text == null) return;
			string[] lines = text.Split("<br/>");
			for (int i = 0; i < lines.Length; i++) DrawText(lines[i], x, y + i);
		}

		/// <summary>
		/// One cell, keeping its background.
		/// </summary>
		public static void DrawCharacter(short front, char character, int x, int y) {
			Set(front, 16, character, x, y);
		}

		/// <summary>
		/// One cell with a background; colour 16 keeps what the cell has.
		/// </summary>
		public static void DrawCharacter(short front, short back, char character, int x, int y) {
			Set(front, back, character, x, y);
		}

		public static void DrawCharacterRaw(short front, char character, int x, int y) {
			Set(front, 16, character, x, y);
		}

		/// <summary>
		/// Sets only the background of one cell.
		/// </summary>
		public static void SetBackgroundRaw(short colour, int x, int y) {
			if (OnScreen(x, y) && colour >= 0 && colour < 16) buffer[x, y].BackColour = colour;
		}

		/// <summary>
		/// A line of box-drawing characters picked by its slope.
		/// </summary>
		public static void DrawLine(short colour, int x1, int y1, int x2, int y2) {
			int dx = Math.Abs(x2 - x1), dy = Math.Abs(y2 - y1);
			int sx = x1 < x2 ? 1 : -1, sy = y1 < y2 ? 1 : -1;
			char c = dy * 2 < dx ? '─' : dx * 2 < dy ? '│' : (sx == sy ? '\\' : '/');
			int err = dx - dy;
			while (true) {
				Set(colour, 16, c, x1, y1);
				if (x1 == x2 && y1 == y2) break;
				int e2 = 2 * err;
				if (e2 > -dy) { err -= dy; x1 += sx; }
				if (e2 < dx) { err += dx; y1 += sy; }
			}
		}

		/// <summary>
		/// A link line; the style (a direction or half) does not change how it looks.
		/// </summary>
		public static void DrawLine(short colour, int x1, int y1, int x2, int y2, int style) {
			DrawLine(colour, x1, y1, x2, y2);
		}

		public static void DrawThickLine(short colour, int x1, int y1, int x2, int y2) {
			DrawLine(colour, x1, y1, x2, y2);
			int dx = Math.Abs(x2 - x1), dy = Math.Abs(y2 - y1);
			char c = dy * 2 < dx ? '━' : dx * 2 < dy ? '┃' : '█';
			for (int x = Math.Min(x1, x2); x <= Math.Max(x1, x2); x++)
				for (int y = Math.Min(y1, y2); y <= Math.Max(y1, y2); y++)
					if (OnScreen(x, y) && buffer[x, y].FrontColour == colour && (buffer[x, y].Character == '─' || buffer[x, y].Character == '│' || buffer[x, y].Character == '/' || buffer[x, y].Character == '\\'))
						buffer[x, y].Character = c;
		}

		/// <summary>
		/// A filled rectangle.
		/// </summary>
		public static void DrawBox(short colour, int x1, int y1, int x2, int y2) {
			for (int x = x1; x <= x2; x++)
				for (int y = y1; y <= y2; y++)
					Set(colour, colour, ' ', x, y);
		}

		/// <summary>
		/// A panel with a rounded border in the colour and a blank black inside. A single row is
		/// only blanked.
		/// </summary>
		public static void DrawRoundedBox(short colour, int x1, int y1, int x2, int y2) {
			for (int x = x1; x <= x2; x++)
				for (int y = y1; y <= y2; y++) {
					char c = ' ';
					if (y1 != y2 && x1 != x2) {
						bool left = x == x1, right = x == x2, top = y == y1, bottom = y == y2;
						c = top ? (left ? '╭' : right ? '╮' : '─') : bottom ? (left ? '╰' : right ? '╯' : '─') : (left || right) ? '│' : ' ';
					}
					Set(colour, 0, c, x, y);
				}
		}

		/// <summary>
		/// A titled panel that grows from its centre with GameState.windowScale.
		/// </summary>
		public static void DrawWindow(string title, short colour, int x1, int y1, int x2, int y2) {
			float scale = Math.Clamp(GameState.windowScale, 0, 1);
			int cx = (x1 + x2) / 2, cy = (y1 + y2) / 2;
			int hw = (int)((x2 - x1) / 2f * scale), hh = (int)((y2 - y1) / 2f * scale);
			DrawRoundedBox(colour, cx - hw, cy - hh, cx + hw, cy + hh);
			if (scale > 0.9f && title != null) DrawCentreText(" " + title + " ", cx, cy - hh);
		}

		public static void DrawButton(string text, short colour, int x, int y) {
			DrawButton(text, colour, x, y, 1);
		}

		/// <summary>
		/// A three-row button: a border in the colour around the text, with pad blank columns on
		/// each side.
		/// </summary>
		public static void DrawButton(string text, short colour, int x, int y, int pad) {
			if (text == null) return;
			DrawRoundedBox(colour, x, y, x + text.Length + 2 * pad + 1, y + 2);
			DrawText(text, x + 1 + pad, y + 1);
		}

		public static void DrawButton(string text, short colour, int x, int y, int pad, char key) {
			text = WithKey(text, key);
			if (text == null) return;
			DrawRoundedBox(colour, x, y, x + text.Length + 2 * pad + 1, y + 2);
			DrawText(text, x + 1 + pad, y + 1, key);
		}

		/// <summary>
		/// A button around several lines split at "&lt;br/&gt;".
		/// </summary>
		public static void DrawMultilineButton(string text, short colour, int x, int y, int pad) {
			if (text == null) return;
			string[] lines = text.Split("<br/>");
			int width = 0;
			foreach (string line in lines) width = Math.Max(width, line.Length);
			DrawRoundedBox(colour, x, y, x + width + 2 * pad + 1, y + lines.Length + 1);
			for (int i = 0; i < lines.Length; i++) DrawText(lines[i], x + 1 + pad, y + 1 + i);
		}

		/// <summary>
		/// A button of the bottom menu bar, 28 columns wide: a grey label with its hotkey in the
		/// highlight colour. A disabled button is dark grey.
		/// </summary>
		public static void DrawMenuButton(short colour, short highlight, string label, char key, int x, int y, bool enabled) {
			if (!enabled) colour = highlight = 8;
			DrawRoundedBox(colour, x, y, x + 27, y + 2);
			label = WithKey(label, key);
			if (label == null) return;
			int start = x + 14 - label.Length / 2;
			Text(label, enabled ? (short)7 : (short)8, start, y + 1, '\0');
			int keyAt = label.IndexOf(key.ToString(), StringComparison.OrdinalIgnoreCase);
			if (keyAt >= 0) Set(highlight, 16, label[keyAt], start + keyAt, y + 1);
		}

		/// <summary>
		/// Scrolls the text leftwards between columns x1 and x2 on row y.
		/// </summary>
		public static void DrawMarquee(string text, int x1, int y, int x2) {
			if (string.IsNullOrEmpty(text)) return;
			string loop = text + "   ";
			int offset = ProgramState.marqueeIndex % loop.Length;
			for (int x = x1; x <= x2; x++) Set(15, 16, loop[(offset + x - x1) % loop.Length], x, y);
		}

		/// <summary>
		/// One saved cosmos in the list: a five-row box with the name, version and date, in the
		/// action colour when highlighted.
		/// </summary>
		public static void DrawCosmosInfo(string name, string version, string date, int x, int y, bool highlighted) {
			int x2 = ProgramState.screenWidth - x;
			DrawRoundedBox(highlighted ? ProgramState.actionInterfaceColour : ProgramState.neutralInterfaceColour, x, y, x2, y + 4);
			DrawText(name, x + 2, y + 1);
			DrawText(version, x + 2, y + 3);
			DrawRightText(date, x2 - 2, y + 3);
			if (highlighted) DrawCharacter(15, '►', x + 1, y + 1);
		}

		/// <summary>
		/// 0 up, 1 right, 2 down, 3 left.
		/// </summary>
		public static char GetArrow4(byte direction) {
			return "↑→↓←"[direction % 4];
		}

		/// <summary>
		/// Twelve bearings 30 degrees apart from north, drawn with the nearest of eight arrows;
		/// 12 is north again.
		/// </summary>
		public static char GetArrow12(byte direction) {
			return "↑↗↗→↘↘↓↙↙←↖↖↑"[direction % 13];
		}
	}
}
