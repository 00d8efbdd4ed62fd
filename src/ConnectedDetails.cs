/*
 * Holds one changeable nickname, which stays null until the property is set.
 */
namespace ixvetix
{
    public class ConnectedDetails
    {
        protected string nickName;
        public string NickName
        {
            get { return nickName; }
            set { nickName = value; }
        }
        public ConnectedDetails()
        {
        }
    }
}
