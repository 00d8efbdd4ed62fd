using System;
using System.Collections;
using System.Windows.Forms;

namespace ixvetix
{
	/// <summary>
	/// The receiver part of the IRC client: acts on every line from the server. DoAction runs on
	/// the socket's thread; all but PING is handled on the form's thread through Invoke, so a
	/// window opened for one line is in TalkWindows before the next line is handled.
	/// </summary>
	public class RecvAction
	{
		private main _main;
		private comms _comms;

		protected delegate void LineAction(interpret line);

		/* Set at the end of the MOTD; until then the server's text goes to the connecting screen */
		protected bool loggedIn = false;

		/* The nicks listed in the last ISON reply, so only a newly listed friend is announced */
		protected IList onlineFriends = new string[0];

		/* Parts of a WHOIS reply, shown together at its end */
		protected string whoisHost = "";
		protected string whoisIdle = "";

		public RecvAction(main m, comms c)
		{
			_main = m;
			_comms = c;
		}

		public void DoAction(interpret line)
		{
			if(line.OtherCommand.Equals("PING"))
			{
				_comms.IrcTx.Pong(line.OriginalMessage.Substring(5));
				return;
			}
			// Only lines with a prefix are acted on; DeliveryNicks is null for any other.
			if(line.DeliveryNicks == null)
				return;
			_main.Invoke(new LineAction(act), new object[]{ line });
		}

		protected void act(interpret line)
		{
			string nick = (line.User == null) ? null : line.User.Nickname;
			string target = (line.DeliveryNicks.Length > 0) ? line.DeliveryNicks[0].TrimStart(':') : "";
			string text = trailing(line);

			if(line.Server != null && (!loggedIn || line.MessageString.Equals("NOTICE")))
				_main.OnAddConnectingText(new object[]{ text + "\r\n" });

			switch(line.MessageCode)
			{
				case 1:
					main.ios.connectedDetails.NickName = target;
					_main.OnSetNick(new object[]{ target });
					return;
				case 376:
				case 422:
					// End of the MOTD, or no MOTD at all: logged in
					loggedIn = true;
					_main.OnSetConnectedTab();
					_main.LblServer.Text = "On: " + main.ios.userDetails.CurrentServer + ":" + main.ios.userDetails.CurrentPort;
					_comms.IrcTx.JoinChannels(main.ios.ChannelsArray);
					_comms.IrcTx.IsOn();
					return;
				case 433:
					_comms.IrcTx.SendAlternativeNick();
					_comms.IrcTx.sentAlternativeNick = true;
					return;
				case 353:
					// :server 353 me = #chan :nick @op +voice
					channel names = findChannel(line.SpaceParts[4]);
					if(names != null)
						names.AddUsers(text.Split(' '));
					return;
				case 332:
					channel topic = findChannel(line.SpaceParts[3]);
					if(topic != null)
						topic.appendTopic(line.Server, text);
					return;
				case 303:
					isOnReply(text.Split(' '));
					return;
				case 401:
					chat nonick = findChat(line.SpaceParts[3]);
					if(nonick != null)
						nonick.NoNick();
					return;
				case 311:
					// :server 311 me nick user host * :real name
					whoisHost = line.SpaceParts[5];
					whoisIdle = "";
					return;
				case 317:
					whoisIdle = line.SpaceParts[4] + " seconds";
					return;
				case 318:
					new balloon().NotifyBalloon("About " + line.SpaceParts[3], "Host: " + whoisHost + "\n" + "Idle: " + whoisIdle,
						balloon.BalloonMessageType.Info, 1000, _main.nIcon);
					return;
			}

			if(nick == null)
				return;

			switch(line.MessageString)
			{
				case "JOIN":
					channel joined = findChannel(target);
					if(isMe(nick))
					{
						if(joined == null)
							joined = new channel(_main, _comms, target);
						joined.Show();
					}
					else if(joined != null)
						joined.AddUsers(new string[]{ nick });
					break;
				case "PART":
					channel left = findChannel(target);
					if(left != null)
					{
						left.DeleteUsers(nickForms(nick));
						left.appendLeaveMessage(nick + " has left " + left.ChannelName);
					}
					break;
				case "QUIT":
					for(int i = 0; i < main.ios.TalkWindows.Count; i++)
					{
						channel c = main.ios.TalkWindows[i] as channel;
						if(c != null && listedAny(c.GetUsers(), nickForms(nick)))
						{
							c.DeleteUsers(nickForms(nick));
							c.appendLeaveMessage(nick + " has quit (" + text + ")");
						}
					}
					break;
				case "NICK":
					rename(nick, target);
					if(isMe(nick))
					{
						main.ios.connectedDetails.NickName = target;
						_main.OnSetNick(new object[]{ target });
					}
					break;
				case "TOPIC":
					channel topic = findChannel(target);
					if(topic != null)
						topic.appendTopic(nick, text);
					break;
				case "PRIVMSG":
					privMessage(line, nick, target, text);
					break;
				case "NOTICE":
					talkWindow tw = findChannel(target);
					if(tw == null)
						tw = findChat(nick);
					if(tw != null)
						tw.OnAddNotice(new object[]{ nick, text });
					break;
			}
		}

		protected void privMessage(interpret line, string nick, string target, string text)
		{
			channel c = findChannel(target);
			if(c != null)
			{
				write(c, nick, text);
				if(main.ios.userDetails.popMentioned && text.IndexOf(main.ios.connectedDetails.NickName) >= 0)
					_main.OnShowPopup(new object[]{ nick + " on " + c.ChannelName, text });
				return;
			}
			if(!isMe(target))
				return;
			if(text.Equals("\u0001VERSION\u0001"))
			{
				_comms.IrcTx.SendVersion(nick);
				return;
			}

			chat ch = findChat(nick);
			if(ch != null)
			{
				write(ch, nick, text);
			}
			else if(isFriend(nick))
			{
				ch = new chat(_main, _comms, line.User);
				ch.Show();
				write(ch, nick, text);
				if(main.ios.userDetails.popFriendMessage)
					_main.OnShowPopup(new object[]{ "Message from " + nick, text });
			}
			else if(!main.ios.userDetails.ignoreAnon)
			{
				_main.MessagesWin.AddMessage(line.User, text);
				_main.OnUpdateMessages();
				if(main.ios.userDetails.popAnonMessage)
					_main.OnShowPopup(new object[]{ "Message from " + nick, text });
			}
		}

		/* A CTCP ACTION is written as an action, anything else as a message */
		protected void write(talkWindow tw, string nick, string text)
		{
			if(text.StartsWith("\u0001ACTION "))
				tw.appendAction(nick, text.Substring(8).TrimEnd('\u0001'));
			else
				tw.OnAddPrivMessage(new object[]{ nick, text });
		}

		/* Friend entries follow the second tab of the side panel */
		protected void isOnReply(string[] names)
		{
			int tabs = 0;
			for(int i = 0; i < _main.PnlMainItems.Controls.Count; i++)
			{
				Control ctl = _main.PnlMainItems.Controls[i];
				if(ctl is tab)
					tabs++;
				else if(tabs == 2 && ctl is entry)
				{
					entry e = (entry)ctl;
					if(!listed(names, e.LblInfo.Text))
						e.OnOffline();
					else if(!listed(onlineFriends, e.LblInfo.Text))
						e.OnOnline();
				}
			}
			onlineFriends = names;
		}

		/* Renames a nick in every channel's list, keeping its @ or + mark */
		protected void rename(string nick, string newNick)
		{
			string[] forms = nickForms(nick);
			string[] newForms = nickForms(newNick);
			for(int i = 0; i < main.ios.TalkWindows.Count; i++)
			{
				channel c = main.ios.TalkWindows[i] as channel;
				for(int m = 0; c != null && m < forms.Length; m++)
				{
					if(listed(c.GetUsers(), forms[m]))
					{
						c.DeleteUsers(new string[]{ forms[m] });
						c.AddUsers(new string[]{ newForms[m] });
					}
				}
			}
		}

		protected channel findChannel(string name)
		{
			for(int i = 0; i < main.ios.TalkWindows.Count; i++)
			{
				channel c = main.ios.TalkWindows[i] as channel;
				if(c != null && String.Compare(c.ChannelName, name, true) == 0)
					return c;
			}
			return null;
		}

		protected chat findChat(string nick)
		{
			for(int i = 0; i < main.ios.TalkWindows.Count; i++)
			{
				chat c = main.ios.TalkWindows[i] as chat;
				if(c != null && String.Compare(c.User.Nickname, nick, true) == 0)
					return c;
			}
			return null;
		}

		protected bool isMe(string nick)
		{
			return String.Compare(nick, main.ios.connectedDetails.NickName, true) == 0;
		}

		protected bool isFriend(string nick)
		{
			return listed(main.ios.FriendsArray, nick);
		}

		/* Nicks compare without regard to case; a list may hold strings or people */
		protected static bool listed(IList list, string nick)
		{
			for(int i = 0; i < list.Count; i++)
			{
				string item = (list[i] is IPerson) ? ((IPerson)list[i]).Nickname : (string)list[i];
				if(String.Compare(item, nick, true) == 0)
					return true;
			}
			return false;
		}

		protected static bool listedAny(IList list, string[] nicks)
		{
			for(int i = 0; i < nicks.Length; i++)
			{
				if(listed(list, nicks[i]))
					return true;
			}
			return false;
		}

		/* A nick as a channel's list may show it: plain, operator or voiced */
		protected static string[] nickForms(string nick)
		{
			return new string[]{ nick, "@" + nick, "+" + nick };
		}

		/* The text after " :", or the last word when there is none */
		protected static string trailing(interpret line)
		{
			int colon = line.OriginalMessage.IndexOf(" :");
			if(colon < 0)
				return line.SpaceParts[line.SpaceParts.Length - 1];
			return line.OriginalMessage.Substring(colon + 2);
		}
	}
}
