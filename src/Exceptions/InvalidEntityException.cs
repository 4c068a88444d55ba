namespace torneTec.SystemDesk.Components.SimulatorControl.Exceptions
{
	/// <summary>
	/// Thrown when an entity is invalid, e.g. marked as deleted.
	/// </summary>
	public sealed class InvalidEntityException : SimulatorControlBaseException
	{
		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>        
		public InvalidEntityException() : base("Entity is invalid, e.g. marked as deleted.")
		{
		}
	}
}
