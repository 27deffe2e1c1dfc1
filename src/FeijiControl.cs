/*
 * Scripted air strike: the plane flies forward, and once past z = 20 it releases a weapon model
 * that DOTween sinks to y = -12 over 1.6 s. One second later missile removes that model, shows an
 * explosion at (0, -12, 20) for 2 s and swaps the plane's sound. It then deals 5000 damage to
 * every enemy in BattleManager's list. Background music is paused from Start until two seconds
 * after the blast, and the plane destroys itself 5 s after it.
 */
using UnityEngine;
using DG.Tweening;

public class FeijiControl : MonoBehaviour
{

    public GameObject N_weaponPerfab;
    private GameObject weapon;
    public GameObject bangPerfab;
    public GameObject bangPerfab2;
    public AudioClip clip2;
    private AudioSource backAudio;
	// Use this for initialization
	void Start () {
	    backAudio = AudioManager.instance.gameObject.GetComponent<AudioSource>();
        backAudio.Pause();
	}
    private int statr =0;
    private bool isShoot = false;
	// Update is called once per frame
	void Update () {
        if (Time.timeScale == 0)
        {
            return;
        }
        // Moves 0.15 units per frame, not per second, and halts while timeScale is 0.
        transform.Translate(Vector3.forward * 0.15f);

        if (transform.position.z > 20&&!isShoot)
        {

            isShoot = true;
          
            Invoke("missile", 1f);
           weapon = Instantiate(N_weaponPerfab, transform.position, Quaternion.identity);
           weapon.transform.localScale = new Vector3(3, 3, 3);
           weapon.transform.Rotate(-90, 0, 0);
           weapon.transform.DOLocalMoveY(-12, 1.6f);

        }

        if (isShoot)
        {
            float angle = transform.eulerAngles.x;
            // After release the plane pitches 0.5 degrees per frame from 0 until its x angle wraps
            // down to 320, about 80 frames.
            if (angle == 0|| angle > 320)
            {
                transform.Rotate(-0.5f, 0, 0);
            }
            
        }
        
	}
    void missile()
    {
        Destroy(weapon); 
        GameObject bang = Instantiate(bangPerfab, new Vector3(0,-12,20), Quaternion.identity);
        AudioSource audio = gameObject.GetComponent<AudioSource>();
        audio.Stop();
        audio.clip = clip2;
        audio.Play();
        Destroy(bang, 2f);

        for (int j = 0; j < BattleManager.instance.enemiesList.Count; j++)
        {
            Agent agent = BattleManager.instance.enemiesList[j].GetComponent<Agent>();
            agent.Hurt = 5000;
            agent.GetInjured(this.transform.position);
        }

        Invoke("backAudioPlay", 2f);
        Destroy(this.gameObject, 5f);
       
    }

    private void backAudioPlay()
    {
        backAudio.Play();
    }

}
