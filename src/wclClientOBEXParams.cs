/*
 * Read-only view over a native OBEX parameter block whose pointer is set internally; each getter
 * reads one field directly, and the two flags read as true for any nonzero value.
 */
namespace wcl {
  using System;
  using System.Runtime.InteropServices;

  public sealed class wclClientOBEXParams {
    internal unsafe wcl_int.CwclClientOBEXParams* m_pParams = null;
    public UInt16 PacketSize  {
      get {
        unsafe {
          return m_pParams->PacketSize;
        }
      }
    }
    public UInt32 Timeout  {
      get {
        unsafe {
          return (UInt32 )m_pParams->Timeout;
        }
      }
    }
    public Boolean TargetAsString  {
      [return: MarshalAs(UnmanagedType.U1)]
      get {
        unsafe {
          return m_pParams->TargetAsString != 0;
        }
      }
    }
    public Boolean WhoAsString  {
      [return: MarshalAs(UnmanagedType.U1)]
      get {
        unsafe {
          return m_pParams->WhoAsString != 0;
        }
      }
    }
  } //wclClientOBEXParams
}
