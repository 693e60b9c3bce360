/*
 * Exposes native Bluetooth client parameters read-only; each property reads through m_pParams on
 * every access, so values follow the native struct.
 */
using System;

namespace wcl
{
  public sealed class wclClientBluetoothParams
  {
    internal unsafe wcl_int.CwclClientBluetoothParams *m_pParams;

    public unsafe bool Authentication { get { return m_pParams->m_bAuthentication != 0; } }
    public unsafe byte Channel { get { return m_pParams->m_bChannel; } }
    public unsafe bool Encryption { get { return m_pParams->m_bEncryption != 0; } }
    public unsafe wclBluetoothRadio Radio { get { 
     if (m_pParams->m_pRadio == null) return null;
     wclBluetoothRadio res = new wclBluetoothRadio();
     // Copies the native radio struct by value, so the returned object does not share storage with
     // m_pParams.
     if (m_pParams->m_pRadio != res.m_pRadio) *res.m_pRadio = *m_pParams->m_pRadio;
     return res;
    }}
  }
}
