namespace torneTec.SystemDesk.Components.SimulatorControl
{
	/// <summary>
	/// Event hander for the build.
	/// </summary>
	/// <param name="buildState">The build state.</param>
	public delegate void BuildFinishedEventHandler(SystemBuildStateBuildStateEnum buildState);
}
