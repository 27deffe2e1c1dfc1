/*
 * Plays footstep sounds while isPlay is set. A coroutine started in Start loops for the
 * component's lifetime: it alternates clips[0] and clips[1] every 0.4 seconds, and checks again
 * every frame while isPlay is false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Footstep : MonoBehaviour {
    public AudioClip[] clips;
    private float sourceTime = 0.4f;
    private int clipIndex = 0;
    public bool isPlay;
    public AudioSource audioSource;

	// Use this for initialization
	void Start () {
        StartCoroutine(audioSourcePlay());
    }
	
	// Update is called once per frame
	void Update () {
        
    }

    IEnumerator audioSourcePlay()
    {
        while (true)
        {           
            if (isPlay)
            {
                audioSource.clip = clips[clipIndex++];

                // Wrapping at 2 means only the first two clips are ever played.
                if (clipIndex == 2)
                    clipIndex = 0;

                    audioSource.Play();
                yield return new WaitForSeconds(sourceTime);
            }
            else
            {
                yield return null;
            }
           
        }
    }
}
