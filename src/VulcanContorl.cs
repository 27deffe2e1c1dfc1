/*
 * Deactivates this object 0.15 seconds after it was last reset and picks a random z scale between
 * 0.6 and 1 for the next time it is shown.
 */
using UnityEngine;

public class VulcanContorl : MonoBehaviour {
	public float showTime;
	private float showDuration=0.15f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		showTime+=Time.deltaTime;
		if(showTime>showDuration){
			transform.localScale=new Vector3(0.5f,0.5f,Random.Range(0.6f,1f));
			showTime=0f;
			gameObject.SetActive(false);
		}
	}
}
