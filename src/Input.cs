using System;
using System.Collections.Concurrent;

namespace Game {
	/// <summary>
	/// Key flags for one processor tick. The reader thread queues each key from the terminal;
	/// Reset, at the end of a tick, clears the flags and applies the next queued key, leaving an
	/// empty tick after each key so that keyLock lets the next one through. While
	/// ProgramState.typing is on, printable keys also go into ProgramState.typedString.
	/// </summary>
	class Input {
		public bool aKey, bKey, cKey, dKey, eKey, fKey, gKey, hKey, iKey, jKey, kKey, lKey, nKey, oKey, pKey, qKey, rKey, sKey, tKey, uKey, vKey, wKey, xKey, zKey;
		public bool upKey, downKey, leftKey, rightKey, ctrlUpKey, ctrlDownKey;
		public bool enterKey, spaceKey, escapeKey, backSpaceKey, gravKey;
		public bool f1Key, f3Key, f4Key, f5Key;

		bool anyKey;
		readonly ConcurrentQueue<ConsoleKeyInfo> keys = new();

		/// <summary>
		/// True if a key, with a flag or not, was pressed this tick.
		/// </summary>
		public bool GetAnyKey() {
			return anyKey;
		}

		/// <summary>
		/// Clears every flag, then applies the next queued key unless this tick had one.
		/// </summary>
		public void Reset() {
			bool hadKey = anyKey;
			aKey = bKey = cKey = dKey = eKey = fKey = gKey = hKey = iKey = jKey = kKey = lKey = nKey = oKey = pKey = qKey = rKey = sKey = tKey = uKey = vKey = wKey = xKey = zKey = false;
			upKey = downKey = leftKey = rightKey = ctrlUpKey = ctrlDownKey = false;
			enterKey = spaceKey = escapeKey = backSpaceKey = gravKey = false;
			f1Key = f3Key = f4Key = f5Key = anyKey = false;
			if (!hadKey && keys.TryDequeue(out ConsoleKeyInfo key)) Apply(key);
		}

		/// <summary>
		/// Queues a key read from the terminal.
		/// </summary>
		public void Press(ConsoleKeyInfo key) {
			keys.Enqueue(key);
		}

		/// <summary>
		/// Reads keys from the terminal until the program stops. Runs on its own thread.
		/// </summary>
		public void ReadKeys() {
			while (ProgramState.mode != Constant.PROGRAM_MODE_STOPPED) Press(Console.ReadKey(true));
		}

		void Apply(ConsoleKeyInfo key) {
			anyKey = true;
			bool ctrl = (key.Modifiers & ConsoleModifiers.Control) != 0;
			switch (key.Key) {
			case ConsoleKey.UpArrow: if (ctrl) ctrlUpKey = true; else upKey = true; break;
			case ConsoleKey.DownArrow: if (ctrl) ctrlDownKey = true; else downKey = true; break;
			case ConsoleKey.LeftArrow: leftKey = true; break;
			case ConsoleKey.RightArrow: rightKey = true; break;
			case ConsoleKey.Enter: enterKey = true; break;
			case ConsoleKey.Spacebar: spaceKey = true; break;
			case ConsoleKey.Escape: escapeKey = true; break;
			case ConsoleKey.Backspace: backSpaceKey = true; break;
			case ConsoleKey.F1: f1Key = true; break;
			case ConsoleKey.F3: f3Key = true; break;
			case ConsoleKey.F4: f4Key = true; break;
			case ConsoleKey.F5: f5Key = true; break;
			}
			switch (char.ToLowerInvariant(key.KeyChar)) {
			case 'a': aKey = true; break;
			case 'b': bKey = true; break;
			case 'c': cKey = true; break;
			case 'd': dKey = true; break;
			case 'e': eKey = true; break;
			case 'f': fKey = true; break;
			case 'g': gKey = true; break;
			case 'h': hKey = true; break;
			case 'i': iKey = true; break;
			case 'j': jKey = true; break;
			case 'k': kKey = true; break;
			case 'l': lKey = true; break;
			case 'n': nKey = true; break;
			case 'o': oKey = true; break;
			case 'p': pKey = true; break;
			case 'q': qKey = true; break;
			case 'r': rKey = true; break;
			case 's': sKey = true; break;
			case 't': tKey = true; break;
			case 'u': uKey = true; break;
			case 'v': vKey = true; break;
			case 'w': wKey = true; break;
			case 'x': xKey = true; break;
			case 'z': zKey = true; break;
			case '`': gravKey = true; break;
			}
			if (ProgramState.typing) {
				if (key.Key == ConsoleKey.Backspace) {
					if (ProgramState.typedString.Length > 0) ProgramState.typedString = ProgramState.typedString.Substring(0, ProgramState.typedString.Length - 1);
				}
				else if (key.KeyChar >= ' ' && key.KeyChar != '`' && !char.IsControl(key.KeyChar) && !ctrl) {
					ProgramState.typedString += key.KeyChar;
				}
			}
		}
	}
}
