namespace torneTec.SystemDesk.Components.SimulatorControl
{
	/// <summary>
	/// Commands that can be executed in the simulator control component. 
	/// They can be used to create GUI items, for example.
	/// </summary>
	public static class SimulatorControlGuiCommands
	{
		/// <summary>
		/// Downloads the selected simulation system or simulator control entity.
		/// </summary>
		public static readonly string DownloadGuiCommand;

		/// <summary>
		/// Starts the selected simulation system or simulator control entity.
		/// </summary>
		public static readonly string StartGuiCommand;

		/// <summary>
		/// Stops the active simulation.
		/// </summary>
		public static readonly string StopGuiCommand;

		/// <summary>
		/// Pauses the active simulation.
		/// </summary>
		public static readonly string PauseGuiCommand;

		/// <summary>
		/// Steps one interval further into the simulation.
		/// </summary>
		public static readonly string StepGuiCommand;

		/// <summary>
		/// Builds the selected simulation system or simulator control entity.
		/// </summary>
		public static readonly string BuildGuiCommand;

		/// <summary>
		/// Configures the selected simulation system or simulator control entity.
		/// </summary>
		public static readonly string ConfigureGuiCommand;

		/// <summary>
		/// The names are assigned in a static constructor rather than as constants, so assemblies
		/// that use them read the value at run time and are not compiled against a copied literal.
		/// </summary>
		static SimulatorControlGuiCommands()
		{
			// Each value is the command name with a "Simulator" prefix and must stay unique,
			// because GUI items are registered and looked up by these strings.
			BuildGuiCommand = "SimulatorBuildGuiCommand";
			DownloadGuiCommand = "SimulatorDownloadGuiCommand";
			StartGuiCommand = "SimulatorStartGuiCommand";
			StopGuiCommand = "SimulatorStopGuiCommand";
			PauseGuiCommand = "SimulatorPauseGuiCommand";
			StepGuiCommand = "SimulatorStepGuiCommand";
			ConfigureGuiCommand = "SimulatorConfigureGuiCommand";
		}
	}
}
