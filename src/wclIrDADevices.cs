/*
 * Managed list over a native IrDA device collection. Add stores a freshly created and initialized
 * copy of the caller's device, and the indexer returns a new wclIrDADevice holding a copy of the
 * stored item. Clear empties the collection by deleting index 0 until Count reaches zero, and
 * Dispose runs Clear before freeing the block. Every member throws ObjectDisposedException once
 * m_pDevices is null.
 */
namespace wcl {
  using System;

  public sealed partial class wclIrDADevices : IDisposable {
    internal unsafe wcl_int.CwclIrDADevices* m_pDevices = null;

    public wclIrDADevices() {
      unsafe {
        m_pDevices = (wcl_int.CwclIrDADevices*)wclMem.malloc((UInt32)sizeof(wcl_int.CwclIrDADevices));
      }
    }

    public void Add(wclIrDADevice Device) {
      unsafe {
        wcl_int.CwclIrDADevices* pDevices = m_pDevices;

        if (pDevices == null) {
          throw new System.ObjectDisposedException(this.ToString());
        }
        if (Device == null) {
          throw new CwclEInvalidArgument();
        }

        // If allocation or wclIrDACreateItem throws, the partly built item is freed and the
        // exception rethrown, leaving the list unchanged.
        wcl_int.CwclIrDADevice* newItem = null;
        try {
          newItem = (wcl_int.CwclIrDADevice*)wclMem.malloc((UInt32)sizeof(wcl_int.CwclIrDADevice));
          if (newItem != null) {

            newItem = wclCommon.wclIrDACreateItem(newItem);
          }
        } catch {
          wclMem.free(newItem);
          throw;
        }
        wclCommon.wclIrDADeviceAssign(newItem, Device.m_pDevice);
        wclCommon.wclIrDAAddItem(pDevices, newItem);
      }
    }

    public void Assign(wclIrDADevices Devices) {
      unsafe {
        wcl_int.CwclIrDADevices* pDevices = m_pDevices;

        if (pDevices == null) {
          throw new System.ObjectDisposedException(this.ToString());
        }
        if (Devices == null) {
          throw new CwclEInvalidArgument();
        }
        wclCommon.wclIrDADevicesAssign(pDevices, Devices.m_pDevices);
      }
    }

    public void Clear() {
      unsafe {
        wcl_int.CwclIrDADevices* pDevices = m_pDevices;

        if (pDevices == null) {
          throw new System.ObjectDisposedException(this.ToString());
        }
        // Each pass deletes the first item and rereads Count, so 3 items take 3 calls and an empty
        // list takes none.
        while (pDevices->Count > 0) {
          wclCommon.wclIrDADeleteItem(pDevices, 0);
        }
      }
    }

    public void Delete(UInt32 Index) {
      unsafe {
        wcl_int.CwclIrDADevices* pDevices = m_pDevices;

        if (pDevices == null) {
          throw new System.ObjectDisposedException(this.ToString());
        }
        // Index is cast to Int32 and passed to wclCommon without a range check in this wrapper.
        wclCommon.wclIrDADeleteItem(pDevices, (Int32)Index);
      }
    }

    public UInt32 Count {
      get {
        unsafe {
          wcl_int.CwclIrDADevices* pDevices = m_pDevices;

          if (pDevices == null) {
            throw new System.ObjectDisposedException(this.ToString());
          }

          return (UInt32)pDevices->Count;
        }
      }
    }

    /// <summary>
    /// Each read allocates a new device the caller disposes; it holds a copy, not a view of the
    /// stored item.
    /// </summary>
    public wclIrDADevice this[UInt32 index] {
      get {
        unsafe {
          wcl_int.CwclIrDADevices* pDevices = m_pDevices;

          if (pDevices == null) {
            throw new System.ObjectDisposedException(this.ToString());
          }
          wcl_int.CwclIrDADevice* pRet = wclCommon.wclIrDAGetItem(pDevices, (Int32)index);

          wclIrDADevice retValue = new wclIrDADevice();
          wclCommon.wclIrDADeviceAssign(retValue.m_pDevice, pRet);

          return retValue;
        }
      }
    }

    /// <summary>
    /// Clear runs while m_pDevices is still set, since Clear throws ObjectDisposedException once
    /// the field is null; the field is nulled only after the block is freed.
    /// </summary>
    private void Dispose(bool disposing) {
      unsafe {
        wcl_int.CwclIrDADevices* pDevices = m_pDevices;

        if (pDevices != null) {
          Clear();
          wclMem.free(pDevices);
          m_pDevices = null;
        }
      }
    }

    public void Dispose() {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }
  } // wclIrDADevices 
}
