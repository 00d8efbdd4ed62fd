// Stand-in for a telnet proxy (a shell account that telnets on), which can't be had here. It listens
// on a loopback port and takes one username and password, from its command line:
//   mono TelnetProxy.exe <port> <username> <password>
// A client sends its username line, its password line, then "telnet <host> <port>". A wrong
// username or password, or a malformed third line, closes the connection; otherwise it connects to
// that host and port and relays bytes both ways until either side closes.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace stubs
{
	public class TelnetProxy
	{
		private TcpListener listener;
		private string username;
		private string password;

		public TelnetProxy(int port, string username, string password)
		{
			this.username = username;
			this.password = password;
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
		}

		public int Port
		{
			get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
		}

		public static void Main(string[] args)
		{
			TelnetProxy proxy = new TelnetProxy(int.Parse(args[0]), args[1], args[2]);
			Console.WriteLine("Telnet proxy stand-in on 127.0.0.1:" + proxy.Port);
			proxy.Run();
		}

		public void Run()
		{
			while(true)
			{
				TcpClient client = listener.AcceptTcpClient();
				new Thread(delegate() { serve(client); }) { IsBackground = true }.Start();
			}
		}

		private void serve(TcpClient client)
		{
			NetworkStream stream = client.GetStream();
			string[] target = readLine(stream) == username && readLine(stream) == password
				? (readLine(stream) ?? "").Split(' ') : null;
			int port;
			if(target == null || target.Length != 3 || target[0] != "telnet" || !int.TryParse(target[2], out port))
			{
				client.Close();
				return;
			}
			TcpClient server;
			try
			{
				server = new TcpClient(target[1], port);
			}
			catch(SocketException)
			{
				client.Close();
				return;
			}
			new Thread(delegate() { relay(server.GetStream(), stream, client, server); }) { IsBackground = true }.Start();
			relay(stream, server.GetStream(), client, server);
		}

		// Reads one line a byte at a time, so nothing after it is taken from the stream.
		private static string readLine(Stream stream)
		{
			StringBuilder line = new StringBuilder();
			int b;
			while((b = stream.ReadByte()) >= 0 && b != '\n')
			{
				if(b != '\r')
					line.Append((char)b);
			}
			return (b < 0 && line.Length == 0) ? null : line.ToString();
		}

		private static void relay(Stream from, Stream to, TcpClient a, TcpClient b)
		{
			byte[] buffer = new byte[4096];
			try
			{
				int n;
				while((n = from.Read(buffer, 0, buffer.Length)) > 0)
					to.Write(buffer, 0, n);
			}
			catch(IOException)
			{
			}
			catch(ObjectDisposedException)
			{
			}
			a.Close();
			b.Close();
		}
	}
}
