/*
 * Wraps one unmanaged CwclBluetoothDevice block that the wrapper allocates and owns, offering
 * unpairing through wclCore and releasing the block on Dispose. Unpair throws
 * ObjectDisposedException when m_pDevice is null, which also covers a failed allocation.
 * Dispose(true) frees through DeviceFree, the other path through FreeHead, and both then delete
 * the block.
 */
using System;
using System.Runtime.InteropServices;

namespace wcl
{
public sealed class wclBluetoothDevice : IDisposable
{
  public unsafe wclBluetoothDevice()
  {
    m_pDevice = (wcl_int.CwclBluetoothDevice *)wclCore.@new((uint)sizeof(wcl_int.CwclBluetoothDevice));
  }

  internal unsafe wcl_int.CwclBluetoothDevice *m_pDevice;

  #region IDisposable Members

  private unsafe void FreeDevice()
    {
	    wcl_int.CwclBluetoothDevice *pDevice;
        wcl_int.CwclBluetoothDevice *p = m_pDevice;
	     if(p != null)
		{
          pDevice = p;
          wclCore.FreeHead((ATL.Head*)pDevice);
            wclCore.delete(pDevice);
            m_pDevice = null;
			}
	}

	private unsafe void ReleaseDevice()
    {
	    wcl_int.CwclBluetoothDevice *pDevice;
        wcl_int.CwclBluetoothDevice *p = m_pDevice;
	     if(p != null)
		{
          pDevice = p;
          wclCore.FreeHead((ATL.Head*)pDevice);
            wclCore.delete(pDevice);
            m_pDevice = null;
			}
	}

  /// <summary>
  /// Returns the wclCore result code unchanged; only a null Radio is rejected, and a disposed Radio
  /// passes its null pointer on.
  /// </summary>
  public unsafe int Unpair(wclBluetoothRadio Radio)
  {
    wcl_int.CwclBluetoothDevice *pThis = m_pDevice;
   if(pThis == null)
      throw new System.ObjectDisposedException(ToString());

    if(Radio == null)
      throw new CwclEInvalidArgument();

    return wclCore.DeviceUnpair(pThis, Radio.m_pRadio);
  }

  /// <summary>
  /// Clearing m_pDevice makes a second call a no-op.
  /// </summary>
  protected unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool Disposing)
  {
    if(Disposing)
    {
    	wcl_int.CwclBluetoothDevice *pDevice;
		wcl_int.CwclBluetoothDevice *p = m_pDevice;
		if(p != null)
		{
	          pDevice = p;
              wclCore.DeviceFree(pDevice);
            wclCore.delete(pDevice);
            m_pDevice = null;
		}
   }
   else
   {
     ReleaseDevice();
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
