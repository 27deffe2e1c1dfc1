/*
 * When the first-person player enters this trigger, it takes a pooled monster from Carcase_Manager
 * and places it, with a climb effect, at the trigger's position. A monster whose carcaseType is 0
 * is not shown itself: a pooled Carcase01 object is placed there and given a reference to it. Any
 * other type is activated in place, playing its climb animation with its NavMeshAgent off.
 */
using UnityEngine;

public class CarcaseTrigger : MonoBehaviour {
    public GameObject[] carcasePrefbs;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {

    }
    void OnTriggerEnter(Collider other)
    {
        // The player is matched only by GameObject name, so renaming the player object stops this
        // trigger firing.
        if (other.gameObject.name.Equals("MyFirstPerson"))
        {
            GameObject carcase = Carcase_Manager.getCarcase();
            if (carcase.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled)
            {
                carcase.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
            }
            
            // The state value is reset to 0 before positioning, as randomCreat also does for its
            // spawns.
            carcase.GetComponent<CarcaseControl>().carcaseStat = 0;
            carcase.transform.position = gameObject.transform.position;
            GameObject climbEffobj = Carcase_Manager.getClimbEff();
            climbEffobj.transform.position = carcase.transform.position;

            if (carcase.GetComponent<CarcaseControl>().carcaseType == 0)
            {
                GameObject carcase01 = Carcase_Manager.getCarcase01();
                carcase01.transform.position = carcase.transform.position;
                carcase01.GetComponent<Carcase01>().carcase01Obj = carcase;
                if (!carcase01.activeSelf)
                {
                    carcase01.SetActive(true);
                }
            }
            else
            {
                carcase.SetActive(true);
                carcase.GetComponent<Animation>().Play("climb");
                carcase.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
            }
            climbEffobj.SetActive(true);
        }
    }
}
