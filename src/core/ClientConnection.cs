/*
 * Sets up, releases and opens a client connection held in unmanaged memory. InitConnection
 * allocates the Bluetooth, IrDA and serial param blocks and fills in defaults. FreeConnection
 * releases those three blocks, so each Init needs exactly one Free. CreateConnection checks only
 * that a Bluetooth transport has a radio set.
 */
namespace wcl
{
  using wcl.wcl_int;

  // A client's connection: its params, timeout, transport and state. Links to remote devices are not
  // served by the host stand-in, so a connection that passes its checks gets WCL_E_TRANSPORT_NOT_AVAILABLE.
  internal static unsafe class ClientConnection
  {
    internal static void InitConnection(CwclCustomClientConnection* pConnection)
    {
      CwclClient* pClient = (CwclClient*)pConnection;
      // wclMem.malloc zeroes the block, so m_pRadio starts null and CreateConnection answers
      // WCL_E_RADIO_NOT_SET until a radio is set.
      pClient->BluetoothParams = (CwclClientBluetoothParams*)wclMem.malloc((uint)sizeof(CwclClientBluetoothParams));
      pClient->IrDAParams = (CwclClientIrDAParams*)wclMem.malloc((uint)sizeof(CwclClientIrDAParams));
      CwclClientSerialParams* pSerial = (CwclClientSerialParams*)wclMem.malloc((uint)sizeof(CwclClientSerialParams));
      // The enum and the numeric value both stand for 9600 baud, so they are set together.
      pSerial->m_eBaudRate = (int)wclBaudRate.br9600;
      pSerial->m_nBaudRateValue = 9600;
      pSerial->m_eByteSize = (int)wclByteSize.bs8;
      pSerial->m_eParity = (int)wclParity.paNone;
      pSerial->m_nPort = 1;
      pSerial->m_eStopBits = (int)wclStopBits.sb1;
      pClient->SerialParams = pSerial;
      pClient->ConnectTimeout = 10000;
      pClient->State = (int)wclClientState.csDisconnected;
      pClient->Transport = (int)wclClientTransport.ctBluetooth;
    }

    internal static void FreeConnection(CwclCustomClientConnection* pConnection)
    {
      CwclClient* pClient = (CwclClient*)pConnection;
      wclMem.free(pClient->BluetoothParams);
      wclMem.free(pClient->IrDAParams);
      wclMem.free(pClient->SerialParams);
    }

    internal static int CreateConnection(CwclCustomClientConnection* pConnection)
    {
      CwclClient* pClient = (CwclClient*)pConnection;
      // Only the Bluetooth transport needs a radio; any other transport skips this check.
      if (pClient->Transport == (int)wclClientTransport.ctBluetooth && pClient->BluetoothParams->m_pRadio == null)
        return wclErrors.WCL_E_RADIO_NOT_SET;
      return wclErrors.WCL_E_TRANSPORT_NOT_AVAILABLE;
    }
  }
}
