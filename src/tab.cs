using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ixvetix
{
	/// <summary>
	/// Header above the channel or friend entries of the side panel. A click folds or unfolds them.
	/// </summary>
	public class tab : System.Windows.Forms.UserControl
	{
		public System.Windows.Forms.Label LblTitle;
		private main _main;
		private bool friends;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public tab(main m, bool friends)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			this._main = m;
			this.friends = friends;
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
			this.LblTitle = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// LblTitle
			// 
			this.LblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.LblTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(252)), ((System.Byte)(238)), ((System.Byte)(239)));
			this.LblTitle.Location = new System.Drawing.Point(4, 3);
			this.LblTitle.Name = "LblTitle";
			this.LblTitle.Size = new System.Drawing.Size(200, 14);
			this.LblTitle.TabIndex = 0;
			this.LblTitle.Text = "title";
			this.LblTitle.Click += new System.EventHandler(this.OnTabClick);
			// 
			// tab
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.Controls.Add(this.LblTitle);
			this.Name = "tab";
			this.Size = new System.Drawing.Size(205, 20);
			this.Click += new System.EventHandler(this.OnTabClick);
			this.ResumeLayout(false);

		}
		#endregion

		private void OnTabClick(object sender, System.EventArgs e)
		{
			if(friends)
				_main.FriendsVisible = !_main.FriendsVisible;
			else
				_main.ChannelsVisible = !_main.ChannelsVisible;
			_main.MainControls.RebuildControls();
		}
	}
}
