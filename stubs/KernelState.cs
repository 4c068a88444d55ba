// Stand-in for the simulator kernel; not the real one.
namespace torneTec.Veos.Common.Components
{
	/// <summary>
	/// The kernel's states, in the order of the simulator control component's SimulationState,
	/// which the kernel's assembly cannot reference.
	/// </summary>
	public enum KernelState
	{
		Invalid,
		Ready,
		Running,
		Paused
	}
}
