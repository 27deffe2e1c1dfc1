/*
 * Destroys every object entering its trigger, but reports only not-yet-shot FruitScript objects to
 * controller.DropFruit; Destroy is deferred, so the script stays usable during that call.
 */
using UnityEngine;

public class FruitDestoryCollider : MonoBehaviour {

    public FruitController controller;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter(Collider other)
    {
        FruitScript script = other.gameObject.GetComponent<FruitScript>();
        if (script != null && !script.hasBeenShoot)
        {
            Destroy(other.gameObject);
           
            controller.DropFruit(script);
        }
        else
        {
            Destroy(other.gameObject);
        }
    }
}
