/*
 * Keeps the player's lives in static fields, shows one texture per remaining life and decides when
 * the game ends. Update compares lives with prevlives to catch the frame on which the first life
 * is lost. Without unlock or koins, that loss ends the game. Otherwise it may start
 * checkPPPRegister, which posts to a server, matches the reply against the machine's MAC address
 * and charges one koin. gameOver shows the GameOver object and, after three seconds, may load
 * another scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class LifeScript : UnityEngine.MonoBehaviour
{
	public UnityEngine.AudioClip Drama;
	
	public UnityEngine.AudioClip Koin;
	
	public UnityEngine.Texture life3;
	
	public UnityEngine.Texture life2;
	
	public UnityEngine.Texture life1;
	
	public UnityEngine.Texture life0;
	
	[NonSerialized]
	public static object lives;
	
	[NonSerialized]
	public static object prevlives;
	
	private object gameover;
	
	public LifeScript()
	{
	}

	public virtual void Start()
	{
		LifeScript.lives = 3;
		LifeScript.prevlives = 3;
		// GameObject.Find returns only active objects, so GameOver is found first and hidden
		// afterwards.
		this.gameover = UnityEngine.GameObject.Find("GameOver");
		RuntimeServices.SetProperty(this.gameover, "active", false);
		// Cleared for each new game, so one koin can be charged per game.
		GUIAbout.coincharged = false;
	}

	public virtual void Update()
	{
		if (RuntimeServices.EqualityOperator(LifeScript.lives, 3))
		{
			// At -1 none of these branches match, and the last texture stays shown.
			this.guiTexture.texture = this.life3;
		}
		if (RuntimeServices.EqualityOperator(LifeScript.lives, 2))
		{
			this.guiTexture.texture = this.life2;
		}
		if (RuntimeServices.EqualityOperator(LifeScript.lives, 1))
		{
			this.guiTexture.texture = this.life1;
		}
		if (RuntimeServices.EqualityOperator(LifeScript.lives, 0))
		{
			this.guiTexture.texture = this.life0;
		}
		if (GUIAbout.unlocked || GUIAbout.koins > 0)
		{
			// Only on the frame lives goes from 3 to 2. prevlives is refreshed at the end of every
			// Update, so the next frame sees 2 and 2.
			if (!GUIAbout.coincharged && GUIAbout.koins > 0 && RuntimeServices.EqualityOperator(LifeScript.lives, 2) && RuntimeServices.EqualityOperator(LifeScript.prevlives, 3))
			{
				this.StartCoroutine_Auto(this.checkPPPRegister());
			}
			if (RuntimeServices.EqualityOperator(LifeScript.lives, 0))
			{
				// gameOver sets lives to -1 before its first yield, so this branch cannot fire
				// again on later frames.
				this.StartCoroutine_Auto(this.gameOver());
			}
		}
		else if (RuntimeServices.EqualityOperator(LifeScript.lives, 2))
		{
			// Without unlock or koins, losing the first life ends the game at once.
			this.StartCoroutine_Auto(this.gameOver());
		}
		LifeScript.prevlives = LifeScript.lives;
	}

	public virtual IEnumerator gameOver()
	{
		RuntimeServices.SetProperty(this.gameover, "active", true);
		LifeScript.lives = -1;
		this.audio.clip = Drama;
		this.audio.volume = GUISettingss.volumeFX;
		this.audio.Play();
		yield return new UnityEngine.WaitForSeconds(3f);
		// When unlocked in relaxMode, no scene is loaded and the GameOver object stays shown.
		if (GUIAbout.unlocked)
		{
			if (!GUISettingss.relaxMode)
			{
				UnityEngine.Application.LoadLevel("Scores");
			}
		}
		else
		{
			UnityEngine.Application.LoadLevel("About");
		}
		yield break;
	}

	public virtual IEnumerator checkPPPRegister()
	{
		// tempkoins stays 0 unless a reply parses, so no match can charge a koin.
		int tempkoins = 0;
		string theresult = (string)null;
		UnityEngine.WWWForm myform = new UnityEngine.WWWForm();
		myform.AddField("id", "null");
		UnityRuntimeServices.Invoke(myform, "AddField", new object[] { "Key", PlayIntroSound.thecode }, typeof(UnityEngine.MonoBehaviour));
		UnityEngine.WWW macaddress_post = new UnityEngine.WWW(GUIAbout.thepaddress, myform);
		yield return macaddress_post;
		if (!String.IsNullOrEmpty(macaddress_post.error))
		{
			theresult = "Error";
		}
		else
		{
			theresult = macaddress_post.text;
			if (theresult != null && theresult != String.Empty)
			{
				// Strips "<br" and then splits on '>'. For example, "a<br>M<br>4" becomes
				// ["a","M","4"], giving result "M" and 4 koins. A reply with fewer than three
				// parts counts as an error.
				theresult = theresult.Replace("<br", String.Empty);
				string[] lines = theresult.Split('>');
				if (lines.Length > 2)
				{
					theresult = lines[1];
					tempkoins = UnityBuiltins.parseInt(lines[2]);
				}
				else
				{
					theresult = "Error";
				}
			}
		}
		// Retried once after two seconds, only when the request had no error but its text was
		// null. An error or an empty reply is not retried.
		if (theresult == null)
		{
			yield return new UnityEngine.WaitForSeconds(2f);
			macaddress_post = new UnityEngine.WWW(GUIAbout.thepaddress, myform);
			yield return macaddress_post;
			if (!String.IsNullOrEmpty(macaddress_post.error))
			{
				theresult = "Error";
			}
			else
			{
				theresult = macaddress_post.text;
				if (theresult != null && theresult != String.Empty)
				{
					theresult = theresult.Replace("<br", String.Empty);
					string[] lines = theresult.Split('>');
					if (lines.Length > 2)
					{
						theresult = lines[1];
						tempkoins = UnityBuiltins.parseInt(lines[2]);
					}
					else
					{
						theresult = "Error";
					}
				}
			}
		}
		string themacaddress = GUIAbout.getMacAddress();
		// A mismatch leaves koins unchanged. On a match, a count below 1 zeroes koins. Otherwise a
		// second post to theppaddress must succeed before one koin is deducted and coincharged is
		// set.
		if (theresult == themacaddress)
		{
			if (tempkoins < 1)
			{
				GUIAbout.koins = 0;
			}
			else
			{
				myform = new UnityEngine.WWWForm();
				myform.AddField("id", "null");
				UnityRuntimeServices.Invoke(myform, "AddField", new object[] { "Key", PlayIntroSound.thecode }, typeof(UnityEngine.MonoBehaviour));
				macaddress_post = new UnityEngine.WWW(GUIAbout.theppaddress, myform);
				yield return macaddress_post;
				if (String.IsNullOrEmpty(macaddress_post.error))
				{
					GUIAbout.koins = tempkoins - 1;
					GUIAbout.coincharged = true;
					((UnityEngine.Component)this).audio.clip = Koin;
					((UnityEngine.Component)this).audio.volume = GUISettingss.volumeFX;
					((UnityEngine.Component)this).audio.Play();
				}
			}
		}
		yield break;
	}

	public virtual void Main()
	{
	}
}
