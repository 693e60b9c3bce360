/*
 * Wraps an unmanaged CwclBluetoothRadio block; m_eAPI, the only field used here, decides how the
 * Set methods are dispatched. The constructor allocates the block and sets the default API. Assign
 * and the API property read or write that field. The Set methods check the radio through wclCore
 * and then switch on m_eAPI. Both Dispose paths delete the block.
 */
using System;
using System.Runtime.InteropServices;

namespace wcl
{
  public sealed class wclBluetoothRadio : IDisposable
{
	public wclBluetoothRadio()
	{
          unsafe{
      m_pRadio = (wcl_int.CwclBluetoothRadio *)wclCore.@new((uint)sizeof(wcl_int.CwclBluetoothRadio));
      try{
      	if(m_pRadio != null)
                  	m_pRadio->m_eAPI = wclRadioAPIs.wclraaDefault;
              else
      	  m_pRadio = null;
  }
      catch{
  // On an exception the block is deleted before rethrowing, so it is not left allocated.
  wclCore.delete(m_pRadio);
		throw;
      }
}
	}
  internal unsafe wcl_int.CwclBluetoothRadio *m_pRadio;

  private unsafe void FreeRadio()
    {
      if(m_pRadio != null)
      {
        wclCore.delete(m_pRadio);
        m_pRadio = null;
      }
    }

	private unsafe void ReleaseRadio()
    {
	    FreeRadio();
	}

	public unsafe void Assign(wclBluetoothRadio Radio)
	{
    if(m_pRadio == null)
      throw new System.ObjectDisposedException(ToString());

    if(Radio == null)
      throw new CwclEInvalidArgument();

    // Only m_eAPI is copied; the pointer comparison skips self-assignment.
    wcl_int.CwclBluetoothRadio *pR = Radio.m_pRadio;
    if(pR != m_pRadio)
    {
      m_pRadio->m_eAPI = pR->m_eAPI;
    }
	}

  public unsafe int SetConnectable([MarshalAs(UnmanagedType.U1)] bool Value)
  {
    if(m_pRadio == null) throw new System.ObjectDisposedException(ToString());

    wcl_int.CwclBluetoothRadio *pThis = m_pRadio;
    int iResult = wclCore.RadioCheck(pThis);
    if(iResult != wclErrors.WCL_E_SUCCESS) return iResult;

    // Only the native API reaches wclCore, and the other three listed values return the code 4
    // without a call. A value not listed falls through to iResult, which is WCL_E_SUCCESS at that
    // point, so it reports success without any call.
    switch(pThis->m_eAPI)
    {
      case wclRadioAPIs.wclraaDefault: return 4;
	  case wclRadioAPIs.wclraaNative: return wclCore.RadioSetConnectable(pThis, Value);
	  case wclRadioAPIs.wclraaMicrosoft: return 4;
      case wclRadioAPIs.wclraaBTH: return 4;
    }
    
    return iResult;
  }

  public unsafe int SetDiscoverable([MarshalAs(UnmanagedType.U1)] bool Value)
  {
    if(m_pRadio == null) throw new System.ObjectDisposedException(ToString());

    wcl_int.CwclBluetoothRadio *pThis = m_pRadio;
    int iResult = wclCore.RadioCheck(pThis);
    if(iResult != wclErrors.WCL_E_SUCCESS) return iResult;

    // Dispatches exactly as SetConnectable, calling RadioSetDiscoverable for the native API.
    switch(pThis->m_eAPI)
    {
      case wclRadioAPIs.wclraaDefault: return 4;
	  case wclRadioAPIs.wclraaNative: return wclCore.RadioSetDiscoverable(pThis, Value);
	  case wclRadioAPIs.wclraaMicrosoft: return 4;
      case wclRadioAPIs.wclraaBTH: return 4;
    }
    
    return iResult;
  }

  public unsafe wclBluetoothAPI API
  {
    get{wcl_int.CwclBluetoothRadio *pThis = m_pRadio;
      if(pThis == null)
        throw new System.ObjectDisposedException(ToString());

      return (wclBluetoothAPI)pThis->m_eAPI;}
    set{wcl_int.CwclBluetoothRadio *pThis = m_pRadio;
      if(pThis == null)
        throw new System.ObjectDisposedException(ToString());
      // The cast stores any value unchecked, including one outside wclRadioAPIs, which the Set
      // methods then report as success.
      pThis->m_eAPI = (wclRadioAPIs)value;}
  }

  #region IDisposable Members

  /// <summary>
  /// Both branches delete the block and null the pointer, so the flag changes nothing and repeat
  /// calls are no-ops.
  /// </summary>
  protected unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool Disposing)
  {
    if(Disposing)
    {
      wcl_int.CwclBluetoothRadio *pRadio = m_pRadio;
      if(pRadio != null)
      {
        wclCore.delete(pRadio);
        m_pRadio = null;
      }
   }
   else
   {
     ReleaseRadio();
   }
  }

  public void Dispose()
  {
    Dispose(true);
    System.GC. SuppressFinalize(this);
  }
  #endregion
}
}
