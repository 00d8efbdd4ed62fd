using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ixvetix
{
	/// <summary>
	/// Notice that rises into view at the bottom right of the screen, stays a few seconds and
	/// closes. It takes no focus from the window in use.
	/// </summary>
	public class popup : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label LblTitle;
		private System.Windows.Forms.Label LblText;
		private System.Windows.Forms.Timer TmrRise;
		private System.ComponentModel.IContainer components;

		// Timer ticks left before the popup closes once it has risen: 80 ticks of 50 ms are 4 s.
		private int ticksLeft = 80;

		public popup()
		{
			InitializeComponent();
		}

		public void Show(string title, string text)
		{
			this.LblTitle.Text = title;
			this.LblText.Text = text;
			this.Show();
		}

		protected override bool ShowWithoutActivation
		{
			get { return true; }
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
			this.components = new System.ComponentModel.Container();
			this.LblTitle = new System.Windows.Forms.Label();
			this.LblText = new System.Windows.Forms.Label();
			this.TmrRise = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// LblTitle
			// 
			this.LblTitle.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.LblTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.LblTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(252)), ((System.Byte)(238)), ((System.Byte)(239)));
			this.LblTitle.Location = new System.Drawing.Point(0, 0);
			this.LblTitle.Name = "LblTitle";
			this.LblTitle.Size = new System.Drawing.Size(180, 18);
			this.LblTitle.TabIndex = 0;
			this.LblTitle.Text = "IxveTix";
			// 
			// LblText
			// 
			this.LblText.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LblText.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LblText.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.LblText.Location = new System.Drawing.Point(0, 18);
			this.LblText.Name = "LblText";
			this.LblText.Size = new System.Drawing.Size(180, 72);
			this.LblText.TabIndex = 1;
			this.LblText.Text = "Popup test";
			this.LblText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// TmrRise
			// 
			this.TmrRise.Interval = 50;
			this.TmrRise.Tick += new System.EventHandler(this.OnRiseTick);
			// 
			// popup
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(252)), ((System.Byte)(238)), ((System.Byte)(239)));
			this.ClientSize = new System.Drawing.Size(180, 90);
			this.Controls.Add(this.LblText);
			this.Controls.Add(this.LblTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "popup";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "popup";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.OnPopupLoad);
			this.ResumeLayout(false);

		}
		#endregion

		private void OnPopupLoad(object sender, System.EventArgs e)
		{
			this.TmrRise.Start();
		}

		/// <summary>
		/// Rises 10 px a tick until the bottom edge meets the working area, then counts down and
		/// closes.
		/// </summary>
		private void OnRiseTick(object sender, System.EventArgs e)
		{
			if(this.Top > Screen.PrimaryScreen.WorkingArea.Bottom - this.Height)
			{
				this.Top = Math.Max(this.Top - 10, Screen.PrimaryScreen.WorkingArea.Bottom - this.Height);
				return;
			}
			if(--ticksLeft <= 0)
			{
				this.TmrRise.Stop();
				this.Close();
			}
		}
	}
}
