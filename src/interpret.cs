using System;

namespace ixvetix
{
	/// <summary>
	/// Summary description for interpret.
	/// </summary>
	public class interpret
	{
		/* turns true if the messageDetails method has been executed atleast once */
		private bool isPopulated = false;
		
		/// <summary>
		/// 9999 is the value left when the command is a word, not a number, so check MessageString
		/// in that case.
		/// </summary>
		private int messageCode = 9999;
		private String messageString = "";
		private String server = null;
		private Users user = null; // contains the user sending the command
		private String originalMessage = null;
		private String otherMainCommand = "";
		private String[] deliveryNicks = null;
		private String[] spaceParts = null;
		private String commandAdditionalArguments = "";

		public int MessageCode
		{
			get
			{
				return this.messageCode;
			}
		}

		public String MessageString
		{
			get
			{
				return this.messageString;
			}
		}

		public String[] DeliveryNicks
		{
			get
			{
				return this.deliveryNicks;
			}
		}

		public bool IsPopulated
		{
			get
			{
				return this.isPopulated;
			}
		}

		public Users User
		{
			get
			{
				return this.user;
			}
		}

		public String Server
		{
			get
			{
				return this.server;
			}
		}

		public String OtherCommand
		{
			get
			{
				return otherMainCommand;
			}
		}

		public String OriginalMessage
		{
			get
			{
				return this.originalMessage;
			}
		}

		public String[] SpaceParts
		{
			get
			{
				return spaceParts;
			}
		}

		public String CommandAdditionalArguments
		{
			get
			{
				return commandAdditionalArguments;
			}
		}

		/* checks whether the given string parses as an int */
		private static bool IsInt(String val)
		{
			try
			{
				int.Parse(val);
			}
			catch
			{
				return false;
			}
			return true;
		}
		/* The messageDetails method needs to be called when the object
		 * has been initialized. It basically tells this class that
		 * it can start parsing on the given message. 
		 * This class can easily be used again without
		 * reinitializing with this method. call it again to parse another
		 * message */
		public void messageDetails(String message)
		{
			// Every field is reset, so nothing of an earlier message remains when the object is
			// reused.
			messageCode = 9999;
			messageString = "";
			server = null;
			user = null;
			otherMainCommand = "";
			deliveryNicks = null;
			commandAdditionalArguments = "";
			isPopulated = true;
			originalMessage = message;
			spaceParts = message.Split(' ');
			if(message.StartsWith(":"))
			{
				/* The target nicks of the message */
				if(spaceParts.Length > 2)
					deliveryNicks = spaceParts[2].Split(',');
				else
					deliveryNicks = new String[0];

				/* Find message code */
				if(spaceParts.Length > 1)
				{
					// Numeric replies fill MessageCode. Command words like PRIVMSG fill
					// MessageString instead.
					if(IsInt(spaceParts[1]))
						this.messageCode = int.Parse(spaceParts[1]);
					else
						this.messageString = spaceParts[1];
				}

				/* find user */
				String nameUserCameFrom = spaceParts[0].Substring(1,
					spaceParts[0].Length-1);
				if(ParseUserAddress.IsValid(nameUserCameFrom))
					user = (Users)ParseUserAddress.CreateEntry(nameUserCameFrom);
				else
					this.server = nameUserCameFrom;

				/* Collect the remaining arguments of the command */
				for(int i=3; i < spaceParts.Length; i++)
					commandAdditionalArguments += spaceParts[i] + " ";
			}else
				this.otherMainCommand = spaceParts[0];
		}
	}
}
