/*
 * Spawns the chosen blood effect prefab slightly forward of the hit point and spawns it on the
 * network. It is destroyed after five seconds, and indices past the array end are ignored.
 */
using UnityEngine;
using UnityEngine.Networking;

public class BloodSelected : MonoBehaviour {

    public GameObject[] bloodEffects;

    public void CmdCreatBloodEffect(Vector3 point, Vector3 look, int index)
    {
        if (bloodEffects.Length <= index)
        {
            return;
        }

        GameObject blood = Instantiate(bloodEffects[index], point, Quaternion.identity);  
        blood.transform.Translate(Vector3.forward * 0.01f);


        NetworkServer.Spawn(blood);
        Destroy(blood, 5);
    }
}
