// Stand-in for the host program's data model; not the real one.
namespace torneTec.SystemDesk.Entities.SoftwareSystems.SoftwareComponent
{
	/// <summary>
	/// An atomic software component type.
	/// </summary>
	public class AtomicSoftwareComponentType
	{
		public string Name { get; set; }
	}
}
