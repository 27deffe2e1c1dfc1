/*
 * Drives a device-picker panel over the shared BluetothHelp singleton and turns raw controller
 * button flags into click and long-press events. BluetViewControl wires BluetothHelp's init and
 * scan callbacks in Awake and fills a fixed set of preset buttons with matching devices. It
 * animates a search spinner and, every few seconds while nothing has been found, disconnects,
 * clears and rescans. BL_Connect rebinds BluetothHelp's connect and disconnect callbacks to the
 * tapped button. BluetothButton receives both button flags through BluetothHelp.buttonStateAction,
 * records press times in b_button, and in each Update decides whether a press became a long press
 * or a single click.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class BluetViewControl : MonoBehaviour
{
    [SerializeField]
    private Sprite[] images;

    public Image SearchLoad;            //搜索图片
    /// <summary>
    /// True while searching with no accepted device; it gates both the spinner animation and the
    /// periodic rescan in updateReset.
    /// </summary>
    private bool IsLoad = true;         //搜索图片是否存在
    private int loadIndex = 0;          //进度条图片下标

    /// <summary>
    /// Set by BL_Connect and cleared by the connect, disconnect or reset paths; while true, further
    /// connect taps are ignored.
    /// </summary>
    private bool isConnecting;                                      //当前设备是否正在链接
    /// <summary>
    /// Preset device buttons filled in order; the scan filter admits at most seven devices, so
    /// indices up to 6 are used.
    /// </summary>
    public GameObject[] perip_btnList;                              //button列表
    public Action connectSucceeAction;                              //链接成功回调
    public Action destroyAction;                                    //销毁关闭回调
    public GameObject backButton;                                   //返回按钮
    public GameObject BLFail;                                       //蓝牙视图层
    public Text searchTxt;                                          //搜索设备提示文字

    [DllImport("__Internal")]
    private static extern void iOSBlueTooth();

    void Awake()
    {
        IsLoad = true;
        // Assigned before Init because Init hands this delegate to
        // BluetoothLEHardwareInterface.Initialize at call time. Once initialization succeeds,
        // stored devices are shown or a scan begins.
        BluetothHelp.instance.initSucceedAction = () =>
        {
            BL_ViewLoadData();
        };
        BluetothHelp.instance.Init((str) => 
        {
            BLFail.SetActive(true);
        });
        // Any scan result shows Bluetooth is working, so the failure layer is hidden first. A
        // device is accepted only if its uuid is new, its name contains "odev" in any case, and
        // fewer than seven are stored.
        BluetothHelp.instance.scanAction = ((uuid, name) =>
        {
            if (BLFail.activeSelf)
            {
                BLFail.SetActive(false);
            }
            if (isNewUuid(uuid) && name.ToLower().Contains("odev")
                && BluetothHelp.instance.p_uuidList.Count < 7)
            {
                if (SearchLoad.gameObject.activeSelf)
                {
                    IsLoad = false;
                    SearchLoad.gameObject.SetActive(false);
                }
                // Names and uuids are appended together, so index i of both lists describes the
                // same device. The button used is at Count - 1, so the third accepted device fills
                // perip_btnList[2].
                BluetothHelp.instance.p_nameList.Add(name);
                BluetothHelp.instance.p_uuidList.Add(uuid);
                GameObject go = perip_btnList[BluetothHelp.instance.p_uuidList.Count - 1];
                PeripheralsButtionCntrol script = go.GetComponent<PeripheralsButtionCntrol>();
                script.BL_Name.text = name;
                script.uuid = uuid;
                go.SetActive(true);
            }
        });
    }

    void Start()
    {
        if (Util.isChinese())
        {
            searchTxt.text = "搜索设备中...";
        }
        else
        {
            searchTxt.text = "Searching devices…";
        }
        // The spinner advances every 0.5 s from 0.1 s, and the rescan check runs every 4 s from 2
        // s; OnDestroy cancels both.
        InvokeRepeating("loadChang", 0.1f, 0.5f);
        InvokeRepeating("updateReset", 2f, 4f);
    }

    /// <summary>
    /// 扫描蓝牙外设
    /// </summary>
    public void ScanForPeripherals()
    {
        // Re-showing the spinner and setting IsLoad resumes the animation and lets updateReset
        // rescan again if this scan finds nothing.
        if (!SearchLoad.gameObject.activeSelf)
        {
            SearchLoad.gameObject.SetActive(true);
            IsLoad = true;
        }
        BluetothHelp.instance.ScanBluet();
    }

    /// <summary>
    /// 加载列表数据
    /// </summary>
    public void BL_ViewLoadData()
    {
        // With devices already stored, the buttons are rebuilt from BluetothHelp's lists instead
        // of scanning. The one whose uuid equals CoonectUUID shows connected or failed according
        // to IsCoonect.
        if (BluetothHelp.instance.p_uuidList.Count > 0)
        {
            IsLoad = false;
            SearchLoad.gameObject.SetActive(false);
            for (int i = 0; i < BluetothHelp.instance.p_uuidList.Count; i++)
            {
                GameObject go = perip_btnList[i];
                go.SetActive(true);
                PeripheralsButtionCntrol script = go.GetComponent<PeripheralsButtionCntrol>();
                script.BL_Name.text = BluetothHelp.instance.p_nameList[i];
                script.uuid = BluetothHelp.instance.p_uuidList[i];
                if(BluetothHelp.instance.CoonectUUID != null && BluetothHelp.instance.CoonectUUID == BluetothHelp.instance.p_uuidList[i])
                {
                    if(BluetothHelp.instance.IsCoonect)
                        script.CurrentStat = PeripheralsButtionCntrol.CONNECT_STATE.CONNECT_SUCCEE;
                    else
                        script.CurrentStat = PeripheralsButtionCntrol.CONNECT_STATE.CONNECT_FAIL;
                }
            }
        }
        else
        {
            ScanForPeripherals();
        }
    }

    /// <summary>
    /// 设备连接
    /// </summary>
    /// <param name="p_Script"></param>
    public void BL_Connect(PeripheralsButtionCntrol p_Script)
    {
        // Only one connection attempt runs at a time; a tap during an attempt does nothing.
        if (isConnecting)
        {
            return;
        }

        isConnecting = true;

        p_Script.CurrentStat = PeripheralsButtionCntrol.CONNECT_STATE.CONNECTING;

        // These closures replace BluetothHelp's shared callbacks, so only the most recently tapped
        // button receives connect or disconnect updates. The outer success action is forwarded
        // only when IsCoonect is also set.
        BluetothHelp.instance.connectSucceedAction = () =>
        {
            isConnecting = false;
            p_Script.CurrentStat = PeripheralsButtionCntrol.CONNECT_STATE.CONNECT_SUCCEE;
            if (BluetothHelp.instance.IsCoonect && connectSucceeAction != null)
            {
                connectSucceeAction();
            }
        };
        BluetothHelp.instance.disconnectActionAction = () =>
        {
            p_Script.CurrentStat = PeripheralsButtionCntrol.CONNECT_STATE.CONNECT_FAIL;
            isConnecting = false;
        };
        BluetothHelp.instance.Coonect(p_Script.uuid);
    }

    /// <summary>
    /// 搜索设备更新
    /// </summary>
    void updateReset()
    {
        // Rescans only while nothing has been accepted; once a device appears IsLoad is false and
        // the list stays.
        if (IsLoad)
        {
            BL_update();
        }
    }

    bool fag = false;
    /// <summary>
    /// 搜索设备更新
    /// </summary>
    public void BL_update()
    {
        // fag blocks repeated resets for 3 seconds and is cleared by fagSet through Invoke.
        if (fag)
        {
            return;
        }
        fag = true;
        Invoke("fagSet", 3);
        // DisConnect stops scanning, drops every connection and empties the device lists. The
        // visible buttons are then reset to CONNECT_NORMAL and hidden to match before a new scan.
        BluetothHelp.instance.DisConnect();

        foreach (GameObject g in perip_btnList)
        {
            if (g.activeSelf)
            {
                g.GetComponent<PeripheralsButtionCntrol>().CurrentStat = PeripheralsButtionCntrol.CONNECT_STATE.CONNECT_NORMAL;
                g.SetActive(false);
            }
        }

        isConnecting = false;
        ScanForPeripherals();
    }

    void fagSet()
    {
        fag = false;
    }

    /// <summary>
    /// 销毁
    /// </summary>
    public void destroySelf()
    {
        if (destroyAction != null)
        {
            destroyAction();
        }
        // Destroys the parent object, so the whole panel hierarchy goes, not only this component's
        // object; OnDestroy then cancels the repeating invokes.
        Destroy(gameObject.transform.parent.gameObject);
    }

    bool isNewUuid(string uuid)
    {
        foreach (string str in BluetothHelp.instance.p_uuidList)
        {
            if (str.Equals(uuid))
            {
                return false;
            }
        }
        return true;
    }

    //加载图片动画
    void loadChang()
    {
        if (IsLoad)
        {
            // Steps 0, 1, 2 up to 5 and then wraps, so loadIndex 5 becomes 0 on the next tick.
            loadIndex = loadIndex > 4 ? 0: loadIndex + 1;
            SearchLoad.sprite = images[loadIndex];
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
    void OnDestroy()
    {
        CancelInvoke();
    }
}
/// <summary>
/// 用于存储按钮状态，用于做出相应按钮效果
/// </summary>
public class b_button
{
    /// <summary>
    /// Last reported state; it is reset to b_default right after a single click is reported.
    /// </summary>
    public ButtonState bs;            //输出状态
    /// <summary>
    /// Set on press and cleared once the release has been handled, so each press yields at most one
    /// release event.
    /// </summary>
    public bool isRecord;             //是否已经记录状态
    public bool isDown;               //是否按下
    public float startIsDownTime;     //开始记录时间
    public float lastIsDownTime;      //该变量用于做长按下的判断是否已传出
}

public class BluetothButton : MonoBehaviour
{
    public b_button antitanButton;          //底盘上红色按钮分装类
    public b_button sunandsteelButton;      //枪上红色按钮的分装类
    public Action<ButtonState> antitanButtonAction;         //底盘上红色按钮的按下回调
    public Action<ButtonState> sunandsteelButtonAction;     //枪上红色按钮的按下回调
    public float delay = 0.3f;                              //区分是否为长按的判断时间


    // Use this for initialization
    void Start()
    {
        antitanButton = new b_button();
        sunandsteelButton = new b_button();

        // BluetothHelp calls this with the anti-tank and sunandsteel flags each time it
        // re-evaluates its decoded state, including the all-false state after DisConnect.
        BluetothHelp.instance.buttonStateAction = (antitan, sunandsteel) =>
        {
            setButtonState(antitan, sunandsteel);
        };
    }

    // Update is called once per frame
    void Update()
    {
        judgeButtonState(sunandsteelButton);
        judgeButtonState(antitanButton);
    }


    public void setButtonState(bool antitan, bool sunandsteel)
    {
        changeButtonState(sunandsteelButton, sunandsteel);
        changeButtonState(antitanButton, antitan);
    }

    /// <summary>
    /// 回调返回状态
    /// </summary>
    public void obtainButtonState(b_button btn, ButtonState state)
    {
        // Listeners are chosen by reference to the two b_button instances. A single click is
        // reported and then turned back to b_default, so the next press starts from the default
        // state.
        btn.bs = state;
        if (btn == antitanButton && antitanButtonAction != null)
        {
            antitanButtonAction(btn.bs);
        }
        if (btn == sunandsteelButton && sunandsteelButtonAction != null)
        {
            sunandsteelButtonAction(btn.bs);
        }
        if (state == ButtonState.b_singleClick)
        {
            btn.bs = ButtonState.b_default;
        }
    }
    /// <summary>
    /// 按钮按下和松开的状态存储
    /// </summary>
    private void changeButtonState(b_button btn, bool state)
    {
        if (state)
        {
            // Only the false-to-true edge records the start time; repeated true flags while held
            // keep the original press time.
            if (!btn.isDown)
            {
                btn.isDown = true;
                btn.isRecord = true;
                btn.startIsDownTime = Time.time;
            }
        }
        else
        {
            btn.isDown = false;
        }
    }

    /// <summary>
    /// 判断按钮状态
    /// </summary>
    private void judgeButtonState(b_button btn)
    {
        if (btn.isDown)
        {
            // For a press at 10.0 s with delay 0.3, the first Update after 10.3 s reports
            // b_longPress once, since bs then already equals b_longPress.
            if (Time.time - btn.startIsDownTime > delay && btn.bs != ButtonState.b_longPress)
            {
                //长按,记录按住时间
                obtainButtonState(btn, ButtonState.b_longPress);
            }
        }
        else
        {
            // On release, a press that never became long is reported as b_singleClick, and a long
            // press is ended by reporting b_default.
            if (btn.isRecord)    //短按,当弹起后更改计算状态  
            {
                btn.isRecord = false;
                if (btn.bs == ButtonState.b_default)
                {
                    obtainButtonState(btn, ButtonState.b_singleClick);
                }
                else if (btn.bs == ButtonState.b_longPress)
                {
                    obtainButtonState(btn, ButtonState.b_default);
                }
            }

        }
    }
}
