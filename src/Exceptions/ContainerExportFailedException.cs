using System;

namespace torneTec.SystemDesk.Components.SimulatorControl.Exceptions
{
	/// <summary>
	/// Signals that the code generation with the target format as a comparison container failed.
	/// </summary>
	[Serializable]
	public class ContainerExportFailedException : SimulatorControlBaseException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ContainerExportFailedException"/> class.
		/// </summary>
		public ContainerExportFailedException() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="ContainerExportFailedException"/> class with a specified error message.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public ContainerExportFailedException(string message) : base(message) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="ContainerExportFailedException"/> class with a specified error 
		/// message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The error message that explains the reason for the exception.</param>
		/// <param name="innerException">The exception that is the cause of the current exception.</param>
		public ContainerExportFailedException(string message, Exception innerException) : base(message, innerException) { }
	}
}
