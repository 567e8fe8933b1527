using UnityEngine;
using System;

[System.Serializable]
public class ScoreScript : MonoBehaviour {

	[NonSerialized]
	public static int points;
	[NonSerialized]
	public static bool posted;

	public void Start () {
	//Start values
		points = 0;
		posted = false;
	}

	// Update is called once per frame
	public void Update () {
		//Write score in GUI
		guiText.text = ""+points;
	}
	
	public void AddToScore (object addition){
		// Relax mode leaves the score unchanged; the addition must convert to int.
		if (!GUISettingss.relaxMode) points += Convert.ToInt32(addition);
	}
}
