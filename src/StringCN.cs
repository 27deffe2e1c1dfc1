/*
 * Holds the Chinese interface text as public static strings, and StringEN declares the same field
 * names in English. The fields are neither const nor readonly, so any code can overwrite them at
 * runtime.
 */
using UnityEngine;

/// <summary>
/// rankStr2 and FruitStr1 embed the literal word number, and fruitStr11, fruitStr12 and fruitStr14
/// the word count, inside the text. FruitStr1 and fruitStr1 differ only in case and are separate C#
/// fields.
/// </summary>
public class StringCN   {

    //最高得分
    public static string bestTitle = "本机最高得分";
    //本次得分
    public static string scoreTitle = "本次得分";
    //本游戏排名第 rankStr2 位
    public static string rankStr2 = "本游戏排名第<color=#F05C1BFF>number</color>位";
    //火种——“目标分值-FruitStr1” 水果种---在Inspector面板设置
    public static string FruitStr1 = "目标分值 <color=#09C8B9FF>number</color>";
    //昵称
    public static string nickName = "昵称";
    //提示退出不记录成绩
    public static string exitStr = "返回菜单本次游戏得分将无效";

    //火焰指导
    public static string fireGameGuide1 = "注意避开巨型熔岩怪召唤的火山，否则会受到大量伤害";
    /// <summary>
    /// Like the other guide lines, this has no markup or placeholder word.
    /// </summary>
    public static string fireGameGuide2 = "击毁石像开启传送门，传送门位置固定，有些可以传送，有些赠送武器";
    public static string fireGameGuide3 = "击毁石像有几率回复生命或传送到异度空间";
    public static string fireGameGuide4 = "boss出现会激活全部石像，请在boss出现前逐个击杀";
    //火焰游戏结束提示
    public static string fireGameGameOver = "1.传送门中掉落的武器是制胜的关键\n\n2.利用前后移动可以巧妙的躲开火球以及BOSS召唤的火山";
    //石像被击毁
    public static string fireGameStoneDead = "石像击毁，传送门开启，其中的某个传送门将掉落史诗武器。只有一个传送门是有利的，请谨慎选择";
    //终极熔岩怪
    public static string fireGameFinalGate = "蓝色和红色的传送门，其中之一将掉落盛怒重弩，能够迅速击溃终极熔岩怪的护甲，而另一个将直接把你带到终极熔岩怪的身边";
    //传送跳过过关
    public static string fireGameDirectWarp = "有些时候不用击杀全部的怪物就可以启动传送哦";
    //火山伤害
    public static string fireGameVolcano = "熔岩怪召唤的火山会造成大量伤害，请向前或向后移动来躲避火山";

    //传送到第一关
    public static string fireGameToStage1 = "糟糕，你被传送到了初始关卡，下次小心哦";
    //传送到第五关
    public static string fireGameToStage5 = "小心，你被传送到了最终关卡！";
    //传送到异度空间
    public static string fireGameToStage6 = "你被传送到了异度空间";
    //结束页面
    public static string fireGameGameOver1 = "惩戒之弩对空军单位具有压倒性优势，能造成五倍伤害，是制胜的关键";
    /// <summary>
    /// Unlike fireGameGameOver, which splits two numbered tips with a double line break, both
    /// end-screen hints are single lines.
    /// </summary>
    public static string fireGameGameOver2 = "盛怒重弩是击杀终极熔岩怪及其金色随从的关键武器，击杀异度空间的怪物可获得";

    //传送门
    public static string dsb = "穿越传送门可前往异度空间，其中一个还可以恢复部分体力。在异度空间将有机会获得传奇武器";

    //无尽模式
    public static string doubleScore = "得分翻倍";
    //水果游戏文本
    public static string fruitStr1 = "目标：";
    /// <summary>
    /// The 800 is fixed text; nothing in this class links it to a scoring rule.
    /// </summary>
    public static string fruitStr4 = "获得800分";
    //通关分数
    public static string fruitStr6 = "通关分数";
    //完成count连击 fruitStr11
    public static string fruitStr11 = "完成count连击";
    //命中count次 fruitStr12
    public static string fruitStr12 = "命中count次";
    //击中牛奶瓶5个 fruitStr13
    public static string fruitStr13 = "击中牛奶瓶5个";
    //完成count连击 fruitStr14
    public static string fruitStr14 = "完成count连击";
    //兽人游戏提示
    public static string starCropBossRun = "英勇的战士击败了敌人, 令Boos落荒而逃.";
    //女王兽人技能提示
    public static string starCropBossQueen = "女王拥有钻地技能，会突然消失，再从另一个地方钻出来";
    //托棱兽人技能提示
    public static string starCropBossUltralisk = "雷兽能够持续不断的召唤其他虫族生物";
    //退出
    public static string exitString = "是否退出游戏？";
    /// <summary>
    /// exitString asks whether to quit, while exitStr is a separate field warning that returning to
    /// the menu voids the score.
    /// </summary>
    public static string startStr = "开始游戏";

    /// <summary>
    /// The white color tag highlights the key name; fruitStr3 states the same action without the
    /// key hint.
    /// </summary>
    public static string fruitStr15 = "按下<color=#FFFFFF>功能键</color>清除毒椰子的迷雾";
    public static string fruitStr2 = "提供3次击中炸弹免爆炸机会";
    public static string fruitStr3 = "清除毒椰子的迷雾";
    /// <summary>
    /// Durations such as 10s and 5s are written into these texts and have to be edited here by
    /// hand.
    /// </summary>
    public static string fruitStr5 = "延长10s计时，请抓住机会";
    public static string fruitStr7 = "击中就会结束游戏哦";
    public static string fruitStr8 = "击中麻痹毒药，5s内无法射击";
    public static string fruitStr10 = "击中可爱的笑鱼，5s内得分翻倍";
    public static string fruitStr9 = "可以增加5s计时";
    /// <summary>
    /// Contains both a line break and a red color tag around the age limit.
    /// </summary>
    public static string homtTip = "此游戏存在血腥暴力场景，请谨慎选择。\n限<color=#FF0000>18岁以上</color>人群游戏。";
    /// <summary>
    /// fruitStr16 holds the same text as fruitStr1, and fruitStr20 the same label as FruitStr1
    /// without its color tag and number.
    /// </summary>
    public static string fruitStr16 = "目标：";
    public static string fruitStr17 = "通关条件";
    public static string fruitStr18 = "击中牛奶瓶";
    public static string fruitStr19 = "下一步";
    public static string fruitStr20 = "目标分值";

    /// <summary>
    /// Only networkStr0 to networkStr2 carry red color tags; the other network strings are plain
    /// text.
    /// </summary>
    public static string networkStr0 = "<color=#FF0000>点击</color>换枪， <color=#FF0000>按住</color>不放是蹲下。";
    public static string networkStr1 = "<color=#FF0000>点击</color>前后键，可以让人物前后移动。";
    public static string networkStr2 = "将枪支<color=#FF0000>向左右倾斜</color>，可以让人物左右移动。";
    public static string networkStr3 = "快速上膛添加子弹，将上膛键拉住不放开启瞄准镜（注：只有蓝方战队狙击步枪有此功能）";
    public static string networkStr4 = "房间名";
    public static string networkStr5 = "选择地图";
    public static string networkStr6 = "选择局数";
    public static string networkStr7 = "状态";
    public static string networkStr8 = "人数";
    public static string networkStr9 = "准备中";
    public static string networkStr10 = "不可以都选同一边";
    public static string networkStr11 = "蓝方队员";
    public static string networkStr12 = "红方队员";
    /// <summary>
    /// networkStr13 to networkStr15 name computer players by rank, and networkStr17 to networkStr19
    /// describe the same three ranks with their strength.
    /// </summary>
    public static string networkStr13 = "电脑（士兵）";
    public static string networkStr14 = "电脑（队长）";
    public static string networkStr15 = "电脑（军官）";
    public static string networkStr16 = "电脑";
    public static string networkStr17 = "士兵（普通战力）";
    public static string networkStr18 = "队长（中等战力）";
    public static string networkStr19 = "军官（高等战力）";
    public static string networkStr20 = "关闭";
    public static string networkStr21 = "已就绪";
    public static string networkStr22 = "蓝方战队";
    public static string networkStr23 = "红方战队";
    public static string networkStr24 = "杀敌 / 死亡 / 得分";
    public static string networkStr25 = "对战难度";
    /// <summary>
    /// The three difficulty names run from easiest to hardest.
    /// </summary>
    public static string networkStr26 = "简单";
    public static string networkStr27 = "中等";
    public static string networkStr28 = "困难";
    public static string networkStr29 = "开启";
    /// <summary>
    /// The only network string with a line break, which separates the question from the warning.
    /// </summary>
    public static string networkStr30 = "确定回到主页面吗？\n本次挑战的分数将无效。";
    /// <summary>
    /// networkStr31 to networkStr33 are the room-join label, input prompt and confirm word.
    /// </summary>
    public static string networkStr31 = "房间号:";
    public static string networkStr32 = "输入房间号";
    public static string networkStr33 = "进入";
}
