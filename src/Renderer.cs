/*
 * Runs the program's frame loop. The constructor derives the screen midpoints, generates clouds,
 * builds one renderer per program mode and then loads resources. Start then, each frame, clears
 * the buffer, calls the renderer for ProgramState.mode, overlays any message or warning, advances
 * the loading spinner, renders, and sleeps so that a frame takes at least 50 ms. The loop ends
 * once the mode is set to stopped.
 */
using System.Threading;

namespace Game {
    class Renderer {
        /// <summary>
        /// Starts at 0, so the first spinner check always advances it.
        /// </summary>
        long lastLoadingSpinnerUpdate;
        SavingRenderer savingRenderer;
        SplashRenderer splashRenderer;
        MenuRenderer menuRenderer;
        GameRenderer gameRenderer;
        IntroRenderer introRenderer;
        CutsceneRenderer cutsceneRenderer;
        public Renderer() {
            // Calculating resources
            ProgramState.midScreenX = (short)(ProgramState.screenWidth / 2);
            ProgramState.midScreenY = (short)(ProgramState.screenHeight / 2);
            ProgramState.halfMidScreenX = (short)(ProgramState.midScreenX / 2);
            ProgramState.halfMidScreenY = (short)(ProgramState.midScreenY / 2);
            ProgramState.doubleScreenY = (short)(ProgramState.screenHeight * 2);

            ProgramState.wipeColour = 0;

            InitialisationUtil.GenerateClouds();

            // Constructing rendereres
            savingRenderer = new SavingRenderer();
            splashRenderer = new SplashRenderer();
            menuRenderer = new MenuRenderer();
            gameRenderer = new GameRenderer();
            introRenderer = new IntroRenderer();
            cutsceneRenderer = new CutsceneRenderer();

            // Loading images
            Resource.Load();
        }

        public void Start() {
            // The loop ends only when mode is set to stopped; that case in the switch is never reached
            // inside the loop.
            while (ProgramState.mode != Constant.PROGRAM_MODE_STOPPED) {
                long startTime = ProgramUtil.GetMillis();

                // Clearing the buffer
                Graphics2D.ClearScreenBuffer();
                ProgramState.wipeColour = 0;

                switch (ProgramState.mode) {
                // Saving & exiting game
                case Constant.PROGRAM_MODE_LOADING:
                    savingRenderer.Draw();
                    break;
                // Splash screen
                case Constant.PROGRAM_MODE_SPLASH:
                    splashRenderer.Draw();
                    break;
                // Main menu
                case Constant.PROGRAM_MODE_MENU:
                    menuRenderer.Draw();
                    break;
                // Game itself
                case Constant.PROGRAM_MODE_GAME:
                    gameRenderer.Draw();
                    break;
                // Falling from space story intro
                case Constant.PROGRAM_MODE_INTRO:
                    introRenderer.Draw();
                    break;
                // Other cutscenes
                case Constant.PROGRAM_MODE_CUTSCENE:
                    cutsceneRenderer.Draw();
                    break;
                // Quitting
                case Constant.PROGRAM_MODE_STOPPED:
                    break;
                default:
                    break;
                }

                // Skipped on the splash and saving screens. The warning is drawn after the message
                // at the same spot, so it covers the message when both are set.
                if (ProgramState.mode != Constant.PROGRAM_MODE_SPLASH && ProgramState.mode != Constant.PROGRAM_MODE_LOADING) {
                    if (ProgramState.message != null) {
                        Graphics2D.DrawButton(ProgramState.message, 9, 1, 2);
                    }
                    if (ProgramState.warning != null) {
                        Graphics2D.DrawButton(ProgramState.warning, 4, 1, 2);
                    }
                }

                ProcessLoadingSpinner(ProgramUtil.GetMillis());

                // Rendering
                Graphics2D.Render();

                // Holds each frame to at least 50 ms: a frame that took 30 ms sleeps 20 ms, and
                // one taking 50 ms or more does not sleep.
                int diff = (int)(ProgramUtil.GetMillis() - startTime);
                if (diff < 50) {
                    Thread.Sleep(50 - diff);
                }
            }
        }

        /// <summary>
        /// Advances the spinner through frames 0 to 11, at most one step per 50 ms. Since frames
        /// last at least 50 ms, that is about one step per frame.
        /// </summary>
        void ProcessLoadingSpinner(long currentTime) {
            if (currentTime >= lastLoadingSpinnerUpdate + 50) {
                ProgramState.loadingSpinner++;
                if (ProgramState.loadingSpinner > 11) {
                    ProgramState.loadingSpinner = 0;
                }

                lastLoadingSpinnerUpdate = currentTime;
            }
        }
    }
}
