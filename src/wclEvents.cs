/*
 * Event payloads for discovery: the radio when it starts, and on completion that radio plus a
 * wclBluetoothDevices list.
 */
using System;

namespace wcl
{
  public sealed class wclBluetoothDiscoveryStartedEventArgs : System.EventArgs
  {
    public wclBluetoothRadio Radio;
  }

  public sealed class wclBluetoothDiscoveryCompleteEventArgs : System.EventArgs
  {
    public wclBluetoothRadio Radio;
    public wclBluetoothDevices Devices;
  }
}
