using System;

namespace ixvetix
{
	/// <summary>
	/// A window that lines from the server are written to: a channel or a private chat.
	/// </summary>
	public interface talkWindow
	{
		void OnAddPrivMessage(object[] args);

		void OnAddNotice(object[] args);

		void appendAction(string nick, string message);
	}
}
