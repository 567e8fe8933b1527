using Xunit;

namespace Gems.Tests;

// The background music, from the music server or from the copies kept in the Songs folder.
public class MusicTests
{
	/// <summary>
	/// Kept copies are the bitwise complement of the song, and inverting twice gives back the
	/// original bytes.
	/// </summary>
	static byte[] Inverted(byte[] bytes) => bytes.Select(b => (byte)~b).ToArray();

	[Fact]
	public void ASongFromTheServerPlaysAndAnInvertedCopyIsKept()
	{
		using var play = new Play();
		play.Serve();
		string screen = Play.Screens(play.Run("wait 16; screen"))[0];
		// The group is empty when no Blank song is playing, and the next assert catches that.
		string song = System.Text.RegularExpressions.Regex.Match(screen, "playing Music: (Blank(One|Two))").Groups[1].Value;
		Assert.NotEqual("", song);
		Assert.Equal(Inverted(File.ReadAllBytes(Path.Combine(play.Data, "audio/songs", song + ".ogg"))), File.ReadAllBytes(Path.Combine(play.Songs, song + ".ogg")));
	}

	[Fact]
	public void WithTheServerGoneTheSongPlaysFromItsInvertedCopy()
	{
		using var play = new Play();
		Keep(play);
		File.Copy(Path.Combine(Shipped, "gemssongs.txt"), Path.Combine(play.Songs, "songs.txt"));
		// A song played from a kept copy shows up as the clip "Temp".
		Assert.Contains("playing Music: Temp", play.Run("wait 14; screen"));
	}

	static readonly string Shipped = Path.Combine(Play.Root, "stubs/Server/data/audio");

	// Inverted copies in the Songs folder, as if played before: of the shipped songs, or of Ogg streams that many seconds long.
	static void Keep(Play play, int seconds = 0)
	{
		Directory.CreateDirectory(play.Songs);
		foreach (string song in new[] { "BlankOne.ogg", "BlankTwo.ogg" })
			File.WriteAllBytes(Path.Combine(play.Songs, song), Inverted(seconds == 0 ? File.ReadAllBytes(Path.Combine(Shipped, "songs", song))
				: "OggS"u8.ToArray().Concat(new byte[seconds * 16000 - 4]).ToArray()));
	}

	[Fact]
	public void AnEmptyLineAtTheEndOfTheSongListIsPassedOver()
	{
		using var play = new Play();
		// The added "\n" leaves an empty last line in the list.
		play.Serve(data => File.AppendAllText(Path.Combine(data, "audio/gemssongs.txt"), "\n"));
		Assert.Contains("playing Music: Blank", play.Run("wait 16; screen", "--seed 2"));
	}

	[Fact]
	public void ASongTheServerCannotGiveGivesWayToAKeptOne()
	{
		using var play = new Play();
		// The server has no file for "Blank Three".
		play.Serve(data => File.AppendAllText(Path.Combine(data, "audio/gemssongs.txt"), "\nBlank Three, Gems, 12"));
		Keep(play);
		Assert.Contains("playing Music: Temp", play.Run("wait 16; screen", "--seed 2"));
	}

	// Offline, once both kept songs have played, they play again although the third listed one was never kept.
	[Fact]
	public void OfflineTheKeptSongsPlayOnAfterEachHasPlayed()
	{
		using var play = new Play();
		Keep(play, 2);
		File.WriteAllText(Path.Combine(play.Songs, "songs.txt"), "Blank One, Gems, 1\nBlank Two, Gems, 1\nBlank Three, Gems, 1");
		// Each kept stream is 2 s long, so by 11, 15 and 19 s each song has played more than once.
		string[] screens = Play.Screens(play.Run("wait 11; screen; wait 4; screen; wait 4; screen"));
		Assert.All(screens, screen => Assert.Contains("playing Music: Temp", screen));
	}
}
