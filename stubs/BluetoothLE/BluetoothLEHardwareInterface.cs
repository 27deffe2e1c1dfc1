// Stand-in for the Bluetooth LE plugin's BluetoothLEHardwareInterface, written for this project.
// It talks to the stand-in phone's devices (BluetoothGun) instead of a radio; like the plugin, it
// answers through the BluetoothDeviceScript that Initialize creates, on the frame loop.
using System;
using UnityEngine;

public class BluetoothLEHardwareInterface
{
    static BluetoothDeviceScript s_Script;

    public static BluetoothDeviceScript Initialize(bool asCentral, bool asPeripheral, Action action, Action<string> errorAction)
    {
        if (s_Script == null)
        {
            var go = new GameObject("BluetoothLEReceiver");
            UnityEngine.Object.DontDestroyOnLoad(go);
            s_Script = go.AddComponent<BluetoothDeviceScript>();
        }
        s_Script.InitializedAction = action;
        s_Script.ErrorAction = errorAction;
        var script = s_Script;
        if (BluetoothGun.Enabled) script.Post(0f, () => { if (script.InitializedAction != null) script.InitializedAction(); });
        else script.Post(0f, () => { if (script.ErrorAction != null) script.ErrorAction("Bluetooth LE Not Enabled"); });
        return s_Script;
    }

    /// <summary>Reports each device in range once (by address and name) until StopScan.</summary>
    public static void ScanForPeripheralsWithServices(string[] serviceUUIDs, Action<string, string> action,
        Action<string, string, int, byte[]> actionAdvertisingInfo = null, bool rssiOnly = false)
    {
        if (s_Script == null) return;
        s_Script.DiscoveredPeripheralAction = action;
        s_Script.DiscoveredDeviceList.Clear();
        BluetoothGun.Scanning = true;
    }

    public static void StopScan() { BluetoothGun.Scanning = false; }

    /// <summary>Connects: then the connect, service and characteristic callbacks, or the disconnect callback on failure.</summary>
    public static void ConnectToPeripheral(string name, Action<string> connectAction, Action<string, string> serviceAction,
        Action<string, string, string> characteristicAction, Action<string> disconnectAction = null)
    {
        if (s_Script == null) return;
        var script = s_Script;
        script.ConnectedPeripheralAction = connectAction;
        script.DiscoveredServiceAction = serviceAction;
        script.DiscoveredCharacteristicAction = characteristicAction;
        script.DisconnectedPeripheralAction = disconnectAction;
        script.Post(BluetoothGun.ConnectDelay, () =>
        {
            if (!BluetoothGun.TryConnect(name))
            {
                if (script.DisconnectedPeripheralAction != null) script.DisconnectedPeripheralAction(name);
                return;
            }
            if (script.ConnectedPeripheralAction != null) script.ConnectedPeripheralAction(name);
            foreach (var service in BluetoothGun.Services)
            {
                if (script.DiscoveredServiceAction != null) script.DiscoveredServiceAction(name, service.Key);
                if (script.DiscoveredCharacteristicAction != null) script.DiscoveredCharacteristicAction(name, service.Key, service.Value);
            }
        });
    }

    public static void DisconnectAll()
    {
        foreach (var address in BluetoothGun.ConnectedAddresses()) BluetoothGun.Disconnect(address);
    }

    /// <summary>Subscribes to a characteristic's notifications: the notification callback, then each packet the device sends.</summary>
    public static void SubscribeCharacteristic(string name, string service, string characteristic,
        Action<string> notificationAction, Action<string, byte[]> action)
    {
        if (s_Script == null) return;
        var script = s_Script;
        string key = BluetoothDeviceScript.Key(name, characteristic);
        script.DidUpdateNotificationStateForCharacteristicAction[key] = notificationAction;
        script.DidUpdateCharacteristicValueAction[key] = action;
        script.Post(0f, () =>
        {
            Action<string> notified;
            if (BluetoothGun.IsConnected(name) && script.DidUpdateNotificationStateForCharacteristicAction.TryGetValue(key, out notified) && notified != null)
                notified(characteristic);
        });
    }

    internal static BluetoothDeviceScript Script { get { return s_Script; } }
}
