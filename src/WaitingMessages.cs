/*
 * Read-only record of a nickname, message text and integer type code, all fixed by the constructor
 * with no setters.
 */
namespace ixvetix
{
	public class WaitingMessages
	{
		private string nickName;
		private string message;
		private int mType;

		public string NickName
		{
			get { return this.nickName; }
		}

		public string Message
		{
			get { return this.message; }
		}

		public int MType
		{
			get { return this.mType; }
		}

		public WaitingMessages(string nickName,string message, int mType)
		{
			this.nickName=nickName;
			this.message=message;
			this.mType=mType;
		}
	}
}
