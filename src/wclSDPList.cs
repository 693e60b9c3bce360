/*
 * Holds a native list of service records, each owned by the list as a separate copy. Add builds a
 * fresh record with the same 32-byte allocation and ServiceInit as wclBluetoothService, copies the
 * caller's record into it and hands it to ServicesAdd. The indexer copies the other way, into a
 * new wclBluetoothService. Clear empties the list one entry at a time, and Dispose clears before
 * deleting the list block.
 */
using System;

namespace wcl
{
public sealed partial class wclBluetoothServices : IDisposable
{
  public unsafe wclBluetoothServices()
  {
    m_pServices = (wcl_int.CwclBluetoothServices *)wclCore.@new((uint)sizeof(wcl_int.CwclBluetoothServices));
  }

	internal unsafe wcl_int.CwclBluetoothServices *m_pServices;

  public unsafe void Add(wclBluetoothService Service)
  {
    if(m_pServices == null)
      throw new System.ObjectDisposedException(ToString());
    if(Service == null)
      throw new CwclEInvalidArgument();

    wcl_int.CwclBluetoothService *pService;
    wcl_int.CwclBluetoothService *pMemory = (wcl_int.CwclBluetoothService *)wclCore.@new(32);
    try
    {
      if(pMemory != null)
        pService = wclCore.ServiceInit(pMemory);
      else
        pService = null;
    }
    catch
    {
      wclCore.delete(pMemory);
      throw;
    }

    // Each failure path deletes the new record before throwing CwclEOutOfMemory, whichever code
    // wclCore returned.
    if(wclCore.ServiceAssign(pService, Service.m_pService) != wclErrors.WCL_E_SUCCESS)
    {
      wclCore.delete(pService);
      throw new CwclEOutOfMemory();
    }

    if(wclCore.ServicesAdd(m_pServices, pService) != wclErrors.WCL_E_SUCCESS)
    {
      wclCore.delete(pService);
      throw new CwclEOutOfMemory();
    }
  }

  public unsafe void Assign(wclBluetoothServices Services)
  {
    if(m_pServices == null)
      throw new System.ObjectDisposedException(ToString());
    if(Services == null)
      throw new CwclEInvalidArgument();

    wclCore.ServicesAssign(m_pServices, Services.m_pServices);
  }

	public unsafe void Clear()
  {
    wcl_int.CwclBluetoothServices *pThis = m_pServices;
      if(pThis == null) throw new System.ObjectDisposedException(ToString());

      if(pThis->m_iCount != 0)
      {
        // Deletes index 0 until m_iCount reaches zero; an empty list skips the loop.
        for(; ; )
        {
          wclCore.ServicesDelete(pThis, 0);
          if(pThis->m_iCount == 0) break;
        }
      }
	}

	public unsafe void Delete(uint Index)
  {
    wcl_int.CwclBluetoothServices *pThis = m_pServices;
      if(pThis == null) throw new System.ObjectDisposedException(ToString());

      // The index is passed as an unchecked int cast, with no bounds check here.
      wclCore.ServicesDelete(pThis, (int)Index);
	}

  public unsafe uint Count
  {
  	get{wcl_int.CwclBluetoothServices *pThis = m_pServices;
      if(pThis == null)
        throw new System.ObjectDisposedException(ToString());

      return (uint)pThis->m_iCount;}
  }

  public unsafe wclBluetoothService this[uint Index]
  {
	get{wcl_int.CwclBluetoothServices *pThis = m_pServices;
    if(pThis == null)
      throw new System.ObjectDisposedException(ToString());
    wcl_int.CwclBluetoothService *p = wclCore.ServicesItem(pThis, (int)Index);
    wclBluetoothService Service = new wclBluetoothService();
    // The ServiceAssign result is ignored here; the caller owns the returned service and must
    // dispose it.
    wclCore.ServiceAssign(Service.m_pService, p);
    return Service;}
  }

  #region IDisposable Members

    private unsafe void Dispose(bool Disposing)
    {
      if(m_pServices != null)
      {
        Clear();
        wclCore.delete(m_pServices);
        m_pServices = null;
      }
    }

    public void Dispose()
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }

    #endregion
}
}
