// Stand-in for the host program's core library; not the real one.
using System.Collections.Generic;

namespace torneTec.SystemDesk.Core
{
	/// <summary>
	/// A root message and the messages under it.
	/// </summary>
	public class MessageHelper : IMessageHelper
	{
		public MessageHelper(string rootMessage)
		{
			RootMessage = rootMessage;
		}

		public string RootMessage { get; private set; }

		public IList<string> Messages { get; } = new List<string>();
	}
}
