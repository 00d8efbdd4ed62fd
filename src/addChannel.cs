using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace ixvetix
{
	/// <summary>
	/// Adds a channel, with an optional key, and saves the settings. While connected the channel
	/// is joined at once.
	/// </summary>
	public class addChannel : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox TxtChannel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox TxtKey;
		private System.Windows.Forms.Button BtnAdd;
		private System.Windows.Forms.Button BtnCancel;
		private System.ComponentModel.Container components = null;
		private main _main;

		public addChannel(main m)
		{
			InitializeComponent();
			_main = m;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
			this.label1 = new System.Windows.Forms.Label();
			this.TxtChannel = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.TxtKey = new System.Windows.Forms.TextBox();
			this.BtnAdd = new System.Windows.Forms.Button();
			this.BtnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Channel:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// TxtChannel
			// 
			this.TxtChannel.Location = new System.Drawing.Point(80, 14);
			this.TxtChannel.Name = "TxtChannel";
			this.TxtChannel.Size = new System.Drawing.Size(136, 20);
			this.TxtChannel.TabIndex = 1;
			this.TxtChannel.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 44);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Key:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// TxtKey
			// 
			this.TxtKey.Location = new System.Drawing.Point(80, 42);
			this.TxtKey.Name = "TxtKey";
			this.TxtKey.Size = new System.Drawing.Size(136, 20);
			this.TxtKey.TabIndex = 3;
			this.TxtKey.Text = "";
			// 
			// BtnAdd
			// 
			this.BtnAdd.Location = new System.Drawing.Point(64, 76);
			this.BtnAdd.Name = "BtnAdd";
			this.BtnAdd.Size = new System.Drawing.Size(72, 24);
			this.BtnAdd.TabIndex = 4;
			this.BtnAdd.Text = "Add";
			this.BtnAdd.Click += new System.EventHandler(this.OnAdd);
			// 
			// BtnCancel
			// 
			this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BtnCancel.Location = new System.Drawing.Point(144, 76);
			this.BtnCancel.Name = "BtnCancel";
			this.BtnCancel.Size = new System.Drawing.Size(72, 24);
			this.BtnCancel.TabIndex = 5;
			this.BtnCancel.Text = "Cancel";
			this.BtnCancel.Click += new System.EventHandler(this.OnCancel);
			// 
			// addChannel
			// 
			this.AcceptButton = this.BtnAdd;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.BtnCancel;
			this.ClientSize = new System.Drawing.Size(226, 110);
			this.Controls.Add(this.BtnCancel);
			this.Controls.Add(this.BtnAdd);
			this.Controls.Add(this.TxtKey);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.TxtChannel);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "addChannel";
			this.Text = "Add Channel";
			this.ResumeLayout(false);

		}
		#endregion

		private void OnAdd(object sender, System.EventArgs e)
		{
			if(TxtChannel.Text.Equals(""))
			{
				MessageBox.Show("Please enter a channel name", "No Channel", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// The side panel drops the first character of a name, so it is stored with its '#'.
			// The key is never null: JoinChannels throws on a null key.
			Channels ch = new Channels(TxtChannel.Text.StartsWith("#") ? TxtChannel.Text : "#" + TxtChannel.Text, TxtKey.Text);
			ArrayList tmp = new ArrayList(main.ios.ChannelsArray);
			tmp.Add(ch);
			main.ios.ChannelsArray = (Channels[])tmp.ToArray(typeof(Channels));
			main.ios.SaveUserDetails();

			if(_main.MainControls != null)
			{
				_main.MainControls.RebuildControls();
			}
			// A login whose server name could not be looked up leaves a comms with no socket.
			if(_main.Mcomms != null && _main.Mcomms.ClientSocket != null && _main.Mcomms.ClientSocket.Connected)
			{
				_main.Mcomms.IrcTx.JoinChannels(new Channels[]{ ch });
			}
			Close();
		}

		private void OnCancel(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
