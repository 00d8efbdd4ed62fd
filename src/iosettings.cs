/*
 * Loads and saves the client's settings in settings.xml through an ADO.NET DataSet and keeps them
 * in public fields: one userDetails record plus arrays of channels, friends, blocked users and
 * servers. LoadUserDetails reads the file's data, sizes each array by its table's row count and
 * fills it, falling back to a built-in default user when the userDetails table has no rows.
 * SaveUserDetails writes those same fields back, so userDetails and all four arrays must be
 * non-null before it is called, as they are after a successful load. Both methods turn any failure
 * into a plain Exception instead of returning false.
 */
using System;
using System.Collections;

namespace ixvetix
{
	/// <summary>
	/// Store irc settings and details
	/// </summary>
	public class iosettings
	{
		/// <summary>
		/// Channels Array
		/// </summary>
		public Channels[] ChannelsArray;
		/// <summary>
		/// Friends Array
		/// </summary>
		public Users[] FriendsArray;
		/// <summary>
		/// User detail object
		/// </summary>
		public UserDetails userDetails;
		/// <summary>
		/// Blocked Users array
		/// </summary>
		public Users[] BlockedUsersArray;
		/// <summary>
		/// Servers Array
		/// </summary>
		public Servers[] ServersArray;
		/// <summary>
		/// Details of the current connection
		/// </summary>
		public ConnectedDetails connectedDetails;
		/// <summary>
		/// TalkWindows Propety
		/// Arraylist of talk windows
		/// </summary>
		public ArrayList TalkWindows {
			// The getter returns the same list that is stored, so callers adding windows change
			// this object's list directly.
			get {
				return talkWindows;
			}	
			// Replaces the whole list, and the list created at construction is dropped.
			set {
				talkWindows = value;
			}
		}
		/// <summary>
		/// TalkWindows Arraylist
		/// </summary>
		protected ArrayList talkWindows = new ArrayList();

		/// <summary>
		/// Constructor
		/// </summary>
		public iosettings()
		{

		}

		/// <summary>
		/// Save User Details and settings
		/// </summary>
		/// <returns>success</returns>
		public bool SaveUserDetails()
		{
			try {
				// ReadXmlSchema loads only the table and column definitions, so every table starts
				// empty and the file written below holds only the current in-memory values.
				System.Data.DataSet ds = new System.Data.DataSet();
				
				//read in settings
				ds.ReadXmlSchema("settings.xml");
				//put in user details
						
				System.Data.DataRowCollection dtrc = ds.Tables["userDetails"].Rows;
				// Add(object[]) fills columns by position, so this order must match the column
				// order of the userDetails table in the schema.
				dtrc.Add(new object[] {userDetails.FullName, userDetails.EmailAddress, userDetails.NickName, userDetails.NickName2, userDetails.Retry,
										  userDetails.popFriendOnline, userDetails.popFriendMessage, userDetails.popAnonMessage, userDetails.popMentioned, userDetails.ignoreAnon,
										  userDetails.keepChannels, userDetails.CurrentServer, userDetails.CurrentPort, userDetails.TelnetServer, userDetails.TelnetPort, 
										  userDetails.telnetProxy, userDetails.TelnetUsername, userDetails.TelnetPassword, userDetails.TimeOut});
				//put in Channels
				for (int cnt = 0; cnt < ChannelsArray.Length; cnt++) {
					// Each table must exist in the schema, or Tables[...] yields null and the Add
					// call throws into the catch below.
					System.Data.DataRowCollection cdc = ds.Tables["channels"].Rows;
					cdc.Add(new object[] {ChannelsArray[cnt].ChannelName, ChannelsArray[cnt].ChannelKey});
				}
				//put in Friends
				for (int cnt = 0; cnt < FriendsArray.Length; cnt++) {
					System.Data.DataRowCollection cdc = ds.Tables["friends"].Rows;
					cdc.Add(new object[] {FriendsArray[cnt].Nickname, FriendsArray[cnt].User, FriendsArray[cnt].Hostname});
				}
				//put in BlockedUsers
				for (int cnt = 0; cnt < BlockedUsersArray.Length; cnt++) {
					System.Data.DataRowCollection cdc = ds.Tables["blockedUsers"].Rows;
					cdc.Add(new object[] {BlockedUsersArray[cnt].Nickname, BlockedUsersArray[cnt].User, BlockedUsersArray[cnt].Hostname});
				}
				//put in Servers
				for (int cnt = 0; cnt < ServersArray.Length; cnt++) {
					System.Data.DataRowCollection cdc = ds.Tables["servers"].Rows;
					cdc.Add(new object[] {ServersArray[cnt].ServerName, ServersArray[cnt].Port, ServersArray[cnt].Password});
				}


				// Overwrites settings.xml. WriteSchema embeds the column types, which lets
				// LoadUserDetails cast values straight to string, int and bool.
				ds.WriteXml("settings.xml", System.Data.XmlWriteMode.WriteSchema); //write settings to disk
			} catch (Exception) {
				// Any failure, such as a missing file or a null array, becomes this generic
				// exception and the original cause is dropped, so callers see a throw rather than
				// false.
				throw new Exception("save error");
			}
			return true;
		}

		/// <summary>
		/// Load in settings and userdetails
		/// </summary>
		/// <returns>success</returns>
		public bool LoadUserDetails()
		{
			try {
				System.Data.DataSet ds = new System.Data.DataSet();
				// ReadXml loads the data together with any schema inline in the file, which the
				// column casts below depend on.
				ds.ReadXml("settings.xml");
				
				//set size of setting arrays using number of child elements in settings.xml
				ChannelsArray = new Channels[ds.Tables["channels"].Rows.Count];
				// Arrays are sized to the row counts. For example, 3 friend rows give
				// FriendsArray.Length 3, and the loop below fills indices 0 to 2.
				FriendsArray = new Users[ds.Tables["friends"].Rows.Count];
				BlockedUsersArray = new Users[ds.Tables["blockedUsers"].Rows.Count];
				ServersArray = new Servers[ds.Tables["servers"].Rows.Count];

				// Created on every load. Its NickName is set from userDetails at the end.
				connectedDetails = new ConnectedDetails();	//needed for real irc settings
				
				//get userDetails
				if (ds.Tables["userDetails"].Rows.Count != 0) {
					// Only the first row is used. Any further userDetails rows are ignored.
					userDetails = new UserDetails((string)ds.Tables["userDetails"].Rows[0]["fullName"], (string)ds.Tables["userDetails"].Rows[0]["emailAddress"], (string)ds.Tables["userDetails"].Rows[0]["nickName"],
						(string)ds.Tables["userDetails"].Rows[0]["nickName2"], (string)ds.Tables["userDetails"].Rows[0]["currentServer"], (int)ds.Tables["userDetails"].Rows[0]["currentPort"], (int)ds.Tables["userDetails"].Rows[0]["retry"],
						(string)ds.Tables["userDetails"].Rows[0]["telnetServer"], (int)ds.Tables["userDetails"].Rows[0]["telnetPort"], (string)ds.Tables["userDetails"].Rows[0]["telnetUser"], (string)ds.Tables["userDetails"].Rows[0]["telnetPassword"], 
						(int)ds.Tables["userDetails"].Rows[0]["timeOut"]);
					userDetails.popFriendOnline = (bool)ds.Tables["userDetails"].Rows[0]["popFriendOnline"];
					userDetails.popFriendMessage = (bool)ds.Tables["userDetails"].Rows[0]["popFriendMessage"];
					userDetails.popAnonMessage = (bool)ds.Tables["userDetails"].Rows[0]["popAnonMessage"];
					userDetails.popMentioned = (bool)ds.Tables["userDetails"].Rows[0]["popMentioned"];
					userDetails.ignoreAnon = (bool)ds.Tables["userDetails"].Rows[0]["ignoreAnon"];
					userDetails.keepChannels = (bool)ds.Tables["userDetails"].Rows[0]["keepChannels"];
					// The telnetProxy flag is read from the popUseTelnet column.
					userDetails.telnetProxy = (bool)ds.Tables["userDetails"].Rows[0]["popUseTelnet"];
				} else { //make Default User
					// Used when the table exists but has no rows, for example in a settings file
					// that holds only its schema.
					userDetails = new UserDetails("Jane Sample","jane@mail.example","JaneSample","JaneSample2","irc.server.example",6667,10,"",0,"","",0);
					userDetails.popFriendOnline = true;
					userDetails.popFriendMessage = true;
					userDetails.popAnonMessage = true;
					userDetails.popMentioned = true;
					userDetails.ignoreAnon = false;
					userDetails.keepChannels = true;
				}
				//get Channels

				for (int cnt = 0; cnt < ds.Tables["channels"].Rows.Count; cnt++) {
					// A DBNull cell makes this string cast throw, and the whole load then fails
					// through the catch.
					ChannelsArray[cnt] = new Channels ((string)ds.Tables["channels"].Rows[cnt]["channelName"], (string)ds.Tables["channels"].Rows[cnt]["channelKey"]);
				}
				//get  Friends
				for (int cnt = 0; cnt < ds.Tables["friends"].Rows.Count; cnt++) {
					FriendsArray[cnt] = new Users ((string)ds.Tables["friends"].Rows[cnt]["nickName"], (string)ds.Tables["friends"].Rows[cnt]["user"], (string)ds.Tables["friends"].Rows[cnt]["hostName"]);
				}
				//get  Blocked Users
				for (int cnt = 0; cnt < ds.Tables["blockedUsers"].Rows.Count; cnt++) {
					BlockedUsersArray[cnt] = new Users ((string)ds.Tables["blockedUsers"].Rows[cnt]["nickName"], (string)ds.Tables["blockedUsers"].Rows[cnt]["user"], (string)ds.Tables["blockedUsers"].Rows[cnt]["hostName"]);
				}
				//get Servers
				for (int cnt = 0; cnt < ds.Tables["servers"].Rows.Count; cnt++) {
					ServersArray[cnt] = new Servers((string)ds.Tables["servers"].Rows[cnt]["serverName"], (int)ds.Tables["servers"].Rows[cnt]["port"],(string)ds.Tables["servers"].Rows[cnt]["password"]);
				}
				// Copies the nick so the connection details start out with the nick that was just
				// loaded or defaulted.
				connectedDetails.NickName = userDetails.NickName;
				
			} catch (Exception) {
				// As with saving, every failure, including a missing table or a wrong column type,
				// is reported only as "error".
				throw new Exception("error");
			}
			return true;
		}
	}
}
