/*
 * Keeps a queue of honours and plays them one at a time. Show displays the oldest, loads its
 * sprite by language, triggers the animation, removes it, and calls itself again one second later,
 * so the queue drains by itself. On an empty queue it hides the image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class HonourPanel : MonoBehaviour {

	public Image image;

	private List<HonourType> honours = new List<HonourType> ();

	public void SetHonour(HonourType type) {
		honours.Add (type);
	}

	public void Show() {
		if (honours.Count == 0) {
			image.gameObject.SetActive(false);
			return;
		}
		image.gameObject.SetActive (true);
		HonourType type = honours [0];
		string path = string.Empty;
		switch (type) {
		case HonourType.FirstKill:
			path = "honour4";
			break;
		case HonourType.HeadShot:
			path = "honour1";
			break;
		case HonourType.GunKing:
			path = "honour2";
			break;
		case HonourType.Victor:
			path = "honour3";
			break;
		case HonourType.WudiTianxia:
			path = "honour5";
			break;
		}

		if (Util.isChinese ()) {
			image.sprite = Resources.Load ("NetworkGame/Images/" + path, typeof(Sprite)) as Sprite;
		} else {
			// Other languages use the same image name with a "y" suffix.
			image.sprite = Resources.Load ("NetworkGame/Images/" + path + "y", typeof(Sprite)) as Sprite;
		}

		image.GetComponent<Animator> ().SetTrigger ("Show");
		honours.RemoveAt (0);

		Invoke ("Show", 1);
	}

	public enum HonourType {
		FirstKill, //第一滴血
		HeadShot, //爆头
		GunKing, //枪王
		Victor, //胜者
		WudiTianxia, //天下无敌
	}

}
