// Stand-in for the game's Unity scenes: each level's objects, built in code with blank placeholder
// art (textures, sounds, meshes and materials that are only names). Not the real scenes.
using System;
using System.Linq;
using UnityEngine;

static class Levels
{
	public static bool appStore;

	static GameObject Make(string name, params Type[] components)
	{
		var go = new GameObject(name);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	static AudioSource Sound(GameObject go, string clip, float length)
	{
		AudioSource source = go.audio ?? go.AddComponent<AudioSource>();
		source.clip = new AudioClip(clip, length);
		return source;
	}

	// A gem's look: its mesh ("gem" for the ten plain gems, else the special look's letter) and its material.
	static GameObject Look(string name, string mesh, string material)
	{
		GameObject go = Make(name, typeof(MeshFilter), typeof(Renderer));
		go.GetComponent<MeshFilter>().mesh = new Mesh(mesh);
		go.renderer.material = new Material(material);
		return go;
	}

	static void Camera(params Type[] components)
	{
		GameObject cam = Make("Main Camera", components.Prepend(typeof(UnityEngine.Camera)).ToArray());
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(13.5f, 50, 13.5f);
		cam.GetComponent<UnityEngine.Camera>().orthographicSize = 16;
	}

	static Texture[] Textures(params string[] names) => names.Select(n => new Texture2D(n)).ToArray();

	public static void Register()
	{
		Host.levels["Splash"] = Splash;
		Host.levels["Game"] = () => Board(false);
		Host.levels["Twisted"] = () => Board(true);
		Host.levels["Settings"] = () => Menu().AddComponent<GUISettingss>().fondoImgaes = Textures("None", "Glyph Stone", "Amethyst Cave", "Gold Mine", "Lapis Lazuli", "Ajanta Temple", "Aztec Tomb", "Greek Mosaic").Cast<Texture2D>().ToArray();
		Host.levels["Scores"] = () => Menu().AddComponent<GUIScores>();
		Host.levels["About"] = () => Menu().AddComponent<GUIAbout>();
		Host.levels["Moon"] = Moon;
	}

	static GameObject Menu() => Make("Menu", typeof(GUINavegation));

	static void Splash()
	{
		Camera();
		GameObject logo = Make("IntroLogo");
		Sound(logo, "IntroSound", 6);
		var movie = new MovieTexture("IntroMovie", 6);
		if (appStore)
		{
			IntroScreen intro = logo.AddComponent<IntroScreen>();
			intro.MyVideoTexture = movie;
			intro.lite = true;
		}
		else logo.AddComponent<PlayIntroSound>().MyVideoTexture = movie;
		Sound(Make("Music", typeof(BackgroundMusic)), "", 0);
	}

	static void Board(bool twisted)
	{
		Camera(twisted ? typeof(Twisted_CreateGems) : typeof(CreateGems), typeof(GlowEffect));
		GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
		Sound(cam, "GameStart", 2);

		GameObject[] looks = new GameObject[15];
		for (int i = 0; i < 10; i++)
		{
			GameObject gem = Look("Gem" + i, "gem", "" + i);
			gem.AddComponent<Light>().enabled = false;
			GameObject fx = Make("Diamond FX", typeof(ParticleEmitter));
			fx.transform.parent = gem.transform;
			GameObject sparks = Make("Sparks");
			sparks.transform.parent = fx.transform;
			sparks.SetActive(false);
			if (twisted) gem.AddComponent<Twisted_Controller>().mynum = i;
			else gem.AddComponent<GemController>().mynum = i;
			looks[i] = gem;
		}
		string[] specials = { "Overkill", "MorphGem", "QuadBomb", "Multicolor", "Brick" };
		string[] letters = { "O", "M", "Q", "C", "B" };
		for (int i = 0; i < 5; i++) looks[10 + i] = Look(specials[i], letters[i], letters[i]);
		foreach (GameObject look in looks)
		{
			if (look.GetComponent<GemController>() != null) look.GetComponent<GemController>().g0 = looks;
			Host.MakePrefab(look);
		}

		GameObject[] sounds = Enumerable.Range(0, 10).Select(i => { GameObject s = Make("Sound" + i); Sound(s, "Sound" + i, 1); return s; }).ToArray();
		Texture[] fondos = Textures("Glyph Stone", "Amethyst Cave", "Gold Mine", "Lapis Lazuli", "Ajanta Temple", "Aztec Tomb", "Greek Mosaic");
		Look("Background", "Background", "Background");
		Make("Instructions");
		Make("GameBlocked");
		Make("GameOver");
		GameObject score = Make("Score", typeof(GUIText), typeof(ScoreScript));
		GameObject lives = Make("Lives", typeof(GUITexture));
		LifeScript life = lives.AddComponent<LifeScript>();
		Texture[] lifeTextures = Textures("life0", "life1", "life2", "life3");
		(life.life0, life.life1, life.life2, life.life3) = (lifeTextures[0], lifeTextures[1], lifeTextures[2], lifeTextures[3]);
		life.Drama = Sound(lives, "Drama", 3).clip;
		life.Koin = new AudioClip("Koin", 1);
		Menu();

		// The scene's links, as the inspector sets them: gems, sounds, backgrounds and the score object.
		MonoBehaviour creator = twisted ? cam.GetComponent<Twisted_CreateGems>() : cam.GetComponent<CreateGems>();
		Type type = creator.GetType();
		for (int i = 0; i < 10; i++)
		{
			type.GetField((twisted ? "GemPrefab" : "Gem") + i).SetValue(creator, looks[i]);
			type.GetField("Sound" + i).SetValue(creator, sounds[i]);
		}
		for (int i = 1; i <= 7; i++) type.GetField("Fondo" + i).SetValue(creator, fondos[i - 1]);
		type.GetField("scoresObject").SetValue(creator, score);
	}

	static void Moon()
	{
		Make("Moon", typeof(Rotate));
		Make("Coin", typeof(Rigidbody));
		Make("D Spikes", typeof(Rigidbody));
		Make("Diamond");
		Make("Objects Generator", typeof(ObjectsGenerator));
		Make("Empty", typeof(DeleteWhenEmpty));
	}
}
