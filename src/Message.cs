/*
 * Holds a message type and a string-keyed payload. The indexer adds or overwrites a key and
 * returns null for an absent one.
 */
using System.Collections.Generic;
using UnityEngine;

public class Message
{
    public MsgType msgType;
    public Dictionary<string, object> msgDic;

    public Message(MsgType msgType)
    {
        this.msgType = msgType;
        msgDic = new Dictionary<string, object>();
    }
    public object this[string key]
    {
        set
        {
            if (msgDic.ContainsKey(key))
            {
                msgDic[key] = value;
            }
            else
            {
                msgDic.Add(key, value);
            }

        }
        get
        {
            if (!msgDic.ContainsKey(key))
            {
                return null;
            }
            return msgDic[key];
        }
    }

    /// <summary>
    /// Senders keep one instance and resend it, so keys set earlier stay in the payload.
    /// </summary>
    public void send()
    {
        MessageCenter.instance.Dispatcher(this);
    }
}

public enum MsgType
{
    //game Manager
    RefreshScore,
    RefreshRound,      // 刷新当前关卡
    BossIsComming,     // 出现boss
    Shake,             // 震动特效
    Shoot,             // 击中特效
    Bomb,              // 爆炸特效
    Reload,            // 换弹
    FriendGetInjured,  // 队友受伤
    FriendDead,        // 队友死亡
    Blood,             // 飙血
    Hurt,              // 玩家受伤
    ImDead,            // bird死亡        
    Pause,             // 暂停游戏
    GetHP,             // 获得血量
    GetNewGun,         // 获得新武器
    bossBorn,           // boss出生
    bossHurt,          // boss受伤
    bossDead,          // boss死亡
    stoneDead,          // stone死亡
    getNewFireGun,      //获得新的火系武器
    TriggerFinalGate,  //触发BOSS大门
    fireBloodAdd,       //火系武器加血
    fireDead,           //火系武器死亡
    showMessage,       //Message显示
    forwardGuide,       //Forward引导移动
	stoneGuide,         //Stone的引导
	bossHide,           //boss的隐藏
    msgTipShow,           //技能tip显示 
    beWarped,           //扭曲变形
    getRandomIndex,     //获取新的随机位置 
    fireWin,           //fire group胜利 
    runAway,           //逃跑 
    QueenAndUltralisk, //Queen 和Ultralisk 出现 
    refreshStage,   //切换boss和正常关卡显示内容
}

public delegate void MessageEvent(Message message);
