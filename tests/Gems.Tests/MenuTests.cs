/*
 * These tests drive the menu bar through typed clicks and check the printed controls, where a
 * selected grid item is marked "[selected]". They also check that settings are written to
 * `prefs.txt` in the player's folder when it quits. Two runs on the same `Play` share that folder,
 * so the second run starts from what the first one saved.
 */
using Xunit;

namespace Gems.Tests;

// The menu bar, the settings and what is kept of them.
public class MenuTests
{
	[Fact]
	public void MenuBarOpensEachScreenAndSavesTheSettingsOnQuit()
	{
		using var play = new Play();
		string output = play.Run("click Settings; screen; click Scores; screen; click About; screen; click Game; screen; click Settings; click Wicked Mode; click Game; quit", "--level Game");
		string[] screens = Play.Screens(output);
		Assert.Contains("grid: Settings [selected]", screens[0]);
		Assert.Contains("grid: Scores [selected]", screens[1]);
		Assert.Contains("grid: About [selected]", screens[2]);
		// `Screens` splits on "== ", so each screen begins with the level name followed by " ==".
		Assert.StartsWith("Game ==", screens[3]);
		Assert.Contains("button: New Game", screens[3]);
		// With Wicked Mode set, clicking Game loads the Twisted level instead of Game.
		Assert.Contains("level: Twisted", output);
		Assert.Contains("WickedMode=1", File.ReadAllText(play.File("prefs.txt")));
	}

	[Fact]
	public void SettingsChangedAreWhatTheNextStartLoads()
	{
		using var play = new Play();
		// The version server's `mayorversion.txt` is changed to "14" before it starts. The test
		// then expects the Download New Version button to appear.
		play.Serve(data => File.WriteAllText(Path.Combine(data, "Gems/downloads/mayorversion.txt"), "14"));
		string first = play.Run("wait 8; click Settings; click Advanced; slide 1 0.3; click Background; click Relax Mode; click Glowing Effect; screen; click Download New Version; quit");
		string settings = Play.Screens(first)[0];
		Assert.Contains("grid: Advanced [selected]", settings);
		Assert.Contains("slider 1: 0.30", settings);
		Assert.Contains("label: picture Glyph Stone", settings);
		Assert.Contains("button: Download New Version", settings);
		Assert.Equal("http://www.gamestudio.example/Gems/downloads/Linux/Gems.zip\n", File.ReadAllText(play.File("opened-urls.txt")));

		// This run reuses the same folder and `prefs.txt`, so it starts from the settings saved
		// when the first run quit.
		string[] next = Play.Screens(play.Run("wait 8; screen; click Settings; screen"));
		Assert.DoesNotContain("text Score", next[0]);
		// Background and glow lines are printed one after the other. With Relax Mode on, the first
		// screen shows no Score text.
		Assert.Contains("background: Glyph Stone\nglow: off\n", next[0]);
		Assert.Contains("toggle: Relax Mode [on]", next[1]);
		Assert.Contains("toggle: Glowing Effect [off]", next[1]);
		Assert.Contains("grid: Advanced [selected]", next[1]);
		Assert.Contains("slider 1: 0.30", next[1]);
		Assert.Contains("label: picture Glyph Stone", next[1]);
	}
}
