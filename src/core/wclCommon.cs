/*
 * Links the core's unmanaged objects to managed event handlers, which the native objects hold as
 * GCHandle pointers. File system objects and IrDA devices live in CwclList lists, with copy and
 * free callbacks chosen for each kind of item. A file system object owns a byte array, while an
 * IrDA device owns nothing. IrDA discovery runs a wclInquiry timer under wclInquiry.Sync. It ends
 * either on timeout, with the devices in range, or on terminate, with none.
 */
namespace wcl
{
  using System;
  using System.Runtime.InteropServices;
  using wcl.Stubs;
  using wcl.wcl_int;

  // The core behind the clients, the file system objects and IrDA, and how the classes hand their
  // event handlers on to the native objects: as the GCHandles of the handlers' delegates.
  internal static unsafe class wclCommon
  {
    // Pins a handler in gch; the native object keeps the handle.
    internal static IntPtr Pin(ref GCHandle gch, Delegate Handler)
    {
      // GCHandle.Alloc makes a normal handle, which keeps the delegate from being collected while
      // only the native object refers to it.
      gch = GCHandle.Alloc(Handler);
      return GCHandle.ToIntPtr(gch);
    }

    internal static void Unpin(ref GCHandle gch)
    {
      // Free through the ref clears gch, so a second Unpin, or one without a Pin, does nothing.
      if (gch.IsAllocated)
        gch.Free();
    }

    // The handler behind a native object's handle, or null.
    internal static T Handler<T>(IntPtr Handle) where T : Delegate
    {
      return Handle == IntPtr.Zero ? null : (T)GCHandle.FromIntPtr(Handle).Target;
    }

    internal static int wclClientConnect(CwclCustomClientConnection* pConnection)
    {
      return ClientConnection.CreateConnection(pConnection);
    }

    // File system objects.

    internal static CwclFileSystemObject* wclFileSystemObjectInit(CwclFileSystemObject* pObject)
    {
      pObject->Data = default;
      pObject->ObjectType = (int)wclFileSystemObjectType.otFile;
      pObject->Size = 0;
      return pObject;
    }

    internal static void wclFileSystemObjectAssign(CwclFileSystemObject* pDest, CwclFileSystemObject* pSource)
    {
      // Without this guard, finalizing pDest's array would free the source's bytes before they are
      // copied.
      if (pDest == pSource)
        return;
      wclFinalizeArray(&pDest->Data);
      int nSize = pSource->Data.m_nSize;
      // An empty source leaves pDest with no data, since its array was just finalized; otherwise
      // the bytes are deep-copied into a new block.
      if (nSize > 0)
      {
        pDest->Data.m_pData = (byte*)wclMem.malloc((uint)nSize);
        Buffer.MemoryCopy(pSource->Data.m_pData, pDest->Data.m_pData, nSize, nSize);
        pDest->Data.m_nSize = nSize;
      }
      pDest->ObjectType = pSource->ObjectType;
      pDest->Size = pSource->Size;
    }

    internal static void wclFileSystemObjectDestroy(CwclFileSystemObject* pObject)
    {
      wclFinalizeArray(&pObject->Data);
    }

    internal static void wclFinalizeArray(ATL.TAtlArray<byte>* pArray)
    {
      wclMem.free(pArray->m_pData);
      // Resetting the pointer and size lets a later finalize or Assign run without freeing the
      // same block twice.
      pArray->m_pData = null;
      pArray->m_nSize = 0;
    }

    private static void* FileSystemObjectCopy(void* p)
    {
      // This is the copy callback for CwclList: it builds a fresh empty object and deep-copies the
      // item into it.
      CwclFileSystemObject* pObject = wclFileSystemObjectInit((CwclFileSystemObject*)wclMem.malloc((uint)sizeof(CwclFileSystemObject)));
      wclFileSystemObjectAssign(pObject, (CwclFileSystemObject*)p);
      return pObject;
    }

    private static void FileSystemObjectFree(void* p)
    {
      // This is the free callback: it releases the object's byte array, then the object's own
      // block.
      wclFileSystemObjectDestroy((CwclFileSystemObject*)p);
      wclMem.free(p);
    }

    internal static int wclFileSystemObjectsAddItem(CwclFileSystemObjects* pObjects, CwclFileSystemObject* pObject)
    {
      return CwclList.Add(pObjects, pObject);
    }

    internal static void wclFileSystemObjectsAssign(CwclFileSystemObjects* pDest, CwclFileSystemObjects* pSource)
    {
      CwclList.Assign(pDest, pSource, &FileSystemObjectCopy, &FileSystemObjectFree);
    }

    internal static void wclFileSystemObjectsClear(CwclFileSystemObjects* pObjects)
    {
      CwclList.Clear(pObjects, &FileSystemObjectFree);
    }

    internal static void wclFileSystemObjectsDelete(CwclFileSystemObjects* pObjects, int Index)
    {
      CwclList.Delete(pObjects, Index, &FileSystemObjectFree);
    }

    internal static CwclFileSystemObject* wclFileSystemObjectsGetItem(CwclFileSystemObjects* pObjects, int Index)
    {
      return (CwclFileSystemObject*)CwclList.Item(pObjects, Index);
    }

    // IrDA.

    internal static CwclIrDADevice* wclIrDACreateItem(CwclIrDADevice* pDevice)
    {
      pDevice->Address = 0;
      return pDevice;
    }

    internal static void wclIrDADeviceAssign(CwclIrDADevice* pDest, CwclIrDADevice* pSource)
    {
      *pDest = *pSource;
    }

    private static void* IrDADeviceCopy(void* p)
    {
      CwclIrDADevice* pDevice = wclIrDACreateItem((CwclIrDADevice*)wclMem.malloc((uint)sizeof(CwclIrDADevice)));
      wclIrDADeviceAssign(pDevice, (CwclIrDADevice*)p);
      return pDevice;
    }

    internal static int wclIrDAAddItem(CwclIrDADevices* pDevices, CwclIrDADevice* pDevice)
    {
      return CwclList.Add(pDevices, pDevice);
    }

    internal static void wclIrDADevicesAssign(CwclIrDADevices* pDest, CwclIrDADevices* pSource)
    {
      // IrDA devices are single blocks from wclMem.malloc with no memory of their own inside, so
      // plain free serves as their free callback.
      CwclList.Assign(pDest, pSource, &IrDADeviceCopy, &wclMem.free);
    }

    internal static void wclIrDADeleteItem(CwclIrDADevices* pDevices, int Index)
    {
      CwclList.Delete(pDevices, Index, &wclMem.free);
    }

    internal static CwclIrDADevice* wclIrDAGetItem(CwclIrDADevices* pDevices, int Index)
    {
      return (CwclIrDADevice*)CwclList.Item(pDevices, Index);
    }

    // Starts a query of the IrDA port, which takes the host's IrDA query time.
    internal static int wclIrDADiscoveryDiscovery(CwclIrDADiscovery* pDiscovery)
    {
      // wclInquiry.Elapsed takes the same lock, so start, terminate and timeout never run at once.
      lock (wclInquiry.Sync)
      {
        // An InProgress value of -1 marks an idle discovery; 0 marks a running one.
        if (pDiscovery->m_Task.InProgress != -1)
          return wclErrors.WCL_E_DISCOVERY_ACTIVE;
        pDiscovery->m_Task.InProgress = 0;
        // The timeout captures pDiscovery and ends it as found after Host.IrDAQueryTime ms, which
        // is 200 unless changed.
        pDiscovery->m_Task.Handle = wclInquiry.Start(Host.IrDAQueryTime, () => IrDADiscoveryEnd(pDiscovery, true));
        // OnStarted fires after the task is recorded, so a Discovery call made from inside the
        // handler gets WCL_E_DISCOVERY_ACTIVE.
        Handler<wclNotifyEvent>(pDiscovery->FOnStarted)?.Invoke();
      }
      return wclErrors.WCL_E_SUCCESS;
    }

    internal static int wclIrDADiscoveryTerminate(CwclIrDADiscovery* pDiscovery)
    {
      lock (wclInquiry.Sync)
      {
        if (pDiscovery->m_Task.InProgress == -1)
          return wclErrors.WCL_E_DISCOVERY_NOT_ACTIVE;
        IrDADiscoveryEnd(pDiscovery, false);
      }
      return wclErrors.WCL_E_SUCCESS;
    }

    // Ends the query: complete with the devices in range when Found, with none when terminated.
    // The discovery is not touched once idle: it may be freed.
    private static void IrDADiscoveryEnd(CwclIrDADiscovery* pDiscovery, bool Found)
    {
      // The handler is read before the discovery goes idle, since the discovery may be freed after
      // that.
      wclIrDACompleteEvent OnComplete = Handler<wclIrDACompleteEvent>(pDiscovery->FOnComplete);
      // Stop clears the query's callback, so a timer that fired while Terminate held the lock
      // finds nothing to call.
      wclInquiry.Stop(pDiscovery->m_Task.Handle);
      pDiscovery->m_Task.Handle = IntPtr.Zero;
      pDiscovery->m_Task.InProgress = -1;
      if (!Found)
      {
        OnComplete?.Invoke(null);
        return;
      }
      CwclIrDADevices Devices = default;
      foreach (uint Address in Host.IrDADevices())
      {
        CwclIrDADevice* pDevice = wclIrDACreateItem((CwclIrDADevice*)wclMem.malloc((uint)sizeof(CwclIrDADevice)));
        pDevice->Address = Address;
        wclIrDAAddItem(&Devices, pDevice);
      }
      // The finally frees the device list even when the handler throws, so a handler must not keep
      // the list's pointers past its call.
      try
      {
        OnComplete?.Invoke(&Devices);
      }
      finally
      {
        CwclList.Clear(&Devices, &wclMem.free);
      }
    }
  }
}
