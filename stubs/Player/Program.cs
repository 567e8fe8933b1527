// Stand-in for the Unity player: it builds each level (Levels.cs), runs the engine stand-in's frames,
// takes typed commands on standard input and prints the screen as text. Not Unity.
//
//   dotnet run --project stubs/Player -- [--prefs FILE] [--platform LinuxPlayer|OSXPlayer|WindowsPlayer]
//                                        [--seed N] [--appstore] [--level Splash|Game|Twisted|Settings|Scores|About|Moon]
//
// Commands: wait SECONDS | screen | click TEXT | slide N VALUE | type N TEXT | key NAME
//           | hold SECONDS NAME... | drag X Y up|down|left|right | load LEVEL | quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

static class Program
{
	static string level = "";

	static void Main(string[] args)
	{
		string first = "Splash";
		// Unity's Mono runtime gives HOME as the Personal folder (where BackgroundMusic keeps its songs); .NET gives XDG_DOCUMENTS_DIR.
		Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Environment.GetEnvironmentVariable("XDG_DOCUMENTS_DIR") ?? Environment.GetEnvironmentVariable("HOME"));
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--prefs": Host.prefsFile = args[++i]; break;
				case "--platform": Host.platform = Enum.Parse<RuntimePlatform>(args[++i]); break;
				case "--seed": UnityEngine.Random.InitState(int.Parse(args[++i])); break;
				case "--appstore": Levels.appStore = true; break;
				case "--level": first = args[++i]; break;
				default: Console.Error.WriteLine("unknown option " + args[i]); return;
			}
		}
		// A Mac player runs from inside its own bundle, where the self-update writes.
		if (Host.platform == RuntimePlatform.OSXPlayer) System.IO.Directory.CreateDirectory("Gems.app/Contents");
		Levels.Register();
		Host.Load(first);
		Console.WriteLine("level: " + first);
		level = first;
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			string rest = line.Trim().Substring(w[0].Length).Trim();
			switch (w[0])
			{
				case "wait": Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
				case "screen": Print(); break;
				case "click": GUI.click = rest; Frame(); Frame(); break;
				case "slide": GUI.slide[int.Parse(w[1])] = float.Parse(w[2], CultureInfo.InvariantCulture); Frame(); Frame(); break;
				case "type": GUI.type[int.Parse(w[1])] = rest.Substring(w[1].Length).Trim(); Frame(); Frame(); break;
				case "key": Host.keys.Add(w[1]); Frame(); Host.keys.Clear(); break;
				case "hold":
					Host.keys.UnionWith(w.Skip(2));
					Run(float.Parse(w[1], CultureInfo.InvariantCulture));
					Host.keys.Clear();
					break;
				case "drag": Drag(int.Parse(w[1]), int.Parse(w[2]), w[3]); break;
				case "load": Application.LoadLevel(rest); Frame(); Frame(); break;
				default: Console.WriteLine("unknown command: " + w[0]); break;
			}
		}
		Host.Quit();
		Console.WriteLine("quit");
	}

	static void Frame()
	{
		Host.Frame();
		if (Application.loadedLevelName != level)
		{
			level = Application.loadedLevelName;
			Console.WriteLine("level: " + level);
		}
	}

	static void Run(float seconds)
	{
		for (float t = 0; t < seconds - Host.step / 2; t += Host.step) Frame();
	}

	// The mouse goes to the gem's cell, presses, moves one cell (3 units) the given way in a few frames, and lets go.
	static void Drag(int x, int y, string dir)
	{
		UnityEngine.Camera cam = UnityEngine.Camera.main;
		var from = new Vector3(x * 3, 0, y * 3);
		Vector3 way = dir switch
		{
			"up" => new Vector3(0, 0, 3), "down" => new Vector3(0, 0, -3),
			"left" => new Vector3(-3, 0, 0), _ => new Vector3(3, 0, 0),
		};
		Host.mousePosition = cam.WorldToScreenPoint(from);
		Frame();
		Host.mouseButton = true;
		Frame();
		for (int i = 1; i <= 5; i++)
		{
			Host.mousePosition = cam.WorldToScreenPoint(from + way * (i / 5f));
			Frame();
		}
		Host.mouseButton = false;
		Frame();
	}

	static void Print()
	{
		Console.WriteLine("== " + Application.loadedLevelName + " ==");
		foreach (string control in GUI.drawn) Console.WriteLine(control);
		List<GameObject> live = Host.Live().ToList();
		foreach (GameObject go in live)
		{
			if (go.guiText != null && go.guiText.enabled) Console.WriteLine("text " + go.name + ": " + go.guiText.text);
			if (go.guiTexture != null && go.guiTexture.enabled) Console.WriteLine("texture " + go.name + ": " + go.guiTexture.texture?.name);
		}
		var names = live.Where(go => go.GetComponent<GemController>() == null && go.GetComponent<Twisted_Controller>() == null)
			.GroupBy(go => go.name).Select(g => g.Count() == 1 ? g.Key : g.Key + " x" + g.Count());
		Console.WriteLine("objects: " + string.Join(", ", names));
		foreach (GameObject go in live)
			if (go.audio != null && go.audio.isPlaying) Console.WriteLine("playing " + go.name + ": " + go.audio.clip.name);
		if (level == "Moon") PrintMoon(live);
		GameObject fondo = GameObject.Find("Background");
		if (fondo) Console.WriteLine("background: " + (fondo.renderer.material.mainTexture?.name ?? "black"));
		if (UnityEngine.Camera.main?.gameObject.GetComponent<GlowEffect>() is GlowEffect glow) Console.WriteLine("glow: " + (glow.enabled ? "on" : "off"));
		UnityScript.Lang.Array[] board = level == "Game" ? CreateGems.GemsArray : level == "Twisted" ? Twisted_CreateGems.GemsArray : null;
		if (board == null || board[0] == null) return;
		Console.WriteLine("board:");
		for (int y = 9; y >= 0; y--)
			Console.WriteLine(string.Join(" ", Enumerable.Range(0, 10).Select(x =>
			{
				var gem = board[x].length > y ? board[x][y] as GameObject : null;
				if (!gem || !gem.activeInHierarchy || !gem.renderer.enabled) return ".";
				string mesh = gem.GetComponent<MeshFilter>().mesh.name;
				return (mesh == "gem" ? gem.renderer.material.name : mesh) + (gem.GetComponent<Light>() is Light halo && halo.enabled ? "*" : "");
			})));
	}

	// Where the generator put each object: its distance from the moon and its speed; and how far the moon has turned.
	static void PrintMoon(List<GameObject> live)
	{
		Transform moon = GameObject.Find("Moon").transform;
		foreach (GameObject go in live.Where(go => go.name == "Coin" || go.name == "Diamond" || go.name == "D Spikes"))
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: distance {1:0.0}, speed {2:0.0}",
				go.name, (go.transform.position - moon.position).magnitude, go.rigidbody?.velocity.magnitude ?? 0));
		Quaternion turn = moon.rotation;
		double z = 2 * Math.Atan2(turn.z, turn.w) * 180 / Math.PI;
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "Moon rotation z: {0:0.0}", (z % 360 + 360) % 360));
	}
}
