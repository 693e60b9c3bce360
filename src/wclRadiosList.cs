/*
 * Keeps a native list of CwclBluetoothRadio entries that are copies. Add allocates a fresh entry
 * and copies the API from the given radio, and reading an item builds a new wclBluetoothRadio
 * holding the entry's API. Changes on either side afterwards do not reach the other. The other
 * members forward to wclCore after a disposed check.
 */
using System;

namespace wcl
{
public sealed partial class wclBluetoothRadios : IDisposable
{
  public unsafe wclBluetoothRadios()
  {
    m_pRadios = (wcl_int.CwclBluetoothRadios *)wclCore.@new((uint)sizeof(wcl_int.CwclBluetoothRadios));
  }

	internal unsafe wcl_int.CwclBluetoothRadios *m_pRadios;

  public unsafe void Add(wclBluetoothRadio Radio)
  {
    if(m_pRadios == null)
      throw new System.ObjectDisposedException(ToString());
    if(Radio == null)
      throw new CwclEInvalidArgument();

    wcl_int.CwclBluetoothRadio *p;
    // The new entry starts with the default API and then takes the source's API, so only m_eAPI
    // carries over.
    wcl_int.CwclBluetoothRadio *pNew = (wcl_int.CwclBluetoothRadio *)wclCore.@new((uint)sizeof(wcl_int.CwclBluetoothRadio));
    if(pNew != null)
    {
      pNew->m_eAPI = wclRadioAPIs.wclraaDefault;
      p = pNew;
    }
    else
    {
      p = null;
    }
    wcl_int.CwclBluetoothRadio *pR = Radio.m_pRadio;
    if(pR != p)
    {
      p->m_eAPI = pR->m_eAPI;
    }

    // On a failing RadiosAdd the entry is deleted here and CwclEOutOfMemory is thrown, whatever
    // code came back.
    if(wclCore.RadiosAdd(m_pRadios, p) != wclErrors.WCL_E_SUCCESS)
    {
      wclCore.delete(p);
      throw new CwclEOutOfMemory();
    }
  }

  public unsafe void Assigned(wclBluetoothRadios Radios)
  {
    if(m_pRadios == null)
      throw new System.ObjectDisposedException(ToString());
    if(Radios == null)
      throw new CwclEInvalidArgument();
    wclCore.RadiosAssign(m_pRadios, Radios.m_pRadios);
  }

  public unsafe void Clear()
  {
    if(m_pRadios == null)
      throw new System.ObjectDisposedException(ToString());

    wclCore.RadiosClear(m_pRadios);
  }

	public unsafe void Delete(uint Index)
  {
	    if(m_pRadios == null)
	    	throw new System.ObjectDisposedException(ToString());

      // The index is cast to int unchecked and not bounds-checked here.
      wclCore.RadiosDelete(m_pRadios, (int)Index);
	}

  public unsafe uint Count
  {
  	get{
      wcl_int.CwclBluetoothRadios *pThis = m_pRadios;
      if(pThis == null)
        throw new System.ObjectDisposedException(ToString());

      return (uint)pThis->m_iCount;}
  }

  public unsafe wclBluetoothRadio this[uint Index]
  {
	get{wcl_int.CwclBluetoothRadios *pThis = m_pRadios;
      wcl_int.CwclBluetoothRadio *pDest, p;
      wclBluetoothRadio Radio;
      if(pThis == null)
        throw new System.ObjectDisposedException(ToString());
      p = wclCore.RadiosItem(pThis, (int)Index);
      Radio = new wclBluetoothRadio();
      pDest = Radio.m_pRadio;
      // The returned radio is a new wrapper the caller must dispose; only the API value is copied
      // into it.
      if(pDest != p)
      {
        pDest->m_eAPI = p->m_eAPI;
        
      }
      return Radio;}
  }

  #region IDisposable Members

    private unsafe void Dispose(bool Disposing)
    {
      if(m_pRadios != null)
      {
        wclCore.RadiosClear(m_pRadios);
        wclCore.delete(m_pRadios);
        m_pRadios = null;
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
