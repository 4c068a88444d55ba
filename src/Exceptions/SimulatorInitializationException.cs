/*
 * A simulator control exception that carries only the caller's message, with no extra data.
 */
namespace torneTec.SystemDesk.Components.SimulatorControl.Exceptions
{
	public sealed class SimulatorInitializationException : SimulatorControlBaseException
	{
		public SimulatorInitializationException(string message) : base(message)
		{
		}
	}
}
