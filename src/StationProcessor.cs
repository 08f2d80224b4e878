/*
 * Runs the inside of a space station each frame. Process refreshes whether the current entity is a
 * pirate port, lets R toggle transmissions, and dispatches on GameState.room to the promenade,
 * database, bar, shops, bank, administration or one of three minigame processors. The promenade is
 * a ring walked by changing GameState.stationTorusAngle, and each destination has a fixed angle
 * range. A key either enters at once when inside that range, or sets target3DAngleFrom/To so a 50
 * ms timer walks the angle forward until it arrives. All state is shared through GameState, and
 * most handlers ignore keys while ProgramState.typing is set.
 */
using System;

namespace Game
{
    internal class StationProcessor
    {
        /// <summary>
        /// Recomputed at the start of every Process call, so handlers see the port type of the
        /// current system and entity.
        /// </summary>
        private bool isPiratePort;
        /// <summary>
        /// Time of the last automatic walking step, used by ProcessWalkingTimer.
        /// </summary>
        private long lastMoveTime;

        private readonly Random random;

        private Beeper beeper;
        private Input input;
        private Game.RockBlaster.RockBlasterProcessor rockBlasterProcessor;
        private Game.MazeBase.MazeBaseProcessor mazeBaseProcessor;
        private Game.Spacejack.SpacejackProcessor spacejackProcessor;

        /// <summary>
        /// The three minigame processors are created once here and reused on every visit, sharing
        /// this processor's input and beeper.
        /// </summary>
        public StationProcessor(Input input, Beeper beeper)
        {
            this.input = input;
            this.beeper = beeper;
            rockBlasterProcessor = new Game.RockBlaster.RockBlasterProcessor(input, beeper);
            mazeBaseProcessor = new Game.MazeBase.MazeBaseProcessor(input, beeper);
            spacejackProcessor = new Game.Spacejack.SpacejackProcessor(input, beeper);

            random = new Random();
        }

        public void Process()
        {
            var system = GameUtil.GetCurrentSystem();
            var entity = GameUtil.GetCurrentEntity(system);
            isPiratePort = GameUtil.IsEntityPiratePort(system, entity);

            // R toggles transmissions in every room, before any room handling, but not while
            // typing.
            if (input.rKey && !ProgramState.typing)
            {
                GameUtil.ToggleTransmissions();
            }

            // Rooms 2 and 5 both run the promenade. Rooms 7, 9 and 11 hand the frame to a minigame
            // processor and then check L, which returns to the bar (room 1) with menuChoice reset.
            switch (GameState.room)
            {
                case 0:
                    HandleDatabase();
                    break;
                case 1:
                    HandleBar(entity);
                    break;
                case 2:
                    HandlePromenade(entity);
                    break;
                case 3:
                    HandlePartsShop(entity);
                    break;
                case 4:
                    HandleAddonShop();
                    break;
                case 5:
                    HandlePromenade(entity);
                    break;
                case 6:
                    HandleScrapYard(entity);
                    break;
                case 7:
                    rockBlasterProcessor.Process();
                    if (input.lKey)
                    {
                        GameState.menuChoice = 0;
                        GameState.room = 1;
                    }
                    break;
                case 8:
                    HandlePirateShop(entity);
                    break;
                case 9:
                    spacejackProcessor.Process();
                    if(input.lKey)
                    {
                        GameState.menuChoice = 0;
                        GameState.room = 1;
                    }
                    break;
                case 10:
                    HandleBank(entity);
                    break;
                case 11:
                    mazeBaseProcessor.Process();
                    if (input.lKey)
                    {
                        // Leaving the maze minigame rebuilds the 3D station scene before going
                        // back to the bar; the other two minigames skip this step.
                        GameUtil.SetUp3DSpaceStation(isPiratePort);
                        GameState.menuChoice = 0;
                        GameState.room = 1;
                    }
                    
                    break;
                case 12:
                    HandleAdministration();
                    break;
            }
        }

        /// <summary>
        /// Direct keys call the Navigate methods, while space enters whichever destination range
        /// holds the current angle. The ranges are disjoint (0-30, 90-120, 145-170, 180-210,
        /// 230-260, 270-300, 320-345), so at most one matches. The pirate shop range is reachable
        /// only through T at a pirate port. Walking keys run only when not typing, but the
        /// auto-walk timer and the camera update run every frame.
        /// </summary>
        private void HandlePromenade(Entity entity)
        {
            // Read once before input handling so the walking timer uses this frame's time.
            long currentTime = ProgramUtil.GetMillis();

            if (!ProgramState.typing)
            {
                HandleWalking();

                if (input.dKey)
                {
                    NavigateToDatabase();
                }
                else if (input.lKey)
                {
                    NavigateToExit();
                }
                else if (input.aKey || input.pKey)
                {
                    NavigateToAddonsOrParts();
                }
                else if (input.cKey)
                {
                    NavigateToScrapyard();
                }
                else if (input.bKey)
                {
                    NavigateToBar();
                }
                else if (input.kKey)
                {
                    NavigateToBank();
                }
                else if (input.tKey && isPiratePort)
                {
                    NavigateToPirateShop(entity);
                }
                else if (input.spaceKey)
                {
                    if (GameState.stationTorusAngle >= 230 && GameState.stationTorusAngle <= 260)
                    {
                        EnterDatabase();
                    }

                    if (GameState.stationTorusAngle >= 145 && GameState.stationTorusAngle <= 170)
                    {
                        if (GameState.fine == 0 || isPiratePort)
                        {
                            ZoomOut();
                        }
                        else
                        {
                            GameState.room = 12;
                        }
                    }

                    if (GameState.stationTorusAngle >= 0 && GameState.stationTorusAngle <= 30)
                    {
                        GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
                        // A station has one shop in the 0-30 range: even inEntity gives the addon
                        // shop, odd gives the parts shop.
                        if (GameState.inEntity % 2 == 0)
                        {
                            EnterAddonsShop();
                        }
                        else if (GameState.inEntity % 2 == 1)
                        {
                            EnterPartsShop();
                        }
                    }

                    if (GameState.stationTorusAngle >= 180 && GameState.stationTorusAngle <= 210)
                    {
                        GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
                        EnterScrapyard();
                    }

                    if (GameState.stationTorusAngle >= 270 && GameState.stationTorusAngle <= 300)
                    {
                        GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
                        EnterBar();
                    }

                    if (GameState.stationTorusAngle >= 320 && GameState.stationTorusAngle <= 345)
                    {
                        GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
                        EnterBank();
                    }
                }
            }

            ProcessWalkingTimer(currentTime);

            UpdateCamera();
        }

        /// <summary>
        /// Each frame a key is held moves the angle by one degree; UpdateCamera wraps the result
        /// later in the same frame.
        /// </summary>
        private void HandleWalking()
        {
            if (input.upKey || input.wKey)
            {
                GameState.stationTorusAngle++;
            }

            if (input.downKey || input.sKey)
            {
                GameState.stationTorusAngle--;
            }
        }

        /// <summary>
        /// Every Navigate method follows this pattern: inside the range it enters at once, outside
        /// it sets the target range and leaves the walking to ProcessWalkingTimer.
        /// </summary>
        private void NavigateToDatabase()
        {
            if (GameState.stationTorusAngle >= 230 && GameState.stationTorusAngle <= 260)
            {
                EnterDatabase();
            }
            else
            {
                GameState.target3DAngleFrom = 230;
                GameState.target3DAngleTo = 260;
            }
        }

        /// <summary>
        /// Page 0 makes the database open at its first page each time.
        /// </summary>
        private void EnterDatabase()
        {
            GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
            GameState.room = 0;
            GameState.currentMenu = null;
            GameState.page = 0;
        }

        /// <summary>
        /// At the exit, a nonzero fine sends the player to administration (room 12), except at a
        /// pirate port, which lets them leave regardless.
        /// </summary>
        private void NavigateToExit()
        {
            if (GameState.stationTorusAngle >= 145 && GameState.stationTorusAngle <= 170)
            {
                if (GameState.fine == 0 || isPiratePort)
                {
                    ZoomOut();
                }
                else
                {
                    GameState.room = 12;
                }
            }
            else
            {
                GameState.target3DAngleFrom = 145;
                GameState.target3DAngleTo = 170;
            }
        }

        /// <summary>
        /// Same steps as leaving after paying a fine in HandleAdministration.
        /// </summary>
        private void ZoomOut()
        {
            GameState.room = 5;
            GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
            GameUtil.Transition(GameState.location, 0);
        }

        /// <summary>
        /// Inside the range, the key must match the station's shop. A enters only the addon shop at
        /// even inEntity, and P only the parts shop at odd inEntity; a mismatched key just clears
        /// the walk target.
        /// </summary>
        private void NavigateToAddonsOrParts()
        {
            if (GameState.stationTorusAngle >= 0 && GameState.stationTorusAngle <= 30)
            {
                GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
                if (GameState.inEntity % 2 == 0 && input.aKey)
                {
                    EnterAddonsShop();
                }
                else if (GameState.inEntity % 2 == 1 && input.pKey)
                {
                    EnterPartsShop();
                }
            }
            else
            {
                GameState.target3DAngleFrom = 0;
                GameState.target3DAngleTo = 30;
            }
        }

        /// <summary>
        /// The addon shop reads its rows from Constant.ADDONS_MENU instead of currentMenu, so
        /// currentMenu is cleared here.
        /// </summary>
        private void EnterAddonsShop()
        {
            GameState.currentMenu = null;
            GameState.room = 4;
        }

        /// <summary>
        /// The room is set before the lookup because GetCurrentMenuFromRoom takes the new room
        /// number; EnterScrapyard and EnterBar rely on the same order.
        /// </summary>
        private void EnterPartsShop()
        {
            GameState.room = 3;
            GameState.currentMenu = GameUtil.GetCurrentMenuFromRoom(GameState.room);
        }

        private void NavigateToScrapyard()
        {
            if (GameState.stationTorusAngle >= 180 && GameState.stationTorusAngle <= 210)
            {
                GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
                EnterScrapyard();
            }
            else
            {
                GameState.target3DAngleFrom = 180;
                GameState.target3DAngleTo = 210;
            }
        }

        private void EnterScrapyard()
        {
            GameState.room = 6;
            GameState.currentMenu = GameUtil.GetCurrentMenuFromRoom(GameState.room);
        }

        private void NavigateToBar()
        {
            if (GameState.stationTorusAngle >= 270 && GameState.stationTorusAngle <= 300)
            {
                GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
                EnterBar();
            }
            else
            {
                GameState.target3DAngleFrom = 270;
                GameState.target3DAngleTo = 300;
            }
        }

        private void EnterBar()
        {
            GameState.room = 1;
            GameState.currentMenu = GameUtil.GetCurrentMenuFromRoom(GameState.room);
        }

        private void NavigateToBank()
        {
            if (GameState.stationTorusAngle >= 320 && GameState.stationTorusAngle <= 345)
            {
                GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
                EnterBank();
            }
            else
            {
                GameState.target3DAngleFrom = 320;
                GameState.target3DAngleTo = 345;
            }
        }

        private void EnterBank()
        {
            GameState.room = 10;
        }

        private void NavigateToPirateShop(Entity entity)
        {
            if (GameState.stationTorusAngle >= 90 && GameState.stationTorusAngle <= 120)
            {
                GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
                EnterPirateShop(entity);
            }
            else
            {
                GameState.target3DAngleFrom = 90;
                GameState.target3DAngleTo = 120;
            }
        }

        /// <summary>
        /// The first pirate shop visit adds the flag collectible, shows a message and sets the
        /// headline with this entity's name. Later visits skip that, since the collectible is
        /// already held, and only open the shop.
        /// </summary>
        private void EnterPirateShop(Entity entity)
        {
            if (!AttributeUtil.Contains(GameState.collectibles, Constant.ITEM_FLAG))
            {
                AttributeUtil.Add(GameState.collectibles, Constant.ITEM_FLAG);
                ProgramUtil.SetMessage(ProgramState.text.GetText("collectedCollectible") + ProgramState.text.GetTileName(Constant.ITEM_FLAG));
                GameState.headline = ProgramState.text.GetText("eventCollectible") + entity.name;
            }
            GameState.room = 8;
            GameState.currentMenu = GameUtil.GetCurrentMenuFromRoom(GameState.room);
        }

        /// <summary>
        /// Every 50 ms, while a target range is set, the angle advances 8 degrees until it lies
        /// inside, then the target is cleared. The angle is only ever increased here. Example:
        /// walking from 100 toward the bar (270-300) takes 22 steps (100 + 8 × 22 = 276), about 1.1
        /// s. Each range is at least 26 degrees wide, so an 8-degree step cannot jump over it.
        /// </summary>
        private void ProcessWalkingTimer(long currentTime)
        {
            if (currentTime >= lastMoveTime + 50)
            {
                if (GameState.target3DAngleFrom >= 0 && GameState.target3DAngleTo >= 0)
                {
                    if (GameState.stationTorusAngle >= GameState.target3DAngleFrom && GameState.stationTorusAngle <= GameState.target3DAngleTo)
                    {
                        GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
                    }
                    else
                    {
                        if (GameState.stationTorusAngle < GameState.target3DAngleFrom || GameState.stationTorusAngle > GameState.target3DAngleTo)
                        {
                            GameState.stationTorusAngle += 8;
                        }
                    }
                }

                lastMoveTime = currentTime;
            }
        }

        /// <summary>
        /// Places the camera on a circle of radius 16 around (24, 24) in the x-z plane, turned 15
        /// degrees past the walk angle. At angle 0, cos is 1 and sin is 0, so the camera sits at x
        /// = 8, z = 24. The stored angle is replaced by its wrapped value, which the range checks
        /// see next frame.
        /// </summary>
        private void UpdateCamera()
        {
            GameState.stationTorusAngle = ProgramUtil.WrapValue(GameState.stationTorusAngle);
            GameState.camera3dAngleY = GameState.stationTorusAngle + 15;

            double centerX = 24;
            double centerY = 24;
            double radius = 16;

            GameState.camera3dX = centerX + (radius * -Math.Cos(GameState.stationTorusAngle * Constant.DEGREES_TO_RADIANS));
            GameState.camera3dZ = centerY + (radius * Math.Sin(GameState.stationTorusAngle * Constant.DEGREES_TO_RADIANS));
        }

        private void HandleAddonShop()
        {
            if (!ProgramState.typing)
            {
                if (input.upKey || input.wKey)
                {
                    MoveAddonMenuChoiceUp();
                }
                else if (input.downKey || input.sKey)
                {
                    MoveAddonMenuChoiceDown();
                }
                else if (input.enterKey || input.spaceKey)
                {
                    BuyAddon();
                }
                else if (input.lKey)
                {
                    EnterPromenade();
                }
            }
        }

        /// <summary>
        /// Resetting menuChoice makes the next menu start at its first row.
        /// </summary>
        private void EnterPromenade()
        {
            GameState.menuChoice = 0;
            GameState.room = 5;
        }

        /// <summary>
        /// Both move methods wrap around: up from the first row goes to the last, and down from the
        /// last goes to the first.
        /// </summary>
        private void MoveAddonMenuChoiceUp()
        {
            if (GameState.menuChoice > 0)
            {
                GameState.menuChoice--;
            }
            else
            {
                GameState.menuChoice = (byte)(Constant.ADDONS_MENU.GetLength(0) - 1);
            }
        }

        private void MoveAddonMenuChoiceDown()
        {
            if (GameState.menuChoice < Constant.ADDONS_MENU.GetLength(0) - 1)
            {
                GameState.menuChoice++;
            }
            else
            {
                GameState.menuChoice = 0;
            }
        }

        /// <summary>
        /// ADDONS_MENU rows hold an id in column 0 and a price in column 1. Ids 3, 5 and 4 map to
        /// engineColour 12, 10 and 9. Only the colour already fitted is refused; switching to
        /// another costs its price. Other ids are one-time addons kept in GameState.addons.
        /// buildUnlimited skips the funds check, but the price is still subtracted.
        /// </summary>
        private void BuyAddon()
        {
            if (Constant.ADDONS_MENU[GameState.menuChoice, 0] == 3
                || Constant.ADDONS_MENU[GameState.menuChoice, 0] == 5
                || Constant.ADDONS_MENU[GameState.menuChoice, 0] == 4)
            {
                if ((Constant.ADDONS_MENU[GameState.menuChoice, 0] == 3
                    && GameState.engineColour == 12) ||
                (Constant.ADDONS_MENU[GameState.menuChoice, 0] == 5
                    && GameState.engineColour == 10) ||
                (Constant.ADDONS_MENU[GameState.menuChoice, 0] == 4
                    && GameState.engineColour == 9))
                {
                    ProgramUtil.SetWarning(ProgramState.text.GetText("alreadyPurchased"));
                    return;
                }

                if (GameState.chits >= Constant.ADDONS_MENU[GameState.menuChoice, 1] || GameState.buildUnlimited)
                {
                    switch (Constant.ADDONS_MENU[GameState.menuChoice, 0])
                    {
                        case 3:
                            GameState.engineColour = 12;
                            break;
                        case 5:
                            GameState.engineColour = 10;
                            break;
                        case 4:
                            GameState.engineColour = 9;
                            break;
                    }

                    GameState.chits -= Constant.ADDONS_MENU[GameState.menuChoice, 1];
                }
                else
                {
                    ProgramUtil.SetWarning(ProgramState.text.GetText("noFunds"));
                }
            }
            else
            {
                if (AttributeUtil.Contains(GameState.addons, (byte)Constant.ADDONS_MENU[GameState.menuChoice, 0]))
                {
                    ProgramUtil.SetWarning(ProgramState.text.GetText("alreadyPurchased"));
                    return;
                }

                if ((GameState.chits >= Constant.ADDONS_MENU[GameState.menuChoice, 1]) || GameState.buildUnlimited)
                {
                    GameState.chits -= Constant.ADDONS_MENU[GameState.menuChoice, 1];
                    AttributeUtil.Add(GameState.addons, (byte)Constant.ADDONS_MENU[GameState.menuChoice, 0]);
                }
                else
                {
                    ProgramUtil.SetWarning(ProgramState.text.GetText("noFunds"));
                }
            }
        }

        /// <summary>
        /// Left and right page through the database text. A pirate port uses its own pages, and
        /// right stops at the last page.
        /// </summary>
        private void HandleDatabase()
        {
            if (!ProgramState.typing)
            {
                if (input.leftKey)
                {
                    if (GameState.page > 0)
                    {
                        GameState.page--;
                    }
                }
                else if (input.rightKey)
                {
                    var text = isPiratePort ? ProgramState.text.pirateDatabase : ProgramState.text.database;

                    if (GameState.page < text.GetLength(0) - 1)
                    {
                        GameState.page++;
                    }
                }
                else if (input.lKey)
                {
                    EnterPromenade();

                    // Leaving a pirate port database at story point 7 sends the
                    // grogEnergySignature transmission toward GameState.grogSystem and moves to
                    // story point 8, so this happens once.
                    if (isPiratePort && GameState.storyPoint == 7)
                    {
                        GameUtil.SendTransmission(0, GameState.grogSystem, ProgramState.text.GetText("grogEnergySignature"));
                        GameState.storyPoint++;
                    }
                }
            }

            UpdateCamera();
        }

        /// <summary>
        /// With no conversation open, keys pick an activity and the bar's shop menu also takes keys
        /// in the same frame. Because HandleShop requires no conversation, a T or O press that
        /// opens one also blocks shop input that frame. While a conversation is open, only
        /// conversation keys are handled.
        /// </summary>
        private void HandleBar(Entity entity)
        {
            if (!ProgramState.typing)
            {
                if (GameState.conversation == null)
                {
                    if (input.aKey)
                    {
                        beeper.BeepMessage();
                        EnterArcadeCabinet();
                    }
                    else if (input.tKey)
                    {
                        beeper.BeepMessage();
                        Converse();
                    }
                    else if (input.pKey)
                    {
                        beeper.BeepMessage();
                        MiniGameUtil.ResetSpacejack();
                        GameState.room = 9;
                    }
                    else if (input.oKey)
                    {
                        beeper.BeepMessage();
                        ProposeJob(entity);
                    }
                    else if (input.lKey)
                    {
                        EnterPromenade();
                    }

                    HandleShop(entity);
                }
                else
                {
                    HandleConversation(entity);
                }
            }
        }

        /// <summary>
        /// The cabinet depends on inEntity mod 3: 0 gives the rock blaster (room 7), 1 resets and
        /// opens the maze (room 11), and 2 leaves the room unchanged after the beep.
        /// </summary>
        private void EnterArcadeCabinet()
        {
            if (GameState.inEntity % 3 == 0)
            {
                GameState.room = 7;
            }
            if (GameState.inEntity % 3 == 1)
            {
                GameState.room = 11;
                MiniGameUtil.ResetMazeBase();
            }
        }

        private void Converse()
        {
            int n = random.Next(25);
            byte speaker = (byte)random.Next(16);

            if(n == 0)
            {
                speaker = 4;
            }

            GameState.conversation = new Transmission(speaker, -1, -1, -1, -1, ProgramState.text.GetText("patronConversation" + n));
        }

        private void ProposeJob(Entity entity)
        {
            // The job depends on system, entity and completedJobs, so it stays the same on repeated
            // asks and changes only after a job is completed, which increments completedJobs.
            int task = (GameState.inSystem + GameState.inEntity + entity.completedJobs) % Constant.WORK_OPTIONS.GetLength(0);
            // Row columns are: resource id, amount needed, species for the portrait, chit reward,
            // and rating category. The rating category also picks the workScience, workTourism or
            // workProduction text, and unlisted values fall back to science.
            byte resource = (byte)Constant.WORK_OPTIONS[task, 0];
            short resourceAmount = Constant.WORK_OPTIONS[task, 1];
            byte species = (byte)Constant.WORK_OPTIONS[task, 2];
            short jobReward = Constant.WORK_OPTIONS[task, 3];
            byte ratingUp = (byte)Constant.WORK_OPTIONS[task, 4];

            byte frame = GameUtil.GetRandomFrame(species);

            string jobPhrase;
            switch(ratingUp)
            {
                case 0:
                default:
                    jobPhrase = ProgramState.text.GetText("workScience");
                    break;
                case 1:
                    jobPhrase = ProgramState.text.GetText("workTourism");
                    break;
                case 2:
                    jobPhrase = ProgramState.text.GetText("workProduction");
                    break;
            }

            // Fills the {amount}, {resource} and {reward} placeholders. jobIndex keeps the chosen
            // row so the hand-in checks the same job.
            jobPhrase = jobPhrase.Replace("{amount}", resourceAmount.ToString()).Replace("{resource}", ProgramState.text.GetTileName(resource)).Replace("{reward}", jobReward.ToString());
            GameState.jobIndex = task;
            GameState.conversation = new Transmission(frame, -1, -1, -1, -1, jobPhrase);
        }

        /// <summary>
        /// The hand-in is checked before L, so a completed job closes the conversation by itself. L
        /// closes any conversation and drops the offered job; jobIndex -1 means no job.
        /// </summary>
        private void HandleConversation(Entity entity)
        {
            if (GameState.jobIndex > -1)
            {
                HandleJobConversation(entity);
            }

            if (input.lKey)
            {
                beeper.BeepMessage();
                GameState.jobIndex = -1;
                GameState.conversation = null;
            }
        }

        /// <summary>
        /// H hands in the job. If the inventory holds at least the required amount, that amount is
        /// taken and the reward paid. The entity's rating in the job's category then rises by 50,
        /// and completedJobs grows, which changes the next ProposeJob row. Otherwise an error beep
        /// and a warning leave the offer open.
        /// </summary>
        private void HandleJobConversation(Entity entity)
        {
            if (input.hKey)
            {
                byte commodityNum = (byte)Constant.WORK_OPTIONS[GameState.jobIndex, 0];
                short commodityAmount = Constant.WORK_OPTIONS[GameState.jobIndex, 1];

                if (InventoryUtil.GetAmount(GameState.inventory, commodityNum) >= commodityAmount)
                {
                    beeper.BeepAcknowledge();
                    InventoryUtil.Take(GameState.inventory, commodityNum, commodityAmount);
                    GameState.chits += Constant.WORK_OPTIONS[GameState.jobIndex, 3];
                    byte rating = (byte)Constant.WORK_OPTIONS[GameState.jobIndex, 4];
                    GameUtil.ModifyEntityRating(entity, rating, 50);
                    entity.completedJobs++;
                    ProgramUtil.SetMessage(ProgramState.text.GetText("gained") + Constant.WORK_OPTIONS[GameState.jobIndex, 3]);
                    GameState.jobIndex = -1;
                    GameState.conversation = null;
                }
                else
                {
                    beeper.BeepError();
                    ProgramUtil.SetWarning(ProgramState.text.GetText("cannotHandIn"));
                }
            }
        }

        /// <summary>
        /// The parts, scrap and pirate shops behave alike: shop keys run first, then L returns to
        /// the promenade.
        /// </summary>
        private void HandlePartsShop(Entity entity)
        {
            if (!ProgramState.typing)
            {
                HandleShop(entity);

                if (input.lKey)
                {
                    EnterPromenade();
                }
            }
        }

        private void HandleScrapYard(Entity entity)
        {
            if (!ProgramState.typing)
            {
                HandleShop(entity);

                if (input.lKey)
                {
                    EnterPromenade();
                }
            }
        }

        private void HandlePirateShop(Entity entity)
        {
            if (!ProgramState.typing)
            {
                HandleShop(entity);

                if (input.lKey)
                {
                    EnterPromenade();
                }
            }
        }

        /// <summary>
        /// W withdraws and D deposits exactly bankTransactionSize; if the source holds less,
        /// nothing moves. Example: with size 100 and 250 chits, two D presses leave 50 chits, and a
        /// third does nothing.
        /// </summary>
        private void HandleBank(Entity entity)
        {
            if (!ProgramState.typing)
            {
                if (input.wKey)
                {
                    if (GameState.bankChits >= GameState.bankTransactionSize)
                    {
                        GameState.bankChits -= GameState.bankTransactionSize;
                        GameState.chits += GameState.bankTransactionSize;
                    }
                }
                else if (input.dKey)
                {
                    if (GameState.chits >= GameState.bankTransactionSize)
                    {
                        GameState.bankChits += GameState.bankTransactionSize;
                        GameState.chits -= GameState.bankTransactionSize;
                    }
                }
                else if(input.iKey)
                {
                    IncreaseBankTransactionSize();
                }
                else if(input.eKey)
                {
                    DecreaseBankTransactionSize();
                }
                else if (input.lKey)
                {
                    EnterPromenade();
                }
            }
        }

        /// <summary>
        /// Steps through 1, 10, 100, 1000 and stays at 1000; any unlisted size resets to 10.
        /// </summary>
        private void IncreaseBankTransactionSize()
        {
            switch(GameState.bankTransactionSize)
            {
                case 1:
                    GameState.bankTransactionSize = 10;
                    break;
                case 10:
                    GameState.bankTransactionSize = 100;
                    break;
                case 100:
                    GameState.bankTransactionSize = 1000;
                    break;
                case 1000:
                    break;
                default:
                    GameState.bankTransactionSize = 10;
                    break;
            }
        }

        /// <summary>
        /// Steps back down to 1 and stays there; any unlisted size resets to 1.
        /// </summary>
        private void DecreaseBankTransactionSize()
        {
            switch (GameState.bankTransactionSize)
            {
                case 1:
                    break;
                case 10:
                    GameState.bankTransactionSize = 1;
                    break;
                case 100:
                    GameState.bankTransactionSize = 10;
                    break;
                case 1000:
                    GameState.bankTransactionSize = 100;
                    break;
                default:
                    GameState.bankTransactionSize = 1;
                    break;
            }
        }

        /// <summary>
        /// Acts only when the room has a shop menu and no conversation is open. At most one of
        /// move, buy or sell happens per frame.
        /// </summary>
        private void HandleShop(Entity entity)
        {
            if (!ProgramState.typing && GameState.currentMenu != null && GameState.conversation == null)
            {
                if (input.upKey || input.wKey)
                {
                    MoveShopChoiceUp();
                }
                else if (input.downKey || input.sKey)
                {
                    MoveShopChoiceDown();
                }
                else if (input.enterKey || input.spaceKey)
                {
                    BuyFromShop(entity);
                }
                else if (input.backSpaceKey)
                {
                    SellToShop(entity);
                }
            }
        }

        private void MoveShopChoiceUp()
        {
            if (GameState.menuChoice > 0)
            {
                GameState.menuChoice--;
            }
            else
            {
                GameState.menuChoice = (byte)(GameState.currentMenu.GetLength(0) - 1);
            }
        }

        private void MoveShopChoiceDown()
        {
            if (GameState.menuChoice < GameState.currentMenu.GetLength(0) - 1)
            {
                GameState.menuChoice++;
            }
            else
            {
                GameState.menuChoice = 0;
            }
        }

        /// <summary>
        /// A BuyPrice of -1 marks an item the shop does not sell. The price is passed through
        /// GameUtil.AdjustBuyPrice with inEntity. buildUnlimited skips the funds check but still
        /// subtracts the price. Trading in the pirate shop (room 8) sets a headline naming the
        /// entity.
        /// </summary>
        private void BuyFromShop(Entity entity)
        {
            if (GameState.currentMenu[GameState.menuChoice].BuyPrice > -1)
            {
                int adjustedPrice = GameUtil.AdjustBuyPrice(GameState.currentMenu[GameState.menuChoice].BuyPrice, GameState.inEntity);

                if (GameState.chits >= adjustedPrice || GameState.buildUnlimited)
                {
                    GameState.chits -= adjustedPrice;
                    InventoryUtil.Give(GameState.inventory, GameState.currentMenu[GameState.menuChoice].ItemId);

                    if (GameState.room == 8)
                    {
                        GameState.headline = ProgramState.text.GetText("eventPirate") + entity.name;
                    }
                }
                else
                {
                    ProgramUtil.SetWarning(ProgramState.text.GetText("noFunds"));
                }
            }
            else
            {
                ProgramUtil.SetWarning(ProgramState.text.GetText("notAvailable"));
            }
        }

        /// <summary>
        /// Selling requires the item in inventory. The adjusted sell price is added and the item
        /// taken; the only check made is that the item is held.
        /// </summary>
        private void SellToShop(Entity entity)
        {
            if (InventoryUtil.Contains(GameState.inventory, GameState.currentMenu[GameState.menuChoice].ItemId))
            {
                GameState.chits += GameUtil.AdjustSellPrice(GameState.currentMenu[GameState.menuChoice].SellPrice, GameState.inEntity);
                InventoryUtil.Take(GameState.inventory, GameState.currentMenu[GameState.menuChoice].ItemId);

                if (GameState.room == 8)
                {
                    GameState.headline = ProgramState.text.GetText("eventPirate") + entity.name;
                }
            }
        }

        /// <summary>
        /// P pays what it can, then leaves the station the same way as ZoomOut, whether or not the
        /// fine is cleared. L goes back to the promenade instead.
        /// </summary>
        private void HandleAdministration()
        {
            if (!ProgramState.typing)
            {
                if (input.pKey)
                {
                    PayFine();
                    GameState.room = 5;
                    GameState.target3DAngleFrom = GameState.target3DAngleTo = -1;
                    GameUtil.Transition(GameState.location, 0);
                }

                if (input.lKey)
                {
                    EnterPromenade();
                }
            }
        }

        /// <summary>
        /// Takes the fine one chit at a time, first from carried chits and then from the bank,
        /// stopping when the fine reaches zero or a source is empty. Example: fine 150, chits 100
        /// and bank 80 end as chits 0, bank 30 and fine 0. Each loop bound is copied first because
        /// fine shrinks inside the loop. With no money at all, a fineNotPaid transmission is sent
        /// instead.
        /// </summary>
        private void PayFine()
        {
            if (GameState.chits + GameState.bankChits > 0)
            {
                int outstandingFine = GameState.fine;
                for (int i = 0; i < outstandingFine; i++)
                {
                    if (GameState.chits <= 0)
                    {
                        break;
                    }

                    GameState.chits--;
                    GameState.fine--;
                }

                outstandingFine = GameState.fine;
                for (int i = 0; i < outstandingFine; i++)
                {
                    if (GameState.bankChits <= 0)
                    {
                        break;
                    }

                    GameState.bankChits--;
                    GameState.fine--;
                }
            }
            else
            {
                GameUtil.SendTransmission(26, ProgramState.text.GetText("fineNotPaid"));
            }
        }
    }
}
