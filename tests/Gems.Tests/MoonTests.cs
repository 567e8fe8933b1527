using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

namespace Gems.Tests;

// The objects around the moon, and the game's own MD5, which signs the scores and derives the key codes.
public class MoonTests
{
	[Fact]
	public void TheGeneratorPlacesTheAdvancedLevelsObjectsAroundTheTurningMoon()
	{
		using var play = new Play();
		// Level=2 is the advanced level that the generator fills.
		play.Prefs("Level=2\n");
		string[] screens = Play.Screens(play.Run("load Moon; screen; wait 1; screen"));
		// Each count includes the scene's own original, so 16 coins means 15 placed.
		Assert.Contains("objects: Music, Moon, Coin x16, D Spikes x10, Diamond x16, Objects Generator\n", screens[0]);
		// The scene's three originals come first; the rest are what the generator placed.
		var placed = Regex.Matches(screens[0], @"^(.+): distance (.+), speed (.+)$", RegexOptions.Multiline).Skip(3)
			.Select(m => (name: m.Groups[1].Value, distance: double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture), speed: m.Groups[3].Value)).ToList();
		Assert.Equal(new[] { ("Coin", 15), ("Diamond", 15), ("D Spikes", 9) }, placed.GroupBy(p => p.name).Select(g => (g.Key, g.Count())));
		Assert.All(placed, p => Assert.InRange(p.distance, 30, 50));
		// Speeds are compared as printed, at one decimal place.
		Assert.All(placed, p => Assert.Equal(p.name == "Diamond" ? "0.0" : "15.0", p.speed));
		Assert.Contains("Moon rotation z: 359.0", screens[0]);
		// After one second the rotation goes from 359.0 to 309.0, a turn of 50 degrees per second
		// with the angle falling.
		Assert.Contains("Moon rotation z: 309.0", screens[1]);
	}

	[Fact]
	public void Md5SumIsTheTrueDigest()
	{
		// This is the standard MD5 of this sentence, so any step that differs from the real digest
		// changes it.
		Assert.Equal("9e107d9d372bb6826bd81d3542a419d6", Md5.Md5Sum("The quick brown fox jumps over the lazy dog"));
	}
}
