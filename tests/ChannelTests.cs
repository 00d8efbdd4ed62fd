/*
 * Drives a channel window end to end. Each test starts the program against the fake server through
 * App and joins #chat, whose names reply lists Jane and @bob. It then feeds server lines with
 * Server.Send and polls the window on the UI thread with Ui.Until or Ui.Do. Outgoing traffic is
 * checked with Server.Expect, which returns the next client line starting with a prefix. Window
 * text is read from the TxtData box through App.Text. Every control is touched inside Ui.Do
 * because the windows live on the one UI thread that Ui owns.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ixvetix.Tests
{
	public class ChannelTests
	{
		/// <summary>
		/// Reads the user list on the UI thread where the window was created, so that Ui.Until can
		/// poll it from the test thread.
		/// </summary>
		static string[] users(channel c)
		{
			return Ui.Do(() => c.GetUsers());
		}

		[Fact]
		public void ChannelWindowFollowsNamesJoinsPartsQuitsAndNickChanges()
		{
			using (App app = new App())
			{
				channel c = app.Join("#chat");
				// Waits for the names reply from App.Join to fill the list with Jane and @bob, so
				// that the joins, parts and nick change below apply to a filled list.
				Ui.Until(() => users(c).Length == 2, "the names");
				app.Server.Send(":carol!~carol@localhost JOIN :#chat");
				app.Server.Send(":dave!~dave@localhost JOIN :#chat");
				app.Server.Send(":bob!~bob@localhost NICK :bobby");
				app.Server.Send(":carol!~carol@localhost PART #chat :bye");
				app.Server.Send(":dave!~dave@localhost QUIT :gone");
				// Traced from two names: carol and dave join, giving four. bob becomes bobby and
				// keeps his @. carol parts and dave quits, leaving @bobby then Jane in that order.
				Ui.Until(() => users(c).SequenceEqual(new[] { "@bobby", "Jane" }), "the user list");
				Assert.True(Ui.Do(() => c.Visible));
				// Parts and quits are written to the text in arrival order, each on its own line.
				Assert.Contains("carol has left #chat\ndave has quit (gone)\n", App.Text(c));
			}
		}

		[Fact]
		public void ChannelWindowShowsTopicMessagesNoticesAndActions()
		{
			using (App app = new App())
			{
				channel c = app.Join("#chat");
				app.Server.Send(":irc.test 332 Jane #chat :the first topic");
				// The target is sent as #CHAT, so the message must still reach the #chat window
				// despite the different case.
				app.Server.Send(":bob!~bob@localhost PRIVMSG #CHAT :hello all");
				app.Server.Send(":bob!~bob@localhost NOTICE #chat :a notice");
				app.Server.Send(":bob!~bob@localhost PRIVMSG #chat :\u0001ACTION waves\u0001");
				app.Server.Send(":bob!~bob@localhost TOPIC #chat :the new topic");
				// The topic change is the last line sent over the one connection, so once the
				// label shows it, all the earlier lines have been handled too.
				Ui.Until(() => c.LblTopic.Text == "Topic: the new topic", "the topic");
				Assert.Equal("irc.test sets Topic to: the first topic\nbob Says:\n hello all\nbob Notice:\n a notice\n *bob waves\nbob sets Topic to: the new topic\n",
					App.Text(c));
			}
		}

		[Fact]
		public void SendingWithTheButtonOrEnterGoesToTheChannel()
		{
			using (App app = new App())
			{
				channel c = app.Join("#chat");
				TextBox entry = Ui.Get<TextBox>(c, "TxtEntry");
				// Both the button click and Ui.Enter run inside Ui.Do. The second text ends in
				// CRLF, which must not appear in the line sent to the server.
				Ui.Do(() => { entry.Text = "first"; ((Button)Ui.Get(c, "BtnSend")).PerformClick(); });
				Assert.Equal("PRIVMSG #chat :first", app.Server.Expect("PRIVMSG"));
				Ui.Do(() => { entry.Text = "second\r\n"; Ui.Enter(entry); });
				Assert.Equal("PRIVMSG #chat :second", app.Server.Expect("PRIVMSG"));
				// Own messages are echoed under the user's nickname with a two-space indent, and
				// the entry box is left empty after each send.
				Assert.Equal("Jane Says:\n  first\nJane Says:\n  second\n", App.Text(c));
				Assert.Equal("", Ui.Do(() => entry.Text));
			}
		}

		[Fact]
		public void UserListOpensPrivateChatAndAsksWhoisAnsweredInABalloon()
		{
			using (App app = new App())
			{
				channel c = app.Join("#chat");
				ListBox list = Ui.Get<ListBox>(c, "LstUsers");
				Ui.Until(() => list.Items.Count == 2, "the names");
				// Double-clicking @bob must open a chat with the bare nickname bob, without the @.
				Ui.Do(() => { list.SelectedItem = "@bob"; Ui.Raise(list, "OnDoubleClick"); });
				chat talk = Ui.Do(() => main.ios.TalkWindows.OfType<chat>().Single());
				Assert.Equal("bob", talk.User.Nickname);
				// Private Chat for the same user must not open a second chat window.
				Ui.Do(() => Ui.Get<MenuItem>(c, "mnuPrivateChat").PerformClick());
				Assert.Single(Ui.Do(() => main.ios.TalkWindows.OfType<chat>().ToArray()));

				Ui.Do(() => Ui.Get<MenuItem>(c, "mnuWhois").PerformClick());
				Assert.Equal("WHOIS bob", app.Server.Expect("WHOIS"));
				// The 311 and 317 replies are shown together in one balloon holding only the host
				// and the idle seconds. The balloon appears once 318 ends the list.
				app.Server.Send(":irc.test 311 Jane bob ~bob bob.host.test * :Bob");
				app.Server.Send(":irc.test 317 Jane bob 42 1700000000 :seconds idle, signon time");
				app.Server.Send(":irc.test 318 Jane bob :End of WHOIS list");
				Ui.Until(() => Ui.Balloon("Host: bob.host.test\nIdle: 42 seconds"), "the WHOIS balloon");
			}
		}

		[Fact]
		public void SidePanelShowsChannelGivesItsMembersAndFolds()
		{
			using (App app = new App())
			{
				channel c = app.Join("#chat");
				Ui.Until(() => users(c).Length == 2, "the names");
				// Hiding the window first lets the double-click on its side-panel entry be seen to
				// show it again.
				Ui.Do(() => c.Hide());
				entry e = app.Entry("chat");
				Ui.Do(() => Ui.Raise(e.LblInfo, "OnDoubleClick"));
				Assert.True(Ui.Do(() => c.Visible));
				// OnInformation is invoked by reflection with null arguments. For a channel entry
				// its balloon lists the members, each followed by a space.
				Ui.Do(() => Ui.Call(e, "OnInformation", null, null));
				Ui.Until(() => Ui.Balloon("Members: @bob Jane "), "the members balloon");

				tab channels = Ui.Do(() => app.Main.PnlMainItems.Controls.OfType<tab>().First());
				// Clicking the channels header's title label folds that section, so the chat entry
				// must leave the panel.
				Ui.Do(() => Ui.Raise(channels.LblTitle, "OnClick"));
				Ui.Until(() => !app.Main.PnlMainItems.Controls.OfType<entry>().Any(x => x.LblInfo.Text == "chat"), "the channels to fold");
				// Folding rebuilds the panel, so the header is looked up again before clicking it,
				// this time the tab itself, to unfold.
				channels = Ui.Do(() => app.Main.PnlMainItems.Controls.OfType<tab>().First());
				Ui.Do(() => Ui.Raise(channels, "OnClick"));
				Ui.Until(() => app.Main.PnlMainItems.Controls.OfType<entry>().Any(x => x.LblInfo.Text == "chat"), "the channels to unfold");
			}
		}

		[Fact]
		public void MentioningMyNicknameShowsAPopupOnlyWhenThatOptionIsOn()
		{
			// popMentioned starts off through the settings file and is switched on at run time, so
			// one session covers both states.
			using (App app = new App(ios => ios.userDetails.popMentioned = false))
			{
				channel c = app.Join("#chat");
				app.Server.Send(":bob!~bob@localhost PRIVMSG #chat :Jane, first");
				// Waiting for this text makes sure the first mention was handled while the option
				// was still off.
				Ui.Until(() => App.Text(c).Contains("Jane, first"), "the first message");
				Ui.Do(() => main.ios.userDetails.popMentioned = true);
				app.Server.Send(":bob!~bob@localhost PRIVMSG #chat :no name here");
				app.Server.Send(":bob!~bob@localhost PRIVMSG #chat :are you there Jane?");
				Ui.Until(() => Ui.Open<popup>().Length > 0, "the popup");
				// Only the later message that names Jane produced a popup. The earlier mention and
				// the message without the name produced none.
				Assert.Equal(new[] { "are you there Jane?" }, Ui.Open<popup>().Select(p => Ui.Do(() => Ui.Get<Label>(p, "LblText").Text)));
			}
		}
	}
}
