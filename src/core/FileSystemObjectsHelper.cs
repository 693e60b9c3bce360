/*
 * Copies one file system object list into another through wclCommon's list assign.
 */
namespace wcl
{
  using wcl.wcl_int;

  internal static unsafe class FileSystemObjectsHelper
  {
    internal static void CopyObjects(CwclFileSystemObjects* pDest, CwclFileSystemObjects* pSource)
    {
      wclCommon.wclFileSystemObjectsAssign(pDest, pSource);
    }
  }
}
