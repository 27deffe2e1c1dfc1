/*
 * Pooled visual effect: once the code fetching it from EffectManager sets isEnable, it counts up
 * to effectTime seconds and then returns itself to the pool with its timer cleared.
 */
using UnityEngine;

public class Effect : MonoBehaviour {


    public string name;//缓存池名字，在缓存池管理中会用到
    /// <summary>
    /// Not serialized, so it always starts false and only runtime code switches it on.
    /// </summary>
    [System.NonSerialized]
    public bool isEnable = false;
    public float effectTime;
    public float currentTime;
	// Use this for initialization
	void Start () {
	}
	// Update is called once per frame
	void Update () {
        if (isEnable)
        {
            currentTime += Time.deltaTime;
            if (currentTime >= effectTime)
            {
                currentTime = 0;
                EffectManager.instance.PutInCache(this.gameObject);
                isEnable = false;
            }
        }
        

	}
}
