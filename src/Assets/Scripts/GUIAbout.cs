/*
 * Draws an about screen showing the game version. While neither unlocked nor macappstore is set,
 * it also shows Email and KeyCode fields, and Register saves them to PlayerPrefs; Start reads them
 * back so the fields reopen filled. Register validates nothing itself. The static fields and the
 * two static helpers are not used by this class's own methods.
 */
using UnityEngine;
using System.Net.NetworkInformation;

[System.Serializable]
public class GUIAbout : MonoBehaviour
{
	[System.NonSerialized]
	public static bool unlocked;
	[System.NonSerialized]
	public static bool macappstore;
	[System.NonSerialized]
	public static bool coincharged;
	[System.NonSerialized]
	public static int koins;
	[System.NonSerialized]
	public static string expiration = "";
	[System.NonSerialized]
	public static string thesaddress = "http://www.puzzlemaker.example/Gems/register/subscription.php";
	[System.NonSerialized]
	public static string thepaddress = "http://www.puzzlemaker.example/Gems/register/payperplay.php";
	[System.NonSerialized]
	public static string theppaddress = "http://www.puzzlemaker.example/Gems/register/chargecoin.php";
	[System.NonSerialized]
	public static string themaddress = "http://www.puzzlemaker.example/Gems/register/macaddress.php";
	public GUISkin skinrest;
	private string emailString = "";
	private string codeString = "";
	private string messageString = "";

	public virtual void Start ()
	{
		emailString = PlayerPrefs.GetString("Email", string.Empty);
		codeString = PlayerPrefs.GetString("KeyCode", string.Empty);
	}

	//the address of this machine's network card, as the license server keeps it
	public static string getMacAddress ()
	{
		foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces()) {
			string mac = nic.GetPhysicalAddress().ToString();
			// Takes the first non-loopback interface with a physical address, in the order the
			// system lists them. PhysicalAddress.ToString gives bare hex digits with no
			// separators, so a usual card yields 12 characters.
			if (nic.NetworkInterfaceType != NetworkInterfaceType.Loopback && mac != string.Empty)
				return mac;
		}
		//no network card: an address that no computer is registered with
		return "000000000000";
	}

	//the KeyCode of an email for a product: Gems, Subscription or PayPerPlay
	public static string generatePassword (string email, string product)
	{
		return Md5.Md5Sum(("" + email).Trim().ToLower() + "/" + product).Substring(0, 16).ToUpper();
	}

	public virtual void OnGUI ()
	{
		// Scales the GUI by Screen.width / widthLimit on both axes, so every rectangle below is
		// laid out in a virtual screen widthLimit units wide.
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.AngleAxis (0, new Vector3 (0, 1, 0)), new Vector3 (1f * Screen.width / GUISettingss.widthLimit, 1f * Screen.width / GUISettingss.widthLimit, 1));
		int widthtemp = GUISettingss.widthLimit;
		// Virtual height keeps the screen's aspect ratio: with widthLimit 1000 on a 1280×800
		// screen, 1000 × 800 / 1280 = 625, so the centre row sits at y 312 after integer division.
		int heighttemp = GUISettingss.widthLimit * Screen.height / Screen.width;
		GUI.skin = skinrest;
		GUI.skin.label.alignment = TextAnchor.UpperCenter;
		GUI.Label (new Rect (widthtemp / 2 - 200, heighttemp / 2 - 200, 400, 40), "Gems " + PlayIntroSound.gameversion);
		if (!unlocked && !macappstore) {
			GUI.Label (new Rect (widthtemp / 2 - 200, heighttemp / 2 - 120, 400, 40), "Email");
			emailString = GUI.TextField (new Rect (widthtemp / 2 - 200, heighttemp / 2 - 80, 400, 40), emailString);
			GUI.Label (new Rect (widthtemp / 2 - 200, heighttemp / 2 - 30, 400, 40), "KeyCode");
			codeString = GUI.TextField (new Rect (widthtemp / 2 - 200, heighttemp / 2 + 10, 400, 40), codeString);
			if (GUI.Button (new Rect (widthtemp / 2 - 60, heighttemp / 2 + 70, 120, 60), "Register")) {
				PlayerPrefs.SetString("Email", emailString);
				PlayerPrefs.SetString("KeyCode", codeString);
				messageString = "Your KeyCode will be checked when you next run the Game.";
			}
		}
		GUI.Label (new Rect (widthtemp / 2 - 300, heighttemp - 120, 600, 40), messageString);
		// The alignment lives in the shared skin's label style, so it is set back after the
		// centered labels above.
		GUI.skin.label.alignment = TextAnchor.UpperLeft;
	}
}
