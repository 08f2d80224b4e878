/*
 * Drives the in-system view. Each Process call first handles keys for cycling the targeted body,
 * entering its orbit, flagging, zooming out or in, and starting a wormhole warp. Then four
 * independent timers run. Movement (30 ms) flies the ship toward and around the entered body,
 * moves the entities, emits dust and corona particles, and carries out a pending wormhole warp.
 * Orbit (50 ms) advances GameState.orbitAngle. System (1 s) advances entity angles. Particles (10
 * ms) advances the pulse angles and ages every pooled particle. All state is shared through
 * GameState; the particle pools are 64-slot ring buffers that are reused rather than reallocated.
 */
using System;

namespace Game
{
    /// <summary>
    /// Responsible for controlling the state of the game while in system perspective. 
    /// </summary>
    class SystemProcessor
    {
        // variables
        private int moveTicks;
        /// <summary>
        /// Orbit size for the system's own centre, recomputed from the system type at the start of
        /// every Process call. The ship falls back to this orbit when it has no body to circle.
        /// </summary>
        private int systemOrbitSize;
        /// <summary>
        /// Millisecond timestamps of the last run of each timer. Each timer fires when at least its
        /// interval has passed since its own timestamp.
        /// </summary>
        private long lastMovementUpdate;
        private long lastSystemUpdate;
        private long lastOrbitUpdate;
        private long lastParticlesUpdate;

        // services
        private readonly global::System.Random random;
        private Beeper beeper;
        private Input input;

        /// <summary>
        /// Constructs the processor.
        /// </summary>
        /// <param name="input">Input.</param>
        /// <param name="beeper">Beeper.</param>
        public SystemProcessor(Input input, Beeper beeper)
        {
            this.input = input;
            this.beeper = beeper;
            random = new global::System.Random();
        }

        /// <summary>
        /// Processes the system perspective.
        /// </summary>
        public void Process()
        {
            long currentTime = ProgramUtil.GetMillis();
            System currentSystem = GameUtil.GetCurrentSystem();
            // This is computed before the timers because ProcessMovementTimer reads it whenever
            // there is no current body.
            systemOrbitSize = GameUtil.GetSystemOrbitSize(currentSystem.type);

            // Controls run first, so a new target, entered body or wormhole request takes effect
            // in the same call's movement update. currentSystem is not re-fetched, so a wormhole
            // jump made inside the movement timer only shows up in these timers on the next call.
            ProcessControls(currentSystem);

            ProcessMovementTimer(currentSystem, currentTime);
            ProcessOrbitTimer(currentTime);
            ProcessSystemTimer(currentSystem, currentTime);
            ProcessParticlesTimer(currentSystem, currentTime);
        }

        /// <summary>
        /// Processes controls when in the system perspective.
        /// </summary>
        /// <param name="inSystem">Current system.</param>
        private void ProcessControls(System inSystem)
        {
            if (GameState.perspective == 0)
            {
                if (!ProgramState.typing)
                {
                    // Target cycling wraps around. With 5 entities, up from 0 (or from -1) selects
                    // 4, and down from 4 selects 0. Only typing blocks these keys;
                    // ProgramState.keyLock does not.
                    if (input.upKey || input.wKey)
                    {
                        beeper.BeepMessage();
                        if (GameState.targetEntity > 0)
                        {
                            GameState.targetEntity--;
                        }
                        else
                        {
                            GameState.targetEntity = inSystem.entities.Length - 1;
                        }
                    }
                    else if (input.downKey || input.sKey)
                    {
                        beeper.BeepMessage();
                        if (GameState.targetEntity < inSystem.entities.Length - 1)
                        {
                            GameState.targetEntity++;
                        }
                        else
                        {
                            GameState.targetEntity = 0;
                        }
                    }
                }

                if (!ProgramState.keyLock && !ProgramState.typing)
                {
                    if (input.fKey)
                    {
                        beeper.BeepAcknowledge();
                        inSystem.flag++;
                        if (inSystem.flag > 7)
                        {
                            inSystem.flag = 0;
                        }
                    }
                    else if (input.gKey || input.spaceKey)
                    {
                        beeper.BeepAcknowledge();
                        // Entering makes the targeted body the one the movement timer flies to. A
                        // target of -1 leaves nothing entered.
                        GameState.inEntity = GameState.targetEntity;

                        if (GameState.inEntity > -1)
                        {
                            Entity currentEntity = inSystem.entities[GameState.inEntity];
                            if (currentEntity != null)
                            {
                                // Starts the orbit angle at the ship's current bearing from the
                                // body, measured with ProgramUtil.ATanFull, taken from 360 and
                                // passed through ProgramUtil.WrapValue. This way the orbit begins
                                // near where the ship already is.
                                GameState.orbitAngle = ProgramUtil.WrapValue((360 - (int)ProgramUtil.ATanFull(GameState.systemPosX - currentEntity.x, currentEntity.z - GameState.systemPosZ)));
                            }
                        }
                    }
                    else if (input.oKey && GameState.transmissions.Count > 0)
                    {
                        // Zooming out needs at least one transmission and is refused while a
                        // transition is in progress, that is, while transitionStage is not 0.
                        if (ProgramState.transitionStage == 0)
                        {
                            beeper.BeepMessage();
                            ZoomOut(inSystem);
                        }
                    }
                    else if (input.iKey && GameState.bodyAvailable)
                    {
                        beeper.BeepAcknowledge();
                        ZoomIn(inSystem);
                    }

                    // wormhole attempt
                    if (input.hKey && inSystem.type == 3)
                    {
                        // A warp is only possible in a type-3 system when GameState.addons
                        // contains 2. Success only sets wormHoleTargetSystem; the warp itself runs
                        // in ProcessMovementTimer.
                        if (AttributeUtil.Contains(GameState.addons, 2))
                        {
                            int originalTarget = GameState.inSystem;
                            bool found = false;

                            // find first wormhole downrange of this one
                            for (int i = GameState.inSystem + 1; i < GameState.systemCount; i++)
                            {
                                if (GameState.systems[i].type == 3)
                                {
                                    GameState.wormHoleTargetSystem = i;
                                    found = true;

                                    break;
                                }
                            }

                            // otherwise find first wormhole uprange of this one 
                            if (!found)
                            {
                                for (int i = 0; i < GameState.inSystem; i++)
                                {
                                    if (GameState.systems[i].type == 3)
                                    {
                                        GameState.wormHoleTargetSystem = i;
                                        found = true;

                                        break;
                                    }
                                }
                            }

                            // if nothing found, show message
                            if (GameState.wormHoleTargetSystem == originalTarget || !found)
                            {
                                ProgramUtil.SetMessage(ProgramState.text.GetText("wormHoledFail"));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Zooms out of the current system.
        /// </summary>
        /// <param name="inSystem">Current system.</param>
        private void ZoomOut(System inSystem)
        {
            // Particles are cleared before switching back to the cosmos perspective. The entered
            // and targeted bodies are then reset.
            ClearParticles();

            GameUtil.Transition(0, GameState.perspective);
            SpaceDrawUtil.ClearCircleBuffer();
            GameState.targetEntity = -1;
            GameState.inEntity = -1;
            // Placing the cosmos ship exactly on the system's coordinates makes the next cosmos
            // movement update report arrival, so the player can jump or zoom in again straight
            // away.
            GameState.cosmosPosX = inSystem.x;
            GameState.cosmosPosZ = inSystem.z;

            // clear dust
            foreach (DustParticle dustParticle in GameState.dustParticles)
            {
                if (dustParticle != null)
                {
                    dustParticle.ticks = 0;
                }
            }

            // Before any system has been visited, leaving a system sends the petroop usage
            // transmission.
            if (GameState.visitedSystems == 0)
            {
                GameUtil.SendTransmission(0, ProgramState.text.GetText("petroopUsage"));
            }
        }

        /// <summary>
        /// Zooms into the system body.
        /// </summary>
        /// <param name="inSystem">Current system.</param>
        private void ZoomIn(System inSystem)
        {
            Entity body = GameUtil.GetCurrentEntity(inSystem);

            if (body != null)
            {
                // Body types 5, 6, 8 and 9 answer with a transmission instead of opening the body
                // view, and types 6, 8 and 9 also start a transition with target 4. Every other
                // type opens perspective 2.
                switch (body.type)
                {
                    case 5:
                        // Static is sent only if there is a previous transmission and it came from
                        // a different system or body. Repeated zoom attempts on the same body
                        // therefore do not repeat it, and nothing is sent when no transmission
                        // exists yet.
                        if (GameState.GetLastTransmission() != null && (GameState.GetLastTransmission().systemIndex != GameState.inSystem || GameState.GetLastTransmission().entityIndex != GameState.inEntity))
                        {
                            GameUtil.SendTransmission(24, GameState.inSystem, GameState.inEntity, ProgramState.text.GetText("static"));
                        }
                        break;
                    case 6:
                        GameUtil.Transition(GameState.location, 4);

                        // On the first contact the greeting with the body's name is sent. If the
                        // last transmission is already from this body, the clue is sent, unless
                        // the clue was the last thing sent, in which case nothing more follows.
                        if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == GameState.inSystem && GameState.GetLastTransmission().entityIndex == GameState.inEntity)
                        {
                            if (!GameState.GetLastTransmission().text.Equals(ProgramState.text.GetText("pirateClue")))
                            {
                                GameUtil.SendTransmission(8, GameState.inSystem, GameState.inEntity, ProgramState.text.GetText("pirateClue"));
                            }
                        }
                        else
                        {
                            GameUtil.SendTransmission(8, GameState.inSystem, GameState.inEntity, ProgramState.text.GetText("pirate1") + body.name + ProgramState.text.GetText("pirate2"));
                        }
                        break;
                    case 8:
                        GameUtil.Transition(GameState.location, 4);

                        if (GameState.GetLastTransmission() != null && (GameState.GetLastTransmission().systemIndex != GameState.inSystem || GameState.GetLastTransmission().entityIndex != GameState.inEntity))
                        {
                            GameUtil.SendTransmission(24, GameState.inSystem, GameState.inEntity, ProgramState.text.GetText("static"));
                        }
                        break;
                    case 9:
                        GameUtil.Transition(GameState.location, 4);

                        if (GameState.GetLastTransmission() != null && (GameState.GetLastTransmission().systemIndex != GameState.inSystem || GameState.GetLastTransmission().entityIndex != GameState.inEntity))
                        {
                            GameUtil.SendTransmission(24, GameState.inSystem, GameState.inEntity, ProgramState.text.GetText("static"));
                        }
                        break;
                    default:
                        ClearParticles();
                        GameUtil.Transition(2, GameState.perspective);
                        // The ship and camera are placed at the player's last position recorded on
                        // this body. lastSystem and lastEntity remember which body was opened.
                        GameState.bodyPosX = body.lastPlayerX;
                        GameState.bodyPosZ = body.lastPlayerZ;
                        GameState.camPosX = GameState.bodyPosX;
                        GameState.camPosZ = GameState.bodyPosZ;

                        GameState.lastSystem = GameState.inSystem;
                        GameState.lastEntity = GameState.inEntity;

                        // At story point 8, landing on either named body sends the transmission
                        // once, because the story point then advances past 8.
                        if (GameState.storyPoint == 8 && (body.name.Equals("Grog α") || body.name.Equals("Grog ß")))
                        {
                            GameUtil.SendTransmission(0, ProgramState.text.GetText("grogEnergyFunnels"));
                            GameState.storyPoint++;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Handles timers for movement.
        /// </summary>
        /// <param name="inSystem">Current system of spacecraft.</param>
        /// <param name="currentTime">Current time.</param>
        private void ProcessMovementTimer(System inSystem, long currentTime)
        {
            // One movement update every 30 ms. onOrbit records whether the ship has a body to
            // circle; without one, it circles the system centre below.
            if (currentTime >= lastMovementUpdate + 30)
            {
                bool onOrbit = true;

                // spacecrafts position
                if (inSystem.entities.Length != 0)
                {
                    Entity currentBody = GameUtil.GetCurrentEntity(inSystem);
                    int orbitSize;

                    if (currentBody == null)
                    {
                        GameState.bodyAvailable = false;
                        onOrbit = false;
                    }
                    else if (currentBody != null)
                    {
                        onOrbit = true;

                        // Approach phase: the ship steps one unit per axis until it lies inside a
                        // box of ±2 × orbitSize on X and ±orbitSize on Z around the body.
                        orbitSize = GameUtil.GetOrbitSize(currentBody.type);

                        // spacecrafts position
                        if (moveTicks <= 0)
                        {
                            if (GameState.systemPosX < currentBody.x - orbitSize * 2)
                            {
                                GameState.systemPosX++;
                            }
                            else if (GameState.systemPosX > currentBody.x + orbitSize * 2)
                            {
                                GameState.systemPosX--;
                            }

                            if (GameState.systemPosZ < currentBody.z - orbitSize)
                            {
                                GameState.systemPosZ++;
                            }
                            else if (GameState.systemPosZ > currentBody.z + orbitSize)
                            {
                                GameState.systemPosZ--;
                            }
                            // Turns the bearing from the body to the ship into a heading step of
                            // 30 degrees, rounded to the nearest step. For example, a bearing of
                            // 100 gives (100 + 15) / 30 = 3.
                            GameState.shipDirection = (byte)(((int)ProgramUtil.ATanFull(GameState.systemPosX - currentBody.x, currentBody.z - GameState.systemPosZ) + 15) / 30);

                            // When GameState.damages contains 2, the next three approach steps are
                            // skipped. The orbiting step below still runs on every update.
                            if (AttributeUtil.Contains(GameState.damages, 2))
                            {
                                moveTicks = 3;
                            }
                        }
                        else
                        {
                            moveTicks--;
                        }

                        // orbiting
                        if (GameState.systemPosX >= currentBody.x - 18 && GameState.systemPosX <= currentBody.x + 18 && GameState.systemPosZ >= currentBody.z - 9 && GameState.systemPosZ <= currentBody.z + 9)
                        {
                            int orbitPosX = (int)(Math.Cos(GameState.orbitAngle * Constant.DEGREES_TO_RADIANS) * orbitSize * 2);
                            int orbitPosZ = (int)(Math.Sin(GameState.orbitAngle * Constant.DEGREES_TO_RADIANS) * orbitSize);

                            GameState.bodyAvailable = true;

                            if (GameState.systemPosX < currentBody.x + orbitPosX)
                            {
                                GameState.systemPosX++;
                            }
                            else if (GameState.systemPosX > currentBody.x + orbitPosX)
                            {
                                GameState.systemPosX--;
                            }

                            if (GameState.systemPosZ < currentBody.z + orbitPosZ)
                            {
                                GameState.systemPosZ++;
                            }
                            else if (GameState.systemPosZ > currentBody.z + orbitPosZ)
                            {
                                GameState.systemPosZ--;
                            }
                        }
                        else
                        {
                            GameState.bodyAvailable = false;
                        }
                    }

                    // move entities closer to target
                    int curr = 0;
                    foreach (Entity entity in inSystem.entities)
                    {
                        if (entity != null)
                        {
                            if (entity.type == 6)
                            {
                                if (entity.target == null)
                                {
                                    // An untargeted type-6 entity has a 1 in 1000 chance per
                                    // update to pick a random entity. A pick of its own index, or
                                    // of the last index, is discarded.
                                    if (random.Next(1000) == 0)
                                    {
                                        int rand = random.Next(inSystem.entities.Length);
                                        if (rand < inSystem.entities.Length - 1 && rand != curr)
                                        {
                                            entity.target = inSystem.entities[rand];
                                        }
                                    }
                                }
                                else
                                {
                                    // A type-6 entity steps one unit per axis toward its target
                                    // until it lies within the target's orbit size on both axes.
                                    if (entity.x < entity.target.x - GameUtil.GetOrbitSize(entity.target.type))
                                    {
                                        entity.x++;
                                    }
                                    else if (entity.x > entity.target.x + GameUtil.GetOrbitSize(entity.target.type))
                                    {
                                        entity.x--;
                                    }

                                    if (entity.z < entity.target.z - GameUtil.GetOrbitSize(entity.target.type))
                                    {
                                        entity.z++;
                                    }
                                    else if (entity.z > entity.target.z + GameUtil.GetOrbitSize(entity.target.type))
                                    {
                                        entity.z--;
                                    }

                                    // Once within ±9 of its target on both axes, it has a 1 in
                                    // 1000 chance per update to choose a new target by the same
                                    // rule.
                                    if (entity.x >= entity.target.x - 1 * 9 && entity.x <= entity.target.x + 1 * 9 && entity.z >= entity.target.z - 1 * 9 && entity.z <= entity.target.z + 1 * 9)
                                    {
                                        if (random.Next(1000) == 0)
                                        {
                                            int rand = random.Next(inSystem.entities.Length);
                                            if (rand < inSystem.entities.Length - 1 && rand != curr)
                                            {
                                                entity.target = inSystem.entities[rand];
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Every other entity is placed from its angle and distance on an
                                // ellipse whose Z radius is half its X radius. Its angle is
                                // advanced by ProcessSystemTimer.
                                entity.x = (int)(Math.Sin(entity.angle * Constant.DEGREES_TO_RADIANS) * entity.distance);
                                entity.z = (int)(-Math.Cos(entity.angle * Constant.DEGREES_TO_RADIANS) * 0.5 * entity.distance);
                            }
                        }
                        curr++;
                    }
                }
                else
                {
                    GameState.bodyAvailable = false;
                    onOrbit = false;
                }

                // With no current body, or no entities at all, the ship circles the system centre
                // using systemOrbitSize, and bodyAvailable is set to true.
                if (!onOrbit)
                {
                    int orbitPosX = (int)(Math.Cos(GameState.orbitAngle * Constant.DEGREES_TO_RADIANS) * systemOrbitSize * 2);
                    int orbitPosZ = (int)(Math.Sin(GameState.orbitAngle * Constant.DEGREES_TO_RADIANS) * systemOrbitSize);

                    GameState.bodyAvailable = true;

                    if (GameState.systemPosX < orbitPosX)
                    {
                        GameState.systemPosX++;
                    }
                    else if (GameState.systemPosX > orbitPosX)
                    {
                        GameState.systemPosX--;
                    }

                    if (GameState.systemPosZ < orbitPosZ)
                    {
                        GameState.systemPosZ++;
                    }
                    else if (GameState.systemPosZ > orbitPosZ)
                    {
                        GameState.systemPosZ--;
                    }
                }

                // Type-1 systems emit one dust particle on every update. It starts on an ellipse
                // of 30 by 15 around the centre, its velocity of 1.5 points 80 to 99 degrees off
                // the start bearing, it lasts 500 ticks, and colour 7 or 8 is chosen with equal
                // odds.
                if (inSystem.type == 1)
                {
                    int dir = random.Next(360);
                    EmitDustParticle((int)(Math.Sin(dir * Constant.DEGREES_TO_RADIANS) * 30.0), (int)(Math.Cos(dir * Constant.DEGREES_TO_RADIANS) * 15.0), (float)(Math.Sin((dir + 80 + random.Next(20)) * Constant.DEGREES_TO_RADIANS) * 1.5), (float)(Math.Cos((dir + 80 + random.Next(20)) * Constant.DEGREES_TO_RADIANS) * 1.5), 500, random.Next(2) == 0 ? (short)7 : (short)8);
                }
                else if (inSystem.type == 3)
                {
                    // Type-3 systems emit the same kind of dust with a 1 in 20 chance per update,
                    // at the slower speed of 0.2.
                    if (random.Next(20) == 0)
                    {
                        int dir = random.Next(360);
                        EmitDustParticle((int)(Math.Sin(dir * Constant.DEGREES_TO_RADIANS) * 30.0), (int)(Math.Cos(dir * Constant.DEGREES_TO_RADIANS) * 15.0), (float)(Math.Sin((dir + 80 + random.Next(20)) * Constant.DEGREES_TO_RADIANS) * 0.2f), (float)(Math.Cos((dir + 80 + random.Next(20)) * Constant.DEGREES_TO_RADIANS) * 0.2f), 500, random.Next(2) == 0 ? (short)7 : (short)8);
                    }
                }
                else
                {
                    // Other systems have a 1 in 20 chance to shed dust from a random entity that
                    // is not type 6. The dust drifts at 0.2 in a direction set from the entity's
                    // angle.
                    if (random.Next(20) == 0 && inSystem.entities.Length != 0)
                    {
                        int bodyIndex = random.Next(inSystem.entities.Length);
                        Entity entity = inSystem.entities[bodyIndex];

                        if (entity != null && entity.type != 6)
                        {
                            EmitDustParticle(entity.x, entity.z, (float)(Math.Sin((entity.angle - 130 + random.Next(20)) * Constant.DEGREES_TO_RADIANS) * 0.2f), (float)(-Math.Cos((entity.angle - 130 + random.Next(20)) * Constant.DEGREES_TO_RADIANS) * 0.2f), 500, random.Next(2) == 0 ? (short)7 : (short)8);
                        }
                    }

                    // There is a 1 in 50 chance per update to emit a corona particle, with a start
                    // radius and colour chosen by system type. System types not listed emit none.
                    if (random.Next(50) == 0)
                    {
                        switch (inSystem.type)
                        {
                            case 9:
                                EmitCoronaParticle(7, 100, 4);
                                break;
                            case 10:
                                EmitCoronaParticle(7, 100, 4);
                                break;
                            case 11:
                                EmitCoronaParticle(7, 100, 15);
                                break;
                            case 12:
                                EmitCoronaParticle(11, 100, 14);
                                break;
                            case 13:
                                EmitCoronaParticle(13, 100, 4);
                                break;
                            case 14:
                                EmitCoronaParticle(15, 100, 9);
                                break;
                            case 15:
                                EmitCoronaParticle(21, 100, 4);
                                break;
                            case 16:
                                EmitCoronaParticle(19, 100, 9);
                                break;
                            case 6:
                                EmitCoronaParticle(3, 100, 15);
                                break;
                        }
                    }
                }

                // wormhole warp
                if (GameState.wormHoleTargetSystem > -1)
                {
                    // The warp takes about twenty updates. Each one moves the ship one unit toward
                    // the centre and grows centreScale by 0.1, from 1.0 up to 3.0.
                    if (GameState.centreScale < 3.0f)
                    {
                        if (GameState.systemPosX < 0)
                        {
                            GameState.systemPosX++;
                        }
                        if (GameState.systemPosX > 0)
                        {
                            GameState.systemPosX--;
                        }

                        if (GameState.systemPosZ < 0)
                        {
                            GameState.systemPosZ++;
                        }
                        if (GameState.systemPosZ > 0)
                        {
                            GameState.systemPosZ--;
                        }

                        GameState.centreScale += 0.1f;
                    }
                    else
                    {
                        // The jump switches the current system, drops any body selection, and
                        // announces the new system's name. Resetting the scale and setting the
                        // target to -1 ends the warp. The local inSystem is re-fetched only to get
                        // that name.
                        GameState.inSystem = GameState.wormHoleTargetSystem;
                        GameState.targetEntity = GameState.inEntity = -1;
                        inSystem = GameUtil.GetCurrentSystem();
                        ProgramUtil.SetMessage(ProgramState.text.GetText("wormHoled1") + inSystem.name + ProgramState.text.GetText("wormHoled2"));

                        GameState.centreScale = 1.0f;
                        GameState.wormHoleTargetSystem = -1;
                    }
                }
                lastMovementUpdate = currentTime;
            }
        }

        /// <summary>
        /// Handles orbit angles.
        /// </summary>
        /// <param name="currentTime">Current time.</param>
        private void ProcessOrbitTimer(long currentTime)
        {
            // Every 50 ms the orbit angle grows by one degree and resets to 0 after passing 360,
            // so one full orbit takes roughly 18 seconds.
            if (currentTime >= lastOrbitUpdate + 50)
            {
                GameState.orbitAngle++;

                if (GameState.orbitAngle > 360)
                {
                    GameState.orbitAngle = 0;
                }

                lastOrbitUpdate = currentTime;
            }
        }

        /// <summary>
        /// Handles system timers.
        /// </summary>
        /// <param name="inSystem">Current system.</param>
        /// <param name="currentTime">Current time.</param>
        private void ProcessSystemTimer(System inSystem, long currentTime)
        {
            // Runs once per second. Type-6 entities copy their current x and z into distance and
            // angle. Every other entity advances by one degree, kept below 360, so one revolution
            // takes 360 seconds.
            if (currentTime >= lastSystemUpdate + 1000)
            {
                foreach (Entity entity in inSystem.entities)
                {
                    if (entity != null)
                    {
                        if (entity.type == 6)
                        {
                            entity.distance = entity.x;
                            entity.angle = entity.z;
                        }
                        else
                        {
                            entity.angle++;
                            if (entity.angle >= 360)
                            {
                                entity.angle -= 360;
                            }
                        }
                    }
                }

                lastSystemUpdate = currentTime;
            }
        }

        /// <summary>
        /// Handles particle generation.
        /// </summary>
        /// <param name="inSystem">Current system.</param>
        /// <param name="currentTime">Current time.</param>
        private void ProcessParticlesTimer(System inSystem, long currentTime)
        {
            // Runs every 10 ms. It advances the pulse angles, emits engine exhaust, and ages all
            // three particle pools.
            if (currentTime >= lastParticlesUpdate + 10)
            {
                // pulse variables
                GameState.wormAngle += 4.0f;
                GameState.wormHoleAngle += -0.1f;
                GameState.pulsarAngle += -1.0f;

                // reset wormhole angle
                if (GameState.wormHoleAngle > 360.0f)
                {
                    GameState.wormHoleAngle -= 360.0f;
                }
                if (GameState.wormHoleAngle < 0f)
                {
                    GameState.wormHoleAngle += 360.0f;
                }
                if (GameState.pulsarAngle < 0f)
                {
                    GameState.pulsarAngle += 360f;
                }

                // engine particles
                if (GameState.systemPosX != GameState.lastSystemPosX || GameState.systemPosZ != GameState.lastSystemPosZ)
                {
                    EmitParticle(8, GameState.systemPosX, GameState.systemPosZ, random.Next(50), GameState.engineColour);
                }
                GameState.lastSystemPosX = GameState.systemPosX;
                GameState.lastSystemPosZ = GameState.systemPosZ;

                // process particles
                foreach (Particle particle in GameState.particles)
                {
                    ParticleUtil.ProcessParticle(particle);
                }

                // process dust particles
                foreach (DustParticle dustParticle in GameState.dustParticles)
                {
                    ProcessDustParticle(inSystem, dustParticle);
                }

                foreach (CoronaParticle coronaParticle in GameState.coronaParticles)
                {
                    ProcessCoronaParticle(coronaParticle);
                }

                lastParticlesUpdate = currentTime;
            }
        }

        /// <summary>
        /// Handles a dust particle.
        /// </summary>
        /// <param name="inSystem">Current system.</param>
        /// <param name="dustParticle">Dust particle.</param>
        private void ProcessDustParticle(System inSystem, DustParticle dustParticle)
        {
            if (dustParticle != null && dustParticle.ticks > 0)
            {
                dustParticle.x += dustParticle.vx;
                dustParticle.y += dustParticle.vy;

                // mag is the particle's distance from the system centre, taking y as the second
                // planar axis.
                int mag = (int)MathF.Sqrt(dustParticle.x * dustParticle.x + dustParticle.y * dustParticle.y);

                // Outside type-7 systems, a particle closer than 100 units (type 1) or 200 units
                // (other types) is pushed along the bearing ATanFull gives for its position. The
                // push grows with the square of how far inside that radius it is. For example, in
                // a type-1 system at distance 60, diff is 40, and 40 × 40 × 0.00001 = 0.016 is
                // added to the speed.
                if (inSystem.type != 7)
                {
                    int diff = inSystem.type == 1 ? 100 : 200;
                    diff -= mag;

                    if (diff > 0)
                    {
                        int dir = (int)ProgramUtil.ATanFull(dustParticle.x, dustParticle.y);

                        if (inSystem.type == 1 || inSystem.type == 3)
                        {
                            dustParticle.vx += (float)(Math.Sin(dir * Constant.DEGREES_TO_RADIANS) * diff * diff * 0.00001f);
                            dustParticle.vy += (float)(Math.Cos(dir * Constant.DEGREES_TO_RADIANS) * diff * diff * 0.00001f);
                        }
                        else
                        {
                            dustParticle.vx += (float)(Math.Sin(dir * Constant.DEGREES_TO_RADIANS) * diff * diff * 0.0000001f);
                            dustParticle.vy += (float)(Math.Cos(dir * Constant.DEGREES_TO_RADIANS) * diff * diff * 0.0000001f);
                        }
                    }
                }

                // Only live particles age; once ticks reaches 0 the particle is no longer moved.
                dustParticle.ticks--;
            }
        }

        /// <summary>
        /// Handles a corona particle.
        /// </summary>
        /// <param name="coronaParticle">Corona particle.</param>
        private void ProcessCoronaParticle(CoronaParticle coronaParticle)
        {
            if (coronaParticle != null && coronaParticle.ticks > 0)
            {
                // A live corona particle grows its radius by 0.1 per tick, so a 100-tick particle
                // gains 10 units before it stops.
                coronaParticle.radius += 0.1f;
                coronaParticle.ticks--;
            }
        }

        /// <summary>
        /// Emits a particle.
        /// </summary>
        /// <param name="dir">Direction.</param>
        /// <param name="x">X position.</param>
        /// <param name="z">Z position.</param>
        /// <param name="ticks">Ticks.</param>
        /// <param name="colour">Colour.</param>
        private void EmitParticle(byte dir, int x, int z, int ticks, short colour)
        {
            // Particles live in a 64-slot ring buffer. An empty slot gets a new object, and a
            // filled slot is reinitialised in place, so the oldest particle is overwritten once
            // all slots have been used. The array must hold at least 64 entries.
            if (GameState.particles[GameState.lastParticle] == null)
            {
                GameState.particles[GameState.lastParticle] = new Particle(dir, x, z, ticks, colour);
            }
            else
            {
                GameState.particles[GameState.lastParticle].Initialise(dir, x, z, ticks, colour);
            }

            GameState.lastParticle++;
            if (GameState.lastParticle >= 64)
            {
                GameState.lastParticle = 0;
            }
        }

        /// <summary>
        /// Emits a dust particle.
        /// </summary>
        /// <param name="x">X position.</param>
        /// <param name="z">Z position.</param>
        /// <param name="vx">X velocity.</param>
        /// <param name="vz">Z velocity.</param>
        /// <param name="ticks">Ticks.</param>
        /// <param name="colour">Colour.</param>
        private void EmitDustParticle(int x, int z, float vx, float vz, int ticks, short colour)
        {
            // Dust particles use the same 64-slot ring buffer rule, with their own index
            // GameState.lastDustParticle.
            if (GameState.dustParticles[GameState.lastDustParticle] == null)
            {
                GameState.dustParticles[GameState.lastDustParticle] = new DustParticle(x, z, vx, vz, ticks, colour);
            }
            else
            {
                GameState.dustParticles[GameState.lastDustParticle].Initialise(x, z, vx, vz, ticks, colour);
            }

            GameState.lastDustParticle++;
            if (GameState.lastDustParticle >= 64)
            {
                GameState.lastDustParticle = 0;
            }
        }

        /// <summary>
        /// Emits a corona particle.
        /// </summary>
        /// <param name="radius">Radius.</param>
        /// <param name="ticks">Ticks.</param>
        /// <param name="colour">Colour.</param>
        private void EmitCoronaParticle(int radius, int ticks, short colour)
        {
            // The start point is at a random angle on an ellipse of the given radius, with the Z
            // radius halved, around the system centre.
            int angle = random.Next(360);
            int x = (int)(Math.Cos(angle * Constant.DEGREES_TO_RADIANS) * radius);
            int z = (int)(Math.Sin(angle * Constant.DEGREES_TO_RADIANS) * radius * 0.5);

            // Corona particles use the same 64-slot ring buffer rule, with their own index
            // GameState.lastCoronaParticle.
            if (GameState.coronaParticles[GameState.lastCoronaParticle] == null)
            {
                GameState.coronaParticles[GameState.lastCoronaParticle] = new CoronaParticle(x, z, ticks, colour);
            }
            else
            {
                GameState.coronaParticles[GameState.lastCoronaParticle].Initialise(x, z, ticks, colour);
            }

            GameState.lastCoronaParticle++;
            if (GameState.lastCoronaParticle >= 64)
            {
                GameState.lastCoronaParticle = 0;
            }
        }

        /// <summary>
        /// Clears all particles.
        /// </summary>
        private void ClearParticles()
        {
            // Setting ticks to 0 stops every pooled particle while keeping the objects for reuse
            // by the emit methods.
            foreach (Particle particle in GameState.particles)
            {
                if (particle != null)
                {
                    particle.ticks = 0;
                }
            }

            foreach (DustParticle dustParticle in GameState.dustParticles)
            {
                if (dustParticle != null)
                {
                    dustParticle.ticks = 0;
                }
            }

            foreach (CoronaParticle coronaParticle in GameState.coronaParticles)
            {
                if (coronaParticle != null)
                {
                    coronaParticle.ticks = 0;
                }
            }
        }
    }
}
