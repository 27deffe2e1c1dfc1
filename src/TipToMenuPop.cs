/*
 * Sets the localized tip text on start and hides its own object when Disiss is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipToMenuPop : MonoBehaviour {

	public Text tipText;
	// Use this for initialization
	void Start () {
		if (Util.isChinese()) {
			tipText.text = StringCN.networkStr30;
		} else {
			tipText.text = StringEN.networkStr30;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Disiss() {
		this.gameObject.SetActive (false);
	}
}
