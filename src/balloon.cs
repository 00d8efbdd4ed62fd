using System.Windows.Forms;

namespace ixvetix
{
	/// <summary>
	/// Shows a balloon tip on a tray icon.
	/// </summary>
	public class balloon
	{
		public enum BalloonMessageType
		{
			Info
		}

		public void NotifyBalloon(string title, string text, BalloonMessageType type, int timeout, NotifyIcon icon)
		{
			icon.ShowBalloonTip(timeout, title, text, ToolTipIcon.Info);
		}
	}
}
