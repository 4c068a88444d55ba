namespace torneTec.SystemDesk.Components.SimulatorControl
{
	/// <summary>
	/// Enumeration for the current state of the simulator control component.
	/// </summary>
	public enum SimulationState
	{
		/// <summary>
		/// The transition segments are marked invalid:
		/// - After at least one segment has been added or removed.
		/// - After a segment has been added or removed, must be currently in "ready" state.
		/// </summary>
		Invalid,

		/// <summary>
		/// The segments are set up and the downloads have been done, segments can neither be
		/// added nor removed.
		/// </summary>
		Ready,

		/// <summary>
		/// A simulation is currently running.
		/// </summary>
		Running,

		/// <summary>
		/// The simulation is currently paused.
		/// </summary>
		Paused
	}
}
