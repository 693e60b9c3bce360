/*
 * Implements the core's native objects in unmanaged memory: allocation, lists of radios, devices,
 * services and serial devices on top of CwclList, serial-port and radio enumeration from the host,
 * and timed Bluetooth discovery. Each list type passes CwclList its own copy and free functions.
 * Assign fills the destination with fresh copies, and Delete and Clear release each removed item;
 * for devices that means clearing the head before the block is freed. A discovery runs as a
 * wclInquiry timer. Discovery, Terminate and the timer callback all work under wclInquiry.Sync,
 * and whichever ends the discovery first calls DiscoveryEnd, which marks it inactive before firing
 * the completion event.
 */
namespace wcl
{
  using System.Collections.Generic;
  using wcl.Stubs;
  using wcl.wcl_int;

  // The core behind the Bluetooth classes and the serial ports: memory, radios, devices, services,
  // their lists, the serial enumeration and the Bluetooth discovery. Lists own their items.
  internal static unsafe class wclCore
  {
    /// <summary>
    /// Memory comes from wclMem.malloc, so each block starts zeroed; callers that allocate an item
    /// and set only some of its fields rely on the rest being 0.
    /// </summary>
    internal static void* @new(uint Size)
    {
      return wclMem.malloc(Size);
    }

    /// <summary>
    /// Also used as the list free function for radios and services, whose items have no head to
    /// clear.
    /// </summary>
    internal static void delete(void* p)
    {
      wclMem.free(p);
    }

    // Releases the head of a device.
    internal static void FreeHead(ATL.Head* pHead)
    {
      // Zeroing the head is the whole release; DeviceFree and SerialDeviceFree call this before
      // the block itself is freed.
      pHead->m_iHead = 0;
    }

    // Radios.

    private static void* RadioCopy(void* p)
    {
      // A bitwise copy into a fresh block; a radio holds only its API value, so the copy keeps
      // nothing that points back at the source.
      CwclBluetoothRadio* pRadio = (CwclBluetoothRadio*)@new((uint)sizeof(CwclBluetoothRadio));
      *pRadio = *(CwclBluetoothRadio*)p;
      return pRadio;
    }

    internal static int RadiosAdd(CwclBluetoothRadios* pRadios, CwclBluetoothRadio* pRadio)
    {
      return CwclList.Add(pRadios, pRadio);
    }

    internal static void RadiosAssign(CwclBluetoothRadios* pDest, CwclBluetoothRadios* pSource)
    {
      // CwclList.Assign returns at once when both pointers are the same list; otherwise it clears
      // pDest and then adds a RadioCopy of each source item in order.
      CwclList.Assign(pDest, pSource, &RadioCopy, &delete);
    }

    internal static void RadiosClear(CwclBluetoothRadios* pRadios)
    {
      CwclList.Clear(pRadios, &delete);
    }

    internal static void RadiosDelete(CwclBluetoothRadios* pRadios, int Index)
    {
      CwclList.Delete(pRadios, Index, &delete);
    }

    internal static CwclBluetoothRadio* RadiosItem(CwclBluetoothRadios* pRadios, int Index)
    {
      // Item throws CwclEIndexOutOfBounds for an index below 0 or at or past the count.
      return (CwclBluetoothRadio*)CwclList.Item(pRadios, Index);
    }

    // Is the radio usable: an API loaded, and the radio's stack installed.
    internal static int RadioCheck(CwclBluetoothRadio* pRadio)
    {
      // The API check comes first, so with no API loaded the result is WCL_E_API_NOT_LOADED even
      // for a radio whose stack is installed.
      if (!CwclAPI.Loaded)
        return wclErrors.WCL_E_API_NOT_LOADED;
      // m_eAPI is cast back to wclBluetoothAPI by its number, the reverse of the cast in
      // wclBluetoothDiscovery_EnumRadios.
      if (!Host.Installed((wclBluetoothAPI)pRadio->m_eAPI))
        return wclErrors.WCL_E_RADIO_NOT_AVAILABLE;
      return wclErrors.WCL_E_SUCCESS;
    }

    internal static int RadioSetConnectable(CwclBluetoothRadio* pRadio, bool Value)
    {
      // The flag is stored on the host's radio for this stack; the result is success once the call
      // returns.
      Host.SetConnectable((wclBluetoothAPI)pRadio->m_eAPI, Value);
      return wclErrors.WCL_E_SUCCESS;
    }

    internal static int RadioSetDiscoverable(CwclBluetoothRadio* pRadio, bool Value)
    {
      Host.SetDiscoverable((wclBluetoothAPI)pRadio->m_eAPI, Value);
      return wclErrors.WCL_E_SUCCESS;
    }

    // Devices.

    private static void* DeviceCopy(void* p)
    {
      // Bitwise copy, head included.
      CwclBluetoothDevice* pDevice = (CwclBluetoothDevice*)@new((uint)sizeof(CwclBluetoothDevice));
      *pDevice = *(CwclBluetoothDevice*)p;
      return pDevice;
    }

    private static void DeviceDelete(void* p)
    {
      // The head is cleared before the block goes back to wclMem.
      DeviceFree((CwclBluetoothDevice*)p);
      delete(p);
    }

    internal static void DevicesAssign(CwclBluetoothDevices* pDest, CwclBluetoothDevices* pSource)
    {
      CwclList.Assign(pDest, pSource, &DeviceCopy, &DeviceDelete);
    }

    internal static void DevicesCopy(CwclBluetoothDevices* pDest, CwclBluetoothDevices* pSource)
    {
      // Same as DevicesAssign: pDest is emptied, then filled with copies of the source's devices.
      DevicesAssign(pDest, pSource);
    }

    internal static void DevicesDelete(CwclBluetoothDevices* pDevices, int Index)
    {
      // Later items shift down one place, so deleting index 0 of A, B, C leaves B, C; removing the
      // last item also frees the pointer array.
      CwclList.Delete(pDevices, Index, &DeviceDelete);
    }

    internal static CwclBluetoothDevice* DevicesItem(CwclBluetoothDevices* pDevices, int Index)
    {
      return (CwclBluetoothDevice*)CwclList.Item(pDevices, Index);
    }

    internal static void DeviceFree(CwclBluetoothDevice* pDevice)
    {
      FreeHead(&pDevice->m_Head);
    }

    internal static int DeviceUnpair(CwclBluetoothDevice* pDevice, CwclBluetoothRadio* pRadio)
    {
      int iResult = RadioCheck(pRadio);
      if (iResult != wclErrors.WCL_E_SUCCESS)
        return iResult;
      // Host.Unpair answers false both for an address it does not hold and for one that is not
      // paired, and each maps to WCL_E_DEVICE_NOT_PAIRED.
      return Host.Unpair(pDevice->m_iAddress) ? wclErrors.WCL_E_SUCCESS : wclErrors.WCL_E_DEVICE_NOT_PAIRED;
    }

    // Services.

    internal static CwclBluetoothService* ServiceInit(CwclBluetoothService* pService)
    {
      pService->m_iChannel = 0;
      pService->m_iHandle = 0;
      return pService;
    }

    internal static int ServiceAssign(CwclBluetoothService* pDest, CwclBluetoothService* pSource)
    {
      *pDest = *pSource;
      return wclErrors.WCL_E_SUCCESS;
    }

    private static void* ServiceCopy(void* p)
    {
      // The new block is initialised and then overwritten whole by ServiceAssign.
      CwclBluetoothService* pService = ServiceInit((CwclBluetoothService*)@new(32));
      ServiceAssign(pService, (CwclBluetoothService*)p);
      return pService;
    }

    internal static int ServicesAdd(CwclBluetoothServices* pServices, CwclBluetoothService* pService)
    {
      return CwclList.Add(pServices, pService);
    }

    internal static void ServicesAssign(CwclBluetoothServices* pDest, CwclBluetoothServices* pSource)
    {
      CwclList.Assign(pDest, pSource, &ServiceCopy, &delete);
    }

    internal static void ServicesDelete(CwclBluetoothServices* pServices, int Index)
    {
      CwclList.Delete(pServices, Index, &delete);
    }

    internal static CwclBluetoothService* ServicesItem(CwclBluetoothServices* pServices, int Index)
    {
      return (CwclBluetoothService*)CwclList.Item(pServices, Index);
    }

    // Serial devices.

    internal static CwclSerialDevice* SerialDeviceInit(CwclSerialDevice* pDevice)
    {
      pDevice->m_bModem = 0;
      pDevice->m_iPort = 0;
      return pDevice;
    }

    internal static void SerialDeviceAssign(CwclSerialDevice* pDest, CwclSerialDevice* pSource)
    {
      *pDest = *pSource;
    }

    internal static void SerialDeviceFree(CwclSerialDevice* pDevice)
    {
      FreeHead(&pDevice->m_Head);
    }

    private static void* SerialDeviceCopy(void* p)
    {
      CwclSerialDevice* pDevice = SerialDeviceInit((CwclSerialDevice*)@new((uint)sizeof(CwclSerialDevice)));
      SerialDeviceAssign(pDevice, (CwclSerialDevice*)p);
      return pDevice;
    }

    private static void SerialDeviceDelete(void* p)
    {
      SerialDeviceFree((CwclSerialDevice*)p);
      delete(p);
    }

    internal static int SerialDevicesAdd(CwclSerialDevices* pDevices, CwclSerialDevice* pDevice)
    {
      return CwclList.Add(pDevices, pDevice);
    }

    internal static void SerialDevicesAssign(CwclSerialDevices* pDest, CwclSerialDevices* pSource)
    {
      CwclList.Assign(pDest, pSource, &SerialDeviceCopy, &SerialDeviceDelete);
    }

    internal static void SerialDevicesDelete(CwclSerialDevices* pDevices, int Index)
    {
      CwclList.Delete(pDevices, Index, &SerialDeviceDelete);
    }

    internal static CwclSerialDevice* SerialDevicesItem(CwclSerialDevices* pDevices, int Index)
    {
      return (CwclSerialDevice*)CwclList.Item(pDevices, Index);
    }

    // Fills Devices with the host's serial ports.
    internal static int wclSerialDiscovery_EnumDevices(CwclSerialDiscovery* pDiscovery, CwclSerialDevices* pDevices)
    {
      // Old entries are deleted first, so the list holds only the ports the host lists now, in the
      // host's order: ports (3, modem) and (5, not modem) give two devices, port 3 with m_bModem 1
      // and port 5 with 0.
      CwclList.Clear(pDevices, &SerialDeviceDelete);
      foreach (KeyValuePair<uint, bool> Port in Host.SerialPorts())
      {
        CwclSerialDevice* pDevice = SerialDeviceInit((CwclSerialDevice*)@new((uint)sizeof(CwclSerialDevice)));
        pDevice->m_iPort = (int)Port.Key;
        pDevice->m_bModem = Port.Value ? (byte)1 : (byte)0;
        int iResult = SerialDevicesAdd(pDevices, pDevice);
        if (iResult != wclErrors.WCL_E_SUCCESS)
        {
          // The device that could not be added is freed here; the devices added before it stay in
          // the list.
          SerialDeviceDelete(pDevice);
          return iResult;
        }
      }
      return wclErrors.WCL_E_SUCCESS;
    }

    // Bluetooth discovery.

    // Fills Radios with a radio for each installed stack.
    internal static int wclBluetoothDiscovery_EnumRadios(CwclBluetoothDiscovery* pDiscovery, CwclBluetoothRadios* pRadios)
    {
      // Checked before the clear, so a failing call leaves pRadios as it was.
      if (!CwclAPI.Loaded)
        return wclErrors.WCL_E_API_NOT_LOADED;
      RadiosClear(pRadios);
      foreach (wclBluetoothAPI API in Host.Stacks())
      {
        CwclBluetoothRadio* pRadio = (CwclBluetoothRadio*)@new((uint)sizeof(CwclBluetoothRadio));
        // The stack is carried over by its number.
        pRadio->m_eAPI = (wclRadioAPIs)(int)API;
        int iResult = RadiosAdd(pRadios, pRadio);
        if (iResult != wclErrors.WCL_E_SUCCESS)
        {
          // A radio has no head, so delete alone frees it; the radios added before it stay.
          delete(pRadio);
          return iResult;
        }
      }
      return wclErrors.WCL_E_SUCCESS;
    }

    // Starts an inquiry of Timeout seconds on Radio.
    internal static int wclBluetoothDiscovery_Discovery(CwclBluetoothDiscovery* pDiscovery, CwclBluetoothRadio* pRadio, byte Timeout)
    {
      // The radio is checked before the lock and before FActive is set, so a refused radio leaves
      // the discovery idle.
      int iResult = RadioCheck(pRadio);
      if (iResult != wclErrors.WCL_E_SUCCESS)
        return iResult;
      // Holding Sync across the start and the started event means a timer that fires at once waits
      // until this block ends, so OnStarted always comes before OnComplete.
      lock (wclInquiry.Sync)
      {
        if (pDiscovery->FActive != 0)
          return wclErrors.WCL_E_DISCOVERY_ACTIVE;
        pDiscovery->FActive = 1;
        // The discovery keeps its own copy of the radio, so the caller's radio may be freed while
        // the inquiry runs.
        pDiscovery->FRadio = *pRadio;
        // Timeout is in seconds: 5 gives a 5000 ms timer, and 0 gives one due at once. When it
        // fires, the discovery ends with Found set.
        pDiscovery->FInquiry = wclInquiry.Start(Timeout * 1000, () => DiscoveryEnd(pDiscovery, true));
        wclCommon.Handler<wclBluetoothDiscoveryStartedEvent>(pDiscovery->FOnStarted)?.Invoke(&pDiscovery->FRadio);
      }
      return wclErrors.WCL_E_SUCCESS;
    }

    internal static int wclBluetoothDiscovery_Terminate(CwclBluetoothDiscovery* pDiscovery)
    {
      lock (wclInquiry.Sync)
      {
        if (pDiscovery->FActive == 0)
          return wclErrors.WCL_E_DISCOVERY_NOT_ACTIVE;
        // Runs under the same lock as the timer callback. DiscoveryEnd stops the inquiry, which
        // clears its callback, so a timer firing later finds nothing to call and the completion
        // event fires only once.
        DiscoveryEnd(pDiscovery, false);
      }
      return wclErrors.WCL_E_SUCCESS;
    }

    // Ends the inquiry: complete with the devices in range when Found, with none when terminated.
    // The discovery is not touched once inactive: it may be freed.
    private static void DiscoveryEnd(CwclBluetoothDiscovery* pDiscovery, bool Found)
    {
      // The radio and the handler are read into locals before FActive is cleared, since they are
      // still needed after the discovery may have been freed.
      CwclBluetoothRadio Radio = pDiscovery->FRadio;
      wclBluetoothDiscoveryCompleteEvent OnComplete = wclCommon.Handler<wclBluetoothDiscoveryCompleteEvent>(pDiscovery->FOnComplete);
      // Stop frees the inquiry's GCHandle, so FInquiry is zeroed rather than kept as a stale
      // handle.
      wclInquiry.Stop(pDiscovery->FInquiry);
      pDiscovery->FInquiry = System.IntPtr.Zero;
      pDiscovery->FActive = 0;
      if (!Found)
      {
        // A terminated discovery completes with a null device list.
        OnComplete?.Invoke(&Radio, null);
        return;
      }
      CwclBluetoothDevices Devices = default;
      // Every address the host holds is reported, paired or not.
      foreach (long Address in Host.DevicesInRange())
      {
        CwclBluetoothDevice* pDevice = (CwclBluetoothDevice*)@new((uint)sizeof(CwclBluetoothDevice));
        pDevice->m_iAddress = Address;
        CwclList.Add(&Devices, pDevice);
      }
      // The list lives only for the call: the finally frees each device even if a handler throws,
      // so a handler must copy whatever it keeps.
      try
      {
        OnComplete?.Invoke(&Radio, &Devices);
      }
      finally
      {
        CwclList.Clear(&Devices, &DeviceDelete);
      }
    }
  }
}
