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
		protected void raise_AfterLoad(object value0, EventArgs value1)
		{
			if(AfterLoad != null)
				AfterLoad(value0, value1);
		}

		public event EventHandler	AfterUnload;
		protected void raise_AfterUnload(object value0, EventArgs value1)
		{
			if(AfterUnload != null)
				AfterUnload(value0, value1);
		}

		public event EventHandler	OnChanged;
		protected void raise_OnChanged(object value0, EventArgs value1)
		{
			if(OnChanged != null)
				OnChanged(value0, value1);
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
