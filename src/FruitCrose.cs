using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class FruitCrose : MonoBehaviour {
    public Image[] image;
    float y = 0;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void PlayFireAnimation(){
		GetComponent<Animator> ().SetTrigger ("Fire");
	}
}
