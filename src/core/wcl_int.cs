namespace wcl.wcl_int
{
  using System;
  using System.Collections.Generic;
  using System.Runtime.InteropServices;
  using wcl.Stubs;

  // The native objects of the library. They live in unmanaged memory, owned by the object or list that
  // holds them; an event handler is kept as the GCHandle (as IntPtr) of its delegate.

  // Every list starts as this head: the pointers to the items it owns, and their count.
  internal unsafe struct CwclList
  {
    /// <summary>
    /// Every list type repeats this layout: items, capacity, count. That lets each one be cast to a
    /// CwclList. With 8-byte pointers, the count is at +16.
    /// </summary>
    public void** m_pItems;
    public nint m_nCapacity;
    public int m_iCount;

    public static int Add(void* pList, void* pItem)
    {
      CwclList* p = (CwclList*)pList;
      // Capacity grows 0, 4, 8, 16, doubling each time the list is full.
      if (p->m_iCount == p->m_nCapacity)
      {
        nint nCapacity = p->m_nCapacity == 0 ? 4 : p->m_nCapacity * 2;
        try
        {
          // Realloc of a null pointer allocates. If it throws, m_pItems and the capacity are left
          // as they were.
          p->m_pItems = (void**)NativeMemory.Realloc(p->m_pItems, (nuint)(nCapacity * sizeof(void*)));
        }
        catch (OutOfMemoryException)
        {
          return wclErrors.WCL_E_OUT_OF_MEMORY;
        }
        // The capacity is updated only after the new storage exists.
        p->m_nCapacity = nCapacity;
      }
      p->m_pItems[p->m_iCount++] = pItem;
      return wclErrors.WCL_E_SUCCESS;
    }

    public static void* Item(void* pList, int Index)
    {
      CwclList* p = (CwclList*)pList;
      // A bad index throws rather than returning an error code.
      if (Index < 0 || Index >= p->m_iCount)
        throw new CwclEIndexOutOfBounds();
      return p->m_pItems[Index];
    }

    // Deletes and frees an item; an empty list keeps no storage.
    public static void Delete(void* pList, int Index, delegate*<void*, void> Free)
    {
      // The index is validated before the count changes.
      void* pItem = Item(pList, Index);
      CwclList* p = (CwclList*)pList;
      p->m_iCount--;
      // Later items shift down one place, so order is kept.
      for (int i = Index; i < p->m_iCount; i++)
        p->m_pItems[i] = p->m_pItems[i + 1];
      if (p->m_iCount == 0)
      {
        // An empty list owns no storage, so an all-zero list and a cleared one look the same.
        NativeMemory.Free(p->m_pItems);
        p->m_pItems = null;
        p->m_nCapacity = 0;
      }
      // The item is freed only after it has been unlinked.
      Free(pItem);
    }

    public static void Clear(void* pList, delegate*<void*, void> Free)
    {
      // Deleting from the end means no shifting; the last delete also frees the storage.
      while (((CwclList*)pList)->m_iCount > 0)
        Delete(pList, ((CwclList*)pList)->m_iCount - 1, Free);
    }

    // Makes Dest hold a copy of each item of Source.
    public static int Assign(void* pDest, void* pSource, delegate*<void*, void*> Copy, delegate*<void*, void> Free)
    {
      // Assigning a list to itself would clear the source before copying it.
      if (pDest == pSource)
        return wclErrors.WCL_E_SUCCESS;
      Clear(pDest, Free);
      CwclList* p = (CwclList*)pSource;
      for (int i = 0; i < p->m_iCount; i++)
      {
        void* pItem = Copy(p->m_pItems[i]);
        int iResult = Add(pDest, pItem);
        if (iResult != wclErrors.WCL_E_SUCCESS)
        {
          // The copy that failed to enter Dest is freed; Dest keeps the items copied before it.
          Free(pItem);
          return iResult;
        }
      }
      return wclErrors.WCL_E_SUCCESS;
    }
  }

  // A Bluetooth API. Loading it needs an installed stack; while loaded it hears the host's radios change.
  internal unsafe struct CwclAPI
  {
    public bool m_bActive;
    public IntPtr FAfterLoad;
    public IntPtr FAfterUnload;
    public IntPtr FOnChanged;

    /// <summary>
    /// These are the addresses of the loaded APIs. A CwclAPI must stay at one address from Load to
    /// Unload, because Unload removes it by address.
    /// </summary>
    private static readonly List<IntPtr> s_Loaded = new List<IntPtr>();

    static CwclAPI()
    {
      // Host.Changed is subscribed once, the first time CwclAPI is used.
      Host.Changed += Changed;
    }

    // Is any API loaded.
    public static bool Loaded
    {
      // True while any API at all is loaded; RadioCheck and EnumRadios rely on this.
      get { lock (s_Loaded) return s_Loaded.Count > 0; }
    }

    public int Load()
    {
      if (m_bActive)
        return wclErrors.WCL_E_API_ACTIVE;
      // With no stack installed, the API stays inactive.
      if (Host.Stacks().Length == 0)
        return wclErrors.WCL_E_API_NOT_FOUND;
      m_bActive = true;
      fixed (CwclAPI* p = &this)
        lock (s_Loaded)
          s_Loaded.Add((IntPtr)p);
      // AfterLoad runs after the lock is released.
      wclCommon.Handler<wclNotifyEvent>(FAfterLoad)?.Invoke();
      return wclErrors.WCL_E_SUCCESS;
    }

    public int Unload()
    {
      if (!m_bActive)
        return wclErrors.WCL_E_API_NOT_LOADED;
      m_bActive = false;
      fixed (CwclAPI* p = &this)
        lock (s_Loaded)
          s_Loaded.Remove((IntPtr)p);
      wclCommon.Handler<wclNotifyEvent>(FAfterUnload)?.Invoke();
      return wclErrors.WCL_E_SUCCESS;
    }

    private static void Changed()
    {
      // The lock is held during the handlers. Monitor lets the same thread re-enter, so a handler
      // may load or unload, and iterating over a copy keeps the loop valid when it does.
      lock (s_Loaded)
        foreach (IntPtr p in s_Loaded.ToArray())
          wclCommon.Handler<wclNotifyEvent>(((CwclAPI*)p)->FOnChanged)?.Invoke();
    }
  }

  // A radio: the API it is reached through (4 bytes).
  internal struct CwclBluetoothRadio
  {
    public wclRadioAPIs m_eAPI;
  }

  internal unsafe struct CwclBluetoothRadios
  {
    public void** m_pItems;
    public nint m_nCapacity;
    public int m_iCount;
  }

  internal struct CwclBluetoothDevice
  {
    /// <summary>
    /// The head comes first, as every core device begins with it.
    /// </summary>
    public ATL.Head m_Head;
    public long m_iAddress;
  }

  internal unsafe struct CwclBluetoothDevices
  {
    public void** m_pItems;
    public nint m_nCapacity;
    public int m_iCount;
  }

  internal struct CwclBluetoothService
  {
    public byte m_iChannel;
    public int m_iHandle;
  }

  internal unsafe struct CwclBluetoothServices
  {
    public void** m_pItems;
    public nint m_nCapacity;
    public int m_iCount;
  }

  // FActive while an inquiry (FInquiry, a wclInquiry's handle) runs on FRadio.
  internal struct CwclBluetoothDiscovery
  {
    /// <summary>
    /// 1 while an inquiry runs, 0 otherwise; it is read and written under wclInquiry.Sync.
    /// </summary>
    public int FActive;
    public CwclBluetoothRadio FRadio;
    public IntPtr FInquiry;
    public IntPtr FOnStarted;
    public IntPtr FOnComplete;
  }

  // 12 bytes: the head, Modem at +4, Port at +8.
  internal struct CwclSerialDevice
  {
    public ATL.Head m_Head;
    /// <summary>
    /// 1 for a modem, 0 otherwise.
    /// </summary>
    public byte m_bModem;
    public int m_iPort;
  }

  // The count at +16.
  internal unsafe struct CwclSerialDevices
  {
    public void** m_pItems;
    public nint m_nCapacity;
    public int m_iCount;
  }

  // The enumeration of serial ports keeps no state.
  internal struct CwclSerialDiscovery
  {
  }

  internal struct CwclIrDADevice
  {
    public uint Address;
  }

  internal unsafe struct CwclIrDADevices
  {
    public void** m_pItems;
    public nint m_nCapacity;
    public int Count;
  }

  // A running query: InProgress is 0 while the query (Handle, a wclInquiry's handle) runs, -1 when idle.
  internal struct CwclTask
  {
    public int InProgress;
    public IntPtr Handle;
  }

  internal struct CwclIrDADiscovery
  {
    public CwclTask m_Task;
    public IntPtr FOnStarted;
    public IntPtr FOnComplete;
  }

  internal struct CwclFileSystemObject
  {
    public ATL.TAtlArray<byte> Data;
    public int ObjectType;
    public int Size;
  }

  internal unsafe struct CwclFileSystemObjects
  {
    public void** m_pItems;
    public nint m_nCapacity;
    public int Count;
  }

  // The data of a completed OBEX Get, handed to the client's FOnOBEXGetComplete. No Get completes
  // here (see ClientOBEX).
  internal struct CwclStream
  {
    public ATL.TAtlArray<byte> Data;
  }

  internal struct CwclBuffers
  {
    public int m_nWriteBuffer;
    public int m_nReadBuffer;
  }

  internal unsafe struct CwclClientBluetoothParams
  {
    public byte m_bAuthentication;
    public byte m_bChannel;
    public byte m_bEncryption;
    public CwclBluetoothRadio* m_pRadio;
  }

  internal struct CwclClientIrDAParams
  {
    public byte m_bNineWire;
  }

  // Shared with native/wclBluetooth80.c: six 32-bit values.
  internal struct CwclClientSerialParams
  {
    /// <summary>
    /// Six 4-byte fields, 24 bytes in all, with no padding.
    /// </summary>
    public int m_eBaudRate;
    public uint m_nBaudRateValue;
    public int m_eByteSize;
    public int m_eParity;
    public int m_nPort;
    public int m_eStopBits;
  }

  internal struct CwclClientOBEXParams
  {
    public ushort PacketSize;
    public int Timeout;
    public byte TargetAsString;
    public byte WhoAsString;
  }

  // A client connection: the base of every client, reached as the CwclClient that starts each of them.
  internal struct CwclCustomClientConnection
  {
  }

  // The native layout, with ConnectTimeout at +116, State at +128 and Transport at +132.
  [StructLayout(LayoutKind.Explicit, Size = 144)]
  internal unsafe struct CwclClient
  {
    /// <summary>
    /// The offsets assume 8-byte pointers: SerialParams at 136 ends at 144, the declared size. The
    /// bytes between named fields still belong to the native object.
    /// </summary>
    [FieldOffset(0)] public IntPtr FOnConnect;
    [FieldOffset(8)] public IntPtr FOnDisconnect;
    [FieldOffset(16)] public IntPtr FOnData;
    [FieldOffset(104)] public CwclClientBluetoothParams* BluetoothParams;
    [FieldOffset(116)] public int ConnectTimeout;
    [FieldOffset(120)] public CwclClientIrDAParams* IrDAParams;
    [FieldOffset(128)] public int State;
    [FieldOffset(132)] public int Transport;
    [FieldOffset(136)] public CwclClientSerialParams* SerialParams;
  }

  // OBEXState +164, OBEXOperation +176.
  [StructLayout(LayoutKind.Explicit, Size = 208)]
  internal unsafe struct CwclCustomOBEXClient
  {
    /// <summary>
    /// The OBEX client begins with its 144-byte CwclClient, so a pointer to it is also a pointer to
    /// that connection.
    /// </summary>
    [FieldOffset(0)] public CwclClient Connection;
    [FieldOffset(144)] public IntPtr FOnOBEXConnect;
    [FieldOffset(152)] public IntPtr FOnOBEXDisconnect;
    /// <summary>
    /// Bytes 160 to 163 are not named here.
    /// </summary>
    [FieldOffset(164)] public int OBEXState;
    [FieldOffset(168)] public CwclClientOBEXParams* OBEXParams;
    [FieldOffset(176)] public int OBEXOperation;
    [FieldOffset(184)] public IntPtr FOnOBEXPutComplete;
    [FieldOffset(192)] public IntPtr FOnOBEXProgress;
    [FieldOffset(200)] public IntPtr FOnOBEXGetComplete;
  }

  // The OPP and FTP clients start with their CwclCustomOBEXClient.
  [StructLayout(LayoutKind.Sequential, Size = 208)]
  internal struct CwclOPPClient
  {
  }

  /// <summary>
  /// Bytes 0 to 207 are the CwclCustomOBEXClient, reached by casting; the FTP handlers follow from
  /// 208, eight bytes each.
  /// </summary>
  [StructLayout(LayoutKind.Explicit, Size = 240)]
  internal struct CwclFTPClient
  {
    [FieldOffset(208)] public IntPtr FOnOBEXDeleteComplete;
    [FieldOffset(216)] public IntPtr FOnOBEXDirComplete;
    [FieldOffset(224)] public IntPtr FOnOBEXMakeDirComplete;
    [FieldOffset(232)] public IntPtr FOnOBEXSetPathComplete;
  }
}
