using torneTec.SystemDesk.Entities.Simulations;

namespace torneTec.SystemDesk.Components.SimulatorControl.Exceptions
{
	/// <summary>
	/// Thrown when a TSM has a name that the simulator control component doesn't know how to handle.
	/// </summary>
	public sealed class UnknownTsmException : SimulatorControlBaseException
	{
		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="tsmString">TsmString is and information about the HostPC. The standard settings shiped with SystemDesk are: WORKSPACE_HOSTPC for MicroAutobox, RTK_HOSTPC for SCALEXIO, PHS_HOSTPC for Phytec L4xxxUltraPhyBoards and RTI_HOSTPC for DS1006.</param>        
		public UnknownTsmException(string message, string tsmString)
			: base(message)
		{
			// Stored as given, without any check, so it may be null or empty when the caller has
			// no TSM name to report.
			TsmString = tsmString;
		}

		/// <summary>
		/// The TsmString, some form of a name, telling the simulator control what type of hardware, 
		/// so the simulator control knows what to do . Standard settings see constructor.
		/// </summary>
		public string TsmString { get; private set; }
	}
}
