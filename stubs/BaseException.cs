// Stand-in for the host program's core library; not the real one.
using System;

namespace torneTec.SystemDesk.Core.Exceptions
{
	/// <summary>
	/// Base of the host program's exceptions.
	/// </summary>
	public abstract class BaseException : Exception
	{
		protected BaseException() { }

		protected BaseException(string message) : base(message) { }

		protected BaseException(string message, Exception innerException) : base(message, innerException) { }
	}
}
