namespace torneTec.SystemDesk.Components.SimulatorControl.Exceptions
{
	/// <summary>
	/// Thrown when an exception has raised in the setup source files stage during the build process occurs.
	/// </summary>
	public sealed class SetupSourceFilesException : SimulatorControlBaseException
	{
		/// <summary>
		/// Carries only a message; the exception that caused the setup source files stage to fail
		/// is not chained.
		/// </summary>
		public SetupSourceFilesException(string message) : base(message)
		{
		}
	}
}
