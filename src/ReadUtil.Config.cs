using System.IO;

namespace Game {
	static partial class ReadUtil {
		/// <summary>
		/// Reads config.txt from the data folder over the current settings, then switches to the
		/// saved language. Without a file the settings stay as they are.
		/// </summary>
		public static void LoadConfig() {
			string path = Path.Combine(ProgramUtil.dataPath, "config.txt");
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path)) {
				int split = line.IndexOf('=');
				if (split < 0) continue;
				string value = line.Substring(split + 1);
				switch (line.Substring(0, split)) {
				case "language": ProgramState.language = value; break;
				case "autosaveInterval": ProgramState.autosaveInterval = int.Parse(value); break;
				case "obfuscatePlayerData": ProgramState.obfuscatePlayerData = bool.Parse(value); break;
				case "transitionCinematics": GameState.transitionCinematics = bool.Parse(value); break;
				case "beeperOn": ProgramState.beeperOn = bool.Parse(value); break;
				case "refreshLinuxTerminalOnDraw": ProgramState.refreshLinuxTerminalOnDraw = bool.Parse(value); break;
				case "neutralInterfaceColour": ProgramState.neutralInterfaceColour = short.Parse(value); break;
				case "actionInterfaceColour": ProgramState.actionInterfaceColour = short.Parse(value); break;
				}
			}
			InitialisationUtil.SwitchLanguage(ProgramState.language);
		}
	}
}
