using UnityEngine;

public class FruitGameObjScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 ea = transform.eulerAngles;
        ea.y = Camera.main.transform.eulerAngles.y;
        transform.eulerAngles = ea;
	}
}
