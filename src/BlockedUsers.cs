/*
 * A Person subtype that only passes nickname, user and host to its base.
 */
namespace ixvetix
{
	public class BlockedUsers : Person, IPerson
	{
		public BlockedUsers(string nickName, string user, string hostName) : base(nickName, user, hostName)
		{
		}
	}
}
