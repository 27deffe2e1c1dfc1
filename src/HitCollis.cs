/*
 * Tags a hitbox collider with the character's InfoConterl and head point, which bullets read when
 * resolving head or body hits.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


public class HitCollis : MonoBehaviour {

	public InfoConterl infoControl;
    public GameObject pObj;
    /// <summary>
    /// Bullets spawn head blood here instead of at the raycast hit point.
    /// </summary>
    public Transform shootHeadPoint;


	// Update is called once per frame
	void Update () {
		
	}

    public void HitTarget () {

        if (this.gameObject.name == "Bip01 Head") {
        
        }

        if (this.gameObject.name == "Bip01 Spine") {
        }

    }

}
