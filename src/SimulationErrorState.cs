namespace torneTec.SystemDesk.Components.SimulatorControl
{
	/// <summary>
	/// Returns the error state of last simulation.
	/// </summary>
	public enum SimulationErrorState
	{
		/// <summary>
		/// Returned when the simulation ran successfully or has no errors until now.
		/// </summary>
		NoError,

		/// <summary>
		/// Returned when the simulation was stopped.
		/// </summary>
		SimulationStopped,

		/// <summary>
		/// Returned when the simulation was stopped due to an exception. You can find more details see ClientWrapper.SimulatorMessages.
		/// </summary>
		ExceptionDuringSimulation
	}
}
