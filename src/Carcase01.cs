/*
 * Acts as a timed trigger: when animTime runs out, it activates carcase01Obj if that object is
 * inactive, enabling its NavMeshAgent first. It then clears the reference, sets the timer to 3
 * seconds and deactivates itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class Carcase01 : MonoBehaviour {
    public GameObject carcase01Obj;

    public float animTime = 0;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    if(animTime<=0)
        {
            if(carcase01Obj!=null)
            {
                if (carcase01Obj.activeSelf == false)
                {
                    carcase01Obj.GetComponent<NavMeshAgent>().enabled = true;
                    carcase01Obj.SetActive(true);
                }
            }
           
            animTime = 3;
            carcase01Obj = null;
            this.gameObject.SetActive(false);
        }
        // This decrement still runs on the frame the object deactivates itself, so on reactivation
        // animTime is 3 minus one frame.
        animTime -= Time.deltaTime;
    }
}
