/*
 * Dialog that adds the typed nickname to the friends list with empty user and host fields, saves
 * the settings, rebuilds the side panel if it exists, and closes. Cancel closes without changing
 * anything.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace ixvetix
{
	/// <summary>
	/// Adds a friend by nickname and saves the settings. The side panel shows the friend at once
	/// and the next ISON poll asks for them.
	/// </summary>
	public class addFriend : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox TxtNickname;
		private System.Windows.Forms.Button BtnAdd;
		private System.Windows.Forms.Button BtnCancel;
		private System.ComponentModel.Container components = null;
		private main _main;

		public addFriend(main m)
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
			this.TxtNickname = new System.Windows.Forms.TextBox();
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
			this.label1.Text = "Nickname:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// TxtNickname
			// 
			this.TxtNickname.Location = new System.Drawing.Point(80, 14);
			this.TxtNickname.Name = "TxtNickname";
			this.TxtNickname.Size = new System.Drawing.Size(136, 20);
			this.TxtNickname.TabIndex = 1;
			this.TxtNickname.Text = "";
			// 
			// BtnAdd
			// 
			this.BtnAdd.Location = new System.Drawing.Point(64, 48);
			this.BtnAdd.Name = "BtnAdd";
			this.BtnAdd.Size = new System.Drawing.Size(72, 24);
			this.BtnAdd.TabIndex = 2;
			this.BtnAdd.Text = "Add";
			this.BtnAdd.Click += new System.EventHandler(this.OnAdd);
			// 
			// BtnCancel
			// 
			this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BtnCancel.Location = new System.Drawing.Point(144, 48);
			this.BtnCancel.Name = "BtnCancel";
			this.BtnCancel.Size = new System.Drawing.Size(72, 24);
			this.BtnCancel.TabIndex = 3;
			this.BtnCancel.Text = "Cancel";
			this.BtnCancel.Click += new System.EventHandler(this.OnCancel);
			// 
			// addFriend
			// 
			this.AcceptButton = this.BtnAdd;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.BtnCancel;
			this.ClientSize = new System.Drawing.Size(226, 82);
			this.Controls.Add(this.BtnCancel);
			this.Controls.Add(this.BtnAdd);
			this.Controls.Add(this.TxtNickname);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "addFriend";
			this.Text = "Add Friend";
			this.ResumeLayout(false);

		}
		#endregion

		private void OnAdd(object sender, System.EventArgs e)
		{
			// Only exactly empty text is rejected, so a nickname of spaces is accepted. On
			// rejection the dialog stays open.
			if(TxtNickname.Text.Equals(""))
			{
				MessageBox.Show("Please enter a nickname", "No Nickname", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// The fixed-size array is copied to a list to append the entry, and the new array
			// replaces it before saving. A nickname already listed is added again as a second
			// entry.
			ArrayList tmp = new ArrayList(main.ios.FriendsArray);
			tmp.Add(new Users(TxtNickname.Text, "", ""));
			main.ios.FriendsArray = (Users[])tmp.ToArray(typeof(Users));
			main.ios.SaveUserDetails();

			// When the side panel has not been built, MainControls is null and the rebuild is
			// skipped.
			if(_main.MainControls != null)
			{
				_main.MainControls.RebuildControls();
			}
			Close();
		}

		private void OnCancel(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
