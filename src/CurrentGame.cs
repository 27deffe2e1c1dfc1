using UnityEngine;

public enum CurrentGame
{
    InitMonster,    // boss死亡后，出现初始的 5 个怪
    Fire            // 核心战斗
}
