using torneTec.SystemDesk.Entities.Simulations;

namespace torneTec.SystemDesk.Components.SimulatorControl.Exceptions
{
	/// <summary>
	/// Thrown when code generation fails for MLIB VFB system.
	/// </summary>
	public sealed class ModuleWrapperGenerationFailedException : SimulatorControlBaseException
	{
		/// <summary>
		/// Only the message text is kept; no inner exception or entity is attached, so callers must
		/// put all detail into the text.
		/// </summary>
		public ModuleWrapperGenerationFailedException(string text)
			: base(text)
		{
		}
	}
}
