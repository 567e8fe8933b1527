using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

namespace Gems.Tests;

// Starts the game as the README does: the player (stubs/Player) in a folder of its own that is
// also its HOME, its web requests sent through http_proxy to the server stand-in (or to a closed port).
public sealed class Play : IDisposable
{
	/// <summary>
	/// Walks up until it finds a folder holding Gems.csproj. At the root of the file system
	/// GetDirectoryName gives null, and Path.Combine then throws.
	/// </summary>
	public static readonly string Root = FindRoot(AppContext.BaseDirectory);
	/// <summary>
	/// The folder above the framework folder, for example Debug in bin/Debug/net10.0. The stubs are
	/// run from the build of the same configuration.
	/// </summary>
	static readonly string Config = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
	public readonly string Dir = Directory.CreateTempSubdirectory("gems-").FullName;
	public readonly int Port = FreePort();
	Process server;

	static string FindRoot(string dir) => System.IO.File.Exists(Path.Combine(dir, "Gems.csproj")) ? dir : FindRoot(Path.GetDirectoryName(dir));

	static string Dll(string project) => Path.Combine(Root, "stubs", project, "bin", Config, "net10.0", project + ".dll");

	static int FreePort()
	{
		// Port 0 lets the system pick a free port.
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	public string Data => Path.Combine(Dir, "data");
	public string File(string path) => Path.Combine(Dir, path);
	/// <summary>
	/// Under HOME, which Run sets to Dir.
	/// </summary>
	public string Songs => File("Library/Application Support/quabeTix Games/Gems/Songs");

	// The server stand-in on a copy of its shipped folder, changed by edit first.
	public void Serve(Action<string> edit = null)
	{
		foreach (string f in Directory.GetFiles(Path.Combine(Root, "stubs/Server/data"), "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(Data, Path.GetRelativePath(Path.Combine(Root, "stubs/Server/data"), f));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			System.IO.File.Copy(f, to);
		}
		edit?.Invoke(Data);
		server = Process.Start(new ProcessStartInfo("dotnet", $"{Dll("Server")} --port {Port} --root {Data}") { RedirectStandardOutput = true });
		// The server prints its first line only after it has started, so reading that line keeps
		// requests from coming before it listens.
		server.StandardOutput.ReadLine();
	}

	public void Prefs(string prefs) => System.IO.File.WriteAllText(File("prefs.txt"), prefs);

	// Runs the player with these typed commands and returns all it printed.
	public string Run(string commands, string options = "")
	{
		// The prefs file path is relative to WorkingDirectory, which is Dir.
		var psi = new ProcessStartInfo("dotnet", $"{Dll("Player")} --prefs prefs.txt {options}")
		{
			WorkingDirectory = Dir, RedirectStandardInput = true, RedirectStandardOutput = true,
		};
		psi.Environment["HOME"] = Dir;
		// Without Serve nothing listens on Port, so every request fails as if offline.
		psi.Environment["http_proxy"] = $"http://127.0.0.1:{Port}";
		// stubs/bin comes first, so its commands are found before the system's. The ':' separator
		// assumes a Unix PATH.
		psi.Environment["PATH"] = Path.Combine(Root, "stubs/bin") + ":" + Environment.GetEnvironmentVariable("PATH");
		using var player = Process.Start(psi);
		// Output is read while the input is written, so a full output pipe can't stall the player.
		Task<string> output = player.StandardOutput.ReadToEndAsync();
		// Each "; " becomes a new line, one command per line. Closing input ends the player's loop
		// even without quit.
		player.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
		player.StandardInput.Close();
		Assert.True(player.WaitForExit(180_000), "the player did not end");
		return output.Result;
	}

	// The screens printed, in order.
	public static string[] Screens(string output) => output.Split("== ").Skip(1).ToArray();

	public static int Score(string screen) => int.Parse(Regex.Match(screen, @"text Score: (\d+)").Groups[1].Value);

	// The board's cell at column x, row y (0 at the bottom).
	public static string Cell(string screen, int x, int y) =>
		screen[(screen.IndexOf("board:\n") + 7)..].Split('\n')[9 - y].Split(' ')[x];

	public void Dispose()
	{
		// The server is stopped before Dir is deleted, since it serves from Dir/data.
		if (server != null) { server.Kill(); server.WaitForExit(); }
		Directory.Delete(Dir, true);
	}
}
