using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Entities.Simulations;

namespace torneTec.SystemDesk.Components.SimulatorControl.Exceptions
{
	/// <summary>
	/// Thrown when a no active experiment exists and one is needed.
	/// </summary>
	public sealed class NoActiveExperimentException : SimulatorControlBaseException
	{
		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>        
		public NoActiveExperimentException() : base("An active experiment is needed but not found in the project.")
		{
		}
	}
}
