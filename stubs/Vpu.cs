// Stand-in for the host program's data model; not the real one.
using System;
using System.Collections.Generic;

namespace torneTec.SystemDesk.Entities.Simulations
{
	/// <summary>
	/// A virtual processing unit: its board's TSM name, its own compiler (none: the default) and ECU configurations.
	/// </summary>
	public class Vpu
	{
		public Guid Id { get; set; }

		public string Name { get; set; }

		public string Tsm { get; set; }

		public string Compiler { get; set; }

		public IList<string> EcuConfigurations { get; } = new List<string>();
	}
}
