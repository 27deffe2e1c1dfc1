/*
 * Drives the in-game HUD for the fruit and bottle modes: callers push in score, time, combo,
 * shield and antidote counts, level, bullets and task tags, and the panel only formats and shows
 * them. Each tip and the combo label hide themselves after tipTime through Invoke, and a new call
 * cancels and restarts that timer so repeated events keep the display up. Shake starts a timed
 * jitter that Update applies around the position captured in Awake. Init resets all of this for a
 * new round.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 水果/瓶子游戏中HUD: 时间, 分数, 连击, 护盾, 解毒剂, 关卡, 子弹, 瓶子任务吊牌
/// 计时由 FruitController 负责, 这里只显示
/// </summary>
public class FruitUIPanel : MonoBehaviour
{
    public Text timeText;
    public Text scoreText;
    public Text targetText;         //目标分数
    public Text levelText;

    //加分/加时提示
    public GameObject scoreTip;
    public Text scoreTipText;
    public GameObject specialScoreTip;
    public Text specialScoreTipText;
    public GameObject timeTip;
    public Text timeTipText;
    /// <summary>
    /// Seconds each tip and the combo label stay visible before their Invoke hides them.
    /// </summary>
    public float tipTime = 1f;

    //连击
    public GameObject comboObj;
    public Text comboText;

    public Text hudunText;          //护盾
    public Text jiedujiText;        //解毒剂

    //限定子弹 "剩余/备用"
    public GameObject zidanObj;
    public Text zidanText;

    //瓶子任务吊牌 (最多3条), 完成打勾
    public GameObject[] diaopais;
    public Text[] diaopaiTexts;
    public GameObject[] diaopaiGous;

    //爆炸震动
    public float shakeTime = 0.5f;
    public float shakeRange = 10f;
    /// <summary>
    /// Remaining shake seconds; Update counts it down and jitters the panel only while it is above
    /// zero.
    /// </summary>
    private float shakeSecond;
    /// <summary>
    /// Resting local position captured in Awake; shake offsets are added to it, and Init and the
    /// end of a shake snap back to it.
    /// </summary>
    private Vector3 originPos;

    void Awake()
    {
        originPos = transform.localPosition;
    }

    void Update()
    {
        if (shakeSecond > 0)
        {
            shakeSecond -= Time.deltaTime;
            // Checked again after subtracting so the last frame restores originPos instead of
            // leaving a random offset; with 0.02 left and deltaTime 0.033 the timer goes negative
            // and the else branch resets the position.
            if (shakeSecond > 0)
            {
                // insideUnitCircle returns a point within radius 1, so the combined offset is at
                // most shakeRange units.
                Vector2 offset = Random.insideUnitCircle * shakeRange;
                transform.localPosition = originPos + new Vector3(offset.x, offset.y, 0);
            }
            else
            {
                transform.localPosition = originPos;
            }
        }
    }

    public void Init(int score, float time, int target)
    {
        SetScore(score);
        SetTime(time, true);
        targetText.text = target.ToString();
        HideScoreTip();
        HideSpecialScoreTip();
        HideTimeTip();
        HideCombo();
        // Cancels any running shake and puts the panel back at rest.
        shakeSecond = 0;
        transform.localPosition = originPos;
        //水果模式没有任务吊牌
        if (FruitController.gameFrom == FruitController.GameFrom.fruit)
        {
            // Hides every task tag; bottle mode leaves the tags untouched here.
            SetBottleDiaopaiCount(0);
        }
    }

    //剩余秒数; isCountdown 总为 true
    public void SetTime(float time, bool isCountdown)
    {
        // Negative time shows as 0 and fractions round up, so 2.1 shows 3 and the display reaches
        // 0 only when no time remains.
        timeText.text = Mathf.CeilToInt(Mathf.Max(0, time)).ToString();
    }

    public void AddTime(int time)
    {
        timeTipText.text = "+" + time + "s";
        timeTip.SetActive(true);
        // CancelInvoke first so a tip shown again before it hides gets a full tipTime from the
        // latest call instead of being hidden by the earlier pending Invoke.
        CancelInvoke("HideTimeTip");
        Invoke("HideTimeTip", tipTime);
    }

    public void AddScore(int score)
    {
        scoreTipText.text = ScoreStr(score);
        scoreTip.SetActive(true);
        CancelInvoke("HideScoreTip");
        Invoke("HideScoreTip", tipTime);
    }

    public void AddScoreNew(int score, bool isSpecial)
    {
        if (isSpecial)
        {
            AddSpecialScore(score);
        }
        else
        {
            AddScore(score);
        }
    }

    public void AddSpecialScore(int score)
    {
        specialScoreTipText.text = ScoreStr(score);
        specialScoreTip.SetActive(true);
        CancelInvoke("HideSpecialScoreTip");
        Invoke("HideSpecialScoreTip", tipTime);
    }

    string ScoreStr(int score)
    {
        // Positive values get a leading plus, negatives keep their own minus sign, and zero shows
        // as "0".
        return score > 0 ? "+" + score : score.ToString();
    }

    void HideScoreTip()
    {
        scoreTip.SetActive(false);
    }

    void HideSpecialScoreTip()
    {
        specialScoreTip.SetActive(false);
    }

    void HideTimeTip()
    {
        timeTip.SetActive(false);
    }

    //总分; isNiunai 只是标记, 显示相同
    public void SetScore(int score, bool isNiunai = false)
    {
        scoreText.text = score.ToString();
    }

    public void Shake()
    {
        shakeSecond = shakeTime;
    }

    public void SetCombo(int count)
    {
        // In English this shows, for example, "5 Combo".
        comboText.text = count + (Util.isChinese() ? "连击" : " Combo");
        comboObj.SetActive(true);
        CancelInvoke("HideCombo");
        Invoke("HideCombo", tipTime);
    }

    void HideCombo()
    {
        comboObj.SetActive(false);
    }

    public void UpdateHudunUI(int count)
    {
        hudunText.text = count.ToString();
    }

    public void UpdateJiedujiUI(int count)
    {
        jiedujiText.text = count.ToString();
    }

    //level 从0开始
    public void SetRightLevel(int level)
    {
        // Because level is zero-based, level 0 shows as Level 1.
        levelText.text = Util.isChinese() ? "第" + (level + 1) + "关" : "Level " + (level + 1);
    }

    public void SetZidanNum(string text)
    {
        zidanText.text = text;
    }

    public void ShowZidan(bool show)
    {
        zidanObj.SetActive(show);
    }

    public void SetBottleDiaopaiCount(int count)
    {
        // Shows the first count tags and hides the rest; 0 hides all, and a count above the array
        // length shows all.
        for (int index = 0; index < diaopais.Length; index++)
        {
            diaopais[index].SetActive(index < count);
        }
    }

    /// <summary>
    /// Writes all three slots, so diaopaiTexts and diaopaiGous need at least three entries; whether
    /// each tag is visible is set separately by SetBottleDiaopaiCount.
    /// </summary>
    public void SetCheckBottle(string task1, bool isOver1, string task2, bool isOver2, string task3, bool isOver3)
    {
        SetTask(0, task1, isOver1);
        SetTask(1, task2, isOver2);
        SetTask(2, task3, isOver3);
    }

    void SetTask(int index, string task, bool isOver)
    {
        diaopaiTexts[index].text = task;
        diaopaiGous[index].SetActive(isOver);
    }
}
