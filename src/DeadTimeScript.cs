/*
 * Destroys its object once the summed frame time reaches second seconds.
 */
using UnityEngine;

public class DeadTimeScript : MonoBehaviour {

	public float second;

	float passTime;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Scaled time stops while Time.timeScale is 0, so the countdown pauses during the exit
		// dialog.
		passTime += Time.deltaTime;
		if (passTime >= second) {
			Destroy(gameObject);
		}
	}
}
