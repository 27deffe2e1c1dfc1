/*
 * Drives the multiplayer lobby screen: it keeps the list of lobby players, seats each one in the
 * first free red or blue cell, and mirrors the host's per-slot computer settings. Each frame,
 * Update copies the host's cell types, marks the slots taken by players, and highlights the local
 * player's side. Side and ready clicks go to the local LobbyMyPlayer, and computer-slot choices go
 * to the host's player object. The static _instance is set on enable so RoomCell can reach the
 * panel. isDisabled stops list refreshes while the panel is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Networking;

public class LobbyPanel : MonoBehaviour
{
    /// <summary>
    /// Set in OnEnable; RoomCell calls through it, so it points at the most recently enabled panel.
    /// </summary>
    public static LobbyPanel _instance = null;
    public Transform playerListContentTransform;
    public Text nameText;
    public RoomCell[] redCells;
    public RoomCell[] blueCells;
    bool isDisabled;

    /// <summary>
    /// Per-slot values for the five seats on each side, rebuilt every frame by Update; 4 marks a
    /// seat held by a player.
    /// </summary>
    public int[] redComputers;
    public int[] blueComputers;
    public ComputerChoose computerChoose;

    public Text text1;
    public Text text2;

    public Image redImage;
    public Sprite redCNNormal;
    public Sprite redCNClicked;
    public Sprite redENNormal;
    public Sprite redENClicked;
    public Image blueImage;
    public Sprite blueCNNormal;
    public Sprite blueCNClicked;
    public Sprite blueENNormal;
    public Sprite blueENClicked;

    public Text roomText;
    public Text room;

    public GameObject addObj;
    protected List<LobbyMyPlayer> _players = new List<LobbyMyPlayer>();

    private void Start()
    {
        if (Util.isChinese())
        {
            text1.text = StringCN.networkStr11;
            text2.text = StringCN.networkStr12;
            roomText.text = StringCN.networkStr31;
        }
        else
        {
            text1.text = StringEN.networkStr11;
            text2.text = StringEN.networkStr12;
            roomText.text = StringEN.networkStr31;
        }
        // The room number shown is the last dot-separated part of the local address; RoomPanel
        // rebuilds an address from the first three parts of its own address plus that number.
        string ip = Network.player.ipAddress;
        string[] ipParts = ip.Split('.');
        room.text = ipParts[3];

        if (LobbyManager.s_Singleton.isHost)
        {
            addObj.SetActive(true);
        }
        else
        {
            addObj.SetActive(false);
        }
    }

    public void OnClickBack()
    {
        LobbyManager.s_Singleton.OnLobbyBackClick();
    }

    public void OnEnable()
    {
        _instance = this;
        // Fresh five-slot arrays on every enable, matching the five cells per side that
        // PlayerListModified walks.
        redComputers = new int[5];
        blueComputers = new int[5];
    }

    void Update()
    {
        // The host is the first player with isServer; the local player is the first with
        // isLocalPlayer.
        LobbyMyPlayer host = null;
        LobbyMyPlayer localPlayer = null;
        for (int i = 0; i < _players.Count; i++)
        {
            if (_players[i].isServer)
            {
                host = _players[i];
                break;
            }
        }

        for (int i = 0; i < _players.Count; i++)
        {
            if (_players[i].isLocalPlayer)
            {
                localPlayer = _players[i];
                break;
            }
        }

        if (host != null)
        {
            // Copies the host's five settings per side, then overwrites the first slots of each
            // side, one per player on that side. Example: two red players and one blue player give
            // redComputers[0] and [1] = 4 and blueComputers[0] = 4.
            for (int i = 0; i < 5; i++)
            {
                redComputers[i] = host.cellType.redCellType[i];
                blueComputers[i] = host.cellType.blueCellType[i];
            }

            int redIndex = 0;
            int blueIndex = 0;

            for (int i = 0; i < _players.Count; i++)
            {
                // Side 0 counts as red and any other side as blue, as in PlayerListModified.
                if (_players[i].side == 0)
                {
                    redComputers[redIndex] = 4;
                    redIndex++;

                }
                else
                {
                    blueComputers[blueIndex] = 4;
                    blueIndex++;
                }
            }


        }

        if (localPlayer != null)
        {
            // Side 0 shows the red button as pressed and the blue one as normal, in the current
            // language.
            if (localPlayer.side == 0)
            {
                if (Util.isChinese())
                {
                    redImage.sprite = redCNClicked;
                    blueImage.sprite = blueCNNormal;
                }
                else
                {
                    redImage.sprite = redENClicked;
                    blueImage.sprite = blueENNormal;
                }
            }
            else
            {
                if (Util.isChinese())
                {
                    redImage.sprite = redCNNormal;
                    blueImage.sprite = blueCNClicked;
                }
                else
                {
                    redImage.sprite = redENNormal;
                    blueImage.sprite = blueENClicked;
                }
            }
        }
    }

    public void ResetPanel()
    {
        // Clears the flag that OnDisable sets, so list refreshes run again once the panel is
        // shown.
        isDisabled = false;
        computerChoose.gameObject.SetActive(false);
    }

    public void SetName(string name)
    {
        nameText.text = name;
    }

    public void AddPlayer(LobbyMyPlayer player)
    {
        // Adding the same player twice is ignored; adding does not re-lay out the cells, but
        // removing does.
        if (_players.Contains(player))
        {
            return;
        }

        _players.Add(player);
    }

    public int GetPlayerCount()
    {
        return _players.Count;
    }

    public void RemovePlayer(LobbyMyPlayer player)
    {
        _players.Remove(player);
        PlayerListModified();
    }

    public void OnRedClick()
    {
        computerChoose.Hide();
        bool hasFreeCell = false;
        // After PlayerListModified the active cells are the free seats, so with no active red cell
        // the side change is refused.
        for (int i = 0; i < redCells.Length; i++)
        {
            if (redCells[i].gameObject.activeSelf)
            {
                hasFreeCell = true;
                break;
            }
        }

        if (!hasFreeCell)
        {
            return;
        }

        for (int i = 0; i < _players.Count; i++)
        {
            if (_players[i].isLocalPlayer)
            {
                _players[i].OnSideClick(0);
                // Switching side also clears the local player's ready state.
                _players[i].CmdSyncReady(false);
                break;
            }
        }
    }

    public void OnBlueClick()
    {
        computerChoose.Hide();
        bool hasFreeCell = false;
        for (int i = 0; i < blueCells.Length; i++)
        {
            if (blueCells[i].gameObject.activeSelf)
            {
                hasFreeCell = true;
                break;
            }
        }

        if (!hasFreeCell)
        {
            return;
        }

        for (int i = 0; i < _players.Count; i++)
        {
            if (_players[i].isLocalPlayer)
            {
                _players[i].OnSideClick(1);
                _players[i].CmdSyncReady(false);
                break;
            }
        }
    }

    public void PlayerListModified()
    {
        if (isDisabled)
        {
            return;
        }
        // Re-enables all five cells per side, then hides the first free one as each player is
        // seated, so after the loop only empty seats stay active.
        for (int i = 0; i < 5; i++)
        {
            redCells[i].gameObject.SetActive(true);
            blueCells[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < _players.Count; i++)
        {
            GameObject obj = null;
            int side = _players[i].side;
            if (side == 0)
            {
                for (int j = 0; j < redCells.Length; j++)
                {
                    if (redCells[j].gameObject.activeSelf)
                    {
                        obj = redCells[j].gameObject;
                        break;
                    }
                }
            }
            else
            {
                for (int j = 0; j < blueCells.Length; j++)
                {
                    if (blueCells[j].gameObject.activeSelf)
                    {
                        obj = blueCells[j].gameObject;
                        break;
                    }
                }
            }

            // The player's UI object takes the cell's parent, position and unit scale, replacing
            // the cell on screen.
            _players[i].gameObject.transform.SetParent(obj.transform.parent);
            _players[i].gameObject.GetComponent<RectTransform>().anchoredPosition = obj.GetComponent<RectTransform>().anchoredPosition;
            _players[i].gameObject.GetComponent<RectTransform>().localScale = Vector3.one;
            obj.SetActive(false);
        }

        RefreshPlayerReady();
    }

    public void ComputerListModified()
    {
        if (isDisabled)
        {
            return;
        }
        int[] redComputers = new int[5];
        int[] blueComputers = new int[5];
        // Reads the first player's cell types, replacing the fresh arrays; these locals shadow the
        // fields of the same name.
        redComputers = _players[0].cellType.redCellType;
        blueComputers = _players[0].cellType.blueCellType;
        for (int i = 0; i < 5; i++)
        {
            // Only free seats show a computer setting; seated cells are inactive and keep their
            // old one.
            if (redCells[i].gameObject.activeSelf)
            {
                redCells[i].SetType(redComputers[i]);
            }
            if (blueCells[i].gameObject.activeSelf)
            {
                blueCells[i].SetType(blueComputers[i]);
            }
        }
    }

    public void OnReadyClick()
    {
        for (int i = 0; i < _players.Count; i++)
        {
            if (_players[i].isLocalPlayer)
            {
                _players[i].OnReadyClicked();
                break;
            }
        }
    }

    public int GetRedCount()
    {
        int count = 0;
        foreach (var item in _players)
        {
            if (item.side == 0)
            {
                count++;
            }
        }
        return count;
    }

    public int GetBlueCount()
    {
        int count = 0;
        foreach (var item in _players)
        {
            if (item.side == 1)
            {
                count++;
            }
        }
        return count;
    }

    void OnDisable()
    {
        isDisabled = true;
    }

    public void RefreshPlayerName()
    {
        foreach (var item in _players)
        {
            item.SetName();
        }
    }

    public void RefreshPlayerReady()
    {
        foreach (var item in _players)
        {
            item.OnClientReady(item.isReady);
        }
    }

    public void SetComputerCellType(bool isRed, int index, int value)
    {
        for (int i = 0; i < _players.Count; i++)
        {
            // Only the first player with isServer receives the change.
            if (_players[i].isServer)
            {
                if (isRed)
                {
                    _players[i].SetRedCellType(index, value);
                }
                else
                {
                    _players[i].SetBlueCellType(index, value);
                }

                break;
            }
        }
    }

    public bool CheckEnter()
    {
        LobbyMyPlayer host = null;
        // A lone player may always start.
        if (_players.Count == 1)
        {
            return true;
        }

        bool redAllClosed = true;
        // A side counts as closed when each of its slots is 3, the value RoomCell labels as
        // closed; seats set to 4 by Update keep a side with players open.
        for (int i = 0; i < redComputers.Length; i++)
        {
            if (redComputers[i] != 3)
            {
                redAllClosed = false;
                break;
            }
        }
        bool blueAllClosed = true;
        for (int i = 0; i < blueComputers.Length; i++)
        {
            if (blueComputers[i] != 3)
            {
                blueAllClosed = false;
                break;
            }
        }

        // Starting is allowed only when both sides have a slot that is not closed. Example: red
        // [4,3,3,3,3] with blue [3,3,3,3,3] leaves blue closed, so the host is told via
        // RpcShowInfo and the method returns false.
        if (redAllClosed == false && blueAllClosed == false)
        {
            return true;
        }


        foreach (var item in _players)
        {
            if (item.isServer)
            {
                host = item;
            }
        }

        host.RpcShowInfo();
        return false;
    }
}
