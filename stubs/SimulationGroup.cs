// Stand-in for the host program's data model; not the real one.
using System.Collections.Generic;

namespace torneTec.SystemDesk.Entities.Simulations
{
	/// <summary>
	/// A group of simulations, run in order.
	/// </summary>
	public class SimulationGroup
	{
		public string Name { get; set; }

		public IList<Simulation> Simulations { get; } = new List<Simulation>();
	}
}
