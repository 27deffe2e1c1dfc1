/*
 * Pauses the game while the exit dialog is open and fills its text in Chinese or English. Cancel
 * restores time and removes the dialog, and confirm quits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitGamePanel : MonoBehaviour {
	public Text text;
	void Start(){
		Time.timeScale = 0f;
		if (Util.isChinese ()) {
			text.text = StringCN . exitString;
		} else {
			text.text = StringEN . exitString;
		}
	}
	public void OnCancel(){
	Time.timeScale = 1f;
	Destroy (gameObject);
	}
	public void OnSure(){
		Application.Quit ();
	}
}
