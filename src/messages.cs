/*
 * A strip that shows how many messages are waiting and blinks an icon while any are. UpdateCounter
 * sets the text and the HaveMessages flag; on Load a background thread runs Flash, which reads
 * that flag and toggles the icon through Invoke on the UI thread. Double-clicking the strip, its
 * icon or its label opens main's MessagesWin, but only while messages are waiting.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Threading;

namespace ixvetix
{
	public class messages : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.PictureBox PbMessages;
        private System.Windows.Forms.Label LblMessages;
        private main _main;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Shared state: written by UpdateCounter and read by the Flash thread.
        /// </summary>
        private bool HaveMessages = false;

        public messages(main m)
		{
            _main = m;
			InitializeComponent();
		}

        /// <summary>
        /// Any positive count turns blinking on, and zero or less turns it off; 1 gives "You have 1
        /// message", 3 gives "You have 3 messages".
        /// </summary>
        public void UpdateCounter(int val)
        {
            HaveMessages = val>0;
            LblMessages.Text = "You have " + val
                + ((val == 1) ? " message" : " messages");
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
            ResourceManager resources = new ResourceManager(typeof(messages));
            this.PbMessages = new System.Windows.Forms.PictureBox();
            this.LblMessages = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // PbMessages
            // 
            this.PbMessages.Image = ((System.Drawing.Image)(resources.GetObject("PbMessages.Image")));
            this.PbMessages.Location = new System.Drawing.Point(7, 4);
            this.PbMessages.Name = "PbMessages";
            this.PbMessages.Size = new System.Drawing.Size(15, 11);
            this.PbMessages.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.PbMessages.TabIndex = 0;
            this.PbMessages.TabStop = false;
            this.PbMessages.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            // 
            // LblMessages
            // 
            this.LblMessages.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.LblMessages.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblMessages.Location = new System.Drawing.Point(24, 2);
            this.LblMessages.Name = "LblMessages";
            this.LblMessages.Size = new System.Drawing.Size(147, 14);
            this.LblMessages.TabIndex = 1;
            this.LblMessages.Text = "You have 0 messages";
            this.LblMessages.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            // 
            // messages
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(252)), ((System.Byte)(238)), ((System.Byte)(239)));
            this.Controls.Add(this.LblMessages);
            this.Controls.Add(this.PbMessages);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "messages";
            this.Size = new System.Drawing.Size(185, 19);
            this.Load += new System.EventHandler(this.OnMessagesLoad);
            this.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            this.ResumeLayout(false);
        }
		#endregion

        /// <summary>
        /// Runs until the strip is disposed. With messages the icon stays visible 800 ms and hidden
        /// 600 ms; without them it re-checks every second. The icon is changed on the UI thread;
        /// Invoke throws once the strip is disposed between the check and the call.
        /// </summary>
        protected void Flash()
        {
            while(!this.IsDisposed)
            {
                if(HaveMessages)
                {
                   try
                   {
                       this.Invoke(new main.NoArgDelegate(blink));
                   }
                   catch(InvalidOperationException)
                   {
                       return;
                   }
                   Thread.Sleep((PbMessages.Visible) ? 800 : 600);                    
                }
                else
                    Thread.Sleep(1000);
            }
        }

        protected void blink()
        {
            // Runs on the UI thread via Invoke; each call flips the icon's visibility.
            PbMessages.Visible = !PbMessages.Visible;
        }

        private void OnMessagesLoad(object sender, System.EventArgs e)
        {
            Thread t1 = new Thread(new ThreadStart(Flash));
            // A background thread, so this loop does not keep the process alive after the main
            // window closes.
            t1.IsBackground = true;
            t1.Start();
        }

        private void OnDoubleClick(object sender, EventArgs e)
        {
            // Without waiting messages the double-click does nothing.
            if (HaveMessages)
                _main.MessagesWin.Show();
        }
    }
}
