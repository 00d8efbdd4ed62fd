/*
 * Exercises the program's dialogs through their private fields: preferences, add friend, add
 * channel, about, the debug pane, the tray menu and the logo's test hooks. Each test fills
 * controls and clicks buttons inside Ui.Do. It then checks the lines the fake server received, the
 * windows and message boxes on the UI thread, and the settings.xml reread by saved() from the
 * test's working folder. Message boxes never block, because the harness closes each one as it
 * appears and records its text in Ui.Boxes, which Ui.Box polls.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ixvetix.Tests
{
	public class DialogTests
	{
		/// <summary>
		/// Loads a new iosettings from settings.xml in the current folder, so it shows what was
		/// written to disk rather than the running program's main.ios.
		/// </summary>
		static iosettings saved()
		{
			iosettings ios = new iosettings();
			ios.LoadUserDetails();
			return ios;
		}

		[Fact]
		public void PreferencesOkSavesEveryTabAndSendsAChangedNickname()
		{
			using (App app = new App())
			{
				app.Login();
				Options o = app.Main.options;
				Ui.Do(() => app.Control<MenuItem>("MnuPreferences").PerformClick());
				Assert.Equal("Jane", Ui.Do(() => Ui.Get<TextBox>(o, "TxtNickName").Text));
				Ui.Do(() =>
				{
					Ui.Get<TextBox>(o, "TxtNickName").Text = "Janet";
					Ui.Get<TextBox>(o, "TxtTimeout").Text = "45";
					Ui.Get<CheckBox>(o, "ChkIgnoreAnon").Checked = true;
					Ui.Get<CheckBox>(o, "ChkTelnetProxy").Checked = true;
					Ui.Get<TextBox>(o, "TxtTelnetPort").Text = "2323";
					Ui.Get<Button>(o, "BtnOK").PerformClick();
				});
				// While logged in, the changed nickname is sent to the server as a NICK line.
				Assert.Equal("NICK Janet", app.Server.Expect("NICK"));
				// OK writes every tab to disk, and the timeout and telnet port text is stored as
				// integers, for example "45" as 45.
				iosettings ios = saved();
				Assert.Equal("Janet", ios.userDetails.NickName);
				Assert.Equal(45, ios.userDetails.TimeOut);
				Assert.True(ios.userDetails.ignoreAnon);
				Assert.True(ios.userDetails.telnetProxy);
				Assert.Equal(2323, ios.userDetails.TelnetPort);
				// OK also hides the preferences window.
				Assert.False(Ui.Do(() => o.Visible));
			}
			// After a login the server refused, a changed nickname is only saved.
			using (App app = new App())
			{
				// Stopping the listener before Login makes the connection attempt fail, which
				// shows up as the Connection refused box.
				app.Server.Dispose();
				Ui.Do(() => Ui.Raise(app.Control<LinkLabel>("LnkConnect"), "OnClick"));
				Ui.Box("Connection refused");
				Options o = app.Main.options;
				Ui.Do(() => app.Control<MenuItem>("MnuPreferences").PerformClick());
				Ui.Do(() => { Ui.Get<TextBox>(o, "TxtNickName").Text = "Janet"; Ui.Get<Button>(o, "BtnOK").PerformClick(); });
				Assert.Equal("Janet", saved().userDetails.NickName);
			}
		}

		[Fact]
		public void PreferencesChecksBlockedAddressesAndServersAndPurges()
		{
			using (App app = new App())
			{
				Options o = app.Main.options;
				Ui.Do(() => app.Control<MenuItem>("MnuPreferences").PerformClick());
				// "nobody" has neither ! nor @ and is refused.
				Ui.Do(() => { Ui.Get<TextBox>(o, "TxtBlockAddress").Text = "nobody"; Ui.Raise(Ui.Get<Button>(o, "BtnBlockAddress"), "OnClick"); });
				Ui.Box("Address must be in nick!user@host");
				// Clearing the recorded boxes makes the next Ui.Box wait for a new box with the
				// same text rather than match this one.
				lock (Ui.Boxes)
					Ui.Boxes.Clear();
				// This address has both characters but puts @ before !, and is refused too.
				Ui.Do(() => { Ui.Get<TextBox>(o, "TxtBlockAddress").Text = "eve@eve.host!~eve"; Ui.Raise(Ui.Get<Button>(o, "BtnBlockAddress"), "OnClick"); });
				Ui.Box("Address must be in nick!user@host");
				Ui.Do(() => { Ui.Get<TextBox>(o, "TxtBlockAddress").Text = "eve!~eve@eve.host"; Ui.Raise(Ui.Get<Button>(o, "BtnBlockAddress"), "OnClick"); });
				// The well-formed address becomes the only blocked user.
				Assert.Equal("eve!~eve@eve.host", Ui.Do(() => main.ios.BlockedUsersArray.Single().ToString()));

				// A port that is not a number is reported by the error provider on its text box.
				Ui.Do(() => { Ui.Get<TextBox>(o, "TxtIRCServerEditPort").Text = "x"; Ui.Raise(Ui.Get<Button>(o, "BtnAddIRCServer"), "OnClick"); });
				Assert.Equal("This is not a valid integer", Ui.Do(() => Ui.Get<ErrorProvider>(o, "ErrProvider").GetError(Ui.Get<TextBox>(o, "TxtIRCServerEditPort"))));
				Ui.Do(() => { Ui.Get<TextBox>(o, "TxtIRCServerEditPort").Text = "6697"; Ui.Raise(Ui.Get<Button>(o, "BtnAddIRCServer"), "OnClick"); });
				// With a valid port but no name, a message box refuses the server.
				Ui.Box("No IRC Server Name Supplied");
				Ui.Do(() => { Ui.Get<TextBox>(o, "TxtIRCServerEditName").Text = "irc.example"; Ui.Raise(Ui.Get<Button>(o, "BtnAddIRCServer"), "OnClick"); });
				// The new server is added after the one from settings.xml, at index 1, and prints
				// as name:port.
				Assert.Equal("irc.example:6697", Ui.Do(() => main.ios.ServersArray[1].ToString()));

				Ui.Do(() =>
				{
					ListBox servers = Ui.Get<ListBox>(o, "LstIRCServers");
					// Purging the selected first server leaves only irc.example, and purging
					// channel 0 empties the channel list in memory.
					servers.SetSelected(0, true);
					Ui.Raise(Ui.Get<Button>(o, "BtnPurgeIRCServer"), "OnClick");
					Ui.Get<ListBox>(o, "LstChannels").SelectedIndex = 0;
					Ui.Get<Button>(o, "BtnPurgeChannel").PerformClick();
				});
				Assert.Equal("irc.example", Ui.Do(() => main.ios.ServersArray.Single().ServerName));
				Assert.Empty(Ui.Do(() => main.ios.ChannelsArray));
				// Cancel does not write the purge, so settings.xml still holds its one channel.
				Ui.Do(() => Ui.Get<Button>(o, "BtnCancel").PerformClick());
				Assert.Single(saved().ChannelsArray);
			}
		}

		[Fact]
		public void AddFriendRefusesAnEmptyNameAndAddsSavesAndShowsAFriend()
		{
			using (App app = new App())
			{
				app.Login();
				Ui.Do(() => app.Control<MenuItem>("MnuAddFriend").PerformClick());
				addFriend dialog = Ui.Open<addFriend>().Single();
				// Add with an empty nickname is refused with a message box.
				Ui.Do(() => Ui.Get<Button>(dialog, "BtnAdd").PerformClick());
				Ui.Box("Please enter a nickname");
				Ui.Do(() => { Ui.Get<TextBox>(dialog, "TxtNickname").Text = "alice"; Ui.Get<Button>(dialog, "BtnAdd").PerformClick(); });
				// The friend is written to disk at once, appears as a side-panel entry and is
				// asked about with ISON.
				Assert.Equal("alice", saved().FriendsArray.Single().Nickname);
				Ui.Until(() => app.Main.PnlMainItems.Controls.OfType<entry>().Any(e => e.LblInfo.Text == "alice"), "the friend's entry");
				// The ISON line has two spaces before the nickname, and Expect matches that whole
				// prefix.
				Assert.Equal("ISON  alice", app.Server.Expect("ISON  alice"));
			}
		}

		[Fact]
		public void AddChannelStoresItWithItsHashAndJoinsItWhileConnected()
		{
			using (App app = new App())
			{
				app.Login();
				// Consumes the JOIN for the channel already in settings.xml, so the next JOIN
				// expectation can only match the new one.
				app.Server.Expect("JOIN #chat");
				Options o = app.Main.options;
				Ui.Do(() => { app.Control<MenuItem>("MnuPreferences").PerformClick(); Ui.Get<Button>(o, "BtnAddChannel").PerformClick(); });
				addChannel dialog = Ui.Open<addChannel>().Single();
				Ui.Do(() => Ui.Get<Button>(dialog, "BtnAdd").PerformClick());
				Ui.Box("Please enter a channel name");
				// The name is typed without a hash. It is joined and saved as #news with an empty
				// key.
				Ui.Do(() => { Ui.Get<TextBox>(dialog, "TxtChannel").Text = "news"; Ui.Get<Button>(dialog, "BtnAdd").PerformClick(); });
				Assert.Equal("JOIN #news", app.Server.Expect("JOIN"));
				Channels added = saved().ChannelsArray[1];
				Assert.Equal("#news", added.ChannelName);
				Assert.Equal("", added.ChannelKey);
				Ui.Until(() => app.Main.PnlMainItems.Controls.OfType<entry>().Any(e => e.LblInfo.Text == "news"), "the channel's entry");
			}
			// After a login that never made a socket (the server name could not be looked up), the
			// channel is only saved.
			using (App app = new App())
			{
				Ui.Do(() => { main.ios.userDetails.CurrentServer = null; Ui.Raise(app.Control<LinkLabel>("LnkConnect"), "OnClick"); });
				// Any recorded message box is taken as the end of the failed login.
				Ui.Until(() => { lock (Ui.Boxes) return Ui.Boxes.Count > 0; }, "the login error");
				Ui.Do(() => { main.ios.userDetails.CurrentServer = "localhost"; app.Control<MenuItem>("MnuAddChannel").PerformClick(); });
				addChannel dialog = Ui.Open<addChannel>().Single();
				Ui.Do(() => { Ui.Get<TextBox>(dialog, "TxtChannel").Text = "news"; Ui.Get<Button>(dialog, "BtnAdd").PerformClick(); });
				Assert.Equal("#news", saved().ChannelsArray[1].ChannelName);
			}
		}

		[Fact]
		public void AboutShowsTheNameAndVersion()
		{
			using (App app = new App())
			{
				Ui.Do(() => app.Control<MenuItem>("mnuAbout").PerformClick());
				About about = Ui.Open<About>().Single();
				// The name and version labels, joined by a space, must read as the expected title.
				Assert.Equal("IxveTix v1.0.0.0", Ui.Do(() => Ui.Get<Label>(about, "LblName").Text + " " + Ui.Get<Label>(about, "LblVersion").Text));
			}
		}

		[Fact]
		public void DebugPaneShowsRawTextAndTogglesBack()
		{
			using (App app = new App())
			{
				app.Login();
				MenuItem debug = app.Control<MenuItem>("MnuDebug");
				// The first click selects the Debug tab, whose text holds raw server lines with
				// their CRLF, such as the MOTD line from App.Login. The second click returns to
				// the connected tab.
				Ui.Do(() => debug.PerformClick());
				Assert.Equal("Debug", Ui.Do(() => app.Main.TabPanes.SelectedTab.Text));
				Assert.Contains(":irc.test 372 Jane :- be nice\r\n", Ui.Do(() => app.Main.TxtDebug.Text));
				Ui.Do(() => debug.PerformClick());
				Assert.Same(app.Main.TabConnected, Ui.Do(() => app.Main.TabPanes.SelectedTab));
			}
		}

		[Fact]
		public void TrayMenuRestoresTheWindowAndExitQuitsAndCloses()
		{
			using (App app = new App())
			{
				app.Login();
				Ui.Do(() => app.Main.Hide());
				// Restore shows the hidden main window. Exit sends QUIT and disposes main.
				Ui.Do(() => app.Control<MenuItem>("mnuRestore").PerformClick());
				Assert.True(Ui.Do(() => app.Main.Visible));
				Ui.Do(() => app.Control<MenuItem>("mnuIconExit").PerformClick());
				Assert.StartsWith("QUIT", app.Server.Expect("QUIT"));
				Assert.True(Ui.Do(() => app.Main.IsDisposed));
			}
		}

		[Fact]
		public void LogoShowsTheTestBalloonAndPictureTheTestPopup()
		{
			using (App app = new App())
			{
				// The logo's balloon with placeholder host and idle text needs no login. The
				// second picture is clicked after login and opens a popup.
				Ui.Do(() => Ui.Raise(app.Control<PictureBox>("PbLogo"), "OnClick"));
				Ui.Until(() => Ui.Balloon("Host: [host_name_may_be_long]\nIdle: [idle time may be long]"), "the test balloon");
				app.Login();
				Ui.Do(() => Ui.Raise(app.Control<PictureBox>("pictureBox1"), "OnClick"));
				popup p = Ui.Open<popup>().Single();
				// The popup rises until its bottom meets the bottom of the primary screen's
				// working area.
				Ui.Until(() => p.Bottom == Screen.PrimaryScreen.WorkingArea.Bottom, "the popup to rise");
			}
		}
	}
}
