// Stand-in for the host program's data model; not the real one.
namespace torneTec.SystemDesk.Entities.SoftwareSystems.SoftwareComponent
{
	/// <summary>
	/// A software composition type.
	/// </summary>
	public class CompositionType
	{
		public string Name { get; set; }
	}
}
