using Xunit;

namespace Gems.Tests;

// J10: the background music, from the music server or from the copies kept in the Songs folder.
public class MusicTests
{
	static byte[] Inverted(byte[] bytes) => bytes.Select(b => (byte)~b).ToArray();

	[Fact]
	public void ASongFromTheServerPlaysAndAnInvertedCopyIsKept()
	{
		using var play = new Play();
		play.Serve();
		string screen = Play.Screens(play.Run("wait 16; screen"))[0];
		string song = System.Text.RegularExpressions.Regex.Match(screen, "playing Music: (Blank(One|Two))").Groups[1].Value;
		Assert.NotEqual("", song);
		Assert.Equal(Inverted(File.ReadAllBytes(Path.Combine(play.Data, "audio/songs", song + ".ogg"))), File.ReadAllBytes(Path.Combine(play.Songs, song + ".ogg")));
	}

	[Fact]
	public void WithTheServerGoneTheSongPlaysFromItsInvertedCopy()
	{
		using var play = new Play();
		Directory.CreateDirectory(play.Songs);
		string shipped = Path.Combine(Play.Root, "stubs/Server/data/audio");
		File.Copy(Path.Combine(shipped, "gemssongs.txt"), Path.Combine(play.Songs, "songs.txt"));
		foreach (string song in new[] { "BlankOne.ogg", "BlankTwo.ogg" })
			File.WriteAllBytes(Path.Combine(play.Songs, song), Inverted(File.ReadAllBytes(Path.Combine(shipped, "songs", song))));
		Assert.Contains("playing Music: Temp", play.Run("wait 14; screen"));
	}
}
