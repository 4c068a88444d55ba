// Stand-in for the host program's project; not the real one.
using System.Collections.Generic;
using torneTec.SystemDesk.Entities.Simulations;

namespace torneTec.SystemDesk.Entities
{
	/// <summary>
	/// The host's project: its simulation systems and its active experiment.
	/// </summary>
	public class Project
	{
		public Experiment ActiveExperiment { get; set; }

		public IList<SimulationSystem> SimulationSystems { get; } = new List<SimulationSystem>();
	}
}
