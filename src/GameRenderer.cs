/*
 * Composes one game frame. It first draws a base screen chosen by the current perspective, and for
 * the map perspectives also by location. It then layers optional overlays in a fixed order:
 * transmissions, captain's log, transition doors, autosave notice and debug panel. Each later
 * overlay paints over the earlier ones, so changing the order changes what stays visible.
 */
namespace Game {
    internal class GameRenderer {
		/// <summary>
		/// One renderer per screen or overlay, built once in the constructor and reused every
		/// frame.
		/// </summary>
		private OverviewRenderer overviewRenderer;
		private BridgeRenderer bridgeRenderer;
		private CargoBayRenderer cargoBayRenderer;
		private EngineeringRenderer engineeringRenderer;
		private StationRenderer stationRenderer;
		private ReadyroomRenderer readyroomRenderer;

		private CosmosRenderer cosmosRenderer;
		private SystemRenderer systemRenderer;
		private BodyRenderer bodyRenderer;

		private TransmissionsRenderer transmissionsRenderer;
		private CaptainsLogRenderer captainsLogRenderer;

		public GameRenderer() {
			this.overviewRenderer = new OverviewRenderer();
			this.bridgeRenderer = new BridgeRenderer();
			this.cargoBayRenderer = new CargoBayRenderer();
			this.engineeringRenderer = new EngineeringRenderer();
			this.stationRenderer = new StationRenderer();
			this.readyroomRenderer = new ReadyroomRenderer();

			this.cosmosRenderer = new CosmosRenderer();
			this.systemRenderer = new SystemRenderer();
			this.bodyRenderer = new BodyRenderer();

			this.transmissionsRenderer = new TransmissionsRenderer();
			this.captainsLogRenderer = new CaptainsLogRenderer();
		}

        public void Draw() {
			// Perspectives 0 and 3 share the map view. Location picks the cosmos, system or body
			// map, and the overview renderer draws on top of it. Each other listed perspective
			// draws a single screen. An unlisted perspective or location draws no base screen,
			// though overlays still appear.
			switch (GameState.perspective) {
				case 0:
				case 3: {
					switch (GameState.location) {
						case 0: {
							this.cosmosRenderer.Draw();
							break;
						}
						case 1: {
							this.systemRenderer.Draw();
							break;
						}
						case 2: {
							this.bodyRenderer.Draw();
							break;
						}
					}
					this.overviewRenderer.Draw();
					break;
				}
				case 4: {
					this.bridgeRenderer.Draw();
					break;
				}
				case 2: {
					this.cargoBayRenderer.Draw();
					break;
				}
				case 1: {
					this.engineeringRenderer.Draw();
					break;
				}
				case 5: {
					this.stationRenderer.Draw();
					break;
				}
				case 6: {
					this.readyroomRenderer.Draw();
					break;
				}
			}
			// Overlays come after the base screen so they are drawn over it.
			if (GameState.transmissionsOpen) {
				this.transmissionsRenderer.Draw();
			}
			if (GameState.captainsLogOpen) {
				this.captainsLogRenderer.Draw();
			}
			if (ProgramState.transitionStage != 0) {
				// The top door sits at transitionDoor minus midScreenY and the bottom door at
				// screenHeight minus transitionDoor. For example, with screenHeight 50, midScreenY
				// 25 and transitionDoor 25, the top door is at row 0 and the bottom at row 25.
				// Raising transitionDoor moves the halves toward each other.
				ImageDrawUtil.DrawImage(Resource.transitionDoorTop, 0, ProgramState.transitionDoor - ProgramState.midScreenY);
				ImageDrawUtil.DrawImage(Resource.transitionDoorBottom, 0, ProgramState.screenHeight - (ProgramState.transitionDoor));
			}
			// The null check keeps Status from being read before any save task exists. The notice
			// shows only while the task's status is Running.
			if (WriteUtil.saveThread != null) {
				if (WriteUtil.saveThread.Status == global::System.Threading.Tasks.TaskStatus.Running) {
					Graphics2D.DrawButton(ProgramState.text.GetText("autosaving"), ProgramState.actionInterfaceColour, ProgramState.midScreenX - 5, 1, 2);
				}
			}
			if (ProgramState.showDebug) {
				DrawDebug();
			}
        }

		/// <summary>
		/// Lists position, camera and tile values one per row inside a rounded box in the top-left
		/// corner. Because it is drawn last, it sits above every other layer.
		/// </summary>
		private void DrawDebug() {
			Graphics2D.DrawRoundedBox(0, 0, 0, 30, 17);
			Graphics2D.DrawText("v0.88", 0, 0);
			Graphics2D.DrawText("Cosmos position: " + GameState.cosmosPosX + "," + GameState.cosmosPosZ, 0, 1);
			Graphics2D.DrawText("System: " + GameState.inSystem, 0, 2);
			Graphics2D.DrawText("System position: " + GameState.systemPosX + "," + GameState.systemPosZ, 0, 3);
			Graphics2D.DrawText("Entity: " + GameState.inEntity, 0, 4);
			Graphics2D.DrawText("Entity position: " + GameState.bodyPosX + "," + GameState.bodyPosZ, 0, 5);
			Graphics2D.DrawText("Camera position: " + GameState.camPosX + "," + GameState.camPosZ, 0, 6);
			Graphics2D.DrawText("Tile: " + GameState.transientGroundTile + "," + GameState.transientAirTile, 0, 7);
			Graphics2D.DrawText("Transient position: " + GameState.transientPlayerTileX + "," + GameState.transientPlayerTileZ, 0, 8);
			Graphics2D.DrawText("Player3D: " + GameState.player3dX + "," + GameState.player3dZ, 0, 9);
			Graphics2D.DrawText("Direction3D: " + ProgramState.text.GetText(ProgramUtil.GetDirectionName(GameState.player3dDirection)), 0, 10);
			Graphics2D.DrawText("Camera3D: " + GameState.camera3dX + "," + GameState.camera3dY + "," + GameState.camera3dZ, 0, 11);
			Graphics2D.DrawText("Angle3D: " + GameState.camera3dAngleX + "," + GameState.camera3dAngleY, 0, 12);
			Graphics2D.DrawText("Detail3D: " + ProgramState.text.GetText(ProgramUtil.GetDetail3dName(GameState.detail3dLevel)), 0, 13);
			Graphics2D.DrawText("ActiveTileIndex: " + GameState.lastActiveTile + "/" + 8192, 0, 14);
			Graphics2D.DrawText("FloodFillResets: " + GameState.floodFillResets, 0, 15);
		}
    }
}
