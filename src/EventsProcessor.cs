using UnityEngine;

using System;

namespace Game
{
	class EventsProcessor
	{
		static long lastCosmosClock;
		static readonly global::System.Random random;

		static EventsProcessor ()
		{
			random = new global::System.Random ();
		}

		public void Process ()
		{
			// Runs once per new clock value, because this is called every frame but the clock
			// advances more slowly.
			if (GameState.cosmosClock > 0 && GameState.cosmosClock != lastCosmosClock) {
				GameUtil.CheckForDamage ();
				// A meteor is attempted on every 1000th clock value, so for example at 1000, 2000
				// and so on.
				if (GameState.cosmosClock % 1000 == 0) {
					GenerateMeteor ();
				}
				lastCosmosClock = GameState.cosmosClock;
			}
		}

		private void GenerateMeteor ()
		{
			// Picks up to 128 random worlds, and each world of type 1 to 4 gets up to 128
			// placement tries, so one meteor can cost at most 16384 placement tries.
			for (int i = 128; i > 0; i--) { // might not be able to find a landing place, so limit attempts
				int randomSystem = random.Next (GameState.systemCount);
				System system = GameState.systems [randomSystem];
				if (system.entities.Length != 0) {
					int randomEntityId = random.Next (system.entities.Length);
					Entity randomEntity = system.entities [randomEntityId];
					// A destroyed body leaves a null slot, which matches no case.
					switch (randomEntity?.type) {
					case 1:
					case 2:
					case 3:
					case 4:
						// found type, try to find a place to form a meteor
						for (int j = 128; j > 0; j--) { // might not have a place to form, so limit attempts
							if (PlaceMeteorOnEntity (randomEntity)) {
								// if the active entity is hit, let the player know
								if (GameState.inSystem == randomSystem && GameState.inEntity == randomEntityId) {
									ProgramUtil.SetMessage (ProgramState.text.GetText ("meteorLanded"));
								}
								// always update the headline for incoming meteors
								GameState.headline = ProgramState.text.GetText ("eventMeteor") + randomEntity.name + ProgramState.text.GetText ("eventIn") + system.name + ProgramState.text.GetText ("eventSystem");
								// done
								return;
							}
						}
						break;
					}
				}
			}
		}

		private bool PlaceMeteorOnEntity (Entity randomEntity)
		{
			int chooseX = random.Next (randomEntity.GetWidth ());
			int chooseY = random.Next (randomEntity.GetEditableDepth ());
			// Needs ground at the cell and an air value below 240, so that cells already at 240 or
			// above are never overwritten.
			if (randomEntity.GetGroundRaw (chooseX, chooseY) > 0 && randomEntity.GetAirRaw (chooseX, chooseY) < 240) {
				randomEntity.SetAirRaw (chooseX, chooseY, Constant.ITEM_METEOR);
				return true;
			}
			return false;
		}
	}
}
