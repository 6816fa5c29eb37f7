// Stand-in for AxWMPLib.AxWindowsMediaPlayer, the Windows Media Player ActiveX control,
// which does not exist outside Windows. It plays nothing: it shows the URL it was given
// until stop() is called. Only the members that MideNor calls are here.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AxWMPLib
{
	public class AxWindowsMediaPlayer : Control, ISupportInitialize
	{
		public class WMPSettings
		{
			public int volume;
		}

		public class WMPControls
		{
			AxWindowsMediaPlayer owner;

			public WMPControls(AxWindowsMediaPlayer player)
			{
				owner = player;
			}

			public void stop()
			{
				owner.Text = "";
			}
		}

		string url = "";
		public string uiMode;
		public WMPSettings settings = new WMPSettings();
		public WMPControls Ctlcontrols;
		public AxHost.State OcxState;

		public AxWindowsMediaPlayer()
		{
			Ctlcontrols = new WMPControls(this);
		}

		// URL を設定すると再生する（表示のみ）
		public string URL
		{
			get { return url; }
			set { url = value; Text = value; }
		}

		protected override void OnTextChanged(System.EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, TextFormatFlags.WordBreak);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}
