/*
 * A projectile that, once Fire is called, notifies the controller and is pushed along the camera's
 * forward axis. It destroys itself 0.3 seconds later, and if its trigger touched no fruit by then
 * it asks the wall to show a hole at its final position.
 */
using UnityEngine;

public class FruitBullet : MonoBehaviour {

	public FruitController controller;

	public BulletHoleWall wall;

	private bool canFire;

	private float second = 0;

	private Vector3 moveVector;

	private bool jizhong = false;

	public static float up = 0;

	// Use this for initialization
	void Start () {
		moveVector = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		if (canFire) {
			second += Time.deltaTime;

			if(second > 0.3f)
			{
				if(!jizhong)
				{
					wall.ShowHole(transform.position);
				}
				Destroy(gameObject);
			}
		}
	}

	public void Fire()
	{
		controller.BeginShoot ();
		canFire = true;
		controller.Fire ();
		GetComponent<Rigidbody> ().AddForce (Camera.main.transform.forward * 10000);
	}

	void OnTriggerEnter(Collider other)
	{
		FruitScript script = other.gameObject.GetComponent<FruitScript> ();
		if (script != null) {
			// Setting this flag before expiry stops Update from showing a wall hole for a hit.
			jizhong = true;
			controller.ShootFruitNew(script);
		}
	}
}
