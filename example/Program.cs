// The start: registers the scenes, opens Start and plays 30 frames a second in real time,
// reading commands from standard input (see README).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program {
	public static void Main() {
		Scenes.Register();
		Application.LoadLevelAsync("Start");
		var commands = new BlockingCollection<string>();
		// Input is read on a background thread so a blocked Console.ReadLine never holds up a
		// frame; CompleteAdding at end of input is what later makes IsCompleted true.
		new Thread(() => {
			for(string line = Console.ReadLine(); line != null; line = Console.ReadLine()) commands.Add(line);
			commands.CompleteAdding();
		}) { IsBackground = true }.Start();

		Stopwatch clock = Stopwatch.StartNew();
		double waitUntil = 0;
		for(long frame = 0; ; frame++) {
			KeyCode key = KeyCode.None;
			string line;
			// Commands are taken until one sets a key, a wait is still running, or the queue is
			// empty. So at most one key press reaches each frame, and after "wait 2" every later
			// command is held for two seconds of clock time while frames keep stepping.
			while(key == KeyCode.None && clock.Elapsed.TotalSeconds >= waitUntil && commands.TryTake(out line)) {
				// With at most four words, the rest of the line, spaces and all, stays together as
				// the argument of send.
				string[] words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
				if(words.Length == 0) continue;
				switch(words[0]) {
				case "wait":
					waitUntil = clock.Elapsed.TotalSeconds + double.Parse(words[1]);
					break;
				case "click":
					if(!Engine.Click(words[1])) Console.WriteLine("no active object " + words[1]);
					break;
				case "send":
					GameObject target = Engine.Find(words[1]);
					int number;
					if(target == null) Console.WriteLine("no object " + words[1]);
					else if(words.Length < 4) target.SendMessage(words[2]);
					else if(int.TryParse(words[3], out number)) target.SendMessage(words[2], number);
					else target.SendMessage(words[2], words[3]);
					break;
				case "key":
					key = Enum.Parse<KeyCode>(words[1]);
					break;
				case "load":
					Application.LoadLevelAsync(words[1]);
					break;
				case "show":
					Console.Write(Engine.Render());
					break;
				default:
					Console.WriteLine("unknown command: " + line);
					break;
				}
			}
			// Ends only after input has closed and any wait has run out, so a trailing wait still
			// plays its frames.
			if(commands.IsCompleted && clock.Elapsed.TotalSeconds >= waitUntil) return;
			Engine.Step(key);
			// Sleeps until this frame's slot, measured from the start of the run. If FrameTime
			// were 1/30 s, frame 9 ends at 333 ms, so at 300 ms elapsed it sleeps 33 ms. A slow
			// frame therefore shortens later sleeps instead of shifting every later frame.
			int ahead = (int)((frame + 1) * Engine.FrameTime * 1000 - clock.ElapsedMilliseconds);
			if(ahead > 0) Thread.Sleep(ahead);
		}
	}
}
