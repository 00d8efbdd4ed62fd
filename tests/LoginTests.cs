/*
 * Tests that drive the client's main form end to end through the App harness, which runs it
 * against a stub IRC server. Each test builds an App in a using block, sometimes editing the
 * settings object first through a lambda. It reads and clicks controls on the UI thread with Ui.Do
 * and Ui.Raise, swaps protocol lines with app.Server.Send and Expect, and checks message boxes
 * with Ui.Box and Ui.Boxes. Most tests send a UI event, then wait for the client's line or screen
 * change, because the client answers on other threads.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ixvetix.Tests
{
	public class LoginTests
	{
		[Fact]
		public void StartShowsWelcomeWithVersionAndSavedServers()
		{
			using (App app = new App(ios => ios.ServersArray = new[] { ios.ServersArray[0], new Servers("irc.example", 6697, "") }))
			{
				Assert.Same(app.Main.TabWelcome, Ui.Do(() => app.Main.TabPanes.SelectedTab));
				Assert.Equal("Login...", Ui.Do(() => app.Control<LinkLabel>("LnkConnect").Text));
				Assert.Equal("v1.0.0.0", Ui.Do(() => app.Control<Label>("LblVersion").Text));
				// MenuItems is a non-generic collection, so Cast is needed for LINQ. ToArray runs
				// inside Ui.Do so the items are enumerated on the UI thread.
				MenuItem[] servers = Ui.Do(() => app.Control<MenuItem>("mnuServer").MenuItems.Cast<MenuItem>().ToArray());
				Assert.Equal(new[] { "localhost:" + app.Server.Port, "irc.example:6697" }, servers.Select(m => m.Text));
				Assert.Equal(new[] { true, false }, servers.Select(m => m.Checked));
			}
		}

		[Fact]
		public void PickingAServerMakesItCurrentAndSavesIt()
		{
			using (App app = new App(ios => ios.ServersArray = new[] { ios.ServersArray[0], new Servers("irc.example", 6697, "") }))
			{
				Ui.Do(() => app.Control<MenuItem>("mnuServer").MenuItems[1].PerformClick());
				// A fresh settings object that reloads user details shows the pick was written to
				// storage, not just changed in memory.
				iosettings saved = new iosettings();
				saved.LoadUserDetails();
				Assert.Equal("irc.example", saved.userDetails.CurrentServer);
				Assert.Equal(6697, saved.userDetails.CurrentPort);
				Assert.False(Ui.Do(() => app.Control<MenuItem>("mnuServer").MenuItems[0].Checked));
				// With no connection open, choosing a server raises no message box; the next test
				// covers the connected case.
				Assert.Empty(Ui.Boxes);
			}
		}

		[Fact]
		public void PickingAServerWhileConnectedSaysItAppliesAtNextLogin()
		{
			using (App app = new App())
			{
				app.Login();
				Ui.Do(() => app.Control<MenuItem>("mnuServer").MenuItems[0].PerformClick());
				Ui.Box("Your changes will not be reflected until you next login");
			}
		}

		[Fact]
		public void LoginRegistersShowsProgressAndReachesTheConnectedScreen()
		{
			using (App app = new App(ios => ios.FriendsArray = new[] { new Users("alice", "", "") }))
			{
				Ui.Do(() => Ui.Raise(app.Control<LinkLabel>("LnkConnect"), "OnClick"));
				// Registration sends USER and then NICK. The whole USER line is compared exactly
				// as the client formats it.
				Assert.Equal("USER janem System.Net.IPHostEntry i.am.a.client :Jane Sample", app.Server.Expect("USER"));
				Assert.Equal("NICK Jane", app.Server.Expect("NICK"));
				app.Server.Send(":irc.test 001 Jane :Welcome");
				app.Server.Send(":irc.test 372 Jane :- the message of the day");
				app.Server.Send("PING :irc.test");
				// A PING during login must be answered with a PONG that carries the same token.
				Assert.Equal("PONG :irc.test", app.Server.Expect("PONG"));
				// The progress log fills in asynchronously, so the test waits for the last line
				// before checking the earlier ones.
				Ui.Until(() => app.Main.TxtConnecting.Text.Contains("- the message of the day"), "the MOTD");
				Assert.Contains("Beginning DNS Resolutions for localhost", Ui.Do(() => app.Main.TxtConnecting.Text));
				Assert.Contains("Attempting Connection to localhost:" + app.Server.Port, Ui.Do(() => app.Main.TxtConnecting.Text));
				// Until end of MOTD arrives, the client stays on the connecting screen.
				Assert.Same(app.Control<TabPage>("TabConnecting"), Ui.Do(() => app.Main.TabPanes.SelectedTab));

				// Reply 376 moves the client to the connected screen, where it joins the saved
				// channel and asks ISON about the saved friends.
				app.Server.Send(":irc.test 376 Jane :End of MOTD command");
				Ui.Until(() => app.Main.TabPanes.SelectedTab == app.Main.TabConnected, "the connected screen");
				Assert.Equal("JOIN #chat", app.Server.Expect("JOIN"));
				// The double space is part of the expected text.
				Assert.Equal("ISON  alice", app.Server.Expect("ISON"));
				Assert.Equal("Jane", Ui.Do(() => app.Control<Label>("LblNickname").Text));
				Assert.Equal("On: localhost:" + app.Server.Port, Ui.Do(() => app.Main.LblServer.Text));
				// Five entries are expected: message count, channels header, one channel, friends
				// header and one friend.
				Ui.Until(() => app.Main.PnlMainItems.Controls.Count == 5, "the side panel");
				Assert.Equal(new[] { "You have 0 messages", "My #Channels", "chat", "My Friends", "alice" },
					Ui.Do(() => app.Main.PnlMainItems.Controls.Cast<Control>().Select(c => c.Controls.OfType<Label>().First().Text).ToArray()));
				Assert.Equal(10000, Ui.Do(() => app.Main.Mcomms.IrcTx.IsOnTimer.Interval));
			}
		}

		[Fact]
		public void NoLoginBeforeTheTimeoutWarnsAndGoesBackToWelcome()
		{
			// A one-second timeout makes the warning appear quickly.
			using (App app = new App(ios => ios.userDetails.TimeOut = 1))
			{
				Ui.Do(() => Ui.Raise(app.Control<LinkLabel>("LnkConnect"), "OnClick"));
				// Waiting for NICK means the connection attempt is under way before the timeout
				// fires.
				app.Server.Expect("NICK");
				Ui.Box("The connection timeout time has been reached\nTry increasing your timeout time in preferences.");
				Ui.Until(() => app.Main.TabPanes.SelectedTab == app.Main.TabWelcome, "the welcome screen");
				Ui.Until(() => !app.Main.Timeout.IsAlive, "the timeout thread to end");
				// The timeout can end before DNS has made the socket: the timeout thread closes a
				// comms without one, and no connection is made once DNS answers.
				comms early = new comms(app.Main);
				early.CloseSocket();
				string error;
				// The call still reports success. The half-second sleep gives the lookup time to
				// finish, so the null check below is meaningful.
				Assert.True(early.ConnectSocket(out error));
				System.Threading.Thread.Sleep(500);
				Assert.Null(early.ClientSocket);
			}
		}

		[Fact]
		public void CancelSigninGoesBackToWelcomeAndStopsTheTimeout()
		{
			// A three-second timeout is outlasted by the 3.5-second sleep below, which proves the
			// cancel stopped it.
			using (App app = new App(ios => ios.userDetails.TimeOut = 3))
			{
				Ui.Do(() => Ui.Raise(app.Control<LinkLabel>("LnkConnect"), "OnClick"));
				app.Server.Expect("NICK");
				Ui.Do(() => Ui.Raise(app.Control<LinkLabel>("LnkCancelSignin"), "OnClick"));
				Assert.Same(app.Main.TabWelcome, Ui.Do(() => app.Main.TabPanes.SelectedTab));
				Ui.Until(() => app.Server.Closed, "the connection to close");
				// An end of MOTD arriving after the cancel must not bring up the connected screen.
				app.Server.Send(":irc.test 376 Jane :End of MOTD command");
				System.Threading.Thread.Sleep(3500);
				Assert.Same(app.Main.TabWelcome, Ui.Do(() => app.Main.TabPanes.SelectedTab));
				Assert.Empty(Ui.Boxes);
			}
		}

		[Fact]
		public void ALostConnectionSaysSoAndGoesBackToWelcome()
		{
			using (App app = new App())
			{
				channel ch = app.Join("#chat");
				// Disposing the stub server drops the client's connection from the server side.
				app.Server.Dispose();
				Ui.Box("Disconnected");
				Ui.Until(() => app.Main.TabPanes.SelectedTab == app.Main.TabWelcome, "the welcome screen");
				Assert.False(Ui.Do(() => app.Main.Mcomms.ClientSocket.Connected));
				// The joined channel window is hidden when the connection is lost.
				Assert.False(Ui.Do(() => ch.Visible));
			}
		}

		[Fact]
		public void TakenNicknameSendsTheAlternativeThenGivesUp()
		{
			using (App app = new App())
			{
				Ui.Do(() => Ui.Raise(app.Control<LinkLabel>("LnkConnect"), "OnClick"));
				app.Server.Expect("NICK Jane");
				// Reply 433 means the nickname is taken; the client tries once more with "2"
				// appended.
				app.Server.Send(":irc.test 433 * Jane :Nickname already in use");
				Assert.Equal("NICK Jane2", app.Server.Expect("NICK"));
				Ui.Until(() => app.Control<Label>("LblNickname").Text == "Jane2", "the alternative nickname");
				app.Server.Send(":irc.test 433 * Jane2 :Nickname already in use");
				// When the alternative is also taken, the client shows a box instead of trying
				// again.
				Ui.Box("Alternative Nick In Use");
			}
		}

		[Fact]
		public void DoubleClickingTheNicknameChangesIt()
		{
			using (App app = new App())
			{
				app.Login();
				TextBox box = app.Control<TextBox>("TxtNewNick");
				Ui.Do(() => Ui.Raise(app.Control<Label>("LblNickname"), "OnDoubleClick"));
				// Double-clicking the label fills the box with the current nickname.
				Assert.Equal("Jane", Ui.Do(() => box.Text));
				Ui.Do(() => { box.Text = "Janet"; Ui.Enter(box); });
				Assert.Equal("NICK Janet", app.Server.Expect("NICK"));
				app.Server.Send(":Jane!~jane@localhost NICK :Janet");
				// The nickname changes only when the server echoes NICK, so the test waits on the
				// shared settings.
				Ui.Until(() => main.ios.connectedDetails.NickName == "Janet", "the new nickname");
				Assert.Equal("Janet", Ui.Do(() => app.Control<Label>("LblNickname").Text));
			}
		}

		[Fact]
		public void DisconnectQuitsClosesTalkWindowsAndGoesToWelcome()
		{
			using (App app = new App())
			{
				channel ch = app.Join("#chat");
				// A chat opened before the channel stands first in TalkWindows.
				chat c = Ui.Do(() => { chat x = new chat(app.Main, app.Main.Mcomms, new Users("bob", "", "")); x.Show(); main.ios.TalkWindows.Reverse(); return x; });
				Ui.Do(() => app.Control<MenuItem>("MnuDisconnect").PerformClick());
				// The QUIT line may carry a message, so only its start is checked.
				Assert.StartsWith("QUIT", app.Server.Expect("QUIT"));
				Ui.Until(() => app.Main.TabPanes.SelectedTab == app.Main.TabWelcome, "the welcome screen");
				// Disconnecting empties TalkWindows and disposes the private chat as well as the
				// channel window.
				Assert.Empty(Ui.Do(() => main.ios.TalkWindows.ToArray()));
				Assert.True(Ui.Do(() => c.IsDisposed));
				Assert.False(Ui.Do(() => ch.Visible));
			}
		}
	}
}
