/*
 * Runs wclIrDADiscovery against devices registered on Host: one full run that reports its devices
 * through OnComplete, and one run cut short by Terminate.
 */
using System;
using System.Threading;
using wcl.Stubs;
using Xunit;

namespace wcl.Tests
{
  // The discovery of IrDA devices, on the host stand-in.
  public class IrDATests : HostTest
  {
    [Fact]
    public void Discovery_starts_then_completes_with_the_devices_in_range()
    {
      Host.AddIrDADevice(0x11);
      Host.AddIrDADevice(0x22);
      using wclIrDADiscovery Discovery = new wclIrDADiscovery();
      bool Started = false;
      wclIrDADevices Devices = null;
      using ManualResetEventSlim Done = new ManualResetEventSlim();
      Discovery.OnStarted += (s, e) => Started = true;
      Discovery.OnComplete += (s, e) => { Devices = e.Devices; Done.Set(); };

      // Started is checked as soon as Discovery returns, so OnStarted must fire before the call
      // returns. Completion comes later, so the test waits on Done for at most Wait.
      Assert.Equal(wclErrors.WCL_E_SUCCESS, Discovery.Discovery());
      Assert.True(Started);
      Assert.True(Discovery.Active);
      Assert.True(Done.Wait(Wait));
      Assert.False(Discovery.Active);
      Assert.Equal(2u, Devices.Count);
    }

    [Fact]
    public void Discovery_refuses_a_second_run_and_Terminate_completes_it_at_once()
    {
      Host.AddIrDADevice(0x11);
      // The long query time keeps the run active while the test calls Discovery a second time and
      // then Terminate.
      Host.IrDAQueryTime = 1000;
      using wclIrDADiscovery Discovery = new wclIrDADiscovery();
      Assert.Equal(wclErrors.WCL_E_DISCOVERY_NOT_ACTIVE, Discovery.Terminate());
      int Completes = 0;
      wclIrDACompleteEventArgs Complete = null;
      Discovery.OnComplete += (s, e) => { Completes++; Complete = e; };

      Discovery.Discovery();
      Assert.Equal(wclErrors.WCL_E_DISCOVERY_ACTIVE, Discovery.Discovery());
      Assert.Equal(wclErrors.WCL_E_SUCCESS, Discovery.Terminate());
      Assert.False(Discovery.Active);
      // Terminate must raise OnComplete before it returns, with null Devices.
      Assert.Null(Complete.Devices);
      Assert.Equal(wclErrors.WCL_E_DISCOVERY_NOT_ACTIVE, Discovery.Terminate());
      // Waiting past the query time checks that the query finishing on its own does not raise a
      // second OnComplete.
      Thread.Sleep(1500);
      Assert.Equal(1, Completes);
    }
  }
}
