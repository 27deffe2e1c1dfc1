/*
 * Gives one public call per screen particle effect. The miwu effect is also shown and hidden by
 * toggling its object, while the others only start playing.
 */
using UnityEngine;

public class CameraEffect : MonoBehaviour {

	public ParticleSystem iceHitPS;
	public ParticleSystem poisonPS;
	public ParticleSystem timePS;
	public ParticleSystem explorePS;
	public ParticleSystem miwu;

	public void PlayCameraFrozen(){
		iceHitPS.Play ();
	}

	public void PlayCameraPoison(){
		poisonPS.Play ();
	}

	public void PlayCameraTime(){
		timePS.Play ();
	}

	public void PlayCameraExplore(){
		explorePS.Play ();
	}

	public void PlayCameraMiwu(){
		miwu.gameObject.SetActive (true);
		miwu.Play ();
	}

	public void HideMiwu(){
		// Deactivating the object hides the particles without calling Stop.
		miwu.gameObject.SetActive (false);
	}
}
