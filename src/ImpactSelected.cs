/*
 * Spawns a networked impact effect chosen by surface type at a hit point, turns it to face a look
 * target, and destroys it after ten seconds.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ImpactSelected : MonoBehaviour {

	public GameObject[] impactEffects;

	public void CmdCreatImpactEffect(Vector3 point, Vector3 look, ImpactEffectType type) {
		int i = 0;
		switch(type) {
		case ImpactEffectType.centerBlock:
			i = 0;
			break;
		case ImpactEffectType.floor:
			i = 1;
			break;
		case ImpactEffectType.wall:
			i = 2;
			break;
		case ImpactEffectType.wood:
			i = 3;
			break;
		}

		// A type with no matching prefab in impactEffects is ignored.
		if(impactEffects.Length <= i) {
			return;
		}
		GameObject impactEffect = Instantiate(impactEffects[i], point, Quaternion.identity);
		impactEffect.transform.LookAt(look);
		// Moves the effect 0.01 units along its own facing axis, away from the look target.
		impactEffect.transform.Translate(-Vector3.forward * 0.01f);
		NetworkServer.Spawn(impactEffect);
		Destroy(impactEffect, 10.0f);
	}

	public enum ImpactEffectType {
		centerBlock,
		floor,
		wall,
		wood
	}
}
