/*
 * On any collision or trigger contact, spawns the bomb1 prefab two units above the barrel,
 * destroys the barrel, and removes the spawned object half a second later. Both contact handlers
 * run the same steps.
 */
using UnityEngine;
using UnityEngine.AI;

public class BarrelControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}
    public GameObject bomb1;
    public GameObject bomb2;
    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log(">>>>>>>>>>>>>>>>>>:" + collision.gameObject.name);
        GameObject bombObj = GameObject.Instantiate(bomb1, gameObject.transform.position + Vector3.up * 2, Quaternion.identity);
         bombObj.transform.localScale = new Vector3(10, 10, 10);
        GameObject.Destroy(this.gameObject);
        // The timed destroy is scheduled on the spawned copy, so destroying this barrel on the
        // line above does not cancel it.
        GameObject.Destroy(bombObj, 0.5f);
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log(">>>>>>>>>>>>>>>>>>:" + other.gameObject.name);
        GameObject bombObj = GameObject.Instantiate(bomb1, gameObject.transform.position + Vector3.up * 2, Quaternion.identity);
        bombObj.transform.localScale = new Vector3(10, 10, 10);
        GameObject.Destroy(this.gameObject);
        GameObject.Destroy(bombObj, 0.5f);
    }
}
