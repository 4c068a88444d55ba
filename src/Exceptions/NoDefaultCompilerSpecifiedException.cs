using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Entities.Simulations;

namespace torneTec.SystemDesk.Components.SimulatorControl.Exceptions
{
	/// <summary>
	/// Thrown when no default compiler is specified for a VPU.
	/// </summary>
	public sealed class NoDefaultCompilerSpecifiedException : SimulatorControlBaseException
	{
		/// <summary>
		/// The VPU is kept so that a handler can point the user at the VPU that lacks a default
		/// compiler.
		/// </summary>
		public NoDefaultCompilerSpecifiedException(string message, Vpu vpu) : base(message)
		{
			// Assigned without a null check, so handlers must allow for a null VPU.
			Vpu = vpu;
		}

		public Vpu Vpu
		{
			get;
			private set;
		}
	}
}
