namespace torneTec.SystemDesk.Components.SimulatorControl
{
	/// <summary>
	/// Invoked repeatedly while simulation is in progress.
	/// </summary>
	/// <param name="time">The simulation time.</param>
	/// <param name="percent">The completion value, i.e. the simulation time in percent.</param>
	public delegate void SimulationProgressEventHandler(double time, int percent);
}
