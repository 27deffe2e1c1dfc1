/*
 * Shows one lobby seat for the red or blue side and, on the host, lets the host pick what occupies
 * it. SetClickable stores whether this peer is the host and enables the button. SetType then
 * renders a slot value from 0 to 3 as a localized label, plus markers shown only on the host.
 * Clicking opens the shared ComputerChoose beside the cell and sends the choice through LobbyPanel
 * to the host's player object.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomCell : MonoBehaviour
{
    /// <summary>
    /// Side and seat index are passed to LobbyPanel.SetComputerCellType when a choice is made.
    /// </summary>
    public bool isRed;
    public int index;
    public Text name;
    public GameObject openImage;
    public ComputerChoose computerChoose;
    public Image sanjiao1;
    public Image sanjiao2;
    public Text openText;
    /// <summary>
    /// Set only by SetClickable, which has to run before SetType so that the host or client layout
    /// is picked.
    /// </summary>
    private bool isServer;
    private int type;


    public void SetType(int value)
    {
        type = value;
        if (Util.isChinese())
        {
            openText.text = StringCN.networkStr29;
            // Values outside 0 to 3 leave the previous label text in place.
            switch (value)
            {
                case 0:
                    name.text = StringCN.networkStr13;
                    break;
                case 1:
                    name.text = StringCN.networkStr14;
                    break;
                case 2:
                    name.text = StringCN.networkStr15;
                    break;
                case 3:
                    name.text = StringCN.networkStr16;
                    break;
            }
        }
        else
        {
            openText.text = StringEN.networkStr29;
            switch (value)
            {
                case 0:
                    name.text = StringEN.networkStr13;
                    break;
                case 1:
                    name.text = StringEN.networkStr14;
                    break;
                case 2:
                    name.text = StringEN.networkStr15;
                    break;
                case 3:
                    name.text = StringEN.networkStr16;
                    break;
            }
        }
        if (isServer)
        {
            name.gameObject.SetActive(true);
            // On the host, values 0 to 2 show the sanjiao1 marker, and 3 shows openImage instead.
            switch (value)
            {
                case 0:
                    sanjiao1.gameObject.SetActive(true);
                    sanjiao2.gameObject.SetActive(false);
                    openImage.gameObject.SetActive(false);
                    break;
                case 1:
                    sanjiao1.gameObject.SetActive(true);
                    sanjiao2.gameObject.SetActive(false);
                    openImage.gameObject.SetActive(false);
                    break;
                case 2:
                    sanjiao1.gameObject.SetActive(true);
                    sanjiao2.gameObject.SetActive(false);
                    openImage.gameObject.SetActive(false);
                    break;
                case 3:
                    sanjiao1.gameObject.SetActive(false);
                    sanjiao2.gameObject.SetActive(false);
                    openImage.gameObject.SetActive(true);
                    break;
            }
        }
        else
        {
            openImage.SetActive(false);
            sanjiao1.gameObject.SetActive(false);
            sanjiao2.gameObject.SetActive(false);
            // Clients see no controls; a closed slot (value 3) gets a Closed suffix.
            if (value == 3)
            {
                name.gameObject.SetActive(true);
                if (Util.isChinese())
                {
                    name.text = StringCN.networkStr16 + "（已关闭）";
                }
                else
                {
                    name.text = StringEN.networkStr16 + "(Closed)";
                }
            }
            else
            {
                name.gameObject.SetActive(true);
            }
        }
    }
    public void SetClickable(bool value)
    {
        isServer = value;
        GetComponent<Button>().enabled = value;
    }

    public void OnBtClick()
    {
        // Refreshes the free cells from the first player's settings before the chooser opens.
        LobbyPanel._instance.ComputerListModified();
        openImage.gameObject.SetActive(false);
        // A closed slot keeps its markers hidden; other slots switch from sanjiao1 to sanjiao2
        // while the chooser is open.
        if (type != 3)
        {
            sanjiao1.gameObject.SetActive(false);
            sanjiao2.gameObject.SetActive(true);
        }

        computerChoose.SetRed(isRed);
        // The chooser is placed 178 units right of and 196 units below this cell, in local
        // coordinates.
        computerChoose.transform.localPosition = new Vector3(transform.localPosition.x + 178.0f, transform.localPosition.y - 196.0f, 0);
        computerChoose.gameObject.SetActive(true);
        // The choice callback captures this cell's side and index.
        computerChoose.SetSelected(type, delegate (int chooseIndex)
        {
            LobbyPanel._instance.SetComputerCellType(isRed, index, chooseIndex);
        });
    }
}
