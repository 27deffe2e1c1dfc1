// Stand-in for the Bluetooth LE plugin's BluetoothDeviceScript, written for this project: the
// receiver object that BluetoothLEHardwareInterface.Initialize creates. It holds the callbacks and
// the list of discovered devices, and calls the callbacks from its Update, on the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

public class BluetoothDeviceScript : MonoBehaviour
{
    public List<string> DiscoveredDeviceList = new List<string>();
    public Action InitializedAction;
    public Action<string> ErrorAction;
    public Action<string, string> DiscoveredPeripheralAction;
    public Action<string> ConnectedPeripheralAction;
    public Action<string> DisconnectedPeripheralAction;
    public Action<string, string> DiscoveredServiceAction;
    public Action<string, string, string> DiscoveredCharacteristicAction;
    public Dictionary<string, Action<string>> DidUpdateNotificationStateForCharacteristicAction = new Dictionary<string, Action<string>>();
    public Dictionary<string, Action<string, byte[]>> DidUpdateCharacteristicValueAction = new Dictionary<string, Action<string, byte[]>>();

    readonly List<KeyValuePair<float, Action>> m_Messages = new List<KeyValuePair<float, Action>>();

    internal static string Key(string address, string characteristic) { return address + "|" + characteristic.ToLowerInvariant(); }

    /// <summary>Queues a message from the phone's radio, delivered after the given unscaled seconds.</summary>
    internal void Post(float delay, Action message)
    {
        m_Messages.Add(new KeyValuePair<float, Action>(Time.unscaledTime + delay, message));
    }

    void Update()
    {
        if (BluetoothGun.Scanning && BluetoothGun.Enabled)
            foreach (var device in BluetoothGun.InRange())
                if (!DiscoveredDeviceList.Contains(device.Key))
                {
                    DiscoveredDeviceList.Add(device.Key);
                    if (DiscoveredPeripheralAction != null) Run(() => DiscoveredPeripheralAction(device.Key, device.Value));
                }
        var due = m_Messages.FindAll(m => m.Key <= Time.unscaledTime);
        m_Messages.RemoveAll(m => m.Key <= Time.unscaledTime);
        foreach (var m in due) Run(m.Value);
    }

    static void Run(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }
}
