/*
 * Plays game sound through the AudioSource components on this GameObject, which Start collects.
 * Source 0 is kept for looping background music and switches between two clips. The other sources
 * form a pool for one-shot effects: each public Play method hands its clip to the private Play,
 * which uses the first idle source. Start must run before any of these methods, because sources is
 * null until then.
 */
using UnityEngine;

public class FruitAudio : MonoBehaviour {

	public AudioClip shoot;
	public AudioClip juice;
	public AudioClip fozen;
	public AudioClip special;
	public AudioClip poison;
	public AudioClip addScore;
	public AudioClip addTime;
	public AudioClip addSpecialScore;
	public AudioClip gameOver;
	public AudioClip timeCount;
	public AudioClip pingzisui;
	public AudioClip yilaguan;
	public AudioClip explore;
	public AudioClip pingziBMG;
	public AudioClip shuiguoBMG;
	public AudioClip errorClip;
	public AudioClip levelFinish;
	public AudioClip reload;

	/// <summary>
	/// Kept in the order GetComponents returns. Index 0 is the music channel and indices 1 and up
	/// are effect channels, so the object needs at least two AudioSource components for effects to
	/// be heard.
	/// </summary>
	private AudioSource[] sources;

	public AudioClip newGalss;
	public AudioClip niunai;
	public AudioClip newYilaguan;

	// Use this for initialization
	void Start () {
		sources = this.gameObject.GetComponents<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Replaces whatever clip source 0 held, so calling this after PlayPingziBg switches tracks
	/// instead of layering them.
	/// </summary>
	public void PlayFruitBg()
	{
		sources [0].clip = shuiguoBMG;
		sources [0].loop = true;
		sources[0].Play ();
	}

	public void PauseBg()
	{
		if (sources [0] != null && sources [0].isPlaying) {
			sources [0].Pause ();
		}
	}

	public void RestartBg()
	{
		// Only this method checks whether sources is null, so it can be called before Start
		// without throwing.
		if (sources != null && sources [0] != null && !sources [0].isPlaying) {
			sources [0].Play ();
		}
	}

	public void PlayPingziBg()
	{
		sources [0].clip = pingziBMG;
		sources [0].loop = true;
		sources[0].Play ();
	}

	public void PlayShoot()
	{
		Play (shoot);
	}
	public void PlayJuice()
	{
		Play (juice);
	}
	public void PlayFozen()
	{
		Play (fozen);
	}
	public void PlaySpecial()
	{
		Play (special);
	}
	public void PlayPoison()
	{
		Play (poison);
	}
	public void PlayAddScore()
	{
		Play (addScore);
	}
	public void PlayAddTime()
	{
		Play (addTime);
	}
	public void PlayAddSpecialScore()
	{
		Play (addSpecialScore);
	}
	public void PlayGameOver()
	{
		Play (gameOver);
	}
	public void playTimeCount()
	{
		Play (timeCount);
	}
	/// <summary>
	/// Plays newYilaguan, not the yilaguan field.
	/// </summary>
	public void PlayYilaguan()
	{
		Play (newYilaguan);
	}
	/// <summary>
	/// Plays the newGalss clip.
	/// </summary>
	public void PlayBottle()
	{
		Play (newGalss);
	}
	public void PlayMilk()
	{
		Play (niunai);
	}
	public void PlayExplore()
	{
		Play (explore);
	}

	public void PlayError()
	{
		Play(errorClip);
	}

	public void PlayLevelFinish()
	{
		Play (levelFinish);
	}

	public void PlayReload()
	{
		Play (reload);
	}

	private void Play(AudioClip clip)
	{
		// Starts at 1 so effects never interrupt the music on source 0. If every effect source is
		// busy, the loop ends without playing and the clip is dropped.
		for (int i = 1; i < sources.Length; i++) {
			if (!sources[i].isPlaying) {
				sources[i].PlayOneShot (clip);
				break;
			}
		}
	}
}
