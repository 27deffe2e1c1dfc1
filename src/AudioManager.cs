/*
 * Loads a fixed list of audio clips from Resources into a shared dictionary, one clip per frame,
 * and loops a heartbeat sound while the player's health in GunController.currentHP lies between 1
 * and 300. Other scripts reach the clips through the static instance, which Awake sets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    private AudioSource heartSource;

    public Dictionary<string, AudioClip> audioDictionary = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Each name is both the file name under the Resources folder and the dictionary key, so a
    /// repeated name would make Add throw.
    /// </summary>
    string[] audioNames = { "attack", "born", "CannonFire", "dead", "击中1", "idle", "Boos发火球", "Boos死亡", "Boos随机跑","心跳" ,"钻地音效","盾牌怪走"};
   

    void Awake() {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        heartSource = GetComponent<AudioSource>();
        StartCoroutine(LoadAllAudio());
    }

    // Update is called once per frame
    void Update()
    {
        // Example: HP 350 stops the beat, HP 200 starts it if it is silent, and HP 0 fails the
        // middle test and stops it in the last branch.
        if (GunController.currentHP > 300)
        {
            if (heartSource.isPlaying)
            {
                heartSource.Stop();
            }
        }
        else if (GunController.currentHP > 0 && !heartSource.isPlaying)
        {
            heartSource.Play();
        }
        else if (GunController.currentHP < 1 && heartSource.isPlaying)
        {
            heartSource.Stop();
        }
    }

    IEnumerator LoadAllAudio() {
        for (int i = 0; i < audioNames.Length; i++)
        {
            AudioClip clip = Resources.Load<AudioClip>("Auido/" + audioNames[i]);
            audioDictionary.Add(audioNames[i], clip);
            yield return null;
        }
        // Runs only after the loop has yielded once per name, which is twelve frames, so the
        // heartbeat clip is set after every clip is loaded.
        heartSource.clip = audioDictionary["心跳"];
        heartSource.loop = true;
        heartSource.volume = 1;
        heartSource.Stop();
    }
}
