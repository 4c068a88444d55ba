/*
 * Wraps an ArgumentException under a message the caller gives, so it surfaces as a simulator
 * control exception.
 */
using System;

namespace torneTec.SystemDesk.Components.SimulatorControl.Exceptions
{
	public sealed class SimulationCompletedArgumentException : SimulatorControlBaseException
	{
		public SimulationCompletedArgumentException(
			string errorMessage,
			ArgumentException innerException)
			: base(errorMessage, innerException)
		{
		}
	}
}
