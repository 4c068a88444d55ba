// Stand-in for the host program's core library; not the real one.
using System.Collections.Generic;

namespace torneTec.SystemDesk.Core
{
	/// <summary>
	/// A root message and the messages under it.
	/// </summary>
	public interface IMessageHelper
	{
		string RootMessage { get; }

		IList<string> Messages { get; }
	}
}
