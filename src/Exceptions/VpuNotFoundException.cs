using System;

namespace torneTec.SystemDesk.Components.SimulatorControl.Exceptions
{
	/// <summary>
	/// Thrown when VPU with a specific GUID doesn't exist.
	/// </summary>
	public sealed class VpuNotFoundException : SimulatorControlBaseException
	{
		/// <summary>
		/// The GUID is formatted into the message with its default string form, so callers matching
		/// on the text depend on that format.
		/// </summary>
		public VpuNotFoundException(Guid id) : base("VPU with GUID '" + id + "' not found.")
		{
		}
	}
}
