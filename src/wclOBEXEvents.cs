/*
 * Event argument classes for OBEX transfer progress, as position and size, and for get completion,
 * as result stream and error code.
 */
namespace wcl {
  using System;
  using System.IO;

  public sealed class wclOBEXProgressEventArgs : System.EventArgs {
 public UInt32 Position  = 0;
 public UInt32 Size  = 0;
  } //wclOBEXProgressEventArgs

  public sealed class wclOBEXGetCompleteEventArgs : System.EventArgs {
 public MemoryStream Stream = null;
 public Int32 Error  = new Int32();
  } //wclOBEXGetCompleteEventArgs

}
