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
        if (other.gameObject.name.Equals("MyFirstPerson"))
        {
            GameObject obj = Carcase_Manager.getCarcase();
            if (obj.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled)
            {
                obj.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
            }
            
            obj.GetComponent<CarcaseControl>().carcaseStat = 0;
            obj.transform.position = gameObject.transform.position;
            GameObject climbEffobj = Carcase_Manager.getClimbEff();
            climbEffobj.transform.position = obj.transform.position;

            if (obj.GetComponent<CarcaseControl>().carcaseType == 0)
            {
                GameObject carcase01 = Carcase_Manager.getCarcase01();
                carcase01.transform.position = obj.transform.position;
                carcase01.GetComponent<Carcase01>().carcase01Obj = obj;
                if (!carcase01.activeSelf)
                {
                    carcase01.SetActive(true);
                }
            }
            else
            {
                obj.SetActive(true);
                obj.GetComponent<Animation>().Play("climb");
                obj.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
            }
            climbEffobj.SetActive(true);
        }
    }
}
