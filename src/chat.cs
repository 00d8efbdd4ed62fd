/*
 * Shows a private conversation with one person in a form. Incoming messages, notices and actions
 * reach the append methods, either directly or through the two OnAdd handlers. Until the form has
 * loaded they are queued, and OnLoad replays them in arrival order. Once loaded, each append
 * strips line breaks and writes a header and body to the rich text box. It then recolours those
 * parts by selecting the last match of the text just added, and scrolls to the end. Typed text
 * goes out through _comms.IrcTx on Enter or the Send button and is echoed the same way. The form
 * adds itself to main.ios.TalkWindows when built and removes itself on Dispose.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace ixvetix
{
	public class chat : System.Windows.Forms.Form, talkWindow
	{
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel PnlData;
		private System.Windows.Forms.RichTextBox TxtData;
		private System.Windows.Forms.Panel PnlInput;
		private System.Windows.Forms.TextBox TxtEntry;
		private System.Windows.Forms.Button BtnSend;
		private System.Windows.Forms.Panel PnlTextTop;
		private System.Windows.Forms.Panel PnlTopSeparator;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label LblInfo;
		private System.Windows.Forms.StatusBar SbChannel;
		private System.Windows.Forms.ContextMenu MnuChat;
		private main _main;
		private comms _comms;
		private IPerson user;
		private System.Windows.Forms.MenuItem mnuWhois;

		private System.ComponentModel.Container components = null;

		private bool isLoaded = false;
		/// <summary>
		/// Queue of WaitingMessages whose MType is 0 for a message, 1 for a notice and 2 for an
		/// action, matching the append methods and the switch in OnLoad.
		/// </summary>
		protected System.Collections.ArrayList waitingMessagesArray = new ArrayList();

		public IPerson User
		{
			get
			{
				return user;
			}
		}

		/// <summary>
		/// The user must be non-null, since its Nickname fills the title and the info label.
		/// </summary>
		public chat(main m, comms c,IPerson user)
		{
			this.InitializeComponent();
			this.user = user;
			this._comms = c;
			this._main = m;
			this.Text = user.Nickname+" Private Chat";
			LblInfo.Text = "Talking to "+user.Nickname+"  ("+user.ToString()+")";
			main.ios.TalkWindows.Add(this);
		}

		public bool IsLoaded
		{
			get
			{
				return isLoaded;
			}
		}

		public System.Collections.ArrayList WaitingMessagesArray
		{
			get
			{
				return waitingMessagesArray;
			}
		}

		public delegate void AddPrivMessage(object[] args);
		/// <summary>
		/// args[0] is the nick and args[1] the text; each is cast to string, so any other type
		/// throws InvalidCastException.
		/// </summary>
		public void OnAddPrivMessage( object[] args )
		{
			this.appendMessage((string)args[0],(string)args[1]);
		}

		public delegate void AddNotice(object[] args);
		public void OnAddNotice(object[] args)
		{
			this.appendNotice((string)args[0],(string)args[1]);
		}

		protected void appendMessage(string nickName,string message)
		{

			if(!this.IsLoaded)
			{
				waitingMessagesArray.Add(new WaitingMessages(nickName,message,0));
				return;
			}

			SbChannel.Text = "Last Message Recieved: "+DateTime.Now.ToString();
			main.FlashWindow(this.Handle);

			// With line breaks removed, each entry is exactly a header line plus one body line, so
			// the LastIndexOf searches below find the text just appended.
			message = message.Replace("\n","").Replace("\r","");
			nickName = nickName.Replace("\n","").Replace("\r","");

			lock(TxtData)
			{
				TxtData.AppendText(nickName+" Says:\n "+message+"\n");
				// For nick "bob" and message "hi", "bob Says:\n hi\n" is appended. This selects
				// the 10-character header in grey Tahoma 8; the next select finds the last "
				// hi\n", the new tail, and turns it black Verdana.
				TxtData.Select(TxtData.Text.LastIndexOf(nickName+" Says:\n"),(nickName+" Says:\n").Length);
				TxtData.SelectionFont = new System.Drawing.Font("Tahoma",8);
				TxtData.SelectionColor = Color.Gray;
				TxtData.Select(TxtData.Text.LastIndexOf(" "+message+"\n"),(" "+message+"\n").Length);
				TxtData.SelectionFont = new System.Drawing.Font("Verdana",8.5f);
				TxtData.SelectionColor = Color.Black;
				// Collapsing the selection at the end lets ScrollToCaret scroll to the bottom;
				// HideSelection is false, so a left-over selection would stay highlighted.
				TxtData.Select(TxtData.Text.Length,0);
				TxtData.ScrollToCaret();
			}
		}

		protected void appendNotice(string nick,string message)
		{

			if(!this.IsLoaded)
			{
				// Notices are queued with type 1.
				waitingMessagesArray.Add(new WaitingMessages(nick,message,1));
				return;
			}
			
			SbChannel.Text = "Last Message Recieved: "+DateTime.Now.ToString();
			main.FlashWindow(this.Handle);

			nick = nick.Replace("\n","").Replace("\r","");
			message = message.Replace("\n","").Replace("\r","");

			lock(TxtData)
			{
				TxtData.AppendText(nick+" Notice:\n "+message+"\n");
				TxtData.Select(TxtData.Text.LastIndexOf(nick+" Notice:\n"),(nick+" Notice:\n").Length);
				TxtData.SelectionFont = new System.Drawing.Font("Tahoma",8);
				TxtData.SelectionColor = Color.Gray;
				TxtData.Select(TxtData.Text.LastIndexOf(" "+message+"\n"),(" "+message+"\n").Length);
				TxtData.SelectionFont = new System.Drawing.Font("Tahoma",8.5f);
				TxtData.SelectionColor = Color.Purple;
				TxtData.Select(TxtData.Text.Length,0);
				TxtData.ScrollToCaret();
			}
		}

		public void appendAction(string nick, string message)
		{

			if(!this.IsLoaded)
			{
				// Actions are queued with type 2.
				this.waitingMessagesArray.Add(new WaitingMessages(nick,message,2));
				return;
			}
			
			SbChannel.Text = "Last Message Recieved: "+DateTime.Now.ToString();
			main.FlashWindow(this.Handle);

			nick = nick.Replace("\n","").Replace("\r","");
			message = message.Replace("\n","").Replace("\r","");

			lock(TxtData)
			{
				// An action is a single line, so it is recoloured orange as one piece.
				TxtData.AppendText(" *"+nick+" "+message+"\n");
				TxtData.Select(TxtData.Text.LastIndexOf(" *"+nick+" "+message+"\n"),(" *"+nick+" "+message+"\n").Length);
				TxtData.SelectionColor = Color.DarkOrange;
				TxtData.SelectionFont = new System.Drawing.Font("Verdana",8.5f);
				TxtData.Select(TxtData.Text.Length,0);
				TxtData.ScrollToCaret();
			}
		}

		/// <summary>
		/// Unlike the append methods, this does not check IsLoaded, so it writes straight into the
		/// box.
		/// </summary>
		public void NoNick()
		{
			string tmp = "Nickname does not exist\n";

			lock(TxtData)
			{
				TxtData.AppendText(tmp);
				TxtData.Select(TxtData.Text.LastIndexOf(tmp),tmp.Length);
				TxtData.SelectionFont = new System.Drawing.Font("Tahoma",8.5f);
				TxtData.SelectionColor = Color.Red;
				TxtData.Select(TxtData.Text.Length,0);
				TxtData.ScrollToCaret();
			}
		}

		protected void sendMessage()
		{
			lock(TxtData)
			{
				// Enter is handled on key up, after the multiline box has already taken the
				// newline, so the breaks are stripped before sending.
				TxtEntry.Text = TxtEntry.Text.Replace("\n","").Replace("\r","");
				_comms.IrcTx.SendPrivMessage(new string[]{user.Nickname},TxtEntry.Text);
				// The echo puts two spaces before the text, and the second select below searches
				// with the same two-space prefix.
				TxtData.AppendText(main.ios.connectedDetails.NickName+" Says:\n  "+TxtEntry.Text+"\n");
				TxtData.Select(TxtData.Text.LastIndexOf(main.ios.connectedDetails.NickName+" Says:\n"),(main.ios.connectedDetails.NickName+" Says:\n").Length);
				TxtData.SelectionFont = new System.Drawing.Font("Tahoma",8);
				TxtData.SelectionColor = Color.Gray;
				TxtData.Select(TxtData.Text.LastIndexOf("  "+TxtEntry.Text+"\n"),("  "+TxtEntry.Text+"\n").Length);
				TxtData.SelectionFont = new System.Drawing.Font("Verdana",8.5f);
				TxtData.SelectionColor = Color.Black;
				TxtData.Select(TxtData.Text.Length,0);
				TxtData.ScrollToCaret();
				
				// Clears and refocuses the entry box for the next line.
				TxtEntry.Text = "";
				TxtEntry.Focus();
			}
		}

		protected override void Dispose( bool disposing )
		{
			// Unregisters first, so TalkWindows no longer holds this form once it is disposed.
			main.ios.TalkWindows.Remove(this);
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Lays out the form and wires KeyUp to OnKeyUp, Send to OnSend, Load to OnLoad and the
		/// Whois item to OnWhois; the entry box accepts at most 450 characters.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(chat));
			this.panel3 = new System.Windows.Forms.Panel();
			this.PnlData = new System.Windows.Forms.Panel();
			this.TxtData = new System.Windows.Forms.RichTextBox();
			this.PnlInput = new System.Windows.Forms.Panel();
			this.TxtEntry = new System.Windows.Forms.TextBox();
			this.BtnSend = new System.Windows.Forms.Button();
			this.PnlTextTop = new System.Windows.Forms.Panel();
			this.PnlTopSeparator = new System.Windows.Forms.Panel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panel1 = new System.Windows.Forms.Panel();
			this.LblInfo = new System.Windows.Forms.Label();
			this.SbChannel = new System.Windows.Forms.StatusBar();
			this.MnuChat = new System.Windows.Forms.ContextMenu();
			this.mnuWhois = new System.Windows.Forms.MenuItem();
			this.PnlData.SuspendLayout();
			this.PnlInput.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel3
			// 
			this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel3.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.panel3.Location = new System.Drawing.Point(0, 375);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(528, 2);
			this.panel3.TabIndex = 12;
			// 
			// PnlData
			// 
			this.PnlData.BackColor = System.Drawing.Color.White;
			this.PnlData.Controls.Add(this.TxtData);
			this.PnlData.Controls.Add(this.PnlInput);
			this.PnlData.Controls.Add(this.PnlTopSeparator);
			this.PnlData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PnlData.Location = new System.Drawing.Point(0, 16);
			this.PnlData.Name = "PnlData";
			this.PnlData.Size = new System.Drawing.Size(525, 359);
			this.PnlData.TabIndex = 11;
			// 
			// TxtData
			// 
			this.TxtData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.TxtData.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.TxtData.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.TxtData.HideSelection = false;
			this.TxtData.Location = new System.Drawing.Point(2, 5);
			this.TxtData.Name = "TxtData";
			this.TxtData.ReadOnly = true;
			this.TxtData.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
			this.TxtData.Size = new System.Drawing.Size(521, 291);
			this.TxtData.TabIndex = 2;
			this.TxtData.Text = "";
			// 
			// PnlInput
			// 
			this.PnlInput.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(252)), ((System.Byte)(238)), ((System.Byte)(239)));
			this.PnlInput.Controls.Add(this.TxtEntry);
			this.PnlInput.Controls.Add(this.BtnSend);
			this.PnlInput.Controls.Add(this.PnlTextTop);
			this.PnlInput.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.PnlInput.Location = new System.Drawing.Point(0, 298);
			this.PnlInput.Name = "PnlInput";
			this.PnlInput.Size = new System.Drawing.Size(525, 61);
			this.PnlInput.TabIndex = 1;
			// 
			// TxtEntry
			// 
			this.TxtEntry.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.TxtEntry.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.TxtEntry.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.TxtEntry.Location = new System.Drawing.Point(5, 10);
			this.TxtEntry.MaxLength = 450;
			this.TxtEntry.Multiline = true;
			this.TxtEntry.Name = "TxtEntry";
			this.TxtEntry.Size = new System.Drawing.Size(445, 42);
			this.TxtEntry.TabIndex = 2;
			this.TxtEntry.Text = "";
			this.TxtEntry.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
			// 
			// BtnSend
			// 
			this.BtnSend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.BtnSend.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.BtnSend.Location = new System.Drawing.Point(456, 8);
			this.BtnSend.Name = "BtnSend";
			this.BtnSend.Size = new System.Drawing.Size(62, 44);
			this.BtnSend.TabIndex = 1;
			this.BtnSend.Text = "&Send";
			this.BtnSend.Click += new System.EventHandler(this.OnSend);
			// 
			// PnlTextTop
			// 
			this.PnlTextTop.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.PnlTextTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.PnlTextTop.Location = new System.Drawing.Point(0, 0);
			this.PnlTextTop.Name = "PnlTextTop";
			this.PnlTextTop.Size = new System.Drawing.Size(525, 2);
			this.PnlTextTop.TabIndex = 0;
			// 
			// PnlTopSeparator
			// 
			this.PnlTopSeparator.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.PnlTopSeparator.Dock = System.Windows.Forms.DockStyle.Top;
			this.PnlTopSeparator.Location = new System.Drawing.Point(0, 0);
			this.PnlTopSeparator.Name = "PnlTopSeparator";
			this.PnlTopSeparator.Size = new System.Drawing.Size(525, 2);
			this.PnlTopSeparator.TabIndex = 0;
			// 
			// splitter1
			// 
			this.splitter1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitter1.Location = new System.Drawing.Point(525, 16);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 359);
			this.splitter1.TabIndex = 10;
			this.splitter1.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.panel1.Controls.Add(this.LblInfo);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(528, 16);
			this.panel1.TabIndex = 8;
			// 
			// LblInfo
			// 
			this.LblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.LblInfo.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.LblInfo.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LblInfo.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(252)), ((System.Byte)(238)), ((System.Byte)(239)));
			this.LblInfo.Location = new System.Drawing.Point(3, 2);
			this.LblInfo.Name = "LblInfo";
			this.LblInfo.Size = new System.Drawing.Size(535, 20);
			this.LblInfo.TabIndex = 0;
			this.LblInfo.Text = "Currently Talking to somenick!user@host.example";
			// 
			// SbChannel
			// 
			this.SbChannel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.SbChannel.Location = new System.Drawing.Point(0, 375);
			this.SbChannel.Name = "SbChannel";
			this.SbChannel.Size = new System.Drawing.Size(528, 22);
			this.SbChannel.TabIndex = 7;
			this.SbChannel.Text = "Last Message Recieved: 00/00/00 00:00";
			// 
			// MnuChat
			// 
			this.MnuChat.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuWhois});
			// 
			// mnuWhois
			// 
			this.mnuWhois.Index = 0;
			this.mnuWhois.Text = "Whois";
			this.mnuWhois.Click += new System.EventHandler(this.OnWhois);
			// 
			// chat
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(528, 397);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.PnlData);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.SbChannel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "chat";
			this.Text = "chat";
			this.Load += new System.EventHandler(this.OnLoad);
			this.PnlData.ResumeLayout(false);
			this.PnlInput.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		private void OnSend(object sender, System.EventArgs e)
		{
			this.sendMessage();
		}

		private void OnKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Enter)
			{
				this.sendMessage();
			}
		}

		private void OnLoad(object sender, System.EventArgs e)
		{
			// Set before the replay; while it is false the append methods would queue each
			// replayed line again, and this loop would never end.
			this.isLoaded = true;

			for(int j=0;j<this.waitingMessagesArray.Count;j++)
			{
				WaitingMessages tmp = (WaitingMessages)this.waitingMessagesArray[j];
				// Dispatches on the queued type; any MType other than 0, 1 or 2 is skipped.
				switch(tmp.MType)
				{
					case 0:
						this.appendMessage(tmp.NickName,tmp.Message);
						break;
					case 1:
						this.appendNotice(tmp.NickName,tmp.Message);
						break;
					case 2:
						this.appendAction(tmp.NickName,tmp.Message);
						break;
				}
			}

			// Puts the caret in the entry box once the replay is done.
			this.ActiveControl = this.TxtEntry;
		}

		private void OnWhois(object sender, System.EventArgs e)
		{
		}
	}
}
