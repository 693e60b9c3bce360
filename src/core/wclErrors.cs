namespace wcl
{
  // The codes that the library's functions return.
  public sealed class wclErrors
  {
    public const int WCL_E_SUCCESS = 0;
    public const int WCL_E_OUT_OF_MEMORY = 0x00010001;
    public const int WCL_E_API_ACTIVE = 0x00010002;
    public const int WCL_E_API_NOT_FOUND = 0x00010003;
    public const int WCL_E_API_NOT_LOADED = 0x00010004;
    public const int WCL_E_RADIO_NOT_AVAILABLE = 0x00010005;
    public const int WCL_E_DISCOVERY_ACTIVE = 0x00010006;
    public const int WCL_E_DISCOVERY_NOT_ACTIVE = 0x00010007;
    public const int WCL_E_DEVICE_NOT_PAIRED = 0x00010008;
    public const int WCL_E_RADIO_NOT_SET = 0x00010009;
    public const int WCL_E_TRANSPORT_NOT_AVAILABLE = 0x0001000A;
    public const int WCL_E_NOT_CONNECTED = 0x0001000B;
    public const int WCL_E_OBEX_NOT_CONNECTED = 0x0001000C;
  }

  // The API that a radio is reached through, as the core numbers it (wclBluetoothAPI in the same order).
  internal enum wclRadioAPIs
  {
    wclraaDefault,
    wclraaNative,
    wclraaMicrosoft,
    wclraaBTH
  }
}
