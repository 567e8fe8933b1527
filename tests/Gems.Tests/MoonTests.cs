using Xunit;

namespace Gems.Tests;

// J12 and the game's own MD5, which signs the scores and derives the key codes.
public class MoonTests
{
	[Fact]
	public void TheGeneratorPlacesTheLevelsObjectsAndEmptyObjectsGo()
	{
		using var play = new Play();
		string screen = Play.Screens(play.Run("wait 1; screen", "--level Moon"))[0];
		Assert.Contains("objects: Moon, Coin x6, D Spikes x4, Diamond x6, Objects Generator\n", screen);
	}

	[Fact]
	public void Md5SumIsTheTrueDigest()
	{
		Assert.Equal("9e107d9d372bb6826bd81d3542a419d6", Md5.Md5Sum("The quick brown fox jumps over the lazy dog"));
	}
}
