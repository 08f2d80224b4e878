/*
 * Handles repairs and fuel storage, and moves between locations. It repairs the selected damage
 * from a template's resources, and raises petroop or its cap by spending ten fuel or ten fluff.
 * Keys are ignored while locked or typing, but the shared self-destruct countdown advances through
 * the bridge processor on every call. GameState.buildUnlimited waives every resource check and
 * deduction here.
 */
namespace Game
{
	internal class EngineeringProcessor
	{
		private Beeper beeper;
		private Input input;
		private BridgeProcessor bridgeProcessor;

		public EngineeringProcessor(Input input, Beeper beeper, BridgeProcessor bridgeProcessor)
		{
			this.input = input;
			this.beeper = beeper;
			this.bridgeProcessor = bridgeProcessor;
		}

		public void Process()
		{
			if (ProgramState.typing == false && ProgramState.keyLock == false)
			{
				this.ProcessPerspectiveControls();
				this.ProcessGeneralControls();
			}

			bridgeProcessor.ProcessDestructionTimer(beeper, ProgramUtil.GetMillis());
		}

		private void ProcessPerspectiveControls()
		{
			if (this.input.bKey == true)
			{
				GameUtil.Transition(GameState.location, 4);
			}
			else if (this.input.cKey == true)
			{
				GameUtil.Transition(GameState.location, 2);
			}
			else if (this.input.vKey == true || this.input.eKey == true)
			{
				if (GameState.destructionSystemOn == false)
				{
					GameUtil.Transition(GameState.location, 0);
				}
			}
		}

		private void ProcessGeneralControls()
		{
			if (this.input.rKey == true)
			{
				GameUtil.ToggleTransmissions();
			}
			else if (this.input.pKey == true)
			{
				this.Repair();
			}
			else if (this.input.upKey == true || this.input.wKey == true)
			{
				this.MoveDamageSelectorUp();
			}
			else if (this.input.downKey == true || this.input.sKey == true)
			{
				this.MoveDamageSelectorDown();
			}
			else if (this.input.uKey == true)
			{
				this.UpgradePetroopStorage();
			}
			else if (this.input.fKey == true)
			{
				this.FillPetroop();
			}
		}

		/// <summary>
		/// Uses the first REPAIR_MENU template whose tile equals the selected damage. Every
		/// resource row is checked before anything is taken, so a shortfall in any row stops the
		/// repair with no change and no message. A selection with no matching template also does
		/// nothing.
		/// </summary>
		private void Repair()
		{
			foreach (BuildTemplate repairTemplate in Constant.REPAIR_MENU)
			{
				if (repairTemplate.tile == GameState.damages[GameState.damageChoice])
				{
					bool sufficientResources = true;
					for (int i = 0; i < repairTemplate.resources.GetLength(0); i++)
					{
						if (InventoryUtil.GetAmount(GameState.inventory, repairTemplate.resources[i, 0]) < repairTemplate.resources[i, 1])
						{
							sufficientResources = false;
						}
					}

					if (sufficientResources == false && GameState.buildUnlimited == false)
					{
						break;
					}
					this.beeper.BeepAcknowledge();

					AttributeUtil.Remove(GameState.damages, GameState.damages[GameState.damageChoice]);

					if (GameState.buildUnlimited == true)
					{
						// do not take resources
					}
					else
					{
						for (int i = 0; i < repairTemplate.resources.GetLength(0); i++)
						{
							InventoryUtil.Take(GameState.inventory, repairTemplate.resources[i, 0], repairTemplate.resources[i, 1]);
						}
					}
					return;
				}
			}
		}

		/// <summary>
		/// damageChoice cycles through 0 to 3, so up from 0 gives 3 and down from 3 gives 0.
		/// </summary>
		private void MoveDamageSelectorUp()
		{
			if (GameState.damageChoice > 0)
			{
				GameState.damageChoice--;
			}
			else
			{
				GameState.damageChoice = 3;
			}
		}

		private void MoveDamageSelectorDown()
		{
			if (GameState.damageChoice < 3)
			{
				GameState.damageChoice++;
			}
			else
			{
				GameState.damageChoice = 0;
			}
		}

		/// <summary>
		/// Each upgrade costs 10 fluff and raises maxPetroop by 1, up to 15. At the cap the key is
		/// silently ignored.
		/// </summary>
		private void UpgradePetroopStorage()
		{
			if (GameState.maxPetroop < 15)
			{
				if (InventoryUtil.GetAmount(GameState.inventory, Constant.ITEM_FLUFF) >= 10 || GameState.buildUnlimited == true)
				{
					beeper.BeepAcknowledge();
					if (GameState.buildUnlimited == false)
					{
						InventoryUtil.Take(GameState.inventory, Constant.ITEM_FLUFF, 10);
					}
					GameState.maxPetroop++;
					ProgramUtil.SetMessage(ProgramState.text.GetText("petroopUpgradeSuccess"));
				}
				else
				{
					beeper.BeepError();
					ProgramUtil.SetWarning(ProgramState.text.GetText("petroopUpgradeWarning"));
				}
			}
		}

		/// <summary>
		/// Converts 10 fuel into 1 petroop while petroop is below maxPetroop. When petroop has
		/// reached the cap, the key is ignored silently.
		/// </summary>
		private void FillPetroop()
		{
			if (GameState.petroop < GameState.maxPetroop)
			{
				if (InventoryUtil.GetAmount(GameState.inventory, Constant.ITEM_FUEL) >= 10 || GameState.buildUnlimited == true)
				{
					beeper.BeepAcknowledge();
					if (GameState.buildUnlimited == false)
					{
						InventoryUtil.Take(GameState.inventory, Constant.ITEM_FUEL, 10);
					}
					GameState.petroop++;
					ProgramUtil.SetMessage(ProgramState.text.GetText("fuelConvertSuccess"));
				}
				else
				{
					beeper.BeepError();
					ProgramUtil.SetWarning(ProgramState.text.GetText("fuelConvertWarning"));
				}
			}
		}
	}
}
