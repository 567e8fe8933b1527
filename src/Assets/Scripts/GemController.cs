/*
 * Drives one gem on a 10 by 10 board whose cells sit 3 world units apart, and keeps the shared
 * CreateGems arrays in step with it. A press and drag slides the gem one cell along a single axis
 * while the neighbour on that side slides the other way. On release, a coroutine tests the swap on
 * a copy of NumsArray and commits it only if a run of three appears. Update handles falling into
 * an inactive cell below, spinning, and one-time appearance changes chosen by the object's tag.
 * The gem's own indices and those of its swap partner are corrected through the static dragx/dragy
 * pair.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;

[System.Serializable]
public partial class GemController : MonoBehaviour {
	
	private float rotx;
	private float roty;
	private float rotz;
	private float rotspeed;
	/// <summary>
	/// Grid column and row, derived from world x and z divided by 3 and moved by swaps and drops.
	/// </summary>
	public int myx;
	public int myy;
	/// <summary>
	/// Holds the z where the current drop started; 50 is the resting value between drops.
	/// </summary>
	private int zfixed;
	private bool drop;
	/// <summary>
	/// Interpolation time for drops, advanced five times faster than real time so a drop takes
	/// about 0.2 seconds.
	/// </summary>
	private float mytime;
	/// <summary>
	/// Value this gem writes into CreateGems.NumsArray when it lands after a drop or a swap.
	/// </summary>
	public int mynum;
	private bool dragged;
	/// <summary>
	/// Copy of the board used to try out a swap before committing it.
	/// </summary>
	private UnityScript.Lang.Array[] TempNumsArray;
	private bool clickable;
	/// <summary>
	/// Last tag whose one-time setup has run in Update, so that setup isn't repeated every frame.
	/// </summary>
	private string assignedTag;
	public bool test;
	public GameObject[] g0;
	private float nextGem;
	private float gemRate = 2;
	private int rand;
	private int tempColor;
	private CreateGems creator;
	public bool debbug;
	/// <summary>
	/// Exclusive upper bound of the special-tag roll in Start, so each of the three special tags
	/// has a 1 in 30 chance.
	/// </summary>
	private int randomizedPower = 30;
	public bool debug;
	
	public virtual void Start ()
	{
		assignedTag = string.Empty;
		// CreateGems must sit on the object tagged MainCamera, or creator stays null and
		// ChangeParticles fails.
		creator = (CreateGems)(GameObject.FindGameObjectWithTag("MainCamera").GetComponent("CreateGems"));
		var roll = Random.Range(0, randomizedPower);
		rotx = Random.Range(-50, 50);
		roty = Random.Range(-50, 50);
		rotz = Random.Range(-50, 50);
		rotspeed = 0.5f;
		// Truncating division maps positions 0, 3, ..., 27 to indices 0 through 9.
		myx = (int)(transform.position.x / 3);
		myy = (int)(transform.position.z / 3);
		zfixed = 50;
		drop = false;
		dragged = false;
		clickable = true;
		
		// Rolls 0 and 4 to 29 leave the tag as set on the prefab.
		if(roll == 1)
		gameObject.tag = "Multicolor";
		else if(roll == 2)
		gameObject.tag = "MorphGem";
		else if(roll == 3)
		gameObject.tag = "Overkill";
	}
	
	public virtual void OnMouseEnter(){
		rotx = Random.Range(-50, 50);
		roty = Random.Range(-50, 50);
		rotz = Random.Range(-50, 50);
		rotspeed = 2.0f;
	}
	
	public virtual void OnMouseExit(){
		rotspeed = 0.5f;
	}
	
	public virtual void OnMouseDown(){
		// Drags start only while the board is resting and no release coroutine from this gem is
		// still running.
		if(CreateGems.resting && clickable == true){
			rotspeed = 0;
			// The start position is truncated to whole units and is the reference for every clamp
			// and offset until release.
			CreateGems.initialx = (int)transform.position.x;
			CreateGems.initialz = (int)transform.position.z;
			dragged = true;
		}
	}
	
	public virtual void OnMouseDrag(){
		GameObject topGem = null, bottomGem = null, rightGem = null, leftGem = null;
		if(dragged==true && gameObject.tag != "Brick"){
			var camera = Camera.main;
			var pos = camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
			SetX(transform, pos.x);
			SetZ(transform, pos.z);
			// Locks the drag to the dominant axis by snapping the other coordinate back to its
			// start.
			if(Mathf.Abs(pos.x - CreateGems.initialx) > Mathf.Abs(pos.z - CreateGems.initialz))
			SetZ(transform, CreateGems.initialz);
			else
			SetX(transform, CreateGems.initialx);
			// A Brick neighbour blocks movement toward it, so the gem is pulled back to its start
			// on that side.
			if(myx+1 < 10 && ((GameObject)CreateGems.GemsArray[myx+1][myy]).tag == "Brick")
			if(transform.position.x > CreateGems.initialx)
			SetX(transform, CreateGems.initialx);
			if(myx-1 >= 0 && ((GameObject)CreateGems.GemsArray[myx-1][myy]).tag == "Brick")
			if(transform.position.x < CreateGems.initialx)
			SetX(transform, CreateGems.initialx);
			if(myy+1 < 10 && ((GameObject)CreateGems.GemsArray[myx][myy+1]).tag == "Brick")
			if(transform.position.z > CreateGems.initialz)
			SetZ(transform, CreateGems.initialz);
			if(myy-1 >= 0 && ((GameObject)CreateGems.GemsArray[myx][myy-1]).tag == "Brick")
			if(transform.position.z < CreateGems.initialz)
			SetZ(transform, CreateGems.initialz);
			// Clamps travel to one cell (3 units) from the start and to the board span 0 to 27.
			if(transform.position.x > CreateGems.initialx+3)
			SetX(transform, CreateGems.initialx+3);
			if(transform.position.x < CreateGems.initialx-3)
			SetX(transform, CreateGems.initialx-3);
			if(transform.position.x > 27)
			SetX(transform, 27);
			if(transform.position.x < 0)
			SetX(transform, 0);
			if(transform.position.z > CreateGems.initialz+3)
			SetZ(transform, CreateGems.initialz+3);
			if(transform.position.z < CreateGems.initialz-3)
			SetZ(transform, CreateGems.initialz-3);
			if(transform.position.z > 27)
			SetZ(transform, 27);
			if(transform.position.z < 0)
			SetZ(transform, 0);
			
			rotspeed = 0;
			// Each neighbour is first put back at its home cell so that only the one in the drag
			// direction ends up offset.
			if(myy < 9){topGem = CreateGems.GemsArray[myx][myy+1] as GameObject;
			SetZ(topGem.transform, CreateGems.initialz + 3);}
				
			if(myy > 0){bottomGem = CreateGems.GemsArray[myx][myy-1] as GameObject;
			SetZ(bottomGem.transform, CreateGems.initialz - 3);}
			
			if(myx < 9){rightGem = CreateGems.GemsArray[myx+1][myy] as GameObject;
			SetX(rightGem.transform, CreateGems.initialx + 3);}
			
			if(myx > 0){leftGem = CreateGems.GemsArray[myx-1][myy] as GameObject;
			SetX(leftGem.transform, CreateGems.initialx - 3);}
			
			// Mirrors the drag onto the neighbour: with the gem at initialz + 1.2, the top gem
			// sits at initialz + 1.8, so the two meet halfway.
			if(transform.position.z > CreateGems.initialz){
				SetZ(topGem.transform, CreateGems.initialz + 3 - (transform.position.z - CreateGems.initialz));
			}
			if(transform.position.z < CreateGems.initialz){ 
				SetZ(bottomGem.transform, CreateGems.initialz - 3 + (CreateGems.initialz - transform.position.z));
			}
			if(transform.position.x > CreateGems.initialx){ 
				SetX(rightGem.transform, CreateGems.initialx + 3 - (transform.position.x - CreateGems.initialx));
			}
			if(transform.position.x < CreateGems.initialx){
				SetX(leftGem.transform, CreateGems.initialx - 3 + (CreateGems.initialx - transform.position.x));
			}
		}
	}

	/// <summary>
	/// Unity runs this as a coroutine, which lets the commit wait before updating NumsArray.
	/// </summary>
	public virtual IEnumerator OnMouseUp(){
		test = true;
		if(dragged==true){
			dragged = false;
			// Blocks new drags on this gem until the coroutine finishes, including its 0.2 second
			// wait.
			clickable = false;
			if(myy < 9){var topGem = CreateGems.GemsArray[myx][myy+1] as GameObject;
			SetZ(topGem.transform, CreateGems.initialz + 3);}
				
			if(myy > 0){var bottomGem = CreateGems.GemsArray[myx][myy-1] as GameObject;
			SetZ(bottomGem.transform, CreateGems.initialz - 3);}
			
			if(myx < 9){var rightGem = CreateGems.GemsArray[myx+1][myy] as GameObject;
			SetX(rightGem.transform, CreateGems.initialx + 3);}
			
			if(myx > 0){var leftGem = CreateGems.GemsArray[myx-1][myy] as GameObject;
			SetX(leftGem.transform, CreateGems.initialx - 3);}
			
			// A release counts as a swap attempt only past 2 units, which is two thirds of a cell;
			// shorter drags snap back.
			if(transform.position.z > CreateGems.initialz+2 || transform.position.z < CreateGems.initialz-2
			|| transform.position.x > CreateGems.initialx+2 || transform.position.x < CreateGems.initialx-2){
			var a = myx;
			var b = myy;
			var makesline = false;
			
			// Builds ten empty UnityScript Arrays and fills each with one column of NumsArray, so
			// the trial swap leaves the real board untouched.
			TempNumsArray = (UnityScript.Lang.Array[])new UnityScript.Lang.Array(10).ToBuiltin(typeof(UnityScript.Lang.Array));
			for (var l = 0; l < 10; l++){
				TempNumsArray[l] = new UnityScript.Lang.Array();
				for(var m = 0; m < 10; m++){
					TempNumsArray[l].Push(CreateGems.NumsArray[l][m]);
				}
			}
			// Picks the target cell from the release position; the axis lock in OnMouseDrag means
			// normally only one coordinate passes its threshold.
			if(transform.position.x > CreateGems.initialx+2)
				a = myx+1;
			if(transform.position.x < CreateGems.initialx-2)
				a = myx-1;
			if(transform.position.z > CreateGems.initialz+2)
				b = myy+1;
			if(transform.position.z < CreateGems.initialz-2)
				b = myy-1;
			TempNumsArray[a][b] = CreateGems.NumsArray[myx][myy];
			TempNumsArray[myx][myy] = CreateGems.NumsArray[a][b];
			// Scans every run of three along x over the whole board, so any run anywhere, not only
			// one through the swapped cells, sets makesline. Value 13, which Multicolor gems
			// write, matches any value, and 14, which Brick gems write, never completes a run. For
			// example 5, 13, 5 passes through the second test.
			for (var i = 0; i < 8; i++){
				for(var j = 0; j < 10; j++){
				if((TempNum(i,j) >= 0 && TempNum(i,j) <= 9) || TempNum(i,j)==13)
				if(TempNum(i,j) == TempNum(i+1,j) || TempNum(i,j)==13)
				if(TempNum(i+1,j) == TempNum(i+2,j) || TempNum(i+1,j)==13 || TempNum(i+2,j)==13)
				if(TempNum(i,j)!=14 && TempNum(i+1,j)!=14)
				makesline = true;
				if(TempNum(i+1,j)==13)
				if(TempNum(i,j)==TempNum(i+2,j) || TempNum(i+2,j)==13)
				if(TempNum(i,j)!=14 && TempNum(i+2,j)!=14)	
				makesline = true;
				if(TempNum(i+2,j)==13 && TempNum(i,j)==TempNum(i+1,j)
				&& TempNum(i,j)!=14 && TempNum(i+1,j)!=14)
				makesline = true;
				}
			}
			// Same three tests as above, applied to runs along z.
			for (var k = 0; k < 10; k++){
				for(var n = 0; n < 8; n++){
				if((TempNum(k,n) >= 0 && TempNum(k,n) <= 9) || TempNum(k,n)==13)
				if(TempNum(k,n) == TempNum(k,n+1) || TempNum(k,n)==13)
				if(TempNum(k,n+1) == TempNum(k,n+2) || TempNum(k,n+1)==13 || TempNum(k,n+2)==13)
				if(TempNum(k,n)!=14 && TempNum(k,n+1)!=14)
				makesline = true;
				if(TempNum(k,n+1)==13)
				if(TempNum(k,n)==TempNum(k,n+2) || TempNum(k,n+2)==13)
				if(TempNum(k,n)!=14 && TempNum(k,n+2)!=14)	
				makesline = true;
				if(TempNum(k,n+2)==13 && TempNum(k,n)==TempNum(k,n+1)
				&& TempNum(k,n)!=14 && TempNum(k,n+1)!=14)
				makesline = true;
				}
			}
			if(makesline == true){
				if(transform.position.z > CreateGems.initialz+2)
				{
					// Snaps the gem into the target cell and the neighbour into the start cell,
					// then swaps their GemsArray slots.
					SetZ(transform, CreateGems.initialz + 3);
					SetZ(((GameObject)CreateGems.GemsArray[myx][myy+1]).transform, CreateGems.initialz);
		
					CreateGems.GemsArray[myx][myy] = CreateGems.GemsArray[myx][myy+1];
					CreateGems.GemsArray[myx][myy+1] = gameObject;
					// Marks the neighbour's old cell; the neighbour's Update sees its indices
					// match, recomputes them from its new position and clears the marker.
					CreateGems.dragx = myx;
					CreateGems.dragy = myy+1;
					
					// NumsArray and this gem's indices change only after the 0.2 second wait.
					yield return new WaitForSeconds(0.2f);
					
					CreateGems.NumsArray[myx][myy] = CreateGems.NumsArray[myx][myy+1];
					CreateGems.NumsArray[myx][myy+1] = mynum;
					myy++;
				}
				if(transform.position.z < CreateGems.initialz-2)
				{
					SetZ(transform, CreateGems.initialz - 3);
					SetZ(((GameObject)CreateGems.GemsArray[myx][myy-1]).transform, CreateGems.initialz);
					CreateGems.GemsArray[myx][myy] = CreateGems.GemsArray[myx][myy-1];
					CreateGems.GemsArray[myx][myy-1] = gameObject;
					CreateGems.dragx = myx;
					CreateGems.dragy = myy-1;
			
					yield return new WaitForSeconds(0.2f);
					
					CreateGems.NumsArray[myx][myy] = CreateGems.NumsArray[myx][myy-1];
					CreateGems.NumsArray[myx][myy-1] = mynum;
					myy--;
				}
				if(transform.position.x > CreateGems.initialx+2)
				{
					SetX(transform, CreateGems.initialx + 3);
					SetX(((GameObject)CreateGems.GemsArray[myx+1][myy]).transform, CreateGems.initialx);
					CreateGems.GemsArray[myx][myy] = CreateGems.GemsArray[myx+1][myy];
					CreateGems.GemsArray[myx+1][myy] = gameObject;
					CreateGems.dragx = myx+1;
					CreateGems.dragy = myy;
				
					yield return new WaitForSeconds(0.2f);
					
					CreateGems.NumsArray[myx][myy] = CreateGems.NumsArray[myx+1][myy];
					CreateGems.NumsArray[myx+1][myy] = mynum;
					myx = myx + 1;
				}
				if(transform.position.x < CreateGems.initialx-2)
				{
					SetX(transform, CreateGems.initialx - 3);
					SetX(((GameObject)CreateGems.GemsArray[myx-1][myy]).transform, CreateGems.initialx);
					CreateGems.GemsArray[myx][myy] = CreateGems.GemsArray[myx-1][myy];
					CreateGems.GemsArray[myx-1][myy] = gameObject;
					CreateGems.dragx = myx-1;
					CreateGems.dragy = myy;
			
					yield return new WaitForSeconds(0.2f);
					
					CreateGems.NumsArray[myx][myy] = CreateGems.NumsArray[myx-1][myy];
					CreateGems.NumsArray[myx-1][myy] = mynum;
					myx = myx - 1;
				}
			}
			else {
			// No run found, so the gem returns to its start and the neighbours stay at home.
			test = false;
			SetX(transform, CreateGems.initialx);
			SetZ(transform, CreateGems.initialz);}
			}
			else{
			SetX(transform, CreateGems.initialx);
			SetZ(transform, CreateGems.initialz);}
			// Runs after any wait above, re-enabling drags only once the swap is fully committed.
			clickable = true;
		}
	}

	public virtual void Update () {
		if(debug == true)
		print(CreateGems.NumsArray[myx][myy]);
		// Reached by the swap partner: its transform was moved but its indices were not.
		if(CreateGems.dragx == myx && CreateGems.dragy == myy){
			myx = (int)(transform.position.x / 3);
			myy = (int)(transform.position.z / 3);
			CreateGems.dragx = -1;
			CreateGems.dragy = -1;
		}
		if(gameObject.tag == "Brick")
			transform.Rotate(rotx * Time.deltaTime * rotspeed, 0, 0);
		else
			transform.Rotate(rotx * Time.deltaTime * rotspeed, roty * Time.deltaTime * rotspeed, rotz * Time.deltaTime * rotspeed);

		// An inactive object in the cell below starts a one-cell drop. Indices and GemsArray are
		// updated at once, but NumsArray waits until landing.
		if(myy > 0 && ((GameObject)CreateGems.GemsArray[myx][myy-1]).active == false && drop == false){
			zfixed = (int)transform.position.z;
			drop = true;
			mytime = 0;
			myy--;
			var tempgo = CreateGems.GemsArray[myx][myy];
			CreateGems.GemsArray[myx][myy] = gameObject;
			CreateGems.GemsArray[myx][myy+1] = tempgo;
			CreateGems.moving = true;
		}
		mytime = mytime + Time.deltaTime*5;
		if(drop == true){
			// Lerp clamps its parameter, so z goes from zfixed to zfixed - 3 and stays there once
			// mytime passes 1.
			var droppedZ = Mathf.Lerp(zfixed, zfixed - 3, mytime);
			SetZ(transform, droppedZ);
		}
		// Landing resets zfixed to 50 and writes mynum at the new cell.
		if(transform.position.z <= zfixed - 3 && drop == true){
			drop = false;
			zfixed = 50;
			mytime = 1;
			CreateGems.NumsArray[myx][myy] = mynum;
		}
		// A MorphGem rewrites its cell every frame with its current rand. Every gemRate seconds it
		// picks a new rand and copies that gem's colour and effects from GemsCopy.
		if(gameObject.tag == "MorphGem"){ 
			CreateGems.NumsArray[myx][myy] = rand; 
			if(assignedTag != "MorphGem")
			{
			((MeshFilter)gameObject.GetComponent(typeof(MeshFilter))).mesh = ((MeshFilter)g0[11].GetComponent(typeof(MeshFilter))).mesh;
			transform.localScale = new Vector3(2,2,2);
			assignedTag = "MorphGem";
			}
			if(Time.time > nextGem){
				rand = Random.Range(0, CreateGems.gemrange);
				renderer.material.color = ((GameObject)creator.GemsCopy[rand]).renderer.material.color;
				ChangeParticles(rand);
				nextGem = Time.time + gemRate;
			}
			
			// f is the fractional part of half the time, giving a 2 second pulse. At time 0.5, f
			// is 0.25, the sine is 1 and the scale is 2 × 1.1 = 2.2; the range is 1.8 to 2.2.
			var f = Time.time * 0.5f;
  			f -= Mathf.Floor (f);
  			var pulse = Mathf.Sin (f * 2 * Mathf.PI);
			transform.localScale = new Vector3(2,2,2) * ((pulse + 1) * 0.1f + 0.9f);
		}
		
		// Brick setup runs once; it writes 14 so the run checks in OnMouseUp never match this
		// cell.
		if(gameObject.tag == "Brick" && assignedTag != "Brick"){
			transform.localRotation = new Quaternion(0,0,0,0);
			CreateGems.NumsArray[myx][myy] = 14;
			MorphGem(14);
			transform.localScale = new Vector3(2,2,2);
			assignedTag = "Brick";
		}
		
		if(gameObject.tag == "Multicolor"){ 
			// Written every frame, so the cell keeps 13, which the run checks treat as a wildcard.
			CreateGems.NumsArray[myx][myy] = 13; 
			if(assignedTag != "Multicolor")
			{
			MorphGem(13);
			assignedTag = "Multicolor";
			renderer.materials = g0[13].renderer.materials;
			}
		}
		
		if(gameObject.tag == "Overkill" && assignedTag != "Overkill"){ 
			((MeshFilter)gameObject.GetComponent(typeof(MeshFilter))).mesh = ((MeshFilter)g0[10].GetComponent(typeof(MeshFilter))).mesh;
			assignedTag = "Overkill";
		}

		if(gameObject.tag == "QuadBomb"){
			if(assignedTag != "QuadBomb")
			{
			MorphGem(12); 
			transform.localScale = new Vector3(2,2,2);
			assignedTag = "QuadBomb";
			}
		}
		
		// While set, this forces the cell value and appearance to tempColor every frame.
		if(debbug == true){ 
			CreateGems.NumsArray[myx][myy] = tempColor;
			MorphGem(tempColor);
		}
	}
	/// <summary>
	/// Replaces the child effect with a copy of the one on GemsCopy[tnum] and copies that gem's
	/// light colour. The copy is renamed so the next call can Find and destroy it.
	/// </summary>
	public virtual void ChangeParticles(int tnum){
		if(transform.childCount > 0)	
		Destroy(transform.Find("Diamond FX").gameObject);
		var go = (GameObject)Instantiate(((GameObject)creator.GemsCopy[tnum]).transform.Find("Diamond FX").gameObject, transform.position, transform.rotation);
		if (go)
			go.transform.parent = transform;
		go.name = "Diamond FX";
		
		((Light)gameObject.GetComponent(typeof(Light))).color = ((Light)((GameObject)creator.GemsCopy[tnum]).GetComponent(typeof(Light))).color;
	}

	/// <summary>
	/// Takes mesh and material from g0[tnum], so g0 must hold at least tnum + 1 entries.
	/// </summary>
	public virtual void MorphGem(int tnum){
		((MeshFilter)gameObject.GetComponent(typeof(MeshFilter))).mesh = ((MeshFilter)g0[tnum].GetComponent(typeof(MeshFilter))).mesh;
		renderer.material = g0[tnum].renderer.material;
	}

	/// <summary>
	/// Reads a boxed trial-board entry back as an int for the run comparisons.
	/// </summary>
	private int TempNum(int x, int y){
		return System.Convert.ToInt32(TempNumsArray[x][y]);
	}

	/// <summary>
	/// Transform.position returns a Vector3 copy, so the copy is edited and assigned back.
	/// </summary>
	private static void SetX(Transform target, float x){
		var position = target.position;
		position.x = x;
		target.position = position;
	}

	private static void SetZ(Transform target, float z){
		var position = target.position;
		position.z = z;
		target.position = position;
	}
}
