/*
 * Fixed-size pool of one enemy prefab, chosen by type, that init fills with max inactive copies.
 * Each object's layer marks its state: 10 means free and 11 means handed out. get and putinCache
 * flip both the layer and the active flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cache {

    public EnemyType type;
    private List<GameObject> cacheList = new List<GameObject>();
    public int max;
    public void init()
    { 
         Object prefab = null;
        GameObject obj = null;
        switch (type)
        {
            case EnemyType.Hydralisk:
                prefab = Resources.Load("ArtPrefab/Hydralisk");
                break;
            case EnemyType.Bug:
                prefab = Resources.Load("ArtPrefab/Bug");
                break;
            case EnemyType.Mutalisk:
                prefab = Resources.Load("ArtPrefab/Mutalisk");
                break;
            case EnemyType.LittleBoss:
                prefab = Resources.Load("ArtPrefab/LittleBoss");
                break;
            default:
                break;
        }
   

        // Must run after type and max are set; only Hydralisk, Bug, Mutalisk and LittleBoss load a
        // prefab.
        for (int i = 0; i < max; ++i)
        {
            obj = GameObject.Instantiate(prefab) as GameObject;

            obj.SetActive(false);
            obj.layer = 10;
            cacheList.Add(obj);
        }

    }
    /// <summary>
    /// Returns the first free object in list order, or logs and returns null when all are out: with
    /// max 5, a sixth call before any return gets null.
    /// </summary>
    public GameObject get()
    {
        int length = cacheList.Count;
        for (int i = 0; i < length; ++i)
        {
            if (cacheList[i].layer == 10)
            {
                GameObject obj = cacheList[i];
                obj.SetActive(true);
                obj.layer = 11;
                return obj;
            }
        }
        Debug.Log("怪物缓存池预设数量不够");
        return null;
    }

    /// <summary>
    /// An object not in this pool's list is ignored and keeps its state.
    /// </summary>
    public void putinCache(GameObject go)
    {
        int length = cacheList.Count;
        for (int i = 0; i < length; ++i)
        {
            if (cacheList[i] == go)
            {
                GameObject obj = cacheList[i];
                go.SetActive(false);
                obj.layer = 10;
            }
        }
    }
}
