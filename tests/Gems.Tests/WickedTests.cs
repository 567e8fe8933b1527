/*
 * Checks the Wicked game's keypad clears and hint on seeded boards, comparing grid cells and
 * scores read from screens taken before and after each action.
 */
using Xunit;

namespace Gems.Tests;

// The Wicked game, where held keypad keys draw the shape of the lines to clear.
public class WickedTests
{
	// Holding keypad 1, 2 and 3 clears every three equal gems in a row, and nothing else; each scores points.
	static void AssertTheKeypadRowClears(string output, int points)
	{
		string[] screens = Play.Screens(output);
		var cleared = new HashSet<(int, int)>();
		// Triples start at x 0 to 7, so x+2 reaches the last of ten columns; overlapping triples
		// merge in the set, so a run of four equal gems counts four cells.
		for (int y = 0; y < 10; y++)
			for (int x = 0; x < 8; x++)
				if (Play.Cell(screens[0], x, y) == Play.Cell(screens[0], x + 1, y) && Play.Cell(screens[0], x, y) == Play.Cell(screens[0], x + 2, y))
					cleared.UnionWith(new[] { (x, y), (x + 1, y), (x + 2, y) });
		Assert.NotEmpty(cleared);
		// The score rises by the given points for each cleared cell.
		Assert.Equal(Play.Score(screens[0]) + points * cleared.Count, Play.Score(screens[1]));
		// A cell must stay unchanged unless its column has a cleared cell at the same or a smaller
		// row index.
		for (int x = 0; x < 10; x++)
			for (int y = 0; y < 10; y++)
				if (!cleared.Any(c => c.Item1 == x && c.Item2 <= y))
					Assert.Equal(Play.Cell(screens[0], x, y), Play.Cell(screens[1], x, y));
	}

	[Fact]
	public void AKeypadRowClearsEveryTripleInARowAndNothingElse()
	{
		using var play = new Play();
		// At --level Twisted each gem scores 50 points.
		AssertTheKeypadRowClears(play.Run("wait 6; screen; hold 0.1 keypad1 keypad2 keypad3; wait 3; screen", "--level Twisted --seed 3"), 50);
	}

	[Fact]
	public void EachGemScoresMoreAtAHigherLevel()
	{
		using var play = new Play();
		play.Prefs("Level=1\nWickedMode=1\n");
		// With Level=1 in prefs each gem scores 100 points.
		AssertTheKeypadRowClears(play.Run("wait 12; screen; hold 0.1 keypad1 keypad2 keypad3; wait 3; screen", "--seed 3"), 100);
	}

	[Fact]
	public void TheHintLightsThreeGemsAndNeverTakesTheScoreBelowZero()
	{
		using var play = new Play();
		string[] screens = Play.Screens(play.Run("wait 6; screen; key space; screen", "--level Twisted --seed 3"));
		// Before the hint no cell shows '*'; space lights three cells, and the score after is
		// still 0.
		Assert.Equal((0, 3), (screens[0].Count(c => c == '*'), screens[1].Count(c => c == '*')));
		Assert.Equal(0, Play.Score(screens[1]));
	}
}
