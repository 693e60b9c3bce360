/*
 * Read-only view of one native IrDA client flag, where nonzero means true.
 */
namespace wcl
{
  public sealed class wclClientIrDAParams
  {
    internal unsafe wcl_int.CwclClientIrDAParams *m_pParams;

    public unsafe bool NineWire { get { return m_pParams->m_bNineWire != 0; } }
  }
}
