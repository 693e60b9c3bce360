/*
 * Runs an IrDA device search through a native discovery block and reports it as Component events.
 * The constructor marks the task idle with InProgress set to -1 and installs DoStarted and
 * DoComplete as native callbacks; Discovery and Terminate forward to wclCommon, and Active reports
 * whether InProgress differs from -1. DoComplete copies the native device list into a new
 * wclIrDADevices before raising OnComplete. FreeNative terminates any search, frees the block and
 * releases the callback handles.
 */
namespace wcl {
  using System;
  using System.Runtime.InteropServices;
  using System.ComponentModel;

  public sealed partial class wclIrDADiscovery : Component {
    private unsafe wcl_int.CwclIrDADiscovery* m_pDiscovery = null;
    private GCHandle gch_OnStarted;
    private GCHandle gch_OnComplete;

    public wclIrDADiscovery() {
      unsafe {
        m_pDiscovery = (wcl_int.CwclIrDADiscovery*)wclMem.malloc((UInt32)sizeof(wcl_int.CwclIrDADiscovery));
        // -1 is the idle marker that Active tests; any other value reads as a search in progress.
        m_pDiscovery->m_Task.InProgress = -1;
        m_pDiscovery->FOnStarted = wclCommon.Pin(ref gch_OnStarted, new wcl_int.wclNotifyEvent(DoStarted));
        m_pDiscovery->FOnComplete = wclCommon.Pin(ref gch_OnComplete, new wcl_int.wclIrDACompleteEvent(DoComplete));
      }
    }

    unsafe private void DoComplete(wcl_int.CwclIrDADevices* pDevices) {
      wclIrDACompleteEventArgs args = new wclIrDACompleteEventArgs();
      args.Devices = null;
      // A null native list leaves args.Devices null, so handlers check it before use; otherwise
      // handlers get their own copy of the list.
      if (pDevices != null) {
        wclIrDADevices retwclIrDADevices = new wclIrDADevices();
        args.Devices = retwclIrDADevices;
        wclCommon.wclIrDADevicesAssign(retwclIrDADevices.m_pDevices, pDevices);
      }
      raise_OnComplete(this, args);

    }

    private void DoStarted() {
      raise_OnStarted(this, EventArgs.Empty);

    }

    private void Destroy() {
      FreeNative();

    }

    private void FreeNative() {
      unsafe {
        wcl_int.CwclIrDADiscovery* pDiscovery = m_pDiscovery;

        if (pDiscovery != null) {
          // a running query ends as terminated
          wclCommon.wclIrDADiscoveryTerminate(pDiscovery);
          // The field is nulled before the block is freed, so members called afterwards throw
          // ObjectDisposedException.
          m_pDiscovery = null;
          wclMem.free(pDiscovery);
          wclCommon.Unpin(ref gch_OnStarted);
          wclCommon.Unpin(ref gch_OnComplete);
        }
      }
    }

    /// <summary>
    /// Both branches reach FreeNative; base.Dispose runs in finally, so Component cleanup happens
    /// even if termination throws.
    /// </summary>
    protected override sealed void Dispose(bool disposing) {
      if (disposing) {
        try {
          Destroy();
        } finally {
          base.Dispose(true);
        }
      } else {
        try {
          FreeNative();
        } finally {
          base.Dispose(false);
        }
      }
    }

    public int Discovery() {
      unsafe {
        wcl_int.CwclIrDADiscovery* pDiscovery = m_pDiscovery;
        if (pDiscovery == null) {
          throw new System.ObjectDisposedException(this.ToString());
        }
        return wclCommon.wclIrDADiscoveryDiscovery(pDiscovery);
      }
    }
    public int Terminate() {
      unsafe {
        wcl_int.CwclIrDADiscovery* pDiscovery = m_pDiscovery;
        if (pDiscovery == null) {
          throw new System.ObjectDisposedException(this.ToString());
        }
        return wclCommon.wclIrDADiscoveryTerminate(pDiscovery);
      }
    }
    public Boolean Active {
     [return: MarshalAs(UnmanagedType.U1)]
     get {
       unsafe {
          wcl_int.CwclIrDADiscovery* pDiscovery = m_pDiscovery;
          if (pDiscovery == null) {
            throw new System.ObjectDisposedException(this.ToString());
          }
          // Example: InProgress -1 gives false; 0 or any other value gives true.
          if (pDiscovery->m_Task.InProgress == -1) {
            return false;
          } else {
            return true;
          }
        }
        }
      }
    public event wclIrDACompleteEventHandler OnComplete;
    protected void raise_OnComplete(object sender, wclIrDACompleteEventArgs e) {
      wclIrDACompleteEventHandler ev = OnComplete;
      if (ev != null)
        ev(sender, e);
    }
    public event EventHandler OnStarted;
    protected void raise_OnStarted(object sender, EventArgs e) {
      EventHandler ev = OnStarted;
      if (ev != null)
        ev(sender, e);
    }
  } //wclIrDADiscovery
}
