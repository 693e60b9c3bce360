/*
 * Wraps a natively allocated CwclAPI structure in a .NET component. The constructor allocates the
 * structure and stores pinned delegates in its callback fields, so native load, unload and change
 * notifications reach the managed AfterLoad, AfterUnload and OnChanged events. Load, Unload and
 * Active forward to the structure and throw ObjectDisposedException once disposal has cleared the
 * pointer.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace wcl
{
	public sealed partial class wclAPI : Component
	{
		private unsafe wcl_int.CwclAPI* m_pAPI;

		private GCHandle gch_AfterLoad;
		private	GCHandle gch_AfterUnload;
		private	GCHandle gch_OnChanged;

		public unsafe wclAPI()
		{
			// The memory comes from wclCore rather than the managed heap, so it must be released
			// with wclCore.delete during disposal.
			m_pAPI = (wcl_int.CwclAPI*)wclCore.@new((uint)sizeof(wcl_int.CwclAPI));
			m_pAPI->FAfterLoad = wclCommon.Pin(ref gch_AfterLoad, new wcl_int.wclNotifyEvent(DoAfterLoad));
			m_pAPI->FAfterUnload = wclCommon.Pin(ref gch_AfterUnload, new wcl_int.wclNotifyEvent(DoAfterUnload));
			m_pAPI->FOnChanged = wclCommon.Pin(ref gch_OnChanged, new wcl_int.wclNotifyEvent(DoOnChanged));
		}

		private unsafe void DoAfterLoad()
		{
			raise_AfterLoad(this, System.EventArgs.Empty);
		}

		private unsafe void DoAfterUnload()
		{
			raise_AfterUnload(this, System.EventArgs.Empty);
		}

		private unsafe void DoOnChanged()
		{
			raise_OnChanged(this, System.EventArgs.Empty);
		}

		private unsafe void releasePins()
		{
			doReleasePins();
		}

		private unsafe void doReleasePins()
		{
			// Copying the pointer to a local and nulling the field before delete makes any later
			// call return early instead of freeing the structure twice.
			wcl_int.CwclAPI* pAPI = m_pAPI;
			if(pAPI == null)
				return;
			// a loaded API is unloaded
			pAPI->Unload();
			m_pAPI = null;
			wclCore.delete(pAPI);
			// The delegates stay pinned until after Unload and delete, so any callback the native
			// side makes during Unload still has a live target.
			wclCommon.Unpin(ref gch_AfterLoad);
			wclCommon.Unpin(ref gch_AfterUnload);
			wclCommon.Unpin(ref gch_OnChanged);
		}

		public unsafe int Load()
		{
			if(m_pAPI == null)
				throw new System.ObjectDisposedException(this.ToString());
			return m_pAPI->Load();
		}

		public unsafe int Unload()
		{
			if(m_pAPI == null)
				throw new System.ObjectDisposedException(this.ToString());
			return m_pAPI->Unload();
		}

		public unsafe bool Active
		{
			get
			{
				if(m_pAPI == null)
					throw new System.ObjectDisposedException(this.ToString());
				return m_pAPI->m_bActive;
			}
		}

		public event EventHandler	AfterLoad;
		protected void raise_AfterLoad(object sender, EventArgs e)
		{
			if(AfterLoad != null)
				AfterLoad(sender, e);
		}

		public event EventHandler	AfterUnload;
		protected void raise_AfterUnload(object sender, EventArgs e)
		{
			if(AfterUnload != null)
				AfterUnload(sender, e);
		}

		public event EventHandler	OnChanged;
		protected void raise_OnChanged(object sender, EventArgs e)
		{
			if(OnChanged != null)
				OnChanged(sender, e);
		}

		protected sealed override void Dispose(Boolean disposing)
		{
			try
			{
				if(disposing)
				{
					releasePins();
				}
				else
				{
					doReleasePins();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
	}
}
