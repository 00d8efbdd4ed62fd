/*
 * Holds a server name, port and password, set by the constructor and changeable afterwards.
 */
namespace ixvetix
{
    public class Servers
    {
        protected string serverName;
        /// <summary>
        /// No range check: any int, including 0 or a negative value, is stored as given.
        /// </summary>
        protected int port;
        protected string password;

        public string ServerName
        {
            get { return serverName; }
            set { serverName = value; }
        }

        public int Port
        {
            get
            {
                return port;
            }
            set { port = value; }
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        /// <summary>
        /// Joins name and port with a colon and leaves the password out; name "irc" with port 7000
        /// gives "irc:7000".
        /// </summary>
        public override string ToString()
        {
            return serverName + ":" + port;
        }
        public Servers(string serverName, int port, string password)
        {
            this.serverName = serverName;
            this.password = password;
            this.port = port;
        }
    }
}
