/*
 * Runs a station player window: a combo box and a tray-icon menu list the stations, and the chosen
 * URL plays in either the embedded web browser or the embedded Windows Media Player. Player_Load
 * reads settings from the current user's registry key, SetDispStat parses the per-group offsets
 * and sizes, and PlayJob fills the combo box, the menu and the gmL lists in matching index order.
 * Choosing a station saves the window size into the old group's slot, resizes to the new group's
 * slot, and sends the URL to My_Browse. Key presses and IE_Scroll shift the browser to show part
 * of a page. My_SetReg writes the same registry values back on close or exit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Security;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Timers;
using MrLibrary;
using midenor.Properties;

namespace midenor
{
	public partial class Player : Form
	{
		/// <summary>
		/// Sequential layout lets Marshal.PtrToStructure read the block that a WM_COPYDATA
		/// message's lParam points to.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		[SecurityPermissionAttribute(SecurityAction.LinkDemand,Flags=SecurityPermissionFlag.UnmanagedCode)]
		private struct COPYDATASTRUCT
		{
			public IntPtr dwData;		// 値はアプリケーション依存
			[MarshalAs(UnmanagedType.U4)] public Int32 cbData;		// データライト数
			public IntPtr lpData;		// データポインタ
		}
		private struct MY_OFFSET
		{
			public Int32 x;
			public Int32 y;
		}
		private struct MY_SIZE
		{
			public Int32 Width;
			public Int32 Height;
		}

		
		/// <summary>
		/// Number of display groups; gOffset and gSize hold one slot per group, indexed by the
		/// lstDisp value of a station.
		/// </summary>
		const int DISP_MAX = 6;

		/// <summary>
		/// Per-group browser scroll offsets, parsed from the "Offset" registry string and changed
		/// by the PageUp/PageDown keys.
		/// </summary>
		MY_OFFSET[] gOffset = new MY_OFFSET[DISP_MAX];
		/// <summary>
		/// Per-group window sizes, restored when a station of that group is chosen and saved back
		/// when the group is left, hidden or closed.
		/// </summary>
		MY_SIZE[] gSize = new MY_SIZE[DISP_MAX];
		
		public String gsUse = "";
		/// <summary>
		/// Group of the current station, used as the index into gOffset and gSize.
		/// </summary>
		int giGroup;
		/// <summary>
		/// Group last laid out; -1 until the first page load or media URL, which keeps the first
		/// station change from saving a size.
		/// </summary>
		int giOldGroup = -1;
		int giSelect;
		/// <summary>
		/// Menu index that currently carries the check mark, or -1; contextMenu_Opening moves the
		/// mark from here to giSelect.
		/// </summary>
		int giSelectOff = -1;
		/// <summary>
		/// False until My_Browse first runs, so combo selection events fired while PlayJob fills
		/// the list do not start playback.
		/// </summary>
		bool gPlay;
		const int NOW_NONE = 0;
		const int NOW_IE = 1;
		const int NOW_WMP = 2;
		public bool gbVisible;
		public bool gbSimulAreaDisplay = false;
		public bool gWebDisplay = false;
		/// <summary>
		/// Which player last received a URL: NOW_IE for the browser, NOW_WMP for the media control.
		/// </summary>
		int giEngine = NOW_NONE;
		/// <summary>
		/// Stations whose group is at least this value have titles of the form "prefix:name".
		/// </summary>
		const int SIMUL_AREA_SHIFT = 70;
		/// <summary>
		/// Maximum length of tray tooltip text taken from a station title.
		/// </summary>
		const int CONTEXT_LEN = 50;
		public bool bInitTool = false;
		public int giToolLeft;
		public int giToolTop;
		int giArgs = 0;
		string[] gsArgs;
		public bool gbTopMost = false;
		string sMyRegKey = "Software\\CyteVex\\MideNor";
		const int WM_COPYDATA = 0x004A;
		public MrLibrary.mrLib gmL;
		/// <summary>
		/// True while the settings button has focus, so Space and Return reach the button instead
		/// of toggling playback.
		/// </summary>
		public bool gbSetingButton = false;
		/// <summary>
		/// True while the settings dialog is open, so incoming WM_COPYDATA messages go to the base
		/// handler instead of changing station.
		/// </summary>
		public bool gbSetingForm = false;

		public Player()
		{
			InitializeComponent();
			gmL = new mrLib();
		}

		private void Player_Load(object sender, EventArgs e)
		{
			StartPosition = FormStartPosition.Manual;
			this.webBrowser1.SendToBack();
			this.axWindowsMediaPlayer1.uiMode = "mini";		
			
			RegistryKey rk = Registry.CurrentUser.OpenSubKey(sMyRegKey);
			// Volume and window position are unboxed straight from the registry, so these values
			// must already exist under the key.
			this.axWindowsMediaPlayer1.settings.volume = (int)rk.GetValue("Volume");			this.Left = (int)rk.GetValue("Left");
			this.Top = (int)rk.GetValue("Top");
			// Element 0 is the program path, so a count of 1 means no station was passed on the
			// command line.
			gsArgs = Environment.GetCommandLineArgs();
			foreach (string sArg in gsArgs)
			{
				giArgs++;
			}
				
			if (giArgs == 1)
			{
				this.giSelect = (int)rk.GetValue("Select");
			}
			else
			{
				// -1 means no saved selection is restored; Player_Shown then picks the station
				// named in the arguments.
				this.giSelect = -1;
			}
			gsUse = (string)rk.GetValue("Use");
			gWebDisplay = ((int)rk.GetValue("WebDisplay") == 0) ? false : true;
			gbSimulAreaDisplay = ((int)rk.GetValue("SimulAreaDisplay") == 0) ? false : true;
			giToolLeft = (int)rk.GetValue("ToolLeft");
			giToolTop = (int)rk.GetValue("ToolTop");
			try
			{ 
				// When the value is absent, unboxing null throws NullReferenceException, which is
				// caught to default to visible.
				if ((int)rk.GetValue("Visible") == 1)
				{
					gbVisible = true;
				}
				else
				{
					gbVisible = false;
				}
			}
			catch (System.NullReferenceException)
			{
//レジストリなし
				gbVisible = true;
			}
			try
			{
				// Same missing-value handling as Visible, defaulting to not topmost.
				if ((int)rk.GetValue("TopMost") == 1)
				{
					gbTopMost = true;
				}
				else
				{
					gbTopMost = false;
				}
			}
			catch (System.NullReferenceException)
			{
//レジストリなし
				gbTopMost = false;
			}
			TopMost = gbTopMost;
			string sDispOffset = (string)rk.GetValue("Offset");
			string sDispSize = (string)rk.GetValue("Size");

			int iUA = (int)rk.GetValue("UseArea");
			rk.Close();
				// Must run before PlayJob, because choosing a station indexes gOffset and gSize.
				SetDispStat(iUA, sDispOffset, sDispSize);	//オフセットとサイズ決定
			
			PlayJob();
			this.Visible = gbVisible;
		}

		private void PlayJob()
		{
			// Each preset index j feeds one combo item, one context string and one menu item, so a
			// menu item's Name equals its combo index.
			gmL.MakeGroupMap(gsUse);
			this.webBrowser1.Visible = gWebDisplay;
			
			this.axWindowsMediaPlayer1.Visible = gWebDisplay;
			int k = 0;
			for (int j = 0;j < gmL.lstTitle.Count;j++)
			{
				string sTitle = gmL.lstTitle[j];
//シミュ枠表示なし
				if (!gbSimulAreaDisplay && gmL.lstGroup[j] >= SIMUL_AREA_SHIFT)
				{
					// With the simul area hidden, a title like "X:Station" is shown as "Station".
					string[] lstTitle = gmL.lstTitle[j].Split(':');
					sTitle = lstTitle[1];
				}
//コンボボックスに局名を追加
				this.cmbStation.Items.Add(sTitle);
				// Menu text is the title plus its line number in parentheses, for example "Station
				// (12)".
				string sContext = String.Format("{0}   ({1})", sTitle, gmL.lstLine[j]);
//コンテキストの局名を作る
				gmL.lstContext.Add(sContext);
//コンテキストに局名を追加
				ToolStripMenuItem item = new ToolStripMenuItem(sContext, null, new System.EventHandler(contextMenu_Item));
				item.Name = k.ToString();
				if (k == giSelect)
				{
					item.Checked = true;
					giSelectOff = giSelect;
				}
				this.contextMenu.Items.Add(item);
				
				k++;
			}
			// Extension stations continue numbering from k, so their indexes follow the presets.
			SetExtData(k);		//拡張局をコンボボックスにセット

			// The separator sits right after the last station; contextMenu_Opening relies on that
			// position.
			contextMenu.Items.Add("-");
			this.cmbStation.DropDownStyle = ComboBoxStyle.DropDownList;
//コンボボックスで指定された番地が存在しなければ0にする。				
			if (this.cmbStation.Items.Count - 1 < giSelect)
			{
				giSelect = 0;
			}
			this.cmbStation.SelectedIndex = giSelect;
		}
		
		private void SetDispStat(int iUA, string sDispOffset, string sDispSize)
		{
			// Indexed by the UseArea registry value; 0 is "ERROR", so for example 13 gives
			// "MideNor - TOKYO".
			string[] sAreaName = new string[]{"ERROR", "HOKKAIDO", "AOMORI", "IWATE", "MIYAGI", "AKITA", "YAMAGATA", "FUKUSHIMA", 
				"IBARAKI", "TOCHIGI", "GUNMA", "SAITAMA", "CHIBA", "TOKYO", "KANAGAWA", "NIIGATA", "TOYAMA", "ISHIKAWA", 
				"FUKUI", "YAMANASHI", "NAGANO", "GIFU", "SHIZUOKA", "AICHI", "MIE", "SHIGA", "KYOTO", "OSAKA", "HYOGO", 
				"NARA", "WAKAYAMA", "TOTTORI", "SHIMANE", "OKAYAMA", "HIROSHIMA", "YAMAGUCHI", "TOKUSHIMA", "KAGAWA", 
				"EHIME", "KOUCHI", "FUKUOKA", "SAGA", "NAGASAKI", "KUMAMOTO", "OHITA", "MIYAZAKI", "KAGOSHIMA", "OKINAWA" };
	//フォームにタイトルを表示する
			this.Text = "MideNor - " + sAreaName[iUA];

			// The string holds six "x y" pairs joined by commas; "0 0,5 12,..." gives gOffset[1] =
			// (5, 12).
			string[] offsetstr = sDispOffset.Split(',');

			for (int i = 0; i < DISP_MAX; i++)
			{
				string[] strValues = offsetstr[i].Split(' ');
				gOffset[i].x = int.Parse(strValues[0]);
				gOffset[i].y = int.Parse(strValues[1]);
			}
			
			// Same "w h,w h,..." format as the offsets, six entries, written back by My_SetReg.
			string[] sizestr = sDispSize.Split(',');
			
			for (int i = 0; i < DISP_MAX; i++)
			{
				string[] strValues = sizestr[i].Split(' ');
				gSize[i].Width = int.Parse(strValues[0]);
				gSize[i].Height = int.Parse(strValues[1]);
			}
		}
		
		/// <summary>
		/// id is the next free combo index; each accepted line adds one combo item, one URL, group
		/// 5, one context string and one menu item named id.
		/// </summary>
		private void SetExtData(int id)
		{
			try
			{
				System.IO.StreamReader lReader = new System.IO.StreamReader(gmL.EXT_DATA, Encoding.GetEncoding("Shift_JIS"));
				while (lReader.Peek() > -1)
				{
					string sLine = lReader.ReadLine();
					string sTitle = "";
					string sUrl = "";
					int iComma = sLine.LastIndexOf(',');
					if (iComma > 0 && iComma < sLine.Length - 1)
					{
						sTitle = sLine.Substring(0, iComma);
						sUrl = sLine.Substring(iComma + 1);
					}
					else if (iComma == -1)
					{
						// A line with no comma is taken whole as the URL under a placeholder
						// title.
						sTitle = "(No Title)";
						sUrl = sLine;
					}

					// A line whose only comma is first or last sets neither branch, so it is
					// skipped.
					if (sTitle != "" && sUrl != "")
					{
		//コンボボックスに局名を追加
						cmbStation.Items.Add(sTitle);
						gmL.lstUrl.Add(sUrl);
						gmL.lstDisp.Add(5);
						gmL.lstContext.Add(sTitle);
		//コンテキストに局名を追加
						ToolStripMenuItem item = new ToolStripMenuItem(sTitle, null, new System.EventHandler(contextMenu_Item));
						item.Name = id.ToString();
						if (id == giSelect)
						{
							item.Checked = true;
							giSelectOff = giSelect;
						}
						contextMenu.Items.Add(item);
						id++;
					}
				}
				lReader.Close();
			}
			catch (System.IO.FileNotFoundException)
			{
			}

			return;
		}

		/// <summary>
		/// True restores taskbar entry, topmost setting and layout; false hides the window and its
		/// taskbar entry.
		/// </summary>
		private void SetDisplayMode(bool bVisible)
		{
			if (bVisible)
			{
				ShowInTaskbar = true;
				TopMost = gbTopMost;
				Visible = true;
				{
					My_Resize();
				}
				gbVisible = true;
			}
			else
			{
				Visible = false;
				ShowInTaskbar = false;
				gbVisible = false;
			}
		}

		private void Player_Shown(object sender, EventArgs e)
		{
			SetDisplayMode(gbVisible);				//表示モードを指定
			this.cmbStation.Focus();				//コンボボックスにフォーカスを当てる
			// Arguments after the program path are joined with spaces, so "app.exe Radio One"
			// gives "Radio One " for SelectStation.
			if (giArgs > 1)
			{
				string sParam = "";

				for (int i = 1; i < giArgs; i++)
				{
					sParam = sParam + gsArgs[i] + " ";
				}
				SelectStation(sParam);
			}
		}

		/// <summary>
		/// Matches preset titles (the part after ":" when present) or the numeric line from
		/// lstLine, and only presets in lstTitle are searched.
		/// </summary>
		private void SelectStation(string sParam)
		{
			int iParam = 0;
			Int32.TryParse(sParam, out iParam);

			bool bFound = false;

			for (int i = 0; i < gmL.lstTitle.Count; i++)
			{
				int iLine = gmL.lstLine[i];
				string[] strValues;

				string sTitle = gmL.lstTitle[i];
				strValues = sTitle.Split(':');
				
				string sComp;
				if (strValues.Length == 1)
				{
					sComp = strValues[0];
				}
				else
				{
					sComp = strValues[1];
				}

				// sParam may end in a space from argument joining, so both sides are trimmed.
				if (sComp.Trim() == sParam.Trim() || iParam == iLine)
				{
					giSelect = i;
					cmbStation.SelectedIndex = giSelect;
					cmbStation.Text = sParam.Trim();
					bFound = true;
					break;
				}
			}
			if (!bFound)
			{
				string sMsg = sParam.Trim() + " はプリセットされていません。";
				MessageBox.Show(sMsg, "MideNor");
				// 起動時の引数で局が決まらなければ先頭の局にする
				if (giSelect == -1)
				{
					giSelect = 0;
					cmbStation.SelectedIndex = giSelect;
				}
			}
			return;
		}

		/// <summary>
		/// Does nothing until gPlay is true, so the selection set while filling the list in PlayJob
		/// starts no playback.
		/// </summary>
		private void cmbStation_SelectedValueChanged(object sender, EventArgs e)
		{
			if (cmbStation.SelectedIndex != -1 && gPlay)
			{
				giSelect = cmbStation.SelectedIndex;
				giGroup = gmL.lstDisp[giSelect];

				// The current window size goes into the slot of the group being left: switching
				// from group 1 to group 5 stores the size in gSize[1], then applies gSize[5].
				if (gbVisible &&  giOldGroup != -1)
				{
					if (giOldGroup == giGroup)
					{
						gSize[giGroup].Width = this.Width;
						gSize[giGroup].Height = this.Height;
					}
					else
					{
						gSize[giOldGroup].Width = this.Width;
						gSize[giOldGroup].Height = this.Height;
					}
				}
//登録されたリサイズ値にフォームをリサイズ
				this.Width = gSize[giGroup].Width;
				this.Height = gSize[giGroup].Height;
				My_Browse(gmL.lstUrl[giSelect]);		//指定URLに遷移

				// Tray tooltip text is cut to CONTEXT_LEN characters.
				string sText = cmbStation.SelectedItem.ToString();
				if (sText.Length > CONTEXT_LEN)
				{
					sText = sText.Substring(0, CONTEXT_LEN);
				}
				notifyIcon1.Text = sText;
			}
			return;
		}

		private void On_RefreshTimerEvent(Object source, ElapsedEventArgs e)
		{
			webBrowser1.Refresh();
		}

		/// <summary>
		/// Playlist URLs (".ASX" or ".M3U" anywhere, any case) or a URL ending in "^1" go to the
		/// media control; others go to the browser.
		/// </summary>
		private void My_Browse(String sUrl)
		{
			String reqUrl = sUrl.ToUpper();
			int iAsx = reqUrl.LastIndexOf(".ASX");
			int iM3u = reqUrl.LastIndexOf(".M3U");
			bool bType = false;
			string[] sAry;

			sAry = sUrl.Split('^');
			if (sAry.Length == 2)
			{
				if (sAry[1] == "1")
				{
					bType = true;
					sUrl = sAry[0];
				}
			}

			if (iAsx == -1 && iM3u == -1 && bType == false)
			{
				this.axWindowsMediaPlayer1.Visible = false;
				this.axWindowsMediaPlayer1.Ctlcontrols.stop();
//Exceptionが発生するので対策
				try
				{
					webBrowser1.Refresh();
				}
				catch (Exception)
				{
				}
				if (gWebDisplay)
				{
					webBrowser1.Visible = true;
				}
				webBrowser1.Navigate(new Uri(sUrl));
				gPlay = true;
				giEngine = NOW_IE;
			}
			else
			{
				bool bCall = false;
				// The browser is blanked only when switching from it, so a playing page stops;
				// repeated media URLs skip this.
				if (giEngine != NOW_WMP)
				{
					webBrowser1.Visible = false;
					webBrowser1.Navigate("about:blank");
				}
				if (gWebDisplay)
				{
					axWindowsMediaPlayer1.Visible = true;
					if (giEngine != NOW_WMP)
					{
						// Layout is redone only on the first switch to the media control while it
						// is shown, so it fills the client area.
						bCall = true;
					}
				}
				
				axWindowsMediaPlayer1.URL = sUrl;
				giEngine = NOW_WMP;

				if (giOldGroup != giGroup)
				{
					giOldGroup = giGroup;
				}
				if (bCall)
				{
					My_Resize();
				}
			}
		}


		/// <summary>
		/// The sender's Name is the combo index set in PlayJob or SetExtData.
		/// </summary>
		private void contextMenu_Item(object sender, EventArgs e)
		{
			ToolStripItem sender_MenuItem = (ToolStripItem)sender;
			string sId = sender_MenuItem.Name;
			cmbStation.SelectedIndex = int.Parse(sId);
			if (gbVisible)
			{
				// Records the current group as old before the handler runs, so the size is saved
				// to the group being left.
				giOldGroup = giGroup;
			}
			cmbStation_SelectedValueChanged(sender, e);
		}

		private void Player_Resize(object sender, EventArgs e)
		{
			My_Resize();
		}

		private void Player_FormClosing(object sender, FormClosingEventArgs e)
		{
//リサイズ値を保管
			gSize[giGroup].Width = this.Width;
			gSize[giGroup].Height = this.Height;
			My_SetReg();
		}

		private void My_Resize()
		{
			this.label1.Left = 0;
			this.label1.Top = this.cmbStation.Height;
			this.label1.Width = this.ClientSize.Width;
			this.btnPause.Left = ClientSize.Width - (btnPause.Width + btnTool.Width) + 2;
			this.btnTool.Left = ClientSize.Width - btnTool.Width + 1;
			this.cmbStation.Width = this.ClientSize.Width - btnTool.Width + 1;
			if (this.cmbStation.Width > 0)
			{
				this.cmbStation.DropDownWidth = this.cmbStation.Width;
			}

			// Drop-down width is set to the widest item text plus 20 pixels, overriding the combo
			// width just assigned.
			cmbStation.CreateGraphics().Dispose();
			int maxLength = 0;
			foreach (string str in cmbStation.Items)
			{
				maxLength = Math.Max(maxLength, TextRenderer.MeasureText(str, cmbStation.Font).Width);
			}
			cmbStation.DropDownWidth = maxLength + 20;

			//ウィンドウ描画制御
			IE_Scroll(gOffset[giGroup].x, gOffset[giGroup].y);
			//指定エリア位置にブラウザを持ってくる

			if (giEngine == NOW_WMP)
			{
				this.axWindowsMediaPlayer1.Left = 0;
				this.axWindowsMediaPlayer1.Top = this.cmbStation.Height;
				this.axWindowsMediaPlayer1.Width = this.ClientSize.Width;
				this.axWindowsMediaPlayer1.Height = this.ClientSize.Height - this.cmbStation.Height;
			}
		}

		/// <summary>
		/// Playback stops while the dialog is open and resumes afterwards; the selected title text
		/// is kept so the same station can be found after the list is rebuilt.
		/// </summary>
		private void btnTool_Click(object sender, EventArgs e)
		{
			if (gPlay)
			{
				PlayPause2(!gPlay);
			}

			string sCom = cmbStation.SelectedItem.ToString();
			Setting infoForm = new Setting(this);

			gbSetingForm = true;
			if (infoForm.ShowDialog(this) == DialogResult.OK)
			{
				infoForm.Dispose();

				// bInitTool is public and read once the dialog closes; when set, another program
				// is started and this one exits.
				if (bInitTool)
				{
					gmL.SetCtrlParam1(gmL.CTRL_QUERY);

					System.Diagnostics.Process.Start(@"mrctrl2.exe");
					Application.Exit();
				}
				else
				{
					// All lists are cleared together so PlayJob rebuilds them with matching
					// indexes.
					cmbStation.Items.Clear();
					contextMenu.Items.Clear();
					gmL.lstUrl.Clear();
					gmL.lstDisp.Clear();
					gmL.lstContext.Clear();
					gmL.lstTitle.Clear();
					PlayJob();
				}
			}
			if (!gPlay)
			{
				PlayPause2(!gPlay);
			}
			SetDisplayMode(gbVisible);
			// The old station is found again by its text; a title no longer present selects the
			// first station.
			giSelect = cmbStation.Items.IndexOf(sCom);
			if (giSelect < 0)
			{
				giSelect = 0;
			}
			cmbStation.SelectedIndex = giSelect;
			My_Browse(gmL.lstUrl[giSelect]);		//指定URLに遷移
			this.Refresh();
			gbSetingForm = false;
		}
		
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Ctrl+Tab moves focus back to the station list.
			if (keyData == (Keys.Control | Keys.Tab))
			{
				this.cmbStation.Focus();
				return true;
			}


			// Space stops playback only when the settings button lacks focus, since there it must
			// press the button.
			if (keyData == Keys.Space && !gbSetingButton)
			{
				PlayPause2(false);
				return true;
			}


			if (keyData == Keys.Return)
			{
				if (this.btnTool.Focused)
				{
					btnTool.PerformClick();
					return true;
				}
				if (!gbSetingButton)
				{
					PlayPause2(true);
					if (cmbStation.DroppedDown)
					{
						cmbStation.DroppedDown = false;
					}
					return true;
				}
			}

			// Ctrl+PageDown raises the horizontal offset of the current group. The x offset has no
			// upper limit.
			if (keyData == (Keys.Control | Keys.Next))
			{
				this.gOffset[giGroup].x++;
				IE_Scroll(gOffset[giGroup].x, gOffset[giGroup].y);
				return true;
			}

			// Ctrl+PageUp lowers it, never below 0.
			if (keyData == (Keys.Control | Keys.Prior))
			{
				if (this.gOffset[giGroup].x > 0)
				{
					this.gOffset[giGroup].x--;
					IE_Scroll(gOffset[giGroup].x, gOffset[giGroup].y);
				}
				return true;
			}

			// PageDown and PageUp change the vertical offset the same way, with no upper limit and
			// a floor of 0.
			if (keyData == (Keys.Next))
			{
				this.gOffset[giGroup].y++;
				IE_Scroll(gOffset[giGroup].x, gOffset[giGroup].y);
				return true;
			}

			if (keyData == (Keys.Prior))
			{
				if (this.gOffset[giGroup].y > 0)
				{
					this.gOffset[giGroup].y--;
					IE_Scroll(gOffset[giGroup].x, gOffset[giGroup].y);
				}
				return true;
			}

			if (keyData == Keys.F1)
			{
				// F1 opens the text file through the shell and still passes the key to the base
				// handler.
				System.Diagnostics.Process.Start(@"MideNor.txt");
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void PlayPause2(bool play)
		{
			// With no URLs loaded, both playing and stopping do nothing.
			if (gmL.lstUrl.Count > 0)
			{
				if (play)
				{
					this.cmbStation.Focus();
					// Playing always reloads the selected station from the start; it never
					// resumes.
					giSelect = cmbStation.SelectedIndex;
					My_Browse(gmL.lstUrl[giSelect]);		//指定URLに遷移
					btnPause.Text = "停止";
					notifyIcon1.Icon = midenor.Properties.Resources.PlayIcon;
					gPlay = true;
				}
				else
				{
					if (giEngine == NOW_WMP)
					{
						axWindowsMediaPlayer1.Ctlcontrols.stop();
					}
					// Stopping the browser means navigating away, because a blank page ends any
					// stream the page played.
					if (giEngine == NOW_IE)
					{
						webBrowser1.Navigate("about:blank");
					}
					btnPause.Text = "受信";
					notifyIcon1.Icon = midenor.Properties.Resources.StopIcon;
					gPlay = false;
				}
			}
		}

		/// <summary>
		/// Moves the browser x pixels left and y pixels up and enlarges it by the same amounts so
		/// it still fills the area below the combo; with x=10, y=20, combo height 20 and client
		/// 250x56 it gets Left -10, Top 1, Width 260, Height 57.
		/// </summary>
		private void IE_Scroll(int x, int y)
		{
			this.webBrowser1.Left = -x;
			this.webBrowser1.Top = this.cmbStation.Height + 1 - y;
			this.webBrowser1.Width = this.ClientSize.Width + x;
			this.webBrowser1.Height = this.ClientSize.Height - this.cmbStation.Height + 1 + y;
		}

		private void contextMenuAppClose(object sender, EventArgs e)
		{
			notifyIcon1.Visible = false;
//リサイズ値を保管
			gSize[giGroup].Width = this.Width;
			gSize[giGroup].Height = this.Height;
			My_SetReg();
			Application.Exit();
		}

		/// <summary>
		/// Writes the same values Player_Load reads, in the same formats, so the next start
		/// restores window, selection, offsets and sizes.
		/// </summary>
		private void My_SetReg()
		{
			RegistryKey rk = Registry.CurrentUser.CreateSubKey(sMyRegKey);

			if (this.Visible)
			{
				rk.SetValue("Visible", 1);
			}
			else
			{
				rk.SetValue("Visible", 0);
			}
			rk.SetValue("Left", this.Left);
			rk.SetValue("Top", this.Top);
			rk.SetValue("ToolLeft", giToolLeft);
			rk.SetValue("ToolTop", giToolTop);
			rk.SetValue("Select", giSelect);
			rk.SetValue("TopMost", (gbTopMost) ? 1 : 0);
			String Offset = String.Format("{0} {1},{2} {3},{4} {5},{6} {7},{8} {9},{10} {11}", 
				gOffset[0].x, gOffset[0].y, gOffset[1].x, gOffset[1].y, gOffset[2].x, gOffset[2].y,
				gOffset[3].x, gOffset[3].y, gOffset[4].x, gOffset[4].y, gOffset[5].x, gOffset[5].y);
			rk.SetValue("Offset", Offset);

			String Size = String.Format("{0} {1},{2} {3},{4} {5},{6} {7},{8} {9},{10} {11}", 
				gSize[0].Width, gSize[0].Height, gSize[1].Width, gSize[1].Height, gSize[2].Width, gSize[2].Height,
				gSize[3].Width, gSize[3].Height, gSize[4].Width, gSize[4].Height, gSize[5].Width, gSize[5].Height);
			rk.SetValue("Size", Size);
			rk.SetValue("Volume", axWindowsMediaPlayer1.settings.volume);
			rk.SetValue("Use", gsUse);
			rk.SetValue("WebDisplay", (gWebDisplay) ? 1 : 0);
			rk.SetValue("SimulAreaDisplay", (gbSimulAreaDisplay) ? 1 : 0);
			rk.Close();
		}

		/// <summary>
		/// Replaces the previously checked station item with an unchecked copy and the current one
		/// with a checked copy at the same indexes, so the check follows giSelect.
		/// </summary>
		private void contextMenu_Opening(object sender, CancelEventArgs e)
		{
			if (giSelectOff != -1)
			{
				contextMenu.Items.RemoveAt(giSelectOff);
				ToolStripMenuItem itemOff = new ToolStripMenuItem(gmL.lstContext[giSelectOff], null, new System.EventHandler(contextMenu_Item));
				itemOff.Name = giSelectOff.ToString();
				itemOff.Checked = false;
				contextMenu.Items.Insert(giSelectOff, itemOff);
				
				contextMenu.Items.RemoveAt(giSelect);
				ToolStripMenuItem item = new ToolStripMenuItem(gmL.lstContext[giSelect], null, new System.EventHandler(contextMenu_Item));
				item.Name = giSelect.ToString();
				item.Checked = true;
				contextMenu.Items.Insert(giSelect, item);
			}
			giSelectOff = giSelect;

			// Station items fill 0..iStationCount-1 and the separator sits at iStationCount.
			// Everything after it is the four items appended on the previous opening, which are
			// removed here and added again below. With 10 stations and 15 items, four are removed.
			int iStationCount = this.cmbStation.Items.Count;
			int iItemCount = this.contextMenu.Items.Count;
			for (int i = iStationCount + 1; i < iItemCount; i++)
			{
				contextMenu.Items.RemoveAt(iStationCount + 1);
			}
			// The four command items are built again on each opening so their checks reflect the
			// current play and visibility state.
			ToolStripMenuItem psItem = new ToolStripMenuItem("停止", null, new System.EventHandler(PlayPause));
			psItem.Checked = !gPlay;
			psItem.Name = "";
			contextMenu.Items.Add(psItem);
			ToolStripMenuItem indItem = new ToolStripMenuItem("非表示", null, new System.EventHandler(context_ShowHide));
			indItem.Checked = (!gbVisible);
			indItem.Name = "";
			contextMenu.Items.Add(indItem);
			contextMenu.Items.Add("設定", null, new System.EventHandler(btnTool_Click));
			contextMenu.Items.Add("終了", null, new System.EventHandler(contextMenuAppClose));
		}

		private void PlayPause(object sender, EventArgs e)
		{
			PlayPause2(!gPlay);
		}

		private void context_ShowHide(object sender, EventArgs e)
		{
			My_DispHide();
		}

		private void My_DispHide()
		{
			if (gbVisible)
			{
//リサイズ値を保管
				gSize[giGroup].Width = this.Width;
				gSize[giGroup].Height = this.Height;

				ShowInTaskbar = false;
				Visible = false;
				gbVisible = false;
			}
			else
			{
				ShowInTaskbar = true;
				Visible = true;
				TopMost = gbTopMost;
				Activate();
				gbVisible = true;
			}
		}

		/// <summary>
		/// 50 characters plus the five-character stop suffix stay within the 63 characters
		/// NotifyIcon.Text accepts.
		/// </summary>
		private void notifyIcon1_MouseMove(object sender, MouseEventArgs e)
		{
			string sText = gmL.lstContext[giSelect];
			if (sText.Length > CONTEXT_LEN)
			{
				sText = sText.Substring(0, CONTEXT_LEN);
			}
			if (!gPlay)
			{
				sText = sText + " - 停止";
			}
			notifyIcon1.Text = sText;
		}

		private void btnPause_Click(object sender, EventArgs e)
		{
			PlayPause2(!gPlay);
			this.cmbStation.Focus();
		}

		private void cmbStation_TextChanged(object sender, EventArgs e)
		{
			PlayPause2(true);
		}

		/// <summary>
		/// Scroll offset is applied once per group change, after the page has loaded; later loads
		/// in the same group keep the layout.
		/// </summary>
		private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			if (giOldGroup != giGroup)
			{
				IE_Scroll(gOffset[giGroup].x, gOffset[giGroup].y);
				giOldGroup = giGroup;
			}
		}

		private void Player_Activated(object sender, EventArgs e)
		{
			this.cmbStation.Focus();
		}

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_COPYDATA)
			{
				// While the settings dialog is open the message falls through to the base handler
				// without changing station.
				if (!gbSetingForm)
				{
					COPYDATASTRUCT cds = (COPYDATASTRUCT)Marshal.PtrToStructure(m.LParam, typeof(COPYDATASTRUCT));
					if (cds.cbData > 0)
					{
						Byte[] bytes = new byte[cds.cbData];
						System.Runtime.InteropServices.Marshal.Copy(cds.lpData, bytes, 0, cds.cbData);
						// cbData counts bytes, and only the first cbData/2 decoded characters are
						// kept: 10 bytes give the first 5.
						string str = System.Text.Encoding.GetEncoding("shift_jis").GetString(bytes).Substring(0, cds.cbData/2);
						SelectStation(str);
					}
					// Returning 1 in Result tells the sender the message was handled.
					m.Result = (IntPtr)1;
					return;
				}
			}

			// For message 0x0084 whose Result is not 2, a visible pause button is hidden and the
			// message is not passed on.
			if (m.Msg == 0x0084)
			{
				if (m.Result.ToInt32() == 2)
				{
				}
				else
				{
					if (btnPause.Visible)
					{
						btnPause.Visible = false;
						return;
					}
				}
			}

			if (m.Msg == 0x0112)
			{
				// Setting gbVisible first forces My_DispHide into its hide branch, so this command
				// hides the window instead of reaching the base handler.
				if (m.WParam == (IntPtr)0xF060)
				{
					gbVisible = true;
					My_DispHide();
					return;
				}
			}
			base.WndProc(ref m);
		}

		private void btnTool_MouseEnter(object sender, EventArgs e)
		{
			// The pause button appears only on hovering the settings button; the combo drop-down
			// and message 0x0084 hide it again.
			if (!btnPause.Visible)
			{
				btnPause.Visible = true;
			}
		}

		private void cmbStation_DropDown(object sender, EventArgs e)
		{
			if (btnPause.Visible)
			{
				btnPause.Visible = false;
//リストボックスの横幅と必要な横幅を比較し丁度くらいに修正
				Graphics g = cmbStation.CreateGraphics();
				int maxLength = 0;
				foreach (string str in cmbStation.Items)
				{
					maxLength = (int)Math.Max(maxLength, g.MeasureString(str, cmbStation.Font).Width);
				}
				g.Dispose();
				cmbStation.DropDownWidth = maxLength;
			}
		}

		private void notifyIcon1_MouseUp(object sender, MouseEventArgs e)
		{
			// Left click on the tray icon toggles playback; the right button opens the context
			// menu.
			if (e.Button == MouseButtons.Left)
			{
				PlayPause2(!gPlay);
			}
		}

		private void btnTool_Enter(object sender, EventArgs e)
		{
			gbSetingButton = true;
		}

		private void btnTool_Leave(object sender, EventArgs e)
		{
			gbSetingButton = false;
		}
	}
}
