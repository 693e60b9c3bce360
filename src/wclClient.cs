/*
 * Wraps a natively allocated client connection block as a Component. The constructor allocates the
 * block, initializes it as a connection and installs three managed callbacks into its event slots.
 * Native code calls DoConnect, DoDisconnect and DoData, which turn the raw arguments into
 * EventArgs and raise OnConnect, OnDisconnect and OnData. Connect and the property getters read
 * through m_pClient and throw ObjectDisposedException once it is null. Both Dispose paths reach
 * FreeNative, which tears the block down once and releases the callback handles.
 */
namespace wcl {
  using System;
  using System.Runtime.InteropServices;
  using System.ComponentModel;

  public sealed partial class wclClient : System.ComponentModel.Component {
    /// <summary>
    /// Null after FreeNative; every public member tests it to detect disposal.
    /// </summary>
    private unsafe wcl_int.CwclClient* m_pClient;
    /// <summary>
    /// Filled by wclCommon.Pin in the constructor and released by Unpin in FreeNative, one handle
    /// per native callback slot.
    /// </summary>
    private GCHandle gch_OnConnect;
    private GCHandle gch_OnDisconnect;
    private GCHandle gch_OnData;

    public wclClient() {
      unsafe {
        m_pClient = (wcl_int.CwclClient*)wclMem.malloc((UInt32)sizeof(wcl_int.CwclClient));
        ClientConnection.InitConnection((wcl_int.CwclCustomClientConnection*)m_pClient);
        // Each delegate wraps an instance method, so native callbacks reach this object; the
        // handle that goes with it is kept until FreeNative.
        m_pClient->FOnConnect = wclCommon.Pin(ref gch_OnConnect, new wcl_int.wclConnectEvent(DoConnect));
        m_pClient->FOnDisconnect = wclCommon.Pin(ref gch_OnDisconnect, new wcl_int.wclNotifyEvent(DoDisconnect));
        m_pClient->FOnData = wclCommon.Pin(ref gch_OnData, new wcl_int.wclDataEvent(DoData));
      }
    }

    private void DoConnect(int iError) {
      wclConnectEventArgs args = new wclConnectEventArgs();
      args.Error = iError;
      raise_OnConnect(this, args);    
      
    }

    private void DoDisconnect() {
      raise_OnDisconnect(this, EventArgs.Empty);

    }

    /// <summary>
    /// Copies dwSize bytes out of the native buffer into a new managed array, so handlers hold
    /// their own copy of the data; with dwSize 0 the array is empty and nothing is copied.
    /// </summary>
    unsafe private void DoData(IntPtr lpBuffer, UInt32 dwSize) {
      wclDataEventArgs args = new wclDataEventArgs();
      args.Size = dwSize;
      args.Data = new Byte[dwSize];
      Marshal.Copy(lpBuffer, args.Data, 0, (int)dwSize);
      raise_OnData(this, args);
 
    }

    private void Destroy() {
      FreeNative();

    }

    private void FreeNative() {
      unsafe {
        // The pointer is copied and the field nulled before teardown, so a second call finds null
        // and does nothing, and public members report disposal from then on.
        wcl_int.CwclClient* pClient = m_pClient;

        if (pClient != null) {
          m_pClient = null;
          ClientConnection.FreeConnection((wcl_int.CwclCustomClientConnection*)pClient);
          wclMem.free(pClient);
          // The handles are released only after the native block has been freed.
          wclCommon.Unpin(ref gch_OnConnect);
          wclCommon.Unpin(ref gch_OnDisconnect);
          wclCommon.Unpin(ref gch_OnData);
        }
      }
    }

    public int Connect() {
     unsafe {
        if (m_pClient == null) {
          throw new System.ObjectDisposedException(this.ToString());
        }
        return wclCommon.wclClientConnect((wcl_int.CwclCustomClientConnection*)m_pClient);
      }
    }

    /// <summary>
    /// Each read returns a new wrapper holding the parameter pointer stored in the client block,
    /// not a copy of the parameters.
    /// </summary>
    public wclClientBluetoothParams BluetoothParams  {
      get {
        unsafe {
          if (m_pClient == null) {
            throw new System.ObjectDisposedException(this.ToString());
          }
          wclClientBluetoothParams retClientBluetoothParams = new wclClientBluetoothParams();
          retClientBluetoothParams.m_pParams = m_pClient->BluetoothParams;
          return retClientBluetoothParams;        
        }
      }
    }
    public UInt32 ConnectTimeout  {
      get {
        unsafe {
          if (m_pClient == null) {
            throw new System.ObjectDisposedException(this.ToString());
          }
          return (UInt32 )m_pClient->ConnectTimeout;
        }
      }
    }
    public wclClientIrDAParams IrDAParams  {
      get {
        unsafe {
          if (m_pClient == null) {
            throw new System.ObjectDisposedException(this.ToString());
          }
          wclClientIrDAParams retClientIrDAParams = new wclClientIrDAParams();
          retClientIrDAParams.m_pParams = m_pClient->IrDAParams;
          return retClientIrDAParams;        
        }
      }
    }
    public wclClientSerialParams SerialParams  {
      get {
        unsafe {
          if (m_pClient == null) {
            throw new System.ObjectDisposedException(this.ToString());
          }
          wclClientSerialParams retClientSerialParams = new wclClientSerialParams();
          retClientSerialParams.m_pParams = m_pClient->SerialParams;
          return retClientSerialParams;        
        }
      }
    }
    public wclClientTransport Transport  {
      get {
        unsafe {
          if (m_pClient == null) {
            throw new System.ObjectDisposedException(this.ToString());
          }
          return (wclClientTransport)m_pClient->Transport;
        }
      }
    }
    public wclClientState State  {
      get {
        unsafe {
          if (m_pClient == null) {
            throw new System.ObjectDisposedException(this.ToString());
          }
          return (wclClientState)m_pClient->State;
        }
      }
    }

    public event EventHandler OnDisconnect;

    /// <summary>
    /// Copying the delegate to a local before the null test keeps a handler removed between test
    /// and call from causing a NullReferenceException.
    /// </summary>
    protected void raise_OnDisconnect(object sender, EventArgs e) {
      EventHandler ev = OnDisconnect;
      if (ev != null)
        ev(sender, e);
    }


    public event wclConnectEventHandler OnConnect;

    protected void raise_OnConnect(object sender, wclConnectEventArgs e) {
      wclConnectEventHandler ev = OnConnect;
      if (ev != null)
        ev(sender, e);
    }

    public event wclDataEventHandler OnData;

    protected void raise_OnData(object sender, wclDataEventArgs e) {
      wclDataEventHandler ev = OnData;
      if (ev != null)
        ev(sender, e);
    }

    /// <summary>
    /// Both branches end in FreeNative; base.Dispose runs in finally, so Component cleanup happens
    /// even if native teardown throws.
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
  }
}
