/*
 * Carries the device list handed to discovery-complete handlers; null when none.
 */
namespace wcl {
  using System;

  public sealed class wclIrDACompleteEventArgs : System.EventArgs {
 public wclIrDADevices Devices  = null;
  } //wclIrDACompleteEventArgs
}
