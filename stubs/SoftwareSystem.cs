// Stand-in for the host program's data model; not the real one.
namespace torneTec.SystemDesk.Entities.SoftwareSystems
{
	/// <summary>
	/// A software system.
	/// </summary>
	public class SoftwareSystem
	{
		public string Name { get; set; }
	}
}
