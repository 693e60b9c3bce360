/*
 * Declares a base exception type for the wcl namespace and a set of parameterless subclasses, one
 * per error kind, so callers can catch either a specific kind or the shared base.
 */
using System;

namespace wcl
{
	/// <summary>
	/// Root of the hierarchy; every constructor here calls the base with no arguments, so each
	/// exception carries only Exception's default message.
	/// </summary>
	public class CwclException : Exception
	{
		public CwclException() : base()
		{}
	}

	public class CwclEIndexOutOfBounds : wcl.CwclException
	{
		public CwclEIndexOutOfBounds() : base()
		{}
	}

	public class CwclEInvalidArgument : wcl.CwclException
	{
		public CwclEInvalidArgument() : base()
		{}
	}

	public class CwclEInvalidAddress : wcl.CwclException
	{
		public CwclEInvalidAddress() : base()
		{}
	}

	public class CwclEConnectionActive : wcl.CwclException
	{
		public CwclEConnectionActive() : base()
		{}
	}

	public class CwclEAuthenticatorActive : wcl.CwclException
	{
		public CwclEAuthenticatorActive() : base()
		{}
	}

	public class CwclEProximitySenderActive : wcl.CwclException
	{
		public CwclEProximitySenderActive() : base()
		{}
	}

	public class CwclEReadError : wcl.CwclException
	{
		public CwclEReadError() : base()
		{}
	}

	public class CwclEWriteError : wcl.CwclException
	{
		public CwclEWriteError() : base()
		{}
	}

	public class CwclEOutOfSystemResources : wcl.CwclException
	{
		public CwclEOutOfSystemResources() : base()
		{}
	}

	public class CwclEOutOfMemory : wcl.CwclException
	{
		public CwclEOutOfMemory() : base()
		{}
	}
}
