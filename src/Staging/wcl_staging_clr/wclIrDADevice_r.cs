namespace wcl {
  using System;

  public sealed partial class wclIrDADevice : IDisposable {
    internal unsafe wcl_int.CwclIrDADevice* m_pDevice = null;

    private void Destroy() {
      DebugDispose();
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
        DebugDispose();
      } else {
        DebugDispose();
      }
    }

    public void Dispose() {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }
  } //wclIrDADevice
}
