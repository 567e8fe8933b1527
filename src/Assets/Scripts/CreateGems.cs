using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class CreateGems : MonoBehaviour {
	public GameObject Gem0;
	public GameObject Gem1;
	public GameObject Gem2;
	public GameObject Gem3;
	public GameObject Gem4;
	public GameObject Gem5;
	public GameObject Gem6;
	public GameObject Gem7;
	public GameObject Gem8;
	public GameObject Gem9;
	Array Gems;

	public Array GemsCopy;

	[System.NonSerialized]
	static public Array [] GemsArray;
	[System.NonSerialized]
	static public Array [] NumsArray;

	Array [] MarkedArray;

	[System.NonSerialized]
	static public int initialx;
	[System.NonSerialized]
	static public int initialz;

	[System.NonSerialized]
	static public bool moving = false;

	[System.NonSerialized]
	static public int dragx;
	[System.NonSerialized]
	static public int dragy;
	[System.NonSerialized]
	static public bool resting = false;
	public int restcount = 0;

	[System.NonSerialized]
	static public int gemrange;

	private int deactcounter;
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
	static public Array Sounds;

	private int movex;
	private int movey;
	private bool nextmove;
	private bool hinted;
	private GameObject instructions;
	private bool lifehit;
	private GameObject gameblocked;
	private Light myhalo;
	public object fondo;
	public Texture Fondo1;
	public Texture Fondo2;
	public Texture Fondo3;
	public Texture Fondo4;
	public Texture Fondo5;
	public Texture Fondo6;
	public Texture Fondo7;
	private Array Fondos;
	public GameObject scoresObject;
	[System.NonSerialized]
	static public bool initialized;
	private bool firstpass;
	private bool bombexpl;
	public bool quad;
	public bool five;

	GameObject GemAt (int x, int y) {
		return (GameObject)GemsArray [x][y];
	}

	int NumAt (int x, int y) {
		return System.Convert.ToInt32(NumsArray [x][y]);
	}

	public void Start () {

		bombexpl = false;

		firstpass = true;
		initialized = true;

		GlowEffect glowfx = (GlowEffect)Camera.main.GetComponent("GlowEffect");

		if (GUISettingss.glowfx) glowfx.enabled = true;
		else glowfx.enabled = false;

		if (GUISettingss.relaxMode) {
			scoresObject.SetActive(false);
			ScoreScript.points = 0;
			ScoreScript.posted = false;
		}
		else scoresObject.SetActive(true);

		gemrange= 8 + GUISettingss.selectionLevel;


		Gems = new Array(new object[] {Gem0 , Gem1 , Gem2 , Gem3 , Gem4 , Gem5 , Gem6 , Gem7 , Gem8 , Gem9});
		GemsCopy = Gems;

		Sounds = new Array(new object[] {Sound0 , Sound1 , Sound2 , Sound3 , Sound4 , Sound5 , Sound6 , Sound7 , Sound8 , Sound9});

		Fondos = new Array(new object[] {Fondo1 , Fondo2 , Fondo3 , Fondo4 , Fondo5 , Fondo6 , Fondo7});

		GemsArray = new  Array [20];
		NumsArray = new  Array [20];
		MarkedArray = new  Array [10];

		dragx = -1;
		dragy = -1;

		moving = true;
		resting = false;
		restcount = 0;

		deactcounter = 0;

		nextmove = false;
		hinted = false;

		instructions = GameObject.Find("Instructions");
		if (!GUISettingss.showInstructions) instructions.SetActive(false);

		lifehit = true;

		gameblocked = GameObject.Find("GameBlocked");
		gameblocked.SetActive(false);

		audio.volume = GUISettingss.volumeFX;
		audio.Play();

		fondo = GameObject.Find("Background");
		if (GUISettingss.selectionFondo == 0) ((GameObject)fondo).renderer.material.SetColor("_Color" , Color.black);
		else {
			((GameObject)fondo).renderer.material.SetColor("_Color" , new Color (0.4f , 0.4f, 0.4f , 0));
			((GameObject)fondo).renderer.material.SetTexture("_MainTex", (Texture)Fondos [GUISettingss.selectionFondo - 1] );
		}

		for (int i =0; i < 10; i ++ ) {

			GemsArray [i] = new Array();
			NumsArray [i] = new Array();
			MarkedArray [i]= new Array();

			for (int j = 0; j < 10; j ++ ) {
				int rand = Random.Range (0 , gemrange);

				GemsArray[i].Push ( Object.Instantiate((Object)Gems [rand], new Vector3(i*3 , 0 ,  j*3), Quaternion.identity));

				GemAt (i, j).name = "Gem" + i + "-" + j;

				NumsArray [i].Push (rand);
				MarkedArray [i].Push (rand);

				GemAt (i, j).gameObject.SetActive (false);


			}


		}
	}


	public IEnumerator DelayedInit() {
		yield return new WaitForSeconds (1);
		initialized = true;
	}
	public void checklines () {



		bool found = false;

		quad = false;
		five = false;

	#if !UNITY_WP8

		for (int j = 0; j < 6; j++ ) {

			for (int i = 0; i < 10; i++ ) {

				if (NumAt (j, i) >= 0 && NumAt (j, i) <= 9 && NumAt (j, i) == NumAt (j+1, i) && NumAt (j+1, i) == NumAt (j+2, i)
				&& NumAt (j+2, i) == NumAt (j+3, i) && NumAt (j+3, i) == NumAt (j+4, i)) {

					moving = true;


					GemAt (j+2, i).gameObject.tag = "Brick";

					GemAt (j, i).active = false;
					GemAt (j+1, i).active = false;
					GemAt (j+3, i).active = false;
					GemAt (j+4, i).active = false;
					five = true;
					found = true;
				}

			}

		}
		if (!five) {

			for (int j2 = 0; j2 < 7; j2++ ) {

				for (int i2 = 0; i2 < 10; i2++ ) {

					if (NumAt (j2, i2) >= 0 && NumAt (j2, i2) <= 9 && NumAt (j2, i2) == NumAt (j2+1, i2) && NumAt (j2+1, i2) == NumAt (j2+2, i2)
					&& NumAt (j2+2, i2) == NumAt (j2+3, i2)) {

						bool bfirst = false;
						bool bsecond = false;
						bool bthird = false;

						moving = true;

						if (GemAt (j2+1, i2).gameObject != null && GemAt (j2+1, i2).gameObject.GetComponent ("GemController") != null
						&&  ((GemController)GemAt (j2+1, i2).gameObject.GetComponent ("GemController")).test
						&& GemAt (j2, i2).gameObject.tag != "QuadBomb" && GemAt (j2+1, i2).gameObject.tag != "QuadBomb"
						&& GemAt (j2+2, i2).gameObject.tag != "QuadBomb" && GemAt (j2+3, i2).gameObject.tag != "QuadBomb"
						)
						{
							GemAt (j2+1, i2).gameObject.tag = "QuadBomb";
							bsecond = true;

						} else if (GemAt (j2+1, i2).gameObject.tag == "QuadBomb")  bthird = true;

						if (GemAt (j2+2, i2).gameObject != null && GemAt (j2+2, i2).gameObject.GetComponent ("GemController") != null
						&&  ((GemController)GemAt (j2+2, i2).gameObject.GetComponent ("GemController")).test
						&& GemAt (j2, i2).gameObject.tag != "QuadBomb" && GemAt (j2+1, i2).gameObject.tag != "QuadBomb"
						&& GemAt (j2+2, i2).gameObject.tag != "QuadBomb" && GemAt (j2+3, i2).gameObject.tag != "QuadBomb"
						 )
						{
							GemAt (j2+2, i2).gameObject.tag = "QuadBomb";
							bthird = true;

						} else if (GemAt (j2+2, i2).gameObject.tag == "QuadBomb") bfirst = true;

						if (GemAt (j2, i2).gameObject.tag == "Untagged" && GemAt (j2+1, i2).gameObject.tag == "Untagged"
						&& GemAt (j2+2, i2).gameObject.tag == "Untagged" && GemAt (j2+3, i2).gameObject.tag == "Untagged"

						)
						{
							bfirst = true;

							GemAt (j2, i2).gameObject.tag = "QuadBomb";


						}

						if (!bsecond) {

							if (GemAt (j2, i2).gameObject.tag != "QuadBomb") GemAt (j2, i2).active = false;
							else if (!bfirst) {
								if (!bthird) {
									GemAt (j2, i2).active = false;
									LeftMost (j2,i2);
								}
								bthird = false;
							}

							if (GemAt (j2+1, i2).gameObject.tag != "QuadBomb") GemAt (j2+1, i2).active = false;
							else if (!bfirst) {
								if (!bthird) {
									GemAt (j2+1, i2).active = false;
									Middle (j2, i2);
								}
								bthird = false;
							}

							if (GemAt (j2+2, i2).gameObject.tag != "QuadBomb") GemAt (j2+2, i2).active = false;
							else if (!bfirst) {
								if (!bthird) {
									GemAt (j2+2, i2).active = false;
									Middle (j2+1, i2);
								}
								bthird = false;
							}
							if (GemAt (j2+3, i2).gameObject.tag != "QuadBomb") GemAt (j2+3, i2).active = false;
							else if (!bfirst) {
								if (!bthird) {
									GemAt (j2+3, i2).active = false;
									RightMost (j2+1, i2);
								}
								bthird = false;
							}

							quad = true;
						}
						if (GemAt (j2, i2).gameObject.tag == "Overkill") Overkill(NumAt (j2, i2));
						else if (GemAt (j2+1, i2).gameObject.tag == "Overkill") Overkill(NumAt (j2+1, i2));
						else if (GemAt (j2+2, i2).gameObject.tag == "Overkill") Overkill(NumAt (j2+2, i2));
						else if (GemAt (j2+3, i2).gameObject.tag == "Overkill") Overkill (NumAt (j2+3, i2));

						bthird = false;


						found = true;
					}
				}
			}
		}


		if (!quad && !five) {

			for (int j31 = 0; j31 < 8; j31++ ) {

				for (int i31 = 0; i31 < 10; i31++ ) {

					if ( (NumAt (j31, i31) >= 0 && NumAt (j31, i31) <= 9) || (NumAt (j31, i31) == 13))
						if (NumAt (j31, i31) == NumAt (j31+1, i31) || NumAt (j31, i31) == 13)
							if (NumAt (j31+1, i31) == NumAt (j31+2, i31) || NumAt (j31+1, i31) == 13 || NumAt (j31+2, i31) == 13){

								moving = true;
	if (GemAt (j31+2, i31).gameObject.tag == "QuadBomb") RightMost (j31, i31);
	if (GemAt (j31+1, i31).gameObject.tag == "QuadBomb") Middle (j31, i31);
	if (GemAt (j31, i31).gameObject.tag == "QuadBomb") LeftMost (j31,i31);

	if (GemAt (j31, i31).gameObject.tag == "Overkill") Overkill(NumAt (j31, i31));
	else if (GemAt (j31+1, i31).gameObject.tag == "Overkill") Overkill(NumAt (j31+1, i31));
	else if (GemAt (j31+2, i31).gameObject.tag == "Overkill") Overkill(NumAt (j31+2, i31));




									HorizontalCommon (j31, i31);
									found = true;
								}

					if (NumAt (j31+1, i31) == 13)
							if ( NumAt (j31, i31) == NumAt (j31+2, i31) || NumAt (j31+2, i31) == 13) {
								moving = true;

								HorizontalCommon (j31, i31);
								found = true;
							}

					if (NumAt (j31+2, i31) == 13 && NumAt (j31, i31) == NumAt (j31+1, i31)){

						moving = true;

						HorizontalCommon (j31, i31);
						found = true;
					}
				}
			}
		}
		for (int j3 = 0; j3 < 10; j3++ ) {

			for (int i3 = 0; i3 < 6; i3++ ) {

				if (NumAt (j3, i3) >= 0 && NumAt (j3, i3) <= 9 && NumAt (j3, i3) == NumAt (j3, i3+1) && NumAt (j3, i3+1) == NumAt (j3, i3+2)
				&& NumAt (j3, i3+2) == NumAt (j3, i3+3) && NumAt (j3, i3+3) == NumAt (j3, i3+4)) {

					moving = true;

					GemAt (j3, i3+2).gameObject.tag = "Brick";

					GemAt (j3, i3).active = false;
					GemAt (j3, i3+1).active = false;
					GemAt (j3, i3+3).active = false;
					GemAt (j3, i3+4).active = false;
					five = true;
					found = true;
				}

			}

		}
		if (!five) {

			for (int j21 = 0; j21 < 10; j21++ ) {

				for (int i21 = 0; i21 < 7; i21++ ) {

					if (NumAt (j21, i21) >= 0 && NumAt (j21, i21) <= 9 && NumAt (j21, i21) == NumAt (j21, i21+1) && NumAt (j21, i21+1) == NumAt (j21, i21+2)
						&& NumAt (j21, i21+2) == NumAt (j21, i21+3)) {

							bool bbfirst = false;
							bool bbsecond = false;
							bool bbthird = false;

							moving = true;

							if (GemAt (j21, i21+1).gameObject != null && GemAt (j21, i21+1).gameObject.GetComponent ("GemController") != null
							&&  ((GemController)GemAt (j21, i21+1).gameObject.GetComponent ("GemController")).test
							&& GemAt (j21, i21).gameObject.tag != "QuadBomb" && GemAt (j21, i21+1).gameObject.tag != "QuadBomb"
							&& GemAt (j21, i21+2).gameObject.tag != "QuadBomb" && GemAt (j21, i21+3).gameObject.tag != "QuadBomb"
							)
							{
								GemAt (j21, i21+1).gameObject.tag = "QuadBomb";
								bbsecond = true;

							} else if (GemAt (j21, i21+1).gameObject.tag == "QuadBomb")  bbthird = true;

							if (GemAt (j21, i21+2).gameObject != null && GemAt (j21, i21+2).gameObject.GetComponent ("GemController") != null
							&&  ((GemController)GemAt (j21, i21+2).gameObject.GetComponent ("GemController")).test
							&& GemAt (j21, i21).gameObject.tag != "QuadBomb" && GemAt (j21, i21+1).gameObject.tag != "QuadBomb"
							&& GemAt (j21, i21+2).gameObject.tag != "QuadBomb" && GemAt (j21, i21+3).gameObject.tag != "QuadBomb"
							 )
							{
								GemAt (j21, i21+2).gameObject.tag = "QuadBomb";
								bbthird = true;

							} else if (GemAt (j21, i21+2).gameObject.tag == "QuadBomb") bbfirst = true;

							if (GemAt (j21, i21).gameObject.tag == "Untagged" && GemAt (j21, i21+1).gameObject.tag == "Untagged"
							&& GemAt (j21, i21+2).gameObject.tag == "Untagged" && GemAt (j21, i21+3).gameObject.tag == "Untagged"

							)
							{
								bbfirst = true;

								GemAt (j21, i21).gameObject.tag = "QuadBomb";


							}

							if (!bbthird) {

								if (GemAt (j21, i21).gameObject.tag != "QuadBomb") GemAt (j21, i21).active = false;
								else if (!bbsecond) {
									if (!bbfirst) {
										GemAt (j21, i21).active = false;
										BottomMost (j21, i21);
									}
									bbfirst = false;
								}


								if (GemAt (j21, i21+1).gameObject.tag != "QuadBomb") GemAt (j21, i21+1).active = false;
								else if (!bbsecond) {
									if (!bbfirst) {
										GemAt (j21, i21+1).active = false;
										Middle_V (j21, i21);
									}
									bbfirst = false;
								}
								if (GemAt (j21, i21+2).gameObject.tag != "QuadBomb") GemAt (j21, i21+2).active = false;
								else if (!bbsecond) {
									if (!bbfirst) {
										GemAt (j21, i21+2).active = false;
										Middle_V (j21, i21+1);
									}
									bbfirst = false;
								}
								if (GemAt (j21, i21+3).gameObject.tag != "QuadBomb") GemAt (j21, i21+3).active = false;
								else if (!bbsecond) {
									if (!bbfirst) {
										GemAt (j21, i21+3).active = false;
										TopMost (j21, i21+1);
									}
									bbfirst = false;
								}
								quad = true;
							}
							if (GemAt (j21, i21).gameObject.tag == "Overkill") Overkill(NumAt (j21, i21));
							else if (GemAt (j21, i21+1).gameObject.tag == "Overkill") Overkill(NumAt (j21, i21+1));
							else if (GemAt (j21, i21+2).gameObject.tag == "Overkill") Overkill(NumAt (j21, i21+2));
							else if (GemAt (j21, i21+3).gameObject.tag == "Overkill") Overkill (NumAt (j21, i21+3));

							bbthird = false;


							found = true;
					}
				}
			}
		}
		if (!quad && !five) {

			for (int j32 = 0; j32 < 10; j32++ ) {

				for (int i32 = 0; i32 < 8; i32++ ) {

						if ( (NumAt (j32, i32) >= 0 && NumAt (j32, i32) <= 9) || (NumAt (j32, i32) == 13))
							if (NumAt (j32, i32) == NumAt (j32, i32+1) || NumAt (j32, i32) == 13)
								if (NumAt (j32, i32+1) == NumAt (j32, i32+2) || NumAt (j32, i32+1) == 13 || NumAt (j32, i32+2) == 13){

									moving = true;

	if (GemAt (j32, i32+2).gameObject.tag == "QuadBomb") TopMost (j32, i32);
	if (GemAt (j32, i32+1).gameObject.tag == "QuadBomb") Middle_V (j32, i32);
	if (GemAt (j32, i32).gameObject.tag == "QuadBomb") BottomMost (j32, i32);


	if (GemAt (j32, i32).gameObject.tag == "Overkill") Overkill(NumAt (j32, i32));
	else if (GemAt (j32, i32+1).gameObject.tag == "Overkill") Overkill(NumAt (j32, i32+1));
	else if (GemAt (j32, i32+2).gameObject.tag == "Overkill") Overkill(NumAt (j32, i32+2));

									VerticalCommon (j32, i32);
									found = true;
								}

					if (NumAt (j32, i32+1) == 13)
							if ( NumAt (j32, i32) == NumAt (j32, i32+2) || NumAt (j32, i32+2) == 13) {
								moving = true;

								VerticalCommon (j32, i32);
								found = true;
							}

					if (NumAt (j32, i32+2) == 13 && NumAt (j32, i32) == NumAt (j32, i32+1)){

						moving = true;

						VerticalCommon (j32, i32);
						found = true;
					}

				}
			}
		}
	#endif

	if(found || lifehit)

		{

			if (hinted) {
				myhalo.enabled = false;
				hinted = false;
			}


			for (int i5  = 0 ; i5 < 10; i5 ++) {
					int point = 10;
					// ACA REEMPLAZAN TODOS LOS ACTIVOS FALSOS
					for ( int j5 = 0 ; j5 < 10; j5++) {

						if (!GemAt (i5, j5).active) {
							deactcounter ++;

							if (deactcounter > 100) {
								if (!lifehit) ScoreScript.points = ScoreScript.points + 50 + GUISettingss.selectionLevel*50 ;
								if (NumAt (i5, j5)< 10 && NumAt (i5, j5) >= 0 && !((GameObject)Sounds [NumAt (i5, j5)]).audio.isPlaying && !lifehit) {
									((GameObject)Sounds [NumAt (i5, j5)]).audio.volume = 1;
									((GameObject)Sounds [NumAt (i5, j5)]).audio.volume = GUISettingss.volumeFX;
									((GameObject)Sounds [NumAt (i5, j5)]).audio.Play();
									}
								GemAt (i5, j5).renderer.enabled = false;
								GemAt (i5, j5).active = true;

								Component[] emitters = GemAt (i5, j5).gameObject.GetComponentsInChildren(typeof(ParticleEmitter));
								foreach (ParticleEmitter emitter in emitters) {
									emitter.particleEmitter.emit = true;
								}

								GemAt (i5, j5).transform.DetachChildren();
								GemAt (i5, j5).active = false;

							}

								int k =  Random.Range (0 , gemrange);
								GemsArray[i5].Push ( Object.Instantiate((Object)Gems [k], new Vector3(i5*3 , 0 ,  (point) * 3), Quaternion.identity));
								NumsArray [i5].Push(k);
								GemAt (i5, GemsArray [i5].length-1).name = "Gem" + i5 + "-" + (GemsArray [i5].length-1);
								point ++;

						}

					}

				}



				lifehit = false;
				moving = true;
				}
		else {

		nextmove = false;
	#if !UNITY_WP8

		for (int j4 = 0; j4 < 9; j4 ++) {

			for (int i4 = 0; i4 < 10; i4 ++) {

				if ((NumAt (j4, i4) >= 0 && NumAt (j4, i4) <= 13) && NumAt (j4, i4) == NumAt (j4+1, i4)) {
						if (j4-1>=0 && i4 +1 <= 9) if ( (NumAt (j4-1, i4+1) == NumAt (j4, i4)) || (GemAt (j4-1, i4+1).gameObject.tag == "MorphGem") || (GemAt (j4-1, i4+1).gameObject.tag == "Multicolor")) if (NumAt (j4-1, i4) != 14) {
								nextmove = true;
								movex = j4-1;
								movey = i4 + 1;
								break;
						}
						if (j4-2 >= 0) if ( (NumAt (j4-2, i4) == NumAt (j4, i4) || (GemAt (j4-2, i4).gameObject.tag == "MorphGem") || (GemAt (j4-2, i4).gameObject.tag == "Multicolor")))if (NumAt (j4-1, i4) != 14) {
								nextmove = true;
								movex = j4-2;
								movey = i4;
								break;
						}

						if (j4-1>=0 && i4 -1 >= 0) if ( (NumAt (j4-1, i4-1) == NumAt (j4, i4)) || (GemAt (j4-1, i4-1).gameObject.tag == "MorphGem") || (GemAt (j4-1, i4-1).gameObject.tag == "Multicolor") )if (NumAt (j4-1, i4) != 14) {
								nextmove = true;
								movex = j4-1;
								movey = i4 - 1;
								break;
						}


						if (j4+2 <= 9 && i4 +1 <= 9) if ((NumAt (j4+2, i4+1) == NumAt (j4, i4)) || (GemAt (j4+2, i4+1).gameObject.tag == "MorphGem") || (GemAt (j4+2, i4+1).gameObject.tag == "Multicolor"))if (NumAt (j4+2, i4) != 14) {
								nextmove = true;
								movex = j4+2;
								movey = i4 + 1 ;
								break;
						}
						if (j4+3 <= 9) if (NumAt (j4+3, i4) == NumAt (j4, i4) || (GemAt (j4+3, i4).gameObject.tag == "MorphGem") || (GemAt (j4+3, i4).gameObject.tag == "Multicolor"))if (NumAt (j4+2, i4) != 14) {
								nextmove = true;
								movex = j4+3;
								movey = i4;
								break;
						}
						if (j4+2 <= 9 && i4 -1 >= 0) if (NumAt (j4+2, i4-1) == NumAt (j4, i4) || (GemAt (j4+2, i4-1).gameObject.tag == "MorphGem") || (GemAt (j4+2, i4-1).gameObject.tag == "Multicolor"))if (NumAt (j4+2, i4) != 14 && NumAt (j4+2, i4) != 14) {
								nextmove = true;
								movex = j4+2;
								movey = i4 - 1;
								break;
						}
				}

				if (j4+2 <= 9 && (NumAt (j4, i4) >= 0 && NumAt (j4, i4) <= 13) && NumAt (j4, i4) == NumAt (j4+2, i4)) {
						if (i4 +1 <= 9)  if ( (NumAt (j4+1, i4+1) == NumAt (j4, i4)) || (GemAt (j4+1, i4+1).gameObject.tag == "MorphGem") || (GemAt (j4+1, i4+1).gameObject.tag == "Multicolor"))if (NumAt (j4+1, i4) != 14) {
								nextmove = true;
								movex = j4+1;
								movey = i4 + 1;
								break;
						}
						if (i4 - 1 >= 0) if ( (NumAt (j4+1, i4-1) == NumAt (j4, i4)) || (GemAt (j4+1, i4-1).gameObject.tag == "MorphGem") || (GemAt (j4+1, i4-1).gameObject.tag == "Multicolor"))if (NumAt (j4+1, i4) != 14) {
								nextmove = true;
								movex = j4+1;
								movey = i4 - 1;
								break;
						}

				}
			}


		}

		for (int j41 = 0; j41 < 10; j41 ++) {
				for (int i41 = 0; i41 < 9; i41 ++) {

					if ((NumAt (j41, i41) >= 0 && NumAt (j41, i41) <= 13) && NumAt (j41, i41) == NumAt (j41, i41+1)) {
							if (i41-1 >= 0 && j41 +1 <= 9) if (NumAt (j41+1, i41-1) == NumAt (j41, i41) || (GemAt (j41+1, i41-1).gameObject.tag == "MorphGem") || (GemAt (j41+1, i41-1).gameObject.tag == "Multicolor")) if (NumAt (j41, i41-1) != 14) {
									nextmove = true;
									movex = j41+1;
									movey = i41 - 1;
									break;
							}
							if (i41-2 >= 0) if (NumAt (j41, i41-2) == NumAt (j41, i41) || (GemAt (j41, i41-2).gameObject.tag == "MorphGem") || (GemAt (j41, i41-2).gameObject.tag == "Multicolor")) if (NumAt (j41, i41-1) != 14) {
									nextmove = true;
									movex = j41;
									movey = i41-2;
									break;
							}
							if (i41-1 >= 0 && j41 -1 >= 0) if ((NumAt (j41-1, i41-1) == NumAt (j41, i41)) || (GemAt (j41-1, i41-1).gameObject.tag == "MorphGem") || (GemAt (j41-1, i41-1).gameObject.tag == "Multicolor")) if (NumAt (j41, i41-1) != 14) {
									nextmove = true;
									movex = j41-1;
									movey = i41-1;
									break;
							}
							if (i41+2 <= 9 && j41 +1 <= 9) if (NumAt (j41+1, i41+2) == NumAt (j41, i41) || (GemAt (j41+1, i41+2).gameObject.tag == "MorphGem") || (GemAt (j41+1, i41+2).gameObject.tag == "Multicolor")) if (NumAt (j41, i41+2) != 14) {
									nextmove = true;
									movex = j41+1;
									movey = i41+2;
									break;
							}
							if (i41+3 <= 9) if (NumAt (j41, i41+3) == NumAt (j41, i41) || (GemAt (j41, i41+3).gameObject.tag == "MorphGem") || (GemAt (j41, i41+3).gameObject.tag == "Multicolor")) if (NumAt (j41, i41+2) != 14) {
									nextmove = true;
									movex = j41;
									movey = i41+3;
									break;
							}
							if (i41+2 <= 9 && j41 -1 >= 0) if (NumAt (j41-1, i41+2) == NumAt (j41, i41) || (GemAt (j41-1, i41+2).gameObject.tag == "MorphGem") || (GemAt (j41-1, i41+2).gameObject.tag == "Multicolor")) if (NumAt (j41, i41+2) != 14) {
									nextmove = true;
									movex = j41-1;
									movey = i41+2;
									break;
							}
					}

					if (i41+2 <= 9 && (NumAt (j41, i41) >= 0 && NumAt (j41, i41) <= 13) && NumAt (j41, i41) == NumAt (j41, i41+2)) {
							if (j41 +1 <= 9) if (NumAt (j41+1, i41+1) == NumAt (j41, i41) || (GemAt (j41+1, i41+1).gameObject.tag == "MorphGem") || (GemAt (j41+1, i41+1).gameObject.tag == "Multicolor")) if (NumAt (j41, i41+1) != 14) {
									nextmove = true;
									movex = j41+1;
									movey = i41+1;
									break;
							}
							if (j41 -1 >= 0) if (NumAt (j41-1, i41+1) == NumAt (j41, i41) || (GemAt (j41-1, i41+1).gameObject.tag == "MorphGem") || (GemAt (j41-1, i41+1).gameObject.tag == "Multicolor")) if (NumAt (j41, i41+1) != 14) {
									nextmove = true;
									movex = j41-1;
									movey = i41+1;
									break;
							}

					}
				}

		}
		#endif

		if (bombexpl) nextmove = false;

			if (!nextmove && !lifehit && System.Convert.ToInt32(LifeScript.lives) > 0) {

					lifehit = true;

					bombexpl = false;

					LifeScript.lives = System.Convert.ToInt32(LifeScript.lives) - 1;


					if (System.Convert.ToInt32(LifeScript.lives) > 0) {

								if (GUIAbout.unlocked || GUIAbout.koins > 0) {

											gameblocked.SetActive(true);
									}


									for (int j41 = 0 ; j41 < 10 ; j41++)
										for (int i41 = 0; i41 < 10; i41++)
											GemAt (j41, i41).active = false;


						}

			}


		}
	}

	public void checkstop() {
		bool found = false;
		for (int j=0; j< 10; j++ ) {
		for (int i=0; i < GemsArray[j].length; i++) {
			if (Mathf.Round (GemAt (j, i).transform.position.z / 3) != GemAt (j, i).transform.position.z / 3 )
				found = true;

			}
		}
		if (!found) {
			moving = false;

			if (gameblocked.active) gameblocked.SetActive(false);
		}

	}




	public void Overkill(int num) {
	for (int i = 0; i < 10; i ++) {
			for ( int j = 0 ; j < 10; j++) {
				if (NumAt (i, j) >= 0 && NumAt (i, j) == num) {
					GemAt (i, j).active = false;
					GemAt (i, j).transform.Find ("Diamond FX/Sparks").gameObject.active = true;
				}
			}
		}
	}

	public void HorizontalCommon (int x, int y) {

		GemAt (x, y).active = false;
		GemAt (x+1, y).active = false;
		GemAt (x+2, y).active = false;

	}

	public void VerticalCommon (int x, int y) {

		GemAt (x, y).active = false;
		GemAt (x, y+1).active = false;
		GemAt (x, y+2).active = false;
	}

	public void LeftMost(int x, int y) {

		bombexpl = true;

		if (y + 1 < 10)  if (GemAt (x+1, y + 1).gameObject.tag != "Brick") GemAt (x+1, y + 1).active = false;
		if (y + 1 > 1 ) if (GemAt (x+1, y - 1).gameObject.tag != "Brick") GemAt (x+1, y - 1).active = false;

		if (x - 1 >= 0) {
			if (y + 1 < 10) if (GemAt (x-1, y + 1).gameObject.tag != "Brick") GemAt (x-1, y + 1).active = false;
			if (y + 1 > 1) if (GemAt (x-1, y - 1).gameObject.tag != "Brick") GemAt (x-1, y - 1).active = false;
		}

	}

	public void Middle(int x , int y) {

		bombexpl = true;

		if (y + 1 < 10)  if (GemAt (x+2, y + 1).gameObject.tag != "Brick") GemAt (x+2, y + 1).active = false;
		if (y - 1 >= 0 ) if (GemAt (x+2, y - 1).gameObject.tag != "Brick") GemAt (x+2, y - 1).active = false;

		if (y + 1 < 10)  if ( GemAt (x, y + 1).gameObject.tag != "Brick") GemAt (x, y + 1).active = false;
		if (y - 1 >= 0 ) if (GemAt (x, y - 1).gameObject.tag != "Brick") GemAt (x, y - 1).active = false;
	}


	public void RightMost(int x, int y) {

		bombexpl = true;


		if (y + 1 < 10 && x+3 < 10) if (GemAt (x+3, y + 1).gameObject.tag != "Brick") GemAt (x+3, y + 1).active = false;
		if (y - 1 >= 0 && x+3 < 10) if (GemAt (x+3, y - 1).gameObject.tag != "Brick") GemAt (x+3, y - 1).active = false;


		if (y + 1 < 10) if (GemAt (x+1, y + 1).gameObject.tag != "Brick") GemAt (x+1, y + 1).active = false;
		if (y - 1 >= 0) if (GemAt (x+1, y - 1).gameObject.tag != "Brick") GemAt (x+1, y - 1).active = false;

	}

	public void BottomMost(int x, int y) {

		bombexpl = true;



		if (x - 1 >= 0 && y - 1 >= 0) if ( GemAt (x-1, y - 1).gameObject.tag != "Brick") GemAt (x-1, y - 1).active = false;
		if (x + 1 < 10 && y - 1 >= 0) if (GemAt (x+1, y - 1).gameObject.tag != "Brick") GemAt (x+1, y - 1).active = false;

		if (x - 1 >= 0) if (GemAt (x-1, y + 1).gameObject.tag != "Brick") GemAt (x-1, y+1).active = false;
		if (x + 1 < 10) if (GemAt (x+1, y + 1).gameObject.tag != "Brick") GemAt (x+1, y+1).active = false;

	}

	public void Middle_V(int x , int y) {

		bombexpl = true;


		if (x - 1 >= 0) if (GemAt (x-1, y).gameObject.tag != "Brick") GemAt (x-1, y).active = false;
		if (x + 1 < 10) if (GemAt (x+1, y).gameObject.tag != "Brick") GemAt (x+1, y).active = false;

		if (x - 1 >= 0) if (GemAt (x-1, y + 2).gameObject.tag != "Brick") GemAt (x-1, y+2).active = false;
		if (x + 1 < 10) if (GemAt (x+1, y + 2).gameObject.tag != "Brick") GemAt (x+1, y + 2).active = false;

	}

	public void TopMost(int x, int y) {

		bombexpl = true;


		if (x - 1 >= 0) if (GemAt (x-1, y+1).gameObject.tag != "Brick") GemAt (x-1, y+1).active = false;
		if (x + 1 < 10) if (GemAt (x+1, y+1).gameObject.tag != "Brick") GemAt (x+1, y+1).active = false;

		if (x - 1 >= 0 && y + 3 < 10) if (GemAt (x-1, y + 3).gameObject.tag != "Brick") GemAt (x-1, y + 3).active = false;
		if (x + 1 < 10 && y + 3 < 10) if (GemAt (x+1, y + 3).gameObject.tag != "Brick") GemAt (x+1, y + 3).active = false;

	}


	public void Update () {

				if ( moving == false && initialized) {

				if (firstpass) {
					initialized = false;
					StartCoroutine( DelayedInit() );
					firstpass = false;
				}


					for (int i = 0 ; i < 10 ; i++) {
						for (int j = 10; j < 20 ; j++)
							if (GemsArray[i].length > 10) {
								Destroy(GemAt (i, GemsArray[i].length -1).gameObject);
								GemsArray [i].Pop();
							}
					}

						restcount++;
						if (restcount > 3) resting = true;

							checklines();
				} else {

						restcount = 0;
						resting = false;

						checkstop();


				}

				if ( Input.GetMouseButtonDown (0)) instructions.SetActive(false);

				if (Input.GetKeyDown ("space") && !moving && !hinted) {

					instructions.SetActive(false);


					ScoreScript.points = ScoreScript.points - 150 - GUISettingss.selectionLevel*150 ;
					if (ScoreScript.points < 0) ScoreScript.points = 0;

					myhalo = GemAt (movex, movey).gameObject.GetComponent<Light>();
					myhalo.enabled = true;
					hinted = true;
				}
				if (hinted) {
				float f = Time.time*0.5f;
				f -= Mathf.Floor(f);  // modulo 1.0
				float filtersinusoidal = Mathf.Sin(f * 2*Mathf.PI);
				myhalo.intensity = filtersinusoidal + 1;
				}


}

}
