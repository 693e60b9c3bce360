/*
 * Owns one native file-system object record, allocated and initialized in the constructor and
 * freed on Dispose. ObjectType and Size read and write fields of that record and keep a folder's
 * size at zero: switching the type to folder clears Size, and a positive Size on a folder is
 * rejected. Assign copies another wrapper's record into this one through wclCommon. Every member
 * throws ObjectDisposedException once m_pObject is null.
 */
namespace wcl {
  using System;

  public sealed class wclFileSystemObject : IDisposable {
    internal unsafe wcl_int.CwclFileSystemObject* m_pObject;
    /// <summary>
    /// If allocation or init throws, the memory obtained so far is freed and the exception
    /// rethrown; if wclMem.malloc yields null, init is skipped, m_pObject stays null and members
    /// throw ObjectDisposedException.
    /// </summary>
    public unsafe wclFileSystemObject() {
      wcl_int.CwclFileSystemObject* newObj = null;
      try {
        // prepare object memory
        newObj = (wcl_int.CwclFileSystemObject*)wclMem.malloc((UInt32)sizeof(wcl_int.CwclFileSystemObject));
        if (newObj != null) {

          // init object variables
          newObj = wclCommon.wclFileSystemObjectInit(newObj);
        }
        m_pObject = newObj;
      } catch {
        // free memory
        wclMem.free(newObj);
        throw;
      }
    }

    private void Destroy() {
      unsafe {
        wcl_int.CwclFileSystemObject* pObject = m_pObject;

        if (pObject != null) {

          // first destroy structure variables
          wclCommon.wclFinalizeArray(&pObject->Data);

          // destroy
          wclMem.free(pObject);
          m_pObject = null;
        }
      }
    }

    /// <summary>
    /// The Data array inside the record is finalized before the record itself is freed, and the
    /// field is nulled so a repeat call does nothing.
    /// </summary>
    private void FreeNative() {
      unsafe {
        wcl_int.CwclFileSystemObject* pObject = m_pObject;

        if (pObject != null) {

          // first destroy structure variables
          wclCommon.wclFinalizeArray(&pObject->Data);

          // destroy
          wclMem.free(pObject);
          m_pObject = null;
        }
      }
    }

    /// <summary>
    /// Both this wrapper and the argument must be live; a null argument raises
    /// CwclEInvalidArgument.
    /// </summary>
    public void Assign(wclFileSystemObject FileSystemObject) {
      unsafe {
        wcl_int.CwclFileSystemObject* pObject = m_pObject;

        if (pObject == null) {
          throw new System.ObjectDisposedException(this.ToString());
        }
        if (FileSystemObject == null) {
          throw new CwclEInvalidArgument();
        }
        wclCommon.wclFileSystemObjectAssign(pObject, FileSystemObject.m_pObject);
      }
    }
    public wclFileSystemObjectType ObjectType {
      get {
        unsafe {
          wcl_int.CwclFileSystemObject* pObject = m_pObject;

          if (pObject == null) {
            throw new System.ObjectDisposedException(this.ToString());
          }
          return (wclFileSystemObjectType)pObject->ObjectType;
        }
      }

      set {
        unsafe {
          wcl_int.CwclFileSystemObject* pObject = m_pObject;

          if (pObject == null) {
            throw new System.ObjectDisposedException(this.ToString());
          }
          // Writing the current type again changes nothing; only a change to otFolder resets Size
          // to 0, and switching back to a file leaves Size at 0.
          if ((Int32)value != pObject->ObjectType) {
            pObject->ObjectType = (Int32)value;
            if (value == wclFileSystemObjectType.otFolder) {
              pObject->Size = 0;
            }
          }
        }
      }
    }
    public UInt32 Size {
      get {
        unsafe {
          wcl_int.CwclFileSystemObject* pObject = m_pObject;

          if (pObject == null) {
            throw new System.ObjectDisposedException(this.ToString());
          }

          return (UInt32)pObject->Size;
        }
      }

      set {
        unsafe {
          wcl_int.CwclFileSystemObject* pObject = m_pObject;

          if (pObject == null) {
            throw new System.ObjectDisposedException(this.ToString());
          }
          // Equal values skip the check, so setting 0 on a folder is allowed. Example: a folder
          // with Size 0 ignores a write of 0 and throws CwclEInvalidArgument on a write of 10.
          if ((Int32)value != pObject->Size) {
            if (pObject->ObjectType == (Int32)wclFileSystemObjectType.otFolder && value > 0) {
              throw new CwclEInvalidArgument();
            } else {
              pObject->Size = (Int32)value;
            }
          }
        }
      }
    }

    /// <summary>
    /// The disposing path calls wclFileSystemObjectDestroy on the record before freeing it; the
    /// other path uses FreeNative, which finalizes only the Data array.
    /// </summary>
    protected void Dispose(bool disposing) {
      if (disposing) {
        unsafe {
          wcl_int.CwclFileSystemObject* pObject = m_pObject;

          if (pObject != null) {
            wclCommon.wclFileSystemObjectDestroy(pObject);
            wclMem.free(pObject);
            m_pObject = null;
          }
        }
      } else {
        FreeNative();
      }
    }

    public void Dispose() {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }
  } //wclFileSystemObject
}
