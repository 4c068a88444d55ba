using torneTec.SystemDesk.Core.Exceptions;
using System;

namespace torneTec.SystemDesk.Components.SimulatorControl.Exceptions
{
	/// <summary>
	/// Represents the abstract base class for all exceptions that can occur within the simulator control component.
	/// </summary>
	public abstract class SimulatorControlBaseException : BaseException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SimulatorControlBaseException"/> class.
		/// </summary>
		public SimulatorControlBaseException() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="SimulatorControlBaseException"/> class with a specified error message.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public SimulatorControlBaseException(string message) : base(message) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="SimulatorControlBaseException"/> class with a specified error 
		/// message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The error message that explains the reason for the exception.</param>
		/// <param name="innerException">The exception that is the cause of the current exception.</param>
		public SimulatorControlBaseException(string message, Exception innerException) : base(message, innerException) { }

	}
}
