/*
 * Fills the four help labels once at Start with the Chinese or English strings chosen by
 * Util.isChinese; texts needs at least four entries in this order.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主页场景网络对战的帮助面板: 换枪, 前后移动, 左右移动, 上膛
/// </summary>
public class HomeSceneHelpPanel : MonoBehaviour
{
    public Text[] texts;

    void Start()
    {
        if (Util.isChinese())
        {
            texts[0].text = StringCN.networkStr0;
            texts[1].text = StringCN.networkStr1;
            texts[2].text = StringCN.networkStr2;
            texts[3].text = StringCN.networkStr3;
        }
        else
        {
            texts[0].text = StringEN.networkStr0;
            texts[1].text = StringEN.networkStr1;
            texts[2].text = StringEN.networkStr2;
            texts[3].text = StringEN.networkStr3;
        }
    }
}
