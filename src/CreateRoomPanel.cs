/*
 * Collects the room settings and asks the lobby manager singleton to create a room with them. The
 * room name is read from the input field held by the LobbyUIController on the singleton's object.
 * The difficulty is the index of the checked level toggle, and the round count is looked up in
 * roundValues by the index of the checked round toggle.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 创建房间面板: 房间名(LobbyUIController.roomNameInput), 电脑难度, 局数
/// </summary>
public class CreateRoomPanel : MonoBehaviour
{
    public Text nameText;
    public Text levelText;
    public Text roundText;
    public Toggle[] levelToggles;   //简单, 中等, 困难 => level 0, 1, 2
    public Text[] levelToggleTexts;
    public Toggle[] roundToggles;   //局数, 依次为 roundValues
    public Text[] roundToggleTexts;
    public int[] roundValues = new int[] { 1, 3, 5 };

    void Start()
    {
        if (Util.isChinese())
        {
            nameText.text = StringCN.networkStr4;
            levelText.text = StringCN.networkStr25;
            roundText.text = StringCN.networkStr6;
            levelToggleTexts[0].text = StringCN.networkStr26;
            levelToggleTexts[1].text = StringCN.networkStr27;
            levelToggleTexts[2].text = StringCN.networkStr28;
        }
        else
        {
            nameText.text = StringEN.networkStr4;
            levelText.text = StringEN.networkStr25;
            roundText.text = StringEN.networkStr6;
            levelToggleTexts[0].text = StringEN.networkStr26;
            levelToggleTexts[1].text = StringEN.networkStr27;
            levelToggleTexts[2].text = StringEN.networkStr28;
        }
        // Labels are filled only up to the shorter of the two arrays, so with three toggles and
        // the default values they read 1, 3 and 5.
        for (int i = 0; i < roundToggleTexts.Length && i < roundValues.Length; i++)
        {
            roundToggleTexts[i].text = roundValues[i].ToString();
        }
    }

    public string GetRoomName()
    {
        string roomName = LobbyManager.s_Singleton.GetComponent<LobbyUIController>().roomNameInput.text;
        // An empty or whitespace-only name falls back to the user's name. Any other name is
        // returned untrimmed.
        if (roomName == null || roomName.Trim() == string.Empty)
        {
            roomName = UserManager.GetUserData().userName;
        }
        return roomName;
    }

    public int GetLevel()
    {
        return GetOnIndex(levelToggles);
    }

    public int GetRounds()
    {
        // With the second round toggle on, GetOnIndex gives 1 and the room gets roundValues[1],
        // which is 3 rounds. The checked index must stay below roundValues.Length.
        return roundValues[GetOnIndex(roundToggles)];
    }

    /// <summary>
    /// Returns the index of the first toggle that is on, and 0 when none is, so an all-off group
    /// behaves like the first option.
    /// </summary>
    int GetOnIndex(Toggle[] toggles)
    {
        for (int i = 0; i < toggles.Length; i++)
        {
            if (toggles[i].isOn)
            {
                return i;
            }
        }
        return 0;
    }

    //确定: 以房主身份创建房间
    public void OnCreateClick()
    {
        LobbyManager.s_Singleton.CreateRoom(GetRoomName(), GetLevel(), GetRounds());
    }
}
