namespace Game.RockBlaster {
	/// <summary>
	/// Draws the Rock Blaster cabinet over the whole screen from the processor's static state:
	/// the field with its rocks, bullets and ship, the score and, between games, the high score
	/// and the keys.
	/// </summary>
	internal class RockBlasterRenderer {
		public void Draw() {
			int midX = ProgramState.midScreenX;
			int midY = ProgramState.midScreenY;
			Graphics2D.DrawBox(0, 0, 0, ProgramState.screenWidth - 1, ProgramState.screenHeight - 1);

			foreach (Rock rock in RockBlasterProcessor.rocks) {
				if (rock == null || rock.health <= 0) continue;
				int x = (int)global::System.Math.Round(rock.x);
				int y = (int)global::System.Math.Round(rock.y);
				for (int i = -(rock.health - 1); i <= rock.health - 1; i++) {
					for (int k = -(rock.health - 1) / 2; k <= (rock.health - 1) / 2; k++) {
						DrawInField(8, '█', x + i, y + k);
					}
				}
			}
			if (RockBlasterProcessor.state == RockBlasterProcessor.STATE_GAME) {
				foreach (Bullet bullet in RockBlasterProcessor.bullets) {
					if (bullet != null && bullet.ticks > 0) {
						DrawInField(14, bullet.dir % 2 == 0 ? '|' : '-', bullet.x, bullet.y);
					}
				}
				DrawInField(11, Graphics2D.GetArrow4(RockBlasterProcessor.shipDirection),
					RockBlasterProcessor.shipX, RockBlasterProcessor.shipY);
			} else {
				Graphics2D.DrawCentreText(ProgramState.text.GetText("newGame"), midX, midY - 2, 'n');
				Graphics2D.DrawCentreText("¢" + GameState.rockBlasterHighScore, midX, midY);
				Graphics2D.DrawText("↑", midX - 6, midY + 2, '↑');
				Graphics2D.DrawText("↓", midX - 5, midY + 2, '↓');
				Graphics2D.DrawText("←", midX - 4, midY + 2, '←');
				Graphics2D.DrawText("→", midX - 3, midY + 2, '→');
				Graphics2D.DrawText(ProgramState.text.GetText("zap"), midX, midY + 2, 'z');
			}

			ImageDrawUtil.DrawScene(Resource.arcadeScene);

			Graphics2D.DrawText(ProgramState.text.GetText("rockBlaster"), midX - 40, midY - 22);
			Graphics2D.DrawRightText("¢" + RockBlasterProcessor.score, midX + 40, midY - 22);
			Graphics2D.DrawText(ProgramState.text.GetText("leave"), midX - 40, midY + 21, 'l');
		}

		/// <summary>
		/// Draws one cell given in field coordinates, skipping cells outside the field.
		/// </summary>
		private static void DrawInField(short colour, char character, int x, int y) {
			if (global::System.Math.Abs(x) > RockBlasterProcessor.FIELD_HALF_WIDTH ||
				global::System.Math.Abs(y) > RockBlasterProcessor.FIELD_HALF_HEIGHT) return;
			Graphics2D.DrawCharacter(colour, 0, character, ProgramState.midScreenX + x, ProgramState.midScreenY + y);
		}
	}
}
