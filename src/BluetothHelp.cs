/*
 * Holds Bluetooth LE state as a lazily created singleton and wraps BluetoothLEHardwareInterface
 * for initialization, scanning, connecting and disconnecting. Connect subscribes to the read
 * characteristic, and each notification frame passes through blDataProcessing, which unpacks one
 * status byte into GUN_State bit by bit. checkGunData then fans those bits out to the public
 * button callbacks. Callers set the Action fields before the events they serve fire. DisConnect
 * clears device lists and state and replays checkGunData, so listeners see every button released.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BluetothHelp
{
    private static string mWriteServerUUID = "0000ffe5-0000-1000-8000-00805f9b34fb";
    private static string mWriteCharacterUUID = "0000ffe9-0000-1000-8000-00805f9b34fb";
    private static string mReadServiceUUID = "0000ffe0-0000-1000-8000-00805f9b34fb";
    private static string mReadCharacterUUID = "0000ffe4-0000-1000-8000-00805f9b34fb";

    public List<string> p_nameList = new List<string>();             //蓝牙设备名字列表
    public List<string> p_uuidList = new List<string>();             //蓝牙uuid列表
    public Action<bool> shootAction;                                 //前枪口按钮回调
    public Action<bool> antitanAction;                               //反坦克上的按钮回调
    public Action sunandsteelAction;                                 //钢枪上白色按钮回调
    public Action<bool> forwardAction;                               //前端手柄按钮回调
    public Action<bool> retreatAction;                               //后端手柄按钮回调
    public Action connectSucceedAction;                              //连接成功回调
    public Action disconnectActionAction;                            //链接断开回调
    public Action initSucceedAction;                                 //初始化成功回调
    public Action<string, string> scanAction;                        //搜索成功回调
    public Action blueEventAction;                                   //监听蓝牙报错回调
    public string CoonectUUID = null;                                //目前已经连接的Uuid
    public bool IsCoonect;                                           //是否已经连接上
    public static BluetothHelp _instance;                            //单例
    public BluetoothDeviceScript _bluetoothScript;                   //蓝牙脚本
    /// <summary>
    /// One entry per bit of the status byte, most significant first: entry i holds the bit whose
    /// mask is Gun_Index[i].
    /// </summary>
    private int[] GUN_State = new int[8];                            //协议构成，从左到右依次8位二进制
    private readonly int[] Gun_Index = new int[] { 128, 64, 32, 16, 8, 4, 2, 1 };       //协议判断数以及下标
    public Action<bool, bool> buttonStateAction;                    //5,6hao按钮回调
    /// <summary>
    /// Byte 3 of the last accepted frame; a frame repeating it is ignored.
    /// </summary>
    private int BL_Flag;                                            //当前数据是否已经更新
    public static BluetothHelp instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BluetothHelp();
            }
            return _instance;
        }
    }


    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(Action<string> ErrorAction)
    {
        if (_bluetoothScript == null)
        {
            // Runs once; later calls do nothing while the script reference is held. The init and
            // error delegates are passed as they are at this moment.
            _bluetoothScript = BluetoothLEHardwareInterface.Initialize(true, false, initSucceedAction, ErrorAction);
        }
    }

    /// <summary>
    /// 扫描蓝牙
    /// </summary>
    public void ScanBluet()
    {
        if (_bluetoothScript != null)
        {
            BluetoothLEHardwareInterface.ScanForPeripheralsWithServices(null, scanAction, null, false);
        }
        else
        {
            // Without an initialized script no scan is started now; a scan start is stored into
            // initSucceedAction instead.
            initSucceedAction = () =>
            {
                BluetoothLEHardwareInterface.ScanForPeripheralsWithServices(null, scanAction, null, false);
            };
        }
    }

    /// <summary>
    /// 连接
    /// </summary>
    public void Coonect(string uuid)
    {
        // Scanning stops before connecting. The connect callback records the connected uuid, and
        // only the characteristic equal to mReadCharacterUUID is subscribed. Its ready
        // notification reports success, and its data frames feed blDataProcessing.
        BluetoothLEHardwareInterface.StopScan();
        BluetoothLEHardwareInterface.ConnectToPeripheral(uuid, (currUUID) =>
        {
            IsCoonect = true;
            CoonectUUID = currUUID;
        }, (ID, SERVICE) =>
        {
        }, (ID, SERVICE, CHARACTERISTIC) =>
        {
            if (CHARACTERISTIC == mReadCharacterUUID)
            {
                Subscribe(ID, SERVICE, CHARACTERISTIC, (str) =>
                {
                    if (connectSucceedAction != null)
                    {
                        connectSucceedAction();
                    }
                }, (str, blData) =>
                {
                    blDataProcessing(blData);
                });
            }
        }, (ID) =>
        {
            IsCoonect = false;
            if (disconnectActionAction != null)
            {
                disconnectActionAction();
            }
        });
    }

    /// <summary>
    /// 断开链接
    /// </summary>
    public void DisConnect()
    {
        BluetoothLEHardwareInterface.StopScan();
        BluetoothLEHardwareInterface.DisconnectAll();
        p_uuidList.Clear();
        p_nameList.Clear();
        // Fresh lists replace the cleared ones, so code still holding the old list objects keeps
        // empty lists.
        p_uuidList = new List<string>();
        p_nameList = new List<string>();
        CoonectUUID = null;
        IsCoonect = false;
        // Zeroing every bit and re-running checkGunData sends false or released values to each
        // listener.
        for (int i = 0; i < GUN_State.Length; i++)
        {
            GUN_State[i] = 0;
        }
        checkGunData();

    }


    /// <summary>
    /// 数据处理
    /// </summary>
    private void blDataProcessing(byte[] data)
    {
        // A frame is used only when byte 0 is 234 and byte 3 differs from the last accepted value,
        // and it needs at least four bytes. For example, byte 1 = 12 (masks 8 and 4) sets
        // GUN_State[4] and GUN_State[5] to 1 and the rest to 0.
        if (data[0] == 234 && data[3] != BL_Flag)
        {
            BL_Flag = data[3];
            int st = data[1];
            for (int i = 0; i < Gun_Index.Length; i++)
            {
                GUN_State[i] = (st & Gun_Index[i]) == Gun_Index[i] ? 1 : 0;
            }
            checkGunData();
        }
    }

    /// <summary>
    /// 查阅数据
    /// </summary>
    private void checkGunData()
    {
        //5,6按钮回调
        bool antitan = false;
        // Bit 5 is the anti-tank button and bit 4 the sunandsteel button, reported together
        // through buttonStateAction.
        if (GUN_State[5] == 1)
        {
            antitan = true;
        }
        bool sunandsteel = false;
        if (GUN_State[4] == 1)
        {
            sunandsteel = true;
        }
        if (buttonStateAction != null)
        {
            buttonStateAction(antitan, sunandsteel);
        }
        // shootAction receives the current state of bit 3 on every call, pressed or not.
        if (GUN_State[3] == 1 && shootAction != null)
        {
            shootAction(true);
        }
        else if (GUN_State[3] == 0 && shootAction != null)
        {
            shootAction(false);
        }
        // Bit 4 is consumed here: it is cleared after firing sunandsteelAction, so that action
        // fires once per accepted frame with the bit set.
        if (GUN_State[4] == 1)
        {
            GUN_State[4] = 0;
            if (sunandsteelAction != null)
            {
                sunandsteelAction();
            }
        }
        if (GUN_State[5] == 1 && antitanAction != null)
        {
            antitanAction(true);
        }
        else if (GUN_State[5] == 0 && antitanAction != null)
        {
            antitanAction(false);
        }
        // When exactly one of bits 6 and 7 is set, only the matching forward or retreat callback
        // is called with true. When both or neither are set, both receive false.
        if (GUN_State[6] != GUN_State[7])
        {
            if (GUN_State[6] == 1)
            {
                if (forwardAction != null)
                {
                    forwardAction(GUN_State[6] == 1);
                }
            }
            else
            {
                if (retreatAction != null)
                {
                    retreatAction(GUN_State[7] == 1);
                }
            }
        }
        else
        {
            if (forwardAction != null)
            {
                forwardAction(false);
            }
            if (retreatAction != null)
            {
                retreatAction(false);
            }
        }
    }

    /// <summary>
    /// 读取监听开始
    /// </summary>
    private void Subscribe(string uuid, string service, string characteristic,
        Action<string> notificationAction, Action<string, byte[]> action)
    {
        BluetoothLEHardwareInterface.SubscribeCharacteristic(uuid, service, characteristic, notificationAction, action);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
