/*
 * A parameterless simulator control exception. Every instance carries the same fixed message.
 */
namespace torneTec.SystemDesk.Components.SimulatorControl.Exceptions
{
	public sealed class SimulatorKernelStartFailedException : SimulatorControlBaseException
	{
		public SimulatorKernelStartFailedException() : base("Starting the simulator kernel failed.") { }
	}
}
