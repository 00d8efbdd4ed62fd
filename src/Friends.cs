/*
 * A Person subtype that only passes nickname, user and host to its base.
 */
namespace ixvetix
{
    public class Friends: Person,IPerson
    {
        public Friends(string nickName, string user, string hostName) : base(nickName, user, hostName)
        {
        }
    }
}
