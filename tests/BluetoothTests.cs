using System.Threading;
using wcl.Stubs;
using Xunit;
using static wcl.wclBluetoothAPI;

namespace wcl.Tests
{
  // The Bluetooth API, the radios, the discovery and the devices, on the host stand-in.
  public class BluetoothTests : HostTest
  {
    private static wclBluetoothRadio Radio(wclBluetoothAPI API)
    {
      return new wclBluetoothRadio { API = API };
    }

    // Runs a discovery of no length to its end and returns what it completed with.
    private static wclBluetoothDiscoveryCompleteEventArgs Discover(wclBluetoothDiscovery Discovery, wclBluetoothRadio Radio)
    {
      wclBluetoothDiscoveryCompleteEventArgs Result = null;
      using ManualResetEventSlim Done = new ManualResetEventSlim();
      // The handler is attached before Discovery starts because, with a timeout of 0, the
      // inquiry's timer fires at once and would otherwise complete unheard.
      wclBluetoothDiscoveryCompleteEventHandler OnComplete = (s, e) => { Result = e; Done.Set(); };
      Discovery.OnDiscoveryComplete += OnComplete;
      Assert.Equal(wclErrors.WCL_E_SUCCESS, Discovery.Discovery(Radio, 0));
      Assert.True(Done.Wait(Wait));
      // Detached so that later runs on the same discovery do not overwrite Result or set a
      // disposed event.
      Discovery.OnDiscoveryComplete -= OnComplete;
      return Result;
    }

    [Fact]
    public void API_loads_and_unloads_once_each_with_its_events()
    {
      Host.Plug(baMicrosoft);
      using wclAPI API = new wclAPI();
      string Events = "";
      API.AfterLoad += (s, e) => Events += "L";
      API.AfterUnload += (s, e) => Events += "U";

      Assert.Equal(wclErrors.WCL_E_SUCCESS, API.Load());
      Assert.True(API.Active);
      // A second Load is refused without firing AfterLoad again, and so is a second Unload below,
      // which is why Events ends as exactly "LU".
      Assert.Equal(wclErrors.WCL_E_API_ACTIVE, API.Load());
      Assert.Equal(wclErrors.WCL_E_SUCCESS, API.Unload());
      Assert.False(API.Active);
      Assert.Equal(wclErrors.WCL_E_API_NOT_LOADED, API.Unload());
      Assert.Equal("LU", Events);
    }

    [Fact]
    public void API_does_not_load_without_an_installed_stack()
    {
      using wclAPI API = new wclAPI();
      bool Loaded = false;
      API.AfterLoad += (s, e) => Loaded = true;
      // No radio is plugged in here, so Host.Stacks is empty and Load stops before marking the API
      // active or firing AfterLoad.
      Assert.Equal(wclErrors.WCL_E_API_NOT_FOUND, API.Load());
      Assert.False(API.Active);
      Assert.False(Loaded);
    }

    [Fact]
    public void API_hears_radios_plugged_and_unplugged_while_loaded()
    {
      Host.Plug(baMicrosoft);
      using wclAPI API = new wclAPI();
      int Changes = 0;
      API.OnChanged += (s, e) => Changes++;
      API.Load();
      // Plug and Unplug each raise Host.Changed, and while loaded the API is on the loaded list
      // that hears it: two changes.
      Host.Plug(baWidComm);
      Host.Unplug(baWidComm);
      API.Unload();
      // After Unload the API is off the loaded list, so this plug is not counted.
      Host.Plug(baWidComm);
      Assert.Equal(2, Changes);
    }

    [Fact]
    public void Without_a_loaded_API_the_radio_calls_fail()
    {
      Host.Plug(baMicrosoft);
      using wclBluetoothRadio Microsoft = Radio(baMicrosoft);
      using wclBluetoothDiscovery Discovery = new wclBluetoothDiscovery();
      using wclBluetoothDevice Device = new wclBluetoothDevice();
      // Each of these calls fails on the loaded-API check before anything else, so neither flag is
      // set on the host's radio.
      Assert.Equal(wclErrors.WCL_E_API_NOT_LOADED, Discovery.EnumRadios(new wclBluetoothRadios()));
      Assert.Equal(wclErrors.WCL_E_API_NOT_LOADED, Discovery.Discovery(Microsoft));
      Assert.Equal(wclErrors.WCL_E_API_NOT_LOADED, Microsoft.SetConnectable(true));
      Assert.Equal(wclErrors.WCL_E_API_NOT_LOADED, Microsoft.SetDiscoverable(true));
      Assert.Equal(wclErrors.WCL_E_API_NOT_LOADED, Device.Unpair(Microsoft));
      Assert.False(Host.Connectable(baMicrosoft) || Host.Discoverable(baMicrosoft));
    }

    [Fact]
    public void EnumRadios_gives_a_radio_for_each_installed_stack()
    {
      Host.Plug(baMicrosoft);
      Host.Plug(baWidComm);
      using wclAPI API = new wclAPI();
      API.Load();
      using wclBluetoothDiscovery Discovery = new wclBluetoothDiscovery();
      using wclBluetoothRadios Radios = new wclBluetoothRadios();
      // The pre-added radio is cleared by EnumRadios, which then adds one radio per stack in the
      // order the stacks were plugged in.
      Radios.Add(Radio(baToshiba));

      Assert.Equal(wclErrors.WCL_E_SUCCESS, Discovery.EnumRadios(Radios));
      Assert.Equal(new[] { baMicrosoft, baWidComm }, new[] { Radios[0].API, Radios[1].API });
      Assert.Equal(2u, Radios.Count);
    }

    [Fact]
    public void Discovery_starts_then_completes_with_the_devices_in_range()
    {
      Host.Plug(baMicrosoft);
      Host.AddDevice(0x0102, false);
      Host.AddDevice(0x0304, true);
      using wclAPI API = new wclAPI();
      API.Load();
      using wclBluetoothDiscovery Discovery = new wclBluetoothDiscovery();
      wclBluetoothAPI Started = baToshiba;
      bool ActiveWhenComplete = true;
      wclBluetoothDiscoveryCompleteEventArgs Complete = null;
      using ManualResetEventSlim Done = new ManualResetEventSlim();
      // OnDiscoveryStarted fires inside Discovery, so Started is already set when the call
      // returns.
      Discovery.OnDiscoveryStarted += (s, e) => Started = e.Radio.API;
      // DiscoveryEnd clears FActive before invoking the handler, so Active reads false inside it.
      Discovery.OnDiscoveryComplete += (s, e) => { ActiveWhenComplete = Discovery.Active; Complete = e; Done.Set(); };

      Assert.Equal(wclErrors.WCL_E_SUCCESS, Discovery.Discovery(Radio(baMicrosoft), 1));
      Assert.True(Discovery.Active);
      Assert.Equal(baMicrosoft, Started);
      Assert.True(Done.Wait(Wait));
      Assert.False(ActiveWhenComplete || Discovery.Active);
      Assert.Equal(baMicrosoft, Complete.Radio.API);
      // Both devices in range are reported, whether paired or not.
      Assert.Equal(2u, Complete.Devices.Count);
    }

    [Fact]
    public void Discovered_devices_are_indexed_assigned_deleted_and_cleared()
    {
      Host.Plug(baMicrosoft);
      Host.AddDevice(0x0102, true);
      Host.AddDevice(0x0304, false);
      using wclAPI API = new wclAPI();
      API.Load();
      using wclBluetoothDiscovery Discovery = new wclBluetoothDiscovery();
      using wclBluetoothRadio Microsoft = Radio(baMicrosoft);
      wclBluetoothDevices Devices = Discover(Discovery, Microsoft).Devices;

      using wclBluetoothDevices Copy = new wclBluetoothDevices();
      // Copy receives its own copies, so deleting from or clearing Devices leaves it untouched.
      Copy.Assign(Devices);
      Devices.Delete(0);
      Assert.Equal(1u, Devices.Count);
      Devices.Clear();
      Assert.Equal(0u, Devices.Count);
      // Once cleared, index 0 is past the count and indexing throws.
      Assert.Throws<CwclEIndexOutOfBounds>(() => Devices[0]);

      Assert.Equal(2u, Copy.Count);
      // The test expects the host's order: 0x0102 (paired) at index 0 and 0x0304 (not paired) at
      // index 1.
      Assert.Equal(wclErrors.WCL_E_DEVICE_NOT_PAIRED, Copy[1].Unpair(Microsoft));
      Assert.Equal(wclErrors.WCL_E_SUCCESS, Copy[0].Unpair(Microsoft));
      Assert.False(Host.Paired(0x0102));
      // The first Unpair set the host's entry to not paired, so a second one fails.
      Assert.Equal(wclErrors.WCL_E_DEVICE_NOT_PAIRED, Copy[0].Unpair(Microsoft));
    }

    [Fact]
    public void Discovery_refuses_a_second_run_and_a_radio_without_its_stack()
    {
      Host.Plug(baMicrosoft);
      using wclAPI API = new wclAPI();
      API.Load();
      using wclBluetoothDiscovery Discovery = new wclBluetoothDiscovery();
      // The WidComm stack is not installed, so the radio check fails before the discovery is
      // marked active.
      Assert.Equal(wclErrors.WCL_E_RADIO_NOT_AVAILABLE, Discovery.Discovery(Radio(baWidComm)));
      Assert.False(Discovery.Active);
      Assert.Equal(wclErrors.WCL_E_SUCCESS, Discovery.Discovery(Radio(baMicrosoft), 5));
      // The first inquiry's 5 s timer is still running, so FActive is still set.
      Assert.Equal(wclErrors.WCL_E_DISCOVERY_ACTIVE, Discovery.Discovery(Radio(baMicrosoft), 5));
    }

    [Fact]
    public void Terminate_completes_a_running_discovery_at_once_with_no_devices()
    {
      Host.Plug(baMicrosoft);
      Host.AddDevice(1, false);
      using wclAPI API = new wclAPI();
      API.Load();
      using wclBluetoothDiscovery Discovery = new wclBluetoothDiscovery();
      // A new discovery is idle, so Terminate has nothing to end.
      Assert.Equal(wclErrors.WCL_E_DISCOVERY_NOT_ACTIVE, Discovery.Terminate());

      int Completes = 0;
      wclBluetoothDiscoveryCompleteEventArgs Complete = null;
      Discovery.OnDiscoveryComplete += (s, e) => { Completes++; Complete = e; };
      Discovery.Discovery(Radio(baMicrosoft), 1);
      // Terminate ends the discovery synchronously with no devices, so Complete is already set
      // when the call returns.
      Assert.Equal(wclErrors.WCL_E_SUCCESS, Discovery.Terminate());
      Assert.False(Discovery.Active);
      Assert.Null(Complete.Devices);
      Assert.Equal(baMicrosoft, Complete.Radio.API);
      Assert.Equal(wclErrors.WCL_E_DISCOVERY_NOT_ACTIVE, Discovery.Terminate());
      // 1.5 s is past the 1 s inquiry; the stopped timer's callback was cleared, so no second
      // completion arrives.
      Thread.Sleep(1500);
      Assert.Equal(1, Completes);
    }

    [Fact]
    public void Connectable_and_discoverable_are_set_through_the_Microsoft_stack_only()
    {
      Host.Plug(baMicrosoft);
      Host.Plug(baWidComm);
      using wclAPI API = new wclAPI();
      API.Load();
      using wclBluetoothRadio Microsoft = Radio(baMicrosoft);

      Assert.Equal(wclErrors.WCL_E_SUCCESS, Microsoft.SetConnectable(true));
      // The flag is read back from the host's radio for the Microsoft stack.
      Assert.True(Host.Connectable(baMicrosoft));
      Assert.Equal(wclErrors.WCL_E_SUCCESS, Microsoft.SetDiscoverable(true));
      Assert.True(Host.Discoverable(baMicrosoft));
      Assert.Equal(wclErrors.WCL_E_SUCCESS, Microsoft.SetConnectable(false));
      Assert.False(Host.Connectable(baMicrosoft));

      Assert.Equal(4, Radio(baWidComm).SetConnectable(true));
      Assert.Equal(4, Radio(baWidComm).SetDiscoverable(true));
      Assert.False(Host.Connectable(baWidComm) || Host.Discoverable(baWidComm));
      // baToshiba was never plugged in, so the host reports its stack as not installed.
      Assert.Equal(wclErrors.WCL_E_RADIO_NOT_AVAILABLE, Radio(baToshiba).SetConnectable(true));
      Assert.Equal(wclErrors.WCL_E_RADIO_NOT_AVAILABLE, Radio(baToshiba).SetDiscoverable(true));
    }
  }
}
