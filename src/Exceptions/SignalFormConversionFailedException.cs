using System;

namespace torneTec.SystemDesk.Components.SimulatorControl.Exceptions
{
	/// <summary>
	/// Thrown when a conversion of signal types fails during the build process.
	/// </summary>
	public sealed class SignalFormConversionFailedException : SimulatorControlBaseException
	{
		/// <summary>
		/// The message is fixed; the details of the failed conversion are reachable only through
		/// InnerException.
		/// </summary>
		public SignalFormConversionFailedException(Exception originalException)
			: base("Conversion of signal type enums failed.", originalException)
		{
		}
	}
}
