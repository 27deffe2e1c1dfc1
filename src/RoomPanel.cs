/*
 * Lists LAN rooms found by a search and joins one, either from the list or by a typed room number.
 * names, numbers and ips are parallel lists that hold each room at the same index. AddItem
 * inserts, updates or removes an entry, and Update redraws the buttons from these lists every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RoomPanel : MonoBehaviour
{
    public GameObject[] buttons;

    List<string> names = new List<string>();
    List<string> numbers = new List<string>();
    List<string> ips = new List<string>();
    public Text text1;
    public Text text2;
    public Text text3;
    public Text[] statusText;

    public InputField input;
    public Text inputText;
    public Text buttonText;
    void Start ()
    {
		if (Util.isChinese())
        {
            text1.text = StringCN.networkStr4;
            text2.text = StringCN.networkStr7;
            text3.text = StringCN.networkStr8;
            for (int i = 0; i < statusText.Length; i++)
            {
                statusText[i].text = StringCN.networkStr9;
            }
            inputText.text = StringCN.networkStr32;
            buttonText.text = StringCN.networkStr33;
        }
        else
        {
            text1.text = StringEN.networkStr4;
            text2.text = StringEN.networkStr7;
            text3.text = StringEN.networkStr8;
            for (int i = 0; i < statusText.Length; i++)
            {
                statusText[i].text = StringEN.networkStr9;
            }
            inputText.text = StringEN.networkStr32;
            buttonText.text = StringEN.networkStr33;
        }
    }

    public void OnInputRoomClick()
    {
        string roomNumber = input.text;
        // An empty field does nothing.
        if(roomNumber==string.Empty || roomNumber.Equals(string.Empty))
        {
            return;
        }
        string ip = Network.player.ipAddress;
        string[] ipParts = ip.Split('.');
        // Keeps the first three parts of the local address and replaces the last with the typed
        // number, matching the number LobbyPanel shows on the host.
        ip = ipParts[0] + "." + ipParts[1] + "." + ipParts[2] + "."+roomNumber;
        LobbyManager.s_Singleton.ClientEnterRoom(string.Empty,ip);
    }

    public void AddItem(string data, string ip)
    {
        // data has the form name|playerCount|started and needs at least three parts.
        string roomName = data.Split('|')[0];
        string playerCount = data.Split('|')[1];
        string started = data.Split('|')[2];
        int index = -1;
        if (ips.Contains(ip))
        {
            // If an address appears more than once, the last index wins.
            for (int i = 0; i < ips.Count; i++)
            {
                if (ips[i]==ip)
                {
                    index = i;
                }
            }
        }
        // A started room ("1") is dropped from the list, a known room has its count updated, and a
        // new room is appended to all three lists.
        if (started=="1")
        {
            if (ips.Contains(ip))
            {
                names.RemoveAt(index);
                numbers.RemoveAt(index);
                ips.RemoveAt(index);
            }
        }
        else if(ips.Contains(ip))
        {
            numbers[index] = playerCount;
        }
        else
        {
            ips.Add(ip);
            names.Add(roomName);
            numbers.Add(playerCount);
        }
    }

    public void ClearList()
    {
        names.Clear();
        numbers.Clear();
        ips.Clear();
        foreach (var item in buttons)
        {
            item.SetActive(false);
        }
    }
    public void OnItemClick(int position)
    {
        // A full room, shown by the count text "10/10", cannot be joined from the list.
        if (numbers[position] == "10/10")
        {
            return;
        }
        LobbyManager.s_Singleton.ClientEnterRoom(names[position], ips[position]);
    }

    void Update()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            // Rooms beyond the number of buttons are kept but not shown; child 0 shows the name
            // and child 2 the player count.
            if (i < names.Count)
            {
                buttons[i].SetActive(true);
                buttons[i].transform.GetChild(0).GetComponent<Text>().text = names[i];
                buttons[i].transform.GetChild(2).GetComponent<Text>().text = numbers[i];
            }
            else
            {
                buttons[i].SetActive(false);
            }
        }
    }
}
