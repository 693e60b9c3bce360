/*
 * Managed list over a native collection of file-system object records. Add and the indexer never
 * hand out stored records: Add builds and initializes a fresh record, copies the given object into
 * it and passes it to the collection, while the indexer copies a stored record into a new
 * wclFileSystemObject. Assign, Clear and Delete forward to wclCommon, and Dispose clears the
 * collection before freeing its block.
 */
namespace wcl {
  using System;

  public sealed partial class wclFileSystemObjects : IDisposable {
    internal unsafe wcl_int.CwclFileSystemObjects* m_pObjects = null;

    public wclFileSystemObjects() {
      unsafe {
        m_pObjects = (wcl_int.CwclFileSystemObjects*)wclMem.malloc((UInt32)sizeof(wcl_int.CwclFileSystemObjects));
      }
    }

    public void Add(wclFileSystemObject FileSystemObject) {
      unsafe {
        wcl_int.CwclFileSystemObjects* pObjects = m_pObjects;

        if (pObjects == null) {
          throw new System.ObjectDisposedException(this.ToString());
        }
        if (FileSystemObject == null) {
          throw new CwclEInvalidArgument();
        }

        // If allocation or init throws, the new record is freed before rethrowing, so the
        // collection is left unchanged.
        wcl_int.CwclFileSystemObject* newItem = null;
        try {
          newItem = (wcl_int.CwclFileSystemObject*)wclMem.malloc((UInt32)sizeof(wcl_int.CwclFileSystemObject));
          if (newItem != null) {

            newItem = wclCommon.wclFileSystemObjectInit(newItem);
          }
        } catch {
          wclMem.free(newItem);
          throw;
        }

        // The collection receives newItem, a record distinct from the caller's, not
        // FileSystemObject.m_pObject itself.
        wclCommon.wclFileSystemObjectAssign(newItem, FileSystemObject.m_pObject);
        wclCommon.wclFileSystemObjectsAddItem(pObjects, newItem);
      }
    }

    public void Assign(wclFileSystemObjects FileSystemObjects) {
      unsafe {
        wcl_int.CwclFileSystemObjects* pObjects = m_pObjects;

        if (pObjects == null) {
          throw new System.ObjectDisposedException(this.ToString());
        }
        if (FileSystemObjects == null) {
          throw new CwclEInvalidArgument();
        }
        wclCommon.wclFileSystemObjectsAssign(pObjects, FileSystemObjects.m_pObjects);
      }
    }

    public void Clear() {
      unsafe {
        wcl_int.CwclFileSystemObjects* pObjects = m_pObjects;

        if (pObjects == null) {
          throw new System.ObjectDisposedException(this.ToString());
        }
        wclCommon.wclFileSystemObjectsClear(pObjects);
      }
    }

    /// <summary>
    /// Index is cast to Int32 and passed to wclCommon without a range check in this wrapper.
    /// </summary>
    public void Delete(UInt32 Index) {
      unsafe {
        wcl_int.CwclFileSystemObjects* pObjects = m_pObjects;

        if (pObjects == null) {
          throw new System.ObjectDisposedException(this.ToString());
        }
        wclCommon.wclFileSystemObjectsDelete(pObjects, (Int32)Index);
      }
    }

    public UInt32 Count {
      get {
        unsafe {
          wcl_int.CwclFileSystemObjects* pObjects = m_pObjects;

          if (pObjects == null) {
            throw new System.ObjectDisposedException(this.ToString());
          }

          return (UInt32)pObjects->Count;
        }
      }
    }

    /// <summary>
    /// Each read returns a new wclFileSystemObject with its own native record, which the caller
    /// disposes; changing it does not change the stored item.
    /// </summary>
    public wclFileSystemObject this[UInt32 Index] {
      get {
        unsafe {
          wcl_int.CwclFileSystemObjects* pObjects = m_pObjects;

          if (pObjects == null) {
            throw new System.ObjectDisposedException(this.ToString());
          }
          wcl_int.CwclFileSystemObject* pRet = wclCommon.wclFileSystemObjectsGetItem(pObjects, (Int32)Index);

          wclFileSystemObject retValue = new wclFileSystemObject();
          wclCommon.wclFileSystemObjectAssign(retValue.m_pObject, pRet);

          return retValue;
        }
      }
    }

    /// <summary>
    /// Items are cleared before the collection block is freed, and the field is nulled so a second
    /// Dispose does nothing.
    /// </summary>
    private void Dispose(bool disposing) {
      unsafe {
        wcl_int.CwclFileSystemObjects* pObjects = m_pObjects;

        if (pObjects != null) {
          wclCommon.wclFileSystemObjectsClear(pObjects);
          wclMem.free(pObjects);
          m_pObjects = null;
        }
      }
    }

    public void Dispose() {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }
  } //wclFileSystemObjects
}
