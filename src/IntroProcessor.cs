/*
 * Plays the intro one step at a time. Each Process call first lets any key switch to the menu,
 * then runs the timers. At most once per 10 ms a tick advances the slide text, puppets, slide
 * index and random-pixel fade. GameState.vibrate flips every 50 ms. Slide and fade indices live in
 * GameState, while the counters here restart at zero whenever a slide or fade ends. Once the slide
 * index passes the last slide, the mode becomes the menu.
 */
using System;

namespace Game
{
    internal class IntroProcessor
    {
        /// <summary>
        /// Counts ticks between text steps, cycling 0 to 2, so a slide's textLength grows by one
        /// every third tick.
        /// </summary>
        private byte textUnfurlCount;
        private short fadeDisplayCounter;
        private short slideDisplayCounter;
        private long lastTick;
        private long lastVibrateUpdate;

        private readonly Random random = new Random();

        private Beeper beeper;
        private Input input;

        public IntroProcessor(Input input, Beeper beeper)
        {
            this.beeper = beeper;
            this.input = input;
        }

        public void Process()
        {
            ProcessInput();
            ProcessTimers();
        }

        private void ProcessInput()
        {
            if (input.GetAnyKey())
            {
                beeper.BeepAcknowledge();
                ProgramState.mode = Constant.PROGRAM_MODE_MENU;
            }
        }

        private void ProcessTimers()
        {
            long currentTime = ProgramUtil.GetMillis();

            // lastTick is set to the current time rather than advanced by 10, so a slow frame
            // gives a single tick, not a burst of catch-up ticks.
            if (currentTime >= lastTick + 10)
            {
                fadeDisplayCounter++;
                slideDisplayCounter++;
                GameState.introFrame++;

                if (GameState.introSlide >= Resource.introSlides.Length)
                {
                    ProgramState.mode = Constant.PROGRAM_MODE_MENU;
                }
                else
                {
                    Slide slide = Resource.introSlides[GameState.introSlide];

                    textUnfurlCount++;
                    if (textUnfurlCount >= 3)
                    {
                        slide.textLength++;
                        textUnfurlCount = 0;
                    }

                    if (slide.slidePuppets != null)
                    {
                        foreach (SlidePuppet slidePuppet in slide.slidePuppets)
                        {
                            // Velocities within ±0.01 count as stationary, and that coordinate is
                            // left untouched.
                            if (slidePuppet.vx < -0.01f || slidePuppet.vx > 0.01f)
                            {
                                slidePuppet.x += slidePuppet.vx;
                            }

                            if (slidePuppet.vy < -0.01f || slidePuppet.vy > 0.01f)
                            {
                                slidePuppet.y += slidePuppet.vy;
                            }
                        }
                    }

                    // The counter is incremented before this check, so a slide with displayFor 200
                    // advances on the 201st tick, about 2.01 s at full rate.
                    if (slideDisplayCounter > slide.displayFor)
                    {
                        slideDisplayCounter = 0;
                        GameState.introSlide++;
                    }

                    if (GameState.introFade < Resource.introFades.GetLength(0))
                    {
                        Fade fade = Resource.introFades[GameState.introFade];

                        // Each tick overwrites 300 random pixels of fadeImage, with x below
                        // midScreenX and y below screenHeight, with 0 or 16. The image therefore
                        // changes gradually toward one value.
                        if (fade.fadeDirection == true)
                        {
                            for (int pixel = 0; pixel < 300; pixel++)
                            {
                                GameState.fadeImage[random.Next(ProgramState.midScreenX), random.Next(ProgramState.screenHeight)] = 0;
                            }
                        }
                        else
                        {
                            for (int pixel = 0; pixel < 300; pixel++)
                            {
                                GameState.fadeImage[random.Next(ProgramState.midScreenX), random.Next(ProgramState.screenHeight)] = 16;
                            }
                        }

                        if (fadeDisplayCounter > fade.displayFor)
                        {
                            fadeDisplayCounter = 0;
                            GameState.introFade++;
                        }
                    }
                }

                lastTick = currentTime;
            }

            // Runs on its own 50 ms clock, independent of the 10 ms tick and of whether slides
            // remain.
            if (currentTime >= lastVibrateUpdate + 50)
            {
                GameState.vibrate = !GameState.vibrate;
                lastVibrateUpdate = currentTime;
            }
        }
    }
}
