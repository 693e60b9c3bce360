using System;
using wcl.Stubs;
using Xunit;

// The tests share the host stand-in's static state: they run one at a time, each on an empty host.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace wcl.Tests
{
  public abstract class HostTest
  {
    protected static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    protected HostTest()
    {
      // xUnit builds a new instance for each test, so every test starts on an empty host.
      Host.Reset();
    }
  }
}
