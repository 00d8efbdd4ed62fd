using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ixvetix;

namespace irc
{
	/// <summary>
	/// Logs in to a telnet proxy, has it telnet to the current IRC server, and hands the socket to
	/// comms, which registers through it as on a direct connection.
	/// </summary>
	public class telnetProxy
	{
		private main _main;

		public telnetProxy(main m)
		{
			_main = m;
		}

		protected void addConnectingText(String message)
		{
			_main.BeginInvoke(new main.AddConnectingText(_main.OnAddConnectingText), new object[]{ new object[]{ message } });
		}

		/// <summary>
		/// The proxy is reached on a background thread so the form stays responsive; the timeout
		/// thread starts at once, as for a direct login.
		/// </summary>
		public void MakeConnection()
		{
			Thread thrd = new Thread(new ThreadStart(this.connect));
			thrd.IsBackground = true;
			thrd.Start();
			new comms.CommsTimeoutThread(_main, main.ios.userDetails.TimeOut);
		}

		protected void connect()
		{
			UserDetails ud = main.ios.userDetails;
			try
			{
				addConnectingText("Connecting to telnet proxy " + ud.TelnetServer + ":" + ud.TelnetPort + "\r\n");
				Socket proxy = new TcpClient(ud.TelnetServer, ud.TelnetPort).Client;
				addConnectingText("Logging in to the proxy as " + ud.TelnetUsername + "\r\n");
				byte[] login = Encoding.ASCII.GetBytes(ud.TelnetUsername + "\r\n" + ud.TelnetPassword + "\r\n"
					+ "telnet " + ud.CurrentServer + " " + ud.CurrentPort + "\r\n");
				proxy.Send(login);
				addConnectingText("Asked the proxy for " + ud.CurrentServer + ":" + ud.CurrentPort + "\r\n");

				_main.Mcomms = new comms(_main);
				_main.Mcomms.TelnetSocketConnect(proxy);
			}
			catch (Exception e)
			{
				_main.BeginInvoke(new main.NoArgDelegate(_main.OnGoToWelcome));
				MessageBox.Show(e.Message, "Error");
			}
		}
	}
}
