/*
 * Shows a level's goal before it starts and runs the caller's callback when the start button is
 * pressed. The two setters fill the level number, heading and goal for score or bottle levels.
 * Both store the callback through SetStartAction.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡目标界面: 第几关, 目标分值或通关条件, 开始按钮执行传入的回调
/// </summary>
public class FruitLevelUI : MonoBehaviour
{
    public Text levelText;
    public Text titleText;          //目标分值 / 通关条件
    public Text targetText;
    public GameObject niunaiImage;  //牛奶瓶关卡
    public Button startButton;

    private System.Action startAction;

    //水果关卡和分数关卡: 目标分值
    public void SetScoreData(int level, int targetScore, System.Action action)
    {
        levelText.text = LevelStr(level);
        titleText.text = Util.isChinese() ? StringCN.fruitStr20 : StringEN.fruitStr20;
        targetText.text = targetScore.ToString();
        niunaiImage.SetActive(false);
        SetStartAction(action);
    }

    //瓶子关卡: 通关条件
    public void SetBottleData(int level, string text, System.Action action, bool isNiunai)
    {
        levelText.text = LevelStr(level);
        titleText.text = Util.isChinese() ? StringCN.fruitStr17 : StringEN.fruitStr17;
        targetText.text = text;
        niunaiImage.SetActive(isNiunai);
        SetStartAction(action);
    }

    string LevelStr(int level)
    {
        // level is zero-based, so level 0 shows as Level 1.
        return Util.isChinese() ? "第" + (level + 1) + "关" : "Level " + (level + 1);
    }

    void SetStartAction(System.Action action)
    {
        startAction = action;
        // Removing the runtime listeners first keeps repeated setups from stacking OnStartClick.
        startButton.onClick.RemoveAllListeners();
        startButton.onClick.AddListener(OnStartClick);
    }

    void OnStartClick()
    {
        gameObject.SetActive(false);
        // The field is cleared before the call, so a callback that sets up the panel again keeps
        // its new action.
        System.Action action = startAction;
        startAction = null;
        if (action != null)
        {
            action();
        }
    }
}
