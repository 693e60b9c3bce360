/*
 * Covers how wclSerialDiscovery lists the ports registered on Host, how wclSerialDevice and
 * wclSerialDevices copy, index, delete and clear, and how a client's serial BaudRate and
 * BaudRateValue stay in step.
 */
using System;
using wcl.Stubs;
using Xunit;

namespace wcl.Tests
{
  // The serial ports, and the baud rate of a client's serial params.
  public class SerialTests : HostTest
  {
    /// <summary>
    /// Returns a new list filled by a successful EnumDevices. The caller owns the list and disposes
    /// it.
    /// </summary>
    private static wclSerialDevices Enumerate()
    {
      wclSerialDevices Devices = new wclSerialDevices();
      using wclSerialDiscovery Discovery = new wclSerialDiscovery();
      Assert.Equal(wclErrors.WCL_E_SUCCESS, Discovery.EnumDevices(Devices));
      return Devices;
    }

    [Fact]
    public void EnumDevices_gives_a_device_for_each_port_with_no_API_loaded()
    {
      // Devices are expected in the order they were added: port 3 without a modem, then port 7
      // with one.
      Host.AddSerialPort(3, false);
      Host.AddSerialPort(7, true);
      using wclSerialDevices Devices = Enumerate();
      Assert.Equal(2u, Devices.Count);
      Assert.Equal(3u, Devices[0].Port);
      Assert.False(Devices[0].Modem);
      Assert.Equal(7u, Devices[1].Port);
      Assert.True(Devices[1].Modem);

      Host.Reset();
      Host.AddSerialPort(4, false);
      using wclSerialDiscovery Discovery = new wclSerialDiscovery();
      // The second enumeration uses the same list after Host.Reset. A count of 1 rather than 3
      // shows that EnumDevices replaces the list's contents instead of appending.
      Discovery.EnumDevices(Devices);
      Assert.Equal(1u, Devices.Count);
    }

    [Fact]
    public void Serial_devices_hold_copies_that_are_indexed_deleted_cleared_and_assigned()
    {
      Host.AddSerialPort(3, false);
      Host.AddSerialPort(7, true);
      using wclSerialDevices Devices = Enumerate();
      using wclSerialDevice Device = new wclSerialDevice();
      // Device takes a copy of port 7's data, and adding it gives a third entry with port 7 and
      // Modem true.
      Device.Assign(Devices[1]);
      Devices.Add(Device);
      Assert.Equal(new[] { 3u, 7u, 7u }, new[] { Devices[0].Port, Devices[1].Port, Devices[2].Port });
      Assert.True(Devices[2].Modem);

      using wclSerialDevices Copy = new wclSerialDevices();
      // Copy is taken before Delete and Clear, so its three entries show that Assign copies rather
      // than shares the list.
      Copy.Assign(Devices);
      Devices.Delete(0);
      Assert.Equal(7u, Devices[0].Port);
      Devices.Clear();
      Assert.Equal(0u, Devices.Count);
      Assert.Equal(3u, Copy.Count);
      Assert.Equal(3u, Copy[0].Port);
      // Index 3 equals Count, the first index that is out of range.
      Assert.Throws<CwclEIndexOutOfBounds>(() => Copy[3]);
    }

    [Fact]
    public void Baud_rate_and_its_value_follow_each_other()
    {
      // Rates are listed in enum order, so position i is the value of (wclBaudRate)i. For example,
      // i = 6 is br9600, which gives 9600.
      uint[] Rates = { 110, 300, 600, 1200, 2400, 4800, 9600, 14400, 19200, 38400, 56000, 57600, 115200, 128000, 256000 };
      using wclClient Client = new wclClient();
      wclClientSerialParams Params = Client.SerialParams;
      for (int i = 0; i < Rates.Length; i++)
      {
        Params.BaudRate = (wclBaudRate)i;
        Assert.Equal(Rates[i], Params.BaudRateValue);
        // The mapping is also checked in reverse, from the other end of the table. For i = 0,
        // setting 256000 must give enum 14. Reading it back through Client.SerialParams shows that
        // changes made through Params reach the client.
        Params.BaudRateValue = Rates[14 - i];
        Assert.Equal((wclBaudRate)(14 - i), Client.SerialParams.BaudRate);
      }
      // 12345 is not in the table, so the enum becomes brCustom. Setting brCustom afterwards keeps
      // 12345.
      Params.BaudRateValue = 12345;
      Assert.Equal(wclBaudRate.brCustom, Params.BaudRate);
      Params.BaudRate = wclBaudRate.brCustom;
      Assert.Equal(12345u, Params.BaudRateValue);

      using wclOPPClient OPP = new wclOPPClient();
      // The OPP client's serial params are expected to map baud rates the same way.
      OPP.SerialParams.BaudRate = wclBaudRate.br57600;
      Assert.Equal(57600u, OPP.SerialParams.BaudRateValue);
    }
  }
}
