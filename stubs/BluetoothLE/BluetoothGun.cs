// Stand-in for the phone's Bluetooth radio and the devices around it, written for this project:
// the player and the tests make a gun (or another device) appear, fail, drop its link and send its
// data packets. The plugin stand-in (BluetoothLEHardwareInterface) reads this state; every callback
// reaches the game on the frame loop through BluetoothDeviceScript.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class BluetoothGun
{
    /// <summary>The gun's services, each with its characteristic: writing (ffe5/ffe9) and notifying (ffe0/ffe4).</summary>
    public static readonly KeyValuePair<string, string>[] Services =
    {
        new KeyValuePair<string, string>("0000ffe5-0000-1000-8000-00805f9b34fb", "0000ffe9-0000-1000-8000-00805f9b34fb"),
        new KeyValuePair<string, string>("0000ffe0-0000-1000-8000-00805f9b34fb", "0000ffe4-0000-1000-8000-00805f9b34fb"),
    };
    /// <summary>The characteristic whose notifications carry the gun's packets.</summary>
    public const string NotifyCharacteristic = "0000ffe4-0000-1000-8000-00805f9b34fb";

    /// <summary>Whether the phone's Bluetooth is on; when off, Initialize reports an error and scans find nothing.</summary>
    public static bool Enabled = true;
    /// <summary>Seconds (unscaled) between ConnectToPeripheral and its answer.</summary>
    public static float ConnectDelay = 0.5f;
    public static bool Scanning { get; internal set; }

    class Device { public string Name, Address; public bool FailNext, Connected; }
    static readonly List<Device> s_Devices = new List<Device>();

    static BluetoothGun()
    {
        Engine.ResetHook += () => { s_Devices.Clear(); Enabled = true; ConnectDelay = 0.5f; Scanning = false; };
    }

    static Device Find(string address) { return s_Devices.FirstOrDefault(d => d.Address == address); }

    /// <summary>A device comes in range (a gun's name contains "odev").</summary>
    public static void Appear(string name, string address)
    {
        var d = Find(address);
        if (d == null) s_Devices.Add(d = new Device { Address = address });
        d.Name = name;
    }

    /// <summary>The next connection to this device fails.</summary>
    public static void FailNext(string address)
    {
        var d = Find(address);
        if (d != null) d.FailNext = true;
    }

    /// <summary>The device drops its link: the game's disconnect callback is called.</summary>
    public static void Disconnect(string address)
    {
        var d = Find(address);
        if (d == null || !d.Connected) return;
        d.Connected = false;
        var script = BluetoothLEHardwareInterface.Script;
        if (script == null) return;
        foreach (var key in script.DidUpdateCharacteristicValueAction.Keys.Where(k => k.StartsWith(address + "|")).ToList())
        {
            script.DidUpdateCharacteristicValueAction.Remove(key);
            script.DidUpdateNotificationStateForCharacteristicAction.Remove(key);
        }
        script.Post(0f, () => { if (script.DisconnectedPeripheralAction != null) script.DisconnectedPeripheralAction(address); });
    }

    /// <summary>The device sends a data packet on its notifying characteristic, to whoever subscribed to it.</summary>
    public static void Send(string address, byte[] packet)
    {
        var script = BluetoothLEHardwareInterface.Script;
        if (script == null || !IsConnected(address)) return;
        var data = (byte[])packet.Clone();
        string key = BluetoothDeviceScript.Key(address, NotifyCharacteristic);
        script.Post(0f, () =>
        {
            System.Action<string, byte[]> action;
            if (IsConnected(address) && script.DidUpdateCharacteristicValueAction.TryGetValue(key, out action) && action != null)
                action(NotifyCharacteristic, data);
        });
    }

    public static bool IsConnected(string address)
    {
        var d = Find(address);
        return d != null && d.Connected;
    }

    /// <summary>Each device in range: address and name.</summary>
    public static List<KeyValuePair<string, string>> InRange()
    {
        return s_Devices.Select(d => new KeyValuePair<string, string>(d.Address, d.Name)).ToList();
    }

    internal static List<string> ConnectedAddresses() { return s_Devices.Where(d => d.Connected).Select(d => d.Address).ToList(); }

    internal static bool TryConnect(string address)
    {
        var d = Find(address);
        if (d == null || !Enabled) return false;
        if (d.FailNext) { d.FailNext = false; return false; }
        d.Connected = true;
        return true;
    }
}
