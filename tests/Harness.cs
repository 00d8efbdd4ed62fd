using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ixvetix;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ixvetix.Tests
{
	/// <summary>
	/// One UI thread for the whole run. It answers every message box at once and keeps its text.
	/// </summary>
	public static class Ui
	{
		static Form pump;
		public static readonly List<string> Boxes = new List<string>();

		static Ui()
		{
			// The UI thread must not touch this class's statics before this constructor ends.
			ManualResetEvent ready = new ManualResetEvent(false);
			Form form = null;
			Thread t = new Thread(() =>
			{
				form = new Form();
				IntPtr h = form.Handle;
				System.Windows.Forms.Timer boxes = new System.Windows.Forms.Timer { Interval = 50 };
				boxes.Tick += (s, e) => closeBoxes();
				boxes.Start();
				ready.Set();
				Application.Run();
			});
			t.IsBackground = true;
			t.SetApartmentState(ApartmentState.STA);
			t.Start();
			ready.WaitOne();
			pump = form;
			// Ends the message loop before Mono tears the process down, so nothing of Windows
			// Forms is left for the finalizers.
			AppDomain.CurrentDomain.ProcessExit += (s, e) => pump.Invoke(new MethodInvoker(Application.Exit));
		}

		static void closeBoxes()
		{
			foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
			{
				if (f.GetType().Name != "MessageBoxForm")
					continue;
				lock (Boxes)
					Boxes.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
				f.BeginInvoke(new MethodInvoker(f.Close));
			}
		}

		public static T Do<T>(Func<T> f)
		{
			return (T)pump.Invoke(f);
		}

		public static void Do(Action a)
		{
			pump.Invoke(a);
		}

		public static void Until(Func<bool> condition, string what)
		{
			DateTime end = DateTime.Now.AddSeconds(10);
			while (!Do(condition))
			{
				Assert.True(DateTime.Now < end, "timed out waiting for " + what);
				Thread.Sleep(50);
			}
		}

		public static void Box(string text)
		{
			Until(() => { lock (Boxes) return Boxes.Contains(text); }, "message box " + text);
		}

		public static T[] Open<T>() where T : Form
		{
			return Do(() => Application.OpenForms.OfType<T>().ToArray());
		}

		/// <summary>The balloon that Mono shows for NotifyIcon.ShowBalloonTip carries its text as Text.</summary>
		public static bool Balloon(string text)
		{
			return Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "BalloonWindow" && f.Text == text);
		}

		public static object Get(object o, string field)
		{
			return o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
		}

		public static T Get<T>(object o, string field)
		{
			return (T)Get(o, field);
		}

		/// <summary>Calls a method that the class keeps to itself, such as an event handler.</summary>
		public static object Call(object o, string method, params object[] args)
		{
			return o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, args);
		}

		/// <summary>Raises a control's event as Windows Forms does, e.g. "OnClick".</summary>
		public static void Raise(Control c, string on)
		{
			typeof(Control).GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
		}

		public static void Enter(Control c)
		{
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { new KeyEventArgs(Keys.Enter) });
			typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { new KeyEventArgs(Keys.Enter) });
		}
	}

	/// <summary>
	/// The other end of the client's connection: an IRC server that says what a test tells it.
	/// </summary>
	public class FakeServer : IDisposable
	{
		TcpListener listener;
		TcpClient client;
		readonly List<string> received = new List<string>();
		int read;
		/// <summary>Set once the client has closed its end of the connection.</summary>
		public volatile bool Closed;

		public FakeServer()
		{
			// The client connects to the first address that "localhost" resolves to.
			listener = new TcpListener(Dns.GetHostAddresses("localhost")[0], 0);
			listener.Start();
			listener.BeginAcceptTcpClient(accepted, null);
		}

		public int Port
		{
			get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
		}

		void accepted(IAsyncResult ar)
		{
			try
			{
				client = listener.EndAcceptTcpClient(ar);
			}
			catch (ObjectDisposedException)
			{
				return;
			}
			StreamReader r = new StreamReader(client.GetStream(), Encoding.ASCII);
			new Thread(() =>
			{
				string line;
				try
				{
					while ((line = r.ReadLine()) != null)
						lock (received)
							received.Add(line);
				}
				catch (IOException)
				{
				}
				Closed = true;
			}) { IsBackground = true }.Start();
		}

		public void Send(string line)
		{
			Expect(null);
			byte[] b = Encoding.ASCII.GetBytes(line + "\r\n");
			client.GetStream().Write(b, 0, b.Length);
		}

		/// <summary>Waits for the next line from the client that starts with the prefix (null: only for the connection).</summary>
		public string Expect(string prefix)
		{
			DateTime end = DateTime.Now.AddSeconds(10);
			while (true)
			{
				lock (received)
				{
					if (prefix == null && client != null)
						return null;
					for (; prefix != null && read < received.Count; read++)
					{
						if (received[read].StartsWith(prefix))
							return received[read++];
					}
				}
				Assert.True(DateTime.Now < end, "the client did not send " + (prefix ?? "a connection"));
				Thread.Sleep(20);
			}
		}

		public void Dispose()
		{
			listener.Stop();
			if (client != null)
				client.Close();
		}
	}

	/// <summary>
	/// The program as a user starts it: settings.xml in the working folder, main shown on the UI
	/// thread, its current server pointed at the fake server.
	/// </summary>
	public class App : IDisposable
	{
		public main Main;
		public FakeServer Server = new FakeServer();
		readonly string home = Directory.GetCurrentDirectory();

		public App() : this(null)
		{
		}

		/// <param name="settings">changes to the shipped settings.xml before the program reads it</param>
		public App(Action<iosettings> settings)
		{
			string dir = Path.Combine(Path.GetTempPath(), "ixvetix-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.xml"), Path.Combine(dir, "settings.xml"));
			Directory.SetCurrentDirectory(dir);
			iosettings ios = new iosettings();
			ios.LoadUserDetails();
			ios.userDetails.CurrentPort = Server.Port;
			ios.ServersArray[0].Port = Server.Port;
			if (settings != null)
				settings(ios);
			ios.SaveUserDetails();
			lock (Ui.Boxes)
				Ui.Boxes.Clear();
			Main = Ui.Do(() => { main m = new main(); m.Show(); return m; });
		}

		public T Control<T>(string name)
		{
			return Ui.Get<T>(Main, name);
		}

		/// <summary>Clicks Login... and lets the server answer up to the end of the MOTD.</summary>
		public void Login()
		{
			Ui.Do(() => Ui.Raise(Control<LinkLabel>("LnkConnect"), "OnClick"));
			Server.Expect("NICK");
			Server.Send(":irc.test 001 Jane :Welcome to the test network");
			Server.Send(":irc.test 375 Jane :- irc.test Message of the day -");
			Server.Send(":irc.test 372 Jane :- be nice");
			Server.Send(":irc.test 376 Jane :End of MOTD command");
			Ui.Until(() => Main.TabPanes.SelectedTab == Main.TabConnected, "the connected screen");
		}

		/// <summary>Logs in, then joins a channel that bob is in.</summary>
		public channel Join(string name)
		{
			Login();
			Server.Expect("JOIN #chat");
			Server.Send(":Jane!~jane@localhost JOIN :" + name);
			Server.Send(":irc.test 353 Jane = " + name + " :Jane @bob");
			Ui.Until(() => main.ios.TalkWindows.OfType<channel>().Any(), "the channel window");
			return Ui.Do(() => main.ios.TalkWindows.OfType<channel>().First());
		}

		/// <summary>The side panel's entry with that text.</summary>
		public entry Entry(string text)
		{
			return Ui.Do(() => Main.PnlMainItems.Controls.OfType<entry>().First(e => e.LblInfo.Text == text));
		}

		public static string Text(Form window)
		{
			return Ui.Do(() => ((RichTextBox)Ui.Get(window, "TxtData")).Text);
		}

		public void Dispose()
		{
			// The program closes its own socket first, so that no receive callback finds the
			// server gone after the window has been disposed.
			Ui.Do(() =>
			{
				try
				{
					Main.Mcomms.CloseSocket();
				}
				catch
				{
				}
			});
			Thread.Sleep(200);
			Ui.Do(() =>
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
				{
					if (f != Main && f.GetType().Assembly == typeof(main).Assembly)
						f.Dispose();
				}
				// The login timeout thread outlives a closed window only because this process does.
				if (Main.Timeout != null)
					Main.Timeout.Abort();
				Main.Dispose();
			});
			Server.Dispose();
			Directory.SetCurrentDirectory(home);
		}
	}
}
