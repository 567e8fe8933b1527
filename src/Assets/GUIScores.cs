/*
 * Shows the score screen, which is a global list downloaded from a web service and a local top ten
 * kept in PlayerPrefs, and lets a qualifying player post a score. Start takes the last game's
 * points from ScoreScript, begins getScores, and merges those points into the ten stored local
 * scores. getScores splits the downloaded lines into rank, name and score column strings that
 * OnGUI draws side by side in a scroll view. It also records the last entry's score and the tenth
 * entry's score, and these decide whether the post form appears and whether a post also goes to
 * the winner endpoint. The static posted flag hides the form once a score is sent.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GUIScores : MonoBehaviour
{
	private string secretKey = "YOUR_SECRET_KEY";
	private string addScoreUrl = "http://scores.example/Gems/addscore.php?";
	private string highscoreUrl = "http://scores.example/Gems/display.php";
	private string addWinnerUrl = "http://scores.example/Gems/addwinner.php?";
	private string puntajes;
	private string nameString = "Your Name";
	public Vector2 scrollViewVector = Vector2.zero;
	/// <summary>
	/// Number of global entries, derived from the download; the scroll content height is linecount
	/// * 20.1.
	/// </summary>
	private int linecount = 3;
	public GUIStyle CustomTextBox;
	/// <summary>
	/// lastscore is the last global entry's score and secondscore the tenth entry's; they keep
	/// these start values until a download succeeds.
	/// </summary>
	private int lastscore = 10;
	private int secondscore = 20;
	/// <summary>
	/// 0 shows the global list, 1 the local top ten; being static it is kept when the scene
	/// reloads.
	/// </summary>
	[System.NonSerialized]
	public static int selectionList;
	private string[] ScoresList = new string[]{"Global", "Local"};
	private UnityScript.Lang.Array pscores;
	public GUISkin skinleft;
	public GUISkin skinright;
	public GUISkin skinrest;
	/// <summary>
	/// Being static, the flag outlives this scene object, so the form stays hidden after a post.
	/// </summary>
	[System.NonSerialized]
	public static bool posted;
	[System.NonSerialized]
	public static int FinalScore;
	private string[] lines = new string[]{""};
	private string[] words = new string[]{""};
	private string errormsg = "";
	private string numberlist = "";
	private string playerlist = "";
	private string scorelist = "";
	private int toplist;
	private int heightlist;

	public virtual void  Start (){
		FinalScore = ScoreScript.points;
		StartCoroutine(getScores());
		// The ten stored scores are sorted ascending, so pscores[0] is the lowest. A new score
		// replaces it only if higher, and the array is re-sorted and written back in ascending
		// order; for example, stored 0,...,0,50 with FinalScore 30 becomes 0,...,0,30,50.
		pscores = new UnityScript.Lang.Array();
		pscores[0] = PlayerPrefs.GetInt("MyScore0", 0);
		pscores[1] = PlayerPrefs.GetInt("MyScore1", 0);
		pscores[2] = PlayerPrefs.GetInt("MyScore2", 0);
		pscores[3] = PlayerPrefs.GetInt("MyScore3", 0);
		pscores[4] = PlayerPrefs.GetInt("MyScore4", 0);
		pscores[5] = PlayerPrefs.GetInt("MyScore5", 0);
		pscores[6] = PlayerPrefs.GetInt("MyScore6", 0);
		pscores[7] = PlayerPrefs.GetInt("MyScore7", 0);
		pscores[8] = PlayerPrefs.GetInt("MyScore8", 0);
		pscores[9] = PlayerPrefs.GetInt("MyScore9", 0);
		pscores.Sort();
		if (FinalScore > (int)pscores[0]) {
			pscores[0] = FinalScore;
			pscores.Sort();
			PlayerPrefs.SetInt("MyScore0", (int)pscores[0]);
			PlayerPrefs.SetInt("MyScore1", (int)pscores[1]);
			PlayerPrefs.SetInt("MyScore2", (int)pscores[2]);
			PlayerPrefs.SetInt("MyScore3", (int)pscores[3]);
			PlayerPrefs.SetInt("MyScore4", (int)pscores[4]);
			PlayerPrefs.SetInt("MyScore5", (int)pscores[5]);
			PlayerPrefs.SetInt("MyScore6", (int)pscores[6]);
			PlayerPrefs.SetInt("MyScore7", (int)pscores[7]);
			PlayerPrefs.SetInt("MyScore8", (int)pscores[8]);
			PlayerPrefs.SetInt("MyScore9", (int)pscores[9]);
		}
	}

	public virtual IEnumerator postScore(object name, object score)
	{
		// The hash is computed on the name, score and secretKey joined as text; in the URL the
		// name is escaped and the score is sent as plain text.
		string hash = Md5.Md5Sum("" + name + score + secretKey);
		string highscore_url = addScoreUrl + "name=" + WWW.EscapeURL((string)name) + "&score=" + score + "&hash=" + hash;
		WWW hs_post = new WWW(highscore_url);
		yield return hs_post;//wait until the download is done
		// On failure only the message is set; posted stays true and there is no retry.
		if (!string.IsNullOrEmpty(hs_post.error)) {
			errormsg = "You need to be connected to the Internet to post your score.";
		}
	}
	
	public virtual IEnumerator postWinner(object email, object name, object score)
	{
		// Same hash as postScore, so the email is not covered by it; the response is not checked.
		string hash = Md5.Md5Sum("" + name + score + secretKey);
		string winscore_url = addWinnerUrl + "email=" + WWW.EscapeURL((string)email) + "&name=" + WWW.EscapeURL((string)name) + "&score=" + score + "&hash=" + hash;
		WWW hs_post = new WWW(winscore_url);
		yield return hs_post;//wait until the download is done
	}
	
	public virtual IEnumerator  getScores(){
		errormsg = "Loading Scores...";
		WWW hs_get = new WWW(highscoreUrl);
		yield return hs_get;
		if (!string.IsNullOrEmpty(hs_get.error)) {
			errormsg = "You need to be connected to the Internet to get the score list.";
		} else {
			puntajes = hs_get.text;
			lines = puntajes.Split(("\n")[0]);
			linecount = lines.Length - 1;
			// An empty or one-line response stops here, leaving the loading message and the
			// earlier columns.
			if (linecount < 1) yield break;
			words = lines[linecount-1].Split((" ")[0]);
			lastscore = int.Parse(words[words.Length-1]);
			// The tenth entry, lines[9], is read only when more than nine pieces exist.
			if (lines.Length > 9)
				secondscore = int.Parse(lines[9].Split((" ")[0])[lines[9].Split((" ")[0]).Length-1]);
			if (lines.Length > 1) {
				errormsg = "";
				numberlist = "";
				playerlist = "";
				scorelist = "";
				for (int i = 0; i < lines.Length; i++){
					words = lines[i].Split((" ")[0]);
					numberlist = numberlist + "\n" + words[0];
					// The name is the line minus its first and last words, which keeps the spaces
					// around it; the next line drops the trailing space, so "3 Ann Lee 70" yields
					// " Ann Lee".
					playerlist = playerlist + "\n" + lines[i].Substring(words[0].Length,lines[i].Length - words[0].Length - words[words.Length-1].Length);
					playerlist = playerlist.Substring(0,playerlist.Length-1);
					scorelist = scorelist + "\n" + words[words.Length-1];
				}
				// Each column begins with a newline added by the loop, and it is dropped here so
				// the first rows line up.
				numberlist = numberlist.Substring(1);
				playerlist = playerlist.Substring(1);
				scorelist = scorelist.Substring(1);
			}
		}
		yield return null;
	}

	public virtual void  OnGUI (){
		int widthtemp;
		int heighttemp;
		if (Screen.width < GUISettingss.widthLimit) {
			GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.AngleAxis (0, new Vector3 (0, 1, 0)), new Vector3 (1f * Screen.width / GUISettingss.widthLimit, 1f * Screen.width / GUISettingss.widthLimit, 1));
			widthtemp = GUISettingss.widthLimit;
			heighttemp = GUISettingss.widthLimit * Screen.height / Screen.width;
		} else {
			widthtemp = Screen.width;
			heighttemp = Screen.height;
		}
		GUI.skin = skinrest;

		GUI.skin.label.alignment = TextAnchor.UpperCenter;
		if (selectionList == 0)
			GUI.Label (new Rect (widthtemp / 2 - 200, heighttemp / 2 - 260, 400, 40), "Top 100 Scores");
		else 
			GUI.Label (new Rect (widthtemp / 2 - 200, heighttemp / 2 - 180, 400, 40), "Top 10 Scores");
		// Download status or error text is shown along the bottom.
		GUI.Label (new Rect (widthtemp / 2 - 400, heighttemp - 90, 800, 60), errormsg);
		GUI.skin.label.alignment = TextAnchor.UpperLeft;

		// The form needs a positive score not yet posted that beats the last global entry, plus
		// GUIAbout.unlocked or koins above zero. Without the form, the list starts at heighttemp/2
		// - 220 and is 440 tall instead of 300.
		if (posted != true && FinalScore > 0 && FinalScore > lastscore) {
			if (GUIAbout.unlocked || GUIAbout.koins > 0) {
				GUI.skin.label.alignment = TextAnchor.UpperCenter;
				GUI.Label (new Rect (widthtemp / 2 - 300, heighttemp / 2 - 200, 600, 40), "Score: " + FinalScore + "  -  Write in your name and post your score.");
				GUI.skin.label.alignment = TextAnchor.UpperLeft;
				nameString = GUI.TextField (new Rect (widthtemp / 2 - 200, heighttemp / 2 - 160, 250, 60), nameString);
				// The default name cannot be posted, and names are cut to 19 characters. A score
				// above the tenth entry also goes to postWinner, and the list is fetched again.
				if (GUI.Button (new Rect (widthtemp / 2 + 100, heighttemp / 2 - 160, 100, 60), "Post") && nameString != "Your Name") {
					string nombre = nameString;
					if (nameString.Length > 19)
						nombre = nameString.Substring(0, 19);
					StartCoroutine(postScore(nombre, FinalScore));
					posted = true;
					if (FinalScore > secondscore)
						StartCoroutine(postWinner(PlayIntroSound.theemail, nombre, FinalScore));
					StartCoroutine(getScores());
				}
				toplist = 80;
				heightlist = 300;
			} else {
				toplist = 220;
				heightlist = 440;
			}
		} else {
			toplist = 220;
			heightlist = 440;
		}

		if (selectionList == 0) {
			// Three labels share the content rect: ranks at the left, names offset by 40, and
			// scores right-aligned across the same 400 width.
			scrollViewVector = GUI.BeginScrollView (new Rect (widthtemp / 2 - 220, heighttemp / 2 - toplist, 440, heightlist), scrollViewVector, new Rect (0, 0, 400, linecount * 20.1f));
			GUI.Label (new Rect (0, 0, 400, linecount * 20.1f), numberlist);
			GUI.Label (new Rect (40, 0, 260, linecount * 20.1f), playerlist);
			GUI.skin.label.alignment = TextAnchor.UpperRight;
			GUI.Label (new Rect (0, 0, 400, linecount * 20.1f), scorelist);
			GUI.skin.label.alignment = TextAnchor.UpperLeft;
			GUI.EndScrollView ();
		} else {
			// Rows run from pscores[9] down to pscores[0], highest first. The padding is 14 minus
			// twice the digit count, so 500 gets 8 spaces, and row 10 uses 13 because its prefix
			// is wider.
			string blank = "                 ";
			int lugar = 360;
			GUI.Label (new Rect (widthtemp / 2 - 60, heighttemp / 2 - 480 + lugar, 400, 40), "1.        " + blank.Substring (1, 14 - pscores[9].ToString ().Length * 2) + pscores[9]);
			GUI.Label (new Rect (widthtemp / 2 - 60, heighttemp / 2 - 450 + lugar, 400, 40), "2.        " + blank.Substring (1, 14 - pscores[8].ToString ().Length * 2) + pscores[8]);
			GUI.Label (new Rect (widthtemp / 2 - 60, heighttemp / 2 - 420 + lugar, 400, 40), "3.        " + blank.Substring (1, 14 - pscores[7].ToString ().Length * 2) + pscores[7]);
			GUI.Label (new Rect (widthtemp / 2 - 60, heighttemp / 2 - 390 + lugar, 400, 40), "4.        " + blank.Substring (1, 14 - pscores[6].ToString ().Length * 2) + pscores[6]);
			GUI.Label (new Rect (widthtemp / 2 - 60, heighttemp / 2 - 360 + lugar, 400, 40), "5.        " + blank.Substring (1, 14 - pscores[5].ToString ().Length * 2) + pscores[5]);
			GUI.Label (new Rect (widthtemp / 2 - 60, heighttemp / 2 - 330 + lugar, 400, 40), "6.        " + blank.Substring (1, 14 - pscores[4].ToString ().Length * 2) + pscores[4]);
			GUI.Label (new Rect (widthtemp / 2 - 60, heighttemp / 2 - 300 + lugar, 400, 40), "7.        " + blank.Substring (1, 14 - pscores[3].ToString ().Length * 2) + pscores[3]);
			GUI.Label (new Rect (widthtemp / 2 - 60, heighttemp / 2 - 270 + lugar, 400, 40), "8.        " + blank.Substring (1, 14 - pscores[2].ToString ().Length * 2) + pscores[2]);
			GUI.Label (new Rect (widthtemp / 2 - 60, heighttemp / 2 - 240 + lugar, 400, 40), "9.        " + blank.Substring (1, 14 - pscores[1].ToString ().Length * 2) + pscores[1]);
			GUI.Label (new Rect (widthtemp / 2 - 60, heighttemp / 2 - 210 + lugar, 400, 40), "10.       " + blank.Substring (1, 13 - pscores[0].ToString ().Length * 2) + pscores[0]);
		}

		GUI.skin = skinleft;
		// The two one-item grids act as tabs. The right grid is given selectionList - 1 and adds 1
		// back, so clicking it sets 1, while an out-of-range index (1 or -1) draws a tab as
		// unselected.
		selectionList = GUI.SelectionGrid (new Rect (widthtemp / 2 - 120, heighttemp - 60, 120, 60), selectionList, new string[]{ScoresList[0]}, 1);
		GUI.skin = skinright;
		selectionList = 1 + GUI.SelectionGrid (new Rect (widthtemp / 2, heighttemp - 60, 120, 60), selectionList - 1, new string[]{ScoresList[1]}, 1);
	}
}
