using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using System.Timers;
using System.Reflection;

namespace ixvetix
{
	/// <summary>
	/// The transmitter part of the IRC client.
	/// </summary>
	public class ircTx
	{
		private main _main; 
		private comms _comms;
		protected System.Timers.Timer isOnTimer;
		public bool sentAlternativeNick = false;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="m">main</param>
		/// <param name="c">comms</param>
		public ircTx(main m, comms c) {
			_main = m;
			_comms = c;
		}

		/// <summary>
		/// Send register command to server
		/// </summary>
		public void Register() {
			// The full name is the last parameter, behind a colon, so a name with spaces arrives
			// whole.
			_comms.AddMessageToSendQueue("USER " + main.ios.userDetails.Username + " " + Dns.Resolve("localhost") +	" i.am.a.client :" + main.ios.userDetails.FullName + "\r\n");
		}
		
		/// <summary>
		/// Send nick command to server
		/// </summary>
		public void SendNick() {
			_comms.AddMessageToSendQueue("NICK " + main.ios.userDetails.NickName + "\r\n");
			// Queues the nick change, then updates the form through BeginInvoke, since this can
			// run off the UI thread.
			_main.BeginInvoke( new main.SetNick(_main.OnSetNick), new object[] {new object[] {main.ios.userDetails.NickName}} );
		}
		/// <summary>
		/// Send Alternative nick if other one already being used
		/// </summary>
		public void SendAlternativeNick() {
			// RecvAction sets this flag after the first 433, so a second one takes the
			// "Alternative Nick In Use" branch.
			if (!sentAlternativeNick) {
				_comms.AddMessageToSendQueue("NICK " + main.ios.userDetails.NickName2 + "\r\n");
			} else {
				MessageBox.Show("Alternative Nick In Use");
				// When the second nickname is also taken, the connection is closed, yet the form
				// is still updated with NickName2 below.
				_comms.ClientSocket.Close();
			}
			_main.BeginInvoke( new main.SetNick(_main.OnSetNick), new object[] {new object[] {main.ios.userDetails.NickName2}} );
		}

		/// <summary>
		/// Send join message for all channels
		/// </summary>
		/// <param name="chans">Channels</param>
		public void JoinChannels(Channels[] chans) {
			for (int l=0; l<chans.Length; l++) {
				// A channel key is appended only when it is not empty, giving for example "JOIN
				// #room key" or "JOIN #room". A null key throws.
				_comms.AddMessageToSendQueue("JOIN " + chans[l].ChannelName + (chans[l].ChannelKey.Equals("") ? "\r\n" : " " + chans[l].ChannelKey + "\r\n"));
			}
		}

		/// <summary>
		/// Send a privmessage to a group of people
		/// </summary>
		/// <param name="destinations">people</param>
		/// <param name="message">message</param>
		public void SendPrivMessage(string[] destinations, string message) {
			string sendStr="";
			//loop through each destination
			for (int l=0; l<destinations.Length; l++) {
				// Commas separate the targets: {"a","b"} becomes "PRIVMSG a,b :text".
				sendStr=sendStr + (l > 0 ? "," : "") + destinations[l];
			}
			_comms.AddMessageToSendQueue("PRIVMSG " + sendStr + " :" + message + "\r\n");
		}

		/// <summary>
		/// Send a version command
		/// e.g. NOTICE nick :VERSION client version
		/// </summary>
		/// <param name="user">user</param>
		public void SendVersion(string user) {
			_comms.AddMessageToSendQueue("NOTICE " + user + " :\u0001VERSION ixveTix " + Assembly.GetExecutingAssembly().GetName().Version.ToString() + " .NET Compatible\u0001\r\n");
		}

		/// <summary>
		/// isonTimer property
		/// </summary>
		public System.Timers.Timer IsOnTimer
		{
			get
			{
				return isOnTimer;
			}
		}
		/// <summary>
		/// Send ISON command 
		/// </summary>
		public void IsOn() 
		{
			// One ISON is sent straight away; the timer then repeats it every 10000 ms (10 s) on a
			// thread-pool thread.
			checkIsOn();
			//setup and start isonTimer
			isOnTimer = new System.Timers.Timer(10000);
			isOnTimer.Elapsed += new System.Timers.ElapsedEventHandler(IsOnTimerTick);
			isOnTimer.Start();	
		}

		/// <summary>
		/// Send Whois command
		/// </summary>
		/// <param name="user">user</param>
		public void Whois(string user) {
			_comms.AddMessageToSendQueue("WHOIS " + user + "\r\n");	
		}

		/// <summary>
		/// Used to query server for friends being online
		/// </summary>
		private void IsOnTimerTick(object sender, System.Timers.ElapsedEventArgs e)
		{
			checkIsOn();
		}

		/// <summary>
		/// Send ISON command
		/// </summary>
		protected void checkIsOn() {
			string nicks="";
			for (int l=0; l<main.ios.FriendsArray.Length; l++) {
				// Each nickname is prefixed with a space, so with one more after ISON the line
				// reads "ISON  alice bob".
				nicks = nicks + " " + main.ios.FriendsArray[l].Nickname;
			}
			_comms.AddMessageToSendQueue("ISON " + nicks + "\r\n" );
		}

		/// <summary>
		/// Send PING command
		/// </summary>
		/// <param name="user">user</param>
		/// <param name="timeStamp">current time</param>
		public void SendPing(string user, string timeStamp) {
		}
		/// <summary>
		/// Send QUIT command
		/// </summary>
		public void Quit() {
			_comms.AddMessageToSendQueue("QUIT :http://www.chatclient.example/\r\n");
		}
		/// <summary>
		/// Send Pong command
		/// </summary>
		/// <param name="vars">ping arguments</param>
		public void Pong(string vars) {
			_comms.AddMessageToSendQueue("PONG " + vars + "\r\n");
		}
	}
}
