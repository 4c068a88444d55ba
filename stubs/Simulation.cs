// Stand-in for the host program's data model; not the real one.
namespace torneTec.SystemDesk.Entities.Simulations
{
	/// <summary>
	/// A simulation and its stop time in seconds.
	/// </summary>
	public class Simulation
	{
		public string Name { get; set; }

		public double StopTime { get; set; }
	}
}
