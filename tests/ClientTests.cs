/*
 * Checks that wclClient, wclOPPClient and wclFTPClient meet the same expectations: their defaults,
 * their error codes before a radio, connection or OBEX session exists, how a native Get completion
 * reaches the managed OnOBEXGetComplete event, and how they behave after Dispose. Each test builds
 * its own clients, and HostTest's constructor has already reset Host. Two tests use reflection to
 * reach private GCHandle fields by name or by type. Renaming or retyping those fields breaks these
 * tests at run time, not at compile time.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Xunit;

namespace wcl.Tests
{
  // wclClient, wclOPPClient and wclFTPClient.
  public class ClientTests : HostTest
  {
    [Fact]
    public void New_clients_read_their_defaults()
    {
      using wclClient Client = new wclClient();
      using wclOPPClient OPP = new wclOPPClient();
      using wclFTPClient FTP = new wclFTPClient();
      // Each tuple holds the members the three client types share, so one loop checks that all
      // three start from identical defaults.
      var Values = new (wclClientTransport Transport, wclClientState State, uint Timeout, wclClientBluetoothParams Bluetooth, wclClientIrDAParams IrDA, wclClientSerialParams Serial)[]
      {
        (Client.Transport, Client.State, Client.ConnectTimeout, Client.BluetoothParams, Client.IrDAParams, Client.SerialParams),
        (OPP.Transport, OPP.State, OPP.ConnectTimeout, OPP.BluetoothParams, OPP.IrDAParams, OPP.SerialParams),
        (FTP.Transport, FTP.State, FTP.ConnectTimeout, FTP.BluetoothParams, FTP.IrDAParams, FTP.SerialParams),
      };
      foreach (var v in Values)
      {
        Assert.Equal(wclClientTransport.ctBluetooth, v.Transport);
        Assert.Equal(wclClientState.csDisconnected, v.State);
        Assert.Equal(10000u, v.Timeout);
        // The three flags are checked in one assertion: if any is true the OR is true, and the
        // failure won't say which flag it was.
        Assert.False(v.Bluetooth.Authentication || v.Bluetooth.Encryption || v.IrDA.NineWire);
        Assert.Equal((byte)0, v.Bluetooth.Channel);
        Assert.Null(v.Bluetooth.Radio);
        // The six serial defaults are compared as one tuple. br9600 pairs with a BaudRateValue of
        // 9600, the same enum-to-value mapping that SerialTests walks through.
        Assert.Equal((wclBaudRate.br9600, 9600u, wclByteSize.bs8, wclParity.paNone, wclStopBits.sb1, 1u),
          (v.Serial.BaudRate, v.Serial.BaudRateValue, v.Serial.ByteSize, v.Serial.Parity, v.Serial.StopBits, v.Serial.Port));
      }
      // Only the OPP and FTP clients have OBEX members, so they get a second loop.
      foreach (var v in new[] { (OPP.OBEXParams, OPP.OBEXState, OPP.OBEXOperation), (FTP.OBEXParams, FTP.OBEXState, FTP.OBEXOperation) })
      {
        // PacketSize is cast to int so that both tuples have the same element types, because the
        // literal 4096 is an int and ValueTuple equality needs matching types.
        Assert.Equal((4096, 10000u, false, false), ((int)v.OBEXParams.PacketSize, v.OBEXParams.Timeout, v.OBEXParams.TargetAsString, v.OBEXParams.WhoAsString));
        Assert.Equal(wclOBEXState.osDisconnected, v.OBEXState);
        Assert.Equal(wclOBEXOperation.ooNone, v.OBEXOperation);
      }
    }

    [Fact]
    public void Connect_without_a_radio_fails_and_stays_disconnected()
    {
      using wclClient Client = new wclClient();
      using wclOPPClient OPP = new wclOPPClient();
      using wclFTPClient FTP = new wclFTPClient();
      // The default transport is ctBluetooth and BluetoothParams.Radio starts null, so Connect is
      // expected to return WCL_E_RADIO_NOT_SET as a result code.
      Assert.Equal(wclErrors.WCL_E_RADIO_NOT_SET, Client.Connect());
      Assert.Equal(wclErrors.WCL_E_RADIO_NOT_SET, OPP.Connect());
      Assert.Equal(wclErrors.WCL_E_RADIO_NOT_SET, FTP.Connect());
      // The failed Connect must leave State at csDisconnected.
      Assert.Equal(wclClientState.csDisconnected, Client.State);
      Assert.Equal(wclClientState.csDisconnected, OPP.State);
      Assert.Equal(wclClientState.csDisconnected, FTP.State);
    }

    [Fact]
    public void OBEX_calls_fail_without_a_connection_or_a_session()
    {
      using wclOPPClient OPP = new wclOPPClient();
      using wclFTPClient FTP = new wclFTPClient();
      // Opening a session needs a transport connection, hence WCL_E_NOT_CONNECTED. Closing a
      // session or calling Get needs an OBEX session, hence the OBEX-specific code.
      Assert.Equal(wclErrors.WCL_E_NOT_CONNECTED, OPP.OpenOBEXSession());
      Assert.Equal(wclErrors.WCL_E_NOT_CONNECTED, FTP.OpenOBEXSession());
      Assert.Equal(wclErrors.WCL_E_OBEX_NOT_CONNECTED, OPP.CloseOBEXSession());
      Assert.Equal(wclErrors.WCL_E_OBEX_NOT_CONNECTED, FTP.CloseOBEXSession());
      Assert.Equal(wclErrors.WCL_E_OBEX_NOT_CONNECTED, OPP.Get("card.vcf"));
      Assert.Equal(wclErrors.WCL_E_OBEX_NOT_CONNECTED, FTP.Get("readme.txt"));
    }

    [Fact]
    public void A_completed_Get_reaches_OnOBEXGetComplete()
    {
      // Both clients are handled as Component, and their event and field are found by name through
      // reflection, so one loop body serves both types.
      foreach (Component c in new Component[] { new wclOPPClient(), new wclFTPClient() })
      {
        wclOBEXGetCompleteEventArgs Args = null;
        c.GetType().GetEvent("OnOBEXGetComplete").AddEventHandler(c, new wclOBEXGetCompleteEventHandler((s, e) => Args = e));
        // The handler that the native client holds, as the core calls it when a Get completes.
        GCHandle Handle = (GCHandle)c.GetType().GetField("gch_OnOBEXGetComplete", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c);
        // The handle must already be allocated on a new client, before any Connect.
        Assert.True(Handle.IsAllocated);
        ((Delegate)Handle.Target).DynamicInvoke(wclErrors.WCL_E_TRANSPORT_NOT_AVAILABLE, null);
        // DynamicInvoke passes the error and a null stream as the callback's two arguments. The
        // event args must carry both back unchanged, and they must be set by the time
        // DynamicInvoke returns.
        Assert.Equal(wclErrors.WCL_E_TRANSPORT_NOT_AVAILABLE, Args.Error);
        Assert.Null(Args.Stream);
        // Dispose is only reached if every assertion passed; a failure leaves this client
        // undisposed.
        c.Dispose();
      }
    }

    [Fact]
    public void A_disposed_client_refuses_its_members()
    {
      wclClient c = new wclClient();
      c.Dispose();
      // A second Dispose must not throw. Only the members used after it are expected to fail.
      c.Dispose();
      // Property reads are assigned to a discard so that each getter can run inside an Action.
      Action[] Members =
      {
        () => c.Connect(), () => _ = c.BluetoothParams, () => _ = c.ConnectTimeout, () => _ = c.IrDAParams,
        () => _ = c.SerialParams, () => _ = c.Transport, () => _ = c.State,
      };
      wclOPPClient o = new wclOPPClient();
      o.Dispose();
      // The members of all three clients are gathered into one array so that a single loop checks
      // them. Both overloads of Get are included.
      Members = Members.Concat(new Action[]
      {
        () => o.Connect(), () => o.OpenOBEXSession(), () => o.CloseOBEXSession(), () => o.Get("a"), () => o.Get("a", "b"),
        () => _ = o.BluetoothParams, () => _ = o.ConnectTimeout, () => _ = o.IrDAParams, () => _ = o.SerialParams,
        () => _ = o.Transport, () => _ = o.State, () => _ = o.OBEXOperation, () => _ = o.OBEXState, () => _ = o.OBEXParams,
      }).ToArray();
      wclFTPClient f = new wclFTPClient();
      f.Dispose();
      Members = Members.Concat(new Action[]
      {
        () => f.Connect(), () => f.OpenOBEXSession(), () => f.CloseOBEXSession(), () => f.Get("a"), () => f.Get("a", "b"),
        () => _ = f.BluetoothParams, () => _ = f.ConnectTimeout, () => _ = f.IrDAParams, () => _ = f.SerialParams,
        () => _ = f.Transport, () => _ = f.State, () => _ = f.OBEXOperation, () => _ = f.OBEXState, () => _ = f.OBEXParams,
      }).ToArray();
      foreach (Action Member in Members)
        Assert.Throws<ObjectDisposedException>(Member);
    }

    [Fact]
    public void Dispose_frees_the_handles_of_the_event_handlers()
    {
      // Besides the clients, the list covers wclAPI and both discovery components, which are also
      // expected to hold their handlers through GCHandle fields.
      Component[] Components = { new wclAPI(), new wclBluetoothDiscovery(), new wclIrDADiscovery(), new wclClient(), new wclOPPClient(), new wclFTPClient() };
      foreach (Component c in Components)
      {
        // Every private instance field of type GCHandle is taken, whatever its name. A type with
        // no such field passes both checks, because Assert.All and DoesNotContain succeed on an
        // empty array.
        FieldInfo[] Handles = c.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(h => h.FieldType == typeof(GCHandle)).ToArray();
        // Every handle must be allocated before Dispose. h.Name names the failing field in the
        // message.
        Assert.All(Handles, h => Assert.True(((GCHandle)h.GetValue(c)).IsAllocated, h.Name));
        c.Dispose();
        // GCHandle is a struct, so GetValue returns a fresh boxed copy of it. Reading it again
        // after Dispose sees the field's new state.
        Assert.DoesNotContain(Handles, h => ((GCHandle)h.GetValue(c)).IsAllocated);
      }
    }
  }
}
