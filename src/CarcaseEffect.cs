/*
 * Once isEnable is set, counts up to effectTime seconds, then passes this object to
 * CarcaseManager.instance.PutInCache. It resets its timer and flag so it can be started again.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarcaseEffect : MonoBehaviour {
    public bool isEnable = false;
    public float effectTime;
    private float currentTime = 0;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if(isEnable)
        {
            currentTime += Time.deltaTime;
            if(currentTime >= effectTime)
            {
                currentTime = 0;
                CarcaseManager.instance.PutInCache(this.gameObject);
                isEnable = false;
            }
        }
	}
}
