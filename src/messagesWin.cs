/*
 * A window listing people who sent unsolicited messages. AddMessage finds that sender's entry, or
 * adds a new one, and appends the text with the time it arrived; the list shows each entry by
 * nickname. Double-clicking an entry opens a chat with that person, replays its stored messages
 * there, removes the entry, asks main to refresh its message count and hides the window once the
 * list is empty.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace ixvetix
{
	public class messagesWin : System.Windows.Forms.Form
	{
        /// <summary>
        /// Linear search comparing full nick!user@host strings, so the same nickname from a
        /// different host gets a separate entry.
        /// </summary>
        protected UnsolicitedSender GetEntry(IPerson user)
        {
            for (int i = 0; i < LstNicks.Items.Count; i++)
            {
                if(((UnsolicitedSender)LstNicks.Items[i]).User.ToString().Equals(user.ToString()))
                    return (UnsolicitedSender)LstNicks.Items[i];
            }
            UnsolicitedSender us = new UnsolicitedSender(user);
            LstNicks.Items.Add(us);
            return us;
        }

        /// <summary>
        /// Counts senders, not messages: two messages from one sender give 1.
        /// </summary>
        public int ReturnNickCount()
        {
            return LstNicks.Items.Count;
        }

        public void AddMessage(IPerson user, string message)
        {
            UnsolicitedSender us = GetEntry(user);
            us.AddMessage(message);
        }

        public class UnsolicitedSender
        {
            protected IPerson user;
            public IPerson User
            {
                get { return user; }
            }

            public ArrayList MessageArray
            {
                get
                {
                    return messageArray;
                }
            }

            /// <summary>
            /// Starts empty; messages are added in arrival order.
            /// </summary>
            protected ArrayList messageArray = new ArrayList();

            public UnsolicitedSender(IPerson user,string message)
            {
                this.user = user;
                messageArray.Add(new messages(message));
            }
            public UnsolicitedSender(IPerson user)
            {
                this.user = user;
            }

            public override string ToString()
            {
                return user.Nickname;
            }

            public void AddMessage(string message)
            {
                messageArray.Add(new messages(message));
            }

            /// <summary>
            /// Keeps the text with a local timestamp taken at creation; only the text is exposed.
            /// </summary>
            public class messages
            {
                private string message;
                private DateTime timeOfMessage;
                
                public string Message
                {
                    get { return message; }
                }

                public messages(string message)
                {
                    this.message = message;
                    this.timeOfMessage = DateTime.Now;
                }
            }
        }

        private System.Windows.Forms.ListBox LstNicks;
        private System.Windows.Forms.ToolTip Tip;
        private System.ComponentModel.IContainer components;
        private main _main;

        public messagesWin(main m)
		{
            _main = m;
			InitializeComponent();
		}

        /// <summary>
        /// Only hides the window and releases nothing, so the form object stays usable for later
        /// Show calls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Visible = false;
        }

		#region Component Designer generated code

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.LstNicks = new System.Windows.Forms.ListBox();
            this.Tip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // LstNicks
            // 
            this.LstNicks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LstNicks.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LstNicks.IntegralHeight = false;
            this.LstNicks.Location = new System.Drawing.Point(0, 0);
            this.LstNicks.Name = "LstNicks";
            this.LstNicks.Size = new System.Drawing.Size(216, 221);
            this.LstNicks.TabIndex = 0;
            this.LstNicks.DoubleClick += new System.EventHandler(this.OnNickDoubleClick);
            // 
            // messagesWin
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(252)), ((System.Byte)(238)), ((System.Byte)(239)));
            this.ClientSize = new System.Drawing.Size(216, 221);
            this.Controls.Add(this.LstNicks);
            this.Name = "messagesWin";
            this.Text = "Unsolicited Messages";
            this.ResumeLayout(false);

        }
		#endregion

        private void OnNickDoubleClick(object sender, EventArgs e)
        {
            if (LstNicks.SelectedIndex < 0)
            {
                return;
            }

            UnsolicitedSender un = (UnsolicitedSender)LstNicks.Items[LstNicks.SelectedIndex];
            chat c = new chat(_main,_main.Mcomms,un.User);
            c.Visible = true;
            for(int i=0;i<un.MessageArray.Count;i++)
            {
                // Queued in loop order onto the chat's thread, so the messages appear in the order
                // they arrived.
                c.BeginInvoke(new chat.AddPrivMessage(c.OnAddPrivMessage)
                    ,new object[] { new object[] { un.User.Nickname,((UnsolicitedSender.messages)(un.MessageArray[i])).Message } });
            }
            LstNicks.Items.RemoveAt(LstNicks.SelectedIndex);
            _main.BeginInvoke(new main.NoArgDelegate(_main.OnUpdateMessages), null);
            // An empty list hides the window; it reappears only when shown again, e.g. by the
            // message strip's double-click.
            if (LstNicks.Items.Count == 0)
            {
                Visible = false;
            }
        }
    }
}
