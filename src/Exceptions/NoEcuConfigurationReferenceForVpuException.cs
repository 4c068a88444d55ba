using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Entities.Simulations;

namespace torneTec.SystemDesk.Components.SimulatorControl.Exceptions
{
	/// <summary>
	/// Thrown when VPU does not reference any ECU configurations
	/// </summary>
	public sealed class NoEcuConfigurationReferenceForVpuException : SimulatorControlBaseException
	{
		/// <summary>
		/// The message is built from vpu.Name, so passing a null VPU throws a
		/// NullReferenceException before this exception is created.
		/// </summary>
		public NoEcuConfigurationReferenceForVpuException(Vpu vpu)
			: base("VPU '" + vpu.Name + "' does not reference an ECU configuration.")
		{
		}
	}
}
