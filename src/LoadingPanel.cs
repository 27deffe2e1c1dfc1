/*
 * Shows a loading message and a whole-number percentage; progress 0.456 displays as 45% because
 * the cast truncates.
 */
using UnityEngine;
using UnityEngine.UI;

//加载界面
public class LoadingPanel : MonoBehaviour {
	public Text progressText;
	public Text messageText;

	public void SetScene(string scene){
		messageText.text = scene;
		SetProgress (0f);
	}
	public void SetProgress(float progress){
		progressText.text = (int)(progress * 100) + "%";
	}
	public void SetText(string text){
		messageText.text = text;
	}
}
