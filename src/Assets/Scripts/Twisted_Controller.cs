/*
 * Spins a gem at a random rate and lets it fall through a shared grid: each frame it checks the
 * cell below in Twisted_CreateGems.GemsArray, and if that object is inactive it swaps the two
 * entries, raises the moving flag, and slides down three units. After landing it writes its number
 * into NumsArray at its new cell.
 */
using UnityEngine;

[System.Serializable]
public class Twisted_Controller : MonoBehaviour {

	private float rotx;
	private float roty;
	private float rotz;
	private float rotspeed;
	private float myx;
	private float myy;
	
	private float zfixed;
	
	private bool drop;
	
	private float mytime;
	
	public int mynum;
	
	private bool dragged;
	private bool clickable;
	

	// Use this for initialization
	public void Start () {
		rotx = Random.Range(-50, 50);
		roty = Random.Range(-50, 50);
		rotz = Random.Range(-50, 50);
		rotspeed = 0.5f;
		
		// Grid indices assume a spacing of three units, e.g. x 6 and z 9 give column 2, row 3.
		myx = (transform.position.x/3);
		myy = (transform.position.z/3);
		
		zfixed = 50;
		
		drop = false;
		
		dragged = false;
		clickable = true;
	}
	
	// Update is called once per frame
	public void Update () {
		transform.Rotate (rotx*Time.deltaTime*rotspeed, roty*Time.deltaTime*rotspeed, rotz*Time.deltaTime*rotspeed);
		
		// Row 0 is the bottom, and a gem already dropping does not start another drop.
		if (myy > 0 && ((GameObject)Twisted_CreateGems.GemsArray[System.Convert.ToInt32(myx)][System.Convert.ToInt32(myy-1)]).active == false && !drop){
			zfixed = transform.position.z;
			drop = true;
		
			mytime = 0;
			
			myy -= 1;
			var tempobj = Twisted_CreateGems.GemsArray[System.Convert.ToInt32(myx)][System.Convert.ToInt32(myy)];
			Twisted_CreateGems.GemsArray[System.Convert.ToInt32(myx)][System.Convert.ToInt32(myy)] = gameObject;
			Twisted_CreateGems.GemsArray[System.Convert.ToInt32(myx)][System.Convert.ToInt32(myy+1)] = tempobj;
			
			Twisted_CreateGems.moving = true;
		}
		
		// Grows by five per second, so a drop takes 0.2 seconds.
		mytime += Time.deltaTime*5;
		
		if (drop){
			Vector3 pos = transform.position;
			// Lerp caps its parameter at 1, leaving the gem exactly three units lower.
			pos.z = Mathf.Lerp(zfixed, (zfixed-3), mytime);
			transform.position = pos;
		}
		
		// Landing resets the drop state so the cell below can be checked again.
		if (transform.position.z <= (zfixed-3) && drop){
			drop = false;
			zfixed = 50;
			mytime = 1;
			Twisted_CreateGems.NumsArray[System.Convert.ToInt32(myx)][System.Convert.ToInt32(myy)] = mynum;
		}
	}
}
