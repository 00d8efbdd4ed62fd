/*
 * Holds the user's profile and connection settings: names, email, server and port, retry count,
 * telnet proxy details and a timeout, all stored as passed to the constructor and changeable
 * through properties. Username is derived from the email, and ToString shows both nicknames.
 */
using System;

namespace ixvetix
{
	public class UserDetails
	{
		protected string fullName;
		protected string emailAddress;
		protected string nickName; 
		protected string nickName2; 
		protected string currentServer; 
		protected int retry; 
		protected int currentPort; 
		/// <summary>
		/// These flags are public fields that the constructor does not set, so they start false.
		/// </summary>
		public bool popFriendOnline;
		public bool popFriendMessage;
		public bool popAnonMessage;
		public bool popMentioned;
		public bool ignoreAnon;
		public bool keepChannels;

		public bool telnetProxy;
		protected string telnetServer;
		protected string telnetUsername;
		protected string telnetPassword;
		protected int telnetPort; 

		protected int timeOut;

		/// <summary>
		/// Server and port are stored in currentServer and currentPort; the telnetProxy flag is not
		/// among the parameters.
		/// </summary>
		public UserDetails(string fullName,string emailAddress, string nickName, string nickName2, string server, int port, int retry,
			string telnetServer, int telnetPort, string telnetUsername, string telnetPassword, int timeOut)
		{
			this.fullName = fullName;
			this.emailAddress = emailAddress; 
			this.nickName = nickName; 
			this.nickName2 = nickName2; 
			currentServer = server; 
			currentPort = port; 
			this.retry = retry;
			this.telnetPort=telnetPort;
			this.telnetServer=telnetServer;
			this.telnetUsername=telnetUsername;
			this.telnetPassword=telnetPassword;
			this.timeOut = timeOut;
		}

		public int TimeOut
		{
			get { return this.timeOut; }
			set { this.timeOut=value;}
		}

		public string TelnetPassword
		{
			get { return telnetPassword; }
			set { telnetPassword=value;}
		}

		public string TelnetUsername
		{
			get { return telnetUsername; }
			set { telnetUsername=value;}
		}

		public  int TelnetPort
		{
			get {return telnetPort;}
			set {telnetPort=value;}
		}

		public string TelnetServer
		{
			get {return telnetServer;}
			set {telnetServer=value;}
		}

		public int Retry
		{
			get {return retry;}
			set {retry=value;}
		}

		public string CurrentServer
		{
			get { return this.currentServer; }
			set { this.currentServer = value; }
		}

		public int CurrentPort
		{
			get { return this.currentPort; }
			set { this.currentPort = value; }
		}
		public string FullName
		{
			get {return fullName;}
			set {fullName=value;}
		}

		public string EmailAddress
		{
			get {return emailAddress;}
			set {emailAddress=value;}
		}

		public string NickName
		{
			get {return nickName;}
			set {nickName=value;}
		}

		public string NickName2
		{
			get {return nickName2;}
			set {nickName2=value;}
		}

		public string Username
		{
			get
			{
				string stripped = emailAddress.Replace(".","").Replace("@","");
				return stripped.Substring(0,Math.Min(5,stripped.Length));
			}
		}

		public override string ToString()
		{
			// Main and second nickname together, e.g. "bob(bob_)".
			return nickName + "(" + nickName2 + ")";
		}
	}
}
