/*
 * Runs one chat-channel window: incoming lines are appended to a read-only rich text pane, the
 * right-hand list holds the channel's users, and typed text goes out through the comms object and
 * is echoed locally. Text can arrive before the form has loaded, so every append method first
 * checks IsLoaded, queues a WaitingMessages record with a type code if it is false, and
 * OnChannelLoad replays that queue in order. The window adds itself to the shared
 * main.ios.TalkWindows list on construction and leaves it on Dispose unless channels are kept.
 * Private chats are found or created through that same list.
 */
namespace ixvetix
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
    using System.Windows.Forms;
    using System.Data;

	/// <summary>
	/// Implements talkWindow so that it can sit in main.ios.TalkWindows next to the chat windows
	/// that privateChat searches for.
	/// </summary>
	public class channel : System.Windows.Forms.Form, talkWindow
	{
        private System.Windows.Forms.StatusBar SbChannel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel PnlTopSeparator;
        private System.Windows.Forms.Panel PnlTopSeparator2;
        private System.Windows.Forms.Panel PnlInput;
        private System.Windows.Forms.Panel PnlTextTop;
        private System.Windows.Forms.TextBox TxtEntry;
        private System.Windows.Forms.RichTextBox TxtData;
        private System.Windows.Forms.Panel PnlData;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.ListBox LstUsers;
        private System.Windows.Forms.Button BtnSend;
        private System.Windows.Forms.ContextMenu MnuUsers;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MenuItem menuItem5;
        private System.Windows.Forms.MenuItem menuItem6;
        private System.Windows.Forms.MenuItem menuItem7;
        private System.Windows.Forms.MenuItem menuItem8;
        private System.Windows.Forms.ContextMenu MnuChannel;
        private System.Windows.Forms.MenuItem menuItem9;
        private System.Windows.Forms.MenuItem menuItem10;
        private System.Windows.Forms.MenuItem menuItem11;
		private System.ComponentModel.Container components = null;
        private main _main;
		public System.Windows.Forms.Label LblTopic;
        private System.Windows.Forms.MenuItem mnuWhois;
        private System.Windows.Forms.MenuItem mnuPrivateChat;
        private comms _comms;

        //Default Loaded to false, will be overridden when window is loaded
        private bool isLoaded=false;
        /// <summary>
        /// False until OnChannelLoad runs, and while false every append method queues its text
        /// instead of drawing it.
        /// </summary>
        public bool IsLoaded
        {
            get{ return isLoaded; }
        }
        protected string channelName;
        /// <summary>
        /// Each WaitingMessages entry holds an MType code that OnChannelLoad maps back to a method:
        /// 0 message, 1 notice, 2 action, 3 leave, 4 topic. The list is never cleared after it is
        /// replayed.
        /// </summary>
        protected ArrayList waitingMessagesArray=new ArrayList();
        public ArrayList WaitingMessagesArray
        {
            get{ return waitingMessagesArray; }
        }

		/// <summary>
		/// InitializeComponent sets a fixed design-time title, so the title is set after it as
		/// name, server and port. For example "#abc" on port 6667 gives "#abc &lt;server&gt;:6667".
		/// </summary>
		public channel(main m, comms c,string channelName)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			_main = m;
            _comms = c;
            this.channelName = channelName;
            this.Text = channelName + " " + main.ios.userDetails.CurrentServer + ":" + main.ios.userDetails.CurrentPort;

            // Registering here puts the window in the shared list before it is shown, so other
            // windows can find it at once.
            main.ios.TalkWindows.Add(this);
        }

        //Cross Thread Invokes
        public delegate void AddPrivMessage(object[] args);
        /// <summary>
        /// Meant as an Invoke target: args must hold the nickname at index 0 and the text at index
        /// 1, both strings, or the casts and indexing throw.
        /// </summary>
        public void OnAddPrivMessage(object[] args)
        {
            appendMessage((string)args[0],(string)args[1]);
        }
        public delegate void AddNotice(object[] args);
        /// <summary>
        /// Takes the same argument layout as OnAddPrivMessage (nickname, then text) but routes it
        /// to appendNotice.
        /// </summary>
        public void OnAddNotice(object[] args)
        {
            appendNotice((string)args[0],(string)args[1]);
        }
        public string ChannelName
        {
            get{ return channelName; }
        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            // When channels are kept, the form is only hidden. It stays in TalkWindows and
            // base.Dispose is not reached, so the same instance can be shown again.
            if (main.ios.userDetails.keepChannels)
            {
                this.Visible = false;
            }
            else
            {
                // Removed from the shared list before the form is released, so lookups over
                // TalkWindows no longer return it.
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
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(channel));
			this.SbChannel = new System.Windows.Forms.StatusBar();
			this.panel1 = new System.Windows.Forms.Panel();
			this.LblTopic = new System.Windows.Forms.Label();
			this.MnuChannel = new System.Windows.Forms.ContextMenu();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.panel2 = new System.Windows.Forms.Panel();
			this.LstUsers = new System.Windows.Forms.ListBox();
			this.MnuUsers = new System.Windows.Forms.ContextMenu();
			this.mnuWhois = new System.Windows.Forms.MenuItem();
			this.mnuPrivateChat = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.PnlTopSeparator2 = new System.Windows.Forms.Panel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.PnlData = new System.Windows.Forms.Panel();
			this.TxtData = new System.Windows.Forms.RichTextBox();
			this.PnlInput = new System.Windows.Forms.Panel();
			this.TxtEntry = new System.Windows.Forms.TextBox();
			this.BtnSend = new System.Windows.Forms.Button();
			this.PnlTextTop = new System.Windows.Forms.Panel();
			this.PnlTopSeparator = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.PnlData.SuspendLayout();
			this.PnlInput.SuspendLayout();
			this.SuspendLayout();
			// 
			// SbChannel
			// 
			this.SbChannel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.SbChannel.Location = new System.Drawing.Point(0, 415);
			this.SbChannel.Name = "SbChannel";
			this.SbChannel.Size = new System.Drawing.Size(600, 22);
			this.SbChannel.TabIndex = 0;
			this.SbChannel.Text = "Last Message Recieved: 00/00/00 00:00";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.panel1.Controls.Add(this.LblTopic);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(600, 16);
			this.panel1.TabIndex = 1;
			// 
			// LblTopic
			// 
			this.LblTopic.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.LblTopic.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.LblTopic.ContextMenu = this.MnuChannel;
			this.LblTopic.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LblTopic.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(252)), ((System.Byte)(238)), ((System.Byte)(239)));
			this.LblTopic.Location = new System.Drawing.Point(3, 2);
			this.LblTopic.Name = "LblTopic";
			this.LblTopic.Size = new System.Drawing.Size(591, 20);
			this.LblTopic.TabIndex = 0;
			this.LblTopic.Text = "Topic: Not Set";
			// 
			// MnuChannel
			// 
			this.MnuChannel.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem9,
																					   this.menuItem10,
																					   this.menuItem11});
			// 
			// menuItem9
			// 
			this.menuItem9.Enabled = false;
			this.menuItem9.Index = 0;
			this.menuItem9.Text = "Leave";
			// 
			// menuItem10
			// 
			this.menuItem10.Enabled = false;
			this.menuItem10.Index = 1;
			this.menuItem10.Text = "Set Modes";
			// 
			// menuItem11
			// 
			this.menuItem11.Enabled = false;
			this.menuItem11.Index = 2;
			this.menuItem11.Text = "Edit Topic";
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(252)), ((System.Byte)(238)), ((System.Byte)(239)));
			this.panel2.Controls.Add(this.LstUsers);
			this.panel2.Controls.Add(this.PnlTopSeparator2);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel2.Location = new System.Drawing.Point(488, 16);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(112, 399);
			this.panel2.TabIndex = 2;
			// 
			// LstUsers
			// 
			this.LstUsers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.LstUsers.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(252)), ((System.Byte)(238)), ((System.Byte)(239)));
			this.LstUsers.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.LstUsers.ContextMenu = this.MnuUsers;
			this.LstUsers.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LstUsers.IntegralHeight = false;
			this.LstUsers.Location = new System.Drawing.Point(2, 5);
			this.LstUsers.Name = "LstUsers";
			this.LstUsers.Size = new System.Drawing.Size(106, 389);
			this.LstUsers.Sorted = true;
			this.LstUsers.TabIndex = 2;
			this.LstUsers.DoubleClick += new System.EventHandler(this.OnUserDoubleClick);
			this.LstUsers.SelectedIndexChanged += new System.EventHandler(this.OnUserSelected);
			// 
			// MnuUsers
			// 
			this.MnuUsers.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mnuWhois,
																					 this.mnuPrivateChat,
																					 this.menuItem3,
																					 this.menuItem4,
																					 this.menuItem5,
																					 this.menuItem6,
																					 this.menuItem7,
																					 this.menuItem8});
			// 
			// mnuWhois
			// 
			this.mnuWhois.Index = 0;
			this.mnuWhois.Text = "&Whois";
			this.mnuWhois.Click += new System.EventHandler(this.OnWhois);
			// 
			// mnuPrivateChat
			// 
			this.mnuPrivateChat.Index = 1;
			this.mnuPrivateChat.Text = "&Private Chat";
			this.mnuPrivateChat.Click += new System.EventHandler(this.OnPrivateChat);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "-";
			// 
			// menuItem4
			// 
			this.menuItem4.Enabled = false;
			this.menuItem4.Index = 3;
			this.menuItem4.Text = "&Make Operator";
			// 
			// menuItem5
			// 
			this.menuItem5.Enabled = false;
			this.menuItem5.Index = 4;
			this.menuItem5.Text = "&Make Voice";
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 5;
			this.menuItem6.Text = "-";
			// 
			// menuItem7
			// 
			this.menuItem7.Enabled = false;
			this.menuItem7.Index = 6;
			this.menuItem7.Text = "&Kick";
			// 
			// menuItem8
			// 
			this.menuItem8.Enabled = false;
			this.menuItem8.Index = 7;
			this.menuItem8.Text = "&Ban";
			// 
			// PnlTopSeparator2
			// 
			this.PnlTopSeparator2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.PnlTopSeparator2.Dock = System.Windows.Forms.DockStyle.Top;
			this.PnlTopSeparator2.Location = new System.Drawing.Point(0, 0);
			this.PnlTopSeparator2.Name = "PnlTopSeparator2";
			this.PnlTopSeparator2.Size = new System.Drawing.Size(112, 2);
			this.PnlTopSeparator2.TabIndex = 1;
			// 
			// splitter1
			// 
			this.splitter1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitter1.Location = new System.Drawing.Point(485, 16);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 399);
			this.splitter1.TabIndex = 3;
			this.splitter1.TabStop = false;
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
			this.PnlData.Size = new System.Drawing.Size(485, 399);
			this.PnlData.TabIndex = 4;
			// 
			// TxtData
			// 
			this.TxtData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.TxtData.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.TxtData.ContextMenu = this.MnuChannel;
			this.TxtData.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.TxtData.HideSelection = false;
			this.TxtData.Location = new System.Drawing.Point(2, 5);
			this.TxtData.Name = "TxtData";
			this.TxtData.ReadOnly = true;
			this.TxtData.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
			this.TxtData.Size = new System.Drawing.Size(481, 331);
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
			this.PnlInput.Location = new System.Drawing.Point(0, 338);
			this.PnlInput.Name = "PnlInput";
			this.PnlInput.Size = new System.Drawing.Size(485, 61);
			this.PnlInput.TabIndex = 1;
			// 
			// TxtEntry
			// 
			this.TxtEntry.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.TxtEntry.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.TxtEntry.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.TxtEntry.Location = new System.Drawing.Point(5, 10);
			this.TxtEntry.MaxLength = 450;
			this.TxtEntry.Multiline = true;
			this.TxtEntry.Name = "TxtEntry";
			this.TxtEntry.Size = new System.Drawing.Size(405, 42);
			this.TxtEntry.TabIndex = 0;
			this.TxtEntry.Text = "";
			this.TxtEntry.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
			// 
			// BtnSend
			// 
			this.BtnSend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.BtnSend.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.BtnSend.Location = new System.Drawing.Point(416, 8);
			this.BtnSend.Name = "BtnSend";
			this.BtnSend.Size = new System.Drawing.Size(62, 44);
			this.BtnSend.TabIndex = 1;
			this.BtnSend.Text = "&Send";
			this.BtnSend.Click += new System.EventHandler(this.OnSendMessage);
			// 
			// PnlTextTop
			// 
			this.PnlTextTop.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.PnlTextTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.PnlTextTop.Location = new System.Drawing.Point(0, 0);
			this.PnlTextTop.Name = "PnlTextTop";
			this.PnlTextTop.Size = new System.Drawing.Size(485, 2);
			this.PnlTextTop.TabIndex = 0;
			// 
			// PnlTopSeparator
			// 
			this.PnlTopSeparator.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.PnlTopSeparator.Dock = System.Windows.Forms.DockStyle.Top;
			this.PnlTopSeparator.Location = new System.Drawing.Point(0, 0);
			this.PnlTopSeparator.Name = "PnlTopSeparator";
			this.PnlTopSeparator.Size = new System.Drawing.Size(485, 2);
			this.PnlTopSeparator.TabIndex = 0;
			// 
			// panel3
			// 
			this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel3.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.panel3.Location = new System.Drawing.Point(0, 415);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(600, 2);
			this.panel3.TabIndex = 6;
			// 
			// channel
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(600, 437);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.PnlData);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.SbChannel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "channel";
			this.Text = "#ZWAN  efnet.demon.co.uk:6667";
			this.Load += new System.EventHandler(this.OnChannelLoad);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.PnlData.ResumeLayout(false);
			this.PnlInput.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

        #region WindowManagement
        private void OnChannelLoad(object sender, System.EventArgs e)
        {
            // Puts the caret in the entry box so the user can type as soon as the window opens.
            this.ActiveControl = TxtEntry;

            // Must be set before the replay loop. Otherwise each append call would queue its entry
            // again into the list being walked, Count would keep growing and the loop would not
            // end.
            isLoaded=true;
            for(int i=0;i<waitingMessagesArray.Count;i++)
            {
                WaitingMessages w=(WaitingMessages)waitingMessagesArray[i];
                // An MType outside 0 to 4 is skipped silently.
                switch(w.MType)
                {
                    case 0:
                        appendMessage(w.NickName,w.Message);
                        break;
                    case 1:
                        appendNotice(w.NickName,w.Message);
                        break;
                    case 2:
                        appendAction(w.NickName,w.Message);
                        break;
                    case 3:
                        appendLeaveMessage(w.Message);
                        break;
                    case 4:
                        appendTopic(w.NickName,w.Message);
                        break;
                }
            }
        }
        #endregion

        #region User List Management
        /// <summary>
        /// Replaces the whole list. LstUsers is Sorted, so the display order is alphabetic whatever
        /// the input order. Unlike AddUsers, empty strings are kept here.
        /// </summary>
        public void SetUsers(string[] names)
        {
            LstUsers.Items.Clear();
            for(int i=0;i<names.Length;i++)
            {
                LstUsers.Items.Add(names[i]);
            }
        }

        public void AddUsers(string[] names)
        {
            // The lock only excludes other code that locks the same LstUsers object; the ListBox
            // is still changed on the calling thread.
            lock(LstUsers)
            {
                for(int i=0;i<names.Length;i++)
                {
                    // Skips empty entries, such as the one a split leaves after a trailing space.
                    if(!names[i].Equals(""))
                    LstUsers.Items.Add(names[i]);
                }
            }
        }
        public void DeleteUsers(string[] names)
        {
            lock(LstUsers)
            {
                for(int i=0;i<names.Length;i++)
                {
                    // Matching is by exact string, so a stored "@bob" is removed only by "@bob",
                    // not by "bob". A name that is not present is ignored.
                    LstUsers.Items.Remove(names[i]);
                }
            }
        }
        public string[] GetUsers()
        {
            // The typed ToArray throws if any item is not a string; every add in this class
            // inserts strings.
            ArrayList x=new ArrayList(LstUsers.Items);
            return (string[])x.ToArray(typeof(string));
        }
        public string GetUsersAsString()
        {
            // Each name is followed by a space: ["a","b"] gives "a b " and an empty list gives "".
            string otp="";
            for(int i=0;i<LstUsers.Items.Count;i++)
            {
                otp+=LstUsers.Items[i].ToString() + " ";
            }
            return otp;
        }
        #endregion
    
        #region Channel User Methods
        private void OnSendMessage(object sender, System.EventArgs e)
        {
            sendMessage();
        }
        #endregion

        #region Channel Methods
        /// <summary>
        /// Queued with an empty nickname and code 3. Once loaded, the line is stripped of CR/LF and
        /// drawn in bold dark red.
        /// </summary>
        public void appendLeaveMessage(string message)
        {
            if (!this.IsLoaded)
            {
                waitingMessagesArray.Add(new WaitingMessages("",message,3));
                return;
            }
            SbChannel.Text = "Last Message Recieved: " + DateTime.Now;
            main.FlashWindow(this.Handle);
            message=message.Replace("\n","").Replace("\r","");
            message = message + "\n";
            lock(TxtData)
            {
                TxtData.AppendText(message);
                // LastIndexOf finds the line just appended at the end of the text, even when the
                // same text appears earlier.
                TxtData.Select(TxtData.Text.LastIndexOf(message),message.Length);
                TxtData.SelectionFont=new Font("Verdana",8.5F,FontStyle.Bold);
                TxtData.SelectionColor=Color.DarkRed;
                TxtData.Select(TxtData.Text.Length-1,0);
                TxtData.ScrollToCaret();
            }
        }

        /// <summary>
        /// Writes two lines: a grey Tahoma header and a black Verdana body. For nick "bob" and text
        /// "hi" it appends "bob Says:\n hi\n"; the header selection is 10 characters and the body "
        /// hi\n" is 4.
        /// </summary>
        protected void appendMessage(string nickName,string message)
        {
            if (!this.IsLoaded)
            {
                waitingMessagesArray.Add(new WaitingMessages(nickName,message,0));
                return;
            }
            SbChannel.Text = "Last Message Recieved: " + DateTime.Now;
            main.FlashWindow(this.Handle);
            // Removing CR/LF keeps each entry to exactly the two lines built below, so the
            // LastIndexOf search strings match what was appended.
            message=message.Replace("\n","").Replace("\r","");
            nickName=nickName.Replace("\n","").Replace("\r","");
            lock(TxtData)
            {
                TxtData.AppendText(nickName + " Says:\n " + message + "\n");
                TxtData.Select(TxtData.Text.LastIndexOf(nickName + " Says:\n"),(nickName + " Says:\n").Length);
                TxtData.SelectionFont=new Font("Tahoma",8F);
                TxtData.SelectionColor=Color.Gray;
                TxtData.Select(TxtData.Text.LastIndexOf(" " + message + "\n"),(" " + message + "\n").Length);
                TxtData.SelectionFont=new Font("Verdana",8.5F);
                TxtData.SelectionColor=Color.Black;
                TxtData.Select(TxtData.Text.Length,0);
                TxtData.ScrollToCaret();
            }
        }
        /// <summary>
        /// Same two-line layout as appendMessage, with a "Notice:" header and a purple Tahoma body.
        /// </summary>
        protected void appendNotice(string nick,string message)
        {
            if (!this.IsLoaded)
            {
                waitingMessagesArray.Add(new WaitingMessages(nick,message,1));
                return;
            }
            SbChannel.Text = "Last Message Recieved: " + DateTime.Now;
            main.FlashWindow(this.Handle);
            nick=nick.Replace("\n","").Replace("\r","");
            message=message.Replace("\n","").Replace("\r","");

            lock(TxtData)
            {
                TxtData.AppendText(nick + " Notice:\n " + message + "\n");
                TxtData.Select(TxtData.Text.LastIndexOf(nick + " Notice:\n"),(nick + " Notice:\n").Length);
                TxtData.SelectionFont=new Font("Tahoma",8F);
                TxtData.SelectionColor=Color.Gray;
                TxtData.Select(TxtData.Text.LastIndexOf(" " + message + "\n"),(" " + message + "\n").Length);
                TxtData.SelectionFont=new Font("Tahoma",8.5F);
                TxtData.SelectionColor=Color.Purple;
                TxtData.Select(TxtData.Text.Length,0);
                TxtData.ScrollToCaret();
            }
        }
        /// <summary>
        /// Draws a single dark green line and also updates LblTopic. A queued topic only reaches
        /// the label when OnChannelLoad replays it.
        /// </summary>
        public void appendTopic(string nick,string topic)
        {
            if (!this.IsLoaded)
            {
                waitingMessagesArray.Add(new WaitingMessages(nick,topic,4));
                return;
            }
            SbChannel.Text = "Last Message Recieved: " + DateTime.Now;
            main.FlashWindow(this.Handle);
            nick=nick.Replace("\n","").Replace("\r","");
            topic=topic.Replace("\n","").Replace("\r","");
            lock(TxtData)
            {
                TxtData.AppendText(nick + " sets Topic to: " + topic + "\n");
                TxtData.Select(TxtData.Text.LastIndexOf(nick + " sets Topic to: " + topic + "\n"),(nick + " sets Topic to: " + topic + "\n").Length);
                TxtData.SelectionColor=Color.DarkGreen;
                TxtData.SelectionFont=new Font("Verdana",8.5F);
                TxtData.Select(TxtData.Text.Length,0);
                TxtData.ScrollToCaret();
                LblTopic.Text="Topic: " + topic;
            }
        }
        /// <summary>
        /// Draws a single dark orange line in the form " *nick text".
        /// </summary>
        public void appendAction(string nick,string message)
        {
            if (!this.IsLoaded)
            {
                waitingMessagesArray.Add(new WaitingMessages(nick,message,2));
                return;
            }
            SbChannel.Text = "Last Message Recieved: " + DateTime.Now;
            main.FlashWindow(this.Handle);
            nick=nick.Replace("\n","").Replace("\r","");
            message=message.Replace("\n","").Replace("\r","");
            lock(TxtData)
            {
                TxtData.AppendText(" *" + nick + " " + message + "\n");
                TxtData.Select(TxtData.Text.LastIndexOf(" *" + nick + " " + message + "\n"),(" *" + nick + " " + message + "\n").Length);
                TxtData.SelectionColor=Color.DarkOrange;
                TxtData.SelectionFont=new Font("Verdana",8.5F);
                TxtData.Select(TxtData.Text.Length,0);
                TxtData.ScrollToCaret();
            }
        }
        /// <summary>
        /// Sends to this channel as the only target, then echoes the text locally under the
        /// connected nickname. The echo uses a two-space indent, where incoming messages use one.
        /// </summary>
        protected void sendMessage()
        {
            lock(TxtData)
            {
                // KeyUp fires after Enter has already put a line break into the multiline box, so
                // CR/LF are removed before the text is sent or searched for.
                TxtEntry.Text=TxtEntry.Text.Replace("\n","").Replace("\r","");
                _comms.IrcTx.SendPrivMessage(new string[1]{channelName},TxtEntry.Text);
                TxtData.AppendText(main.ios.connectedDetails.NickName + " Says:\n  " + TxtEntry.Text + "\n");
                TxtData.Select(TxtData.Text.LastIndexOf(main.ios.connectedDetails.NickName + " Says:\n"),(main.ios.connectedDetails.NickName + " Says:\n").Length);
                TxtData.SelectionFont=new Font("Tahoma",8F);
                TxtData.SelectionColor=Color.Gray;
                TxtData.Select(TxtData.Text.LastIndexOf("  " + TxtEntry.Text + "\n"),("  " + TxtEntry.Text + "\n").Length);
                TxtData.SelectionFont=new Font("Verdana",8.5F);
                TxtData.SelectionColor=Color.Black;
                TxtData.Select(TxtData.Text.Length,0);
                TxtData.ScrollToCaret();
                // Clears the box and returns focus so the next line can be typed straight away.
                TxtEntry.Text="";
                TxtEntry.Focus();
            }
        }
        #endregion

        #region Event Handlers (Non Class)
        /// <summary>
        /// Moves the caret to the end of any text already typed before focusing, so selecting a
        /// user does not overwrite the entry.
        /// </summary>
        protected void focusEntry()
        {
            TxtEntry.Select(TxtEntry.Text.Length,0);
            TxtEntry.ScrollToCaret();
            TxtEntry.Focus();
        }

        private void OnKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter and the Send button both end in sendMessage.
            if(e.KeyCode == Keys.Enter)
            {
                sendMessage();
            }
        }

        private void OnUserSelected(object sender, System.EventArgs e)
        {
            focusEntry();
        }

        protected void privateChat()
        {
            // Does nothing when no user is selected.
            if(LstUsers.SelectedIndex < 0)
            {
                return;
            }
            else
            {
                bool found = false;
                for(int i=0; i < main.ios.TalkWindows.Count; i++)
                {
                    // Uses an exact type check, so a window whose type derives from chat is not
                    // matched.
                    if(main.ios.TalkWindows[i].GetType() == typeof(chat))
                    {
                        chat temp = (chat) main.ios.TalkWindows[i];
                        // "@" and "+" are stripped from the list entry before comparing, so "@bob"
                        // and "+bob" both match a chat with nickname "bob".
                        if(temp.User.Nickname.Equals(LstUsers.SelectedItem.ToString().Replace("@", "").Replace("+", "")))
                        {
                            found = true;
                            temp.Visible = true;
                            temp.BringToFront();
                            temp.Focus();
                            break;
                        }
                    }
                }
                if(found == false)
                {
                    // No existing chat was found, so a new one is opened on _main.Mcomms rather
                    // than this window's _comms.
                    chat x=new chat(_main,_main.Mcomms,new Users(LstUsers.SelectedItem.ToString().Replace("@","").Replace("+",""),"",""));
                   x.Show();
                }
            }
        }

        private void OnUserDoubleClick(object sender, System.EventArgs e)
        {
            privateChat();
        }

        private void OnWhois(object sender, System.EventArgs e)
        {
            if(LstUsers.SelectedIndex >= 0)
            {
                // Sends the selected nickname with its "@" and "+" characters removed; nothing is
                // sent when no user is selected.
                _main.Mcomms.IrcTx.Whois(LstUsers.SelectedItem.ToString().Replace("@","").Replace("+",""));
            }
        }

        private void OnPrivateChat(object sender, System.EventArgs e)
        {
            // The context-menu item does the same as double-clicking a user.
            privateChat();
        }
        #endregion
    }
}
