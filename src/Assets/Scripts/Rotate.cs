/*
 * Spins its object about z at 50 degrees per second.
 */
using UnityEngine;

[System.Serializable]
public class Rotate : MonoBehaviour {
	public void Update () {
		transform.Rotate (0, 0, -50 * Time.deltaTime);
	}
}
