/*
 * Tests the parsing rules for user addresses and incoming IRC lines directly, with no UI or
 * server.
 */
using Xunit;

namespace ixvetix.Tests
{
	public class RuleTests
	{
		[Fact]
		public void AddressesNeedExactlyOneBangAndOneAt()
		{
			// Each rejected address lacks a bang, or has an extra bang or an extra at sign.
			Assert.False(ParseUserAddress.IsValid("nick@host"));
			Assert.False(ParseUserAddress.IsValid("a!b!c@host"));
			Assert.False(ParseUserAddress.IsValid("nick!user@a@b"));
			IPerson p = ParseUserAddress.CreateEntry("nick!~user@host.example");
			Assert.Equal("nick!~user@host.example", p.ToString());
			// Input that does not parse gives an entry whose text holds only the separators.
			Assert.Equal("!@", ParseUserAddress.CreateEntry("broken").ToString());
		}

		[Fact]
		public void InterpretTellsUsersFromServersAndNumbersFromCommands()
		{
			interpret user = new interpret();
			user.messageDetails(":bob!~bob@host PRIVMSG #a,#b :hi there");
			Assert.Equal("bob", user.User.Nickname);
			Assert.Null(user.Server);
			Assert.Equal("PRIVMSG", user.MessageString);
			// Named commands get MessageCode 9999, while numeric replies keep their number, such
			// as 376.
			Assert.Equal(9999, user.MessageCode);
			// Comma-separated targets are split into separate entries.
			Assert.Equal(new[] { "#a", "#b" }, user.DeliveryNicks);

			interpret server = new interpret();
			server.messageDetails(":irc.test 376 Jane :End");
			Assert.Equal("irc.test", server.Server);
			Assert.Equal(376, server.MessageCode);

			interpret ping = new interpret();
			// A line with no prefix is stored as OtherCommand and has no targets.
			ping.messageDetails("PING :irc.test");
			Assert.Equal("PING", ping.OtherCommand);
			Assert.Null(ping.DeliveryNicks);

			// Reused for another line, it keeps nothing of the one before.
			user.messageDetails("PING :irc.test");
			Assert.Null(user.User);
			Assert.Equal("", user.MessageString);
			Assert.Null(user.DeliveryNicks);
			Assert.Equal("", user.CommandAdditionalArguments);
		}
	}
}
