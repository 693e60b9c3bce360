/*
 * Wraps natively allocated serial device records, lists of those records and a discovery component
 * in managed classes, each holding a raw pointer obtained from wclCore.@new. A wclSerialDiscovery
 * passes a wclSerialDevices list's native pointer to EnumDevices, and the list's indexer hands
 * back new wclSerialDevice wrappers filled through SerialDeviceAssign. Every wrapper checks its
 * pointer before use and throws ObjectDisposedException once Dispose has set it to null. The rest
 * of the file declares enums for serial settings, transports, permissions and states, plus public
 * event delegates and internal delegates that carry native pointers.
 */
namespace wcl
{
    public sealed class wclSerialDevice : System.IDisposable
    {
        public unsafe wclSerialDevice()
        {
            // Raw memory sized for the native struct is passed to SerialDeviceInit, and the
            // pointer it returns is what the wrapper keeps.
            m_pDevice = wclCore.SerialDeviceInit((wcl_int.CwclSerialDevice*)wclCore.@new((uint)sizeof(wcl_int.CwclSerialDevice)));
        }
        /// <summary>
        /// Owned native record, or null after disposal; internal so wclSerialDevices can hand it to
        /// native calls.
        /// </summary>
        internal unsafe wcl_int.CwclSerialDevice* m_pDevice;
        /// <summary>
        /// FreeHead is called on the struct viewed as an ATL.Head before delete frees the block,
        /// and nulling the field makes a second call do nothing.
        /// </summary>
        private unsafe void ReleaseDevice()
        {
            var pDevice = m_pDevice;
            if (pDevice != null)
            {
                wclCore.FreeHead((ATL.Head*)pDevice);
                wclCore.delete(pDevice);
                m_pDevice = null;
            }
        }
        private unsafe void FinalizeDevice()
        {
            var pDevice = m_pDevice;
            if (pDevice != null)
            {
                wclCore.FreeHead((ATL.Head*)pDevice);
                wclCore.delete(pDevice);
                m_pDevice = null;
            }
        }
        /// <summary>
        /// Only the native state changes here; both wrappers keep their own pointers. This wrapper
        /// must still be live and Device must be non-null, or it throws.
        /// </summary>
        public unsafe void Assign(wclSerialDevice Device)
        {
            var pDevice = m_pDevice;
            if (pDevice == null)
            {
                throw new System.ObjectDisposedException(ToString());
            }
            if (Device == null)
            {
                throw new CwclEInvalidArgument();
            }
            wclCore.SerialDeviceAssign(pDevice, Device.m_pDevice);
        }
        public unsafe bool Modem
        {
            // The U1 attribute marshals the bool as one byte; the getter maps any nonzero m_bModem
            // to true.
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                var pDevice = m_pDevice;
                if (pDevice == null)
                {
                    throw new System.ObjectDisposedException(ToString());
                }
                return pDevice->m_bModem != 0;
            }
        }
        public unsafe uint Port
        {
            get
            {
                var pDevice = m_pDevice;
                if (pDevice == null)
                {
                    throw new System.ObjectDisposedException(ToString());
                }
                // The native m_iPort is a signed int and is cast to uint here.
                return (uint)pDevice->m_iPort;
            }
        }
        /// <summary>
        /// When c is true the record is released with SerialDeviceFree before delete; when false,
        /// FinalizeDevice uses FreeHead instead. Both paths null the pointer, so repeated calls are
        /// no-ops.
        /// </summary>
        protected unsafe void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool c)
        {
            if (c)
            {
                var pDevice = m_pDevice;
                if (pDevice != null)
                {
                    wclCore.SerialDeviceFree(pDevice);
                    wclCore.delete(pDevice);
                    m_pDevice = null;
                }
            }
            else
            {
                FinalizeDevice();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // Called only after Dispose(true) has freed the native record.
            System.GC.SuppressFinalize(this);
        }
    }
    public sealed partial class wclSerialDevices : System.IDisposable
    {
        public unsafe wclSerialDevices()
        {
            // The list block is cast and stored directly, with no init call as wclSerialDevice
            // has.
            m_pDevices = (wcl_int.CwclSerialDevices*)wclCore.@new((uint)sizeof(wcl_int.CwclSerialDevices));
        }
        internal unsafe wcl_int.CwclSerialDevices* m_pDevices;
        /// <summary>
        /// The caller's pointer is never stored in the list. A fresh native record is allocated,
        /// filled from Device with SerialDeviceAssign, and that new pointer is passed to
        /// SerialDevicesAdd.
        /// </summary>
        public unsafe void Add(wclSerialDevice Device)
        {
            if (m_pDevices == null)
            {
                throw new System.ObjectDisposedException(ToString());
            }
            if (Device == null)
            {
                throw new CwclEInvalidArgument();
            }
            wcl_int.CwclSerialDevice* pMemory = (wcl_int.CwclSerialDevice*)wclCore.@new((uint)sizeof(wcl_int.CwclSerialDevice));
            wcl_int.CwclSerialDevice* pDevice;
            // If SerialDeviceInit throws, the raw block is deleted before rethrowing so it is not
            // lost.
            try
            {
                pDevice = pMemory != null ? wclCore.SerialDeviceInit(pMemory) : null;
            }
            catch
            {
                wclCore.delete(pMemory);
                throw;
            }
            wclCore.SerialDeviceAssign(pDevice, Device.m_pDevice);
            wclCore.SerialDevicesAdd(m_pDevices, pDevice);
        }
        public unsafe void Assign(wclSerialDevices Devices)
        {
            var pDevices = m_pDevices;
            if (pDevices == null)
            {
                throw new System.ObjectDisposedException(ToString());
            }
            if (Devices == null)
            {
                throw new CwclEInvalidArgument();
            }
            wclCore.SerialDevicesAssign(pDevices, Devices.m_pDevices);
        }
        public unsafe void Clear()
        {
            var pDevices = m_pDevices;
            if (pDevices == null)
            {
                throw new System.ObjectDisposedException(ToString());
            }
            // Each pass deletes index 0 until m_iCount reaches zero. With three items,
            // SerialDevicesDelete runs three times, and an empty list makes no call.
            if (pDevices->m_iCount > 0)
            {
                do
                {
                    wclCore.SerialDevicesDelete(pDevices, 0);
                }
                while (pDevices->m_iCount > 0);
            }
        }
        /// <summary>
        /// The index is cast to int for the native call, so values above int.MaxValue wrap to
        /// negative numbers.
        /// </summary>
        public unsafe void Delete(uint Index)
        {
            var pDevices = m_pDevices;
            if (pDevices == null)
            {
                throw new System.ObjectDisposedException(ToString());
            }
            wclCore.SerialDevicesDelete(pDevices, (int) Index);
        }
        public unsafe uint Count
        {
            get
            {
                var pDevices = m_pDevices;
                if (pDevices == null)
                {
                    throw new System.ObjectDisposedException(ToString());
                }
                return (uint)pDevices->m_iCount;
            }
        }
        /// <summary>
        /// Returns a new wrapper with its own native record, filled from the stored item by
        /// SerialDeviceAssign, rather than the item pointer itself. Disposing the returned object
        /// frees only that wrapper's record.
        /// </summary>
        public unsafe wclSerialDevice this[uint Index]
        {
            get
            {
                var pDevices = m_pDevices;
                if (pDevices == null)
                {
                    throw new System.ObjectDisposedException(ToString());
                }
                wcl_int.CwclSerialDevice* p = wclCore.SerialDevicesItem(pDevices, (int) Index);
                wclSerialDevice Device = new wclSerialDevice();
                wclCore.SerialDeviceAssign(Device.m_pDevice, p);
                return Device;
            }
        }
        /// <summary>
        /// Both values of c behave the same: Clear empties the list through SerialDevicesDelete
        /// before the list block is deleted and the pointer is nulled.
        /// </summary>
        private unsafe void Dispose(bool c)
        {
            if (m_pDevices != null)
            {
                Clear();
                wclCore.delete(m_pDevices);
                m_pDevices = null;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
    /// <summary>
    /// A Component whose native discovery state is allocated in the constructor and freed when the
    /// component is disposed.
    /// </summary>
    public sealed class wclSerialDiscovery : System.ComponentModel.Component
    {
        public unsafe wclSerialDiscovery()
        {
            m_pDiscovery = (wcl_int.CwclSerialDiscovery*)wclCore.@new((uint)sizeof(wcl_int.CwclSerialDiscovery));
        }
        private unsafe wcl_int.CwclSerialDiscovery* m_pDiscovery;
        /// <summary>
        /// Defers to FinalizeDiscovery, so both dispose paths free the native state in the same
        /// way.
        /// </summary>
        private void ReleaseDiscovery()
        {
            FinalizeDiscovery();
        }
        private unsafe void FinalizeDiscovery()
        {
            var pDiscovery = m_pDiscovery;
            if (pDiscovery != null)
            {
                wclCore.delete(pDiscovery);
                m_pDiscovery = null;
            }
        }
        /// <summary>
        /// Passes both native pointers to wclSerialDiscovery_EnumDevices and returns its int result
        /// unchanged.
        /// </summary>
        public unsafe int EnumDevices(wclSerialDevices Devices)
        {
            var pDiscovery = m_pDiscovery;
            if (pDiscovery == null)
            {
                throw new System.ObjectDisposedException(ToString());
            }
            if (Devices == null)
            {
                throw new CwclEInvalidArgument();
            }
            return wclCore.wclSerialDiscovery_EnumDevices(pDiscovery, Devices.m_pDevices);
        }
        protected sealed override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool c)
        {
            if (c)
            {
                // The finally block lets base.Dispose run even if freeing the native state throws.
                try
                {
                    ReleaseDiscovery();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    FinalizeDiscovery();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
    /// <summary>
    /// Members are ordinal indices, not rates in bits per second; for example br9600 is 6, and
    /// brCustom takes the highest value, 15.
    /// </summary>
    public enum wclBaudRate
    {
        brCustom = 15,
        br256000 = 14,
        br128000 = 13,
        br115200 = 12,
        br57600 = 11,
        br56000 = 10,
        br38400 = 9,
        br19200 = 8,
        br14400 = 7,
        br9600 = 6,
        br4800 = 5,
        br2400 = 4,
        br1200 = 3,
        br600 = 2,
        br300 = 1,
        br110 = 0
    }
    /// <summary>
    /// Explicit values fix the numbering from 0 to 3.
    /// </summary>
    public enum wclBluetoothAPI
    {
        baWidComm = 3,
        baToshiba = 2,
        baMicrosoft = 1,
        baBlueSoleil = 0
    }
    /// <summary>
    /// Public handlers pair the sender with a typed event-args object instead of native pointers.
    /// </summary>
    public delegate void wclBluetoothDiscoveryCompleteEventHandler
        (object sender, wclBluetoothDiscoveryCompleteEventArgs e);
    public delegate void wclBluetoothDiscoveryStartedEventHandler(object sender, wclBluetoothDiscoveryStartedEventArgs e);
    /// <summary>
    /// Values are indices, not bit counts: bs8 is 4 and bs4 is 0.
    /// </summary>
    public enum wclByteSize
    {
        bs8 = 4,
        bs7 = 3,
        bs6 = 2,
        bs5 = 1,
        bs4 = 0
    }
    public enum wclClientState
    {
        csDisconnecting = 3,
        csConnected = 2,
        csConnecting = 1,
        csDisconnected = 0
    }
    public enum wclClientTransport
    {
        ctSerial = 2,
        ctIrDA = 1,
        ctBluetooth = 0
    }
    public delegate void wclConnectEventHandler(object sender, wclConnectEventArgs e);
    public delegate void wclDataEventHandler(object sender, wclDataEventArgs e);
    /// <summary>
    /// Explicit values from 0 to 4 give each permission its own index.
    /// </summary>
    public enum wclFileSystemObjectPermission
    {
        opExecute = 4,
        opCreate = 3,
        opDelete = 2,
        opWrite = 1,
        opRead = 0
    }
    public enum wclFileSystemObjectType
    {
        otFolder = 1,
        otFile = 0
    }
    public delegate void wclIrDACompleteEventHandler(object sender, wclIrDACompleteEventArgs e);
    public delegate void wclOBEXDirCompleteEventHandler(object sender, wclOBEXDirCompleteEventArgs e);
    public delegate void wclOBEXGetCompleteEventHandler(object sender, wclOBEXGetCompleteEventArgs e);
    /// <summary>
    /// ooNone is 0, and the other operations are numbered from 1 to 9.
    /// </summary>
    public enum wclOBEXOperation
    {
        ooTerminate = 9,
        ooDir = 8,
        ooMakeDir = 7,
        ooSetPath = 6,
        ooDelete = 5,
        ooGet = 4,
        ooPut = 3,
        ooCloseSession = 2,
        ooOpenSession = 1,
        ooNone = 0
    }
    public delegate void wclOBEXProgressEventHandler(object sender, wclOBEXProgressEventArgs e);
    public enum wclOBEXState
    {
        osDisconnecting = 3,
        osConnected = 2,
        osConnecting = 1,
        osDisconnected = 0
    }
    public enum wclParity
    {
        paSpace = 4,
        paMark = 3,
        paEven = 2,
        paOdd = 1,
        paNone = 0
    }
    /// <summary>
    /// sb15 is index 1, not a stop-bit count.
    /// </summary>
    public enum wclStopBits
    {
        sb2 = 2,
        sb15 = 1,
        sb1 = 0
    }
    /// <summary>
    /// Numbered from 0 to 5, so these values differ from wclClientTransport, where ctSerial is 2
    /// rather than 3.
    /// </summary>
    public enum wclTransport
    {
        trWiFi = 5,
        trUSB = 4,
        trSerial = 3,
        trIrDA = 2,
        trBluetooth = 1,
        trActiveSync = 0
    }
}
namespace wcl.wcl_int
{
    /// <summary>
    /// Internal callback shapes that receive native pointers and raw numbers, unlike the public
    /// handlers that take event-args objects.
    /// </summary>
    internal unsafe delegate void wclBluetoothDiscoveryCompleteEvent
        (CwclBluetoothRadio* pRadio, CwclBluetoothDevices* pDevices);
    internal unsafe delegate void wclBluetoothDiscoveryStartedEvent(CwclBluetoothRadio* pRadio);
    internal delegate void wclConnectEvent(int iError);
    /// <summary>
    /// lpBuffer points to a block whose length in bytes is given by dwSize.
    /// </summary>
    internal delegate void wclDataEvent(System.IntPtr lpBuffer, uint dwSize);
    internal unsafe delegate void wclIrDACompleteEvent(CwclIrDADevices* pDevices);
    internal delegate void wclNotifyEvent();
    internal unsafe delegate void wclOBEXDirCompleteEvent(CwclFileSystemObjects* pObjects, int iError);
    /// <summary>
    /// The error code comes before the stream pointer, which is the reverse of the order used by
    /// wclOBEXDirCompleteEvent.
    /// </summary>
    internal unsafe delegate void wclOBEXGetCompleteEvent(int iError, CwclStream* pStream);
    /// <summary>
    /// Both the position and the total size arrive as unsigned 32-bit values.
    /// </summary>
    internal delegate void wclOBEXProgressEvent(uint dwPosition, uint dwSize);
}
