// Stand-in for the simulator kernel: it keeps time only and runs no model code; not the real one.
using System.Collections.Generic;
using System.IO;

namespace torneTec.Veos.Common.Components
{
	/// <summary>
	/// The simulator kernel: loads an OSA file and keeps the simulation time.
	/// </summary>
	public class SimServer : IExperimentationSupport
	{
		public IList<string> KernelMessages { get; } = new List<string>();

		public KernelState State { get; private set; }

		public double Time { get; private set; }

		public void Load(string osaFileName)
		{
			foreach (string line in File.ReadAllLines(osaFileName))
			{
				if (line.StartsWith("VPU "))
				{
					KernelMessages.Add("Loaded " + line);
				}
			}
			State = KernelState.Ready;
			Time = 0;
		}

		public void Start()
		{
			if (State == KernelState.Ready)
			{
				Time = 0;
			}
			State = KernelState.Running;
		}

		public void Advance(double seconds)
		{
			Time += seconds;
		}

		public void Pause()
		{
			State = KernelState.Paused;
		}

		public void Stop()
		{
			State = KernelState.Ready;
		}
	}
}
