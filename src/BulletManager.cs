/*
 * Lazily created singleton pool of projectile prefabs, all loaded from the Particals Resources
 * folder the first time instance is read.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletManager : BaseManager
{
    private static BulletManager _instance;
    public BulletManager(string s, List<string> sList) : base(s, sList) {}

    public static BulletManager instance
    {
        get
        {
            if (_instance == null)
            {

                string path = "Particals";
                List<string> mList = new List<string>();
                mList.Add("FireSpirit");//普通火花
                mList.Add("BOMB");//炸弹
                mList.Add("LightningBall");//闪电
                mList.Add("SeekerFlare");//磁性炸弹
                mList.Add("LaserProjectile");//激光枪
                mList.Add("LaserProjectile2");//垂直激光枪

                mList.Add("Ice1");//冰球1
                mList.Add("BossFireBall");//Boss火球1
                mList.Add("poisonBall");//毒球
                mList.Add("FireLightningBall");//火雷
                mList.Add("BossFireBall2");//Boss火球2

                mList.Add("FireFire");//普通火球1
                mList.Add("FireFire2");//普通火球2
                mList.Add("FireFire3");//普通火球3
                mList.Add("FireFire4");//普通火球4
                mList.Add("FireFire5");//普通火球5

                // The base constructor loads all sixteen prefabs at once, so that first read of
                // instance does all the loading.
                _instance = new BulletManager(path, mList);
            }
            return _instance;
        }
    }

    /// <summary>
    /// Only drops the static reference; objects already created are not destroyed, and the next
    /// read of instance builds a new pool and loads the prefabs again.
    /// </summary>
    public void Destroy() {
        _instance = null;
    }

}
