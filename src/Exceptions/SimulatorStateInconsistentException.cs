/*
 * A parameterless simulator control exception with one fixed message. Callers cannot attach detail
 * or an inner cause.
 */
namespace torneTec.SystemDesk.Components.SimulatorControl.Exceptions
{
	public sealed class SimulatorStateInconsistentException : SimulatorControlBaseException
	{
		public SimulatorStateInconsistentException()
			: base("Simulator is in an inconsistent state that should not have been reached at this time.")
		{
		}
	}
}
