/*
 * Read-only view of two native buffer sizes, read through an unmanaged pointer on each access.
 */
namespace wcl
{
  public sealed class wclBuffers
  {
    internal unsafe wcl_int.CwclBuffers *m_pBuffers;

    public unsafe uint WriteBuffer { get { return (uint)m_pBuffers->m_nWriteBuffer; } }
    public unsafe uint ReadBuffer { get { return (uint)m_pBuffers->m_nReadBuffer; } }
  }
}
