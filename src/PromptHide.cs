using UnityEngine;

public class PromptHide : MonoBehaviour {

	private float showTime= 0;
	public float hideTime = 0.8f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		showTime += Time.deltaTime;
		if (showTime > hideTime) {
			showTime = 0;
			gameObject.SetActive (false);
		}
	}
}
