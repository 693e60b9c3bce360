/*
 * Event data that carries an integer error code for connect events.
 */
using System;

namespace wcl
{
  public sealed class wclConnectEventArgs : System.EventArgs
  {
    public int Error;
  }
}
