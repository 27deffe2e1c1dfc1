/*
 * Switches the fruit and bottle scene between play, pause, result and level-cleared states, and
 * turns the HUD markers on and off for the controller. SetUIStatus shows at most one of the three
 * panels for the chosen state. It sets Time.timeScale for play and the two pause states but leaves
 * it alone for game over and level cleared. The result and level-cleared panels read score and
 * level from the FruitController, which Awake finds when none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 水果/瓶子场景界面: 游戏中HUD, 关卡目标, 道具提示, 暂停/结算/过关面板
/// 面板上的按钮在场景中直接连到 FruitController 的方法
/// </summary>
public class FruitUIController : MonoBehaviour
{
    public enum UIStatus
    {
        normal,         //游戏中
        pause,          //暂停
        pauseExit,      //暂停后退出, 显示本次得分
        gameOver,       //游戏结束
        Gongxiguoguan   //恭喜过关
    }

    public FruitController controller;
    public FruitUIPanel uiPanel;        //游戏中HUD
    public FruitLevelUI levelUI;        //关卡目标
    public FruitTipPanel tipPanel;      //新道具提示

    //暂停面板: 继续 -> ContinueGame, 返回 -> PauseBack
    public GameObject pausePanel;
    //结算面板: 重玩 -> Replay, 返回 -> Back
    public GameObject resultPanel;
    public Text scoreTitleText;
    public Text scoreText;
    public Text bestTitleText;
    public Text bestText;
    //过关面板: 下一关 -> NextLevel, 返回 -> PauseBack
    public GameObject guoguanPanel;
    public Text guoguanScoreText;
    public GameObject nextLevelButton;

    public FruitCrose crose;                //准心
    public GameObject doubleImage;          //得分翻倍
    public GameObject stopShootingImage;    //麻痹, 不能射击
    public GameObject poisonImage;          //毒雾
    public GameObject iceImage;             //冰冻
    public GameObject startImage;           //开始
    public float startImageTime = 1f;
    public Text tongguanText;               //通关分数
    public GameObject zidanjiaObj;          //弹夹
    public Text zidanjiaText;

    //最后一关 (十关)
    private const int lastLevel = 9;

    void Awake()
    {
        // FindObjectOfType returns only an active FruitController, or null when there is none.
        if (controller == null)
        {
            controller = FindObjectOfType<FruitController>();
        }
    }

    public void SetUIStatus(UIStatus status)
    {
        pausePanel.SetActive(status == UIStatus.pause);
        resultPanel.SetActive(status == UIStatus.pauseExit || status == UIStatus.gameOver);
        guoguanPanel.SetActive(status == UIStatus.Gongxiguoguan);
        switch (status)
        {
            case UIStatus.normal:
                Time.timeScale = 1;
                break;
            case UIStatus.pause:
                // timeScale 0 stops time-scaled movement and animation, and the normal state
                // restores 1.
                Time.timeScale = 0;
                break;
            case UIStatus.pauseExit:
                Time.timeScale = 0;
                ShowResult();
                break;
            case UIStatus.gameOver:
                // Game over shows the result panel without changing timeScale.
                ShowResult();
                break;
            case UIStatus.Gongxiguoguan:
                // Levels are zero-based, so the next-level button shows through level index 8 and
                // hides at 9, the tenth level.
                guoguanScoreText.text = controller.GetScore().ToString();
                //十关打完没有下一关
                nextLevelButton.SetActive(controller.GetCurrentLevel() < lastLevel);
                break;
        }
    }

    //本次得分和最高得分
    void ShowResult()
    {
        UserData userData = UserManager.GetUserData();
        // The best score shown depends on which game opened the scene: bestScore1 for fruit,
        // bestScore4 otherwise.
        int best = FruitController.gameFrom == FruitController.GameFrom.fruit ? userData.bestScore1 : userData.bestScore4;
        scoreTitleText.text = Util.isChinese() ? StringCN.scoreTitle : StringEN.scoreTitle;
        bestTitleText.text = Util.isChinese() ? StringCN.bestTitle : StringEN.bestTitle;
        scoreText.text = controller.GetScore().ToString();
        bestText.text = best.ToString();
    }

    public void PlayFireAnimation()
    {
        crose.PlayFireAnimation();
    }

    public void ShowDoubleImage(bool show)
    {
        doubleImage.SetActive(show);
    }

    public void ShowStopShootingImage(bool show)
    {
        stopShootingImage.SetActive(show);
    }

    public void HidePoisonUI()
    {
        poisonImage.SetActive(false);
    }

    public void ShowIceImage(bool show)
    {
        iceImage.SetActive(show);
    }

    public void ShowStartImage()
    {
        startImage.SetActive(true);
        // Cancelling first restarts the timer on each call, so the image stays up for
        // startImageTime after the latest call. Invoke counts scaled time, so the hide waits while
        // timeScale is 0.
        CancelInvoke("HideStartImage");
        Invoke("HideStartImage", startImageTime);
    }

    void HideStartImage()
    {
        startImage.SetActive(false);
    }

    public void SetTongguanCount(int count)
    {
        // A count of 3 gives the localized label, a space, then 3.
        tongguanText.text = (Util.isChinese() ? StringCN.fruitStr6 : StringEN.fruitStr6) + " " + count;
    }

    //弹夹 "8/∞"; isFruit: 水果模式由枪的弹数刷新, 只显示文字
    public void SetZidanjia(bool isFruit, string text)
    {
        zidanjiaText.text = text;
    }
}
