/*
 * Plays an intro movie with its audio, loads saved settings from PlayerPrefs into the GUISettingss
 * statics, then changes scene once playback has stopped. Start clears the static allchecks flag
 * and runs InitializeGame as a coroutine. That coroutine sets the flag only after a one-second
 * wait and after every setting is loaded, so Update cannot leave the scene early. OnGUI draws the
 * movie texture in a centred box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class IntroScreen : UnityEngine.MonoBehaviour
{
	public UnityEngine.MovieTexture MyVideoTexture;
	
	public bool lite;
	
	[NonSerialized]
	public static bool allchecks;
	
	public IntroScreen()
	{
	}

	public virtual void Start()
	{
		// Static fields outlive a scene load, so a true value left from an earlier visit must be
		// cleared before Update checks it.
		IntroScreen.allchecks = false;
		GUIAbout.macappstore = true;
		this.StartCoroutine_Auto(this.InitializeGame());
	}

	public virtual IEnumerator InitializeGame()
	{
		if (!this.MyVideoTexture.isPlaying)
		{
			this.MyVideoTexture.Play();
			this.audio.Play();
		}
		// Each default applies only when the key was never saved, so a first run gets FX volume 1
		// and background volume 0.5.
		GUISettingss.volumeFX = UnityEngine.PlayerPrefs.GetFloat("VolumeFX", 1F);
		GUISettingss.volumeBG = UnityEngine.PlayerPrefs.GetFloat("VolumeBG", 0.5F);
		GUISettingss.selectionLevel = UnityEngine.PlayerPrefs.GetInt("Level", 0);
		GUISettingss.selectionFondo = UnityEngine.PlayerPrefs.GetInt("Fondo", 0);
		GUISettingss.showInstructions = (UnityEngine.PlayerPrefs.GetInt("ShowInstructions", 1) == 1);
		GUISettingss.relaxMode = (UnityEngine.PlayerPrefs.GetInt("RelaxMode", 0) == 1);
		GUISettingss.wickedMode = (UnityEngine.PlayerPrefs.GetInt("WickedMode", 0) == 1);
		GUISettingss.glowfx = (UnityEngine.PlayerPrefs.GetInt("Glow", 1) == 1);
		GUISettingss.lite = this.lite;
		yield return new UnityEngine.WaitForSeconds(1f);
		GUIAbout.unlocked = !this.lite;
		// Set last, after GUIAbout.unlocked, so Update only acts on a fully initialised state.
		IntroScreen.allchecks = true;
		yield break;
	}

	public virtual void Update()
	{
		// All three conditions must hold together; wickedMode then chooses between the two scenes.
		if (!this.MyVideoTexture.isPlaying && !this.audio.isPlaying && IntroScreen.allchecks)
		{
			if (GUISettingss.wickedMode)
			{
				UnityEngine.Application.LoadLevel("Twisted");
			}
			else
			{
				UnityEngine.Application.LoadLevel("Game");
			}
		}
	}

	public virtual void OnGUI()
	{
		// Scales both axes by Screen.width / widthLimit, so the GUI is laid out in a virtual space
		// widthLimit units wide.
		UnityEngine.GUI.matrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, UnityEngine.Quaternion.AngleAxis(0, new UnityEngine.Vector3(0, 1, 0)), new UnityEngine.Vector3(1F * UnityEngine.Screen.width / GUISettingss.widthLimit, 1F * UnityEngine.Screen.width / GUISettingss.widthLimit, 1f));
		int tw = GUISettingss.widthLimit;
		// Virtual height keeps the screen's aspect ratio. With widthLimit 1024 on a 2048x1536
		// screen, th is 768 and the box sits at (212, 184), centred.
		int th = GUISettingss.widthLimit * UnityEngine.Screen.height / UnityEngine.Screen.width;
		UnityEngine.GUI.Box(new UnityEngine.Rect(tw / 2 - 300, th / 2 - 200, 600, 400), this.MyVideoTexture);
	}

	public virtual void Main()
	{
	}
}
