/*
 * Drives the host's popup that fills a computer slot with one of four choices, indexes 0 to 3. A
 * caller passes the current choice and a callback to SetSelected. Clicking a choice runs that
 * callback with the choice's index, then Hide drops the callback and deactivates the popup, so
 * each SetSelected serves one click. SetRed swaps the background sprite for the slot's team.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 房主选择电脑位置的弹框: 士兵, 队长, 军官, 关闭 (0~3)
/// </summary>
public class ComputerChoose : MonoBehaviour
{
    public Text[] texts;            //四个选项的文字
    public GameObject[] selectedImages;  //四个选项的选中标记
    public Image bgImage;
    public Sprite redSprite;
    public Sprite blueSprite;
    private System.Action<int> chooseAction;

    /// <summary>
    /// Start runs on the first activation, and the lobby builds this popup hidden, so the labels
    /// are filled when it first opens.
    /// </summary>
    void Start()
    {
        if (Util.isChinese())
        {
            texts[0].text = StringCN.networkStr17;
            texts[1].text = StringCN.networkStr18;
            texts[2].text = StringCN.networkStr19;
            texts[3].text = StringCN.networkStr20;
        }
        else
        {
            texts[0].text = StringEN.networkStr17;
            texts[1].text = StringEN.networkStr18;
            texts[2].text = StringEN.networkStr19;
            texts[3].text = StringEN.networkStr20;
        }
    }

    public void SetRed(bool isRed)
    {
        bgImage.sprite = isRed ? redSprite : blueSprite;
    }

    /// <summary>
    /// Only the mark whose index equals type is shown. A type outside 0 to 3 leaves all four marks
    /// hidden.
    /// </summary>
    public void SetSelected(int type, System.Action<int> action)
    {
        chooseAction = action;
        for (int i = 0; i < selectedImages.Length; i++)
        {
            selectedImages[i].SetActive(i == type);
        }
    }

    //选项按钮: 0士兵 1队长 2军官 3关闭
    public void OnChooseClick(int index)
    {
        if (chooseAction != null)
        {
            chooseAction(index);
        }
        Hide();
    }

    public void Hide()
    {
        chooseAction = null;
        gameObject.SetActive(false);
    }
}
