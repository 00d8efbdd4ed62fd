/*
 * Fills main's PnlMainItems from top to bottom with a message strip, a "My #Channels" tab followed
 * by one entry per channel when ChannelsVisible, and a "My Friends" tab followed by one entry per
 * friend when FriendsVisible. Each top is a running sum of the heights above it, and every add is
 * queued onto main's thread.
 */
using System.Windows.Forms;

namespace ixvetix
{
	public class mainControls
	{
        private main _main;

		public mainControls(main m)
		{
            _main = m;
			buildInitialControls();
		}

        /// <summary>
        /// The outer array is BeginInvoke's argument list and the inner one is the single argument
        /// OnAddMainControl gets; the add runs later, not before this returns.
        /// </summary>
        protected void addControl(System.Windows.Forms.Control control, int left, int top)
        {
            _main.BeginInvoke(new main.AddMainControl(_main.OnAddMainControl)
                , new object[] { new object[] { control, left, top } });
        }
		protected int getNextTop()
		{
			int top=0;
			for(int i=0;i< _main.PnlMainItems.Controls.Count ;i++)
			{
				top=top+_main.PnlMainItems.Controls[i].Height;
			}
			return top;
		}

		public void RebuildControls()
		{
			_main.PnlMainItems.Visible=false;
			// Disposing a control removes it from the panel's collection, so walking from the end
			// keeps the remaining indices valid.
			for(int i=_main.PnlMainItems.Controls.Count-1;i>=0;i--)
			{
				_main.PnlMainItems.Controls[i].Dispose();
			}
			_main.PnlMainItems.Controls.Clear();
			buildInitialControls();
			_main.PnlMainItems.Visible=true;
		}

		protected void buildInitialControls()
		{
			int top=0;
			messages m = new messages(_main);
			m.Anchor=AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;
			m.Visible=true;
			addControl(m,0,0);
			
			top=top+m.Height ;

			tab t1 = new tab(_main,false);
			t1.LblTitle.Text="My #Channels";
			t1.Anchor=AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;
			t1.Visible=true;
			addControl(t1,0,top);

			top=top+t1.Height ;

			if(_main.ChannelsVisible)
			{
				for(int i=0;i<main.ios.ChannelsArray.Length;i++)
				{
					Channels  ch= main.ios.ChannelsArray[i];
					entry e = new entry(_main);
					e.PbChannelActive.Visible=true;
					// Drops the first character, e.g. "#chat" shows as "chat"; an empty name
					// throws.
					e.LblInfo.Text=ch.ChannelName.Substring(1,ch.ChannelName.Length-1);
					e.Anchor=AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;
					e.Visible=true;
					addControl(e,5,top);

					top=top+e.Height ;

				}

			}
			
			tab t = new tab(_main,true);
			t.LblTitle.Text="My Friends";
			t.Anchor=AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;
			t.Visible=true;
			addControl(t,0,top);

			top=top+t.Height ;

			if(_main.FriendsVisible)
			{
				for(int i=0;i<main.ios.FriendsArray.Length;i++)
				{
					IPerson f = main.ios.FriendsArray[i];
					entry e = new entry(_main);
					e.LblInfo.Text=f.Nickname;
					e.PbFriendOnline.Visible=true;
					// Every friend is shown with the online icon.
					e.PbFriendOffline.Visible=false;
					e.Anchor=AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;
					e.Visible=true;
					addControl(e,5,top);
					top=top+e.Height ;
				}
			
				
			}
		}



	}
}
