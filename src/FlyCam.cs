/*
 * Flies this object through the waypoints that WaypointCam stores in its static array, looping
 * back to the first after the last. Each frame it eases its rotation toward the current waypoint
 * and always moves along its own facing at moveSpeed, so it curves toward each point instead of
 * snapping onto it.
 */
using UnityEngine;

public class FlyCam : MonoBehaviour {
	int currentWaypoint = 0;
	public float rotateSpeed = 1f;
	public float moveSpeed = 10f;
	public float magnitudeMax = 10f;

	void Update(){
		if (WaypointCam . waypoints . Length > 0) {
			// The waypoint in this object's local space; its length is the distance used below to
			// decide arrival.
			var targetPoint = transform . InverseTransformPoint (new Vector3 (WaypointCam . waypoints [currentWaypoint] . position . x, WaypointCam . waypoints [currentWaypoint] . position . y, WaypointCam . waypoints [currentWaypoint] . position . z));
			var newTarget = new Vector3 (WaypointCam.waypoints [currentWaypoint].position.x, WaypointCam.waypoints [currentWaypoint].position.y, WaypointCam.waypoints [currentWaypoint].position.z);
			var newRotation = Quaternion.LookRotation (newTarget - transform . position);
			transform . rotation = Quaternion . Slerp (transform . rotation, newRotation, Time . deltaTime * rotateSpeed);
			var forward = transform . TransformDirection (Vector3 . forward);
			transform . position += forward * moveSpeed * Time . deltaTime;
			// With magnitudeMax 10, it switches to the next waypoint once within 10 units, even
			// though it never stops moving.
			if (targetPoint . magnitude < magnitudeMax) {
				currentWaypoint++;
				if (currentWaypoint >= WaypointCam . waypoints . Length) {
					currentWaypoint = 0;
				}
			}
		}
	}
}
