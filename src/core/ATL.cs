namespace wcl.ATL
{
  // The head that the core's devices start with, 4 bytes as the native base class's was on the 32-bit
  // build: the device's values follow it. wclCore.FreeHead releases it.
  internal struct Head
  {
    public int m_iHead;
  }

  // An array of T in unmanaged memory, owned by the structure that holds it.
  internal unsafe struct TAtlArray<T> where T : unmanaged
  {
    public T* m_pData;
    public int m_nSize;
  }
}
