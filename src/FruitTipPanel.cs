/*
 * Shows a tip with an image loaded from Resources, a text and a button label, and runs the given
 * callback once on the next click.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新道具提示: 图片, 说明, 按钮文字, 点击后关闭并执行传入的回调
/// </summary>
public class FruitTipPanel : MonoBehaviour
{
    public Image tipImage;
    public Text tipText;
    public Text buttonText;
    public Button button;

    private System.Action clickAction;

    public void Show(string imagePath, string text, string btnText, System.Action action)
    {
        tipImage.sprite = Resources.Load<Sprite>(imagePath);
        tipText.text = text;
        buttonText.text = btnText;
        clickAction = action;
        // Replacing the runtime listeners keeps a single OnClick however often Show is called.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        //先关闭, 回调里可能再次显示
        gameObject.SetActive(false);
        // Taking the callback and clearing the field before calling it lets the callback call Show
        // again without losing its new action.
        System.Action action = clickAction;
        clickAction = null;
        if (action != null)
        {
            action();
        }
    }
}
