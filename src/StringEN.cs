/*
 * English counterpart of StringCN: the same public static field names hold English text, so a
 * field used from one class also exists in the other. Several strings keep Unity rich-text color
 * tags, which only color text on components with rich text enabled, and every field can be
 * reassigned at runtime.
 */
using UnityEngine;

/// <summary>
/// As in StringCN, rankStr2 and FruitStr1 carry the literal word number, and fruitStr11, fruitStr12
/// and fruitStr14 the word count; FruitStr1 and fruitStr1 are different fields.
/// </summary>
public class StringEN   {

    //最高得分
    public static string bestTitle = "TopScore";
    //本次得分
    public static string scoreTitle = "Score";
    //本游戏排名第 rankStr2 位
    public static string rankStr2 = "The game ranks<color=#F05C1BFF>number</color>";
    //火种——“目标分值-FruitStr1” 水果种---在Inspector面板设置
    public static string FruitStr1 = "Required Score <color=#09C8B9FF>number</color>";
    //昵称
    public static string nickName = "Nickname";
    //提示退出不记录成绩
    public static string exitStr = "Back to the menu, the score will be invalid.";

    //火焰指导
    public static string fireGameGuide1 = "Attention to avoid the volcanos summoned by the giant Lava Monster, otherwise it will be a lot of damage.";
    /// <summary>
    /// These texts do not always say the same thing as the StringCN field of the same name, so an
    /// edit to one language does not carry over to the other.
    /// </summary>
    public static string fireGameGuide2 = "It is possible to get a special weapon after destroying statues, but it can be dangerous to trigger multiple ones.";
    public static string fireGameGuide3 = "It is possible to restore life or be sent to another world after destroying statues.";
    public static string fireGameGuide4 = "Boss will activate all the statues, please kill one by one before boss appearing.";
    //火焰游戏结束提示
    public static string fireGameGameOver = "1.It is possible to fall special weapons after killing statues. Some are advantageous to the flight unit, and some can directly defeat BOSS's shield (but it may be transmitted to an unknown area.) \n\n2.To move forward and backward can dodge fireballs and volcanos summoned by BOSS.";
    //石像被击毁
    public static string fireGameStoneDead = "The statue is destroyed, and the portals are open, one of which will drop legendary weapons. If you are sent to the wrong level, please keep in mind the location of the portal to avoid making mistakes again!";
    //终极熔岩怪
    public static string fireGameFinalGate = "The blue and red protals, one will fall Rage Bow, which can quickly defeat Lava Monster's armor, and the other will take you directly to Lava Monster.";
    //传送跳过过关
    public static string fireGameDirectWarp = "Sometimes you have no need to kill all the monsters to start transmission.";
    //火山伤害
    public static string fireGameVolcano = "The volcanos summoned by Lava Monster will cause a lot of damages, please move forward or backward to avoid them.";

    //传送到第一关
    public static string fireGameToStage1 = "Oops, you are sent to the initial level. Don't choose wrong again.";
    //传送到第五关
    public static string fireGameToStage5 = "You are sent to the final level, please be careful next time.";
    //传送到异度空间
    public static string fireGameToStage6 = "You are sent to another world.";
    //结束页面
    public static string fireGameGameOver1 = "The Discipline Bow has an overwhelming advantage to Air Force unit, which can cause five times damage and is the key to win.";
    /// <summary>
    /// The only fire-game text here with line breaks is fireGameGameOver, which uses a double break
    /// between its two tips.
    /// </summary>
    public static string fireGameGameOver2 = "The Rage Bow is the key weapon to kill Lava Monster and its golden followers, which can be got from killing the monsters in anther world.";

    //传送门
    public static string dsb = "You can be sent to spectral realm through the portals, one of which can recover some strength. In there, you will have access to legendary weapons";

    //无尽模式
    public static string doubleScore = "Double Score";
    //水果游戏文本
    public static string fruitStr1 = "Required score:";
    /// <summary>
    /// The 800 is fixed text and is not tied to any value in this class.
    /// </summary>
    public static string fruitStr4 = "Get 800 points";
    //通关分数
    public static string fruitStr6 = "Required Score";
    //兽人游戏提示
    public static string starCropBossRun = "When the timid BOSS meets the brave warrior, he runs away.";
    //女王兽人技能提示
    public static string starCropBossQueen = "With the skill to burrow, the Queen will suddenly disappear and drill from another place.";
    //托棱兽人技能提示
    public static string starCropBossUltralisk = "Thunder Beast can continuously summon other zerg creatures.";
    //退出
    public static string exitString = "Whether to exit the game?";
    /// <summary>
    /// fruitStr10 is declared before fruitStr9; fields are read by name, so the declaration order
    /// of these static strings has no effect.
    /// </summary>
    public static string fruitStr2 = "Provide 3 times of free explosion opportunities to hit the bomb.";
    public static string fruitStr3 = "Remove poisonous coconut blur effect.";
    public static string fruitStr5 = "Extend the time for 10s, please seize the opportunity.";
    public static string fruitStr7 = "Hit will end the game.";
    /// <summary>
    /// Durations like 5s and 10s are literal text and must be changed here by hand.
    /// </summary>
    public static string fruitStr8 = "Hit paralyzing poison, and you can not shoot within 5s.";
    public static string fruitStr10 = "Hit the lovely ODEV, and you will score double within 5s.";
    public static string fruitStr9 = "increase 5s";
    /// <summary>
    /// startStr sits in a different place than in StringCN, which does not matter for static
    /// fields.
    /// </summary>
    public static string startStr = "Start";

    /// <summary>
    /// The white color tag wraps the key name, and this wording differs from the Chinese text of
    /// the same field.
    /// </summary>
    public static string fruitStr15 = "Press<color=#FFFFFF>B key</color>to remove poisonous coconut blur effect.";
    /// <summary>
    /// The line break puts the age notice on its own line, and the red tag covers the whole age
    /// phrase including its closing period.
    /// </summary>
    public static string homtTip = "There are bloody scenes in the game, please choose carefully!\n Only suitable for<color=#FF0000>age 18 or above.</color>";
    //完成count连击 fruitStr11
    public static string fruitStr11 = "Complete count times of double hit.";
    //命中count次 fruitStr12
    public static string fruitStr12 = "Hit count times of targets.";
    //击中牛奶瓶5个 fruitStr13
    public static string fruitStr13 = "Hit 5 milk bottles";
    //完成count连击 fruitStr14
    public static string fruitStr14 = "complete count times of double hit";
    /// <summary>
    /// fruitStr16 to fruitStr20 are short labels; fruitStr20 nearly repeats FruitStr1 but has no
    /// color tag and no number.
    /// </summary>
    public static string fruitStr16 = "Score:";
    public static string fruitStr17 = "Required Condition";
    public static string fruitStr18 = "Milk bottles";
    public static string fruitStr19 = "Next";
    public static string fruitStr20 = "Required score";

    /// <summary>
    /// networkStr0, networkStr2 and networkStr3 keep full-width Chinese punctuation, so the font
    /// that renders them needs those glyphs.
    /// </summary>
    public static string networkStr0 = "<color=#FF0000>press</color> to switch gun， <color=#FF0000>press on</color> to squat。";
    public static string networkStr1 = "<color=#FF0000>press</color> to move back and forth";
    public static string networkStr2 = "Tilt the gun to move <color=#FF0000>left and right</color>。";
    public static string networkStr3 = "quick to load,keep pulling the key of loading bullets to turn on the Gun Sight（note：only blue team have this feature）";
    public static string networkStr4 = "room name";
    public static string networkStr5 = "map";
    public static string networkStr6 = "round";
    public static string networkStr7 = "state";
    public static string networkStr8 = "players";
    public static string networkStr9 = "preparing";
    public static string networkStr10 = "can not choose the same team";
    /// <summary>
    /// networkStr11 and networkStr22 hold the same text, as do networkStr12 and networkStr23, so
    /// renaming a team means editing two fields.
    /// </summary>
    public static string networkStr11 = "blue team";
    public static string networkStr12 = "red team";
    /// <summary>
    /// networkStr13 to networkStr15 name computer players by rank; networkStr17 to networkStr19
    /// describe those ranks inside full-width parentheses.
    /// </summary>
    public static string networkStr13 = "computer（soldier）";
    public static string networkStr14 = "computer（captain）";
    public static string networkStr15 = "computer（officer）";
    public static string networkStr16 = "computer";
    public static string networkStr17 = "soldier（common fighting ability）";
    public static string networkStr18 = "captain（medium fighting ability）";
    public static string networkStr19 = "officer（high fighting ability）";
    public static string networkStr20 = "close";
    public static string networkStr21 = "ready";
    public static string networkStr22 = "blue team";
    public static string networkStr23 = "red team";
    public static string networkStr24 = "Kill / Death / Score";
    public static string networkStr25 = "difficulty";
    /// <summary>
    /// The three difficulty names run from easiest to hardest.
    /// </summary>
    public static string networkStr26 = "simple";
    public static string networkStr27 = "medium";
    public static string networkStr28 = "difficult";
    public static string networkStr29 = "open";
    /// <summary>
    /// The only network string with a line break, placed between the question and the warning.
    /// </summary>
    public static string networkStr30 = "Really return to the main page? \nThe score of this challenge is invalid.";
    /// <summary>
    /// networkStr31 to networkStr33 are the room-join label, input prompt and confirm word.
    /// </summary>
    public static string networkStr31 = "Room Number:";
    public static string networkStr32 = "Input room number";
    public static string networkStr33 = "Enter";
}
