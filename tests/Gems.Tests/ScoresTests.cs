/*
 * Plays a seeded game over ten seeded local scores, then checks the Scores screen's global list,
 * the Local screen's ranking and the prefs file written afterward.
 */
using Xunit;

namespace Gems.Tests;

// The local top 10 and the global top 100.
public class ScoresTests
{
	[Fact]
	public void TheLastGamesScoreTakesItsPlaceInTheLocalTopTenAndTheGlobalListShowsTheServers()
	{
		using var play = new Play();
		play.Serve();
		// Fills MyScore0 to MyScore9 with 100 to 1000 (i=0 gives 100, i=9 gives 1000), so a game
		// score above 1000 ranks first, pushes 100 out and leaves 200 tenth.
		play.Prefs(string.Concat(Enumerable.Range(0, 10).Select(i => $"MyScore{i}={(i + 1) * 100}\n")));
		string[] screens = Play.Screens(play.Run("wait 8; screen; click Scores; wait 1; screen; click Local; screen", "--level Game --seed 17"));
		int score = Play.Score(screens[0]);
		Assert.True(score > 1000);
		Assert.Contains("label: 4200 | 3150 | 1800", screens[1]);
		Assert.Contains("label:  Ana |  Bruno |  Carla", screens[1]);
		Assert.DoesNotContain("button: Post", screens[1]);
		Assert.Matches($@"label: 1\. +{score}\n", screens[2]);
		Assert.Matches(@"label: 10\. +200\n", screens[2]);
		string prefs = File.ReadAllText(play.File("prefs.txt"));
		Assert.Contains($"MyScore9={score}", prefs);
		Assert.DoesNotContain("=100\n", prefs);
	}
}
