/*
 * Plays an intro video with its sound while it loads saved settings and stored email and key,
 * checks the key against a license server, and fetches published version files, possibly
 * downloading a data update in place. The work runs in the InitializeGame coroutine, which sets
 * allchecks once it is done. Update then loads the game scene when the video and audio have both
 * ended, or after 15 seconds when no download is running. OnGUI draws the video, the current
 * message, a download button when the major version differs, and a progress bar while updating.
 * Static fields hold the credentials and versions, so the dashboard callbacks and Update can read
 * what the coroutine sets.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;


[Serializable]
public class PlayIntroSound : MonoBehaviour {
    public GUIStyle CustomText;
    public System.String messageString;
    /// <summary>
    /// Server reply. It first holds the raw text, then the second '&gt;'-separated field, or
    /// "Error" when the request failed.
    /// </summary>
    public object theresult;
	/// <summary>
	/// Filled from PlayerPrefs, or on the dashboard player by _EmailCallback.
	/// </summary>
	public static object theemail;
	public static object thecode;
	public MovieTexture MyVideoTexture;
	public static object publishedversion;
	public static object previousversion;
	/// <summary>
	/// Major version of this build. When the published major version differs, OnGUI offers a full
	/// download instead of an in-place data update.
	/// </summary>
	public static object mayorversion;
	public static object publmayorversion;
	public static bool allchecks;
	/// <summary>
	/// True while a data download runs. It stops the 15 second fallback in Update and turns on the
	/// progress bar in OnGUI.
	/// </summary>
	private bool updating;
	private object upgprogress;
    public PlayIntroSound() => messageString = string.Empty;
    public static string gameversion = "7.1.0.0";
	public GUISkin skinrest;
/// <summary>
/// Clearing allchecks first keeps Update from loading a scene until the coroutine has finished its
/// checks.
/// </summary>
public virtual void Start(){
		updating = false;
		allchecks = false;
		StartCoroutine(InitializeGame());
	}
public virtual System.Collections.IEnumerator InitializeGame(){
		if(!MyVideoTexture.isPlaying){
			MyVideoTexture.Play();
			audio.Play();
		}
		gameversion = "7.1.0.0";
		publishedversion = gameversion;
		mayorversion = "13";
		publmayorversion = mayorversion;
		GUIAbout.coincharged = false;
		theemail = string.Empty;
		thecode = string.Empty;
		// The second argument is the default used when the key was never saved, e.g. background
		// volume 0.5.
		GUISettingss.volumeFX = PlayerPrefs.GetFloat("VolumeFX", 1);
		GUISettingss.volumeBG = PlayerPrefs.GetFloat("VolumeBG", 0.5f);
		GUISettingss.selectionLevel = PlayerPrefs.GetInt("Level", 0);
		GUISettingss.selectionFondo = PlayerPrefs.GetInt("Fondo", 0);
		// Flags are stored as ints, and only the value 1 reads as true.
		GUISettingss.showInstructions = (PlayerPrefs.GetInt("ShowInstructions", 1) == 1);
		GUISettingss.relaxMode = (PlayerPrefs.GetInt("RelaxMode", 0) == 1);
		GUISettingss.wickedMode = (PlayerPrefs.GetInt("WickedMode", 0) == 1);
		GUISettingss.glowfx = (PlayerPrefs.GetInt("Glow", 1) == 1);
		GUISettingss.netbook = (PlayerPrefs.GetInt("Netbook", 0) == 1);
		// This overrides the stored Netbook value, so it is false after this line whatever was
		// saved.
		GUISettingss.netbook = false;
		// On the dashboard player the credentials come from the widget preferences through
		// JavaScript, which answers by SendMessage to the callbacks below. The one-second wait
		// that follows gives those replies time to arrive.
		if( Application.platform == RuntimePlatform.OSXDashboardPlayer ){
			Application.ExternalEval("document.getElementById('UnityEmbed').SendMessage( 'IntroLogo', '_EmailCallback', widget.preferenceForKey('Email'));");
			Application.ExternalEval("document.getElementById('UnityEmbed').SendMessage( 'IntroLogo', '_KeyCodeCallback', widget.preferenceForKey('KeyCode'));");
		}else{
			theemail = PlayerPrefs.GetString("Email", string.Empty);
			thecode = PlayerPrefs.GetString("KeyCode", string.Empty);
		}
		yield return new WaitForSeconds(1);
		// An email of 6 characters or fewer skips validation and leaves the game locked.
		if(RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(theemail, "length"), 6))){
			// The key is matched against three generated passwords in turn: Subscription,
			// PayPerPlay, then Gems. The first match picks the server address and the reply
			// format.
			System.String usecode = GUIAbout.generatePassword((string)(object)theemail, "Subscription");
			if(RuntimeServices.EqualityOperator(usecode, thecode)){
				object validuntil = null;
				object paystatus = null;
				WWWForm form = new WWWForm();
				form.AddField("id", "null");
				form.AddField("Key", (string)thecode);
				WWW www = new WWW(GUIAbout.thesaddress, form);
				yield return (object)www;
				if(!string.IsNullOrEmpty(www.error)){
					theresult = "Error";
				} else {
						theresult = www.text;
					if(!RuntimeServices.EqualityOperator(theresult, null)  &&  !RuntimeServices.EqualityOperator(theresult, string.Empty)){
						theresult = ((System.String)theresult).Replace("<br", string.Empty);
						// Example: the reply "<br>AA:BB>X>VALID" becomes ">AA:BB>X>VALID" and
						// splits into ["", "AA:BB", "X", "VALID"]. Index 1 goes to theresult, 2 to
						// validuntil and 3 to paystatus.
						object postcode = ((System.String)theresult).Split(">"[0]);
						theresult = RuntimeServices.GetSlice(postcode, string.Empty, new object[] {1});
						validuntil = RuntimeServices.GetSlice(postcode, string.Empty, new object[] {2});
						paystatus = RuntimeServices.GetSlice(postcode, string.Empty, new object[] {3});
					}
				} if(theresult == null){
					// When no result was set, the same form is posted once more after a two-second
					// pause.
					www = new WWW(GUIAbout.thesaddress, form);
					yield return (object)new WaitForSeconds(2);
					yield return (object)www;
					if(!string.IsNullOrEmpty(www.error)){
						theresult = "Error";
					} else {
							theresult = www.text;
						if(!RuntimeServices.EqualityOperator(theresult, null)  &&  !RuntimeServices.EqualityOperator(theresult, string.Empty)){
							theresult = ((System.String)theresult).Replace("<br", string.Empty);
							object postcode = ((System.String)theresult).Split(">"[0]);
							theresult = RuntimeServices.GetSlice(postcode, string.Empty, new object[] {1});
							validuntil = RuntimeServices.GetSlice(postcode, string.Empty, new object[] {2});
							paystatus = RuntimeServices.GetSlice(postcode, string.Empty, new object[] {3});
						}
					}
				} if(RuntimeServices.EqualityOperator(theresult, string.Empty))
					messageString = "This license is not registered \nas a previous purchase.";
				if(RuntimeServices.EqualityOperator(theresult, "Error"))
					messageString = "Please connect your computer to the \nInternet to validate your subscription.";

				// theresult is compared with this machine's MAC address. A match with VALID
				// unlocks the game, and a match with EXPIRED only sets a message.
				System.String macaddr = GUIAbout.getMacAddress();
				if(RuntimeServices.EqualityOperator(theresult, macaddr)  &&  RuntimeServices.EqualityOperator(paystatus, "EXPIRED"))
					messageString = "This subscription has expired.\nPlease visit www.puzzlemaker.example to renew it.";
				if(RuntimeServices.EqualityOperator(theresult, macaddr)  &&  RuntimeServices.EqualityOperator(paystatus, "VALID")){
					GUIAbout.unlocked = true;
					GUIAbout.expiration = (string)validuntil;
				}
				// Any other non-empty address except "Unassigned" means the key is bound
				// elsewhere. "Unassigned" sets no message and does not unlock.
				if(!RuntimeServices.EqualityOperator(theresult, null)  &&  !RuntimeServices.EqualityOperator(theresult, "Error")  &&  !RuntimeServices.EqualityOperator(theresult, macaddr)  &&  !RuntimeServices.EqualityOperator(theresult, string.Empty)  &&  !RuntimeServices.EqualityOperator(theresult, "Unassigned"))
					messageString = "There is another computer \nregistered with this license.";
			}else {
				// Coins start at zero, so a failed or mismatched pay-per-play check leaves none.
				GUIAbout.koins = 0;
				System.String usecode2 = GUIAbout.generatePassword((string)(object)theemail, "PayPerPlay");
				if(RuntimeServices.EqualityOperator(usecode2, thecode)){
					object koinsave = null;
					WWWForm form = new WWWForm();
					form.AddField("id", "null");
					form.AddField("Key", (string)thecode);
					WWW www = new WWW(GUIAbout.thepaddress, form);
					yield return (object)www;
					if(!string.IsNullOrEmpty(www.error)){
						theresult = "Error";
					} else {
							theresult = www.text;
						if(!RuntimeServices.EqualityOperator(theresult, null)  &&  !RuntimeServices.EqualityOperator(theresult, string.Empty)){
							theresult = ((System.String)theresult).Replace("<br", string.Empty);
							object postcode = ((System.String)theresult).Split(">"[0]);
							theresult = RuntimeServices.GetSlice(postcode, string.Empty, new object[] {1});
							// The second field is the remaining coin count.
							koinsave = UnityBuiltins.parseInt((string)RuntimeServices.GetSlice(postcode, string.Empty, new object[] {2}));
						}
					} if(theresult == null){
						www = new WWW(GUIAbout.thepaddress, form);
						yield return (object)new WaitForSeconds(2);
						yield return (object)www;
						if(!string.IsNullOrEmpty(www.error)){
							theresult = "Error";
						} else {
								theresult = www.text;
							if(!RuntimeServices.EqualityOperator(theresult, null)  &&  !RuntimeServices.EqualityOperator(theresult, string.Empty)){
								theresult = ((System.String)theresult).Replace("<br", string.Empty);
								object postcode = ((System.String)theresult).Split(">"[0]);
								theresult = RuntimeServices.GetSlice(postcode, string.Empty, new object[] {1});
								koinsave = UnityBuiltins.parseInt((string)RuntimeServices.GetSlice(postcode, string.Empty, new object[] {2}));
							}
						}
					} if(RuntimeServices.EqualityOperator(theresult, string.Empty))
						messageString = "This license is not registered \nas a previous purchase.";
					if(RuntimeServices.EqualityOperator(theresult, "Error"))
						messageString = "Please connect your computer to the \nInternet to validate your game coins.";

					System.String macaddr = GUIAbout.getMacAddress();
					if(RuntimeServices.EqualityOperator(theresult, macaddr)){
						GUIAbout.koins = RuntimeServices.UnboxInt32(koinsave);
						// A count below 1 sets the message and clamps the coins to 0, e.g. -3
						// becomes 0.
						if(RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", koinsave, 1))){
							messageString = "Your game coins are finished. Please visit \nwww.puzzlemaker.example to purchase some more.";
							GUIAbout.koins = 0;
						}
					}
					if(!RuntimeServices.EqualityOperator(theresult, null)  &&  !RuntimeServices.EqualityOperator(theresult, "Error")  &&  !RuntimeServices.EqualityOperator(theresult, macaddr)  &&  !RuntimeServices.EqualityOperator(theresult, string.Empty)  &&  !RuntimeServices.EqualityOperator(theresult, "Unassigned"))
						messageString = "There is another computer \nregistered with this license.";
				}else {
					// Gems keys need no expiry data. A wrong key locks the game and shows an
					// error.
					usecode2 = GUIAbout.generatePassword((string)(object)theemail, "Gems");
					if(!RuntimeServices.EqualityOperator(usecode2, thecode)){
						GUIAbout.unlocked = false;
						messageString = "Email or KeyCode is not correct.";
					}else if(Application.platform == RuntimePlatform.OSXDashboardPlayer){
						GUIAbout.unlocked = true;
					}else {
						WWWForm form = new WWWForm();
						form.AddField("id", "null");
						// This form adds a Game field, and the reply is used whole, with no '>'
						// splitting.
						form.AddField("Game", "Gems");
						form.AddField("Key", (string)thecode);
						WWW www = new WWW(GUIAbout.themaddress, form);
						yield return (object)www;
						if(!string.IsNullOrEmpty(www.error)){
							theresult = "Error";
						} else {
							theresult = www.text;
						} if(theresult == null){
							www = new WWW(GUIAbout.themaddress, form);
							yield return (object)new WaitForSeconds(2);
							yield return (object)www;
							if(!string.IsNullOrEmpty(www.error)){
								theresult = "Error";
							} else {
								theresult = www.text;
							}
						} if(RuntimeServices.EqualityOperator(theresult, string.Empty)){
							messageString = "This license is not registered \nas a previous purchase.";
							GUIAbout.unlocked = false;
						}
						// A network error unlocks the game, so a matching Gems key still plays
						// offline.
						if(RuntimeServices.EqualityOperator(theresult, "Error"))
							GUIAbout.unlocked = true;
						System.String macaddr = GUIAbout.getMacAddress();
						if(RuntimeServices.EqualityOperator(theresult, macaddr))
							GUIAbout.unlocked = true;
						// As above, "Unassigned" leaves unlocked as it stood.
						if(!RuntimeServices.EqualityOperator(theresult, null)  &&  !RuntimeServices.EqualityOperator(theresult, "Error")  &&  !RuntimeServices.EqualityOperator(theresult, macaddr)  &&  !RuntimeServices.EqualityOperator(theresult, string.Empty)  &&  !RuntimeServices.EqualityOperator(theresult, "Unassigned")){
							messageString = "There is another computer \nregistered with this license.";
							GUIAbout.unlocked = false;
						}
					}
				}
			}
		}else{
			GUIAbout.unlocked = false;
		} WWW wwwV = new WWW("http://www.puzzlemaker.example/Gems/downloads/version.txt");
		yield return wwwV;
		// If the fetch fails, publishedversion keeps gameversion, so no update is started.
		if(string.IsNullOrEmpty(wwwV.error))
			publishedversion = wwwV.text;
		WWW wwwM = new WWW("http://www.puzzlemaker.example/Gems/downloads/mayorversion.txt");
		yield return wwwM;
		if(string.IsNullOrEmpty(wwwM.error))
			publmayorversion = wwwM.text;
		if( Application.platform == RuntimePlatform.OSXPlayer ){
			WWW wwwP = new WWW("http://www.puzzlemaker.example/Gems/downloads/preversion.txt");
			yield return wwwP;
			if(string.IsNullOrEmpty(wwwP.error))
				previousversion = wwwP.text;
		}
		if(!RuntimeServices.EqualityOperator(publishedversion, gameversion)  &&  RuntimeServices.EqualityOperator(publmayorversion, mayorversion)  &&  Application.platform == RuntimePlatform.OSXPlayer){
			updating = true;
			upgprogress = 0f;
			WWW www = new WWW("http://www.puzzlemaker.example/Gems/downloads/Data.zip");
				// Polls every 0.1 seconds so OnGUI can draw progress.
				while(!www.isDone) {
				upgprogress = www.progress;
					yield return new WaitForSeconds(0.1f);
				}
			if(string.IsNullOrEmpty(www.error)){
				// This is a path relative to the working directory, inside the app bundle's
				// Contents folder. The new data applies on the next run.
				System.IO.File.WriteAllBytes("Gems.app/Contents/Data.zip", www.bytes);
				messageString = "Update Installed. Changes will not take \nplace until you next run the Game.";
			}else
			print("Error");
			updating = false;
			// The pause keeps the result message on screen before allchecks lets Update change
			// scenes.
			yield return new WaitForSeconds(2);
		}else {
				if(!RuntimeServices.EqualityOperator(publishedversion, gameversion)  &&  RuntimeServices.EqualityOperator(publmayorversion, mayorversion)  &&  Application.platform == RuntimePlatform.WindowsPlayer){
				updating = true;
				upgprogress = 0f;
				WWW www = new WWW("http://www.puzzlemaker.example/Gems/downloads/WData.zip");
				while(!www.isDone) {
					upgprogress = www.progress;
					yield return new WaitForSeconds(0.1f);
				}
				if(string.IsNullOrEmpty(www.error)){
					// Cutting the last 10 characters removes "/Gems_Data" from dataPath. Example:
					// "C:/Games/Gems_Data" becomes "C:\Games", and the zip is written back into
					// Gems_Data.
					System.String progpath = UnityEngine.Application.dataPath .Substring(0, UnityScript.Lang.Extensions.get_length(UnityEngine.Application.dataPath)-10) .Replace("/", "\\");
					System.String theupdpath = progpath + "\\Gems_Data\\Data.zip";
					System.IO.File.WriteAllBytes(theupdpath, www.bytes);
					messageString = "Update Installed. Changes will not take \nplace until you next run the Game.";
				}
				else
				print("Error");
				updating = false;
				yield return new WaitForSeconds(2);
			}
		}
		// Set last, so Update loads a scene only after every check and any download has finished.
		PlayIntroSound.allchecks = true;
}
/// <summary>
/// Called by SendMessage from the dashboard JavaScript with the stored preference.
/// </summary>
public virtual void _EmailCallback( string pref_string ){
	theemail = pref_string;
}
public virtual void _KeyCodeCallback( string pref_string ){
	thecode = pref_string;
}
public virtual void Update(){
	// wickedMode chooses the Twisted scene instead of Game.
	if(!MyVideoTexture.isPlaying  &&  !audio.isPlaying  &&  allchecks){
		if(GUISettingss.wickedMode)
			Application.LoadLevel("Twisted");
		else
		Application.LoadLevel("Game");
	}
	// After 15 seconds, unless a download is running, the scene loads anyway. unlocked is
	// recomputed offline from the Gems password alone, so only a key that matches it stays
	// unlocked.
	if(UnityEngine.Time.time > 15  &&  !updating){
		GUIAbout.unlocked = false;
		object theemailS = theemail;
		System.String validcode = GUIAbout.generatePassword((string) theemailS, "Gems");
		if(validcode == (System.String)thecode)
			GUIAbout.unlocked = true;
		if(GUISettingss.wickedMode)
			Application.LoadLevel("Twisted");
		else
		Application.LoadLevel("Game");
	}
}
public virtual void OnGUI(){
	// Scales the GUI so widthLimit virtual units span the screen width. Height is expressed in the
	// same units; e.g. a widthLimit of 1000 on a 2000x1000 screen gives scale 2 and a virtual
	// height of 500.
	GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion .AngleAxis (0, new Vector3 (0, 1, 0)), new Vector3 (1f * Screen.width / GUISettingss.widthLimit, 1f * Screen.width / GUISettingss.widthLimit, 1));
	int newwidthlimit = GUISettingss.widthLimit;
	int newheightlimit = GUISettingss.widthLimit * Screen.height / Screen.width;
	// Centered 600x400 box showing the video texture.
	GUI.Box(new Rect(newwidthlimit / 2 - 300, newheightlimit / 2 - 200, 600, 400), MyVideoTexture);
	GUI.skin = skinrest;
	GUI.skin.label.alignment = TextAnchor.UpperCenter;
	GUI.Label(new Rect(newwidthlimit / 2 - 200, newheightlimit - 180, 400, 50), messageString);
	// A major version mismatch offers a full download for the current platform.
	if(!RuntimeServices.EqualityOperator(publmayorversion, mayorversion))
		if(GUI.Button(new Rect(newwidthlimit / 2 - 120, newheightlimit - 80, 240, 60), "Download New Version")){
			if(Application.platform == RuntimePlatform.OSXPlayer)
				Application.OpenURL("http://www.puzzlemaker.example/Gems/downloads/MacOSX/Gems.zip");
			if(Application.platform == RuntimePlatform.WindowsPlayer)
				Application.OpenURL ("http://www.puzzlemaker.example/Gems/downloads/Windows/Gems.zip");
			if(Application.platform == RuntimePlatform.LinuxPlayer)
				Shell.shell("xdg-open", "http://www.puzzlemaker.example/Gems/downloads/Linux/Gems.zip");
		}
	if(updating){
		GUI.Label(new Rect(Screen.width / 2 - 50, Camera.main.pixelRect.height - 70, 200, 20), "Updating the Game...");
		GUI.Button(new Rect(Screen.width / 2 - 105, Camera.main.pixelRect.height - 50, 210, 20), string.Empty);
		// Progress is floored at 0.05 so the bar is always visible. Its width is 200 times
		// progress, e.g. 0.5 gives 100.
		if(RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", upgprogress, 0.05f)))upgprogress = 0.05f;
		GUI.Button(new Rect(Screen.width / 2 - 100, Camera.main.pixelRect.height - 45, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", 200, upgprogress)), 10), string.Empty);
	}
	// The alignment is restored because the skin's label style is shared with other GUI code.
	GUI.skin.label.alignment = TextAnchor.UpperLeft;
}
}
