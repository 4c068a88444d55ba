// Stand-in for the host program's data model; not the real one.
using System.Collections.Generic;

namespace torneTec.SystemDesk.Entities.Simulations
{
	/// <summary>
	/// An experiment on a simulation system, with its cyclic event interval in milliseconds.
	/// </summary>
	public class Experiment
	{
		public string Name { get; set; }

		public SimulationSystem SimulationSystem { get; set; }

		public int CyclicEventInterval { get; set; }

		public IList<SimulationGroup> SimulationGroups { get; } = new List<SimulationGroup>();
	}
}
