/*
 * Shows or hides the hand-and-gun object by toggling its active state.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {

    public GameObject handWithGun;

    public void SetHandWithGunVisible ( bool visible ) {
        handWithGun.SetActive(visible);    
    }
}
