using System.IO.Compression;
using Xunit;

namespace Gems.Tests;

// The Mac player's self-update, into the Gems.app bundle the Mac player runs from.
public class UpdateTests
{
	[Fact]
	public void ANewerMinorVersionIsDownloadedAndUnzippedOnQuit()
	{
		using var play = new Play();
		play.Serve(data =>
		{
			File.WriteAllText(Path.Combine(data, "Gems/downloads/version.txt"), "7.1.1.0");
			using ZipArchive zip = ZipFile.Open(Path.Combine(data, "Gems/downloads/Data.zip"), ZipArchiveMode.Create);
			using StreamWriter entry = new StreamWriter(zip.CreateEntry("Data/update.txt").Open());
			entry.Write("7.1.1.0");
		});
		string output = play.Run("wait 4; screen", "--platform OSXPlayer");
		Assert.Contains("label: Update Installed.", output);
		Assert.True(File.Exists(play.File("Gems.app/Contents/Data.zip")));
		// The unzip happens only when the player quits, so a bare quit is enough to install the
		// update.
		play.Run("quit", "--platform OSXPlayer --level Game");
		Assert.Equal("7.1.1.0", File.ReadAllText(play.File("Gems.app/Contents/Data/update.txt")));
		Assert.False(File.Exists(play.File("Gems.app/Contents/Data.zip")));
	}

	// The update's unzip is run through Shell: a command that waits for input or writes much to its errors still returns.
	[Fact]
	public void ShellEndsACommandThatWaitsForInputOrWritesMuchToItsErrors()
	{
		// cat ends only once its input is closed, and 100000 bytes on errors is more than a
		// typical pipe buffer holds unless it is drained.
		Task<string> run = Task.Run(() => Shell.shell("sh", "-c \"cat; head -c 100000 /dev/zero >&2; echo done\""));
		Assert.True(run.Wait(20_000), "the command did not end");
		Assert.Equal("done\n", run.Result);
	}
}
