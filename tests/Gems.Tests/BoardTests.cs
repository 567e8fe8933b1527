using Xunit;

namespace Gems.Tests;

// The classic game's moves and rules, and the lives.
public class BoardTests
{
	[Fact]
	public void DraggingAGemIntoALineOfThreeClearsItAndScores()
	{
		using var play = new Play();
		string[] screens = Play.Screens(play.Run("wait 8; screen; drag 5 8 up; wait 3; screen", "--level Game --seed 17"));
		// With seed 17, dragging the 4 at (5,8) up swaps it with the 1 above. That lines it up in
		// the top row and adds 150 points. (6,9) is then no longer a 4, so it was part of the
		// cleared line.
		Assert.Equal(("4", "1"), (Play.Cell(screens[0], 5, 8), Play.Cell(screens[0], 5, 9)));
		Assert.Equal(Play.Score(screens[0]) + 150, Play.Score(screens[1]));
		Assert.NotEqual("4", Play.Cell(screens[1], 6, 9));
	}

	[Fact]
	public void ASwapThatMakesNoLineSnapsBackAndScoresNothing()
	{
		using var play = new Play();
		string[] screens = Play.Screens(play.Run("wait 8; screen; drag 0 9 right; wait 3; screen", "--level Game --seed 17"));
		// The two gems are back where they were, 2 then 5, after the swap was refused.
		Assert.Equal(("2", "5"), (Play.Cell(screens[1], 0, 9), Play.Cell(screens[1], 1, 9)));
		Assert.Equal(Play.Score(screens[0]), Play.Score(screens[1]));
	}

	[Fact]
	public void ALineOfFourLeavesAQuadBomb()
	{
		using var play = new Play();
		string[] screens = Play.Screens(play.Run("wait 8; screen; drag 8 7 right; wait 3; screen", "--level Game --seed 17"));
		Assert.DoesNotContain(" Q", screens[0]);
		// The search starts at "board:" so that letters printed above it, such as object names,
		// are not counted.
		Assert.Contains("Q", screens[1][screens[1].IndexOf("board:")..]);
	}

	[Fact]
	public void ALineOfFiveLeavesABrickInItsMiddle()
	{
		using var play = new Play();
		string[] screens = Play.Screens(play.Run("wait 8; screen; drag 5 6 up; wait 3; screen", "--level Game --seed 230"));
		// The third printed line is row 7: "3 O 1 3 3 6 3 3 1 2". Dragging (5,6) up puts a 3 in
		// place of the 6, which makes five 3s from x=3 to x=7. The brick is expected at their
		// middle, x=5, and the five score 200.
		Assert.Equal("3 O 1 3 3 6 3 3 1 2", screens[0][(screens[0].IndexOf("board:\n") + 7)..].Split('\n')[2]);
		Assert.Equal("B", Play.Cell(screens[1], 5, 7));
		Assert.Equal(Play.Score(screens[0]) + 200, Play.Score(screens[1]));
	}

	[Fact]
	public void TheHintLightsAGemAndCostsPoints()
	{
		using var play = new Play();
		string[] screens = Play.Screens(play.Run("wait 8; screen; key space; screen", "--level Game --seed 17"));
		Assert.Equal(Play.Score(screens[0]) - 150, Play.Score(screens[1]));
		// The hint costs 150 points and turns on exactly one gem's light, where none was lit
		// before.
		Assert.Equal((0, 1), (screens[0].Count(c => c == '*'), screens[1].Count(c => c == '*')));
	}

	[Fact]
	public void ALockedGameEndsAtTheFirstLifeLost()
	{
		using var play = new Play();
		// With seed 30 the board locks. After 6.5 seconds all lives remain (life3). By 8 seconds
		// one is lost, GameOver shows and the score has not moved. About 4 seconds later the About
		// level has loaded.
		string output = play.Run("wait 6.5; screen; wait 1.5; screen; wait 4", "--level Game --seed 30");
		string[] screens = Play.Screens(output);
		Assert.Contains("texture Lives: life3", screens[0]);
		Assert.Contains("texture Lives: life2", screens[1]);
		Assert.Contains("GameOver", screens[1]);
		Assert.Equal(Play.Score(screens[0]), Play.Score(screens[1]));
		Assert.Contains("level: About", output);
	}

	[Fact]
	public void AVerticalFourEndingInAQuadBombTakesTheBombWithIt()
	{
		using var play = new Play();
		string[] screens = Play.Screens(play.Run("wait 5; screen; wait 1; screen", "--level Game --seed 30"));
		// At 5 seconds, column 6 holds three 2s over a quad bomb in rows 1 to 4. A second later no
		// Q is left on the board.
		Assert.Equal(("2", "2", "2", "Q"), (Play.Cell(screens[0], 6, 1), Play.Cell(screens[0], 6, 2), Play.Cell(screens[0], 6, 3), Play.Cell(screens[0], 6, 4)));
		Assert.DoesNotContain("Q", screens[1][screens[1].IndexOf("board:")..]);
	}
}
