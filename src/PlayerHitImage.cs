/*
 * Each frame, lowers the Image's alpha by subValue, never below zero. PlayHitAnimation sets the
 * start alpha and fade rate from level: level 1 gives 0.6 alpha, fading by 0.009 per frame.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 玩家被击中时的左右下
/// </summary>
public class PlayerHitImage : MonoBehaviour {
	private Color color;
	private float subValue;

	void Start () {
		color = GetComponent<Image> ().color;
	}
	
	void Update () {
		color.a -= subValue;
		color.a = Mathf.Max(color.a, 0.0f);
		GetComponent<Image>().color = color;
	}

	public void PlayHitAnimation (int level) {
		color.a = 0.4f + level * 0.2f;
		subValue = 0.005f + level * 0.004f;
		if(level == 0) {
			subValue = 0.02f;
		} else {
			GetComponent<Image>().color = color;
		}
	}
}
