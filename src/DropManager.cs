/*
 * Lazily created singleton pool for the nine pickup prefabs in the DropItem Resources folder, with
 * a helper that puts every tracked drop back into the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropManager : BaseManager
{
    private static DropManager _instance;
    public DropManager(string s, List<string> sList) : base(s, sList) { }

    public static DropManager instance
    {
        get
        {
            if (_instance == null)
            {
                string path = "DropItem";
                List<string> mList = new List<string>();
                mList.Add("HP");//红色药水
                mList.Add("elecGun");//弹跳枪
                mList.Add("iceGun");//冰冻枪
                mList.Add("laserGun1");//激光枪1
                mList.Add("laserGun2");//激光枪2
                mList.Add("rocketGun");//光子炮
                mList.Add("rockAmmo");//12枚子弹
                mList.Add("dropFuckingHP");//心型拾取道具
                mList.Add("HPSmall");//半个黄加
                _instance = new DropManager(path, mList);

            }
            return _instance;
        }
    }
    /// <summary>
    /// Walks every list, so copies that are already free are simply set to layer 12 and deactivated
    /// again.
    /// </summary>
    public void DestroyAllDrop() {
        foreach (List<GameObject> mlist in gameObjectDictionary.Values) {
            foreach (GameObject d in mlist) {
                PutInCache(d);
            }
        }
    }

    /// <summary>
    /// Resets the singleton only; the next read of instance reloads the prefabs into a fresh pool.
    /// </summary>
    public void Destroy() {
        _instance = null;
    }
}
