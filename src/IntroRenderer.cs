/*
 * Draws the current intro slide while GameState.introSlide is still below the number of slides in
 * Resource.introSlides, and draws nothing once it reaches that count. Each frame rebuilds the
 * slide in an off-screen buffer, puts its puppets on it, frames it with a 16-cell border, reveals
 * its three text lines typewriter-style, and finally lays the fade image over all four screen
 * quadrants.
 */
namespace Game
{
	internal class IntroRenderer
	{
		private static readonly global::System.Random random = new global::System.Random();

		public void Draw()
		{
			if (GameState.introSlide < Resource.introSlides.Length)
			{
				// draw the slide state
				var slide = Resource.introSlides[GameState.introSlide];
				// The buffer is cleared to the slide's wipe colour first so puppets from the
				// previous frame do not linger.
				ImageDrawUtil.WipeBuffer(GameState.bufferedIntroImage, slide.wipeColour);
				if (slide.slidePuppets != null)
				{
					foreach (var puppet in slide.slidePuppets)
					{
						// Puppets flagged vibrate shift one cell right or left depending on the
						// shared GameState.vibrate toggle. The y coordinate is doubled before
						// buffering.
						ImageDrawUtil.BufferImage(GameState.bufferedIntroImage, puppet.image, (int)puppet.x + (puppet.vibrate ? (GameState.vibrate ? 1 : -1) : 0), (int)puppet.y * 2);
					}
				}
				ImageDrawUtil.DrawImage(GameState.bufferedIntroImage, 0, 0);
				// These four boxes cover a 16-cell strip on the left, right, top and bottom edges,
				// so puppets that stray outside the central area are hidden.
				Graphics2D.DrawBox(0, 0, 0, 16, ProgramState.screenHeight);
				Graphics2D.DrawBox(0, ProgramState.screenWidth - 16, 0, ProgramState.screenWidth, ProgramState.screenHeight);
				Graphics2D.DrawBox(0, 16, 0, ProgramState.screenWidth - 16, 16);
				Graphics2D.DrawBox(0, 16, ProgramState.screenHeight - 16, ProgramState.screenWidth - 16, ProgramState.screenHeight);
				// textLength counts revealed characters across all three lines in order. For
				// example, with a 10-character top line, an 8-character middle line and textLength
				// 14, the top line shows in full, the middle line shows 4 characters and the
				// bottom line shows nothing.
				if (slide.topLine.Length > 0)
				{
					if (slide.textLength < slide.topLineLength)
					{
						Graphics2D.DrawText(slide.topLine.Substring(0, slide.textLength), slide.textX, slide.textY);
					}
					else
					{
						Graphics2D.DrawText(slide.topLine, slide.textX, slide.textY);
					}
				}
				if (slide.middleLine.Length > 0 && slide.textLength > slide.topLineLength)
				{
					if (slide.textLength - slide.topLineLength < slide.middleLineLength)
					{
						Graphics2D.DrawText(slide.middleLine.Substring(0, slide.textLength - slide.topLineLength), slide.textX, slide.textY + 1);
					}
					else
					{
						Graphics2D.DrawText(slide.middleLine, slide.textX, slide.textY + 1);
					}
				}
				if (slide.bottomLine.Length > 0 && slide.textLength > slide.topLineLength + slide.middleLineLength)
				{
					if (slide.textLength - slide.topLineLength - slide.middleLineLength < slide.bottomLineLength)
					{
						Graphics2D.DrawText(slide.bottomLine.Substring(0, slide.textLength - slide.topLineLength - slide.middleLineLength), slide.textX, slide.textY + 2);
					}
					else
					{
						Graphics2D.DrawText(slide.bottomLine, slide.textX, slide.textY + 2);
					}
				}
				// The same fade image is drawn at the origin and at the mid-screen offsets, so
				// each quadrant gets one copy.
				ImageDrawUtil.DrawImage(GameState.fadeImage, 0, 0);
				ImageDrawUtil.DrawImage(GameState.fadeImage, ProgramState.midScreenX, 0);
				ImageDrawUtil.DrawImage(GameState.fadeImage, 0, ProgramState.midScreenY);
				ImageDrawUtil.DrawImage(GameState.fadeImage, ProgramState.midScreenX, ProgramState.midScreenY);
			}
		}
	}
}
