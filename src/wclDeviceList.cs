/*
 * Manages a native list of CwclBluetoothDevice entries through wclCore calls, and each member
 * first checks m_pDevices for disposal. Reading an item allocates a fresh wclBluetoothDevice and
 * copies the entry's struct into it. The caller owns that copy and must dispose it, while the list
 * keeps its own entry.
 */
using System;

namespace wcl
{
  public sealed partial class wclBluetoothDevices : IDisposable
  {
    public unsafe wclBluetoothDevices()
    {
      m_pDevices = (wcl_int.CwclBluetoothDevices *)wclCore.@new((uint)sizeof(wcl_int.CwclBluetoothDevices));
    }

  	internal unsafe wcl_int.CwclBluetoothDevices *m_pDevices;

    public unsafe void Assign(wclBluetoothDevices Devices)
    {
      wcl_int.CwclBluetoothDevices *pThis = m_pDevices;
      if(pThis == null)
        throw new System.ObjectDisposedException(ToString());

      if(Devices == null)
        throw new CwclEInvalidArgument();

      wclCore.DevicesAssign(pThis, Devices.m_pDevices);
    }

  	public unsafe void Clear()
    {
      wcl_int.CwclBluetoothDevices *pThis = m_pDevices;
      if(pThis == null)
         throw new System.ObjectDisposedException(ToString());
      if(pThis->m_iCount != 0)
      {
        // Deletes index 0 repeatedly and stops only when DevicesDelete brings m_iCount to zero; an
        // empty list makes no call.
        for(; ; )
        {
          wclCore.DevicesDelete(pThis, 0);
          if(pThis->m_iCount == 0) break;
        }
      }
  	}

  	public unsafe void Delete(uint Index)
    {
      wcl_int.CwclBluetoothDevices *pThis = m_pDevices;
      if(pThis == null)
        throw new System.ObjectDisposedException(ToString());

      // The uint index is cast to int unchecked, so 0xFFFFFFFF reaches DevicesDelete as -1; this
      // method does no bounds check.
      wclCore.DevicesDelete(pThis, (int)Index);
  	}

    public unsafe uint Count
    {
    	get{wcl_int.CwclBluetoothDevices *pThis = m_pDevices;
      if(pThis == null)
        throw new System.ObjectDisposedException(ToString());

      return (uint)pThis->m_iCount;}
    }

    public unsafe wclBluetoothDevice this[uint Index]
    {
      get{wcl_int.CwclBluetoothDevices *pThis = m_pDevices;
      if(pThis == null)
        throw new System.ObjectDisposedException(ToString());
      wcl_int.CwclBluetoothDevice *p = wclCore.DevicesItem(pThis, (int)Index);
      wclBluetoothDevice Device = new wclBluetoothDevice();
      *Device.m_pDevice = *p;
      return Device;}
    }

    private unsafe void Dispose(bool Disposing)
    {
      if(m_pDevices != null)
      {
        // Clear runs before the list block is deleted, so DevicesDelete works on each entry while
        // the block still exists; Disposing is ignored.
        Clear();
        wclCore.delete(m_pDevices);
        m_pDevices = null;
      }
    }
    
    #region IDisposable Members

    public void Dispose()
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }

    #endregion
  }
}
