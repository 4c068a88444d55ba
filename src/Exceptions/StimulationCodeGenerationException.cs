using torneTec.SystemDesk.Core;
using System;

namespace torneTec.SystemDesk.Components.SimulatorControl.Exceptions
{
	/// <summary>
	/// Exception thrown when error occurred due to stimulation code generation for ECU root component.
	/// </summary>
	public sealed class StimulationCodeGenerationException : SimulatorControlBaseException
	{
		/// <summary>
		/// Wraps only a message and no inner exception, so the cause of a failed stimulation code
		/// generation must already be written into the message text.
		/// </summary>
		public StimulationCodeGenerationException(string errorMessage)
			: base(errorMessage)
		{
		}
	}
}
