/*
 * Drives the star-map view. Each Process call reads the direction keys to choose a neighbouring
 * system as the new target, then handles the zoom-in and flag keys, then moves the ship one unit
 * toward the target on a timer. The target is kept in GameState.inSystem and the arrival flag in
 * GameState.systemAvailable. A jump clears the flag, and the movement timer sets it again only
 * when the ship's cosmos position equals the target's coordinates, so another jump or a zoom-in is
 * accepted only after arrival. Each jump spends one petroop.
 */
using System;

namespace Game
{
    /// <summary>
    /// Responsible for controlling the state of the game while in cosmos perspective. 
    /// </summary>
    class CosmosProcessor
    {
        // variables
        private int moveTicks;
        /// <summary>
        /// Millisecond timestamp of the last movement step. Together with moveTicks, which counts
        /// movement steps still to skip while damaged, it paces ProcessMovementTimer.
        /// </summary>
        private long lastMovementUpdate;

        // services
        private readonly global::System.Random random;
        private Beeper beeper;
        private Input input;

        /// <summary>
        /// Constructs the processor.
        /// </summary>
        /// <param name="input">Input.</param>
        /// <param name="beeper">Beeper.</param>
        public CosmosProcessor(Input input, Beeper beeper)
        {
            this.input = input;
            this.beeper = beeper;
            random = new global::System.Random();
        }

        /// <summary>
        /// Processes the cosmos perspective.
        /// </summary>
        public void Process()
        {
            // The time is read once so the movement timer compares against a single timestamp for
            // the whole call.
            long currentTime = ProgramUtil.GetMillis();
            System currentSystem = GameUtil.GetCurrentSystem();

            ProcessMovementControls(currentSystem);
            // A jump above may have changed GameState.inSystem, so the current system is fetched
            // again before the system controls and the movement timer use it.
            currentSystem = GameUtil.GetCurrentSystem();

            ProcessSystemControls(currentSystem);

            ProcessMovementTimer(currentSystem, currentTime);
        }

        /// <summary>
        /// Processes movement controls when in the cosmos perspective.
        /// </summary>
        /// <param name="inSystem">Current system.</param>
        private void ProcessMovementControls(System inSystem)
        {
            // Only perspective 0 handles these keys, and typing blocks them. Unlike the system
            // controls, ProgramState.keyLock does not block them.
            if (GameState.perspective == 0 && !ProgramState.typing)
            {
                // The else-if chain gives up priority over down, down over left and left over
                // right, so at most one jump happens per call.
                if (input.upKey || input.wKey)
                {
                    // While the ship is still travelling, systemAvailable is false and the key is
                    // ignored without any beep.
                    if (GameState.systemAvailable)
                    {
                        // A neighbour index of -1, or an empty slot in GameState.systems, means
                        // there is no system that way, so the error beep sounds and nothing
                        // changes.
                        if (inSystem.n > -1 && GameState.systems[inSystem.n] != null)
                        {
                            if (GameState.petroop > 0)
                            {
                                beeper.BeepMessage();
                                // Changing the target and clearing systemAvailable makes the
                                // movement timer start flying toward the new system, and it blocks
                                // further jumps until the ship arrives.
                                GameState.inSystem = inSystem.n;
                                GameState.systemAvailable = false;
                                UsePetroop();
                            }
                            else
                            {
                                // With no petroop left, the jump is refused and a warning is
                                // shown; the target is unchanged.
                                ProgramUtil.SetWarning(ProgramState.text.GetText("petroopEmpty"));
                                beeper.BeepError();
                            }
                        }
                        else
                        {
                            beeper.BeepError();
                        }
                    }
                }
                else if (input.downKey || input.sKey)
                {
                    // Same rules as the up branch, using the south neighbour index s.
                    if (GameState.systemAvailable)
                    {
                        if (inSystem.s > -1 && GameState.systems[inSystem.s] != null)
                        {
                            if (GameState.petroop > 0)
                            {
                                beeper.BeepMessage();
                                GameState.inSystem = inSystem.s;
                                GameState.systemAvailable = false;
                                UsePetroop();
                            }
                            else
                            {
                                ProgramUtil.SetWarning(ProgramState.text.GetText("petroopEmpty"));
                                beeper.BeepError();
                            }
                        }
                        else
                        {
                            beeper.BeepError();
                        }
                    }
                }
                else if (input.leftKey || input.aKey)
                {
                    // Same rules as the up branch, using the west neighbour index w.
                    if (GameState.systemAvailable)
                    {
                        if (inSystem.w > -1 && GameState.systems[inSystem.w] != null)
                        {
                            if (GameState.petroop > 0)
                            {
                                beeper.BeepMessage();
                                GameState.inSystem = inSystem.w;
                                GameState.systemAvailable = false;
                                UsePetroop();
                            }
                            else
                            {
                                ProgramUtil.SetWarning(ProgramState.text.GetText("petroopEmpty"));
                                beeper.BeepError();
                            }
                        }
                        else
                        {
                            beeper.BeepError();
                        }
                    }
                }
                else if (input.rightKey || input.dKey)
                {
                    // Same rules as the up branch, using the east neighbour index e.
                    if (GameState.systemAvailable)
                    {
                        if (inSystem.e > -1 && GameState.systems[inSystem.e] != null)
                        {
                            if (GameState.petroop > 0)
                            {
                                beeper.BeepMessage();
                                GameState.inSystem = inSystem.e;
                                GameState.systemAvailable = false;
                                UsePetroop();
                            }
                            else
                            {
                                ProgramUtil.SetWarning(ProgramState.text.GetText("petroopEmpty"));
                                beeper.BeepError();
                            }
                        }
                        else
                        {
                            beeper.BeepError();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Processes system controls when in the cosmos perspective.
        /// </summary>
        /// <param name="inSystem">Current system.</param>
        private void ProcessSystemControls(System inSystem)
        {
            // Zoom-in and flagging also respect ProgramState.keyLock, and both need the ship to
            // have arrived at the target.
            if (GameState.perspective == 0 && !ProgramState.keyLock && !ProgramState.typing)
            {
                if (input.iKey && GameState.systemAvailable)
                {
                    beeper.BeepAcknowledge();
                    ZoomIn(inSystem);
                }
                else if (input.fKey && GameState.systemAvailable)
                {
                    beeper.BeepAcknowledge();
                    // The flag cycles through 0 to 7; pressing again at 7 wraps it back to 0.
                    inSystem.flag++;
                    if (inSystem.flag > 7)
                    {
                        inSystem.flag = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Zooms into the current system.
        /// </summary>
        /// <param name="inSystem">Current system.</param>
        private void ZoomIn(System inSystem)
        {
            // Clears any selected or entered body and any pending wormhole warp, and resets the
            // centre scale, so the system view starts without a selection.
            SpaceDrawUtil.ClearCircleBuffer();
            GameState.targetEntity = -1;
            GameState.inEntity = -1;
            GameUtil.Transition(1, GameState.perspective);
            GameState.centreScale = 1.0f;
            GameState.wormHoleTargetSystem = -1;

            // randomise x and y
            int angle = random.Next(8) * 45;
            GameState.systemPosX = (int)(128 * Math.Sin(angle * Constant.DEGREES_TO_RADIANS));
            GameState.systemPosZ = (int)(128 * Math.Cos(angle * Constant.DEGREES_TO_RADIANS));

            // The welcome transmissions and the visit count apply only the first time a system is
            // entered, because visited is set straight after.
            if (!inSystem.visited)
            {
                if (GameState.inSystem == GameState.lintorianSystem)
                {
                    GameUtil.SendTransmission(12, GameState.inSystem, ProgramState.text.GetText("lintorianWelcome"));
                }
                if (GameState.inSystem == GameState.beeboopSystem)
                {
                    GameUtil.SendTransmission(5, GameState.inSystem, ProgramState.text.GetText("beeboopWelcome"));
                }
                if (GameState.inSystem == GameState.grogSystem)
                {
                    GameUtil.SendTransmission(24, GameState.inSystem, ProgramState.text.GetText("grogWelcome"));
                }
                GameState.visitedSystems++;
            }
            inSystem.visited = true;

            // The check runs on every zoom-in, so the headline is set on reaching 64 distinct
            // visits and again on any later zoom-in while the count stays at 64.
            if (GameState.visitedSystems == 64)
            {
                GameState.headline = ProgramState.text.GetText("eventGrogReveal");
            }
        }

        /// <summary>
        /// Handles timers for movement.
        /// </summary>
        /// <param name="inSystem">Current system of spacecraft.</param>
        /// <param name="currentTime">Current time.</param>
        private void ProcessMovementTimer(System inSystem, long currentTime)
        {
            // Movement steps every 100 ms, or every 10 ms when GameState.addons contains 6.
            if (currentTime >= lastMovementUpdate + (AttributeUtil.Contains(GameState.addons, 6) ? 10 : 100))
            {
                // With no systems there is nothing to fly to, and arrival is reported as false.
                if (GameState.systems.Length != 0)
                {
                    // spacecrafts position
                    if (moveTicks <= 0)
                    {
                        // The ship moves one unit per step along whichever axis is farther from
                        // the target; a tie moves along Z. For example, from (3,5) toward (7,6),
                        // xDiff 4 is greater than yDiff 1, so X becomes 4 and the direction
                        // becomes 1.
                        int xDiff = Math.Abs(GameState.cosmosPosX - inSystem.x);
                        int yDiff = Math.Abs(GameState.cosmosPosZ - inSystem.z);

                        // move ship closer to position of system in star map
                        if (xDiff > yDiff)
                        {
                            if (GameState.cosmosPosX < inSystem.x)
                            {
                                GameState.cosmosPosX++;
                                GameState.shipDirection = 1;
                            }
                            else if (GameState.cosmosPosX > inSystem.x)
                            {
                                GameState.cosmosPosX--;
                                GameState.shipDirection = 3;
                            }
                        }
                        else
                        {
                            if (GameState.cosmosPosZ < inSystem.z)
                            {
                                GameState.cosmosPosZ++;
                                GameState.shipDirection = 2;
                            }
                            else if (GameState.cosmosPosZ > inSystem.z)
                            {
                                GameState.cosmosPosZ--;
                                GameState.shipDirection = 0;
                            }
                        }

                        // When GameState.damages contains 1, the next three updates are skipped,
                        // so the ship moves on only one update in four.
                        if (AttributeUtil.Contains(GameState.damages, 1))
                        {
                            moveTicks = 3;
                        }
                    }
                    else
                    {
                        moveTicks--;
                    }

                    // check whether the system position fits the target
                    GameState.systemAvailable = GameState.cosmosPosX == inSystem.x && GameState.cosmosPosZ == inSystem.z;
                }
                else
                {
                    GameState.systemAvailable = false;
                }

                lastMovementUpdate = currentTime;
            }
        }

        /// <summary>
        /// Uses a petroop.
        /// </summary>
        private void UsePetroop()
        {
            // UsePetroop is only called after checking petroop > 0, so the byte never wraps below
            // zero here. The warning fires when exactly one petroop is left.
            GameState.petroop = (byte)(GameState.petroop - 1);

            if (GameState.petroop == 1)
            {
                ProgramUtil.SetWarning(ProgramState.text.GetText("lowPetroop"));
            }
        }
    }
}
