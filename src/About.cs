/*
 * Fixed-size dialog that shows the program's name and the running assembly's version, filled in by
 * the constructor once the designer code has built the labels. OK, or Enter through AcceptButton,
 * closes it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

namespace ixvetix
{
	/// <summary>
	/// Help > About: the program's name and version.
	/// </summary>
	public class About : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label LblName;
		private System.Windows.Forms.Label LblVersion;
		private System.Windows.Forms.Button BtnOK;
		private System.ComponentModel.Container components = null;

		public About()
		{
			// This must run first, because LblVersion is null until created here, and its
			// placeholder text is then replaced.
			InitializeComponent();
			// Read as main's version label reads it.
			this.LblVersion.Text = "v" + Assembly.GetExecutingAssembly().GetName().Version.ToString();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// InitializeComponent never assigns components, so it stays null here and the check
			// skips it.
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
			this.LblName = new System.Windows.Forms.Label();
			this.LblVersion = new System.Windows.Forms.Label();
			this.BtnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// LblName
			// 
			this.LblName.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LblName.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.LblName.Location = new System.Drawing.Point(8, 16);
			this.LblName.Name = "LblName";
			this.LblName.Size = new System.Drawing.Size(208, 24);
			this.LblName.TabIndex = 0;
			this.LblName.Text = "IxveTix";
			this.LblName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// LblVersion
			// 
			this.LblVersion.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LblVersion.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.LblVersion.Location = new System.Drawing.Point(8, 48);
			this.LblVersion.Name = "LblVersion";
			this.LblVersion.Size = new System.Drawing.Size(208, 16);
			this.LblVersion.TabIndex = 1;
			this.LblVersion.Text = "XxXxXxXxXxXxXX";
			this.LblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// BtnOK
			// 
			this.BtnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.BtnOK.Location = new System.Drawing.Point(76, 80);
			this.BtnOK.Name = "BtnOK";
			this.BtnOK.Size = new System.Drawing.Size(72, 24);
			this.BtnOK.TabIndex = 2;
			this.BtnOK.Text = "OK";
			this.BtnOK.Click += new System.EventHandler(this.OnOK);
			// 
			// About
			// 
			this.AcceptButton = this.BtnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(252)), ((System.Byte)(238)), ((System.Byte)(239)));
			this.ClientSize = new System.Drawing.Size(224, 114);
			this.Controls.Add(this.BtnOK);
			this.Controls.Add(this.LblVersion);
			this.Controls.Add(this.LblName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About";
			this.Text = "About IxveTix";
			this.ResumeLayout(false);

		}
		#endregion

		private void OnOK(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
