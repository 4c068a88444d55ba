namespace torneTec.SystemDesk.Components.SimulatorControl
{
	/// <summary>
	/// Invoked when simulation is completed. You can find detailed error messages in SimServer.KernelMessages.
	/// </summary>
	/// <param name="errorState">The error state.</param>
	public delegate void SimulationFinishedEventHandler(SimulationErrorState errorState, string message);
}
