namespace wcl
{
  using System.Runtime.InteropServices;

  // The core's unmanaged memory: what it hands out is zeroed.
  internal static unsafe class wclMem
  {
    internal static void* malloc(uint Size)
    {
      return NativeMemory.AllocZeroed(Size);
    }

    internal static void free(void* p)
    {
      NativeMemory.Free(p);
    }
  }
}
