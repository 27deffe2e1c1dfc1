/*
 * Lazily created singleton pool for the ten debris, blood and bullet-impact prefabs kept in the
 * CarcasePrefabs Resources folder.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarcaseManager : BaseManager
{

    private static CarcaseManager _instance;
    public CarcaseManager(string s, List<string> sList) : base(s, sList) { }

    public static CarcaseManager instance
    {
        get
        {
            if (_instance == null)
            {

                string path = "CarcasePrefabs";
                List<string> mList = new List<string>();
                // Each entry must match a prefab file name exactly, including spaces, as in
                // BrickImpact 2.
                mList.Add("Blood7_4SSSSS");//石头碎片

                // 子弹残留物
                mList.Add("BrickImpact 2");//砖的痕迹2
                mList.Add("BrickImpact");//砖的痕迹
                mList.Add("ConcreteImpact");//石料子弹残留物
                mList.Add("DirtImpact");//泥土子弹残留物
                mList.Add("GlassImpact");//玻璃两弹残留物
                mList.Add("MetalImpact");//金属子弹残留物
                mList.Add("PlasterImpact");//石灰子弹残留物
                mList.Add("WoodImpact");//木材子弹残留物

                mList.Add("Blood_Carcase");//血迹1

                _instance = new CarcaseManager(path, mList);
            }
            return _instance;

        }
    }

    /// <summary>
    /// Clears the singleton only; objects handed out by the old pool stay in the scene and are no
    /// longer tracked by any pool.
    /// </summary>
    public void Destroy()
    {
        _instance = null;
    }
}
