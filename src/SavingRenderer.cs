/*
 * Draws the saving screen: the title at menuTitlePosition, a boxed saving label with the loading
 * spinner at the centre, and a footer on the bottom row. It uses the same box and label layout as
 * the loading box in MenuRenderer.
 */
namespace Game {

    class SavingRenderer {
        // No need for a constructor
        public void Draw() {
            ImageDrawUtil.DrawImage(Resource.title, ProgramState.midScreenX - 32, (int)ProgramState.menuTitlePosition);

            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, ProgramState.midScreenX - 10, ProgramState.midScreenY - 2, ProgramState.midScreenX + 10, ProgramState.midScreenY + 9);

            Graphics2D.DrawButton(ProgramState.text.GetText("saving"), 0, ProgramState.midScreenX - ProgramState.text.GetText("saving").Length / 2 - 3, ProgramState.midScreenY, 2);

            ImageDrawUtil.DrawLoadingSpinner(ProgramState.midScreenX - 2, ProgramState.midScreenY + 5);


            DrawCredits();
        }

        void DrawCredits() {
            string credits = ProgramState.text.GetText("credits1") + " " + ProgramState.text.GetText("credits2");
            // Fills the bottom row behind the version text and behind the credits text before they
            // are drawn; each box spans exactly the columns its text covers.
            Graphics2D.DrawRoundedBox(0, 0, ProgramState.screenHeight - 1, "v0.88".Length - 1, ProgramState.screenHeight - 1);
            Graphics2D.DrawRoundedBox(0, ProgramState.screenWidth - (credits.Length), ProgramState.screenHeight - 1, ProgramState.screenWidth - 1, ProgramState.screenHeight - 1);
            // Unlike the menu footer five rows up, this footer uses the last screen row.
            Graphics2D.DrawRightText(credits, ProgramState.screenWidth - 1, ProgramState.screenHeight - 1);
            Graphics2D.DrawText("v0.88", 0, ProgramState.screenHeight - 1);
        }
    }
}
