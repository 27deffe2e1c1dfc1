/*
 * Loads the named clips from Resources, one per frame after a short delay, then loops the
 * background clip. audioDictionary fills gradually, so lookups made before loading ends can miss.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FireAudioManager : MonoBehaviour
{
	public static FireAudioManager instance;
	public AudioSource source;
	public Dictionary<string, AudioClip> audioDictionary = new Dictionary<string, AudioClip>();
	private string[] audioNames = new string[]{
		"FireAttack",
		"FireBackground",
		"Down",
		"Lightning",
		"FireBorn",
		"FireBorn2",
		"FireInjured",
		"RongyanATk",
		"QiLinAtk",
		"GouAtk",
		"BossFireball",
		"BossSkill"
	};
	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
		StartCoroutine (LoadAllAudio ());
	}

	void Update ()
	{
		
	}

	IEnumerator LoadAllAudio ()
	{
		yield return new WaitForSeconds (0.1f);
		for (int i = 0; i < audioNames.Length; i++) {
			// Add throws on a repeated name, so the names must stay distinct.
			audioDictionary.Add (audioNames [i], Resources.Load<AudioClip> ("Auido/" + audioNames [i]));
			yield return null;
		}
		// The background clip is assigned only after every clip is loaded.
		source.clip = audioDictionary ["FireBackground"];
		playBackGround ();
	}

	void playBackGround ()
	{
		source.loop = true;
		source.volume = 0.6f;
		source.Play ();
	}

    /// <summary>
    /// 暂停背景音乐
    /// </summary>
	public void PauseBackGround ()
	{
		source.Pause ();
	}
    /// <summary>
    /// 继续背景音乐
    /// </summary>
	public void UnPauseBackGround ()
	{
		source.UnPause ();
	}
}
