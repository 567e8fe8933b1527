/*
 * Plays background music across scenes: Start picks a per-platform Songs folder and launches
 * PlaySongs, which waits out the Splash scene, fetches a base URL and a song list, then repeatedly
 * has GetNewSong pick a random unplayed line, load its file from the web or from the local cache,
 * and play it for the listed duration. The coroutines signal each other through the shared status
 * string, which is empty while work is pending and then "loaded", "failed", "downloading" or
 * "playing". Downloaded songs are cached with every byte inverted and are inverted back before
 * loading.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;

[System.Serializable]
public class BackgroundMusic : MonoBehaviour {
	string song = "";
	/// <summary>
	/// Length in seconds of the current song, parsed from the third comma field of its list line.
	/// </summary>
	float tduration = 0;
	string status = String.Empty;
	
	/// <summary>
	/// Shared request: GetNewSong assigns it and SaveSong reads the same object once it finishes.
	/// </summary>
	WWW www;
	
	string songfilename = "";
	string songspath;
	string separator = "/";
	
	bool offline = false;
	
	/// <summary>
	/// Holds whole list lines, not song names, so matching in played compares full lines.
	/// </summary>
	ArrayList playedSongs = new ArrayList();
	
	/// <summary>
	/// Newline-separated list where each line has at least three comma fields: name, another field,
	/// then duration.
	/// </summary>
	string songs = String.Empty;
	
	/// <summary>
	/// Base URL text that GetNewSong prepends to the song file name.
	/// </summary>
	string theurl = "";
	
	string ext  = ".ogg";
	
	string audioURL = "http://music.example/audio/gemsurl.txt";
	string songsURL = "http://music.example/audio/gemssongs.txt";
	
	string gameName = "Gems";
	
	public void Awake(){
		// Keeps this object alive across scene loads so playback is not cut off by level changes.
		DontDestroyOnLoad(transform.gameObject);
	}
	
	public void Start () {
	
//MAC EDITOR
		if(Application.platform == RuntimePlatform.OSXEditor){
			songspath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/"+ gameName + "/Songs";
			if (!Directory.Exists (songspath)) Directory.CreateDirectory (songspath);
		}
//MAC
		offline = false;
		separator = "/";
		if(Application.platform == RuntimePlatform.OSXPlayer){
			songspath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/"+ gameName + "/Songs";
			if (!Directory.Exists (songspath)) Directory.CreateDirectory (songspath);
		}
//iPHONE
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			songspath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),"Library/Caches") + "/" + gameName + "/Songs";
			if (!Directory.Exists (songspath)) Directory.CreateDirectory (songspath);
		}
//ANDROID
		if(Application.platform == RuntimePlatform.Android){
			songspath = Application.persistentDataPath + "/Songs";
			if (!Directory.Exists (songspath)) Directory.CreateDirectory (songspath);
		}
//WINDOWS
		if(Application.platform == RuntimePlatform.WindowsPlayer){
			// On Windows the folder sits beside the game data, with slashes turned to backslashes
			// to match the separator used in later paths.
			string winsongpath = (Application.dataPath);
			winsongpath = winsongpath.Replace("/", "\\");
			
			songspath = winsongpath + "\\Songs";
			
			separator = "\\";
			
			Directory.CreateDirectory(songspath);
			// The folder is marked hidden after being created.
			File.SetAttributes(songspath, File.GetAttributes(songspath) | FileAttributes.Hidden);
		}
//LINUX
		if(Application.platform == RuntimePlatform.LinuxPlayer){
			songspath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/"+ gameName + "/Songs";
			if (!Directory.Exists (songspath)) Directory.CreateDirectory (songspath);
		}
		
		StartCoroutine(PlaySongs());
	}
	
	public IEnumerator PlaySongs(){
		// Wait for loading
		while (Application.loadedLevelName == "Splash")
			yield return new WaitForSeconds (1*Time.timeScale);
		
		// Load songs info
		StartCoroutine(GetSongsInfo());
		
		// Gives the list download up to ten scaled seconds before falling back to offline mode.
		float starttime = Time.time;
		while (status == String.Empty && Time.time-starttime < 10*Time.timeScale) yield return null;
		
		// A failure or a timeout both switch to the cached songs.txt and song files.
		if (status == "failed" || !(Time.time-starttime < 10*Time.timeScale)) offline = true;
		
	//Get random song info
		StartCoroutine(GetNewSong());
		
		while (status == String.Empty) yield return null;
		// Without a usable list, either online or cached, the music loop never starts.
		if (status == "failed")	yield break;

	//Play songs
		while (true){
			// A clip is started only after GetNewSong sets "downloading" and the clip is ready,
			// plus a three-second pause.
			if (song != string.Empty && audio.clip.isReadyToPlay && status == "downloading"){
				yield return new WaitForSeconds(3*Time.timeScale);
				
				// With volume at zero, status stays "downloading", so the check repeats every
				// three seconds until volume is raised.
				if (GUISettingss.volumeBG > 0){
					audio.Play();
					status = "playing";
				
				//Get next song at the end
					yield return new WaitForSeconds(tduration*Time.timeScale);				
					// Starts the next pick once the listed duration has passed.
					StartCoroutine(GetNewSong());
				}
			}
			yield return null;
		}
	}

	public void Update (){
		// Volume follows the setting live only while the Settings scene is loaded.
		if (Application.loadedLevelName == "Settings") audio.volume = GUISettingss.volumeBG;
	}	
//GET SONGS FROM WEB
	public IEnumerator GetSongsInfo(){

		// Clears the previous song so PlaySongs cannot act on stale data while the list reloads.
		song = String.Empty;
		songfilename = String.Empty;
		tduration = 0;
		
		WWW urlsongs = new WWW (audioURL);
		yield return urlsongs;
		if (!string.IsNullOrEmpty (urlsongs.error)) {
			status = "failed";
			yield break;
		}
		
		theurl = urlsongs.text;
		
		WWW getsongs = new WWW (songsURL);
		yield return getsongs;
		if (!string.IsNullOrEmpty (getsongs.error)) {
			status = "failed";
			yield break;
		}
		
		songs = getsongs.text;			
		
		// Saves the list locally so offline mode can read it later.
		File.WriteAllBytes(songspath + separator + "songs.txt", getsongs.bytes);
		
		if (songs != String.Empty) status = "loaded";
		else status = "failed";
	}
	
//GET RANDOM SONG AND DOWNLOAD	
	public IEnumerator GetNewSong() {
		
		// Empty status makes PlaySongs wait until this pick finishes or fails.
		status = String.Empty;
		
		string[] lines;
		string line;
		string[] fields;
		string songname;
		
	// Local path differs in Windows and Mac
		if (offline){
			if (File.Exists (songspath + separator + "songs.txt")){
				www = new WWW ("file://" + songspath + separator + "songs.txt");
				yield return www;
				
				songs = www.text;
				
				// The folder must hold at least three files, songs.txt included.
				if ((Directory.GetFiles(songspath)).Length < 3){
					status = "failed";
					yield break;
				}
			}
			else{
				status = "failed";
				yield break;
			}
		}
		
		//SPLITS THE LIST INTO PARTS
		lines = songs.Split("\n"[0]);
		
		//CHOOSES A RANDOM LINE FROM THE LIST VIA RANDOM RANGE FUNCTION
		line = lines[UnityEngine.Random.Range(0,lines.Length)];
		// Fields come from commas, so a name containing a comma would split.
		fields = line.Split(","[0]);
		// Spaces are removed to form the file name, so "My Song" becomes "MySong.ogg".
		songname = fields[0].Replace(" ", String.Empty);
		songfilename = songname + ext;
	
		// Rerolls while the line was already played, has fewer than three fields, or has no cached
		// file when offline; rejected lines are marked played so they are not drawn again.
		while (played(line) || fields.Length < 3 || (offline && !File.Exists (songspath + separator + songfilename))){
			if (!played(line)) playedSongs.Add(line);
			// Once every line is marked, the history resets so picking can continue.
			if (lines.Length== playedSongs.Count) playedSongs.Clear();
			line = lines[UnityEngine.Random.Range(0,lines.Length)];
			fields = line.Split(","[0]);
			songname = fields[0].Replace(" ", String.Empty);
			songfilename = songname + ext;
				
			yield return null;
		}
		
		playedSongs.Add(line);
	
		if (lines.Length== playedSongs.Count) playedSongs.Clear();
	
	//SETS THE WHOLE LINE TECH INFO TO FIRST FOLDER IN ARRAY
		song = fields[0];
			
	//SETS THE THIRD FIELD IN ARRAY TO INTEGER AND SAVES IT AS A MORE ACCESIBLE VARIABLE
		tduration = int.Parse(fields[2]);
	
	// Check if song is downloaded
		if (!File.Exists (songspath + separator + songfilename)){
		//Load music 
			www = new WWW(theurl + songfilename);
			// SaveSong runs in parallel and writes the inverted bytes to the cache once this
			// request completes.
			yield return www;
			
		// Save it
			StartCoroutine(SaveSong());
		// or play from the folder when the server can't give it
			if (!String.IsNullOrEmpty (www.error)){
				// On a download error it switches to offline and picks again from cached files.
				offline = true;
				StartCoroutine(GetNewSong());
				yield break;
			}
		}
		else{
		//Load music from file
			www = new WWW("file://" + songspath + separator + songfilename);
			yield return www;
			
			byte[] file = www.bytes;
			
		//Play music 
			for (int i=0; i< file.Length; i++) file[i] = (byte)~file[i];
			// The restored bytes go to a temporary file so they can be loaded through a file URL,
			// and that file is deleted once loaded.
			File.WriteAllBytes(songspath + separator + "Temp" + ext, file);
			
			www = new WWW("file://" + songspath + separator + "Temp" + ext);
			yield return www;
			
			File.Delete(songspath + separator + "Temp" + ext);
		}
		
	//Set music
		if (ext == ".mp3") audio.clip = www.GetAudioClip(false, true, AudioType.MPEG);
		else if (ext == ".ogg") audio.clip = www.GetAudioClip(false, true, AudioType.OGGVORBIS);
		else yield break;
		
		// Applies the current setting before PlaySongs starts the clip.
		audio.volume = GUISettingss.volumeBG;
		status = "downloading";
	}
	
	/// <summary>
	/// Linear scan using value equality, so equal strings match even as separate objects.
	/// </summary>
	public bool played (object line){
		bool played_song = false;
		
		for (int i= 0; i < playedSongs.Count; i++)
			if (object.Equals(playedSongs[i], line)) played_song = true;
		
		return played_song;
	}
	
//SAVE A BACKUP OF SONG
	public IEnumerator SaveSong(){

		// Polls every half scaled second until the shared request completes.
		while (!www.isDone)
			yield return new WaitForSeconds(0.5f*Time.timeScale);
		
		byte[] file = www.bytes;
		
		for (int i=0; i< file.Length; i++) file[i] = (byte)~file[i];
		
		if (String.IsNullOrEmpty (www.error)){
			if (IsInSongsFolder(songfilename))
				File.WriteAllBytes(System.IO.Path.Combine(songspath + separator, songfilename), file);
		}
		else
			Debug.Log ("Error");
	}
	
	private bool IsInSongsFolder(string name){
		// True only when the combined path resolves inside the Songs folder and is longer than the
		// folder path itself, so names that lead out of it or resolve to the folder are not
		// written.
		string basePath = Path.GetFullPath(songspath + separator);
		string fullPath = Path.GetFullPath(Path.Combine(songspath + separator, name));
		return fullPath.StartsWith(basePath, StringComparison.Ordinal) && fullPath.Length > basePath.Length;
	}
}
