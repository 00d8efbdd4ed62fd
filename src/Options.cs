/*
 * Shows and edits the user settings and the friend, channel, server and blocked-user lists that
 * are held in the static main.ios. When the form loads, LoadDetails copies the userDetails fields
 * into the controls and rebuilds every list from the main.ios arrays. OK copies the fields back
 * through SetUserDetails, saves them, and then sends a nick change when a connection exists.
 * Adding or purging list entries writes the main.ios arrays at once, so Cancel only drops the text
 * and checkbox edits. The _main instance is used only to reach Mcomms and to open the add-channel
 * and add-friend windows.
 */
namespace ixvetix {
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Collections;
using System.Security.Permissions;
using System.Timers;

    // Options dialog box
    public class Options : System.Windows.Forms.Form {
        private System.Windows.Forms.TabControl TabOptions;
        private System.Windows.Forms.TabPage TabConnect;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolTip ToolTip;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TabPage TabIRCServer;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TabPage TabProxy;
        private System.Windows.Forms.TabPage TabFriends;
        private System.Windows.Forms.TabPage TabChannels;
        private System.Windows.Forms.TabPage TabPersonal;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button button14;
        private System.Windows.Forms.TabPage TabLogging;
        private System.Windows.Forms.TabPage TabDCC;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox TxtRetry;
        private System.Windows.Forms.TextBox TxtAltNickName;
        private System.Windows.Forms.TextBox TxtNickName;
        private System.Windows.Forms.TextBox TxtEmailAddress;
        private System.Windows.Forms.TextBox TxtFullname;
        private System.Windows.Forms.ComboBox CmbIRCServer;
        private System.Windows.Forms.ListBox LstFriends;
        private System.Windows.Forms.CheckBox ChkKeepChannels;
        private System.Windows.Forms.ListBox LstChannels;
        private System.Windows.Forms.TextBox TxtIRCServerEditPassword;
        private System.Windows.Forms.TextBox TxtIRCServerEditPort;
        private System.Windows.Forms.TextBox TxtIRCServerEditName;
        private System.Windows.Forms.ListBox LstIRCServers;
        private System.Windows.Forms.CheckBox ChkPopMentioned;
        private System.Windows.Forms.CheckBox ChkPopAnonMessage;
        private System.Windows.Forms.CheckBox ChkPopFriendMessage;
        private System.Windows.Forms.CheckBox ChkPopFriendOnline;
        private System.Windows.Forms.CheckBox ChkIgnoreAnon;
        private System.Windows.Forms.Button BtnAddIRCServer;
        private System.Windows.Forms.ErrorProvider ErrProvider;
        private System.Windows.Forms.Button BtnOK;
        private System.Windows.Forms.Button BtnBlockAddress;
        private System.Windows.Forms.TextBox TxtBlockAddress;
        private System.Windows.Forms.ListBox LstBlockedUsers;
        private System.Windows.Forms.Button BtnPurgeBlockedUser;
        private System.Windows.Forms.Button BtnPurgeIRCServer;
        private System.Windows.Forms.TabPage TabFloodProtection;
        private System.Windows.Forms.Button BtnAddChannel;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button BtnPurgeChannel;
        private System.Windows.Forms.Button BtnAddFriend;
        private System.Windows.Forms.Button BtnPurgeFriend;
        private System.Windows.Forms.CheckBox ChkTelnetProxy;
        private System.Windows.Forms.TextBox TxtTelnetServer;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox TxtTelnetPort;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox TxtTelnetUsername;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox TxtTelnetPassword;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox TxtTimeout;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Button BtnCancel;
        /// <summary>
        /// The main window passed in. Settings are reached through the type (main.ios), but the
        /// live connection and the child dialogs need this instance.
        /// </summary>
        private main _main;
		
        public Options(main m) {
            _main = m;
            InitializeComponent();
        } 
		
        protected override void Dispose(bool disposing) {
            // It's a hack to never actually destroy this form - but we can hide it and get it back whenever we want.
            Visible = false;
        } 
		
        /// <summary>
        /// Builds the nine tabs and their controls and hooks up the events: Load, the port and
        /// retry validators, and the button clicks. The sample values put in the text boxes here
        /// are overwritten by LoadDetails when the form loads. LstIRCServers allows multi-select,
        /// which is why OnPurgeIRCServer loops over the selection.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.TabOptions = new System.Windows.Forms.TabControl();
            this.TabChannels = new System.Windows.Forms.TabPage();
            this.ChkKeepChannels = new System.Windows.Forms.CheckBox();
            this.BtnAddChannel = new System.Windows.Forms.Button();
            this.BtnPurgeChannel = new System.Windows.Forms.Button();
            this.LstChannels = new System.Windows.Forms.ListBox();
            this.TabFriends = new System.Windows.Forms.TabPage();
            this.BtnAddFriend = new System.Windows.Forms.Button();
            this.BtnPurgeFriend = new System.Windows.Forms.Button();
            this.LstFriends = new System.Windows.Forms.ListBox();
            this.TabIRCServer = new System.Windows.Forms.TabPage();
            this.TxtIRCServerEditPassword = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.BtnAddIRCServer = new System.Windows.Forms.Button();
            this.TxtIRCServerEditPort = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.TxtIRCServerEditName = new System.Windows.Forms.TextBox();
            this.button4 = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.BtnPurgeIRCServer = new System.Windows.Forms.Button();
            this.LstIRCServers = new System.Windows.Forms.ListBox();
            this.TabPersonal = new System.Windows.Forms.TabPage();
            this.label19 = new System.Windows.Forms.Label();
            this.ChkPopMentioned = new System.Windows.Forms.CheckBox();
            this.label11 = new System.Windows.Forms.Label();
            this.BtnBlockAddress = new System.Windows.Forms.Button();
            this.TxtBlockAddress = new System.Windows.Forms.TextBox();
            this.BtnPurgeBlockedUser = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.LstBlockedUsers = new System.Windows.Forms.ListBox();
            this.ChkPopAnonMessage = new System.Windows.Forms.CheckBox();
            this.ChkPopFriendMessage = new System.Windows.Forms.CheckBox();
            this.ChkPopFriendOnline = new System.Windows.Forms.CheckBox();
            this.ChkIgnoreAnon = new System.Windows.Forms.CheckBox();
            this.TabProxy = new System.Windows.Forms.TabPage();
            this.label16 = new System.Windows.Forms.Label();
            this.TxtTelnetPassword = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.TxtTelnetUsername = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.TxtTelnetPort = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.TxtTelnetServer = new System.Windows.Forms.TextBox();
            this.ChkTelnetProxy = new System.Windows.Forms.CheckBox();
            this.TabLogging = new System.Windows.Forms.TabPage();
            this.label18 = new System.Windows.Forms.Label();
            this.TabDCC = new System.Windows.Forms.TabPage();
            this.label12 = new System.Windows.Forms.Label();
            this.TabFloodProtection = new System.Windows.Forms.TabPage();
            this.label20 = new System.Windows.Forms.Label();
            this.TabConnect = new System.Windows.Forms.TabPage();
            this.label17 = new System.Windows.Forms.Label();
            this.TxtTimeout = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.TxtRetry = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.TxtAltNickName = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.TxtNickName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.TxtEmailAddress = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.TxtFullname = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.CmbIRCServer = new System.Windows.Forms.ComboBox();
            this.BtnOK = new System.Windows.Forms.Button();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.button14 = new System.Windows.Forms.Button();
            this.ErrProvider = new System.Windows.Forms.ErrorProvider();
            this.TabOptions.SuspendLayout();
            this.TabChannels.SuspendLayout();
            this.TabFriends.SuspendLayout();
            this.TabIRCServer.SuspendLayout();
            this.TabPersonal.SuspendLayout();
            this.TabProxy.SuspendLayout();
            this.TabLogging.SuspendLayout();
            this.TabDCC.SuspendLayout();
            this.TabFloodProtection.SuspendLayout();
            this.TabConnect.SuspendLayout();
            this.SuspendLayout();
			
            // TabOptions
            this.TabOptions.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                     this.TabChannels,
                                                                                     this.TabFriends,
                                                                                     this.TabIRCServer,
                                                                                     this.TabPersonal,
                                                                                     this.TabProxy,
                                                                                     this.TabLogging,
                                                                                     this.TabDCC,
                                                                                     this.TabFloodProtection,
                                                                                     this.TabConnect});
            this.TabOptions.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.TabOptions.Location = new System.Drawing.Point(8, 8);
            this.TabOptions.Multiline = true;
            this.TabOptions.Name = "TabOptions";
            this.TabOptions.SelectedIndex = 0;
            this.TabOptions.Size = new System.Drawing.Size(424, 344);
            this.TabOptions.TabIndex = 0;
			
            // TabChannels
            this.TabChannels.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                      this.ChkKeepChannels,
                                                                                      this.BtnAddChannel,
                                                                                      this.BtnPurgeChannel,
                                                                                      this.LstChannels});
            this.TabChannels.Location = new System.Drawing.Point(4, 40);
            this.TabChannels.Name = "TabChannels";
            this.TabChannels.Size = new System.Drawing.Size(416, 300);
            this.TabChannels.TabIndex = 4;
            this.TabChannels.Text = "Channels";
			
            // ChkKeepChannels
            this.ChkKeepChannels.Checked = true;
            this.ChkKeepChannels.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkKeepChannels.Location = new System.Drawing.Point(16, 264);
            this.ChkKeepChannels.Name = "ChkKeepChannels";
            this.ChkKeepChannels.Size = new System.Drawing.Size(280, 24);
            this.ChkKeepChannels.TabIndex = 11;
            this.ChkKeepChannels.Text = "Keep me in channels when window is closed";
			
            // BtnAddChannel
            this.BtnAddChannel.Location = new System.Drawing.Point(304, 264);
            this.BtnAddChannel.Name = "BtnAddChannel";
            this.BtnAddChannel.Size = new System.Drawing.Size(104, 23);
            this.BtnAddChannel.TabIndex = 10;
            this.BtnAddChannel.Text = "Add a Channel";
            this.BtnAddChannel.Click += new System.EventHandler(this.OnAddChannel);
			
            // BtnPurgeChannel
            this.BtnPurgeChannel.Location = new System.Drawing.Point(304, 16);
            this.BtnPurgeChannel.Name = "BtnPurgeChannel";
            this.BtnPurgeChannel.Size = new System.Drawing.Size(104, 23);
            this.BtnPurgeChannel.TabIndex = 8;
            this.BtnPurgeChannel.Text = "Purge Selected";
            this.BtnPurgeChannel.Click += new System.EventHandler(this.OnPurgeChannel);
			
            // LstChannels
            this.LstChannels.Location = new System.Drawing.Point(16, 13);
            this.LstChannels.Name = "LstChannels";
            this.LstChannels.Size = new System.Drawing.Size(264, 251);
            this.LstChannels.TabIndex = 7;
			
            // TabFriends
            this.TabFriends.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                     this.BtnAddFriend,
                                                                                     this.BtnPurgeFriend,
                                                                                     this.LstFriends});
            this.TabFriends.Location = new System.Drawing.Point(4, 40);
            this.TabFriends.Name = "TabFriends";
            this.TabFriends.Size = new System.Drawing.Size(416, 300);
            this.TabFriends.TabIndex = 3;
            this.TabFriends.Text = "Friends";
			
            // BtnAddFriend
            this.BtnAddFriend.Location = new System.Drawing.Point(304, 264);
            this.BtnAddFriend.Name = "BtnAddFriend";
            this.BtnAddFriend.Size = new System.Drawing.Size(104, 23);
            this.BtnAddFriend.TabIndex = 6;
            this.BtnAddFriend.Text = "Add a Friend";
            this.BtnAddFriend.Click += new System.EventHandler(this.OnAddFriend);
			
            // BtnPurgeFriend
            this.BtnPurgeFriend.Location = new System.Drawing.Point(304, 16);
            this.BtnPurgeFriend.Name = "BtnPurgeFriend";
            this.BtnPurgeFriend.Size = new System.Drawing.Size(104, 23);
            this.BtnPurgeFriend.TabIndex = 4;
            this.BtnPurgeFriend.Text = "Purge Selected";
            this.BtnPurgeFriend.Click += new System.EventHandler(this.OnPurgeFriend);
			
            // LstFriends
            this.LstFriends.Location = new System.Drawing.Point(16, 16);
            this.LstFriends.Name = "LstFriends";
            this.LstFriends.Size = new System.Drawing.Size(264, 277);
            this.LstFriends.TabIndex = 0;
			
            // TabIRCServer
            this.TabIRCServer.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                       this.TxtIRCServerEditPassword,
                                                                                       this.label2,
                                                                                       this.BtnAddIRCServer,
                                                                                       this.TxtIRCServerEditPort,
                                                                                       this.label9,
                                                                                       this.TxtIRCServerEditName,
                                                                                       this.button4,
                                                                                       this.label8,
                                                                                       this.BtnPurgeIRCServer,
                                                                                       this.LstIRCServers});
            this.TabIRCServer.Location = new System.Drawing.Point(4, 40);
            this.TabIRCServer.Name = "TabIRCServer";
            this.TabIRCServer.Size = new System.Drawing.Size(416, 300);
            this.TabIRCServer.TabIndex = 1;
            this.TabIRCServer.Text = "IRC Servers";
			
            // TxtIRCServerEditPassword
            this.TxtIRCServerEditPassword.Location = new System.Drawing.Point(88, 264);
            this.TxtIRCServerEditPassword.Name = "TxtIRCServerEditPassword";
            this.TxtIRCServerEditPassword.PasswordChar = '*';
            this.TxtIRCServerEditPassword.Size = new System.Drawing.Size(184, 21);
            this.TxtIRCServerEditPassword.TabIndex = 9;
            this.TxtIRCServerEditPassword.Text = "";
			
            // label2
            this.label2.Location = new System.Drawing.Point(16, 264);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 23);
            this.label2.TabIndex = 8;
            this.label2.Text = "Passwd:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			
            // BtnAddIRCServer
            this.BtnAddIRCServer.Location = new System.Drawing.Point(328, 264);
            this.BtnAddIRCServer.Name = "BtnAddIRCServer";
            this.BtnAddIRCServer.TabIndex = 7;
            this.BtnAddIRCServer.Text = "Add";
            this.BtnAddIRCServer.Click += new System.EventHandler(this.OnAddIRCServer);
			
            // TxtIRCServerEditPort
            this.TxtIRCServerEditPort.Location = new System.Drawing.Point(88, 232);
            this.TxtIRCServerEditPort.Name = "TxtIRCServerEditPort";
            this.TxtIRCServerEditPort.Size = new System.Drawing.Size(96, 21);
            this.TxtIRCServerEditPort.TabIndex = 6;
            this.TxtIRCServerEditPort.Text = "";
            this.TxtIRCServerEditPort.TextChanged += new System.EventHandler(this.OnPortText);
			
            // label9
            this.label9.Location = new System.Drawing.Point(16, 232);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(64, 23);
            this.label9.TabIndex = 5;
            this.label9.Text = "Port:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			
            // TxtIRCServerEditName
            this.TxtIRCServerEditName.Location = new System.Drawing.Point(88, 200);
            this.TxtIRCServerEditName.Name = "TxtIRCServerEditName";
            this.TxtIRCServerEditName.Size = new System.Drawing.Size(312, 21);
            this.TxtIRCServerEditName.TabIndex = 4;
            this.TxtIRCServerEditName.Text = "";
			
            // button4
            this.button4.Enabled = false;
            this.button4.Location = new System.Drawing.Point(296, 56);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(104, 23);
            this.button4.TabIndex = 3;
            this.button4.Text = "Edit Selected";
			
            // label8
            this.label8.Location = new System.Drawing.Point(16, 200);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(64, 23);
            this.label8.TabIndex = 2;
            this.label8.Text = "Server:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			
            // BtnPurgeIRCServer
            this.BtnPurgeIRCServer.Location = new System.Drawing.Point(296, 24);
            this.BtnPurgeIRCServer.Name = "BtnPurgeIRCServer";
            this.BtnPurgeIRCServer.Size = new System.Drawing.Size(104, 23);
            this.BtnPurgeIRCServer.TabIndex = 1;
            this.BtnPurgeIRCServer.Text = "Purge Selected";
            this.BtnPurgeIRCServer.Click += new System.EventHandler(this.OnPurgeIRCServer);
			
            // LstIRCServers
            this.LstIRCServers.Location = new System.Drawing.Point(16, 16);
            this.LstIRCServers.Name = "LstIRCServers";
            this.LstIRCServers.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.LstIRCServers.Size = new System.Drawing.Size(272, 160);
            this.LstIRCServers.TabIndex = 0;
			
            // TabPersonal
            this.TabPersonal.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                      this.label19,
                                                                                      this.ChkPopMentioned,
                                                                                      this.label11,
                                                                                      this.BtnBlockAddress,
                                                                                      this.TxtBlockAddress,
                                                                                      this.BtnPurgeBlockedUser,
                                                                                      this.label10,
                                                                                      this.LstBlockedUsers,
                                                                                      this.ChkPopAnonMessage,
                                                                                      this.ChkPopFriendMessage,
                                                                                      this.ChkPopFriendOnline,
                                                                                      this.ChkIgnoreAnon});
            this.TabPersonal.Location = new System.Drawing.Point(4, 40);
            this.TabPersonal.Name = "TabPersonal";
            this.TabPersonal.Size = new System.Drawing.Size(416, 300);
            this.TabPersonal.TabIndex = 5;
            this.TabPersonal.Text = "Personal";
			
            // label19
            this.label19.Location = new System.Drawing.Point(96, 192);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(104, 23);
            this.label19.TabIndex = 11;
            this.label19.Text = "Not Implemented";
			
            // ChkPopMentioned
            this.ChkPopMentioned.Location = new System.Drawing.Point(16, 80);
            this.ChkPopMentioned.Name = "ChkPopMentioned";
            this.ChkPopMentioned.Size = new System.Drawing.Size(368, 24);
            this.ChkPopMentioned.TabIndex = 10;
            this.ChkPopMentioned.Text = "Show pop-up when my name is mentioned on a channel";
			
            // label11
            this.label11.Location = new System.Drawing.Point(8, 272);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(64, 23);
            this.label11.TabIndex = 9;
            this.label11.Text = "Address:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			
            // BtnBlockAddress
            this.BtnBlockAddress.Location = new System.Drawing.Point(352, 272);
            this.BtnBlockAddress.Name = "BtnBlockAddress";
            this.BtnBlockAddress.Size = new System.Drawing.Size(56, 23);
            this.BtnBlockAddress.TabIndex = 8;
            this.BtnBlockAddress.Text = "Block";
            this.BtnBlockAddress.Click += new System.EventHandler(this.OnBlockAddress);
			
            // TxtBlockAddress
            this.TxtBlockAddress.Location = new System.Drawing.Point(80, 272);
            this.TxtBlockAddress.Name = "TxtBlockAddress";
            this.TxtBlockAddress.Size = new System.Drawing.Size(264, 21);
            this.TxtBlockAddress.TabIndex = 7;
            this.TxtBlockAddress.Text = "examplenick!test@*.uk.host.example";
			
            // BtnPurgeBlockedUser
            this.BtnPurgeBlockedUser.Location = new System.Drawing.Point(288, 152);
            this.BtnPurgeBlockedUser.Name = "BtnPurgeBlockedUser";
            this.BtnPurgeBlockedUser.Size = new System.Drawing.Size(112, 23);
            this.BtnPurgeBlockedUser.TabIndex = 6;
            this.BtnPurgeBlockedUser.Text = "Purge Selected";
            this.BtnPurgeBlockedUser.Click += new System.EventHandler(this.OnPurgeBlockedUser);
			
            // label10
            this.label10.Location = new System.Drawing.Point(32, 136);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(224, 16);
            this.label10.TabIndex = 5;
            this.label10.Text = "Blocked Users";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			
            // LstBlockedUsers
            this.LstBlockedUsers.Location = new System.Drawing.Point(16, 152);
            this.LstBlockedUsers.Name = "LstBlockedUsers";
            this.LstBlockedUsers.Size = new System.Drawing.Size(264, 108);
            this.LstBlockedUsers.TabIndex = 4;
			
            // ChkPopAnonMessage
            this.ChkPopAnonMessage.Location = new System.Drawing.Point(16, 56);
            this.ChkPopAnonMessage.Name = "ChkPopAnonMessage";
            this.ChkPopAnonMessage.Size = new System.Drawing.Size(344, 24);
            this.ChkPopAnonMessage.TabIndex = 3;
            this.ChkPopAnonMessage.Text = "Show pop-up when I recieve a message from anybody";
			
            // ChkPopFriendMessage
            this.ChkPopFriendMessage.Location = new System.Drawing.Point(16, 32);
            this.ChkPopFriendMessage.Name = "ChkPopFriendMessage";
            this.ChkPopFriendMessage.Size = new System.Drawing.Size(344, 24);
            this.ChkPopFriendMessage.TabIndex = 2;
            this.ChkPopFriendMessage.Text = "Show pop-up when I recieve a message from a friend";
			
            // ChkPopFriendOnline
            this.ChkPopFriendOnline.Location = new System.Drawing.Point(16, 8);
            this.ChkPopFriendOnline.Name = "ChkPopFriendOnline";
            this.ChkPopFriendOnline.Size = new System.Drawing.Size(320, 24);
            this.ChkPopFriendOnline.TabIndex = 1;
            this.ChkPopFriendOnline.Text = "Show Pop-up when a friend comes online";
			
            // ChkIgnoreAnon
            this.ChkIgnoreAnon.Location = new System.Drawing.Point(16, 104);
            this.ChkIgnoreAnon.Name = "ChkIgnoreAnon";
            this.ChkIgnoreAnon.Size = new System.Drawing.Size(320, 24);
            this.ChkIgnoreAnon.TabIndex = 0;
            this.ChkIgnoreAnon.Text = "Ignore messages from people not in my friends list";
			
            // TabProxy
            this.TabProxy.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                   this.label16,
                                                                                   this.TxtTelnetPassword,
                                                                                   this.label15,
                                                                                   this.TxtTelnetUsername,
                                                                                   this.label14,
                                                                                   this.TxtTelnetPort,
                                                                                   this.label13,
                                                                                   this.TxtTelnetServer,
                                                                                   this.ChkTelnetProxy});
            this.TabProxy.Location = new System.Drawing.Point(4, 40);
            this.TabProxy.Name = "TabProxy";
            this.TabProxy.Size = new System.Drawing.Size(416, 300);
            this.TabProxy.TabIndex = 2;
            this.TabProxy.Text = "Proxy";
			
            // label16
            this.label16.Location = new System.Drawing.Point(8, 176);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(128, 23);
            this.label16.TabIndex = 8;
            this.label16.Text = "Telnet Password:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			
            // TxtTelnetPassword
            this.TxtTelnetPassword.Location = new System.Drawing.Point(144, 176);
            this.TxtTelnetPassword.Name = "TxtTelnetPassword";
            this.TxtTelnetPassword.Size = new System.Drawing.Size(256, 21);
            this.TxtTelnetPassword.TabIndex = 7;
            this.TxtTelnetPassword.Text = "";
			
            // label15
            this.label15.Location = new System.Drawing.Point(8, 144);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(128, 23);
            this.label15.TabIndex = 6;
            this.label15.Text = "Telnet Username:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			
            // TxtTelnetUsername
            this.TxtTelnetUsername.Location = new System.Drawing.Point(144, 144);
            this.TxtTelnetUsername.Name = "TxtTelnetUsername";
            this.TxtTelnetUsername.Size = new System.Drawing.Size(256, 21);
            this.TxtTelnetUsername.TabIndex = 5;
            this.TxtTelnetUsername.Text = "";
			
            // label14
            this.label14.Location = new System.Drawing.Point(8, 104);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(128, 23);
            this.label14.TabIndex = 4;
            this.label14.Text = "Telnet Port:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			
            // TxtTelnetPort
            this.TxtTelnetPort.Location = new System.Drawing.Point(144, 104);
            this.TxtTelnetPort.Name = "TxtTelnetPort";
            this.TxtTelnetPort.Size = new System.Drawing.Size(136, 21);
            this.TxtTelnetPort.TabIndex = 3;
            this.TxtTelnetPort.Text = "";
			
            // label13
            this.label13.Location = new System.Drawing.Point(8, 72);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(128, 23);
            this.label13.TabIndex = 2;
            this.label13.Text = "Telnet Server:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			
            // TxtTelnetServer
            this.TxtTelnetServer.Location = new System.Drawing.Point(144, 72);
            this.TxtTelnetServer.Name = "TxtTelnetServer";
            this.TxtTelnetServer.Size = new System.Drawing.Size(256, 21);
            this.TxtTelnetServer.TabIndex = 1;
            this.TxtTelnetServer.Text = "";
			
            // ChkTelnetProxy
            this.ChkTelnetProxy.Location = new System.Drawing.Point(24, 24);
            this.ChkTelnetProxy.Name = "ChkTelnetProxy";
            this.ChkTelnetProxy.Size = new System.Drawing.Size(288, 24);
            this.ChkTelnetProxy.TabIndex = 0;
            this.ChkTelnetProxy.Text = "Use Telnet Proxy";
			
            // TabLogging
            this.TabLogging.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                     this.label18});
            this.TabLogging.Location = new System.Drawing.Point(4, 40);
            this.TabLogging.Name = "TabLogging";
            this.TabLogging.Size = new System.Drawing.Size(416, 300);
            this.TabLogging.TabIndex = 6;
            this.TabLogging.Text = "Logging";
			
            // label18
            this.label18.Location = new System.Drawing.Point(156, 139);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(104, 23);
            this.label18.TabIndex = 1;
            this.label18.Text = "Not Implemented";
			
            // TabDCC
            this.TabDCC.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                 this.label12});
            this.TabDCC.Location = new System.Drawing.Point(4, 40);
            this.TabDCC.Name = "TabDCC";
            this.TabDCC.Size = new System.Drawing.Size(416, 300);
            this.TabDCC.TabIndex = 7;
            this.TabDCC.Text = "DCC";
			
            // label12
            this.label12.Location = new System.Drawing.Point(160, 128);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(104, 23);
            this.label12.TabIndex = 0;
            this.label12.Text = "Not Implemented";
			
            // TabFloodProtection
            this.TabFloodProtection.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                              this.label20});
            this.TabFloodProtection.Location = new System.Drawing.Point(4, 40);
            this.TabFloodProtection.Name = "TabFloodProtection";
            this.TabFloodProtection.Size = new System.Drawing.Size(416, 300);
            this.TabFloodProtection.TabIndex = 8;
            this.TabFloodProtection.Text = "Flood Protection";
			
            // label20
            this.label20.Location = new System.Drawing.Point(156, 139);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(104, 23);
            this.label20.TabIndex = 1;
            this.label20.Text = "Not Implemented";
			
            // TabConnect
            this.TabConnect.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                     this.label17,
                                                                                     this.TxtTimeout,
                                                                                     this.label7,
                                                                                     this.TxtRetry,
                                                                                     this.label6,
                                                                                     this.TxtAltNickName,
                                                                                     this.label5,
                                                                                     this.TxtNickName,
                                                                                     this.label4,
                                                                                     this.TxtEmailAddress,
                                                                                     this.label3,
                                                                                     this.TxtFullname,
                                                                                     this.label1,
                                                                                     this.CmbIRCServer});
            this.TabConnect.Location = new System.Drawing.Point(4, 40);
            this.TabConnect.Name = "TabConnect";
            this.TabConnect.Size = new System.Drawing.Size(416, 300);
            this.TabConnect.TabIndex = 0;
            this.TabConnect.Text = "Connect";
			
            // label17
            this.label17.Location = new System.Drawing.Point(8, 80);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(120, 23);
            this.label17.TabIndex = 15;
            this.label17.Text = "Timeout (secs):";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ToolTip.SetToolTip(this.label17, "The server/network you wish to connect to");
			
            // TxtTimeout
            this.TxtTimeout.Location = new System.Drawing.Point(136, 80);
            this.TxtTimeout.Name = "TxtTimeout";
            this.TxtTimeout.Size = new System.Drawing.Size(48, 21);
            this.TxtTimeout.TabIndex = 14;
            this.TxtTimeout.Text = "10";
			
            // label7
            this.label7.Location = new System.Drawing.Point(8, 48);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(120, 23);
            this.label7.TabIndex = 13;
            this.label7.Text = "Retry:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ToolTip.SetToolTip(this.label7, "The server/network you wish to connect to");
			
            // TxtRetry
            this.TxtRetry.Location = new System.Drawing.Point(136, 48);
            this.TxtRetry.Name = "TxtRetry";
            this.TxtRetry.Size = new System.Drawing.Size(48, 21);
            this.TxtRetry.TabIndex = 12;
            this.TxtRetry.Text = "10";
            this.TxtRetry.TextChanged += new System.EventHandler(this.OnRetryTextChanged);
			
            // label6
            this.label6.Location = new System.Drawing.Point(8, 224);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(120, 23);
            this.label6.TabIndex = 11;
            this.label6.Text = "Alt. Nickname:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ToolTip.SetToolTip(this.label6, "The server/network you wish to connect to");
			
            // TxtAltNickName
            this.TxtAltNickName.Location = new System.Drawing.Point(136, 224);
            this.TxtAltNickName.Name = "TxtAltNickName";
            this.TxtAltNickName.Size = new System.Drawing.Size(264, 21);
            this.TxtAltNickName.TabIndex = 10;
            this.TxtAltNickName.Text = "ExampleNick2";
			
            // label5
            this.label5.Location = new System.Drawing.Point(8, 192);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(120, 23);
            this.label5.TabIndex = 9;
            this.label5.Text = "Nickname:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ToolTip.SetToolTip(this.label5, "The server/network you wish to connect to");
			
            // TxtNickName
            this.TxtNickName.Location = new System.Drawing.Point(136, 192);
            this.TxtNickName.Name = "TxtNickName";
            this.TxtNickName.Size = new System.Drawing.Size(264, 21);
            this.TxtNickName.TabIndex = 8;
            this.TxtNickName.Text = "ExampleNick";
			
            // label4
            this.label4.Location = new System.Drawing.Point(8, 160);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(120, 23);
            this.label4.TabIndex = 7;
            this.label4.Text = "Email Address:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ToolTip.SetToolTip(this.label4, "The server/network you wish to connect to");
			
            // TxtEmailAddress
            this.TxtEmailAddress.Location = new System.Drawing.Point(136, 160);
            this.TxtEmailAddress.Name = "TxtEmailAddress";
            this.TxtEmailAddress.Size = new System.Drawing.Size(264, 21);
            this.TxtEmailAddress.TabIndex = 6;
            this.TxtEmailAddress.Text = "user@mail.example";
			
            // label3
            this.label3.Location = new System.Drawing.Point(8, 128);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 23);
            this.label3.TabIndex = 5;
            this.label3.Text = "Full Name:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ToolTip.SetToolTip(this.label3, "The server/network you wish to connect to");
			
            // TxtFullname
            this.TxtFullname.Location = new System.Drawing.Point(136, 128);
            this.TxtFullname.Name = "TxtFullname";
            this.TxtFullname.Size = new System.Drawing.Size(264, 21);
            this.TxtFullname.TabIndex = 4;
            this.TxtFullname.Text = "Example User";
			
            // label1
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 23);
            this.label1.TabIndex = 1;
            this.label1.Text = "IRC Server:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ToolTip.SetToolTip(this.label1, "The server/network you wish to connect to");
			
            // CmbIRCServer
            this.CmbIRCServer.Location = new System.Drawing.Point(136, 16);
            this.CmbIRCServer.Name = "CmbIRCServer";
            this.CmbIRCServer.Size = new System.Drawing.Size(264, 21);
            this.CmbIRCServer.TabIndex = 0;
            this.CmbIRCServer.Text = "comboBox1";
            this.ToolTip.SetToolTip(this.CmbIRCServer, "The server/network you wish to connect to");
			
            // BtnOK
            this.BtnOK.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.BtnOK.Location = new System.Drawing.Point(352, 360);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.TabIndex = 1;
            this.BtnOK.Text = "OK";
            this.BtnOK.Click += new System.EventHandler(this.OnOK);
			
            // BtnCancel
            this.BtnCancel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.BtnCancel.Location = new System.Drawing.Point(272, 360);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.TabIndex = 2;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.Click += new System.EventHandler(this.OnCancel);
			
            // button14
            this.button14.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.button14.Location = new System.Drawing.Point(16, 360);
            this.button14.Name = "button14";
            this.button14.TabIndex = 3;
            this.button14.Text = "Help";
			
            // ErrProvider
            this.ErrProvider.ContainerControl = this;
			
            // Options
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(440, 389);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.button14,
                                                                          this.BtnCancel,
                                                                          this.BtnOK,
                                                                          this.TabOptions});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "Options";
            this.Text = "Options";
            this.Load += new System.EventHandler(this.OnOptionsLoad);
            this.TabOptions.ResumeLayout(false);
            this.TabChannels.ResumeLayout(false);
            this.TabFriends.ResumeLayout(false);
            this.TabIRCServer.ResumeLayout(false);
            this.TabPersonal.ResumeLayout(false);
            this.TabProxy.ResumeLayout(false);
            this.TabLogging.ResumeLayout(false);
            this.TabDCC.ResumeLayout(false);
            this.TabFloodProtection.ResumeLayout(false);
            this.TabConnect.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Fills every control from the stored settings before the form is first shown.
        /// </summary>
        private void OnOptionsLoad(object sender, System.EventArgs e) {
            LoadDetails();
        }
		
        /// <summary>
        /// Writes the controls into main.ios.userDetails without saving them. The server and port
        /// change only when a combo item is actually selected. Text typed into the combo, or a
        /// SelectedIndex of -1, leaves CurrentServer as it was. Each numeric field that fails to
        /// parse keeps its previous value without any message. For example, a Retry of "abc" leaves
        /// Retry unchanged.
        /// </summary>
        protected void SetUserDetails() {
            if (CmbIRCServer.SelectedIndex >= 0) {

                main.ios.userDetails.CurrentServer = ((Servers)CmbIRCServer.SelectedItem).ServerName;
                main.ios.userDetails.CurrentPort = ((Servers)CmbIRCServer.SelectedItem).Port;
            }
            try {
                main.ios.userDetails.Retry = int.Parse(TxtRetry.Text);
            } catch {}
			
            main.ios.userDetails.FullName = TxtFullname.Text;
            main.ios.userDetails.EmailAddress = TxtEmailAddress.Text;
            main.ios.userDetails.NickName = TxtNickName.Text;
            main.ios.userDetails.NickName2 = TxtAltNickName.Text;
			
            main.ios.userDetails.TelnetServer = TxtTelnetServer.Text;
	
            // An empty port box is turned into "0" so that TelnetPort becomes 0 rather than being
            // skipped. Non-empty text such as "x" still fails the parse and keeps the old port.
            TxtTelnetPort.Text = TxtTelnetPort.Text.Equals("") ? "0" : TxtTelnetPort.Text;
            try {
                main.ios.userDetails.TelnetPort = int.Parse(TxtTelnetPort.Text);
            } catch {}
			
            main.ios.userDetails.TelnetUsername = TxtTelnetUsername.Text;
            main.ios.userDetails.TelnetPassword = TxtTelnetPassword.Text;
			
            main.ios.userDetails.popFriendOnline = ChkPopFriendOnline.Checked;
            main.ios.userDetails.popFriendMessage = ChkPopFriendMessage.Checked;
            main.ios.userDetails.popAnonMessage = ChkPopAnonMessage.Checked;
            main.ios.userDetails.popMentioned = ChkPopMentioned.Checked;
            main.ios.userDetails.ignoreAnon = ChkIgnoreAnon.Checked;
            main.ios.userDetails.keepChannels = ChkKeepChannels.Checked;
            main.ios.userDetails.telnetProxy = ChkTelnetProxy.Checked;
            try {
                main.ios.userDetails.TimeOut = Int32.Parse(TxtTimeout.Text);
            } catch {}
        }
		
        /// <summary>
        /// Does the reverse of SetUserDetails and is also called after each list change to redraw
        /// the lists. Each list is cleared before it is refilled, so repeated calls do not
        /// duplicate entries. It also resets every text and checkbox control from userDetails,
        /// which throws away any unsaved edits on the other tabs.
        /// </summary>
        public void LoadDetails() {
            // Connect Tab Stuffs
            CmbIRCServer.Text = main.ios.userDetails.CurrentServer;
            TxtRetry.Text = main.ios.userDetails.Retry.ToString();
            TxtFullname.Text = main.ios.userDetails.FullName;
            TxtEmailAddress.Text = main.ios.userDetails.EmailAddress;
            TxtNickName.Text = main.ios.userDetails.NickName;
            TxtAltNickName.Text = main.ios.userDetails.NickName2;
			
            // Personal Tab Stuffs
            ChkPopFriendOnline.Checked = main.ios.userDetails.popFriendOnline;
            ChkPopFriendMessage.Checked = main.ios.userDetails.popFriendMessage;
            ChkPopAnonMessage.Checked = main.ios.userDetails.popAnonMessage;
            ChkPopMentioned.Checked = main.ios.userDetails.popMentioned;
            ChkIgnoreAnon.Checked = main.ios.userDetails.ignoreAnon;
            ChkKeepChannels.Checked = main.ios.userDetails.keepChannels;
			
            // Proxy Tab Stuffs
            ChkTelnetProxy.Checked = main.ios.userDetails.telnetProxy;
            TxtTelnetUsername.Text = main.ios.userDetails.TelnetUsername;
            TxtTelnetPassword.Text = main.ios.userDetails.TelnetPassword;
            TxtTelnetServer.Text = main.ios.userDetails.TelnetServer;
            TxtTelnetPort.Text = main.ios.userDetails.TelnetPort.ToString();
            TxtTimeout.Text = main.ios.userDetails.TimeOut.ToString();
            
            LstFriends.Items.Clear();
            LstChannels.Items.Clear();
            LstIRCServers.Items.Clear();
            CmbIRCServer.Items.Clear();
            LstBlockedUsers.Items.Clear();
			
            for (int c = 0;c < main.ios.FriendsArray.Length;c++) {
                LstFriends.Items.Add(main.ios.FriendsArray[c]);
            }
			
            for (int c = 0;c < main.ios.ChannelsArray.Length;c++) {
                LstChannels.Items.Add(main.ios.ChannelsArray[c]);
            }
			
            // The same ServersArray feeds both the server list and the Connect combo, so a server
            // that is added or purged shows up in both after a reload.
            for (int c = 0;c < main.ios.ServersArray.Length;c++) {
                LstIRCServers.Items.Add(main.ios.ServersArray[c]);
                CmbIRCServer.Items.Add(main.ios.ServersArray[c]);
            }
			
            for (int c = 0;c < main.ios.BlockedUsersArray.Length;c++) {
                LstBlockedUsers.Items.Add(main.ios.BlockedUsersArray[c]);
            }
        }
		
        /// <summary>
        /// The port must parse as an int: otherwise the error icon is set and nothing is added. The
        /// name must also be non-empty. The password may be blank.
        /// </summary>
        private void OnAddIRCServer(object sender, System.EventArgs e) {
            try {
                int.Parse(TxtIRCServerEditPort.Text);
            } catch {
                ErrProvider.SetError(TxtIRCServerEditPort, "This is not a valid integer");
                return;
            }
			
            if (TxtIRCServerEditName.Text.Equals("")) {
                MessageBox.Show("No IRC Server Name Supplied", "No Server Name", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The array is copied into an ArrayList, the new server is appended, and the list is
            // converted back. The result replaces main.ios.ServersArray.
            ArrayList tmp = new ArrayList(main.ios.ServersArray);
            tmp.Add(new Servers(TxtIRCServerEditName.Text, Int32.Parse(TxtIRCServerEditPort.Text), TxtIRCServerEditPassword.Text));
            main.ios.ServersArray = (Servers[])tmp.ToArray(typeof(Servers));

            // Only the name box is cleared, so the port and password stay filled in for the next
            // entry.
            TxtIRCServerEditName.Text = "";
            LoadDetails();
        }

        /// <summary>
        /// Validates the port as it is typed. An empty box also shows the error, because
        /// int.Parse("") throws. Setting an empty string removes the icon.
        /// </summary>
        private void OnPortText(object sender, System.EventArgs e) {
            try {
                int.Parse(TxtIRCServerEditPort.Text);
            } catch {
                ErrProvider.SetError(TxtIRCServerEditPort, "This is not a valid integer");
                return;
            }
			
            ErrProvider.SetError(TxtIRCServerEditPort, "");
        }
		
        /// <summary>
        /// SetUserDetails must run first so that the new values are the ones saved.
        /// ChangeOnlineDetails then compares the new nickname with the one in use on the
        /// connection.
        /// </summary>
        private void OnOK(object sender, System.EventArgs e) {
            SetUserDetails();
            main.ios.SaveUserDetails();
            ChangeOnlineDetails();
            Close();
        }
		
        /// <summary>
        /// Acts only when the nickname stored in userDetails differs from the one recorded in
        /// connectedDetails.
        /// </summary>
        protected void ChangeOnlineDetails() {
            if (!main.ios.connectedDetails.NickName.Equals(main.ios.userDetails.NickName)) {
                // While there is no connection (no comms, or one whose connect failed and so has no
                // IrcTx), nothing is sent; the new nickname is only stored for the next connect.
                if (_main.Mcomms != null && _main.Mcomms.IrcTx != null) {
                    _main.Mcomms.IrcTx.SendNick();
                }
            }
        }
		
        /// <summary>
        /// Same live check as OnPortText, applied to the Retry box.
        /// </summary>
        private void OnRetryTextChanged(object sender, System.EventArgs e) {
            try {
                int.Parse(TxtRetry.Text);
            } catch {
                ErrProvider.SetError(TxtRetry, "This is not a valid integer");
                return;
            }
			
            ErrProvider.SetError(TxtRetry, "");
        }

        /// <summary>
        /// The address is checked for the nick!user@host shape before an entry is built. There is
        /// no duplicate check, so blocking the same address twice stores it twice.
        /// </summary>
        private void OnBlockAddress(object sender, System.EventArgs e) {
            if (!ParseUserAddress.IsValid(TxtBlockAddress.Text)) {
                MessageBox.Show("Address must be in nick!user@host", "Address Format Incorrect", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
			
            // The entry is added to the list box and to BlockedUsersArray separately, without
            // going through LoadDetails, so the other fields keep their edits.
            IPerson p = ParseUserAddress.CreateEntry(TxtBlockAddress.Text);
            LstBlockedUsers.Items.Add(p);
			
            ArrayList tmp = new ArrayList(main.ios.BlockedUsersArray);
            tmp.Add(p);
            main.ios.BlockedUsersArray = (Users[])tmp.ToArray(typeof(Users));
        }
		
        /// <summary>
        /// Item 0 of the selection is removed on each pass because each removal shrinks
        /// SelectedItems. With nothing selected, the loop is skipped and the array is rebuilt
        /// unchanged.
        /// </summary>
        private void OnPurgeBlockedUser(object sender, System.EventArgs e) {
            while (LstBlockedUsers.SelectedItems.Count > 0) {
                LstBlockedUsers.Items.Remove(LstBlockedUsers.SelectedItems[0]);
            }
			
            // The array is rebuilt from whatever remains in the list box, so the list box is the
            // source of truth here.
            main.ios.BlockedUsersArray = (Users[])new ArrayList(LstBlockedUsers.Items).ToArray(typeof(Users));
        }

        /// <summary>
        /// Handles several selected servers with the same shrink-from-index-0 loop as
        /// OnPurgeBlockedUser.
        /// </summary>
        private void OnPurgeIRCServer(object sender, System.EventArgs e) {
            while (LstIRCServers.SelectedItems.Count > 0) {
		LstIRCServers.Items.Remove(LstIRCServers.SelectedItems[0]);
            }
			
            // LoadDetails is not called, so CmbIRCServer keeps listing the purged servers until
            // the next reload.
            main.ios.ServersArray = (Servers[])new ArrayList(LstIRCServers.Items).ToArray(typeof(Servers));
        }
		
        /// <summary>
        /// The dialog is shown modelessly, so this method returns at once and does not refresh
        /// LstChannels itself.
        /// </summary>
        private void OnAddChannel(object sender, System.EventArgs e) {
            addChannel frmAddChannel = new ixvetix.addChannel(_main);
            frmAddChannel.Show();
        }
		
        /// <summary>
        /// Removes only the single SelectedItem. The remaining items are then copied back into
        /// ChannelsArray.
        /// </summary>
        private void OnPurgeChannel(object sender, System.EventArgs e) {
            LstChannels.Items.Remove(LstChannels.SelectedItem);
            ArrayList chanList = new ArrayList(LstChannels.Items);
            main.ios.ChannelsArray = (Channels[])chanList.ToArray(typeof(Channels));
            // The reload redraws the lists and also resets the other tabs' fields to their stored
            // values.
            LoadDetails();
        }
		
        /// <summary>
        /// Opened modelessly like the add-channel dialog, with the same main instance.
        /// </summary>
        private void OnAddFriend(object sender, System.EventArgs e) {
            addFriend frmAddFriend = new ixvetix.addFriend(_main);
            frmAddFriend.Show();
        }
		
        /// <summary>
        /// Same remove, copy back and reload pattern as OnPurgeChannel, applied to FriendsArray.
        /// </summary>
        private void OnPurgeFriend(object sender, System.EventArgs e) {
            LstFriends.Items.Remove(LstFriends.SelectedItem);
            ArrayList friList = new ArrayList(LstFriends.Items);
            main.ios.FriendsArray = (Users[])friList.ToArray(typeof(Users));
            LoadDetails();
        }
		
        /// <summary>
        /// Closes without calling SetUserDetails, so field edits never reach userDetails. List
        /// changes made earlier have already been written.
        /// </summary>
        private void OnCancel(object sender, System.EventArgs e) {
            Close();
        }
    }
}
