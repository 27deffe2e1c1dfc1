/*
 * Spawns a copy of oh at a hit point as a child of this wall, turned to the main camera's
 * rotation, and removes it after one second.
 */
using UnityEngine;

public class BulletHoleWall : MonoBehaviour {
	
	public GameObject oh;
	public void ShowHole(Vector3 position){
		GameObject bulletHoleHit = Object.Instantiate (oh);
		bulletHoleHit.transform.SetParent (transform);
		bulletHoleHit.transform.position = position;
		// Copying the camera's rotation makes the hole face along the view direction.
		bulletHoleHit.transform.eulerAngles = Camera.main.transform.eulerAngles;
		Destroy (bulletHoleHit,1f);
	}
}
