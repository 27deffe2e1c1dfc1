/*
 * Switches the home scene's network UI between panels so that at most one is active at a time,
 * tracking it in currentPanel. SetUIStatus maps each UIStatus to a panel and performs any extra
 * step that panel needs. BackToHome returns to the previous scene and tears down networking once
 * loading completes.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class LobbyUIController : MonoBehaviour
{
    public enum UIStatus
    {
        blank,
        choose,
        createRoom,
        lobby,
        searchingRoom,
        help,
    }

    public GameObject choosePanel;
    public CreateRoomPanel createRoomPanel;
    public LobbyPanel lobbyPanel;
    public RoomPanel roomPanel;
    public InputField roomNameInput;
    private GameObject currentPanel;
    public GameObject bgImage;
    public HomeSceneHelpPanel helpPanel;

    void Start()
    {
        // The choose panel is taken as the one already showing.
        currentPanel = choosePanel;
    }

    public void SetUIStatus(UIStatus status)
    {
        switch (status)
        {
            case UIStatus.blank:
                bgImage.SetActive(false);
                ChangeTo(null);
                break;
            case UIStatus.choose:
                bgImage.SetActive(true);
                ChangeTo(choosePanel.gameObject);
                break;
            case UIStatus.createRoom:
                ChangeTo(createRoomPanel.gameObject);
                break;
            case UIStatus.lobby:
                ChangeTo(lobbyPanel.gameObject);
                // ResetPanel follows activation, so the lobby's list refreshes resume and the
                // computer chooser starts hidden.
                lobbyPanel.ResetPanel();
                break;
            case UIStatus.searchingRoom:
                // Old search results are cleared before the panel shows.
                roomPanel.ClearList();
                ChangeTo(roomPanel.gameObject);
                break;
            case UIStatus.help:
                ChangeTo(helpPanel.gameObject);
                break;
            default:
                break;
        }
    }

    public void SetSearchingRoomResult(string data, string ip)
    {
        roomPanel.AddItem(data,ip);
    }


    public void ChangeTo(GameObject newPanel)
    {
        if (currentPanel != null)
        {
            currentPanel.SetActive(false);
        }

        if (newPanel != null)
        {
            newPanel.SetActive(true);
        }

        // Null is allowed and leaves no panel active, which the blank status uses.
        currentPanel = newPanel;


    }

    public void BackToHome()
    {
        Singleton<SceneController>.Instance.BackScene(false);
        // Runs once the scene load finishes: the lobby UI goes blank, networking shuts down, and
        // this object is destroyed half a second later.
        Singleton<SceneController>.Instance.SetLoadComplateAction(delegate
        {
            LobbyManager.s_Singleton.GetComponent<LobbyUIController>().SetUIStatus(UIStatus.blank);
            NetworkManager.Shutdown();
            Destroy(gameObject,0.5f);
        });
    }

}
