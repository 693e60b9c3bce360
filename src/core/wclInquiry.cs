namespace wcl
{
  using System;
  using System.Runtime.InteropServices;
  using System.Threading;

  // The query of a running discovery. It ends by itself once its time is out, unless it is stopped
  // first. The discoveries start, end and stop their queries, and fire their events, under Sync.
  internal sealed class wclInquiry
  {
    internal static readonly object Sync = new object();

    private Timer m_Timer;
    private Action m_OnTimeout;

    // Starts a query that calls OnTimeout (under Sync) after Time ms; returns the query's handle.
    internal static IntPtr Start(int Time, Action OnTimeout)
    {
      wclInquiry Query = new wclInquiry();
      Query.m_OnTimeout = OnTimeout;
      Query.m_Timer = new Timer(Query.Elapsed, null, Time, Timeout.Infinite);
      return GCHandle.ToIntPtr(GCHandle.Alloc(Query));
    }

    // Stops the query and frees its handle.
    internal static void Stop(IntPtr Handle)
    {
      GCHandle gch = GCHandle.FromIntPtr(Handle);
      wclInquiry Query = (wclInquiry)gch.Target;
      Query.m_OnTimeout = null;
      Query.m_Timer.Dispose();
      gch.Free();
    }

    private void Elapsed(object State)
    {
      lock (Sync)
        m_OnTimeout?.Invoke();
    }
  }
}
