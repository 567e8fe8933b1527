/*
 * Draws a four-button navigation bar across the top of the menu scenes and, when the application
 * quits, saves the shared GUISettingss values to PlayerPrefs. On the macOS or Windows player,
 * quitting also unpacks a pending Data.zip if one is found. OnGUI lays the buttons out on a
 * virtual width, then draws a selected-looking copy over the button for the scene already loaded.
 */
using UnityEngine;
using System.IO;

[System.Serializable]
public class GUINavegation : MonoBehaviour
{
	public GUISkin skinleft;
	public GUISkin skincenter;
	public GUISkin skinright;
	public GUISkin skinalone;

	public virtual void OnGUI()
	{
		int widthtemp;
		int heighttemp;
		// Below the width limit the GUI is drawn on a virtual canvas widthLimit wide and scaled by
		// Screen.width / widthLimit on both axes, so the aspect is kept; if widthLimit were 1024
		// on an 800x600 screen, the scale is 0.78125 and heighttemp is 1024*600/800 = 768.
		if (Screen.width < GUISettingss.widthLimit) {
			GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.AngleAxis (0, new Vector3 (0, 1, 0)), new Vector3 (1f * Screen.width / GUISettingss.widthLimit, 1f * Screen.width / GUISettingss.widthLimit, 1));
			widthtemp = GUISettingss.widthLimit;
			heighttemp = GUISettingss.widthLimit * Screen.height / Screen.width;
		} else {
			widthtemp = Screen.width;
			heighttemp = Screen.height;
		}

		// In a game scene the first button reads New Game because pressing it reloads a game
		// scene.
		string start;
		if (Application.loadedLevelName == "Game" || Application.loadedLevelName == "Twisted")
			start = "New Game";
		else
			start = "Game";

		GUI.skin = skinleft;
		// The four 120-wide buttons span widthtemp/2 - 240 to widthtemp/2 + 240, so the bar stays
		// centred on the virtual width.
		if (GUI.Button (new Rect (widthtemp / 2 - 240, 0, 120, 60), start)) {
			// wickedMode decides which game scene is loaded.
			if (GUISettingss.wickedMode)
				Application.LoadLevel ("Twisted");
			else
				Application.LoadLevel ("Game");
		}
		GUI.skin = skincenter;
		if (GUI.Button (new Rect (widthtemp / 2 - 120, 0, 120, 60), "Settings"))
			Application.LoadLevel ("Settings");
		if (GUI.Button (new Rect (widthtemp / 2, 0, 120, 60), "Scores"))
			Application.LoadLevel ("Scores");
		GUI.skin = skinright;
		if (GUI.Button (new Rect (widthtemp / 2 + 120, 0, 120, 60), "About"))
			Application.LoadLevel ("About");
		
		GUI.skin = skincenter;

		// A one-item SelectionGrid with index 0 is drawn over the current scene's button at the
		// same rect, so that button shows as selected; the returned index is not used.
		if (Application.loadedLevelName == "Settings")
			GUI.SelectionGrid (new Rect (widthtemp / 2 - 120, 0, 120, 60), 0, new string[]{"Settings"}, 1);
		if (Application.loadedLevelName == "Scores")
			GUI.SelectionGrid (new Rect (widthtemp / 2, 0, 120, 60), 0, new string[]{"Scores"}, 1);
		// The About overlay switches to the right skin so it matches the About button beneath it.
		GUI.skin = skinright;
		if (Application.loadedLevelName == "About")
			GUI.SelectionGrid (new Rect (widthtemp / 2 + 120, 0, 120, 60), 0, new string[]{"About"}, 1);

	}

	public virtual void OnApplicationQuit()
	{
		//when quitting, save playerprefs
		PlayerPrefs.SetFloat("VolumeFX", GUISettingss.volumeFX);
		PlayerPrefs.SetFloat("VolumeBG", GUISettingss.volumeBG);
		PlayerPrefs.SetInt("Level", GUISettingss.selectionLevel);
		PlayerPrefs.SetInt("Fondo", GUISettingss.selectionFondo);
		// PlayerPrefs has no bool type, so flags are stored as 1 or 0.
		PlayerPrefs.SetInt("ShowInstructions", GUISettingss.showInstructions ? 1 : 0);
		PlayerPrefs.SetInt("RelaxMode", GUISettingss.relaxMode ? 1 : 0);
		PlayerPrefs.SetInt("WickedMode", GUISettingss.wickedMode ? 1 : 0);
		PlayerPrefs.SetInt("Glow", GUISettingss.glowfx ? 1 : 0);
		PlayerPrefs.SetInt("Netbook", GUISettingss.netbook ? 1 : 0);
		// The external unzip extracts over the Contents folder, with -o to overwrite and -d to set
		// the target, and the zip is then deleted so this runs once.
		if (Application.platform == RuntimePlatform.OSXPlayer && File.Exists ("Gems.app/Contents/Data.zip")) {
			Shell.shell ("unzip", "-od Gems.app/Contents Gems.app/Contents/Data.zip");
			File.Delete ("Gems.app/Contents/Data.zip");
		} else if (Application.platform == RuntimePlatform.WindowsPlayer) {
			// The last ten characters of dataPath are the data folder name with its leading slash,
			// so cutting them leaves the install folder; backslashes are used because the paths go
			// into a VBScript.
			string extractTo = Application.dataPath.Substring (0, Application.dataPath.Length - 10);
			extractTo = extractTo.Replace ("/", "\\");
			string pathToZipFile = extractTo + "\\Gems_Data\\Data.zip";
			string extractTemp = extractTo + "\\Gems_Data\\Temp";
			string dataFolder = Application.dataPath;

			if (File.Exists(dataFolder + "/Data.zip"))
			{
				if (File.Exists(dataFolder + "/Update.vbs"))
				{File.Delete(dataFolder + "/Update.vbs");}

				// The script unzips through Shell.Application into a fresh temp folder, then
				// copies that folder's contents over the install folder with option 16 (yes to all
				// prompts), then removes the temp folder.
				StreamWriter sw = File.CreateText("Gems_Data\\Update.vbs");
				sw.WriteLine("pathToZipFile = \""+pathToZipFile+"\"");
				sw.WriteLine("extractTemp = \""+extractTemp+"\"");
				sw.WriteLine("extractTo = \""+extractTo+"\"");
				sw.WriteLine("Set oUnzipFSO = CreateObject(\"Scripting.FileSystemObject\")");

				//remove Files in extractTemp
				sw.WriteLine("If oUnzipFSO.FolderExists(extractTemp) Then");
				sw.WriteLine("	oUnzipFSO.DeleteFolder(extractTemp)");
				sw.WriteLine("End If");

				sw.WriteLine("oUnzipFSO.CreateFolder(extractTemp)");
			
				sw.WriteLine("Set objShell = CreateObject(\"Shell.Application\")");
				sw.WriteLine("Set objSource = objShell.NameSpace(pathToZipFile).Items()");
				sw.WriteLine("Set objTarget = objShell.NameSpace(extractTemp)");
				sw.WriteLine("objTarget.CopyHere objSource");

				sw.WriteLine("Set objSource = objShell.NameSpace(extractTemp).Items()");
				sw.WriteLine("Set objTarget = objShell.NameSpace(extractTo)");
				sw.WriteLine("intOptions = 16");
				sw.WriteLine("objTarget.CopyHere objSource, intOptions");

				sw.WriteLine("oUnzipFSO.DeleteFolder(extractTemp)");
			
				sw.Close();

				// After the script runs, the zip and the script are removed.
				Shell.shell ("cscript.exe", "Gems_Data/Update.vbs");
				File.Delete (dataFolder + "/Data.zip");
				File.Delete (dataFolder + "/Update.vbs");
			}
		}
	}
}
