/*
 * A trigger that switches the player between CharacterController and NavMeshAgent movement and
 * starts the update-point wave. Leaving it at z below 32.1 sets isStar once and starts
 * Carcase_Manager.StarUpdateCarcase. Entering turns on CharacterController movement before that,
 * and afterwards only while the hostage is within 10 units of the player. Leaving always clears
 * it.
 */
using UnityEngine;

public class Security : MonoBehaviour {
    public bool isStar = false;
    public Transform player;
    public Transform hostage;
    void OnTriggerEnter(Collider other)
    {
        bool isHostageNear = Vector3.Distance(player.position, hostage.position) < 10;
        if (other.gameObject.name.Equals("MyFirstPerson"))
        {
            if (!isStar || isHostageNear)
            {
                other.gameObject.GetComponent<PersonPlayControl>().isUseCC = true;
            }
            
        }
    }
    void OnTriggerExit(Collider other)
    {
      
        if (other.gameObject.name.Equals("MyFirstPerson"))
        {
            other.gameObject.GetComponent<PersonPlayControl>().isUseCC = false;
            if (!isStar)
            {
                if (other.gameObject.transform.position.z < 32.1)
                {
                    isStar = true;
                    StartCoroutine(Carcase_Manager.instance.StarUpdateCarcase());
                }               
            }            
        }
    }

}
