/*
 * Runs the main window of an IRC chat client as one form whose tab control has its headers shrunk
 * away, so code moves between the welcome, connecting, connected, closing and debug pages by
 * setting SelectedTab. OnMainLoad loads the shared static settings, builds the server menu from
 * them and fetches a banner image on a background thread. OnConnect either passes the login to a
 * telnet proxy or opens a direct connection with a timeout thread. The handlers that take object[]
 * match the declared delegates, so they can be marshalled onto the UI thread with Invoke or
 * BeginInvoke, as threadSetConnected does. Disconnect, cancel and exit tear down the connection
 * inside try blocks whose errors are swallowed, then return to the welcome page.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Net;
using System.Threading;
using System.IO;
using irc;

namespace ixvetix
{
	public class main : System.Windows.Forms.Form
	{	
		// for flashing windows
		[StructLayout(LayoutKind.Sequential)]
		public struct FLASHWINFO
		{
			[MarshalAs(UnmanagedType.U4)]
			public int cbSize;
			public IntPtr hwnd; 
			[MarshalAs(UnmanagedType.U4)]
			public int dwFlags; 
			[MarshalAs(UnmanagedType.U4)]
			public int uCount; 
			[MarshalAs(UnmanagedType.U4)]
			public int dwTimeout; 
		}

		[DllImport("user32.dll")]    
		public static extern bool FlashWindowEx(
			[MarshalAs(UnmanagedType.Struct)] ref FLASHWINFO pfwi);


		public const int FLASHW_STOP = 0; //Stop flashing. The system restores the window to its original state. 
		public const int FLASHW_CAPTION = 0x00000001; //Flash the window caption. 
		public const int FLASHW_TRAY = 0x00000002; //Flash the taskbar button. 
		public const int FLASHW_ALL = 0x00000003; //Flash both the window caption and taskbar button.
		// dont use
		public const int FLASHW_TIMER = 0x00000004; //Flash continuously, until the FLASHW_STOP flag is set. || flash the specified window until it receives focus.
		// the one to use
		public const int FLASHW_TIMERNOFG = 0x0000000C; //Flash continuously until the window comes to the foreground.



		/// <summary>
		/// You want to use this delegate when you are calling stuff from another thread.
		/// </summary>
		public delegate void NoArgDelegate();

		/// <summary>
		/// Delegate for adding connecting text
		/// </summary>
		public delegate void AddConnectingText(object[] args);

		/// <summary>
		/// Delegate for adding debug text
		/// </summary>
		public delegate void AddDebugText(object[] args);

		/// <summary>
		/// Delegate to add a control to main - passed args
		/// </summary>
		public delegate void AddMainControl(object[] args);

		/// <summary>
		/// Delegate for showing a popup
		/// </summary>
		public delegate void ShowPopup(object[] args);

		/// <summary>
		/// Delegate for setting the nick
		/// </summary>
		public delegate void SetNick(object[] args);

		// major controls in the app
		private System.Windows.Forms.MainMenu MnuMain;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		public System.Windows.Forms.TabControl TabPanes;
		public System.Windows.Forms.TabPage TabWelcome;
		public System.Windows.Forms.TabPage TabConnected;
		private System.Windows.Forms.PictureBox PbLogo;
		private System.Windows.Forms.Label LblVersion;
		private System.Windows.Forms.Panel PnlAdvert;
		private System.Windows.Forms.Panel PnlSeparator;
		private System.Windows.Forms.MenuItem mnuAbout;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.LinkLabel LnkConnect;
		private System.Windows.Forms.Panel PnlConnectedAdvert;
		private System.Windows.Forms.Panel PnlSeparator2;
		private System.Windows.Forms.Panel panel1;

		private System.Windows.Forms.Label label1;

        /// <summary>
        /// Container for panel main items - all channels and friends and options
        /// </summary>
        public System.Windows.Forms.Panel PnlMainItems;

		/// <summary>
		/// Main controls for the program
		/// </summary>
		protected mainControls _mainControls;

		private System.Windows.Forms.MenuItem MnuPreferences;

		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;

		/// <summary>
		/// Visible channels going on?
		/// </summary>
		protected bool channelsVisible;
		private System.Windows.Forms.TabPage TabConnecting;
		private System.Windows.Forms.PictureBox PbConnecting;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.LinkLabel LnkCancelSignin;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.TabPage TabDebug;
		public System.Windows.Forms.TextBox TxtDebug;
		private System.Windows.Forms.MenuItem MnuDebug;
		public System.Windows.Forms.TextBox TxtConnecting;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuItem MnuAddFriend;
		private System.Windows.Forms.MenuItem MnuAddChannel;
		private System.Windows.Forms.Label LblNickname;
		/// <summary>
		/// Will friends be shown?
		/// </summary>
		protected bool friendsVisible;
		private System.Windows.Forms.TabPage TabClose;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.MenuItem MnuDisconnect;
		private System.Windows.Forms.MenuItem MnuDisconnectSep;

		

		/// <summary>
		/// Container for channel windows
		/// </summary>
		protected System.Collections.ArrayList channelWindows;
		/// <summary>
		/// Tray icon; the form sets ShowInTaskbar to false, so this icon and its context menu are
		/// how the hidden window is brought back.
		/// </summary>
		public System.Windows.Forms.NotifyIcon nIcon;
		private System.Windows.Forms.ContextMenu ConIcon;
		private System.Windows.Forms.MenuItem mnuRestore;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.MenuItem mnuIconExit;

		private System.Windows.Forms.TextBox TxtNewNick;
		private System.Windows.Forms.MenuItem mnuServer;
		private System.Windows.Forms.Panel PnlAdvert2;
        public System.Windows.Forms.Label LblServer;

		protected messagesWin _messagesWin;

		// application wide settings object
		public static iosettings ios;

		/// <summary>
		/// Connection object for a direct login; it stays null until OnConnect takes the non-proxy
		/// path, which is why every use of it sits in a try block or behind a null check.
		/// </summary>
		public comms Mcomms;
		public Options options;
		/// <summary>
		/// Aborted by cancel, disconnect and exit; when it is null or already finished, the
		/// surrounding try blocks swallow the error.
		/// </summary>
		public Thread Timeout;
		/// <summary>
		/// Page to return to when the Debug menu toggles the debug tab off.
		/// </summary>
		private System.Windows.Forms.TabPage last;


		/// <summary>
		/// Main controls property
		/// </summary>
        public mainControls MainControls
        {
            get { return _mainControls; }
            set { _mainControls = value; }
        }

		/// <summary>
		/// Indicates the visibility state of channel buttons
		/// </summary>
		public bool ChannelsVisible
		{
			get{return channelsVisible;}
			set{channelsVisible = value;}
		}

		/// <summary>
		/// Indicates the visibility state of friend buttons
		/// </summary>
		public bool FriendsVisible
		{
			get{return friendsVisible;}
			set{friendsVisible = value;}
		}


		/// <summary>
		/// Container for talk windows
		/// </summary>
		public ArrayList ChannelWindows
		{
			get{return channelWindows;}
			set{channelWindows = value;}
		}

		public messagesWin MessagesWin
		{
			get{return _messagesWin;}
			set{_messagesWin = value;}
		}

		/// <summary>
		/// Set's the tab to connected
		/// </summary>
		protected void onSetConnected()
		{
			// The tab switch runs first, and the messages window is created afterwards;
			// OnUpdateMessages relies on _messagesWin being set.
			this.TabPanes.SelectedTab = this.TabConnected;

			this._messagesWin = new messagesWin(this);
		}
		protected void threadSetConnected()
		{
			// Runs on a background thread, so the 500 ms wait does not block the UI;
			// onSetConnected is then queued onto the UI thread without waiting for it.
			System.Threading.Thread.Sleep(500);
			this.BeginInvoke(new NoArgDelegate(onSetConnected));
		}

		public void OnUpdateMessages()
		{
			// Assumes the first control in PnlMainItems is a messages control; any other control
			// there makes the cast throw.
			messages ms = (messages)this.PnlMainItems.Controls[0];

			ms.UpdateCounter(_messagesWin.ReturnNickCount());
		}

		public void OnSetConnectedTab()
		{
			// mainControls is built on the calling thread before the delayed switch to the
			// connected page is started.
			this._mainControls = new mainControls(this);

			Thread thrd = new Thread(new ThreadStart(this.threadSetConnected));
			thrd.IsBackground = true;
			thrd.Start();
		}

		public void OnSetClosingTab()
		{
			this.TabPanes.SelectedTab = this.TabClose;
		}

		public void OnSetNick(object[] args)
		{
			// args[0] must be a string, matching the SetNick delegate shape so the call can arrive
			// through Invoke.
			this.LblNickname.Text = (string)args[0];
		}

		public void OnAddConnectingText(object[] args)
		{
			// Appends rather than replaces, so connection progress accumulates; OnConnect clears
			// the box before each login.
			this.TxtConnecting.Text += (string)args[0];
		}
		public void OnAddDebugText(object[] args)
		{
			this.TxtDebug.Text += (string)args[0];
		}

		public void OnShowPopup(object[] args)
		{
			popup pop = new popup();
			// Left lines the popup's right edge up with the right edge of the primary screen's
			// working area; Top places it just below the bottom of that area.
			pop.Left = Screen.PrimaryScreen.WorkingArea.Width - pop.Width;
			pop.Top = Screen.PrimaryScreen.WorkingArea.Height + pop.Height;
			pop.Refresh();
			pop.Visible = true;
			pop.Show((string)args[0],(string)args[1]);
		}

		public void OnAddMainControl(object[] args)
		{
			Control Thiscontrol;
			// args must hold the control, then its Left and Top as boxed ints; unboxing a long or
			// short here throws.
			Thiscontrol = (Control)args[0];
			Thiscontrol.Left = (int)args[1];
			Thiscontrol.Top = (int)args[2];
			
			this.PnlMainItems.Controls.Add(Thiscontrol);
		}

		public void OnGoToWelcome()
		{
			this.DisconnectMenu(false);
			// Always takes index 0 and stops only when the list is empty, so each pass must shrink
			// the list. Each window is disposed before it is removed; a chat removes itself when
			// disposed, so the window is removed by reference, never the next one by index.
			while (ios.TalkWindows.Count > 0)
			{
				Control cont = (Control)ios.TalkWindows[0];
				cont.Dispose();
				try
				{
					ios.TalkWindows.Remove(cont);
				}
				catch
				{
				}
			}
			this.TabPanes.SelectedTab = this.TabWelcome;
		}

		public void DisconnectMenu(bool show)
		{
			// The chained assignment shows or hides the Disconnect item and its separator
			// together.
			this.MnuDisconnect.Visible = this.MnuDisconnectSep.Visible = show;
}

		public main()
		{
			this.channelsVisible = true;
			this.friendsVisible = true;
			this.channelWindows = new ArrayList();

			InitializeComponent();

			// StartPosition is Manual, so these values hold: the form sits 50 px in from the right
			// and bottom of the working area. With a working area of 1280 by 984 and a 252 by 380
			// form, Left is 978 and Top is 554.
			this.Left = Screen.PrimaryScreen.WorkingArea.Width - this.Width - 50;
			this.Top = Screen.PrimaryScreen.WorkingArea.Height - this.Height - 50 ;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The tray icon is hidden and disposed first, so it leaves the tray before the slower
			// socket teardown.
			this.nIcon.Visible = false;
			this.nIcon.Dispose();

			try
			{
				// QUIT is sent only if a direct connection exists and its socket is still
				// connected; a failure while quitting is swallowed so disposal continues.
				if (Mcomms != null && Mcomms.ClientSocket.Connected)
				{
					Mcomms.IrcTx.Quit();
					Mcomms.CloseSocket();
				}
			}
			catch
			{
			}
			
			for (int i=0; i < ios.TalkWindows.Count; i++)
			{
				Control c = (Control)ios.TalkWindows[i];
				c.Visible = false;
				c.Dispose();
			}

			// options and ios are both created in OnMainLoad, so this method expects the form to
			// have loaded.
			this.options.Dispose();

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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(main));
            this.MnuMain = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.MnuDisconnect = new System.Windows.Forms.MenuItem();
            this.MnuDisconnectSep = new System.Windows.Forms.MenuItem();
            this.MnuAddFriend = new System.Windows.Forms.MenuItem();
            this.MnuAddChannel = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.MnuPreferences = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.mnuExit = new System.Windows.Forms.MenuItem();
            this.MnuDebug = new System.Windows.Forms.MenuItem();
            this.mnuServer = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.mnuAbout = new System.Windows.Forms.MenuItem();
            this.TabPanes = new System.Windows.Forms.TabControl();
            this.TabWelcome = new System.Windows.Forms.TabPage();
            this.LnkConnect = new System.Windows.Forms.LinkLabel();
            this.PnlAdvert = new System.Windows.Forms.Panel();
            this.PnlSeparator = new System.Windows.Forms.Panel();
            this.LblVersion = new System.Windows.Forms.Label();
            this.PbLogo = new System.Windows.Forms.PictureBox();
            this.TabConnected = new System.Windows.Forms.TabPage();
            this.TxtNewNick = new System.Windows.Forms.TextBox();
            this.PnlMainItems = new System.Windows.Forms.Panel();
            this.LblServer = new System.Windows.Forms.Label();
            this.LblNickname = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.PnlConnectedAdvert = new System.Windows.Forms.Panel();
            this.PnlSeparator2 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.TabConnecting = new System.Windows.Forms.TabPage();
            this.LnkCancelSignin = new System.Windows.Forms.LinkLabel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.label4 = new System.Windows.Forms.Label();
            this.TxtConnecting = new System.Windows.Forms.TextBox();
            this.PbConnecting = new System.Windows.Forms.PictureBox();
            this.PnlAdvert2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.TabClose = new System.Windows.Forms.TabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.TabDebug = new System.Windows.Forms.TabPage();
            this.TxtDebug = new System.Windows.Forms.TextBox();
            this.nIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.ConIcon = new System.Windows.Forms.ContextMenu();
            this.mnuRestore = new System.Windows.Forms.MenuItem();
            this.mnuIconExit = new System.Windows.Forms.MenuItem();
            this.TabPanes.SuspendLayout();
            this.TabWelcome.SuspendLayout();
            this.PnlAdvert.SuspendLayout();
            this.TabConnected.SuspendLayout();
            this.PnlConnectedAdvert.SuspendLayout();
            this.TabConnecting.SuspendLayout();
            this.PnlAdvert2.SuspendLayout();
            this.TabClose.SuspendLayout();
            this.TabDebug.SuspendLayout();
            this.SuspendLayout();
            // 
            // MnuMain
            // 
            this.MnuMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                    this.menuItem1,
                                                                                    this.mnuServer,
                                                                                    this.menuItem2});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.MnuDisconnect,
                                                                                      this.MnuDisconnectSep,
                                                                                      this.MnuAddFriend,
                                                                                      this.MnuAddChannel,
                                                                                      this.menuItem6,
                                                                                      this.MnuPreferences,
                                                                                      this.menuItem7,
                                                                                      this.mnuExit,
                                                                                      this.MnuDebug});
            this.menuItem1.Text = "&File";
            // 
            // MnuDisconnect
            // 
            this.MnuDisconnect.Index = 0;
            this.MnuDisconnect.Text = "Disconnect";
            this.MnuDisconnect.Visible = false;
            this.MnuDisconnect.Click += new System.EventHandler(this.OnDisconnect);
            // 
            // MnuDisconnectSep
            // 
            this.MnuDisconnectSep.Index = 1;
            this.MnuDisconnectSep.Text = "-";
            this.MnuDisconnectSep.Visible = false;
            // 
            // MnuAddFriend
            // 
            this.MnuAddFriend.Index = 2;
            this.MnuAddFriend.Text = "Add &Friend";
            this.MnuAddFriend.Click += new System.EventHandler(this.OnAddFriend);
            // 
            // MnuAddChannel
            // 
            this.MnuAddChannel.Index = 3;
            this.MnuAddChannel.Text = "Add &Channel";
            this.MnuAddChannel.Click += new System.EventHandler(this.OnAddChannel);
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 4;
            this.menuItem6.Text = "-";
            // 
            // MnuPreferences
            // 
            this.MnuPreferences.Index = 5;
            this.MnuPreferences.Text = "&Preferences";
            this.MnuPreferences.Click += new System.EventHandler(this.OnPreferences);
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 6;
            this.menuItem7.Text = "-";
            // 
            // mnuExit
            // 
            this.mnuExit.Index = 7;
            this.mnuExit.Text = "E&xit";
            this.mnuExit.Click += new System.EventHandler(this.OnExit);
            // 
            // MnuDebug
            // 
            this.MnuDebug.Index = 8;
            this.MnuDebug.Text = "Debug";
            this.MnuDebug.Click += new System.EventHandler(this.OnDebug);
            // 
            // mnuServer
            // 
            this.mnuServer.Index = 1;
            this.mnuServer.Text = "&Server";
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 2;
            this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.mnuAbout});
            this.menuItem2.Text = "&Help";
            // 
            // mnuAbout
            // 
            this.mnuAbout.Index = 0;
            this.mnuAbout.Text = "&About";
            this.mnuAbout.Click += new System.EventHandler(this.OnAbout);
            // 
            // TabPanes
            // 
            this.TabPanes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TabPanes.Controls.Add(this.TabWelcome);
            this.TabPanes.Controls.Add(this.TabConnecting);
            this.TabPanes.Controls.Add(this.TabConnected);
            this.TabPanes.Controls.Add(this.TabClose);
            this.TabPanes.Controls.Add(this.TabDebug);
            this.TabPanes.ItemSize = new System.Drawing.Size(1, 1);
            this.TabPanes.Location = new System.Drawing.Point(0, 0);
            this.TabPanes.Name = "TabPanes";
            this.TabPanes.Padding = new System.Drawing.Point(0, 0);
            this.TabPanes.SelectedIndex = 0;
            this.TabPanes.Size = new System.Drawing.Size(245, 339);
            this.TabPanes.TabIndex = 0;
            // 
            // TabWelcome
            // 
            this.TabWelcome.AutoScroll = true;
            this.TabWelcome.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(252)), ((System.Byte)(238)), ((System.Byte)(239)));
            this.TabWelcome.Controls.Add(this.LnkConnect);
            this.TabWelcome.Controls.Add(this.PnlAdvert);
            this.TabWelcome.Controls.Add(this.LblVersion);
            this.TabWelcome.Controls.Add(this.PbLogo);
            this.TabWelcome.Location = new System.Drawing.Point(4, 5);
            this.TabWelcome.Name = "TabWelcome";
            this.TabWelcome.Size = new System.Drawing.Size(237, 330);
            this.TabWelcome.TabIndex = 0;
            this.TabWelcome.Text = "a";
            // 
            // LnkConnect
            // 
            this.LnkConnect.ActiveLinkColor = System.Drawing.Color.Red;
            this.LnkConnect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.LnkConnect.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.LnkConnect.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.LnkConnect.LinkColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
            this.LnkConnect.Location = new System.Drawing.Point(70, 128);
            this.LnkConnect.Name = "LnkConnect";
            this.LnkConnect.Size = new System.Drawing.Size(95, 23);
            this.LnkConnect.TabIndex = 3;
            this.LnkConnect.TabStop = true;
            this.LnkConnect.Text = "Login...";
            this.LnkConnect.VisitedLinkColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
            this.LnkConnect.Click += new System.EventHandler(this.OnConnect);
            this.LnkConnect.MouseEnter += new System.EventHandler(this.OnLinkHover);
            this.LnkConnect.MouseHover += new System.EventHandler(this.OnLinkHover);
            this.LnkConnect.MouseLeave += new System.EventHandler(this.OnLinkLeave);
            // 
            // PnlAdvert
            // 
            this.PnlAdvert.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.PnlAdvert.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("PnlAdvert.BackgroundImage")));
            this.PnlAdvert.Controls.Add(this.PnlSeparator);
            this.PnlAdvert.Location = new System.Drawing.Point(-2, 280);
            this.PnlAdvert.Name = "PnlAdvert";
            this.PnlAdvert.Size = new System.Drawing.Size(236, 49);
            this.PnlAdvert.TabIndex = 2;
            // 
            // PnlSeparator
            // 
            this.PnlSeparator.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
            this.PnlSeparator.Dock = System.Windows.Forms.DockStyle.Top;
            this.PnlSeparator.Location = new System.Drawing.Point(0, 0);
            this.PnlSeparator.Name = "PnlSeparator";
            this.PnlSeparator.Size = new System.Drawing.Size(236, 3);
            this.PnlSeparator.TabIndex = 0;
            // 
            // LblVersion
            // 
            this.LblVersion.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.LblVersion.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
            this.LblVersion.Location = new System.Drawing.Point(8, 48);
            this.LblVersion.Name = "LblVersion";
            this.LblVersion.Size = new System.Drawing.Size(120, 16);
            this.LblVersion.TabIndex = 1;
            this.LblVersion.Text = "XxXxXxXxXxXxXX";
            this.LblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PbLogo
            // 
            this.PbLogo.Image = ((System.Drawing.Image)(resources.GetObject("PbLogo.Image")));
            this.PbLogo.Location = new System.Drawing.Point(11, 7);
            this.PbLogo.Name = "PbLogo";
            this.PbLogo.Size = new System.Drawing.Size(97, 40);
            this.PbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.PbLogo.TabIndex = 0;
            this.PbLogo.TabStop = false;
            this.PbLogo.Click += new System.EventHandler(this.OnBalloonTest);
            // 
            // TabConnected
            // 
            this.TabConnected.AutoScroll = true;
            this.TabConnected.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(252)), ((System.Byte)(238)), ((System.Byte)(239)));
            this.TabConnected.Controls.Add(this.TxtNewNick);
            this.TabConnected.Controls.Add(this.PnlMainItems);
            this.TabConnected.Controls.Add(this.LblServer);
            this.TabConnected.Controls.Add(this.LblNickname);
            this.TabConnected.Controls.Add(this.label1);
            this.TabConnected.Controls.Add(this.panel1);
            this.TabConnected.Controls.Add(this.PnlConnectedAdvert);
            this.TabConnected.Controls.Add(this.pictureBox1);
            this.TabConnected.Location = new System.Drawing.Point(4, 5);
            this.TabConnected.Name = "TabConnected";
            this.TabConnected.Size = new System.Drawing.Size(237, 330);
            this.TabConnected.TabIndex = 1;
            this.TabConnected.Text = "tabPage1";
            // 
            // TxtNewNick
            // 
            this.TxtNewNick.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtNewNick.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(252)), ((System.Byte)(238)), ((System.Byte)(239)));
            this.TxtNewNick.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtNewNick.Font = new System.Drawing.Font("Tahoma", 14.25F);
            this.TxtNewNick.ForeColor = System.Drawing.Color.Blue;
            this.TxtNewNick.Location = new System.Drawing.Point(13, 15);
            this.TxtNewNick.Name = "TxtNewNick";
            this.TxtNewNick.Size = new System.Drawing.Size(175, 23);
            this.TxtNewNick.TabIndex = 9;
            this.TxtNewNick.Text = "";
            this.TxtNewNick.Visible = false;
            this.TxtNewNick.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnNewKeyPressed);
            this.TxtNewNick.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnNewNickKeyPress);
            // 
            // PnlMainItems
            // 
            this.PnlMainItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.PnlMainItems.AutoScroll = true;
            this.PnlMainItems.Location = new System.Drawing.Point(10, 60);
            this.PnlMainItems.Name = "PnlMainItems";
            this.PnlMainItems.Size = new System.Drawing.Size(228, 220);
            this.PnlMainItems.TabIndex = 8;
            // 
            // LblServer
            // 
            this.LblServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.LblServer.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.LblServer.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(172)), ((System.Byte)(88)), ((System.Byte)(88)));
            this.LblServer.Location = new System.Drawing.Point(11, 39);
            this.LblServer.Name = "LblServer";
            this.LblServer.Size = new System.Drawing.Size(178, 13);
            this.LblServer.TabIndex = 7;
            this.LblServer.Text = "On: efnet.demon.co.uk:6667";
            // 
            // LblNickname
            // 
            this.LblNickname.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.LblNickname.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.LblNickname.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
            this.LblNickname.Location = new System.Drawing.Point(12, 17);
            this.LblNickname.Name = "LblNickname";
            this.LblNickname.Size = new System.Drawing.Size(175, 22);
            this.LblNickname.TabIndex = 6;
            this.LblNickname.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LblNickname.DoubleClick += new System.EventHandler(this.OnNickDoubleClick);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(172)), ((System.Byte)(88)), ((System.Byte)(88)));
            this.label1.Location = new System.Drawing.Point(9, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "My Nickname:";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
            this.panel1.Location = new System.Drawing.Point(-12, 56);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(255, 2);
            this.panel1.TabIndex = 4;
            // 
            // PnlConnectedAdvert
            // 
            this.PnlConnectedAdvert.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.PnlConnectedAdvert.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("PnlConnectedAdvert.BackgroundImage")));
            this.PnlConnectedAdvert.Controls.Add(this.PnlSeparator2);
            this.PnlConnectedAdvert.Location = new System.Drawing.Point(-2, 280);
            this.PnlConnectedAdvert.Name = "PnlConnectedAdvert";
            this.PnlConnectedAdvert.Size = new System.Drawing.Size(236, 52);
            this.PnlConnectedAdvert.TabIndex = 3;
            // 
            // PnlSeparator2
            // 
            this.PnlSeparator2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
            this.PnlSeparator2.Dock = System.Windows.Forms.DockStyle.Top;
            this.PnlSeparator2.Location = new System.Drawing.Point(0, 0);
            this.PnlSeparator2.Name = "PnlSeparator2";
            this.PnlSeparator2.Size = new System.Drawing.Size(236, 3);
            this.PnlSeparator2.TabIndex = 0;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(193, 4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(39, 47);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.OnPopupTest);
            // 
            // TabConnecting
            // 
            this.TabConnecting.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(252)), ((System.Byte)(238)), ((System.Byte)(239)));
            this.TabConnecting.Controls.Add(this.LnkCancelSignin);
            this.TabConnecting.Controls.Add(this.pictureBox2);
            this.TabConnecting.Controls.Add(this.label4);
            this.TabConnecting.Controls.Add(this.TxtConnecting);
            this.TabConnecting.Controls.Add(this.PbConnecting);
            this.TabConnecting.Controls.Add(this.PnlAdvert2);
            this.TabConnecting.Location = new System.Drawing.Point(4, 5);
            this.TabConnecting.Name = "TabConnecting";
            this.TabConnecting.Size = new System.Drawing.Size(237, 330);
            this.TabConnecting.TabIndex = 2;
            this.TabConnecting.Text = "connecting";
            // 
            // LnkCancelSignin
            // 
            this.LnkCancelSignin.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.LnkCancelSignin.Location = new System.Drawing.Point(183, 4);
            this.LnkCancelSignin.Name = "LnkCancelSignin";
            this.LnkCancelSignin.Size = new System.Drawing.Size(50, 18);
            this.LnkCancelSignin.TabIndex = 4;
            this.LnkCancelSignin.TabStop = true;
            this.LnkCancelSignin.Text = "Cancel";
            this.LnkCancelSignin.Click += new System.EventHandler(this.OnCancelSignin);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(66, 88);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(94, 17);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 3;
            this.pictureBox2.TabStop = false;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label4.Location = new System.Drawing.Point(8, 120);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(224, 23);
            this.label4.TabIndex = 2;
            this.label4.Text = "Connection Progress...";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TxtConnecting
            // 
            this.TxtConnecting.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Top) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtConnecting.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(252)), ((System.Byte)(238)), ((System.Byte)(239)));
            this.TxtConnecting.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TxtConnecting.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.TxtConnecting.Location = new System.Drawing.Point(8, 144);
            this.TxtConnecting.Multiline = true;
            this.TxtConnecting.Name = "TxtConnecting";
            this.TxtConnecting.ReadOnly = true;
            this.TxtConnecting.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.TxtConnecting.Size = new System.Drawing.Size(224, 127);
            this.TxtConnecting.TabIndex = 1;
            this.TxtConnecting.Text = "Getting MOTD...";
            this.TxtConnecting.WordWrap = false;
            // 
            // PbConnecting
            // 
            this.PbConnecting.Image = ((System.Drawing.Image)(resources.GetObject("PbConnecting.Image")));
            this.PbConnecting.Location = new System.Drawing.Point(72, 40);
            this.PbConnecting.Name = "PbConnecting";
            this.PbConnecting.Size = new System.Drawing.Size(80, 42);
            this.PbConnecting.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.PbConnecting.TabIndex = 0;
            this.PbConnecting.TabStop = false;
            // 
            // PnlAdvert2
            // 
            this.PnlAdvert2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.PnlAdvert2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("PnlAdvert2.BackgroundImage")));
            this.PnlAdvert2.Controls.Add(this.panel3);
            this.PnlAdvert2.Location = new System.Drawing.Point(-2, 280);
            this.PnlAdvert2.Name = "PnlAdvert2";
            this.PnlAdvert2.Size = new System.Drawing.Size(240, 52);
            this.PnlAdvert2.TabIndex = 4;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(240, 3);
            this.panel3.TabIndex = 0;
            // 
            // TabClose
            // 
            this.TabClose.Controls.Add(this.label2);
            this.TabClose.Location = new System.Drawing.Point(4, 5);
            this.TabClose.Name = "TabClose";
            this.TabClose.Size = new System.Drawing.Size(237, 330);
            this.TabClose.TabIndex = 4;
            this.TabClose.Text = "Closing";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label2.Location = new System.Drawing.Point(24, 104);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(184, 23);
            this.label2.TabIndex = 0;
            this.label2.Text = "Please wait closing connections..";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TabDebug
            // 
            this.TabDebug.Controls.Add(this.TxtDebug);
            this.TabDebug.Location = new System.Drawing.Point(4, 5);
            this.TabDebug.Name = "TabDebug";
            this.TabDebug.Size = new System.Drawing.Size(237, 330);
            this.TabDebug.TabIndex = 3;
            this.TabDebug.Text = "Debug";
            // 
            // TxtDebug
            // 
            this.TxtDebug.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TxtDebug.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.TxtDebug.Location = new System.Drawing.Point(0, 0);
            this.TxtDebug.Multiline = true;
            this.TxtDebug.Name = "TxtDebug";
            this.TxtDebug.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.TxtDebug.Size = new System.Drawing.Size(237, 330);
            this.TxtDebug.TabIndex = 0;
            this.TxtDebug.Text = "";
            // 
            // nIcon
            // 
            this.nIcon.ContextMenu = this.ConIcon;
            this.nIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("nIcon.Icon")));
            this.nIcon.Text = "";
            this.nIcon.Visible = true;
            this.nIcon.DoubleClick += new System.EventHandler(this.OnIconDoubleClick);
            this.nIcon.Click += new System.EventHandler(this.OnIconClick);
            // 
            // ConIcon
            // 
            this.ConIcon.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                    this.mnuRestore,
                                                                                    this.mnuIconExit});
            // 
            // mnuRestore
            // 
            this.mnuRestore.Index = 0;
            this.mnuRestore.Text = "&Restore";
            this.mnuRestore.Click += new System.EventHandler(this.OnRestore);
            // 
            // mnuIconExit
            // 
            this.mnuIconExit.Index = 1;
            this.mnuIconExit.Text = "Exit";
            this.mnuIconExit.Click += new System.EventHandler(this.OnExit);
            // 
            // main
            // 
            this.AutoScale = false;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(244, 344);
            this.Controls.Add(this.TabPanes);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.MnuMain;
            this.Name = "main";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "IxveTix ";
            this.Load += new System.EventHandler(this.OnMainLoad);
            this.TabPanes.ResumeLayout(false);
            this.TabWelcome.ResumeLayout(false);
            this.PnlAdvert.ResumeLayout(false);
            this.TabConnected.ResumeLayout(false);
            this.PnlConnectedAdvert.ResumeLayout(false);
            this.TabConnecting.ResumeLayout(false);
            this.PnlAdvert2.ResumeLayout(false);
            this.TabClose.ResumeLayout(false);
            this.TabDebug.ResumeLayout(false);
            this.ResumeLayout(false);
            
        }
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new main());
		}

		private void OnMainLoad(object sender, System.EventArgs e)
		{
			// The chained assignment puts the same "v" plus assembly version string in the version
			// label and appends it to the window title.
			this.Text += this.LblVersion.Text = "v" + Assembly.GetExecutingAssembly().GetName().Version.ToString();

			// The negative offsets and the zero ItemSize push the tab strip and borders out of
			// view, leaving only page content.
			this.TabPanes.Left = -4;
			this.TabPanes.Top = -5;
			this.TabPanes.Width = this.Width;


			this.PnlConnectedAdvert.Left = this.PnlAdvert.Left = -2;
			this.PnlConnectedAdvert.Width = this.PnlAdvert.Width = this.Width;

			this.TabWelcome.Left = 0;
			this.TabWelcome.Top = 0;

			this.TabPanes.Height = this.Height - 40;

			this.TabPanes.ItemSize = new Size(0,0);
			
			options = new Options(this);

			// ios must be loaded before createServerMenuItems runs, because the menu is built from
			// its server list and current server.
			ios = new iosettings();
			ios.LoadUserDetails();

			this.createServerMenuItems();

			Thread thrd = new Thread(new ThreadStart(this.loadAdvert));
			thrd.IsBackground = true;
			thrd.Start();
		}

		/// <summary>
		/// Loads the advertising banner
		/// </summary>
		protected void loadAdvert()
		{
			// Now load the advert
			try
			{
				// The random number from 0 to 999 in the query string changes the request URL on
				// each run.
				string advertURL = "http://ads.example/ixvetix/advert.gif?" + new System.Random().Next(1000);
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(advertURL);
				HttpWebResponse response = (HttpWebResponse)request.GetResponse();

				// Any network or image-decoding failure lands in the empty catch, and the banners
				// keep their designer images.
				Image newimage = Image.FromStream(response.GetResponseStream());
				// The panels are set on the UI thread, since this runs on a background thread.
				this.Invoke(new NoArgDelegate(delegate { this.PnlConnectedAdvert.BackgroundImage = this.PnlAdvert2.BackgroundImage = this.PnlAdvert.BackgroundImage = newimage; }));
			}
			catch
			{
			}
		}

		private void OnAbout(object sender, System.EventArgs e)
		{
			new About().Show();
		}

		private void OnLinkHover(object sender, System.EventArgs e)
		{
			this.LnkConnect.ForeColor = Color.Yellow;
		}
		private void OnLinkLeave(object sender, System.EventArgs e)
		{
			this.LnkConnect.ForeColor = Color.FromArgb(64,0,0);
		}

		protected void createServerMenuItems()
		{
			for (int i=0; i < ios.ServersArray.Length; i++)
			{
				// Item text has the form "name:port", which server_Clicked splits to recover both
				// parts.
				MenuItem add = new MenuItem(ios.ServersArray[i].ServerName + ":" + ios.ServersArray[i].Port);
				add.Click +=new EventHandler(server_Clicked);

				// Matching uses the name alone, so if two entries share a name with different
				// ports, both start checked.
				if (ios.ServersArray[i].ServerName.Equals(ios.userDetails.CurrentServer))
				{
					add.Checked = true;
				}
				else
				{
					add.Checked = false;
				}
				
				this.mnuServer.MenuItems.Add(add);
			}
		}

		private void OnConnect(object sender, System.EventArgs e)
		{
			this.TabPanes.SelectedTab = this.TabConnecting;
			this.TxtConnecting.Text = "";
			// The proxy path never assigns Mcomms here; only the direct path creates the
			// connection object and starts a timeout.
			if (ios.userDetails.telnetProxy)
			{
				// use telnet proxy
				telnetProxy tp = new telnetProxy(this);
				tp.MakeConnection();
			}
			else
			{
			// make the connection directly
				Mcomms =new comms(this);
				string errmsg = null;
				if (!Mcomms.ConnectSocket(out errmsg))
				{
					// The return to welcome is queued before the message box opens, so it can run
					// while the box pumps messages or right after the handler returns.
					this.BeginInvoke(new NoArgDelegate(OnGoToWelcome));
					MessageBox.Show(errmsg);
					return;
				}
				// Constructed for its effect alone; no reference to it is kept in this method.
				new comms.CommsTimeoutThread(this,ios.userDetails.TimeOut);
			}

		}

		private void OnPreferences(object sender, System.EventArgs e)
		{
			this.options.Visible = true;
		}
		private void OnPopupTest(object sender, System.EventArgs e)
		{
			popup pop = new popup();
			pop.Left = Screen.PrimaryScreen.WorkingArea.Width - pop.Width;
			pop.Top = Screen.PrimaryScreen.WorkingArea.Height + pop.Height;
			pop.Refresh();
			pop.Visible = true;
			pop.Show();
		}
		private void OnTest(object sender, System.EventArgs e)
		{
			this.TabPanes.SelectedTab = this.TabConnecting;
		}

		private void OnCancelSignin(object sender, System.EventArgs e)
		{
			this.TabPanes.SelectedTab = this.TabWelcome;
			try
			{
				// Timeout may be null or already finished, and Mcomms is still null before a first
				// login through the proxy has reached it. The exception is swallowed so the cancel
				// still returns to the welcome tab.
				this.Timeout.Abort();
				this.Mcomms.CloseSocket();
			}
			catch
			{
			}
		}
 
		private void OnDebug(object sender, System.EventArgs e)
		{
			if (TabPanes.SelectedTab != TabDebug)
			{
				// Records the page only when leaving a non-debug page. Starting on Connected, the
				// first click stores Connected and shows Debug, and the second click goes back to
				// Connected.
				last = TabPanes.SelectedTab;
			}

			TabPanes.SelectedTab = (TabPanes.SelectedTab != TabDebug) ? TabDebug : last;
		}

		private void OnAddFriend(object sender, System.EventArgs e)
		{
			new addFriend(this).Show();
		}

		private void OnAddChannel(object sender, System.EventArgs e)
		{
			new addChannel(this).Show();
		}

		private void OnDisconnect(object sender, System.EventArgs e)
		{
			try
			{
				// A throw at any step skips the steps after it in this block; the welcome page is
				// still queued below.
				this.Mcomms.IrcTx.Quit();
				this.Mcomms.CloseSocket();
				this.Timeout.Abort();
			}
			catch
			{
			}
			this.BeginInvoke(new NoArgDelegate(OnGoToWelcome));
		}

		private void OnBalloonTest(object sender, System.EventArgs e)
		{
			balloon b = new balloon();
			b.NotifyBalloon("About [username]", "Host: [host_name_may_be_long]" + "\n" + "Idle: [idle time may be long]",balloon.BalloonMessageType.Info, 1000, this.nIcon);
		}

		private void OnIconDoubleClick(object sender, System.EventArgs e)
		{
			this.WindowState = FormWindowState.Normal;
			this.BringToFront();
			this.Show();
		}

		private void OnRestore(object sender, System.EventArgs e)
		{
			this.OnIconDoubleClick(sender, e);
		}

		private void OnIconClick(object sender, System.EventArgs e)
		{
			this.OnIconDoubleClick(sender, e);
		}

		private void OnExit(object sender, System.EventArgs e)
		{

			try
			{
				this.Mcomms.IrcTx.Quit();
				this.Mcomms.CloseSocket();
				this.Timeout.Abort();
			}
			catch
			{
			}
			this.BeginInvoke(new NoArgDelegate(OnGoToWelcome));
			// The window is hidden before the two-second wait, and Close then runs Dispose, which
			// repeats the socket teardown only if the socket is still connected.
			this.Visible = false;
			System.Threading.Thread.Sleep(2000);
			this.Close();
		}

		private void OnNickDoubleClick(object sender, System.EventArgs e)
		{
			this.TxtNewNick.Visible = true;
			// Pre-filled with the connected nick and fully selected, so typing replaces it.
			this.TxtNewNick.Text = ios.connectedDetails.NickName;
			this.TxtNewNick.Select(0, this.TxtNewNick.Text.Length);
		}

		private void OnNewNickKeyPress(object sender, KeyPressEventArgs e)
		{
			
		}

		private void OnNewKeyPressed(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				// The new nick goes into userDetails before SendNick; newlines are stripped from
				// it. The label is not changed here.
				ios.userDetails.NickName = this.TxtNewNick.Text.Replace("\n","");
				this.Mcomms.IrcTx.SendNick();
				this.TxtNewNick.Visible = false;
			}
		}

		private void server_Clicked(object sender, System.EventArgs e)
		{
			// uncheck every menuitem
			foreach(MenuItem mnuitem in mnuServer.MenuItems)
			{
				mnuitem.Checked = false;
			}
			// check our sending menuitem
			((MenuItem)sender).Checked = true;
			// Reverses the "name:port" text built in createServerMenuItems: "irc.host:6667" gives
			// server "irc.host" and port 6667. A non-numeric port makes int.Parse throw.
			ios.userDetails.CurrentServer = ((MenuItem)sender).Text.Split(':')[0];
			ios.userDetails.CurrentPort = int.Parse(((MenuItem)sender).Text.Split(':')[1]);
			
			// The choice is saved at once, but a live session keeps using its current server until
			// the next login.
			ios.SaveUserDetails();
			if (TabPanes.SelectedTab == TabConnected)
			{
				MessageBox.Show("Your changes will not be reflected until you next login","Changes");	
			}
		}


        public static void FlashWindow(IntPtr window)
        {
            FLASHWINFO fInfo = new FLASHWINFO();

            fInfo.hwnd = window;
            // 0x0C | 0x02 gives 0x0E, which flashes the taskbar button until the window comes to
            // the foreground.
            fInfo.dwFlags = FLASHW_TIMERNOFG | FLASHW_TRAY;
            // With zero for both, Windows uses the default cursor blink rate, and the flashing
            // ends on foreground rather than after a count.
            fInfo.dwTimeout = 0;
            fInfo.uCount = 0;
            // Windows requires cbSize to hold the marshalled size of the structure.
            fInfo.cbSize = Marshal.SizeOf(fInfo);

            FlashWindowEx(ref fInfo);
        }
	}
}
