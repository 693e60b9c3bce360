// Sets up the host stand-in, loads the Bluetooth API, enumerates the radios, runs a discovery on the
// first one and prints the devices it found.
using System;
using System.Threading;
using wcl;
using wcl.Stubs;

// Plugs in a radio with the Microsoft stack; the discovery below runs on Radios[0].
Host.Plug(wclBluetoothAPI.baMicrosoft);
// One paired and one unpaired device are put in range. Host.Unpair refuses the unpaired one, which
// the completion handler prints as refused.
Host.AddDevice(0x001122334455, true);
Host.AddDevice(0x00AABBCCDDEE, false);

using wclAPI API = new wclAPI();
Console.WriteLine("Load: " + API.Load());

using wclBluetoothDiscovery Discovery = new wclBluetoothDiscovery();
using wclBluetoothRadios Radios = new wclBluetoothRadios();
Console.WriteLine("EnumRadios: " + Discovery.EnumRadios(Radios));
for (uint i = 0; i < Radios.Count; i++)
  Console.WriteLine("Radio " + i + ": " + Radios[i].API);

using ManualResetEventSlim Done = new ManualResetEventSlim();
Discovery.OnDiscoveryStarted += (s, e) => Console.WriteLine("Discovery started on the " + e.Radio.API + " radio");
// The handler disposes each device it reads, then sets Done so the main thread can go on to
// Unload.
Discovery.OnDiscoveryComplete += (s, e) =>
{
  Console.WriteLine("Discovery complete: " + e.Devices.Count + " device(s) found");
  for (uint i = 0; i < e.Devices.Count; i++)
    using (wclBluetoothDevice Device = e.Devices[i])
      Console.WriteLine("  device " + i + ": unpair " + (Device.Unpair(e.Radio) == wclErrors.WCL_E_SUCCESS ? "done" : "refused: not paired"));
  Done.Set();
};
Console.WriteLine("Discovery: " + Discovery.Discovery(Radios[0], 1));
// Blocks until the completion handler sets Done, so Unload does not run while the discovery is
// still going.
Done.Wait();
Console.WriteLine("Unload: " + API.Unload());
