namespace Game {
	/// <summary>
	/// Draws the tiles of a body: ground with the air on top, single tiles for the cursor,
	/// previews and menus, and the super-structures. Every tile is one glyph in one colour; a
	/// lit tile takes the bright shade of its colour and an unlit one the dark shade. Working
	/// machines and collectibles blink with GameState.tileFrame, and gas deposits ripple with
	/// the fluid frames.
	/// </summary>
	static class TileDrawUtil {
		/// <summary>
		/// The colour of each raw resource 1-16. Refined ids (n + 31) take the colour of n.
		/// </summary>
		static readonly short[] RESOURCE_COLOURS = { 7, 11, 15, 13, 10, 6, 9, 12, 14, 3, 5, 2, 7, 4, 1, 11, 13 };

		/// <summary>
		/// The pictures of the super-structures, centred on their tile; a space is left as it is.
		/// </summary>
		static readonly string[] PORTAL = { "┌───┐", "│░▒░│", "│▒@▒│", "│░▒░│", "└───┘" };
		static readonly string[] ACCELERATOR = { "╔═══╗", "║ ∙ ║", "║∙◙∙║", "║ ∙ ║", "╚═══╝" };
		static readonly string[] SHIP_FACTORY = { "┬┬┬", "├►┤", "┴┴┴" };
		static readonly string[] TERRAFORMER = { " ♣♣♣ ", "♣┌─┐♣", "♣│Φ│♣", "♣└─┘♣", " ♣♣♣ " };
		static readonly string[] FUNNEL = { "▀▄ ▄▀", " ▀▄▀ ", "  █  ", " ▄█▄ ", "▀▀▀▀▀" };

		/// <summary>
		/// Draws map cell (x, z) at screen (startX + x, startY + z): the ground, with the air on
		/// top unless it is empty (0 or 15). mapX is the map column, which keeps animations in
		/// place when the far side of a sphere is shown.
		/// </summary>
		public static void DrawAirOnGround(Entity entity, byte air, byte ground, int startX, int startY, int x, int z, int mapX, bool lit, short groundColour) {
			DrawCell(air, ground, startX + x, startY + z, mapX, z, lit, groundColour);
		}

		/// <summary>
		/// The menu planet: the cell lands at ((mid + x) * scale, (mid + y) * scale). Only the
		/// cells on the round face of the planet are drawn.
		/// </summary>
		public static void DrawScaledAirOnGround(Entity entity, byte air, byte ground, int midX, int midY, int x, int y, int mapX, bool lit, short groundColour, float scale) {
			float dx = (x - 64) / 64f;
			float dy = (y - 32) / 32f;
			if (dx * dx + dy * dy > 1f) {
				return;
			}
			DrawCell(air, ground, (int) ((midX + x) * scale), (int) ((midY + y) * scale), mapX, y, lit, groundColour);
		}

		/// <summary>
		/// One air tile at a screen cell, for the cursor, the preview and the build menu. Park,
		/// path and conduit are ground tiles and the wall is drawn as terrain, so they show as such.
		/// </summary>
		public static void DrawNormalAirTile(byte tile, int x, int y, int mapX, int mapZ, bool lit) {
			if (tile == Constant.TILE_WALL || tile == Constant.TILE_PARK || tile == Constant.TILE_PATH || tile == Constant.TILE_CONDUIT) {
				DrawNormalGroundTile(tile, x, y, mapX, mapZ, 8, lit);
			} else if (tile != 0 && tile != 15) {
				GetAirLook(tile, mapX, mapZ, out char character, out short colour);
				Graphics2D.DrawCharacter(Shade(colour, lit), character, x, y);
			}
		}

		/// <summary>
		/// One ground tile at a screen cell. The wall (air 93) is drawn as raised terrain.
		/// </summary>
		public static void DrawNormalGroundTile(byte tile, int x, int y, int mapX, int mapZ, short groundColour, bool lit) {
			if (tile == Constant.TILE_WALL) {
				Graphics2D.DrawCharacter(Shade(groundColour, lit), '█', x, y);
				return;
			}
			if (tile == 0) {
				return;
			}
			GetGroundLook(tile, mapX, mapZ, groundColour, out char character, out short colour, out short back);
			Graphics2D.DrawCharacter(Shade(colour, lit), back, character, x, y);
		}

		/// <summary>
		/// The super-structures 212-217, drawn over their cleared footprint after every cell.
		/// </summary>
		public static void DrawSpecialAirTile(byte tile, int x, int y, short groundColour, bool lit) {
			string[] picture;
			short colour;
			switch (tile) {
				case 212: picture = PORTAL; colour = GameState.tileFrame == 0 ? (short) 13 : (short) 5; break;
				case 213: picture = ACCELERATOR; colour = 11; break;
				case 214: picture = SHIP_FACTORY; colour = 7; break;
				case 215: picture = TERRAFORMER; colour = 10; break;
				case 216: picture = FUNNEL; colour = 14; break;
				case 217: picture = FUNNEL; colour = GameState.tileFrame == 0 ? (short) 15 : (short) 11; break;
				default: return;
			}
			int half = picture.Length / 2;
			for (int row = 0; row < picture.Length; row++) {
				for (int column = 0; column < picture[row].Length; column++) {
					if (picture[row][column] != ' ') {
						Graphics2D.DrawCharacter(colour, picture[row][column], x - half + column, y - half + row);
					}
				}
			}
		}

		static void DrawCell(byte air, byte ground, int screenX, int screenY, int mapX, int mapZ, bool lit, short groundColour) {
			short back = 0;
			if (ground != 0) {
				GetGroundLook(ground, mapX, mapZ, groundColour, out char groundCharacter, out short colour, out back);
				Graphics2D.DrawCharacter(Shade(colour, lit), back, groundCharacter, screenX, screenY);
			}
			if (air == 0 || air == 15) {
				return;
			}
			if (air == Constant.TILE_WALL) {
				Graphics2D.DrawCharacter(Shade(groundColour, lit), back, '█', screenX, screenY);
				return;
			}
			GetAirLook(air, mapX, mapZ, out char airCharacter, out short airColour);
			Graphics2D.DrawCharacter(Shade(airColour, lit), back, airCharacter, screenX, screenY);
		}

		static void GetGroundLook(byte ground, int mapX, int mapZ, short groundColour, out char character, out short colour, out short back) {
			back = 0;
			switch (ground) {
				case 1: case 11: case 15: case 16:
					// Gas deposits ripple.
					character = (mapX + mapZ + GameState.fluidFrameX) % 8 < 4 ? '≈' : '~';
					colour = RESOURCE_COLOURS[ground];
					return;
				case 98: case 99: character = '░'; colour = groundColour; return;
				case 100: character = '"'; colour = 10; return;
				case 101: character = '♣'; colour = 2; return;
				case 104: character = '╬'; colour = 11; back = 1; return;
				case 109: character = '∙'; colour = 6; back = 6; return;
				case 126: character = '♦'; colour = 11; return;
				case 134: character = '▓'; colour = 8; return;
				case 192: character = '∙'; colour = 7; back = 8; return;
				case 196: character = '═'; colour = 9; back = 1; return;
				case 205: character = '§'; colour = 6; return;
			}
			if (ground < RESOURCE_COLOURS.Length) {
				character = '▒';
				colour = RESOURCE_COLOURS[ground];
				return;
			}
			character = '░';
			colour = 8;
		}

		static void GetAirLook(byte air, int mapX, int mapZ, out char character, out short colour) {
			bool blink = GameState.tileFrame == 0;
			switch (air) {
				case 17: character = (mapX + GameState.fluidFrameZ) % 5 == 0 ? '~' : '≈'; colour = 6; return;
				case 47: character = '●'; colour = 6; return;
				case 87: character = 'π'; colour = 8; return;
				case 88: character = 'Ω'; colour = 8; return;
				case 89: character = '▼'; colour = 8; return;
				case 90: character = '▲'; colour = 8; return;
				case 91: character = 'Θ'; colour = 8; return;
				case 92: character = 'Φ'; colour = 8; return;
				case 94: character = '♠'; colour = 13; return;
				case 96: character = '♣'; colour = 10; return;
				case 97: character = '○'; colour = 14; return;
				case 103: character = '⌂'; colour = 8; return;
				case 104: character = '╬'; colour = 11; return;
				case 105: character = '▼'; colour = blink ? (short) 15 : (short) 14; return;
				case 106: character = '▲'; colour = blink ? (short) 15 : (short) 11; return;
				case 107: character = 'Θ'; colour = blink ? (short) 15 : (short) 12; return;
				case 108: character = 'Φ'; colour = blink ? (short) 15 : (short) 13; return;
				case 110: character = '☼'; colour = 14; return;
				case 111: character = '◙'; colour = 12; return;
				case 112: character = 'Ω'; colour = blink ? (short) 12 : (short) 4; return;
				case 113: character = 'π'; colour = blink ? (short) 15 : (short) 11; return;
				case 121: character = '⌂'; colour = 15; return;
				case 122: character = '∩'; colour = 10; return;
				case 123: character = '╫'; colour = 13; return;
				case 124: character = 'Σ'; colour = 9; return;
				case 126: character = '♦'; colour = 11; return;
				case 127: character = '○'; colour = 10; return;
				case 134: character = '▓'; colour = 8; return;
				case 204: character = '☺'; colour = 14; return;
				case 205: character = '§'; colour = 6; return;
				case 212: case 213: case 214: case 215: case 216: case 217:
					character = '■'; colour = 7; return;
			}
			if (air >= 240) {
				character = '?';
				colour = blink ? (short) 15 : (short) 11;
			} else if (air < 32) {
				character = '•';
				colour = RESOURCE_COLOURS[air % RESOURCE_COLOURS.Length];
			} else if (air < 64) {
				character = '■';
				colour = RESOURCE_COLOURS[(air - 31) % RESOURCE_COLOURS.Length];
			} else if (air < 128) {
				character = '■';
				colour = air == 64 ? (short) 12 : (short) 9;
			} else {
				character = '¤';
				colour = (short) (9 + air % 7);
			}
		}

		/// <summary>
		/// The bright shade of a colour when lit, the dark shade otherwise.
		/// </summary>
		static short Shade(short colour, bool lit) {
			if (lit) {
				return colour > 8 ? colour : Colour.Brighten(colour);
			}
			if (colour > 8) {
				return (short) (colour - 8);
			}
			return colour == 7 ? (short) 8 : colour;
		}
	}
}
