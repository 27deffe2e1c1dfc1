using UnityEngine;
using UnityEngine.UI;

public class GameOverPanel : MonoBehaviour {

	public Text text;

	public void SetText(string str)
	{
		text.text = str;
	}

	public void ClosePanel()
	{
		gameObject.SetActive (false);
	}
}
