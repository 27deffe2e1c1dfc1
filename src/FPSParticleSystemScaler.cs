/*
 * Holds a particle scale value that can be edited in the Inspector, runs in edit mode as well, and
 * copies that value into oldScale on Start.
 */
using UnityEngine;

using Debug = System.Diagnostics.Debug;

[ExecuteInEditMode]
public class FPSParticleSystemScaler : MonoBehaviour {
	// Here you can adjust particles' scale
	public float particlesScale = 1.0f;
	// Cached reference to particles' scale
	private float oldScale;

	void Start() {
		oldScale = particlesScale;
	}

	void Update() {
	}
}
