using System;

namespace wcl
{
  public sealed partial class wclBluetoothDevices : IDisposable
  {
  	internal unsafe wcl_int.CwclBluetoothDevices *m_pDevices;

    public unsafe void Assign(wclBluetoothDevices Devices)
    {
      wcl_int.CwclBluetoothDevices *pThis = m_pDevices;
      if(pThis == (wcl_int.CwclBluetoothDevices *)0)
        throw new System.ObjectDisposedException(ToString());

      if(Devices == null)
        throw new CwclEInvalidArgument();

      Module1.azk(pThis, Devices.m_pDevices);
    }

  	public unsafe void Clear()
    {
      wcl_int.CwclBluetoothDevices *pThis = m_pDevices;
      if(pThis == (wcl_int.CwclBluetoothDevices *)0)
         throw new System.ObjectDisposedException(ToString());
      if(pThis->m_iCount != 0)
      {
        for(; ; )
        {
          Module1.azn(pThis, 0);
          if(pThis->m_iCount == 0) break;
        }
      }
  	}

  	public unsafe void Delete(uint Index)
    {
      wcl_int.CwclBluetoothDevices *pThis = m_pDevices;
      if(pThis == (wcl_int.CwclBluetoothDevices *)0)
        throw new System.ObjectDisposedException(ToString());

      Module1.azn(pThis, (int)Index);
  	}

    public unsafe uint Count
    {
    	get{wcl_int.CwclBluetoothDevices *pThis = m_pDevices;
      if(pThis == (wcl_int.CwclBluetoothDevices *)0)
        throw new System.ObjectDisposedException(ToString());

      return (uint)pThis->m_iCount;}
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
