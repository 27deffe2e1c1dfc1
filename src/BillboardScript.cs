/*
 * Every frame, turns the object toward the main camera, then rotates it 90 degrees about its local
 * X axis.
 */
using UnityEngine;

public class BillboardScript : MonoBehaviour {
 
    public void Main(){
 
    }
 
 
    public void Update(){
        transform.LookAt(Camera.main.transform.position);
        transform.Rotate(Vector3.left * -90);
    }
}
