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
        string s = input.text;
        if(s==string.Empty || s.Equals(string.Empty))
        {
            return;
        }
        string s2 = Network.player.ipAddress;
        string[] ss = s2.Split('.');
        s2 = ss[0] + "." + ss[1] + "." + ss[2] + "."+s;
        LobbyManager.s_Singleton.ClientEnterRoom(string.Empty,s2);
    }

    public void AddItem(string name, string ip)
    {
        string str = name.Split('|')[0];
        string num = name.Split('|')[1];
        string num2 = name.Split('|')[2];
        int num3 = -1;
        if (ips.Contains(ip))
        {
            for (int i = 0; i < ips.Count; i++)
            {
                if (ips[i]==ip)
                {
                    num3 = i;
                }
            }
        }
        if (num2=="1")
        {
            if (ips.Contains(ip))
            {
                names.RemoveAt(num3);
                numbers.RemoveAt(num3);
                ips.RemoveAt(num3);
            }
        }
        else if(ips.Contains(ip))
        {
            numbers[num3] = num;
        }
        else
        {
            ips.Add(ip);
            names.Add(str);
            numbers.Add(num);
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
