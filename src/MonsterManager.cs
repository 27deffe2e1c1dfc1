/*
 * Lazily created singleton pool for the twenty-two enemy prefabs in the ArtPrefab Resources
 * folder.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterManager : BaseManager
{
    private static MonsterManager _instance;
    public MonsterManager(string s, List<string> sList) : base(s, sList) {}

    public static MonsterManager instance
    {
        get
        {
            if (_instance == null)
            {
                string path = "ArtPrefab";
                List<string> mList = new List<string>();
                // BaseManager looks pools up by name, so the order of this list changes nothing in
                // the pool itself; the trailing numbers in these comments follow that order,
                // starting from 0.
                mList.Add("Bug");//小虫虫0   参数0
                mList.Add("Hydralisk");//恐虐兽1   1000
                mList.Add("LittleBoss");//梦魇兽2  1500
                mList.Add("Mutalisk");//飞行兽3   2000
                mList.Add("Wurenji");//幽灵战机4   2500
                mList.Add("RongYanGuai");//盾牌怪5  3000          
                mList.Add("HuoQiLin");//石像A 6
                mList.Add("LieQuan");//石像B 7
                mList.Add("XuanFeng");//石像C 8
                mList.Add("YanShiGuai");//熔岩怪 9
                mList.Add("YanShiGuaiFinalBoss");//熔岩怪minibossFinal  10
                mList.Add("TieJiaFu");//石像D 11
                mList.Add("GuiqiJiang");//石像E 12
                mList.Add("LittleBoss2");//蜘蛛 13

                //火星秘境兽人
                mList.Add("Ultralisk");//托棱 14
                mList.Add("Queen");//女王 15
                mList.Add("Infestor");//16
                mList.Add("EnemyFire");//17
                mList.Add("HuoHuoQiu");//18
                mList.Add("RedSatan");//19
                mList.Add("Eagle");//20
                mList.Add("HuoYan");//21

                // The first read of instance loads all twenty-two prefabs in one go, while no
                // enemy copies exist until Regist or Get runs.
                _instance = new MonsterManager(path, mList);
            }
            return _instance;
        }
    }

    /// <summary>
    /// Drops the static reference only; monsters already spawned stay in the scene.
    /// </summary>
    public void Destroy() {
        _instance = null;
    }

}
