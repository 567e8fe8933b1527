/*
 * Runs the game through Play with preset prefs, a served version file or the --appstore flag, and
 * checks what the splash and About screens show, which level loads, which URL is opened and which
 * prefs are stored.
 */
using Xunit;

namespace Gems.Tests;

// The splash's licence and version checks, the App Store start, and registration.
public class StartTests
{
	[Fact]
	public void FullEditionChecksTheKeyAndTheVersionThenStartsTheWickedGame()
	{
		using var play = new Play();
		// A served major version of 14 makes the splash offer Download New Version, which the
		// script below clicks.
		play.Serve(data => File.WriteAllText(Path.Combine(data, "Gems/downloads/mayorversion.txt"), "14"));
		play.Prefs("Email=player@example.org\nKeyCode=NOT-A-KEY\nWickedMode=1\n");
		string output = play.Run("wait 3; screen; click Download New Version; wait 6; click About; screen");
		string[] screens = Play.Screens(output);
		Assert.Contains("label: Email or KeyCode is not correct.", screens[0]);
		Assert.Equal("http://www.puzzlemaker.example/Gems/downloads/Linux/Gems.zip\n", File.ReadAllText(play.File("opened-urls.txt")));
		// WickedMode=1 still sends the start to the Twisted level although the key was rejected.
		Assert.Contains("level: Twisted", output);
		Assert.Contains("field 1: player@example.org", screens[1]);
	}

	[Fact]
	public void NoNewVersionIsOfferedWhileTheMajorVersionIsTheSame()
	{
		using var play = new Play();
		play.Serve();
		string screen = Play.Screens(play.Run("wait 3; screen"))[0];
		Assert.DoesNotContain("Download New Version", screen);
		Assert.DoesNotContain("not correct", screen);
	}

	[Fact]
	public void AnEmptyKeyLeavesTheGameLockedWithoutAWord()
	{
		using var play = new Play();
		// With no Serve and no prefs the key is empty, so there is no message and the start goes
		// to the Game level.
		string output = play.Run("wait 3; screen; wait 4; click About; screen");
		string[] screens = Play.Screens(output);
		Assert.DoesNotContain("not correct", screens[0]);
		Assert.Contains("level: Game", output);
		Assert.Contains("field 2: ", screens[1]);
	}

	[Fact]
	public void AppStoreEditionStartsUnpaidAndAsksForNoKey()
	{
		using var play = new Play();
		play.Prefs("WickedMode=1\n");
		string output = play.Run("wait 8; click About; screen", "--appstore");
		Assert.Contains("level: Twisted", output);
		string about = Play.Screens(output)[0];
		// The App Store About screen shows the version label but no field 1 for the email.
		Assert.Contains("label: Gems 7.1.0.0", about);
		Assert.DoesNotContain("field 1", about);
	}

	[Fact]
	public void AboutStoresTheKeyThatTheNextStartChecks()
	{
		using var play = new Play();
		play.Run("click About; type 1 player@example.org; type 2 NOT-A-KEY; click Register", "--level Game");
		Assert.Contains("Email=player@example.org", File.ReadAllText(play.File("prefs.txt")));
		// The second Run in the same Play reads the prefs the first Run saved, so the stored bad
		// key is checked and rejected at the next start.
		Assert.Contains("label: Email or KeyCode is not correct.", play.Run("wait 3; screen"));
	}
}
