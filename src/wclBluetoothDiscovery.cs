/*
 * Wraps a native Bluetooth discovery object held in unmanaged memory and exposes inquiry, radio
 * enumeration, termination and an activity flag as managed calls. The constructor allocates the
 * native struct and installs pinned delegates as its started and complete callbacks. When native
 * code invokes them, the handlers copy the native radio, and any device list, into new managed
 * wrappers and raise the matching .NET events. Each public member first checks the native pointer
 * and throws ObjectDisposedException once it is cleared. Disposal terminates a running inquiry,
 * deletes the native struct and then releases the pinned callback handles.
 */
namespace wcl
{
    #region Imports

    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.ComponentModel;
    using wcl_int;
    #endregion

    public sealed partial class wclBluetoothDiscovery : Component
    {
        unsafe CwclBluetoothDiscovery* m_pDiscovery;
        /// <summary>
        /// These handles keep the callback delegates reachable while the native object stores them;
        /// FreeNative releases them only after the native struct is deleted.
        /// </summary>
        GCHandle gch_OnStarted, gch_OnComplete;

        public unsafe wclBluetoothDiscovery()
        {
            m_pDiscovery = (CwclBluetoothDiscovery*)wclCore.@new((uint)sizeof(CwclBluetoothDiscovery));
            // Callbacks are set immediately after allocation, so they are already in place before
            // any Discovery call.
            m_pDiscovery->FOnStarted = wclCommon.Pin(ref gch_OnStarted, new wclBluetoothDiscoveryStartedEvent(DoDiscoveryStarted));
            m_pDiscovery->FOnComplete = wclCommon.Pin(ref gch_OnComplete, new wclBluetoothDiscoveryCompleteEvent(DoDiscoveryComplete));
        }

        unsafe void DoDiscoveryStarted(CwclBluetoothRadio* pRadio)
        {
            wclBluetoothDiscoveryStartedEventArgs oEv = new wclBluetoothDiscoveryStartedEventArgs();
            wclBluetoothRadio oRadio = new wclBluetoothRadio();
            oEv.Radio = oRadio;
            CwclBluetoothRadio* pTmp = oRadio.m_pRadio;
            // Copies the native radio struct by value into the wrapper's own storage, so the event
            // argument does not point at the caller's memory; the pointer check skips copying a
            // struct onto itself.
            if (pRadio != pTmp)
                *pTmp = *pRadio;
            raise_OnDiscoveryStarted(this, oEv);
        }

        unsafe void DoDiscoveryComplete(CwclBluetoothRadio* pRadio, CwclBluetoothDevices* pDevices)
        {
            wclBluetoothDiscoveryCompleteEventArgs oEv = new wclBluetoothDiscoveryCompleteEventArgs();
            wclBluetoothRadio oRadio = new wclBluetoothRadio();
            oEv.Radio = oRadio;
            CwclBluetoothRadio* pTmp = oRadio.m_pRadio;
            if (pRadio != pTmp)
                *pTmp = *pRadio;
            // Devices stays null when native code passes no device list, so handlers must allow
            // for a null value.
            oEv.Devices = null;
            if (pDevices != null)
            {
                wclBluetoothDevices oDevices = new wclBluetoothDevices();
                oEv.Devices = oDevices;
                wclCore.DevicesCopy(oDevices.m_pDevices, pDevices);
            }
            raise_OnDiscoveryComplete(this, oEv);
        }

        /// <summary>
        /// Without a Timeout argument, a timeout of 15 is passed to the native call.
        /// </summary>
        public int Discovery(wclBluetoothRadio Radio) { return Discovery(Radio, 15); }
        public unsafe int Discovery(wclBluetoothRadio Radio, Byte Timeout)
        {
            // Reading the field once means the null check and the native call use the same pointer
            // value.
            CwclBluetoothDiscovery* pDiscovery = m_pDiscovery;
            if (pDiscovery == null) throw new ObjectDisposedException(ToString());
            if (Radio == null) throw new CwclEInvalidArgument();
            return wclCore.wclBluetoothDiscovery_Discovery(pDiscovery, Radio.m_pRadio, Timeout);
        }

        public unsafe int EnumRadios(wclBluetoothRadios Radios)
        {
            CwclBluetoothDiscovery* pDiscovery = m_pDiscovery;
            if (pDiscovery == null) throw new ObjectDisposedException(ToString());
            if (Radios == null) throw new CwclEInvalidArgument();
            return wclCore.wclBluetoothDiscovery_EnumRadios(pDiscovery, Radios.m_pRadios);
        }

        public unsafe int Terminate()
        {
            CwclBluetoothDiscovery* pDiscovery = m_pDiscovery;
            if (pDiscovery == null) throw new ObjectDisposedException(ToString());
            return wclCore.wclBluetoothDiscovery_Terminate(pDiscovery);
        }

        public unsafe bool Active
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { CwclBluetoothDiscovery* pDiscovery = m_pDiscovery; if (pDiscovery == null) throw new ObjectDisposedException(ToString()); return pDiscovery->FActive != 0; }

        }

        #region Events
        public event wclBluetoothDiscoveryStartedEventHandler OnDiscoveryStarted;

        // Triggers the OnDiscoveryStarted event
        [SpecialName]
        protected void raise_OnDiscoveryStarted(Object sender, wclBluetoothDiscoveryStartedEventArgs e)
        {
            // Copying the delegate first means a handler that unsubscribes between the null check
            // and the call cannot cause a null invocation.
            wclBluetoothDiscoveryStartedEventHandler h = OnDiscoveryStarted;
            if (h != null) h(sender, e);
        }

        public event wclBluetoothDiscoveryCompleteEventHandler OnDiscoveryComplete;

        // Triggers the OnDiscoveryComplete event
        [SpecialName]
        protected void raise_OnDiscoveryComplete(Object sender, wclBluetoothDiscoveryCompleteEventArgs e)
        {
            wclBluetoothDiscoveryCompleteEventHandler h = OnDiscoveryComplete;
            if (h != null) h(sender, e);
        }
        #endregion

        private void Destroy()
        {
            FreeNative();
        }

        unsafe void FreeNative()
        {
            CwclBluetoothDiscovery* pDiscovery = m_pDiscovery;
            if (pDiscovery == null) return;
            // a running inquiry ends as terminated
            wclCore.wclBluetoothDiscovery_Terminate(pDiscovery);
            // Clearing the field before delete makes later member calls throw
            // ObjectDisposedException instead of using freed memory, and a repeated FreeNative
            // returns at the null check.
            m_pDiscovery = null;
            wclCore.delete(pDiscovery);
            // The handles are released only after the native object is gone, so it can no longer
            // invoke a delegate whose handle was freed.
            wclCommon.Unpin(ref gch_OnStarted);
            wclCommon.Unpin(ref gch_OnComplete);
        }

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            // Both branches free the native object, and the finally blocks make base disposal run
            // even if freeing throws.
            if (disposing)
            {
                try
                {
                    Destroy();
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
                    FreeNative();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
