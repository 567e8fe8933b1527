/*
 * Runs a match-three board on a 10 by 10 grid of gem objects, where a match is chosen by holding
 * three numeric keypad keys whose 3 by 3 layout gives the shape of the triple. Awake builds the
 * offset patterns, loads the settings and spawns an inactive starting grid; checklines then
 * deactivates matching triples, counts and scores cleared gems and pushes random replacements
 * above each column. checkstop watches gem positions and lowers the moving flag once every gem
 * sits on a multiple of 3 in z. Update reads the keys, trims surplus column entries, and calls
 * checklines when the board is still or checkstop while it moves, so the two alternate. When no
 * triple is left on the board, a life is lost and the whole grid is regenerated.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class Twisted_CreateGems : MonoBehaviour
{
	
	/// <summary>
	/// One prefab per gem kind; a gem's kind number indexes Gems and Sounds in the same order.
	/// </summary>
	public GameObject GemPrefab0;
	public GameObject GemPrefab1;
	public GameObject GemPrefab2;
	public GameObject GemPrefab3;
	public GameObject GemPrefab4;
	public GameObject GemPrefab5;
	public GameObject GemPrefab6;
	public GameObject GemPrefab7;
	public GameObject GemPrefab8;
	public GameObject GemPrefab9;
	
	Array Gems;
	
	/// <summary>
	/// Per column (x = column*3), a list of gem instances by row (z = row*3); entries past row 9
	/// are refills that checklines pushed above the column.
	/// </summary>
	[System.NonSerialized]
	public static Array[] GemsArray;
	
	/// <summary>
	/// Kind numbers parallel to GemsArray; checklines compares these, and values below zero never
	/// match.
	/// </summary>
	[System.NonSerialized]
	public static Array[] NumsArray;
	
	/// <summary>
	/// Filled in Awake with the same kind numbers as NumsArray.
	/// </summary>
	Array[] MarkedArray;
	
	[System.NonSerialized]
	public static int initialx;
	
	[System.NonSerialized]
	public static int initialz;
	
	/// <summary>
	/// True while a gem is off its grid row; checkstop clears it and a match in checklines sets it
	/// again.
	/// </summary>
	[System.NonSerialized]
	public static bool moving;
	
	[System.NonSerialized]
	public static int dragx;
	
	[System.NonSerialized]
	public static int dragy;
	
	/// <summary>
	/// Set by Update after more than 3 settled frames in a row, cleared as soon as gems move.
	/// </summary>
	[System.NonSerialized]
	public static bool resting;
	
	public int restcount;
	
	/// <summary>
	/// Exclusive upper bound for random kind numbers, so kinds run 0 to gemrange-1.
	/// </summary>
	[System.NonSerialized]
	public static int gemrange;
	
	/// <summary>
	/// Counts every inactive gem that checklines finds; the first 100 belong to the starting grid
	/// and give no points or effects.
	/// </summary>
	int deactcounter;
	
	public GameObject Sound0;
	public GameObject Sound1;
	public GameObject Sound2;
	public GameObject Sound3;
	public GameObject Sound4;
	public GameObject Sound5;
	public GameObject Sound6;
	public GameObject Sound7;
	public GameObject Sound8;
	public GameObject Sound9;
	[System.NonSerialized]
	public static Array Sounds;
	
	/// <summary>
	/// Grid cells of the last valid move found by checklines, lit by the space-bar hint.
	/// </summary>
	int movex1;
	int movey1;
	
	int movex2;
	int movey2;
	
	int movex3;
	int movey3;
	
	bool nextmove;
	
	bool hinted;
	
	object instructions;
	
	/// <summary>
	/// When true, the next checklines call refills every inactive gem without scoring; set in Awake
	/// and when a life is lost.
	/// </summary>
	bool lifehit;
	
	object gameblocked;
	
	Light myhalo1;
	Light myhalo2;
	Light myhalo3;
	
	public object fondo;
	public Texture Fondo1;
	public Texture Fondo2;
	public Texture Fondo3;
	public Texture Fondo4;
	public Texture Fondo5;
	public Texture Fondo6;
	public Texture Fondo7;
	
	Array Fondos;
	
	/// <summary>
	/// Offsets of the second (x1,y1) and third (x2,y2) selected key from the first, rebuilt in
	/// every Update.
	/// </summary>
	int x1;
	int y1;
	
	int x2;
	int y2;
	
	/// <summary>
	/// Per pattern, offsets of the second and third gem from the first, used only to look for a
	/// possible move.
	/// </summary>
	Array[] patternx;
	Array[] patterny;
	
	public GameObject scoresObject;
	
	[System.NonSerialized]
	public static bool initialized;
	
	/// <summary>
	/// Makes Update start DelayedInit only on the first settled frame.
	/// </summary>
	bool firstpass;
	
	/// <summary>
	/// Must run before Update: it builds every array that checklines and checkstop read, and leaves
	/// all gems inactive so the first checklines pass (with lifehit true) replaces them.
	/// </summary>
	public void Awake ()
	{
		firstpass = true;
		initialized = true;
		
		GlowEffect glowfx = (GlowEffect)Camera.main.GetComponent("GlowEffect");
		if (GUISettingss.glowfx)
			glowfx.enabled = true;
		else
			glowfx.enabled = false;
		
		// Relax mode hides the score display and restarts points at zero.
		if (GUISettingss.relaxMode) {
			scoresObject.SetActive (false);
			ScoreScript.points = 0;
			ScoreScript.posted = false;
		}
		else scoresObject.SetActive (true);
		
		
		//init pattern
		patternx = new Array[32];
		patterny = new Array[32];
		
		for (int i = 0; i < 32; i++) {
			patternx[i] = new Array(2);
			patterny[i] = new Array(2);
		}	
		
		// Pattern 0 is (1,-1),(2,-2): a diagonal one and two columns right, one and two rows down
		// from the first gem.
		patternx[0][0] = 1;
		patterny[0][0] = -1;
		
		patternx[0][1] = 2;
		patterny[0][1] = -2;
		
		
		patternx[1][0] = 1;
		patterny[1][0] = 1;
		
		patternx[1][1] = 2;
		patterny[1][1] = 2;
		
		
		patternx[2][0] = 1;
		patterny[2][0] = 1;
		
		patternx[2][1] = 2;
		patterny[2][1] = -1;
		
		
		patternx[3][0] = 1;
		patterny[3][0] = -1;
		
		patternx[3][1] = 2;
		patterny[3][1] = 1;
		
		patternx[4][0] = 1;
		patterny[4][0] = -2;
		
		patternx[4][1] = 2;
		patterny[4][1] = -1;
		
		patternx[5][0] = 1;
		patterny[5][0] = 2;
		
		patternx[5][1] = 2;
		patterny[5][1] = 1;
		
		patternx[6][0] = 0;
		patterny[6][0] = -1;
		
		patternx[6][1] = 1;
		patterny[6][1] = -2;
		
		patternx[7][0] = 1;
		patterny[7][0] = 0;
		
		patternx[7][1] = 2;
		patterny[7][1] = 1;
		
		patternx[8][0] = 1;
		patterny[8][0] = -1;
		
		patternx[8][1] = 1;
		patterny[8][1] = -2;
		
		patternx[9][0] = 1;
		patterny[9][0] = 1;
		
		patternx[9][1] = 2;
		patterny[9][1] = 1;
		
		patternx[10][0] = 0;
		patterny[10][0] = 1;
		
		patternx[10][1] = 1;
		patterny[10][1] = 2;
		
		patternx[11][0] = 1;
		patterny[11][0] = -1;
		
		patternx[11][1] = 2;
		patterny[11][1] = -1;
		
		patternx[12][0] = 0;
		patterny[12][0] = -1;
		
		patternx[12][1] = 2;
		patterny[12][1] = -2;
		
		patternx[13][0] = 1;
		patterny[13][0] = 0;
		
		patternx[13][1] = 2;
		patterny[13][1] = 2;
		
		patternx[14][0] = 2;
		patterny[14][0] = -1;
		
		patternx[14][1] = 2;
		patterny[14][1] = -2;
		
		patternx[15][0] = 1;
		patterny[15][0] = 2;
		
		patternx[15][1] = 2;
		patterny[15][1] = 2;
		
		patternx[16][0] = 1;
		patterny[16][0] = 1;
		
		patternx[16][1] = 1;
		patterny[16][1] = 2;
		
		patternx[17][0] = 1;
		patterny[17][0] = 0;
		
		patternx[17][1] = 2;
		patterny[17][1] = -1;
		
		patternx[18][0] = 0;
		patterny[18][0] = -2;
		
		patternx[18][1] = 2;
		patterny[18][1] = -1;
		
		
		patternx[19][0] = 1;
		patterny[19][0] = -2;
		
		patternx[19][1] = 2;
		patterny[19][1] = 0;
		
		patternx[20][0] = 2;
		patterny[20][0] = 1;
		
		patternx[20][1] = 2;
		patterny[20][1] = -1;
		
		
		patternx[21][0] = 1;
		patterny[21][0] = 2;
		
		patternx[21][1] = 2;
		patterny[21][1] = 0;
		
		
		patternx[22][0] = 1;
		patterny[22][0] = 0;
		
		patternx[22][1] = 2;
		patterny[22][1] = 0;
		
		
		patternx[23][0] = 0;
		patterny[23][0] = 1;
		
		patternx[23][1] = 0;
		patterny[23][1] = 2;
		
		
		patternx[24][0] = 0;
		patterny[24][0] = 1;
		
		patternx[24][1] = 2;
		patterny[24][1] = 2;
		
		
		patternx[25][0] = 1;
		patterny[25][0] = 0;
		
		patternx[25][1] = 2;
		patterny[25][1] = -2;
		
		
		patternx[26][0] = 2;
		patterny[26][0] = 1;
		
		patternx[26][1] = 2;
		patterny[26][1] = 2;
		
		
		patternx[27][0] = 1;
		patterny[27][0] = -2;
		
		patternx[27][1] = 2;
		patterny[27][1] = -2;
		
		
		patternx[28][0] = 1;
		patterny[28][0] = -1;
		
		patternx[28][1] = 2;
		patterny[28][1] = 0;
		
		
		patternx[29][0] = 1;
		patterny[29][0] = 1;
		
		patternx[29][1] = 1;
		patterny[29][1] = -1;
		
		patternx[30][0] = 1;
		patterny[30][0] = 1;
		
		patternx[30][1] = 2;
		patterny[30][1] = 0;
		
		
		patternx[31][0] = 1;
		patterny[31][0] = -1;
		
		patternx[31][1] = 0;
		patterny[31][1] = -2;
		
		// Random.Range excludes the top value, so selectionLevel 2 gives gemrange 10 and kinds 0
		// to 9, all ten prefabs.
		gemrange = 8 + GUISettingss.selectionLevel;
		
		Gems = new Array(GemPrefab0, GemPrefab1, GemPrefab2, GemPrefab3, GemPrefab4, GemPrefab5, GemPrefab6, GemPrefab7, GemPrefab8, GemPrefab9);
		
		Sounds = new Array(Sound0, Sound1, Sound2, Sound3, Sound4, Sound5, Sound6, Sound7, Sound8, Sound9);
		
		Fondos = new Array(Fondo1, Fondo2, Fondo3, Fondo4, Fondo5, Fondo6, Fondo7);
		
		// Only indices 0 to 9 of these arrays are filled, one per column.
		GemsArray = new Array[20];
		NumsArray = new Array[20];
		MarkedArray = new Array[10];
		dragx = -1;
		dragy = -1;
		// Starting as moving makes Update run checkstop until the grid is settled.
		moving = true;
		resting = false;
		restcount = 0;
		deactcounter = 0;
		nextmove = false;
		hinted = false;
		
		instructions = GameObject.Find("Instructions");
		if (!GUISettingss.showInstructions)
		    RuntimeServices.SetProperty(instructions, "active", false);
		
		
		lifehit = true;
		
		gameblocked = GameObject.Find("GameBlocked");
		RuntimeServices.SetProperty(gameblocked, "active", false);
		
		audio.volume = GUISettingss.volumeFX;
		audio.Play();
		
		fondo = GameObject.Find("Background");
		// Background 0 is plain black; values 1 to 7 pick Fondos[value-1] under a grey tint.
		if (GUISettingss.selectionFondo == 0)
		    RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(fondo, "renderer"), "material"), "SetColor", new object[]{"_Color", Color.black});
		else {
		    RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(fondo, "renderer"), "material"), "SetColor", new object[]{"_Color", new Color(0.4f, 0.4f, 0.4f, 0)});
		    RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(fondo, "renderer"), "material"), "SetTexture", new object[]{"_MainTex", Fondos[GUISettingss.selectionFondo-1]});
		}
		
		for (int y = 0; y < 10; y++) {
		    GemsArray[y] = new Array();
		    NumsArray[y] = new Array();
		    MarkedArray[y] = new Array();
		    for (int z = 0; z < 10; z++) {
		        int n = UnityEngine.Random.Range(0, gemrange);
		        // Gem at column y, row z sits at (y*3, 0, z*3); the same kind number n goes into
		        // both parallel arrays.
		        GemsArray[y].Push(UnityEngine.Object.Instantiate((UnityEngine.Object)Gems[n], new Vector3(y*3, 0, z*3), Quaternion.identity));
		        NumsArray[y].Push(n);
		        MarkedArray[y].Push(n);
		        // Starts inactive, so the first checklines pass counts it as cleared and spawns a
		        // replacement.
		        RuntimeServices.SetProperty(GemsArray[y][z], "active", false);
		    }
		}
	}
	
	/// <summary>
	/// Started once from Update, which cleared initialized; checklines is held back for one second
	/// after the board first settles.
	/// </summary>
	public IEnumerator DelayedInit ()
	{
		yield return new WaitForSeconds (1f);
		initialized = true;
	}
	
	/// <summary>
	/// With a full selection, deactivates every triple matching the held offsets; then, if anything
	/// cleared or a life was lost, scores and refills inactive gems, otherwise searches the
	/// patterns for a remaining move and takes a life when none exists.
	/// </summary>
	public void checklines ()
	{
		bool found = false;
		
		// Both offsets stay zero unless three keys are held at once, so no match is tried
		// otherwise.
		if (x1 > 0 || y1 > 0) {
		    for (int y = 0; y < 10; y++) {
		        for (int z = 0; z < 10; z++) {
		            // All three cells must lie inside the 10 by 10 grid, share the first gem's
		            // kind and be at least zero; e.g. keys 1,5,9 give offsets (1,1),(2,2) and
		            // match diagonal triples.
		            if (y + x1 >= 0 && y + x1 < 10 && y + x2 >= 0 && y + x2 < 10 && z + y1 >= 0 && z + y1 < 10 && z + y2 >= 0 && z + y2 < 10 && RuntimeServices.EqualityOperator(NumsArray[y][z], NumsArray[y + x1][z + y1]) && RuntimeServices.EqualityOperator(NumsArray[y][z], NumsArray[y + x2][z + y2]) && RuntimeServices.UnboxInt32(NumsArray[y][z]) >= 0 && RuntimeServices.UnboxInt32(NumsArray[y + x1][z + y1]) >= 0 && RuntimeServices.UnboxInt32(NumsArray[y + x2][z + y2]) >= 0) {
		                moving = true;
		                RuntimeServices.SetProperty(GemsArray[y][z], "active", false);
		                RuntimeServices.SetProperty(GemsArray[y + x1][z + y1], "active", false);
		                RuntimeServices.SetProperty(GemsArray[y + x2][z + y2], "active", false);
		                found = true;
		            }
		        }
		    }
		}
		
		
		// After a match or a lost life, every inactive grid gem is handled and one new gem is
		// spawned for it.
		if ((found) || (lifehit)) {
		    if (hinted) {
		        myhalo1.enabled = false;
		        myhalo2.enabled = false;
		        myhalo3.enabled = false;
		        hinted = false;
		    }
		    
		    for (int y = 0; y < 10; y++) {
		        // Counts refills per column so new gems stack at rows 10, 11 and up without
		        // overlapping.
		        int more = 0;
		        for (int z = 0; z < 10; z++) {
		            if (!RuntimeServices.ToBool(RuntimeServices.GetProperty(GemsArray[y][z], "active"))) {
		                deactcounter++;
		                if (deactcounter > 100) {
		                    // Each cleared gem earns 50 plus 50 per level, e.g. 150 at level 2.
		                    if (!lifehit) ScoreScript.points += 50 + GUISettingss.selectionLevel * 50;
		                    
		                    // A kind's sound starts only if it is not already playing, so clearing
		                    // several gems of one kind plays it once.
		                    if (!RuntimeServices.ToBool(RuntimeServices.GetProperty(RuntimeServices.GetProperty(Sounds[RuntimeServices.UnboxInt32(NumsArray[y][z])], "audio"), "isPlaying")) && !lifehit) {
		                        RuntimeServices.SetProperty(RuntimeServices.GetProperty(Sounds[RuntimeServices.UnboxInt32(NumsArray[y][z])], "audio"), "volume", 1f);
		                        RuntimeServices.SetProperty(RuntimeServices.GetProperty(Sounds[RuntimeServices.UnboxInt32(NumsArray[y][z])], "audio"), "volume", GUISettingss.volumeFX);
		                        RuntimeServices.Invoke(RuntimeServices.GetProperty(Sounds[RuntimeServices.UnboxInt32(NumsArray[y][z])], "audio"), "Play", new object[0]);
		                    }
		                    
		                    // The gem is hidden and briefly reactivated so its child particle
		                    // emitters can be switched on.
		                    RuntimeServices.SetProperty(RuntimeServices.GetProperty(GemsArray[y][z], "renderer"), "enabled", false);
		                    RuntimeServices.SetProperty(GemsArray[y][z], "active", true);
		                    
		                    foreach (object objPS in RuntimeServices.GetEnumerable(RuntimeServices.Invoke(RuntimeServices.GetProperty(GemsArray[y][z], "gameObject"), "GetComponentsInChildren", new object[]{typeof(ParticleEmitter)})))
		                        RuntimeServices.SetProperty(RuntimeServices.GetProperty(objPS, "particleEmitter"), "emit", true);
		                    
		                    // Children are detached so the particles keep going after the gem is
		                    // deactivated again.
		                    RuntimeServices.Invoke(RuntimeServices.GetProperty(GemsArray[y][z], "transform"), "DetachChildren", new object[0]);
		                    RuntimeServices.SetProperty(GemsArray[y][z], "active", false);
		                }
		                
		                // The replacement has a random kind and is appended to the column, so its
		                // index is 10 or higher.
		                int n = UnityEngine.Random.Range(0, gemrange);
		                GemsArray[y].Push(UnityEngine.Object.Instantiate((UnityEngine.Object)Gems[n], new Vector3(y*3, 0, (10+more)*3), Quaternion.identity));
		                NumsArray[y].Push(n);
		                more++;
		            }
		        }
		    }
		    lifehit = false;
		} else {
		    // No match and no lost life: scan all 32 patterns for a triple the player could still
		    // make; the last hit is kept for the hint.
		    nextmove = false;
		    
		    for (int k = 0; k < 32; k++) {
		        int px0 = RuntimeServices.UnboxInt32(patternx[k][0]);
		        int py0 = RuntimeServices.UnboxInt32(patterny[k][0]);
		        int px1 = RuntimeServices.UnboxInt32(patternx[k][1]);
		        int py1 = RuntimeServices.UnboxInt32(patterny[k][1]);
		        for (int y = 0; y < 10; y++) {
		            for (int z = 0; z < 10; z++) {
		                if ((y + px0 >= 0 && y + px0 < 10 && y + px1 >= 0 && y + px1 < 10 && z + py0 >= 0 && z + py0 < 10 && z + py1 >= 0 && z + py1 < 10) && (RuntimeServices.EqualityOperator(NumsArray[y][z], NumsArray[y + px0][z + py0]) && RuntimeServices.EqualityOperator(NumsArray[y][z], NumsArray[y + px1][z + py1])) && (RuntimeServices.UnboxInt32(NumsArray[y][z]) >= 0 && RuntimeServices.UnboxInt32(NumsArray[y + px0][z + py0]) >= 0 && RuntimeServices.UnboxInt32(NumsArray[y + px1][z + py1]) >= 0)) {
		                    nextmove = true;
		                    movex1 = y;
		                    movey1 = z;
		                    movex2 = y + px0;
		                    movey2 = z + py0;
		                    movex3 = y + px1;
		                    movey3 = z + py1;
		                }
		            }
		        }
		    }
		    
		    // No move left and lives remain: lose a life and set lifehit so the next pass refills
		    // the board.
		    if ((!nextmove) && (!lifehit) && (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", LifeScript.lives, 0)))) {
		        lifehit = true;
		        // LifeScript.lives is handled as an untyped value, hence the runtime operator
		        // calls.
		        LifeScript.lives = RuntimeServices.InvokeBinaryOperator("op_Subtraction", LifeScript.lives, 1);
		        
		        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", LifeScript.lives, 0)))
		            if ((GUIAbout.unlocked) || (GUIAbout.koins > 0)) {
		                // The blocked overlay shows and all 100 grid gems are deactivated, so the
		                // next checklines pass replaces the whole board; checkstop hides the
		                // overlay once gems settle.
		                RuntimeServices.SetProperty(gameblocked, "active", true);
		                
		                for (int y = 0; y < 10; y++)
		                    for (int z = 0; z < 10; z++)
		                        RuntimeServices.Invoke(RuntimeServices.GetProperty(GemsArray[y][z], "gameObject"), "SetActive", new object[]{false});
		            }
		    }
		}
	}
	
	/// <summary>
	/// Clears moving only when every gem in every column, refills included, has a z position that
	/// is a whole multiple of 3.
	/// </summary>
	public void checkstop ()
	{
		bool found = false;
		for (int y = 0; y < 10; y++) {
		    for (int z = 0; z < GemsArray[y].length; z++) {
		        // z/3 that differs from its rounded value means the gem is between rows, e.g.
		        // z=4.5 gives 1.5, not 2.
		        if (!RuntimeServices.EqualityOperator(Mathf.Round(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Division", RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(GemsArray[y][z], "transform"), "position"), "z"), 3))), RuntimeServices.InvokeBinaryOperator("op_Division", RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(GemsArray[y][z], "transform"), "position"), "z"), 3)))
		            found = true;
		    }
		}
		
		if (!found) {
		    moving = false;
		    
		    if (RuntimeServices.ToBool(RuntimeServices.GetProperty(gameblocked, "active")))
		        RuntimeServices.SetProperty(gameblocked, "active", false);
		}
	}
	
	/// <summary>
	/// Each frame reads the held keypad keys, then either trims and checks the settled board or
	/// waits for it to settle, then handles the hint.
	/// </summary>
	public void Update ()
	{
		int selx1 = 0;
		int sely1 = 0;
		int selx2 = 0;
		int sely2 = 0;
		int selx3 = 0;
		int sely3 = 0;
		
		// Keys 1 to 9 map to columns 1 to 3 and rows 1 to 3 like the keypad; slots fill from the
		// lowest key number upward.
		if (Input.GetKey(KeyCode.Keypad1)) {
		    selx1 = 1;
		    sely1 = 1;
		}
		// Key 2 can only be the first or second selection, since only key 1 comes before it.
		if (Input.GetKey(KeyCode.Keypad2)) {
		    if (selx1 > 0) {
		        selx2 = 2;
		        sely2 = 1;
		    } else {
		        selx1 = 2;
		        sely1 = 1;
		    }
		}
		if (Input.GetKey(KeyCode.Keypad3)) {
		    if (selx1 > 0 && selx2 > 0) {
		        selx3 = 3;
		        sely3 = 1;
		    }
		    if (selx1 > 0 && selx2 == 0) {
		        selx2 = 3;
		        sely2 = 1;
		    }
		    if (selx1 == 0 && selx2 == 0) {
		        selx1 = 3;
		        sely1 = 1;
		    }
		}
		if (Input.GetKey(KeyCode.Keypad4)) {
		    if (selx1 > 0 && selx2 > 0) {
		        selx3 = 1;
		        sely3 = 2;
		    }
		    if (selx1 > 0 && selx2 == 0) {
		        selx2 = 1;
		        sely2 = 2;
		    }
		    if (selx1 == 0 && selx2 == 0) {
		        selx1 = 1;
		        sely1 = 2;
		    }
		}
		if (Input.GetKey(KeyCode.Keypad5)) {
		    if (selx1 > 0 && selx2 > 0) {
		        selx3 = 2;
		        sely3 = 2;
		    }
		    if (selx1 > 0 && selx2 == 0) {
		        selx2 = 2;
		        sely2 = 2;
		    }
		    if (selx1 == 0 && selx2 == 0) {
		        selx1 = 2;
		        sely1 = 2;
		    }
		}
		if (Input.GetKey(KeyCode.Keypad6)) {
		    if (selx1 > 0 && selx2 > 0) {
		        selx3 = 3;
		        sely3 = 2;
		    }
		    if (selx1 > 0 && selx2 == 0) {
		        selx2 = 3;
		        sely2 = 2;
		    }
		    if (selx1 == 0 && selx2 == 0) {
		        selx1 = 3;
		        sely1 = 2;
		    }
		}
		if (Input.GetKey(KeyCode.Keypad7)) {
		    if (selx1 > 0 && selx2 > 0) {
		        selx3 = 1;
		        sely3 = 3;
		    }
		    if (selx1 > 0 && selx2 == 0) {
		        selx2 = 1;
		        sely2 = 3;
		    }
		    if (selx1 == 0 && selx2 == 0) {
		        selx1 = 1;
		        sely1 = 3;
		    }
		}
		if (Input.GetKey(KeyCode.Keypad8)) {
		    if (selx1 > 0 && selx2 > 0) {
		        selx3 = 2;
		        sely3 = 3;
		    }
		    if (selx1 > 0 && selx2 == 0) {
		        selx2 = 2;
		        sely2 = 3;
		    }
		    if (selx1 == 0 && selx2 == 0) {
		        selx1 = 2;
		        sely1 = 3;
		    }
		}
		if (Input.GetKey(KeyCode.Keypad9)) {
		    if (selx1 > 0 && selx2 > 0) {
		        selx3 = 3;
		        sely3 = 3;
		    }
		    if (selx1 > 0 && selx2 == 0) {
		        selx2 = 3;
		        sely2 = 3;
		    }
		    if (selx1 == 0 && selx2 == 0) {
		        selx1 = 3;
		        sely1 = 3;
		    }
		}
		
		x1 = 0;
		y1 = 0;
		x2 = 0;
		y2 = 0;
		
		// Offsets need all three slots; e.g. keys 3,4,8 give (3,1),(1,2),(2,3), so x1=-2, y1=1,
		// x2=-1, y2=2.
		if (selx1 > 0 && selx2 > 0 && selx3 > 0) {
		    x1 = selx2 - selx1;
		    y1 = sely2 - sely1;
		    x2 = selx3 - selx1;
		    y2 = sely3 - sely1;
		}
		
		if (!moving && initialized) {
		    
		    // The first settled frame pauses checklines by clearing initialized until DelayedInit
		    // restores it.
		    if (firstpass) {
		        initialized = false;
		        StartCoroutine_Auto(DelayedInit());
		        firstpass = false;
		    }
		    
		    // Removes the newest entries from columns longer than 10, at most ten per column each
		    // frame, destroying their objects.
		    for (int y = 0; y < 10; y++) {
		        for (int z = 10; z < 20; z++)
		            if (GemsArray[y].length > 10) {
		                UnityEngine.Object.Destroy((UnityEngine.Object)RuntimeServices.GetProperty(GemsArray[y][GemsArray[y].length-1], "gameObject"));
		                GemsArray[y].Pop();
		            }
		    }
		    // checklines runs on every settled frame, and resting turns on after more than 3 in a
		    // row.
		    restcount++;
		    if (restcount > 3) resting = true;
		    checklines();
		} else {
		    restcount = 0;
		    resting = false;
		    checkstop();
		}
		
		if (Input.GetMouseButtonDown(0))
		    RuntimeServices.SetProperty(instructions, "active", false);
		
		// A hint costs 150 plus 150 per level, floored at zero, and lights the three cells of the
		// last move checklines found.
		if ((Input.GetKeyDown("space")) && (!moving) && (!hinted)) {
		    RuntimeServices.SetProperty(instructions, "active", false);
		    ScoreScript.points -= 150 + GUISettingss.selectionLevel * 150;
		    if (ScoreScript.points < 0) ScoreScript.points = 0;
		    myhalo1 = (Light)RuntimeServices.Invoke(RuntimeServices.GetProperty(GemsArray[movex1][movey1], "gameObject"), "GetComponent", new object[]{typeof(Light)});
		    myhalo1.enabled = true;
		    
		    myhalo2 = (Light)RuntimeServices.Invoke(RuntimeServices.GetProperty(GemsArray[movex2][movey2], "gameObject"), "GetComponent", new object[]{typeof(Light)});
		    myhalo2.enabled = true;
		    
		    myhalo3 = (Light)RuntimeServices.Invoke(RuntimeServices.GetProperty(GemsArray[movex3][movey3], "gameObject"), "GetComponent", new object[]{typeof(Light)});
		    myhalo3.enabled = true;
		    
		    hinted = true;
		}
		
		if (hinted) {
		    // f is the fraction of Time.time*0.5, so the pulse repeats every 2 seconds; at time
		    // 0.5, f=0.25, sine 1 and intensity 2, ranging from 0 to 2.
		    float f = Time.time * 0.5f;
		    f = f - Mathf.Floor(f);
		    float glow = Mathf.Sin(f * 2 * Mathf.PI);
		    myhalo1.intensity = glow + 1;
		    myhalo2.intensity = glow + 1;
		    myhalo3.intensity = glow + 1;
		}
	}
	
}
