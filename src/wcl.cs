using System.Runtime.CompilerServices;
using Microsoft.VisualC;
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using wcl.wcl_int;
using System.Runtime.InteropServices;

[assembly: AssemblyVersion("6.5.11.0")]
namespace wcl
{
    public sealed partial class wclOPPClient : Component
    {
        #pragma warning disable 169
        /// <summary>
        /// The native object, in unmanaged memory. It is null once freed, and every member checks
        /// it and throws ObjectDisposedException.
        /// </summary>
        private unsafe CwclOPPClient* m_pClient;
        #pragma warning restore 169

        /// <summary>
        /// Each handle keeps a handler's delegate alive while the native object holds its IntPtr;
        /// FreeGlobals releases them.
        /// </summary>
        private GCHandle gch_OnConnect = new GCHandle();
        private GCHandle gch_OnDisconnect = new GCHandle();
        private GCHandle gch_OnOBEXConnect = new GCHandle();
        private GCHandle gch_OnOBEXDisconnect = new GCHandle();
        private GCHandle gch_OnOBEXPutComplete = new GCHandle();
        private GCHandle gch_OnOBEXProgress = new GCHandle();
        private GCHandle gch_OnOBEXGetComplete = new GCHandle();

        /// <summary>
        /// Creates the client: its native object, with the handlers of its events.
        /// </summary>
        public unsafe wclOPPClient()
        {
            // The block is the 208 bytes of a CwclCustomOBEXClient, since the OPP client is
            // exactly one.
            m_pClient = (CwclOPPClient*)wclCore.@new((UInt32)sizeof(CwclOPPClient));
            CwclCustomOBEXClient* Temp = (CwclCustomOBEXClient*)m_pClient;
            // Whatever Init leaves in the handler fields is replaced by the assignments below.
            ClientOBEX.CwclCustomOBEXClient_Init(Temp);
            // Pin stores the handle in the field so that FreeGlobals can release it, and returns
            // the IntPtr the native side keeps.
            Temp->Connection.FOnConnect = wclCommon.Pin(ref gch_OnConnect, new wclConnectEvent(DoConnect));
            Temp->Connection.FOnDisconnect = wclCommon.Pin(ref gch_OnDisconnect, new wclNotifyEvent(DoDisconnect));
            Temp->FOnOBEXConnect = wclCommon.Pin(ref gch_OnOBEXConnect, new wclConnectEvent(DoOBEXConnect));
            Temp->FOnOBEXDisconnect = wclCommon.Pin(ref gch_OnOBEXDisconnect, new wclNotifyEvent(DoOBEXDisconnect));
            Temp->FOnOBEXPutComplete = wclCommon.Pin(ref gch_OnOBEXPutComplete, new wclConnectEvent(DoOBEXPutComplete));
            Temp->FOnOBEXProgress = wclCommon.Pin(ref gch_OnOBEXProgress, new wclOBEXProgressEvent(DoOBEXProgress));
            Temp->FOnOBEXGetComplete = wclCommon.Pin(ref gch_OnOBEXGetComplete, new wclOBEXGetCompleteEvent(DoOBEXGetComplete));
        }

        /// <summary>
        /// Handler method for event - OnConnect
        /// </summary>
        private void DoConnect(int iError)
        {
            wclConnectEventArgs e = new wclConnectEventArgs();
            e.Error = iError;
            raise_OnConnect(this, e);
        }

        /// <summary>
        /// Handler method for event - OnDisconnect
        /// </summary>
        private void DoDisconnect()
        {
            raise_OnDisconnect(this, EventArgs.Empty);
        }

        /// <summary>
        /// Handler method for event - OnOBEXConnect
        /// </summary>
        private void DoOBEXConnect(int iError)
        {
            wclConnectEventArgs e = new wclConnectEventArgs();
            e.Error = iError;
            raise_OnOBEXConnect(this, e);
        }

        /// <summary>
        /// Handler method for event - OnOBEXDisconnect
        /// </summary>
        private void DoOBEXDisconnect()
        {
            raise_OnOBEXDisconnect(this, EventArgs.Empty);
        }

        /// <summary>
        /// Handler method for event - OnOBEXPutComplete
        /// </summary>
        private void DoOBEXPutComplete(int iError)
        {
            wclConnectEventArgs e = new wclConnectEventArgs();
            e.Error = iError;
            raise_OnOBEXPutComplete(this, e);
        }

        /// <summary>
        /// Handler method for event - OnOBEXProgress
        /// </summary>
        private void DoOBEXProgress(UInt32 dwPosition, UInt32 dwSize)
        {
            wclOBEXProgressEventArgs e = new wclOBEXProgressEventArgs();
            e.Position = dwPosition;
            e.Size = dwSize;
            raise_OnOBEXProgress(this, e);
        }

        /// <summary>
        /// Handler method for event - OnOBEXGetComplete
        /// </summary>
        private unsafe void DoOBEXGetComplete(int iError, CwclStream* pStream)
        {
            wclOBEXGetCompleteEventArgs e = new wclOBEXGetCompleteEventArgs();
            e.Error = iError;
            // Copies pStream to Stream.
            if (pStream == null)
            {
                // A null stream from the native side gives a null Stream, not an empty one.
                e.Stream = null;
            }
            else
            {
                // The bytes are copied into a managed array, so the stream stays valid after the
                // native data is freed. A size of 0 gives an empty stream.
                e.Stream = new MemoryStream(new ReadOnlySpan<byte>(pStream->Data.m_pData, pStream->Data.m_nSize).ToArray());
            }
            raise_OnOBEXGetComplete(this, e);
        }

        /// <summary>
        /// Deletes unmanaged objects.
        /// </summary>
        private void Delete()
        {
            // Disposal by the user and finalization do the same work.
            this.FreeGlobals();
        }

        /// <summary>
        /// Frees the native object and the handlers' handles.
        /// </summary>
        private unsafe void FreeGlobals()
        {
            CwclOPPClient* Temp = m_pClient;
            // A second call returns here, so disposing twice is harmless.
            if (Temp == null)
            {
                return;
            }
            // The field is cleared first, so later calls throw ObjectDisposedException instead of
            // reaching freed memory.
            m_pClient = null;
            // What the client holds is released before its block is freed.
            ClientOBEX.CwclCustomOBEXClient_Free((CwclCustomOBEXClient*)Temp);
            wclCore.delete(Temp);
            // The handles are released only after the native object is gone, so no callback can
            // reach a collected delegate through it.
            wclCommon.Unpin(ref gch_OnConnect);
            wclCommon.Unpin(ref gch_OnDisconnect);
            wclCommon.Unpin(ref gch_OnOBEXConnect);
            wclCommon.Unpin(ref gch_OnOBEXDisconnect);
            wclCommon.Unpin(ref gch_OnOBEXPutComplete);
            wclCommon.Unpin(ref gch_OnOBEXProgress);
            wclCommon.Unpin(ref gch_OnOBEXGetComplete);
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        /// <param name="disposing"></param>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Calls Delete method if the Dispose is called by user.
            if (disposing)
            {
                // base.Dispose runs even if freeing throws.
                try
                {
                    this.Delete(); // Deletes unmanaged objects.
                }
                finally
                {
                    base.Dispose(true);
                }
                return;
            }

            // Other clean up.

            try
            {
                // Disposal by the user goes through Delete, but both paths end in FreeGlobals.
                this.FreeGlobals(); // Destroys global objects.
            }
            finally
            {
                base.Dispose(false);
            }
        }

        /// <summary>
        /// Performs the client connection.
        /// </summary>
        public unsafe Int32 Connect()
        {
            CwclOPPClient* Temp = m_pClient;
            if (Temp == null)
            {
                throw new ObjectDisposedException(ToString());
            }

            // The client starts with its connection, so the same address serves as the connection.
            return (ClientConnection.CreateConnection((CwclCustomClientConnection*)Temp));
        }

        /// <summary>
        /// Closes the OBEX session.
        /// </summary>
        unsafe public Int32 CloseOBEXSession()
        {
            CwclOPPClient* Temp = m_pClient;
            if (Temp == null)
            {
                throw new ObjectDisposedException(ToString());
            }

            return ClientOBEX.CwclCustomOBEXClient_CloseOBEXSession((CwclCustomOBEXClient*)Temp);
        }

        /// <summary>
        /// Opens the OBEX session.
        /// </summary>
        unsafe public Int32 OpenOBEXSession()
        {
            CwclOPPClient* Temp = m_pClient;
            if (Temp == null)
            {
                throw new ObjectDisposedException(ToString());
            }

            return ClientOBEX.CwclCustomOBEXClient_OpenOBEXSession((CwclCustomOBEXClient*)Temp);
        }

        /// <summary>
        /// Gets an object from the remote device.
        /// </summary>
        /// <param name="ObjectName">
        /// The name of the requested object.
        /// </param>
        public Int32 Get(String ObjectName)
        {
            // An empty ObjectType asks for the object without a type.
            return (Get(ObjectName, ""));
        }

        /// <summary>
        /// Gets an object of a type from the remote device.
        /// </summary>
        /// <param name="ObjectName">
        /// The name of the requested object.
        /// </param>
        /// <param name="ObjectType">
        /// The type of the requested object.
        /// </param>
        public unsafe Int32 Get(String ObjectName, String ObjectType)
        {
            // Every member reads m_pClient once and works on that copy.
            CwclOPPClient* Temp = m_pClient;
            if (Temp == null)
            {
                throw new ObjectDisposedException(ToString());
            }

            return ClientOBEX.CwclCustomOBEXClient_Get((CwclCustomOBEXClient*)Temp, ObjectName, ObjectType);
        }

        /// <summary>
        /// Contains the bluetooth parameters.
        /// This parameters are used only for Bluetooth transports.
        /// </summary>
        unsafe public wclClientBluetoothParams BluetoothParams
        {
            get
            {
                if (m_pClient == null)
                {
                    throw new ObjectDisposedException(ToString());
                }
                wclClientBluetoothParams Result = new wclClientBluetoothParams();
                // The wrapper points into the client's native parameters rather than copying them,
                // so changes through it reach the client. It is valid only until the client is
                // disposed.
                Result.m_pParams = ((CwclCustomOBEXClient*)m_pClient)->Connection.BluetoothParams;
                return Result;
            }
        }

        /// <summary>
        /// Contains a connect timeout value.
        /// </summary>
        unsafe public UInt32 ConnectTimeout
        {
            get
            {
                CwclOPPClient* Temp = m_pClient;
                if (Temp == null)
                {
                    throw new ObjectDisposedException(ToString());
                }
                // The native value is an int; a negative one reads as a large number, so -1
                // becomes 4294967295.
                return (UInt32)((CwclCustomOBEXClient*)Temp)->Connection.ConnectTimeout;
            }
        }

        /// <summary>
        /// Contains an IrDA params.
        /// This parameters are used only for an Infrared transport.
        /// </summary>
        unsafe public wclClientIrDAParams IrDAParams
        {
            get
            {
                if (m_pClient == null)
                {
                    throw new ObjectDisposedException(ToString());
                }
                wclClientIrDAParams Result = new wclClientIrDAParams();
                Result.m_pParams = ((CwclCustomOBEXClient*)m_pClient)->Connection.IrDAParams;
                return Result;
            }
        }

        /// <summary>
        /// Contains serial params.
        /// This parameters are used only for a serial transport.
        /// </summary>
        unsafe public wclClientSerialParams SerialParams
        {
            get
            {
                if (m_pClient == null)
                {
                    throw new ObjectDisposedException(ToString());
                }
                wclClientSerialParams Result = new wclClientSerialParams();
                Result.m_pParams = ((CwclCustomOBEXClient*)m_pClient)->Connection.SerialParams;
                return Result;
            }
        }

        /// <summary>
        /// Contains a transport layer.
        /// See the wclClientTransport enumeration for more information.
        /// </summary>
        unsafe public wclClientTransport Transport
        {
            get
            {
                CwclOPPClient* Temp = m_pClient;
                if (Temp == null)
                {
                    throw new ObjectDisposedException(ToString());
                }
                // The raw native value is cast, so an undefined number passes through unchanged.
                return (wclClientTransport)((CwclCustomOBEXClient*)Temp)->Connection.Transport;
            }
        }

        /// <summary>
        /// Contains a current commection state.
        /// See the wclClientState enumeration for more information.
        /// </summary>
        unsafe public wclClientState State
        {
            get
            {
                CwclOPPClient* Temp = m_pClient;
                if (Temp == null)
                {
                    throw new ObjectDisposedException(ToString());
                }
                return (wclClientState)((CwclCustomOBEXClient*)Temp)->Connection.State;
            }
        }

        /// <summary>
        /// Contains a current OBEX operation.
        /// See the wclOBEXOperation enumeration for more information.
        /// </summary>
        unsafe public wclOBEXOperation OBEXOperation
        {
            get
            {
                CwclOPPClient* Temp = m_pClient;
                if (Temp == null)
                {
                    throw new ObjectDisposedException(ToString());
                }
                return (wclOBEXOperation)((CwclCustomOBEXClient*)Temp)->OBEXOperation;
            }
        }

        /// <summary>
        /// Contains a current OBEX state.
        /// See the wclOBEXState enumeration for more information.
        /// </summary>
        unsafe public wclOBEXState OBEXState
        {
            get
            {
                CwclOPPClient* Temp = m_pClient;
                if (Temp == null)
                {
                    throw new ObjectDisposedException(ToString());
                }
                return (wclOBEXState)((CwclCustomOBEXClient*)Temp)->OBEXState;
            }
        }

        /// <summary>
        /// Contains OBEXParams.
        /// </summary>
        unsafe public wclClientOBEXParams OBEXParams
        {
            get
            {
                if (m_pClient == null)
                {
                    throw new ObjectDisposedException(ToString());
                }
                wclClientOBEXParams Result = new wclClientOBEXParams();
                // Like the other parameter wrappers, it points into the native object and must not
                // outlive it.
                Result.m_pParams = ((CwclCustomOBEXClient*)m_pClient)->OBEXParams;
                return Result;
            }
        }

        /// <summary>
        /// This event occurs when the session connection terminates.
        /// </summary>
        public event EventHandler OnDisconnect;

        [SpecialName]
        protected void raise_OnDisconnect(Object sender, EventArgs e)
        {
            // The handler is copied first, so an unsubscribe between the check and the call cannot
            // leave a null delegate.
            EventHandler temp = OnDisconnect;
            if (temp != null)
            {
                temp(sender, e);
            }
        }

        /// <summary>
        /// Fires when the connection to a server is succeeded or failed.
        /// </summary>
        public event wclConnectEventHandler OnConnect;

        [SpecialName]
        protected void raise_OnConnect(Object sender, wclConnectEventArgs e)
        {
            wclConnectEventHandler temp = OnConnect;
            if (temp != null)
            {
                temp(sender, e);
            }
        }

        /// <summary>
        /// Fires when the OBEX connection established or failed.
        /// </summary>
        public event wclConnectEventHandler OnOBEXConnect;

        [SpecialName]
        protected void raise_OnOBEXConnect(Object sender, wclConnectEventArgs e)
        {
            wclConnectEventHandler temp = OnOBEXConnect;
            if (temp != null)
            {
                temp(sender, e);
            }
        }

        /// <summary>
        /// This event occurs when the OBEX session terminates.
        /// </summary>
        public event EventHandler OnOBEXDisconnect;

        [SpecialName]
        protected void raise_OnOBEXDisconnect(Object sender, EventArgs e)
        {
            EventHandler temp = OnOBEXDisconnect;
            if (temp != null)
            {
                temp(sender, e);
            }
        }

        /// <summary>
        /// Fires when the Put operation completed.
        /// </summary>
        public event wclConnectEventHandler OnOBEXPutComplete;

        [SpecialName]
        protected void raise_OnOBEXPutComplete(Object sender, wclConnectEventArgs e)
        {
            wclConnectEventHandler temp = OnOBEXPutComplete;
            if (temp != null)
            {
                temp(sender, e);
            }
        }

        /// <summary>
        /// Fires when a Put or Get operation in progress.
        /// </summary>
        public event wclOBEXProgressEventHandler OnOBEXProgress;

        [SpecialName]
        protected void raise_OnOBEXProgress(Object sender, wclOBEXProgressEventArgs e)
        {
            wclOBEXProgressEventHandler temp = OnOBEXProgress;
            if (temp != null)
            {
                temp(sender, e);
            }
        }

        /// <summary>
        /// Fires when the Get operation completed.
        /// </summary>
        public event wclOBEXGetCompleteEventHandler OnOBEXGetComplete;

        [SpecialName]
        protected void raise_OnOBEXGetComplete(Object sender, wclOBEXGetCompleteEventArgs e)
        {
            wclOBEXGetCompleteEventHandler temp = OnOBEXGetComplete;
            if (temp != null)
            {
                temp(sender, e);
            }
        }
    }

    /// <summary>
    /// Objects is null when the native side passes no list.
    /// </summary>
    public sealed class wclOBEXDirCompleteEventArgs : EventArgs
    {
        public wclFileSystemObjects Objects;
        public Int32 Error;
        public wclOBEXDirCompleteEventArgs()
        {
        }
    }

    public sealed partial class wclFTPClient : Component
    {
        #pragma warning disable 169
        /// <summary>
        /// Null once freed; members check it and throw ObjectDisposedException, as in wclOPPClient.
        /// </summary>
        private unsafe CwclFTPClient* m_pClient;
        #pragma warning restore 169

        private GCHandle gch_OnConnect = new GCHandle();
        private GCHandle gch_OnDisconnect = new GCHandle();
        private GCHandle gch_OnOBEXConnect = new GCHandle();
        private GCHandle gch_OnOBEXDisconnect = new GCHandle();
        private GCHandle gch_OnOBEXPutComplete = new GCHandle();
        private GCHandle gch_OnOBEXProgress = new GCHandle();
        /// <summary>
        /// The four FTP-only handlers keep their delegates alive just like the OBEX handlers above.
        /// </summary>
        private GCHandle gch_OnOBEXDeleteComplete = new GCHandle();
        private GCHandle gch_OnOBEXDirComplete = new GCHandle();
        private GCHandle gch_OnOBEXGetComplete = new GCHandle();
        private GCHandle gch_OnOBEXMakeDirComplete = new GCHandle();
        private GCHandle gch_OnOBEXSetPathComplete = new GCHandle();

        /// <summary>
        /// Creates the client: its native object, with the handlers of its events.
        /// </summary>
        public unsafe wclFTPClient()
        {
            // The 240-byte block holds the OBEX client in its first 208 bytes and the FTP handlers
            // after them.
            m_pClient = (CwclFTPClient*)wclCore.@new((UInt32)sizeof(CwclFTPClient));
            CwclCustomOBEXClient* Temp = (CwclCustomOBEXClient*)m_pClient;
            // The OBEX handler fields are written after Init, as in wclOPPClient.
            ClientOBEX.CwclCustomOBEXClient_Init(Temp);
            Temp->Connection.FOnConnect = wclCommon.Pin(ref gch_OnConnect, new wclConnectEvent(DoConnect));
            Temp->Connection.FOnDisconnect = wclCommon.Pin(ref gch_OnDisconnect, new wclNotifyEvent(DoDisconnect));
            Temp->FOnOBEXConnect = wclCommon.Pin(ref gch_OnOBEXConnect, new wclConnectEvent(DoOBEXConnect));
            Temp->FOnOBEXDisconnect = wclCommon.Pin(ref gch_OnOBEXDisconnect, new wclNotifyEvent(DoOBEXDisconnect));
            Temp->FOnOBEXPutComplete = wclCommon.Pin(ref gch_OnOBEXPutComplete, new wclConnectEvent(DoOBEXPutComplete));
            Temp->FOnOBEXProgress = wclCommon.Pin(ref gch_OnOBEXProgress, new wclOBEXProgressEvent(DoOBEXProgress));
            Temp->FOnOBEXGetComplete = wclCommon.Pin(ref gch_OnOBEXGetComplete, new wclOBEXGetCompleteEvent(DoOBEXGetComplete));
            // The same address as Temp, typed to reach the fields past 208.
            CwclFTPClient* Client = m_pClient;
            Client->FOnOBEXDeleteComplete = wclCommon.Pin(ref gch_OnOBEXDeleteComplete, new wclConnectEvent(DoOBEXDeleteComplete));
            Client->FOnOBEXDirComplete = wclCommon.Pin(ref gch_OnOBEXDirComplete, new wclOBEXDirCompleteEvent(DoOBEXDirComplete));
            Client->FOnOBEXMakeDirComplete = wclCommon.Pin(ref gch_OnOBEXMakeDirComplete, new wclConnectEvent(DoOBEXMakeDirComplete));
            Client->FOnOBEXSetPathComplete = wclCommon.Pin(ref gch_OnOBEXSetPathComplete, new wclConnectEvent(DoOBEXSetPathComplete));
        }

        /// <summary>
        /// Handler method for event - OnConnect
        /// </summary>
        private void DoConnect(int iError)
        {
            wclConnectEventArgs e = new wclConnectEventArgs();
            e.Error = iError;
            raise_OnConnect(this, e);
        }

        /// <summary>
        /// Handler method for event - OnDisconnect
        /// </summary>
        private void DoDisconnect()
        {
            raise_OnDisconnect(this, EventArgs.Empty);
        }

        /// <summary>
        /// Handler method for event - OnOBEXConnect
        /// </summary>
        private void DoOBEXConnect(int iError)
        {
            wclConnectEventArgs e = new wclConnectEventArgs();
            e.Error = iError;
            raise_OnOBEXConnect(this, e);
        }

        /// <summary>
        /// Handler method for event - OnOBEXDisconnect
        /// </summary>
        private void DoOBEXDisconnect()
        {
            raise_OnOBEXDisconnect(this, EventArgs.Empty);
        }

        /// <summary>
        /// Handler method for event - OnOBEXPutComplete
        /// </summary>
        private void DoOBEXPutComplete(int iError)
        {
            wclConnectEventArgs e = new wclConnectEventArgs();
            e.Error = iError;
            raise_OnOBEXPutComplete(this, e);
        }

        /// <summary>
        /// Handler method for event - OnOBEXProgress
        /// </summary>
        private void DoOBEXProgress(UInt32 dwPosition, UInt32 dwSize)
        {
            wclOBEXProgressEventArgs e = new wclOBEXProgressEventArgs();
            e.Position = dwPosition;
            e.Size = dwSize;
            raise_OnOBEXProgress(this, e);
        }

        /// <summary>
        /// Handler method for event - OnOBEXGetComplete
        /// </summary>
        private unsafe void DoOBEXGetComplete(int iError, CwclStream* pStream)
        {
            wclOBEXGetCompleteEventArgs e = new wclOBEXGetCompleteEventArgs();
            e.Error = iError;
            // Copies pStream to Stream.
            if (pStream == null)
            {
                e.Stream = null;
            }
            else
            {
                // The copy outlives the native buffer; a null stream gives a null Stream.
                e.Stream = new MemoryStream(new ReadOnlySpan<byte>(pStream->Data.m_pData, pStream->Data.m_nSize).ToArray());
            }
            raise_OnOBEXGetComplete(this, e);
        }

        /// <summary>
        /// Handler method for event - OnOBEXDeleteComplete
        /// </summary>
        private void DoOBEXDeleteComplete(int iError)
        {
            wclConnectEventArgs e = new wclConnectEventArgs();
            e.Error = iError;
            raise_OnOBEXDeleteComplete(this, e);
        }

        /// <summary>
        /// Handler method for event - OnOBEXDirComplete
        /// </summary>
        private unsafe void DoOBEXDirComplete(CwclFileSystemObjects* pObjects, int iError)
        {
            wclOBEXDirCompleteEventArgs e = new wclOBEXDirCompleteEventArgs();
            e.Error = iError;
            // Copies pObjects to Objects.
            if (pObjects == null)
            {
                // A null native list gives null Objects, not an empty collection.
                e.Objects = null;
            }
            else
            {
                wclFileSystemObjects Objects = new wclFileSystemObjects();
                e.Objects = Objects;
                // The entries are copied into the managed collection, so e.Objects stays valid
                // after the native list is freed.
                FileSystemObjectsHelper.CopyObjects(Objects.m_pObjects, pObjects);
            }
            raise_OnOBEXDirComplete(this, e);
        }

        /// <summary>
        /// Handler method for event - OnOBEXMakeDirComplete
        /// </summary>
        private void DoOBEXMakeDirComplete(int iError)
        {
            wclConnectEventArgs e = new wclConnectEventArgs();
            e.Error = iError;
            raise_OnOBEXMakeDirComplete(this, e);
        }

        /// <summary>
        /// Handler method for event - OnOBEXSetPathComplete
        /// </summary>
        private void DoOBEXSetPathComplete(int iError)
        {
            wclConnectEventArgs e = new wclConnectEventArgs();
            e.Error = iError;
            raise_OnOBEXSetPathComplete(this, e);
        }

        /// <summary>
        /// Deletes unmanaged objects.
        /// </summary>
        private void Delete()
        {
            this.FreeGlobals();
        }

        /// <summary>
        /// Frees the native object and the handlers' handles.
        /// </summary>
        private unsafe void FreeGlobals()
        {
            CwclFTPClient* Temp = m_pClient;
            // Repeated disposal returns here.
            if (Temp == null)
            {
                return;
            }
            // The field is cleared first, so members throw ObjectDisposedException instead of
            // reaching freed memory.
            m_pClient = null;
            wclCommon.Unpin(ref gch_OnOBEXDeleteComplete);
            wclCommon.Unpin(ref gch_OnOBEXDirComplete);
            wclCommon.Unpin(ref gch_OnOBEXMakeDirComplete);
            wclCommon.Unpin(ref gch_OnOBEXSetPathComplete);
            // What the client holds is released before its 240-byte block is freed.
            ClientOBEX.CwclCustomOBEXClient_Free((CwclCustomOBEXClient*)Temp);
            wclCore.delete(Temp);
            wclCommon.Unpin(ref gch_OnConnect);
            wclCommon.Unpin(ref gch_OnDisconnect);
            wclCommon.Unpin(ref gch_OnOBEXConnect);
            wclCommon.Unpin(ref gch_OnOBEXDisconnect);
            wclCommon.Unpin(ref gch_OnOBEXPutComplete);
            wclCommon.Unpin(ref gch_OnOBEXProgress);
            wclCommon.Unpin(ref gch_OnOBEXGetComplete);
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        /// <param name="disposing"></param>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Calls Delete method if the Dispose is called by user.
            if (disposing)
            {
                // base.Dispose runs even if freeing throws.
                try
                {
                    this.Delete(); // Deletes unmanaged objects.
                }
                finally
                {
                    base.Dispose(true);
                }
                return;
            }

            // Other clean up.

            try
            {
                // Both disposal paths end in FreeGlobals.
                this.FreeGlobals(); // Destroys global objects.
            }
            finally
            {
                base.Dispose(false);
            }
        }

        /// <summary>
        /// Performs the client connection.
        /// </summary>
        public unsafe Int32 Connect()
        {
            CwclFTPClient* Temp = m_pClient;
            if (Temp == null)
            {
                throw new ObjectDisposedException(ToString());
            }

            // The FTP client starts with its connection, so its address serves as the connection.
            return (ClientConnection.CreateConnection((CwclCustomClientConnection*)Temp));
        }

        /// <summary>
        /// Closes the OBEX session.
        /// </summary>
        unsafe public Int32 CloseOBEXSession()
        {
            CwclFTPClient* Temp = m_pClient;
            if (Temp == null)
            {
                throw new ObjectDisposedException(ToString());
            }

            return ClientOBEX.CwclCustomOBEXClient_CloseOBEXSession((CwclCustomOBEXClient*)Temp);
        }

        /// <summary>
        /// Opens the OBEX session.
        /// </summary>
        unsafe public Int32 OpenOBEXSession()
        {
            CwclFTPClient* Temp = m_pClient;
            if (Temp == null)
            {
                throw new ObjectDisposedException(ToString());
            }

            return ClientOBEX.CwclCustomOBEXClient_OpenOBEXSession((CwclCustomOBEXClient*)Temp);
        }

        /// <summary>
        /// Gets an object from the remote device.
        /// </summary>
        /// <param name="ObjectName">
        /// The name of the requested object.
        /// </param>
        public Int32 Get(String ObjectName)
        {
            // An empty ObjectType asks for the object without a type.
            return (Get(ObjectName, ""));
        }

        /// <summary>
        /// Gets an object of a type from the remote device.
        /// </summary>
        /// <param name="ObjectName">
        /// The name of the requested object.
        /// </param>
        /// <param name="ObjectType">
        /// The type of the requested object.
        /// </param>
        public unsafe Int32 Get(String ObjectName, String ObjectType)
        {
            CwclFTPClient* Temp = m_pClient;
            if (Temp == null)
            {
                throw new ObjectDisposedException(ToString());
            }

            return ClientOBEX.CwclCustomOBEXClient_Get((CwclCustomOBEXClient*)Temp, ObjectName, ObjectType);
        }

        /// <summary>
        /// Contains the bluetooth parameters.
        /// This parameters are used only for Bluetooth transports.
        /// </summary>
        unsafe public wclClientBluetoothParams BluetoothParams
        {
            get
            {
                if (m_pClient == null)
                {
                    throw new ObjectDisposedException(ToString());
                }
                wclClientBluetoothParams Result = new wclClientBluetoothParams();
                // The wrapper points into the native parameters and is valid only until disposal.
                Result.m_pParams = ((CwclCustomOBEXClient*)m_pClient)->Connection.BluetoothParams;
                return Result;
            }
        }

        /// <summary>
        /// Contains a connect timeout value.
        /// </summary>
        unsafe public UInt32 ConnectTimeout
        {
            get
            {
                CwclFTPClient* Temp = m_pClient;
                if (Temp == null)
                {
                    throw new ObjectDisposedException(ToString());
                }
                // A negative native value reads as a large unsigned one.
                return (UInt32)((CwclCustomOBEXClient*)Temp)->Connection.ConnectTimeout;
            }
        }

        /// <summary>
        /// Contains an IrDA params.
        /// This parameters are used only for an Infrared transport.
        /// </summary>
        unsafe public wclClientIrDAParams IrDAParams
        {
            get
            {
                if (m_pClient == null)
                {
                    throw new ObjectDisposedException(ToString());
                }
                wclClientIrDAParams Result = new wclClientIrDAParams();
                Result.m_pParams = ((CwclCustomOBEXClient*)m_pClient)->Connection.IrDAParams;
                return Result;
            }
        }

        /// <summary>
        /// Contains serial params.
        /// This parameters are used only for a serial transport.
        /// </summary>
        unsafe public wclClientSerialParams SerialParams
        {
            get
            {
                if (m_pClient == null)
                {
                    throw new ObjectDisposedException(ToString());
                }
                wclClientSerialParams Result = new wclClientSerialParams();
                Result.m_pParams = ((CwclCustomOBEXClient*)m_pClient)->Connection.SerialParams;
                return Result;
            }
        }

        /// <summary>
        /// Contains a transport layer.
        /// See the wclClientTransport enumeration for more information.
        /// </summary>
        unsafe public wclClientTransport Transport
        {
            get
            {
                CwclFTPClient* Temp = m_pClient;
                if (Temp == null)
                {
                    throw new ObjectDisposedException(ToString());
                }
                return (wclClientTransport)((CwclCustomOBEXClient*)Temp)->Connection.Transport;
            }
        }

        /// <summary>
        /// Contains a current commection state.
        /// See the wclClientState enumeration for more information.
        /// </summary>
        unsafe public wclClientState State
        {
            get
            {
                CwclFTPClient* Temp = m_pClient;
                if (Temp == null)
                {
                    throw new ObjectDisposedException(ToString());
                }
                return (wclClientState)((CwclCustomOBEXClient*)Temp)->Connection.State;
            }
        }

        /// <summary>
        /// Contains a current OBEX operation.
        /// See the wclOBEXOperation enumeration for more information.
        /// </summary>
        unsafe public wclOBEXOperation OBEXOperation
        {
            get
            {
                CwclFTPClient* Temp = m_pClient;
                if (Temp == null)
                {
                    throw new ObjectDisposedException(ToString());
                }
                return (wclOBEXOperation)((CwclCustomOBEXClient*)Temp)->OBEXOperation;
            }
        }

        /// <summary>
        /// Contains a current OBEX state.
        /// See the wclOBEXState enumeration for more information.
        /// </summary>
        unsafe public wclOBEXState OBEXState
        {
            get
            {
                CwclFTPClient* Temp = m_pClient;
                if (Temp == null)
                {
                    throw new ObjectDisposedException(ToString());
                }
                return (wclOBEXState)((CwclCustomOBEXClient*)Temp)->OBEXState;
            }
        }

        /// <summary>
        /// Contains OBEXParams.
        /// </summary>
        unsafe public wclClientOBEXParams OBEXParams
        {
            get
            {
                if (m_pClient == null)
                {
                    throw new ObjectDisposedException(ToString());
                }
                wclClientOBEXParams Result = new wclClientOBEXParams();
                // Points into the native object; it must not be kept past disposal.
                Result.m_pParams = ((CwclCustomOBEXClient*)m_pClient)->OBEXParams;
                return Result;
            }
        }

        /// <summary>
        /// This event occurs when the session connection terminates.
        /// </summary>
        public event EventHandler OnDisconnect;

        [SpecialName]
        protected void raise_OnDisconnect(Object sender, EventArgs e)
        {
            // The handler is copied before the test, so an unsubscribe in between cannot leave a
            // null delegate.
            EventHandler temp = OnDisconnect;
            if (temp != null)
            {
                temp(sender, e);
            }
        }

        /// <summary>
        /// Fires when the connection to a server is succeeded or failed.
        /// </summary>
        public event wclConnectEventHandler OnConnect;

        [SpecialName]
        protected void raise_OnConnect(Object sender, wclConnectEventArgs e)
        {
            wclConnectEventHandler temp = OnConnect;
            if (temp != null)
            {
                temp(sender, e);
            }
        }

        /// <summary>
        /// Fires when the OBEX connection established or failed.
        /// </summary>
        public event wclConnectEventHandler OnOBEXConnect;

        [SpecialName]
        protected void raise_OnOBEXConnect(Object sender, wclConnectEventArgs e)
        {
            wclConnectEventHandler temp = OnOBEXConnect;
            if (temp != null)
            {
                temp(sender, e);
            }
        }

        /// <summary>
        /// This event occurs when the OBEX session terminates.
        /// </summary>
        public event EventHandler OnOBEXDisconnect;

        [SpecialName]
        protected void raise_OnOBEXDisconnect(Object sender, EventArgs e)
        {
            EventHandler temp = OnOBEXDisconnect;
            if (temp != null)
            {
                temp(sender, e);
            }
        }

        /// <summary>
        /// Fires when the Put operation completed.
        /// </summary>
        public event wclConnectEventHandler OnOBEXPutComplete;

        [SpecialName]
        protected void raise_OnOBEXPutComplete(Object sender, wclConnectEventArgs e)
        {
            wclConnectEventHandler temp = OnOBEXPutComplete;
            if (temp != null)
            {
                temp(sender, e);
            }
        }

        /// <summary>
        /// Fires when a Put or Get operation in progress.
        /// </summary>
        public event wclOBEXProgressEventHandler OnOBEXProgress;

        [SpecialName]
        protected void raise_OnOBEXProgress(Object sender, wclOBEXProgressEventArgs e)
        {
            wclOBEXProgressEventHandler temp = OnOBEXProgress;
            if (temp != null)
            {
                temp(sender, e);
            }
        }

        /// <summary>
        /// Fires when the Delete operation completed.
        /// </summary>
        public event wclConnectEventHandler OnOBEXDeleteComplete;

        [SpecialName]
        protected void raise_OnOBEXDeleteComplete(Object sender, wclConnectEventArgs e)
        {
            wclConnectEventHandler temp = OnOBEXDeleteComplete;
            if (temp != null)
            {
                temp(sender, e);
            }
        }

        /// <summary>
        /// Fires when the Dir operation completed.
        /// </summary>
        public event wclOBEXDirCompleteEventHandler OnOBEXDirComplete;

        [SpecialName]
        protected void raise_OnOBEXDirComplete(Object sender, wclOBEXDirCompleteEventArgs e)
        {
            // The local copy guards against an unsubscribe racing the call, as in the other raise
            // methods.
            wclOBEXDirCompleteEventHandler temp = OnOBEXDirComplete;
            if (temp != null)
            {
                temp(sender, e);
            }
        }

        /// <summary>
        /// Fires when the Get operation completed.
        /// </summary>
        public event wclOBEXGetCompleteEventHandler OnOBEXGetComplete;

        [SpecialName]
        protected void raise_OnOBEXGetComplete(Object sender, wclOBEXGetCompleteEventArgs e)
        {
            wclOBEXGetCompleteEventHandler temp = OnOBEXGetComplete;
            if (temp != null)
            {
                temp(sender, e);
            }
        }

        /// <summary>
        /// Fires when the MakeDir operation completed.
        /// </summary>
        public event wclConnectEventHandler OnOBEXMakeDirComplete;

        [SpecialName]
        protected void raise_OnOBEXMakeDirComplete(Object sender, wclConnectEventArgs e)
        {
            wclConnectEventHandler temp = OnOBEXMakeDirComplete;
            if (temp != null)
            {
                temp(sender, e);
            }
        }

        /// <summary>
        /// Fires when the SetPath operation completed.
        /// </summary>
        public event wclConnectEventHandler OnOBEXSetPathComplete;

        [SpecialName]
        protected void raise_OnOBEXSetPathComplete(Object sender, wclConnectEventArgs e)
        {
            wclConnectEventHandler temp = OnOBEXSetPathComplete;
            if (temp != null)
            {
                temp(sender, e);
            }
        }
    }

    namespace wcl_int
    {
        /// <summary>
        /// Empty native type. Used as internal raw pointer (see C++ reinterpret_cast<char *>).
        /// </summary>
        [NativeCppClass, MiscellaneousBits(64), DebugInfoInPDB, UnsafeValueType]
        internal struct @ev
        {
            /// <summary>
            /// Only the first byte is copied; the structure declares no fields.
            /// </summary>
            [SpecialName]
            public static unsafe void Assign(ev* destination, ev* source)
            {
                *(byte*)destination = *(byte*)source;
            }
        }
    }
}
