/*
 * A Person subtype, the one ParseUserAddress builds; it only forwards to its base.
 */
namespace ixvetix
{
    public class Users: Person,IPerson
    {
        public Users(string nickName, string user, string hostName) : base(nickName, user, hostName)
        {
        }
    }
}
