/*
 * Every frame, moves the object along its local X and Z by the Horizontal and Vertical input axes,
 * scaled by speed and frame time.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour {

    public float speed = 1f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        float X = Input.GetAxis("Horizontal") * Time.deltaTime * speed;
        float Y = Input.GetAxis("Vertical") * Time.deltaTime * speed;
        transform.Translate(X, 0, Y);
	}
}
