/*
 * Owns one native IrDA device record, allocated and passed through wclIrDACreateItem in the
 * constructor. Assign copies another device's record into this one; both must be live and the
 * argument non-null. Both Dispose paths free the record through FreeNative, which nulls the
 * pointer so later Assign calls throw ObjectDisposedException.
 */
namespace wcl {
  using System;

  public sealed partial class wclIrDADevice : IDisposable {
    internal unsafe wcl_int.CwclIrDADevice* m_pDevice = null;

    public wclIrDADevice() {
      unsafe {
        m_pDevice = wclCommon.wclIrDACreateItem((wcl_int.CwclIrDADevice*)wclMem.malloc((UInt32)sizeof(wcl_int.CwclIrDADevice)));
      }
    }

    private void Destroy() {
      FreeNative();
    }

    /// <summary>
    /// A second call finds null and does nothing.
    /// </summary>
    private void FreeNative() {
      unsafe {
        wcl_int.CwclIrDADevice* pDevice = m_pDevice;

        if (pDevice != null) {
          wclMem.free(pDevice);
          m_pDevice = null;
        }
      }
    }

    public void Assign(wclIrDADevice Device) {
      unsafe {
        wcl_int.CwclIrDADevice* pDevice = m_pDevice;

        if (pDevice == null) {
          throw new System.ObjectDisposedException(this.ToString());
        }
        if (Device == null) {
          throw new CwclEInvalidArgument();
        }
        wclCommon.wclIrDADeviceAssign(pDevice, Device.m_pDevice);
      }
    }

    protected void Dispose(bool disposing) {
      if (disposing) {
        FreeNative();
      } else {
        FreeNative();
      }
    }

    public void Dispose() {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }
  } //wclIrDADevice
}
