/*
 * Lazily created singleton pool for twenty-two particle effect prefabs from the Particals
 * Resources folder, the same folder BulletManager uses; the two managers keep separate pools and
 * separate copies.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : BaseManager {
    private static EffectManager _instance;
    public EffectManager(string s, List<string> sList) : base(s, sList) {}

    public static EffectManager instance {
        get {
            if (_instance == null) {
                string path = "Particals";
                List<string> mList = new List<string>();
                mList.Add("Blood_My");//绿色血迹
                mList.Add("Blood_Ex");//红色血迹
                mList.Add("Flame");//普通火花
                mList.Add("Impact_Fire");//火药桶燃烧
                mList.Add("WFX_ExplosiveSmokeBig");//白色烟雾
                mList.Add("BossFlame");//Boss火堆
                mList.Add("BossDiLie");//Boss地裂
                mList.Add("LightningSeq");//闪电3
                mList.Add("LightningGold");//金色溅射
                mList.Add("LightningDust");//尘土飞扬
                mList.Add("SeekerHit");//磁性爆炸
                mList.Add("LaserImpulse");//激光枪1
                mList.Add("Ice2");//冰球1地面
                mList.Add("Ice3");//冰球2地面
                mList.Add("FireStorm");//火焰风暴
                mList.Add("LightningDust2");//闪电2
                mList.Add("LaserImpulse2");//激光枪垂直
                mList.Add("Break_Lava");//熔岩怪解体
                mList.Add("BossPrepare");//地裂准备
                mList.Add("FireExplo");//火系爆炸
                mList.Add("IceExplo");//冰系爆炸
                mList.Add("EleExplo");//电系爆炸
                // Construction loads every listed prefab, so each name added here needs a prefab
                // of that name in the folder; a missing one is stored as null and fails only when
                // Regist or Get tries to instantiate it.
                _instance = new EffectManager(path, mList);
            }
            return _instance;
        }
    }

    /// <summary>
    /// Forgets the pool without destroying its objects.
    /// </summary>
    public void Destroy() {
        _instance = null;
    }

}
