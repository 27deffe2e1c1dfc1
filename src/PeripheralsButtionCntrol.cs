/*
 * Drives one entry in a device list: a button showing a status label, a status icon and a
 * background sprite for one of four connection states. A click hands the button itself to the
 * BluetViewControl on the object named BL_View. State comes back through the CurrentStat property,
 * which stores it and redraws, or through setState, which only redraws. While the stored state is
 * CONNECTING, Update spins the icon every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class PeripheralsButtionCntrol : MonoBehaviour {

    /// <summary>
    /// Status text, cleared for CONNECT_NORMAL; for the other states Util.isChinese() picks Chinese
    /// or English text.
    /// </summary>
    public Text StateLab;
    public Text BL_Name;
    public string uuid;

    public Image State_Icon;

    /// <summary>
    /// Values start at 1, so a field still at its default of 0 matches none of them and falls into
    /// the switch defaults, which change nothing.
    /// </summary>
    public enum CONNECT_STATE{
        /// <summary>
        /// can connect state 
        /// </summary>
        CONNECT_NORMAL = 1,
        /// <summary>
        /// connecting
        /// </summary>
        CONNECTING = 2,
        /// <summary>
        /// connected state
        /// </summary>
        CONNECT_SUCCEE = 3,
        /// <summary>
        /// connection failed
        /// </summary>
        CONNECT_FAIL = 4,
    };

    /// <summary>
    /// Backing field of CurrentStat; Update reads it to decide whether the icon spins.
    /// </summary>
    private CONNECT_STATE currentStat;

    /// <summary>
    /// Backgrounds indexed 0 for normal and connecting, 1 for connected and 2 for failed; fewer
    /// than three entries makes the setter throw on an index out of range.
    /// </summary>
    public Sprite[] backSprites;
    /// <summary>
    /// Icons indexed 0 for connecting, 1 for connected and 2 for failed; the normal state hides the
    /// icon instead.
    /// </summary>
    public Sprite[] connectIcons;
   
	// Use this for initialization
	void Start () {
        
	}

    void Awake()
    {
        // Going through the property rather than the field draws the normal look at once, so
        // StateLab, State_Icon and backSprites must already be assigned when Awake runs.
        CurrentStat = CONNECT_STATE.CONNECT_NORMAL;
        Button btn = gameObject.GetComponent<Button>();
        // Needs a Button on the same object; every click is forwarded to OnClick.
        btn.onClick.AddListener(delegate() { OnClick(); });
    }

    
    public void OnClick()
    {

        // Looked up by name on each click, so an object named BL_View carrying BluetViewControl
        // must exist whenever the button is pressed.
        BluetViewControl bl_skin = GameObject.Find("BL_View").GetComponent<BluetViewControl>();
        bl_skin.BL_Connect(this);
    }
	
	// Update is called once per frame
	void Update () {
        if (currentStat == CONNECT_STATE.CONNECTING)
        {
            // Turns 10 degrees about the z axis per frame, not per second, so the spin follows the
            // frame rate: at 60 fps that is 600 degrees a second.
            State_Icon.gameObject.transform.Rotate(-Vector3.forward * 10);
        }
        
	}

    

    public CONNECT_STATE CurrentStat
    {
        get { return currentStat; }
        set {

            // Clears any tilt left by the CONNECTING spin so the icon starts upright in the new
            // state.
            State_Icon.gameObject.transform.rotation = Quaternion.identity;

            currentStat = value;
            switch (value)
            {
                case CONNECT_STATE.CONNECT_NORMAL:
                    StateLab.text = string.Empty;
                    if (State_Icon.gameObject.activeSelf)
                    {
                        State_Icon.gameObject.SetActive(false);
                    }
                    gameObject.GetComponent<Button>().image.sprite = backSprites[0];
                    break;
                case CONNECT_STATE.CONNECTING:
                    if (Util.isChinese())
                    {
                        StateLab.text = "连接中...";
                    }
                    else
                    {
                        StateLab.text = "Connecting...";
                    }
                    if (!State_Icon.gameObject.activeSelf)
                    {
                        State_Icon.gameObject.SetActive(true);
                    }
                    State_Icon.sprite = connectIcons[0];
                    gameObject.GetComponent<Button>().image.sprite = backSprites[0];
                    break;
                case CONNECT_STATE.CONNECT_SUCCEE:
                    if (Util.isChinese())
                    {
                        StateLab.text = "连接成功";
                    }
                    else
                    {
                        StateLab.text = "Connected";
                    }
                    if (!State_Icon.gameObject.activeSelf)
                    {
                        State_Icon.gameObject.SetActive(true);
                    }
                    State_Icon.sprite = connectIcons[1];
                    gameObject.GetComponent<Button>().image.sprite = backSprites[1];
                    break;
                case CONNECT_STATE.CONNECT_FAIL:
                    if (Util.isChinese())
                    {
                        StateLab.text = "连接断开";
                    }
                    else
                    {
                        StateLab.text = "Connection Failed";
                    }
                    if (!State_Icon.gameObject.activeSelf)
                    {
                        State_Icon.gameObject.SetActive(true);
                    }
                    State_Icon.sprite = connectIcons[2];
                    gameObject.GetComponent<Button>().image.sprite = backSprites[2];
                    break;
                default:
                    break;
            }
        
        }
    }

    /// <summary>
    /// Draws the same visuals as the CurrentStat setter but leaves currentStat and the icon
    /// rotation untouched, so Update keeps spinning or not according to the last value given to
    /// CurrentStat.
    /// </summary>
    public void setState(CONNECT_STATE state)
    {
        switch (state)
        {
            case CONNECT_STATE.CONNECT_NORMAL:
                StateLab.text = string.Empty;
                if (State_Icon.gameObject.activeSelf)
                {
                    State_Icon.gameObject.SetActive(false);
                }
                gameObject.GetComponent<Button>().image.sprite = backSprites[0];
                break;
            case CONNECT_STATE.CONNECTING:
                if (Util.isChinese())
                {
                    StateLab.text = "连接中...";
                }
                else
                {
                    StateLab.text = "Connecting...";
                }
                if (!State_Icon.gameObject.activeSelf)
                {
                    State_Icon.gameObject.SetActive(true);
                }
                State_Icon.sprite = connectIcons[0];
                gameObject.GetComponent<Button>().image.sprite = backSprites[0];
                break;
            case CONNECT_STATE.CONNECT_SUCCEE:
                // Only this state also writes a fixed text to the Text on the object named
                // BL_Label, so that object must exist whenever a connected state is shown here.
                GameObject.Find("BL_Label").GetComponent<Text>().text = " case CONNECT_STATE.CONNECT_SUCCEE::  1  ";
                if (Util.isChinese())
                {
                    StateLab.text = "连接成功";
                }
                else
                {
                    StateLab.text = "Connected";
                }
                if (!State_Icon.gameObject.activeSelf)
                {
                    State_Icon.gameObject.SetActive(true);
                }

                State_Icon.sprite = connectIcons[1];
                gameObject.GetComponent<Button>().image.sprite = backSprites[1];
                break;
            case CONNECT_STATE.CONNECT_FAIL:
                if (Util.isChinese())
                {
                    StateLab.text = "连接断开";
                }
                else
                {
                    StateLab.text = "Connection disconnect";
                }
                if (!State_Icon.gameObject.activeSelf)
                {
                    State_Icon.gameObject.SetActive(true);
                }

                State_Icon.sprite = connectIcons[2];
                gameObject.GetComponent<Button>().image.sprite = backSprites[2];
                break;
            default:
                break;
        }
    }

   
}
