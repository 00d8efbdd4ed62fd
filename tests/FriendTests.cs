/*
 * Tests friend handling against the fake server. withFriends seeds the friends list into
 * settings.xml. Login sends one ISON naming every friend, and each 303 reply sets the online or
 * offline picture on the friends' side-panel entries. Also covered are popups for friends coming
 * online, double-click and Information on friend entries, chats opened by incoming messages, the
 * counter and list for strangers' messages, ignoring strangers, and the CTCP VERSION reply.
 * Results are read from controls on the UI thread and from the lines the server receives through
 * Expect.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ixvetix.Tests
{
	public class FriendTests
	{
		/// <summary>
		/// The settings list alice and carol as friends with empty other fields, and the argument
		/// sets whether a friend coming online shows a popup.
		/// </summary>
		static App withFriends(bool popFriendOnline)
		{
			return new App(ios =>
			{
				ios.FriendsArray = new[] { new Users("alice", "", ""), new Users("carol", "", "") };
				ios.userDetails.popFriendOnline = popFriendOnline;
			});
		}

		[Fact]
		public void IsonTurnsFriendsOnAndOffAndAnnouncesANewcomer()
		{
			using (App app = withFriends(true))
			{
				app.Login();
				// ISON names the friends in list order after two spaces.
				Assert.Equal("ISON  alice carol", app.Server.Expect("ISON"));
				// A reply naming only alice marks carol offline and alice online, and alice's
				// change opens one popup.
				app.Server.Send(":irc.test 303 Jane :alice");
				entry alice = app.Entry("alice"), carol = app.Entry("carol");
				Ui.Until(() => Ui.Get<PictureBox>(carol, "PbFriendOffline").Visible, "carol offline");
				Assert.True(Ui.Do(() => Ui.Get<PictureBox>(alice, "PbFriendOnline").Visible));
				Ui.Until(() => Ui.Open<popup>().Length == 1, "the popup");
				Assert.Equal("alice is now online!!", Ui.Do(() => Ui.Get<Label>(Ui.Open<popup>()[0], "LblText").Text));

				// Only carol is new this time, so exactly one more popup opens, making two.
				app.Server.Send(":irc.test 303 Jane :alice carol");
				Ui.Until(() => Ui.Get<PictureBox>(carol, "PbFriendOnline").Visible, "carol online");
				Assert.Equal(2, Ui.Open<popup>().Length);
			}
		}

		[Fact]
		public void NoPopupForAFriendOnlineWhenThatOptionIsOff()
		{
			using (App app = withFriends(false))
			{
				app.Login();
				app.Server.Send(":irc.test 303 Jane :alice carol");
				Ui.Until(() => Ui.Get<PictureBox>(app.Entry("carol"), "PbFriendOnline").Visible, "carol online");
				// The sleep gives any popup time to open before the check that none did.
				System.Threading.Thread.Sleep(300);
				Assert.Empty(Ui.Open<popup>());
			}
		}

		[Fact]
		public void DoubleClickingAFriendChatsOrSaysOfflineAndInformationAsksWhois()
		{
			using (App app = withFriends(true))
			{
				app.Login();
				app.Server.Send(":irc.test 303 Jane :alice");
				entry alice = app.Entry("alice"), carol = app.Entry("carol");
				Ui.Until(() => Ui.Get<PictureBox>(carol, "PbFriendOffline").Visible, "carol offline");
				// Double-clicking an offline friend is refused with a message box, and Information
				// shows an offline balloon instead of asking the server.
				Ui.Do(() => Ui.Raise(carol.LblInfo, "OnDoubleClick"));
				Ui.Box("You cannot talk to carol he/she is offline!");
				Ui.Do(() => Ui.Call(carol, "OnInformation", null, null));
				Ui.Until(() => Ui.Balloon("No information on this friend because they are offline."), "the offline balloon");

				// For an online friend the same actions open a chat and send WHOIS.
				Ui.Do(() => Ui.Raise(alice.LblInfo, "OnDoubleClick"));
				Assert.Equal("alice", Ui.Do(() => main.ios.TalkWindows.OfType<chat>().Single().User.Nickname));
				Ui.Do(() => Ui.Call(alice, "OnInformation", null, null));
				Assert.Equal("WHOIS alice", app.Server.Expect("WHOIS"));
			}
		}

		[Fact]
		public void FriendsMessageOpensAChatThatTakesSendsNoticesActionsAndNoSuchNick()
		{
			using (App app = withFriends(true))
			{
				app.Login();
				// A private message from a friend opens a chat bound to the full nick!user@host
				// sender, and it shows a popup.
				app.Server.Send(":alice!~alice@alice.host PRIVMSG Jane :hi Jane");
				Ui.Until(() => main.ios.TalkWindows.OfType<chat>().Any(), "the chat window");
				chat c = Ui.Do(() => main.ios.TalkWindows.OfType<chat>().Single());
				Assert.Equal("alice!~alice@alice.host", c.User.ToString());
				Ui.Until(() => Ui.Open<popup>().Length == 1, "the popup");

				app.Server.Send(":alice!~alice@alice.host NOTICE Jane :a notice");
				app.Server.Send(":alice!~alice@alice.host PRIVMSG Jane :\u0001ACTION smiles\u0001");
				Ui.Until(() => App.Text(c).Contains("*alice smiles"), "the action");
				TextBox entry = Ui.Get<TextBox>(c, "TxtEntry");
				Ui.Do(() => { entry.Text = "hello alice"; ((Button)Ui.Get(c, "BtnSend")).PerformClick(); });
				Assert.Equal("PRIVMSG alice :hello alice", app.Server.Expect("PRIVMSG"));
				// The 401 reply, arriving after the send, writes "Nickname does not exist" into
				// the chat.
				app.Server.Send(":irc.test 401 Jane alice :No such nick or channel name");
				Ui.Until(() => App.Text(c).EndsWith("Nickname does not exist\n"), "no such nick");
				// Received lines have a one-space indent and the user's own lines two, as in
				// channel windows.
				Assert.Equal("alice Says:\n hi Jane\nalice Notice:\n a notice\n *alice smiles\nJane Says:\n  hello alice\nNickname does not exist\n", App.Text(c));
			}
		}

		[Fact]
		public void StrangersMessagesAreCountedListedAndReplayedInAChat()
		{
			using (App app = new App())
			{
				app.Login();
				app.Server.Send(":eve!~eve@eve.host PRIVMSG Jane :one");
				app.Server.Send(":eve!~eve@eve.host PRIVMSG Jane :two");
				// The first control in the side panel is the messages counter.
				messages counter = Ui.Do(() => (messages)app.Main.PnlMainItems.Controls[0]);
				// Two lines from eve give a count of 1. Each line still opens a popup, and no chat
				// window opens.
				Ui.Until(() => Ui.Get<Label>(counter, "LblMessages").Text == "You have 1 message", "the counter");
				Ui.Until(() => Ui.Open<popup>().Length == 2, "the popups");
				Assert.Empty(Ui.Do(() => main.ios.TalkWindows.ToArray()));

				Ui.Do(() => Ui.Raise(Ui.Get<Label>(counter, "LblMessages"), "OnDoubleClick"));
				ListBox senders = Ui.Get<ListBox>(app.Main.MessagesWin, "LstNicks");
				Assert.True(Ui.Do(() => app.Main.MessagesWin.Visible));
				// Opening eve from the messages window's list replays both stored lines into a new
				// chat and brings the count back to 0.
				Ui.Do(() => { senders.SelectedIndex = 0; Ui.Raise(senders, "OnDoubleClick"); });
				chat c = Ui.Do(() => main.ios.TalkWindows.OfType<chat>().Single());
				Ui.Until(() => App.Text(c) == "eve Says:\n one\neve Says:\n two\n", "the replay");
				Ui.Until(() => Ui.Get<Label>(counter, "LblMessages").Text == "You have 0 messages", "the counter");

				// The icon blinks on the UI thread, and stops once a folded header has rebuilt the panel.
				app.Server.Send(":mallory!~m@m.host PRIVMSG Jane :three");
				Ui.Until(() => Ui.Get<Label>(counter, "LblMessages").Text == "You have 1 message", "the counter");
				PictureBox icon = Ui.Get<PictureBox>(counter, "PbMessages");
				int blinks = 0;
				bool offThread = false;
				// The handler runs on whichever thread changes Visible, so InvokeRequired there
				// would mean the blink came from another thread.
				Ui.Do(() => icon.VisibleChanged += (s, e) => { offThread |= icon.InvokeRequired; blinks++; });
				Ui.Until(() => blinks >= 2, "the icon to blink");
				Assert.False(offThread);
				// Clicking the first header's title disposes this counter. The blink count is then
				// sampled and must not grow over two seconds.
				Ui.Do(() => Ui.Raise(app.Main.PnlMainItems.Controls.OfType<tab>().First().LblTitle, "OnClick"));
				Ui.Until(() => counter.IsDisposed, "the panel to be rebuilt");
				int before = Ui.Do(() => blinks);
				System.Threading.Thread.Sleep(2000);
				Assert.Equal(before, Ui.Do(() => blinks));
			}
		}

		[Fact]
		public void StrangersAreIgnoredWhenThatOptionIsOn()
		{
			using (App app = new App(ios => ios.userDetails.ignoreAnon = true))
			{
				app.Login();
				app.Server.Send(":eve!~eve@eve.host PRIVMSG Jane :one");
				// The PONG is awaited after the stranger's message, so that message has been read
				// before the checks, and the sleep lets its handling finish.
				app.Server.Send("PING :after");
				app.Server.Expect("PONG");
				System.Threading.Thread.Sleep(300);
				// With ignoreAnon on, the stranger is neither counted nor shown in a popup.
				Assert.Equal(0, Ui.Do(() => app.Main.MessagesWin.ReturnNickCount()));
				Assert.Empty(Ui.Open<popup>());
			}
		}

		[Fact]
		public void CtcpVersionIsAnswered()
		{
			using (App app = new App())
			{
				app.Login();
				app.Server.Send(":eve!~eve@eve.host PRIVMSG Jane :\u0001VERSION\u0001");
				Assert.Equal("NOTICE eve :\u0001VERSION ixveTix 1.0.0.0 .NET Compatible\u0001", app.Server.Expect("NOTICE"));
				Assert.Equal(0, Ui.Do(() => app.Main.MessagesWin.ReturnNickCount()));
			}
		}
	}
}
