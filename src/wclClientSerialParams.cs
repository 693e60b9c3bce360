/*
 * Wraps native serial client parameters: getters read fields through m_pParams directly, while the
 * two baud rate setters call functions in wclBluetooth80.dll instead of writing the fields from
 * managed code.
 */
using System.Runtime.InteropServices;

namespace wcl
{
  public sealed class wclClientSerialParams
  {
    internal unsafe wcl_int.CwclClientSerialParams *m_pParams;

    /// <summary>
    /// Both imports take the native struct pointer as their instance argument.
    /// </summary>
    [DllImport("wclBluetooth80.dll", EntryPoint = "bcs")]
    static extern unsafe void SetBaudRate(wcl_int.CwclClientSerialParams *This, wclBaudRate Value);
    [DllImport("wclBluetooth80.dll", EntryPoint = "bct")]
    static extern unsafe void SetBaudRateValue(wcl_int.CwclClientSerialParams *This, uint Value);

    public unsafe wclBaudRate BaudRate {
      get
      {
        return (wclBaudRate)m_pParams->m_eBaudRate;
      }
      set
      {
        // A later get reads the field again, so it shows whatever the native setter stored.
        SetBaudRate(m_pParams, value);
      }
    }
    public unsafe uint BaudRateValue
    {
      get
      {
        return (uint)m_pParams->m_nBaudRateValue;
      }
      set
      {
        SetBaudRateValue(m_pParams, value);
      }
    }
    public unsafe wclByteSize ByteSize { get { return (wclByteSize)m_pParams->m_eByteSize; } }
    public unsafe wclParity Parity { get { return (wclParity)m_pParams->m_eParity; } }
    public unsafe uint Port { get { return (uint)m_pParams->m_nPort; } }
    public unsafe wclStopBits StopBits { get { return (wclStopBits)m_pParams->m_eStopBits; } }
  }
}
