/*
 * Event data that carries a byte array plus a separate Size count.
 */
using System;

namespace wcl
{
  public sealed class wclDataEventArgs : System.EventArgs
  {
    public byte[] Data;
    public uint Size;
  }
}
