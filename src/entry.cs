/*
 * Draws one row of a list as a UserControl that stands for either a channel or a friend, shown
 * only by which picture box is visible. OnDoubleClick, OnInformation, OnOnline and OnOffline all
 * read or set those icon flags, so the visible icon is the state that chooses each action. A click
 * toggles the row's highlight colour, and a double-click clears it again. Channel rows look up
 * open windows in main.ios.TalkWindows. Online friend rows reuse or open a chat window, or send a
 * WHOIS through main's Mcomms.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ixvetix
{
	/// <summary>
	/// Summary description for entry.
	/// </summary>
	public class entry : System.Windows.Forms.UserControl
	{
		public System.Windows.Forms.Label LblInfo;
		private System.Windows.Forms.ContextMenu MnuEntry;
		private bool isHighlighted = false;
		private System.Drawing.Color OldBackColor;
		public System.Windows.Forms.PictureBox PbChannel;
		public System.Windows.Forms.PictureBox PbChannelActive;
		public System.Windows.Forms.PictureBox PbFriendOnline;
		public System.Windows.Forms.PictureBox PbFriendOffline;
		private System.Windows.Forms.MenuItem MnuInformation;
		private ixvetix.main _main;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public entry(ixvetix.main m)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			this._main = m;
			// Read after InitializeComponent, so it holds the designer background (252, 238, 239)
			// that SetUnHighlighted puts back.
			OldBackColor = this.BackColor;
		}

		public delegate void Status();

		/// <summary>
		/// Swaps the two friend icons so that OnDoubleClick and OnInformation treat this row as an
		/// online friend from now on.
		/// </summary>
		public void OnOnline()
		{
			this.PbFriendOffline.Visible = false;
			this.PbFriendOnline.Visible = true;
			// The popup is posted through BeginInvoke on main, so this can run while a
			// notification is in progress. It shows only when that option is on.
			if(main.ios.userDetails.popFriendOnline)
				this._main.BeginInvoke(
					new main.ShowPopup(_main.OnShowPopup),
					new object[]{ new object[]{"", this.LblInfo.Text + " is now online!!"} });
		}

		public void OnOffline()
		{
			this.PbFriendOffline.Visible = true;
			this.PbFriendOnline.Visible = false;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(entry));
			this.PbChannel = new System.Windows.Forms.PictureBox();
			this.MnuEntry = new System.Windows.Forms.ContextMenu();
			this.MnuInformation = new System.Windows.Forms.MenuItem();
			this.LblInfo = new System.Windows.Forms.Label();
			this.PbChannelActive = new System.Windows.Forms.PictureBox();
			this.PbFriendOnline = new System.Windows.Forms.PictureBox();
			this.PbFriendOffline = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// PbChannel
			// 
			this.PbChannel.BackColor = System.Drawing.Color.Transparent;
			this.PbChannel.ContextMenu = this.MnuEntry;
			this.PbChannel.Image = ((System.Drawing.Image)(resources.GetObject("PbChannel.Image")));
			this.PbChannel.Location = new System.Drawing.Point(9, 5);
			this.PbChannel.Name = "PbChannel";
			this.PbChannel.Size = new System.Drawing.Size(12, 12);
			this.PbChannel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.PbChannel.TabIndex = 0;
			this.PbChannel.TabStop = false;
			this.PbChannel.Visible = false;
			this.PbChannel.Click += new System.EventHandler(this.OnEntryClick);
			this.PbChannel.DoubleClick += new System.EventHandler(this.OnDoubleClick);
			// 
			// MnuEntry
			// 
			this.MnuEntry.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.MnuInformation});
			// 
			// MnuInformation
			// 
			this.MnuInformation.Index = 0;
			this.MnuInformation.Text = "Information";
			this.MnuInformation.Click += new System.EventHandler(this.OnInformation);
			// 
			// LblInfo
			// 
			this.LblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.LblInfo.BackColor = System.Drawing.Color.Transparent;
			this.LblInfo.ContextMenu = this.MnuEntry;
			this.LblInfo.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LblInfo.ForeColor = System.Drawing.Color.FromArgb(64, 0, 0);
			this.LblInfo.Location = new System.Drawing.Point(23, 4);
			this.LblInfo.Name = "LblInfo";
			this.LblInfo.Size = new System.Drawing.Size(181, 12);
			this.LblInfo.TabIndex = 1;
			this.LblInfo.Text = "nickname";
			this.LblInfo.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.LblInfo.Click += new System.EventHandler(this.OnEntryClick);
			this.LblInfo.DoubleClick += new System.EventHandler(this.OnDoubleClick);
			// 
			// PbChannelActive
			// 
			this.PbChannelActive.BackColor = System.Drawing.Color.Transparent;
			this.PbChannelActive.ContextMenu = this.MnuEntry;
			this.PbChannelActive.Image = ((System.Drawing.Image)(resources.GetObject("PbChannelActive.Image")));
			this.PbChannelActive.Location = new System.Drawing.Point(9, 5);
			this.PbChannelActive.Name = "PbChannelActive";
			this.PbChannelActive.Size = new System.Drawing.Size(12, 12);
			this.PbChannelActive.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.PbChannelActive.TabIndex = 2;
			this.PbChannelActive.TabStop = false;
			this.PbChannelActive.Visible = false;
			// 
			// PbFriendOnline
			// 
			this.PbFriendOnline.BackColor = System.Drawing.Color.Transparent;
			this.PbFriendOnline.ContextMenu = this.MnuEntry;
			this.PbFriendOnline.Image = ((System.Drawing.Image)(resources.GetObject("PbFriendOnline.Image")));
			this.PbFriendOnline.Location = new System.Drawing.Point(4, 2);
			this.PbFriendOnline.Name = "PbFriendOnline";
			this.PbFriendOnline.Size = new System.Drawing.Size(16, 16);
			this.PbFriendOnline.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.PbFriendOnline.TabIndex = 3;
			this.PbFriendOnline.TabStop = false;
			this.PbFriendOnline.Visible = false;
			// 
			// PbFriendOffline
			// 
			this.PbFriendOffline.BackColor = System.Drawing.Color.Transparent;
			this.PbFriendOffline.ContextMenu = this.MnuEntry;
			this.PbFriendOffline.Image = ((System.Drawing.Image)(resources.GetObject("PbFriendOffline.Image")));
			this.PbFriendOffline.Location = new System.Drawing.Point(4, 2);
			this.PbFriendOffline.Name = "PbFriendOffline";
			this.PbFriendOffline.Size = new System.Drawing.Size(16, 16);
			this.PbFriendOffline.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.PbFriendOffline.TabIndex = 4;
			this.PbFriendOffline.TabStop = false;
			this.PbFriendOffline.Visible = false;
			// 
			// entry
			// 
			this.BackColor = System.Drawing.Color.FromArgb(252, 238, 239);
			this.ContextMenu = this.MnuEntry;
			this.Controls.Add(this.PbChannel);
			this.Controls.Add(this.PbChannelActive);
			this.Controls.Add(this.PbFriendOffline);
			this.Controls.Add(this.PbFriendOnline);
			this.Controls.Add(this.LblInfo);
			this.Name = "entry";
			this.Size = new System.Drawing.Size(205, 20);
			this.Click += new System.EventHandler(this.OnEntryClick);
			this.DoubleClick += new System.EventHandler(this.OnDoubleClick);
			this.MouseLeave += new System.EventHandler(this.OnMouseLeave);
			this.ResumeLayout(false);

		}
		#endregion

		protected void SetHighlighted()
		{
			this.isHighlighted = true;
			this.BackColor = Color.FromArgb(246,212,214);
		}

		protected void SetUnHighlighted()
		{
			this.isHighlighted = false;
			this.BackColor = OldBackColor;
		}

		private void OnEntryClick(object sender, System.EventArgs e)
		{
			if(isHighlighted)
				SetUnHighlighted();
			else
				SetHighlighted();
		}
		
		private void OnMouseLeave(object sender, System.EventArgs e)
		{
		}

		private void OnDoubleClick(object sender, System.EventArgs e)
		{
			if(PbChannel.Visible || PbChannelActive.Visible)
			{
				/* Find the channel in our Talkwindows collection */
				for(int i=0; i < main.ios.TalkWindows.Count; i++)
				{
					if(main.ios.TalkWindows[i].GetType() == typeof(channel))
					{
						channel c = (channel)main.ios.TalkWindows[i];
						// The channel name's first character is dropped and both sides are
						// upper-cased, so "#Help" matches a label of "help".
						if(c.ChannelName.Substring(1, c.ChannelName.Length-1).ToUpper().Equals(
							this.LblInfo.Text.ToUpper()))
						{
							c.Show();
							c.Refresh();
							break;
						}
					}
				}
			}
			if(PbFriendOffline.Visible)
				MessageBox.Show("You cannot talk to " + this.LblInfo.Text + " he/she is offline!");
			// A row with neither channel nor friend icons visible reaches none of these branches
			// and only loses its highlight.
			if(PbFriendOnline.Visible)
			{
				bool exists = false;
				for(int i=0; i < main.ios.TalkWindows.Count; i++)
				{

					if(main.ios.TalkWindows[i].GetType() == typeof(chat))
					{
						chat c = (chat)main.ios.TalkWindows[i];
						// The nickname match keeps case, so "Bob" and "bob" lead to different chat
						// windows.
						if(!c.User.Nickname.Equals(LblInfo.Text))
							continue;
						exists = true;
						c.Visible = true;
						c.BringToFront();
						c.Focus();
						break;
					}
				}
				// With no chat window found for this nick, a new one is opened on the shared
				// Mcomms connection, with empty strings for the other two Users arguments.
				if(!exists)
				{
					new chat(this._main, this._main.Mcomms,
						new Users(this.LblInfo.Text, "", "")).Show();
				}
			}
			// The highlight is cleared whichever branch ran above.
			SetUnHighlighted();
		}

		private void OnInformation(object sender, EventArgs e)
		{
			if(PbChannel.Visible || PbChannelActive.Visible)
			{
				/* Find the channel in our Talkwindows collection */
				for(int i=0; i < main.ios.TalkWindows.Count; i++)
				{
					if(main.ios.TalkWindows[i].GetType() == typeof(channel))
					{
						channel c = (channel)main.ios.TalkWindows[i];
						// This comparison keeps case and has no break, unlike OnDoubleClick, so
						// "#Help" matches only a label of exactly "Help". Each matching channel
						// gets its own balloon.
						if(c.ChannelName.Substring(1, c.ChannelName.Length-1).Equals(
							this.LblInfo.Text))
						{
							// The balloon lists the channel's members, is passed 1000 as its time
							// value and is shown through main's notify icon.
							new balloon().NotifyBalloon(c.ChannelName + " Information",
								"Members: " + c.GetUsersAsString(),
								balloon.BalloonMessageType.Info, 1000, this._main.nIcon);
						}
					}
				}
			}
			else if(PbFriendOnline.Visible)
				this._main.Mcomms.IrcTx.Whois(this.LblInfo.Text);
			else
				new balloon().NotifyBalloon(this.LblInfo.Text + " Information", "No information on this friend because they are offline.",
					balloon.BalloonMessageType.Info, 1000, this._main.nIcon);
		}
	}
}
