/*
 * Wraps an unmanaged service record allocated as a 32-byte block and prepared by
 * wclCore.ServiceInit. It exposes the record's channel and handle fields and copies whole records
 * through ServiceAssign. Every member throws ObjectDisposedException once m_pService is null.
 */
using System;
using System.Runtime.InteropServices;
using System. Text;

namespace wcl
{
public sealed partial class wclBluetoothService : IDisposable
{
	public wclBluetoothService()
	{
        unsafe
        {
            m_pService = (wcl_int.CwclBluetoothService*) wclCore.@new(32);
            try
            {
                if (m_pService != null)
                {
                    // The pointer ServiceInit returns replaces the raw allocation; if ServiceInit
                    // throws, the block is deleted and the exception rethrown.
                    m_pService = wclCore.ServiceInit(m_pService);
                }
                else
                {
                    m_pService = null;
                }
            }
            catch
            {
            	wclCore.delete(m_pService);
					throw;
            }
        }
	}
  internal unsafe wcl_int.CwclBluetoothService *m_pService;

  private void ReleaseService()
    {
	    FreeService();
	}

  private unsafe void FreeService()
  {
    if(m_pService != null)
    {
      wclCore.delete(m_pService);
      m_pService = null;
    }
  }

	public unsafe void Assign(wclBluetoothService Service)
    {
		if(m_pService == null)
			throw new System.ObjectDisposedException(ToString());

		if(Service == null)
			throw new CwclEInvalidArgument();

		// The result code from ServiceAssign is discarded, so a failed copy is not reported to the
		// caller.
		wclCore.ServiceAssign(m_pService, Service.m_pService);
    }

  public unsafe byte Channel
  {
    get{wcl_int.CwclBluetoothService *pThis = m_pService;
      if(pThis == null)
        throw new System.ObjectDisposedException(ToString());

      return pThis->m_iChannel;}
    set{wcl_int.CwclBluetoothService *pThis = m_pService;
	if(pThis == null)
		throw new System.ObjectDisposedException(ToString());

	if(value != pThis->m_iChannel)
	{
		pThis->m_iChannel = value;
		
	}
	}
  }

  public unsafe uint Handle
  {
  	get{wcl_int.CwclBluetoothService *pThis = m_pService;
      if(pThis == null)
        throw new System.ObjectDisposedException(ToString());

      // The native field is an int and the casts keep its bits, so 0x80000000 is stored as
      // int.MinValue and read back as 0x80000000.
      return (uint)pThis->m_iHandle;}
    set{wcl_int.CwclBluetoothService *pThis = m_pService;
      if(pThis == null)
        throw new System.ObjectDisposedException(ToString());
      pThis->m_iHandle = (int)value;}
  }

  /// <summary>
  /// Both branches only delete the block, so Disposing has no effect and a second call is a no-op.
  /// </summary>
  protected void Dispose([MarshalAs(UnmanagedType.U1)] bool Disposing)
  {
    if(Disposing)
    {
	   FreeService();
   }
   else
   {
     FreeService();
   }
  }

  #region IDisposable Members

  public void Dispose()
  {
    Dispose(true);
    System.GC. SuppressFinalize(this);
  }

  #endregion
}
}
