/*
 * Animates the opening splash, then moves on to the menu if any cosmos existed when the splash was
 * created, or to the intro otherwise; any key jumps straight to the menu.
 */
namespace Game
{
    class SplashProcessor
    {
        /// <summary>
        /// Read once in the constructor; Finish uses this value to choose the next mode.
        /// </summary>
        private bool anyCosmosExists;
        private long lastMoveTime;

        private Input input;
        public SplashProcessor(Input input)
        {
            this.input = input;
            anyCosmosExists = ReadUtil.GetAnyCosmos();
        }

        public void Process()
        {
            if (input.GetAnyKey()) ProgramState.mode = Constant.PROGRAM_MODE_MENU;

            long millis = ProgramUtil.GetMillis();
            // Every 30 ms the first position moves 4 left while the second is held at midScreenX.
            // Once the first passes -midScreenX, the second moves 8 per step until it passes too,
            // and then Finish runs.
            if (millis >= lastMoveTime + 30)
            {
                if (ProgramState.creditsSplashPosition1 > -ProgramState.midScreenX)
                {
                    ProgramState.creditsSplashPosition2 = ProgramState.midScreenX;
                    ProgramState.creditsSplashPosition1 -= 4;
                }
                else
                {
                    if (ProgramState.creditsSplashPosition2 > -ProgramState.midScreenX)
                        ProgramState.creditsSplashPosition2 -= 8;
                    else
                        Finish();
                }
                lastMoveTime = millis;
            }
        }

        private void Finish()
        {
            ReadUtil.GetAnyCosmos();
            if (anyCosmosExists)
                ProgramState.mode = Constant.PROGRAM_MODE_MENU;
            else
                ProgramState.mode = Constant.PROGRAM_MODE_INTRO;
        }
    }
}
