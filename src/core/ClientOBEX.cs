/*
 * Sets up, releases and drives an OBEX client on top of its client connection. Init sets up the
 * connection part before it allocates the OBEX params, and Free releases them in reverse order.
 * OpenOBEXSession needs the connection connected, while CloseOBEXSession and Get need the OBEX
 * state connected. A call that passes its check still returns WCL_E_TRANSPORT_NOT_AVAILABLE.
 */
namespace wcl
{
  using wcl.wcl_int;

  // An OBEX client: a client connection with its OBEX params and session state. A session opens over
  // a connected transport, which the host stand-in does not serve (see ClientConnection).
  internal static unsafe class ClientOBEX
  {
    internal static void CwclCustomOBEXClient_Init(CwclCustomOBEXClient* pClient)
    {
      ClientConnection.InitConnection((CwclCustomClientConnection*)pClient);
      pClient->OBEXParams = (CwclClientOBEXParams*)wclMem.malloc((uint)sizeof(CwclClientOBEXParams));
      pClient->OBEXParams->PacketSize = 4096;
      pClient->OBEXParams->Timeout = 10000;
      // A new client starts with no session and no operation, so Close and Get return
      // WCL_E_OBEX_NOT_CONNECTED until a session opens.
      pClient->OBEXState = (int)wclOBEXState.osDisconnected;
      pClient->OBEXOperation = (int)wclOBEXOperation.ooNone;
    }

    internal static void CwclCustomOBEXClient_Free(CwclCustomOBEXClient* pClient)
    {
      wclMem.free(pClient->OBEXParams);
      ClientConnection.FreeConnection((CwclCustomClientConnection*)pClient);
    }

    internal static int CwclCustomOBEXClient_OpenOBEXSession(CwclCustomOBEXClient* pClient)
    {
      if (pClient->Connection.State != (int)wclClientState.csConnected)
        return wclErrors.WCL_E_NOT_CONNECTED;
      return wclErrors.WCL_E_TRANSPORT_NOT_AVAILABLE;
    }

    internal static int CwclCustomOBEXClient_CloseOBEXSession(CwclCustomOBEXClient* pClient)
    {
      if (pClient->OBEXState != (int)wclOBEXState.osConnected)
        return wclErrors.WCL_E_OBEX_NOT_CONNECTED;
      return wclErrors.WCL_E_TRANSPORT_NOT_AVAILABLE;
    }

    internal static int CwclCustomOBEXClient_Get(CwclCustomOBEXClient* pClient, string ObjectName, string ObjectType)
    {
      if (pClient->OBEXState != (int)wclOBEXState.osConnected)
        return wclErrors.WCL_E_OBEX_NOT_CONNECTED;
      return wclErrors.WCL_E_TRANSPORT_NOT_AVAILABLE;
    }
  }
}
