/*
 * Tests login through a stub telnet proxy. throughProxy starts the stub on a background thread and
 * points the settings at it with the given password and timeout. The tests then log in, send a
 * wrong password, or let the timeout expire.
 */
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ixvetix.Tests
{
	public class ProxyTests
	{
		static App throughProxy(string password, int timeOut)
		{
			// Port 0 lets the operating system pick a free port, which is read back through
			// proxy.Port.
			stubs.TelnetProxy proxy = new stubs.TelnetProxy(0, "jane", "secret");
			// A background thread does not keep the test process alive after the tests finish.
			new Thread(proxy.Run) { IsBackground = true }.Start();
			return new App(ios =>
			{
				ios.userDetails.telnetProxy = true;
				ios.userDetails.TelnetServer = "localhost";
				ios.userDetails.TelnetPort = proxy.Port;
				ios.userDetails.TelnetUsername = "jane";
				ios.userDetails.TelnetPassword = password;
				ios.userDetails.TimeOut = timeOut;
			});
		}

		[Fact]
		public void LoginThroughTheTelnetProxyReachesTheServer()
		{
			using (App app = throughProxy("secret", 30))
			{
				app.Login();
				Assert.Equal("JOIN #chat", app.Server.Expect("JOIN"));
				Assert.Contains("Connecting to telnet proxy localhost:", Ui.Do(() => app.Main.TxtConnecting.Text));
			}
		}

		[Fact]
		public void AWrongProxyPasswordEndsBackAtWelcome()
		{
			using (App app = throughProxy("wrong", 1))
			{
				Ui.Do(() => Ui.Raise(app.Control<LinkLabel>("LnkConnect"), "OnClick"));
				// The proxy closes the connection, which the program says at once.
				Ui.Box("Disconnected");
				Ui.Until(() => app.Main.TabPanes.SelectedTab == app.Main.TabWelcome, "the welcome screen");
			}
		}

		[Fact]
		public void ATimeoutBeforeTheProxyIsReachedWarnsAndGoesBackToWelcome()
		{
			// A zero timeout expires before the proxy can be reached.
			using (App app = throughProxy("secret", 0))
			{
				Ui.Do(() => Ui.Raise(app.Control<LinkLabel>("LnkConnect"), "OnClick"));
				Ui.Box("The connection timeout time has been reached\nTry increasing your timeout time in preferences.");
				Ui.Until(() => app.Main.TabPanes.SelectedTab == app.Main.TabWelcome, "the welcome screen");
			}
		}
	}
}
