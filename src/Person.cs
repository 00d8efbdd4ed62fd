/*
 * Abstract base holding a nickname, user and host, each readable and writable through properties.
 * ToString joins them back into nick!user@host, the string messagesWin compares to decide whether
 * two persons are the same sender.
 */
namespace ixvetix
{
    public abstract class Person : IPerson
    {
        protected string nickName;
        protected string user;
        protected string hostName;

        public string Nickname
        {
            get { return nickName; }
            set { nickName = value; }
        }

        public string User
        {
            get { return user; }
            set { user = value; }
        }

        public string Hostname
        {
            get { return hostName; }
            set { hostName = value; }
        }

        public override string ToString()
        {
            return nickName + "!" + user + "@" + hostName;
        }

        /// <summary>
        /// Leaves all three parts null until they are set.
        /// </summary>
        public Person()
        {
        }

        public Person(string nickName, string user, string hostName)
        {
            this.nickName = nickName;
            this.user = user;
            this.hostName = hostName;
        }
    }
}
