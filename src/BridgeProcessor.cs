/*
 * Turns key presses on the bridge into changes to game state, and runs the bridge's timers.
 * Process is the entry point on each call. While keys are neither locked nor being typed, it sends
 * input either to self-destruct code entry or to the perspective, general and action-station
 * handlers. Then, whatever the input, it expires old bridge messages and advances the encounter
 * and destruction timers. The action handlers react by entity type, usually posting a left bridge
 * message and setting the entity's varB. Ram and Evade hand a countdown to ProcessEncounterTimer.
 * Apart from a random generator and the last encounter tick, all state read and written is static
 * in GameState and ProgramState or lives on the entities.
 */
using System;

namespace Game
{
	internal class BridgeProcessor
	{
		/// <summary>
		/// Time of the last encounter-animation step. It starts at 0, so the first
		/// ProcessEncounterTimer call steps as soon as GetMillis reaches 50.
		/// </summary>
		private long lastEncounterTick;
		/// <summary>
		/// Used by Grab for both the record chance and the loot rolls.
		/// </summary>
		private readonly Random random;
		private Beeper beeper;
		private Input input;

		public BridgeProcessor(Input input, Beeper beeper)
		{
			this.input = input;
			this.beeper = beeper;
			this.random = new Random();
		}

		public void Process()
		{
			long currentTime = ProgramUtil.GetMillis();

			if (!ProgramState.keyLock && !ProgramState.typing)
			{
				// While the destruction system is on, the normal bridge controls are replaced.
				// Perspective keys are honoured only once a countdown runs, because e and a are
				// also code letters and would otherwise change location while the code is being
				// entered.
				if (GameState.destructionSystemOn)
				{
					this.ProcessSelfDestructControls();
					if (GameState.destructionCountdown > 0)
					{
						this.ProcessPerspectiveControls();
					}
				}
				else
				{
					this.ProcessPerspectiveControls();
					this.ProcessGeneralControls();
					if (GameState.actionStations == true)
					{
						this.ProcessActionControls(GameUtil.GetCurrentEntity());
					}
				}
			}

			// Bridge messages are reset 30 seconds after the last one. A stored time of -1 or
			// lower skips this.
			if (GameState.lastBridgeMessageTime > -1 && currentTime >= GameState.lastBridgeMessageTime + 30000)
			{
				GameUtil.ResetBridge();
			}
			// The timers advance on every call, even while keys are locked or the player is
			// typing.
			this.ProcessEncounterTimer(currentTime);
			this.ProcessDestructionTimer(this.beeper, currentTime);
		}

		/// <summary>
		/// b aborts at any time, even during a running countdown. Otherwise, while no countdown
		/// runs, destructionCode records progress through d, e, a, d. Each correct key beeps and
		/// advances, a wrong key leaves progress unchanged, and the fourth key starts the
		/// countdown. Example: pressing d, then x, then e leaves the code at 2.
		/// </summary>
		private void ProcessSelfDestructControls()
		{
			if (this.input.bKey == true)
			{
				this.AbortSelfDestruct();
			}
			else if (GameState.destructionCountdown == 0)
			{
				switch (GameState.destructionCode)
				{
					case 0:
						if (this.input.dKey == true)
						{
							this.beeper.BeepAcknowledge();
							GameState.destructionCode++;
						}
						break;
					case 1:
						if (this.input.eKey == true)
						{
							this.beeper.BeepAcknowledge();
							GameState.destructionCode++;
						}
						break;
					case 2:
						if (this.input.aKey == true)
						{
							this.beeper.BeepAcknowledge();
							GameState.destructionCode++;
						}
						break;
					case 3:
						if (this.input.dKey == true)
						{
							this.beeper.BeepAcknowledge();
							this.InitiateSelfDestruct();
						}
						break;
				}
			}
		}

		/// <summary>
		/// Clears all three destruction fields, so a running countdown stops and the next
		/// activation starts code entry from the first key.
		/// </summary>
		private void AbortSelfDestruct()
		{
			GameState.destructionSystemOn = false;
			GameState.destructionCountdown = 0;
			GameState.destructionCode = 0;
		}

		/// <summary>
		/// Gives thirty one-second steps of ProcessDestructionTimer before SelfDestruct. The code
		/// is reset so that a later entry starts over.
		/// </summary>
		private void InitiateSelfDestruct()
		{
			GameState.destructionCountdown = 30;
			GameState.destructionCode = 0;
		}

		/// <summary>
		/// Only the first pressed key among c, e and a transitions. v or b to location 0 is checked
		/// separately and is blocked while the destruction system is on, where b aborts instead.
		/// </summary>
		private void ProcessPerspectiveControls()
		{
			if (this.input.cKey == true)
			{
				GameUtil.Transition(GameState.location, 2);
			}
			else if (this.input.eKey == true)
			{
				GameUtil.Transition(GameState.location, 1);
			}
			else if (this.input.aKey == true)
			{
				GameUtil.Transition(GameState.location, 6);
			}

			if (GameState.destructionSystemOn == false)
			{
				if (this.input.vKey == true || this.input.bKey == true)
				{
					GameUtil.Transition(GameState.location, 0);
				}
			}
		}

		/// <summary>
		/// t flips actionStations. Process reads the flag after this call, so action keys are
		/// honoured in the same call that turns it on.
		/// </summary>
		private void ProcessGeneralControls()
		{
			if (this.input.rKey == true)
			{
				GameUtil.ToggleTransmissions();
			}
			else if (this.input.tKey == true)
			{
				GameState.actionStations = !GameState.actionStations;
			}
		}

		/// <summary>
		/// This is an else-if chain, so at most one action runs per call, taken from the first
		/// pressed key in this order. currentEntity may be null; the handlers that use it check for
		/// that themselves.
		/// </summary>
		private void ProcessActionControls(Entity currentEntity)
		{
			if (this.input.hKey == true)
			{
				this.Hail(currentEntity);
			}
			else if (this.input.jKey == true)
			{
				this.Jam(currentEntity);
			}
			else if (this.input.nKey == true)
			{
				this.Scan(currentEntity);
			}
			else if (this.input.lKey == true)
			{
				this.ToggleShields(currentEntity);
			}
			else if (this.input.iKey == true)
			{
				this.BeamIn();
			}
			else if (this.input.oKey == true)
			{
				this.BeamOut();
			}
			else if (this.input.gKey == true && GameState.bodyAvailable == true && AttributeUtil.Contains(GameState.addons, Addon.TRACTOR) && currentEntity != null && currentEntity.type == 5)
			{
				// Reached only with g pressed, a body available, the TRACTOR addon and a non-null
				// type 5 entity. If any of these fails, the chain goes on to test the later keys.
				this.Grab(currentEntity);
			}
			else if (this.input.pKey == true)
			{
				this.PrepareForRam(currentEntity);
			}
			else if (this.input.kKey == true)
			{
				this.BackAway(currentEntity);
			}
			else if (this.input.sKey == true)
			{
				this.EvasiveManeuvers(currentEntity);
			}
			else if (this.input.fKey == true)
			{
				this.FireFutons(currentEntity);
			}
			else if (this.input.zKey == true)
			{
				this.Zap();
			}
			else if (this.input.dKey == true)
			{
				this.ActivateDestructionSystem();
			}
		}

		/// <summary>
		/// Type 6 answers through a transmission. A hail first sends the pirate1/pirate2 text with
		/// the entity's name. Once the last transmission came from the current GameState system and
		/// entity, a hail sends pirateClue, and later hails send nothing more. Type 9 sets varB to
		/// 30, type 8 only reports no response, and every other type reports nothing to hail.
		/// </summary>
		private void Hail(Entity currentEntity)
		{
			if (currentEntity == null)
			{
				GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("nothingToHail"));
			}
			else
			{
				switch (currentEntity.type)
				{
					case 6:
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("hailedTransmission"));
						if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == GameState.inSystem && GameState.GetLastTransmission().entityIndex == GameState.inEntity)
						{
							if (GameState.GetLastTransmission().text.Equals(ProgramState.text.GetText("pirateClue")) == false)
							{
								GameUtil.SendTransmission(8, GameState.inSystem, GameState.inEntity, ProgramState.text.GetText("pirateClue"));
							}
						}
						else
						{
							GameUtil.SendTransmission(8, GameState.inSystem, GameState.inEntity, ProgramState.text.GetText("pirate1") + currentEntity.name + ProgramState.text.GetText("pirate2"));
						}
						break;
					case 8:
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("noResponse"));
						break;
					case 9:
						currentEntity.varB = 30;
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("noResponse"));
						break;
					default:
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("nothingToHail"));
						break;
				}
			}
		}

		/// <summary>
		/// Only types 6 and 9 change varB, to 5 and 60. A type outside 1 to 9 falls through with no
		/// message.
		/// </summary>
		private void Jam(Entity currentEntity)
		{
			if (currentEntity == null)
			{
				GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("nothingToJam"));
			}
			else
			{
				switch (currentEntity.type)
				{
					case 1:
					case 5:
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("jamInanimate"));
						break;
					case 2:
					case 3:
					case 4:
					case 7:
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("jamLargeObject"));
						break;
					case 6:
						currentEntity.varB = 5;
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("jamShip"));
						break;
					case 8:
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("jamWorm"));
						break;
					case 9:
						currentEntity.varB = 60;
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("jamWhale"));
						break;
				}
			}
		}

		/// <summary>
		/// Posts one message for each type from 1 to 9, and only type 9 also sets varB to 30. A
		/// type outside that range produces no output.
		/// </summary>
		private void Scan(Entity currentEntity)
		{
			if (currentEntity == null)
			{
				GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("nothingToScan"));
			}
			else
			{
				switch (currentEntity.type)
				{
					case 1:
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("scanRocks"));
						break;
					case 2:
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("scanMoon"));
						break;
					case 3:
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("scanPlanet"));
						break;
					case 4:
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("scanGasGiant"));
						break;
					case 5:
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("scanMaterial"));
						break;
					case 6:
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("scanShip"));
						break;
					case 7:
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("scanStation"));
						break;
					case 8:
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("scanWorm"));
						break;
					case 9:
						currentEntity.varB = 30;
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("scanWhale"));
						break;
				}
			}
		}

		/// <summary>
		/// Shields flip even with no entity. Entities react only when shields come up: type 6 gets
		/// varB 1 and a message, and type 9 gets varB 30 silently. Lowering shields posts nothing.
		/// </summary>
		private void ToggleShields(Entity currentEntity)
		{
			GameState.shields = !GameState.shields;
			if (GameState.shields && currentEntity != null)
			{
				switch (currentEntity.type)
				{
					case 6:
						currentEntity.varB = 1;
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("shieldsShip"));
						break;
					case 9:
						currentEntity.varB = 30;
						break;
				}
			}
		}

		private void BeamIn()
		{
			GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("comingSoon"));
		}

		private void BeamOut()
		{
			GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("comingSoon"));
		}

		/// <summary>
		/// Removes the entity from its system slot first; the local reference still supplies the
		/// name for the headline. While the record collectible is missing, a 1-in-10 roll grants it
		/// instead of loot.
		/// </summary>
		private void Grab(Entity currentEntity)
		{
			GameState.systems[GameState.inSystem].entities[GameState.inEntity] = null;
			if (AttributeUtil.Contains(GameState.collectibles, Constant.ITEM_RECORD) == false && this.random.Next(10) == 0)
			{
				AttributeUtil.Add(GameState.collectibles, Constant.ITEM_RECORD);
				ProgramUtil.SetMessage(ProgramState.text.GetText("collectedCollectible") + ProgramState.text.GetTileName(Constant.ITEM_RECORD));
				GameState.headline = ProgramState.text.GetText("eventCollectible") + currentEntity.name;
			}
			else
			{
				// Makes four independent loot rolls of 0 to 99. Row j of MATERIAL_LOOT_TABLE
				// covers rolls strictly between the previous row's column 2 (0 for the first row)
				// and its own column 2. With ascending bounds, a roll therefore matches at most
				// one row. Example: bounds 40 then 70 with a roll of 55 select the second row.
				for (int i = 0; i < 4; i++)
				{
					int roll = this.random.Next(100);
					byte minimum = 0;
					for (int j = 0; j < Constant.MATERIAL_LOOT_TABLE.GetLength(0); j++)
					{
						if (roll > minimum && roll < Constant.MATERIAL_LOOT_TABLE[j, 2])
						{
							// Next(1, max) excludes max, so a column-1 value of 5 gives 1 to 4
							// items.
							InventoryUtil.Give(GameState.inventory, (byte)Constant.MATERIAL_LOOT_TABLE[j, 0], (byte)this.random.Next(1, Constant.MATERIAL_LOOT_TABLE[j, 1]));
						}
						minimum = (byte)Constant.MATERIAL_LOOT_TABLE[j, 2];
					}
				}
				ProgramUtil.SetMessage(ProgramState.text.GetText("receivedLoot"));
			}
		}

		/// <summary>
		/// Types 5, 6, 8 and 9 start a ram, while types 1 to 4 and 7 only report a large object.
		/// Type 5 is also removed from the current system slot before the ram starts.
		/// </summary>
		private void PrepareForRam(Entity currentEntity)
		{
			if (currentEntity == null)
			{
				GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("nothingToRam"));
			}
			else
			{
				switch (currentEntity.type)
				{
					case 5:
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("ramMaterials"));
						GameUtil.GetCurrentSystem().entities[GameState.inEntity] = null;
						this.Ram();
						break;
					case 1:
					case 2:
					case 3:
					case 4:
					case 7:
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("ramLargeObject"));
						break;
					case 6:
						currentEntity.varB = 5;
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("ramShip"));
						this.Ram();
						break;
					case 8:
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("ramWorm"));
						this.Ram();
						break;
					case 9:
						currentEntity.varB = 60;
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("ramWhale"));
						this.Ram();
						break;
				}
			}
		}

		/// <summary>
		/// Switches drawing from evasion to ram lines and shifts the draw offset by -2 in X and +2
		/// in Y from screen centre. It then gives ProcessEncounterTimer 5 steps, about 250 ms at 50
		/// ms each, before the offsets are recentred.
		/// </summary>
		private void Ram()
		{
			GameState.drawEvasion = false;
			GameState.drawRamLines = true;
			GameState.bridgeDrawOffsetX = (short)(ProgramState.midScreenX - 2);
			GameState.bridgeDrawOffsetY = (short)(ProgramState.midScreenY + 2);
			GameState.encounterCountdown = 5;
		}

		/// <summary>
		/// Changes only messages and varB: type 6 gets 1 and type 9 gets 20. Nothing is removed and
		/// no animation starts.
		/// </summary>
		private void BackAway(Entity currentEntity)
		{
			if (currentEntity == null)
			{
				GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("nothingToBackAway"));
			}
			else
			{
				switch (currentEntity.type)
				{
					case 5:
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("backAwayMaterials"));
						break;
					case 1:
					case 2:
					case 3:
					case 4:
					case 7:
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("backAwayLargeObject"));
						break;
					case 6:
						currentEntity.varB = 1;
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("backAwayShip"));
						break;
					case 8:
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("backAwayWorm"));
						break;
					case 9:
						currentEntity.varB = 20;
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("backAwayWhale"));
						break;
				}
			}
		}

		/// <summary>
		/// Types 6, 8 and 9 evade, with types 6 and 9 also setting varB to 5 and 30. The other
		/// listed types only post a message.
		/// </summary>
		private void EvasiveManeuvers(Entity currentEntity)
		{
			if (currentEntity == null)
			{
				GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("nothingToEvade"));
			}
			else
			{
				switch (currentEntity.type)
				{
					case 1:
					case 5:
					case 7:
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("evadeStatic"));
						break;
					case 2:
					case 3:
					case 4:
						GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("evadeLargeObject"));
						break;
					case 6:
						currentEntity.varB = 5;
						this.Evade();
						break;
					case 8:
						this.Evade();
						break;
					case 9:
						currentEntity.varB = 30;
						this.Evade();
						break;
				}
			}
		}

		private void Evade()
		{
			GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("evadeObject"));
			GameState.drawRamLines = false;
			GameState.drawEvasion = true;
			GameState.encounterCountdown = 20;
		}

		/// <summary>
		/// The 30-second window restarts on every press, fired or not. Example: after a press at 0
		/// s, a press at 20 s fails and moves the next successful press to after 50 s.
		/// </summary>
		private void FireFutons(Entity currentEntity)
		{
			long currentTime = ProgramUtil.GetMillis();
			if (currentTime > GameState.lastFutonJoke + 30000)
			{
				if (currentEntity != null)
				{
					switch (currentEntity.type)
					{
						case 6:
							currentEntity.varB = 3;
							break;
						case 9:
							currentEntity.varB = 30;
							break;
					}
				}
				GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("futonsFired"));
			}
			else
			{
				GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("noFutonsFired"));
			}
			GameState.lastFutonJoke = currentTime;
		}

		private void Zap()
		{
			GameUtil.AddLeftBridgeMessage(ProgramState.text.GetText("comingSoon"));
		}

		/// <summary>
		/// Only arms code entry. The countdown itself starts in InitiateSelfDestruct once the full
		/// code has been entered.
		/// </summary>
		private void ActivateDestructionSystem()
		{
			GameState.destructionSystemOn = true;
		}

		/// <summary>
		/// Steps at most once per 50 ms. While encounterCountdown is positive, each step counts it
		/// down and, in evasion mode, moves the X offset. Once it reaches zero, each step clears
		/// the ram lines and recentres both offsets.
		/// </summary>
		private void ProcessEncounterTimer(long currentTime)
		{
			if (currentTime >= this.lastEncounterTick + 50)
			{
				if (GameState.encounterCountdown > 0)
				{
					if (GameState.drawEvasion)
					{
						// Each step adds 18 degrees, so the 20 steps set by Evade cover 360
						// degrees. The sine times 5 keeps X within 5 units of centre.
						GameState.evasionAngle = ProgramUtil.WrapValue(GameState.evasionAngle + 18);
						GameState.bridgeDrawOffsetX = (short)(ProgramState.midScreenX + Math.Sin(GameState.evasionAngle * Constant.DEGREES_TO_RADIANS) * 5);
					}
					GameState.encounterCountdown--;
				}
				else
				{
					GameState.drawRamLines = false;
					GameState.bridgeDrawOffsetX = ProgramState.midScreenX;
					GameState.bridgeDrawOffsetY = ProgramState.midScreenY;
				}
				this.lastEncounterTick = currentTime;
			}
		}

		/// <summary>
		/// Public so that other processors keep the same countdown running. lastCountdownTime is
		/// shared in GameState, so the one-second beat carries on across screens. Counts 30 to 6
		/// beep at 262, the last five climb in pitch, and the step that reaches 0 calls
		/// SelfDestruct.
		/// </summary>
		public void ProcessDestructionTimer(Beeper beeper, long currentTime)
		{
			if (currentTime >= GameState.lastCountdownTime + 1000)
			{
				if (GameState.destructionCountdown > 0)
				{
					if (GameState.destructionCountdown <= 5)
					{
						switch(GameState.destructionCountdown)
						{
							case 1:
								beeper.Beep(392, 50); //G
								break;
							case 2:
								beeper.Beep(349, 50); //F
								break;
							case 3:
								beeper.Beep(330, 50); //E
								break;
							case 4:
							case 5:
								beeper.Beep(294, 50); //D
								break;
						}
					}
					else
					{
						beeper.Beep(262, 50);
					}

					GameState.destructionCountdown--;
					if (GameState.destructionCountdown == 0)
					{
						GameUtil.SelfDestruct();
					}
				}
				// Updated even when no countdown runs, so the first beep after
				// InitiateSelfDestruct can come up to a second later.
				GameState.lastCountdownTime = currentTime;
			}
		}
	}
}
