/*
 * Holds a scene reference and a LoadScene coroutine that waits one frame and then finishes; no
 * other behaviour runs.
 */
using UnityEngine;
using System.Collections;

public class DontDestroyOnLoad : MonoBehaviour
{


	// Use this for initialization
	void Start () {
       
	}
    public GameObject scene;
    public IEnumerator LoadScene()
    {
        yield return null;        
    }
	// Update is called once per frame
	void Update ()
    {

	}
}
