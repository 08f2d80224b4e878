/*
 * Draws the current cutscene slide, if its index is still within the slide list. The slide's mode
 * picks how many images appear and how they are placed. The frame counter picks which image shows
 * in the animated modes. Every mode then draws the same three centred text lines below the image
 * area.
 */
namespace Game {
    internal class CutsceneRenderer {
        public void Draw() {
            // An index past the end draws nothing, so a finished cutscene leaves the screen blank
            // rather than indexing out of range.
            if (GameState.cutsceneSlide >= Resource.cutsceneSlides.Length) {
				return;
			}
			CutsceneSlide slide = Resource.cutsceneSlides[GameState.cutsceneSlide];
			switch (slide.mode) {
				case Constant.CUTSCENE_DIALOUGE: {
					if (slide.hasImage1) {
						ImageDrawUtil.DrawImage(slide.image1, ProgramState.midScreenX - 16, ProgramState.midScreenY - 6);
					}
					// The text block starts eight rows below mid-screen, one row per line.
					Graphics2D.DrawCentreText(slide.topLine, ProgramState.midScreenX, ProgramState.midScreenY + 8);
					Graphics2D.DrawCentreText(slide.middleLine, ProgramState.midScreenX, (ProgramState.midScreenY + 8) + 1);
					Graphics2D.DrawCentreText(slide.bottomLine, ProgramState.midScreenX, (ProgramState.midScreenY + 8) + 2);
					break;
				}
				// Alternates image1 and image2 on even and odd frames, for example frame 4 shows
				// image1 and frame 5 shows image2. If either image is missing, no picture is
				// drawn.
				case 1: {
					if (slide.hasImage1 && slide.hasImage2) {
						ImageDrawUtil.DrawImage(GameState.cutsceneFrame % 2 == 0 ? slide.image1 : slide.image2, ProgramState.midScreenX - 16, ProgramState.midScreenY - 6);
					}
					Graphics2D.DrawCentreText(slide.topLine, ProgramState.midScreenX, ProgramState.midScreenY + 8);
					Graphics2D.DrawCentreText(slide.middleLine, ProgramState.midScreenX, (ProgramState.midScreenY + 8) + 1);
					Graphics2D.DrawCentreText(slide.bottomLine, ProgramState.midScreenX, (ProgramState.midScreenY + 8) + 2);
					break;
				}
				// Cycles through three images by frame modulo 3, for example frame 7 gives 1 and
				// shows image2. If any image is missing, no picture is drawn.
				case Constant.CUTSCENE_NARRATIVE: {
					if (slide.hasImage1 && slide.hasImage2 && slide.hasImage3) {
						switch (GameState.cutsceneFrame % 3) {
							case 0: {
								ImageDrawUtil.DrawImage(slide.image1, ProgramState.midScreenX - 16, ProgramState.midScreenY - 6);
								break;
							}
							case 1: {
								ImageDrawUtil.DrawImage(slide.image2, ProgramState.midScreenX - 16, ProgramState.midScreenY - 6);
								break;
							}
							case 2: {
								ImageDrawUtil.DrawImage(slide.image3, ProgramState.midScreenX - 16, ProgramState.midScreenY - 6);
								break;
							}
						}
					}
					Graphics2D.DrawCentreText(slide.topLine, ProgramState.midScreenX, ProgramState.midScreenY + 8);
					Graphics2D.DrawCentreText(slide.middleLine, ProgramState.midScreenX, (ProgramState.midScreenY + 8) + 1);
					Graphics2D.DrawCentreText(slide.bottomLine, ProgramState.midScreenX, (ProgramState.midScreenY + 8) + 2);
					break;
				}
				// Places two images side by side, image1 26 columns left of centre and image2 6
				// columns left. image2 is drawn first, so image1 lies on top wherever they
				// overlap.
				case 3: {
					if (slide.hasImage2) {
						ImageDrawUtil.DrawImage(slide.image2, ProgramState.midScreenX - 6, ProgramState.midScreenY - 6);
					}
					if (slide.hasImage1) {
						ImageDrawUtil.DrawImage(slide.image1, ProgramState.midScreenX - 26, ProgramState.midScreenY - 6);
					}
					Graphics2D.DrawCentreText(slide.topLine, ProgramState.midScreenX, ProgramState.midScreenY + 8);
					Graphics2D.DrawCentreText(slide.middleLine, ProgramState.midScreenX, (ProgramState.midScreenY + 8) + 1);
					Graphics2D.DrawCentreText(slide.bottomLine, ProgramState.midScreenX, (ProgramState.midScreenY + 8) + 2);
					break;
				}
			}
        }
    }
}
