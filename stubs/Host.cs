// Stand-in for the host that these machines lack: the Bluetooth stacks with their radios, the remote
// Bluetooth devices in range, the IrDA port with the devices in its range, and the serial ports.
// Tests and the example set it up; the library's core asks it, and it answers from what was set up.
namespace wcl.Stubs
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  public static class Host
  {
    private sealed class Radio
    {
      public wclBluetoothAPI API;
      public bool Connectable;
      public bool Discoverable;
    }

    private static readonly object Sync = new object();
    private static readonly List<Radio> Radios = new List<Radio>();
    private static readonly Dictionary<long, bool> Devices = new Dictionary<long, bool>();
    private static readonly List<uint> IrDA = new List<uint>();
    private static readonly List<KeyValuePair<uint, bool>> Ports = new List<KeyValuePair<uint, bool>>();

    // How long a query of the IrDA port for the devices in range takes, in milliseconds.
    public static int IrDAQueryTime = 200;

    // Fires when a radio is plugged in or unplugged.
    internal static event Action Changed;

    // Empties the host: no stack, device, IrDA device or serial port.
    public static void Reset()
    {
      lock (Sync)
      {
        Radios.Clear();
        Devices.Clear();
        IrDA.Clear();
        Ports.Clear();
        IrDAQueryTime = 200;
      }
    }

    // Plugs in a radio, and with it installs its stack.
    public static void Plug(wclBluetoothAPI API)
    {
      lock (Sync)
        if (Find(API) == null)
          Radios.Add(new Radio { API = API });
      Changed?.Invoke();
    }

    // Unplugs the radio of a stack.
    public static void Unplug(wclBluetoothAPI API)
    {
      lock (Sync)
        Radios.Remove(Find(API));
      Changed?.Invoke();
    }

    public static bool Connectable(wclBluetoothAPI API)
    {
      lock (Sync)
        return Find(API).Connectable;
    }

    public static bool Discoverable(wclBluetoothAPI API)
    {
      lock (Sync)
        return Find(API).Discoverable;
    }

    // Puts a remote device in range, paired or not.
    public static void AddDevice(long Address, bool Paired)
    {
      lock (Sync)
        Devices[Address] = Paired;
    }

    public static bool Paired(long Address)
    {
      lock (Sync)
        return Devices.TryGetValue(Address, out bool Result) && Result;
    }

    // Puts an IrDA device in the port's range.
    public static void AddIrDADevice(uint Address)
    {
      lock (Sync)
        IrDA.Add(Address);
    }

    public static void AddSerialPort(uint Port, bool Modem)
    {
      lock (Sync)
        Ports.Add(new KeyValuePair<uint, bool>(Port, Modem));
    }

    // What the core asks.

    internal static wclBluetoothAPI[] Stacks()
    {
      lock (Sync)
        return Radios.Select(r => r.API).ToArray();
    }

    internal static bool Installed(wclBluetoothAPI API)
    {
      lock (Sync)
        return Find(API) != null;
    }

    internal static void SetConnectable(wclBluetoothAPI API, bool Value)
    {
      lock (Sync)
        Find(API).Connectable = Value;
    }

    internal static void SetDiscoverable(wclBluetoothAPI API, bool Value)
    {
      lock (Sync)
        Find(API).Discoverable = Value;
    }

    internal static long[] DevicesInRange()
    {
      lock (Sync)
        return Devices.Keys.ToArray();
    }

    // Unpairs a paired device; false when it is not paired.
    internal static bool Unpair(long Address)
    {
      lock (Sync)
      {
        if (!Paired(Address))
          return false;
        Devices[Address] = false;
        return true;
      }
    }

    internal static uint[] IrDADevices()
    {
      lock (Sync)
        return IrDA.ToArray();
    }

    internal static KeyValuePair<uint, bool>[] SerialPorts()
    {
      lock (Sync)
        return Ports.ToArray();
    }

    private static Radio Find(wclBluetoothAPI API)
    {
      return Radios.Find(r => r.API == API);
    }
  }
}
