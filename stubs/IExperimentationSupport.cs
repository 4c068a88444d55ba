// Stand-in for the simulator's interface to its kernel; not the real one.
using System.Collections.Generic;

namespace torneTec.Veos.Common.Components
{
	/// <summary>
	/// The simulator kernel as the simulator control component drives it.
	/// </summary>
	public interface IExperimentationSupport
	{
		IList<string> KernelMessages { get; }

		KernelState State { get; }

		double Time { get; }

		void Load(string osaFileName);

		void Start();

		void Advance(double seconds);

		void Pause();

		void Stop();
	}
}
