/*
 * Spins the object about its z axis at 45 degrees per second.
 */
using UnityEngine;

public class Collecting : MonoBehaviour {
	
	void Update () {
		transform.Rotate(new Vector3(0,0,45)*Time.deltaTime);
	}
}
