// Stand-in for the host program's data model; not the real one.
using System.Collections.Generic;

namespace torneTec.SystemDesk.Entities.Simulations
{
	/// <summary>
	/// A simulation system and its VPUs.
	/// </summary>
	public class SimulationSystem
	{
		public string Name { get; set; }

		public IList<Vpu> Vpus { get; } = new List<Vpu>();
	}
}
