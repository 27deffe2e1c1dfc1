/*
 * Gathers this object's transforms into a static array that FlyCam reads, and draws each one as a
 * red-by-default sphere gizmo.
 */
using UnityEngine;

public class WaypointCam : MonoBehaviour {
	public static Transform[] waypoints;
	public Color WaypointsColor = new Color (1f, 0f, 0f, 1f);
	public bool draw = true;

	void Awake(){
		// GetComponentsInChildren includes this object's own transform, so it becomes the first
		// waypoint.
		waypoints = gameObject.GetComponentsInChildren<Transform> ();
	}

	void OnDrawGizmos(){
		if (draw) {
			// Re-read on every gizmo draw, so edited children show at once.
			waypoints = gameObject.GetComponentsInChildren<Transform> ();
			foreach (Transform waypoint in waypoints) {
				Gizmos.color = WaypointsColor;
				Gizmos.DrawSphere (waypoint.position, 1f);
				Gizmos.color = WaypointsColor;
				Gizmos.DrawWireSphere (waypoint.position, 6f);
			}
		}
	}
}
