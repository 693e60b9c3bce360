/*
 * Tests the value classes: radios, services, file system objects, IrDA and serial devices, and
 * their lists. Each copy made with Add or Assign must be independent of its source. An index equal
 * to Count, or a Delete on an empty list, must throw CwclEIndexOutOfBounds. A null argument must
 * throw CwclEInvalidArgument, and a member used after Dispose must throw ObjectDisposedException.
 * A Dispose called twice must not throw. The static import of wclBluetoothAPI lets the API values
 * be written bare, as baWidComm.
 */
using System;
using Xunit;
using static wcl.wclBluetoothAPI;

namespace wcl.Tests
{
  // The radios, services, file system objects and IrDA devices, their lists, and the values classes.
  public class ValuesTests : HostTest
  {
    [Fact]
    public void Radio_keeps_its_API_and_takes_another_radios()
    {
      using wclBluetoothRadio Radio = new wclBluetoothRadio();
      Radio.API = baWidComm;
      Assert.Equal(baWidComm, Radio.API);

      using wclBluetoothRadio Copy = new wclBluetoothRadio();
      // Changing Radio after Assign must not affect Copy.
      Copy.Assign(Radio);
      Radio.API = baToshiba;
      Assert.Equal(baWidComm, Copy.API);
    }

    [Fact]
    public void Radios_hold_copies_that_are_indexed_deleted_cleared_and_assigned()
    {
      using wclBluetoothRadios Radios = new wclBluetoothRadios();
      using wclBluetoothRadio Radio = new wclBluetoothRadio { API = baToshiba };
      // Add stores the radio as it is at the time of the call. The first entry stays baToshiba,
      // and the next two are taken after the change to baWidComm.
      Radios.Add(Radio);
      Radio.API = baWidComm;
      Radios.Add(Radio);
      Radios.Add(Radio);
      Assert.Equal(3u, Radios.Count);
      Assert.Equal(baToshiba, Radios[0].API);

      // Delete shifts the later entries down, leaving the two baWidComm copies at 0 and 1.
      Radios.Delete(0);
      Assert.Equal(new[] { baWidComm, baWidComm }, new[] { Radios[0].API, Radios[1].API });

      using wclBluetoothRadios Copy = new wclBluetoothRadios();
      Copy.Add(new wclBluetoothRadio());
      // Assigned replaces Copy's contents, so Copy ends with 2 radios, not 3. Assigning Radios to
      // itself must also leave its 2 entries in place.
      Copy.Assigned(Radios);
      Radios.Assigned(Radios);
      Assert.Equal(2u, Radios.Count);
      Radios.Clear();
      Assert.Equal(0u, Radios.Count);
      Assert.Equal(2u, Copy.Count);
      Assert.Equal(baWidComm, Copy[1].API);

      Assert.Throws<CwclEIndexOutOfBounds>(() => Copy[2]);
      // After Clear the list is empty, so Delete(0) is out of range.
      Assert.Throws<CwclEIndexOutOfBounds>(() => Radios.Delete(0));
    }

    [Fact]
    public void Services_keep_channel_and_handle_in_copies()
    {
      using wclBluetoothService Service = new wclBluetoothService { Channel = 7, Handle = 0x10002 };
      using wclBluetoothService Copy = new wclBluetoothService();
      Copy.Assign(Service);
      Service.Channel = 9;
      Assert.Equal((byte)7, Copy.Channel);
      Assert.Equal(0x10002u, Copy.Handle);

      using wclBluetoothServices Services = new wclBluetoothServices();
      Services.Add(Copy);
      // Service already has channel 9 here, so the list holds channel 7 at index 0 and 9 at index
      // 1.
      Services.Add(Service);
      Assert.Equal((byte)9, Services[1].Channel);
      using wclBluetoothServices Other = new wclBluetoothServices();
      Other.Assign(Services);
      Services.Delete(0);
      Assert.Equal(1u, Services.Count);
      Assert.Equal((byte)9, Services[0].Channel);
      Services.Clear();
      Assert.Equal(0u, Services.Count);
      // Other was assigned before Delete and Clear, so it keeps both channels.
      Assert.Equal(new byte[] { 7, 9 }, new[] { Other[0].Channel, Other[1].Channel });
      Assert.Throws<CwclEIndexOutOfBounds>(() => Other[2]);
    }

    [Fact]
    public void A_folder_has_no_size()
    {
      using wclFileSystemObject Folder = new wclFileSystemObject();
      // A new object is a file.
      Assert.Equal(wclFileSystemObjectType.otFile, Folder.ObjectType);
      Folder.Size = 100;
      // Switching to otFolder resets Size from 100 to 0. After that, a nonzero Size is refused
      // with CwclEInvalidArgument, while 0 is accepted.
      Folder.ObjectType = wclFileSystemObjectType.otFolder;
      Assert.Equal(0u, Folder.Size);
      Assert.Throws<CwclEInvalidArgument>(() => Folder.Size = 1);
      Folder.Size = 0;

      using wclFileSystemObject File = new wclFileSystemObject { Size = 5 };
      // Assign overwrites both the type and the Size of 5 given to File.
      File.Assign(Folder);
      Assert.Equal(wclFileSystemObjectType.otFolder, File.ObjectType);
      Assert.Equal(0u, File.Size);
    }

    [Fact]
    public void File_system_objects_hold_copies_that_are_indexed_deleted_cleared_and_assigned()
    {
      using wclFileSystemObjects Objects = new wclFileSystemObjects();
      using wclFileSystemObject File = new wclFileSystemObject { Size = 10 };
      Objects.Add(File);
      File.Size = 20;
      Objects.Add(File);
      // The first entry keeps the Size of 10 it had when added, despite the later change to 20.
      Assert.Equal(10u, Objects[0].Size);

      using wclFileSystemObjects Copy = new wclFileSystemObjects();
      Copy.Assign(Objects);
      Objects.Delete(0);
      Assert.Equal(20u, Objects[0].Size);
      Objects.Clear();
      Assert.Equal(0u, Objects.Count);
      Assert.Equal(new[] { 10u, 20u }, new[] { Copy[0].Size, Copy[1].Size });
      Assert.Throws<CwclEIndexOutOfBounds>(() => Copy[2]);
    }

    [Fact]
    public void IrDA_devices_hold_copies_that_are_indexed_deleted_cleared_and_assigned()
    {
      using wclIrDADevices Devices = new wclIrDADevices();
      using wclIrDADevice Device = new wclIrDADevice();
      Devices.Add(Device);
      // An element read from the same list can be added to it.
      Devices.Add(Devices[0]);
      using wclIrDADevice Copy = new wclIrDADevice();
      Copy.Assign(Devices[1]);

      using wclIrDADevices Other = new wclIrDADevices();
      // Other is assigned before Delete and Clear and keeps both entries.
      Other.Assign(Devices);
      Devices.Delete(1);
      Assert.Equal(1u, Devices.Count);
      Devices.Clear();
      Assert.Equal(0u, Devices.Count);
      Assert.Equal(2u, Other.Count);
      Assert.Throws<CwclEIndexOutOfBounds>(() => Devices[0]);
    }

    [Fact]
    public void CODs_and_UUIDs_hold_their_values()
    {
      // These assertions pin the published constant values, so a change to any of them fails here.
      Assert.Equal(0x07F9u, wclCODs.COD_SERVICE_VALID_MASK);
      Assert.Equal((byte)8, wclCODs.COD_MAJOR_BIT_OFFSET);
      Assert.Equal(new Guid("00001101-0000-1000-8000-00805F9B34FB"), wclUUIDs.SerialPortServiceClass_UUID);
    }

    [Fact]
    public void A_null_argument_is_refused()
    {
      // Assert.Throws matches the exact exception type, so any other exception, including
      // NullReferenceException or a subclass, fails the test.
      Action[] Calls =
      {
        () => new wclBluetoothRadio().Assign(null),
        () => new wclBluetoothRadios().Add(null),
        () => new wclBluetoothRadios().Assigned(null),
        () => new wclBluetoothDevice().Unpair(null),
        () => new wclBluetoothDevices().Assign(null),
        () => new wclBluetoothService().Assign(null),
        () => new wclBluetoothServices().Add(null),
        () => new wclBluetoothServices().Assign(null),
        () => new wclFileSystemObject().Assign(null),
        () => new wclFileSystemObjects().Add(null),
        () => new wclFileSystemObjects().Assign(null),
        () => new wclIrDADevice().Assign(null),
        () => new wclIrDADevices().Add(null),
        () => new wclIrDADevices().Assign(null),
        () => new wclSerialDevice().Assign(null),
        () => new wclSerialDevices().Add(null),
        () => new wclSerialDevices().Assign(null),
        () => new wclSerialDiscovery().EnumDevices(null),
        () => new wclBluetoothDiscovery().Discovery(null),
        () => new wclBluetoothDiscovery().EnumRadios(null),
      };
      foreach (Action Call in Calls)
        Assert.Throws<CwclEInvalidArgument>(Call);
    }

    // Disposes o twice, then each member must throw ObjectDisposedException.
    private static void Disposed(IDisposable o, params Action[] Members)
    {
      // The second Dispose must be harmless; if it threw, no member would be checked.
      o.Dispose();
      o.Dispose();
      foreach (Action Member in Members)
        Assert.Throws<ObjectDisposedException>(Member);
    }

    [Fact]
    public void A_disposed_object_refuses_its_members()
    {
      wclBluetoothRadio r = new wclBluetoothRadio();
      // Self-arguments such as r.Assign(r) pass an already disposed object.
      // ObjectDisposedException is still the exact type expected.
      Disposed(r, () => r.Assign(r), () => r.SetConnectable(true), () => r.SetDiscoverable(true), () => _ = r.API, () => r.API = baMicrosoft);
      wclBluetoothRadios rs = new wclBluetoothRadios();
      // Method groups such as rs.Clear convert to Action directly. r, passed to rs.Add, was
      // disposed in the line above.
      Disposed(rs, () => rs.Add(r), () => rs.Assigned(rs), rs.Clear, () => rs.Delete(0), () => _ = rs.Count, () => _ = rs[0]);
      wclBluetoothDevice d = new wclBluetoothDevice();
      Disposed(d, () => d.Unpair(r));
      wclBluetoothDevices ds = new wclBluetoothDevices();
      Disposed(ds, () => ds.Assign(ds), ds.Clear, () => ds.Delete(0), () => _ = ds.Count, () => _ = ds[0]);
      wclBluetoothService s = new wclBluetoothService();
      Disposed(s, () => s.Assign(s), () => _ = s.Channel, () => s.Channel = 1, () => _ = s.Handle, () => s.Handle = 1);
      wclBluetoothServices ss = new wclBluetoothServices();
      Disposed(ss, () => ss.Add(s), () => ss.Assign(ss), ss.Clear, () => ss.Delete(0), () => _ = ss.Count, () => _ = ss[0]);
      wclFileSystemObject o = new wclFileSystemObject();
      Disposed(o, () => o.Assign(o), () => _ = o.ObjectType, () => o.ObjectType = 0, () => _ = o.Size, () => o.Size = 1);
      wclFileSystemObjects os = new wclFileSystemObjects();
      Disposed(os, () => os.Add(o), () => os.Assign(os), os.Clear, () => os.Delete(0), () => _ = os.Count, () => _ = os[0]);
      wclIrDADevice i = new wclIrDADevice();
      Disposed(i, () => i.Assign(i));
      wclIrDADevices iss = new wclIrDADevices();
      Disposed(iss, () => iss.Add(i), () => iss.Assign(iss), iss.Clear, () => iss.Delete(0), () => _ = iss.Count, () => _ = iss[0]);
      wclIrDADiscovery id = new wclIrDADiscovery();
      // Discovery, Terminate and Active must all throw on a disposed wclIrDADiscovery, even though
      // it was never started.
      Disposed(id, () => id.Discovery(), () => id.Terminate(), () => _ = id.Active);
      wclSerialDevice sd = new wclSerialDevice();
      Disposed(sd, () => sd.Assign(sd), () => _ = sd.Modem, () => _ = sd.Port);
      wclSerialDevices sds = new wclSerialDevices();
      Disposed(sds, () => sds.Add(sd), () => sds.Assign(sds), sds.Clear, () => sds.Delete(0), () => _ = sds.Count, () => _ = sds[0]);
      wclSerialDiscovery sdi = new wclSerialDiscovery();
      // sds was disposed just above, so this call hands a disposed list to a disposed discovery
      // object.
      Disposed(sdi, () => sdi.EnumDevices(sds));
      wclAPI a = new wclAPI();
      Disposed(a, () => a.Load(), () => a.Unload(), () => _ = a.Active);
      wclBluetoothDiscovery bd = new wclBluetoothDiscovery();
      // Both Discovery overloads, EnumRadios and Terminate are expected to throw, and their
      // arguments r and rs are themselves disposed.
      Disposed(bd, () => bd.Discovery(r), () => bd.Discovery(r, 1), () => bd.EnumRadios(rs), () => bd.Terminate(), () => _ = bd.Active);
    }
  }
}
