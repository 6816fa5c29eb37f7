/*
 * Shows the settings dialog for the player. At load it builds twelve group rows, each with a
 * three-state checkbox, a detail button and a station list filled from the station data file, then
 * ticks the stations listed in the player's comma-separated id string. Each group checkbox and its
 * list are kept in step both ways: clicking the box checks or clears the whole list, and changing
 * the list recomputes the box through ReplaceCheckBox. On OK the checked stations become an id
 * string again and are written, with the options and window position, onto the Player given to the
 * constructor. Backup and restore save checked station names and map them back to ids by name.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using AxWMPLib;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using MrLibrary;

namespace midenor
{
	// 設定ウィンドウ
	public class Setting : Form
	{
		/// <summary>
		/// Length of the three per-group control arrays and of the group name table in
		/// Setting_Load; that table must have at least this many entries.
		/// </summary>
		private const int GROUP_MAX = 12;
		private const int STATION_WIDTH = 180;
		/// <summary>
		/// Offset from the group box edges: the preset box sits at (12,12), and row i's checkbox
		/// sits at y = i*22+MARGIN+6, e.g. row 2 at 70.
		/// </summary>
		private const int MARGIN = 20;
		private System.ComponentModel.IContainer components = null;
		private GroupBox gpbPreset;
		private Button btnYes;
		private Button btnNo;
		private Button btnAbout;
		private CheckBox ckSimulAreaDisp;
		private CheckBox ckWebDisplay;
		private CheckBox ckInitTool;
		/// <summary>
		/// Indexed by group number; each control's Name is set to that index as text, so handlers
		/// recover the group with int.Parse(Name).
		/// </summary>
		public CheckBox[] ckGroup;
		public CheckedListBox[] cklistGroup;
		public Button[] btnGroup;
		private Button btnNewVer;
		private Button btnBackup;
		private Button btnRestore;
		private TextBox tbAddStation;
		private GroupBox gpbStation;
		private GroupBox gpbOption;
		private Label label1;
		private Button btnOTTAVA;
		private CheckBox ckTopMost;		// 最前面に表示
		/// <summary>
		/// Index of the group whose station list currently replaces the options panel, or -1 when
		/// none does; set in btnGroup_Click and read by the Escape and focus handlers.
		/// </summary>
		private int giPopupGroup = -1;
		private Button btnMakeShortcut;
		private Player PF;
		/// <summary>
		/// Comma-separated, 1-based station line numbers taken from the player at construction.
		/// </summary>
		private string gsUseId;
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.gpbPreset = new System.Windows.Forms.GroupBox();
			this.btnYes = new System.Windows.Forms.Button();
			this.btnNo = new System.Windows.Forms.Button();
			this.btnAbout = new System.Windows.Forms.Button();
			this.ckSimulAreaDisp = new System.Windows.Forms.CheckBox();
			this.ckWebDisplay = new System.Windows.Forms.CheckBox();
			this.ckInitTool = new System.Windows.Forms.CheckBox();
			this.btnNewVer = new System.Windows.Forms.Button();
			this.btnBackup = new System.Windows.Forms.Button();
			this.btnRestore = new System.Windows.Forms.Button();
			this.tbAddStation = new System.Windows.Forms.TextBox();
			this.gpbStation = new System.Windows.Forms.GroupBox();
			this.gpbOption = new System.Windows.Forms.GroupBox();
			this.ckTopMost = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnOTTAVA = new System.Windows.Forms.Button();
			this.btnMakeShortcut = new System.Windows.Forms.Button();
			this.gpbOption.SuspendLayout();
			this.SuspendLayout();
			// 
			// gpbPreset
			// 
			this.gpbPreset.BackColor = System.Drawing.Color.Transparent;
			this.gpbPreset.Location = new System.Drawing.Point(MARGIN-8, MARGIN-8);
			this.gpbPreset.Name = "gpbPreset";
			this.gpbPreset.Size = new System.Drawing.Size(207, 301);
			this.gpbPreset.TabIndex = 0;
			this.gpbPreset.TabStop = false;
			this.gpbPreset.Text = "プリセット";
			// 
			// btnYes
			// 
			this.btnYes.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnYes.Location = new System.Drawing.Point(247, 290);
			this.btnYes.Name = "btnYes";
			this.btnYes.Size = new System.Drawing.Size(93, 23);
			this.btnYes.TabIndex = 2;
			this.btnYes.Text = "設定";
			this.btnYes.UseVisualStyleBackColor = true;
			this.btnYes.Click += new System.EventHandler(this.btnYes_Click);
			// 
			// btnNo
			// 
			this.btnNo.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnNo.Location = new System.Drawing.Point(341, 290);
			this.btnNo.Name = "btnNo";
			this.btnNo.Size = new System.Drawing.Size(93, 23);
			this.btnNo.TabIndex = 3;
			this.btnNo.Text = "中止";
			this.btnNo.UseVisualStyleBackColor = true;
			// 
			// btnAbout
			// 
			this.btnAbout.Location = new System.Drawing.Point(341, 232);
			this.btnAbout.Name = "btnAbout";
			this.btnAbout.Size = new System.Drawing.Size(93, 23);
			this.btnAbout.TabIndex = 9;
			this.btnAbout.Text = "MideNor ?";
			this.btnAbout.UseVisualStyleBackColor = true;
			this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
			// 
			// ckSimulAreaDisp
			// 
			this.ckSimulAreaDisp.AutoSize = true;
			this.ckSimulAreaDisp.Location = new System.Drawing.Point(6, 42);
			this.ckSimulAreaDisp.Name = "ckSimulAreaDisp";
			this.ckSimulAreaDisp.Size = new System.Drawing.Size(187, 16);
			this.ckSimulAreaDisp.TabIndex = 1;
			this.ckSimulAreaDisp.Text = "サイマルラジオの地域名を表示する";
			this.ckSimulAreaDisp.UseVisualStyleBackColor = true;
			//
			// ckWebDisplay
			//
			this.ckWebDisplay.AutoSize = true;
			this.ckWebDisplay.Location = new System.Drawing.Point(6, 65);
			this.ckWebDisplay.Name = "ckWebDisplay";
			this.ckWebDisplay.Size = new System.Drawing.Size(121, 16);
			this.ckWebDisplay.TabIndex = 3;
			this.ckWebDisplay.Text = "Web画面を表示する";
			this.ckWebDisplay.UseVisualStyleBackColor = true;
			// 
			// ckInitTool
			// 
			this.ckInitTool.AutoSize = true;
			this.ckInitTool.Location = new System.Drawing.Point(6, 20);
			this.ckInitTool.Name = "ckInitTool";
			this.ckInitTool.Size = new System.Drawing.Size(112, 16);
			this.ckInitTool.TabIndex = 0;
			this.ckInitTool.Text = "設定を初期化する";
			this.ckInitTool.UseVisualStyleBackColor = true;
			// 
			// btnNewVer
			// 
			this.btnNewVer.Location = new System.Drawing.Point(247, 232);
			this.btnNewVer.Name = "btnNewVer";
			this.btnNewVer.Size = new System.Drawing.Size(93, 23);
			this.btnNewVer.TabIndex = 8;
			this.btnNewVer.Text = "最新版";
			this.btnNewVer.UseVisualStyleBackColor = true;
			this.btnNewVer.Click += new System.EventHandler(this.btnNewVer_Click);
			// 
			// btnBackup
			// 
			this.btnBackup.Location = new System.Drawing.Point(247, 261);
			this.btnBackup.Name = "btnBackup";
			this.btnBackup.Size = new System.Drawing.Size(93, 23);
			this.btnBackup.TabIndex = 5;
			this.btnBackup.Text = "選局リスト保存";
			this.btnBackup.UseVisualStyleBackColor = true;
			this.btnBackup.Click += new System.EventHandler(this.btnBackup_Click);
			// 
			// btnRestore
			// 
			this.btnRestore.Location = new System.Drawing.Point(341, 261);
			this.btnRestore.Name = "btnRestore";
			this.btnRestore.Size = new System.Drawing.Size(93, 23);
			this.btnRestore.TabIndex = 6;
			this.btnRestore.Text = "選局リスト復元";
			this.btnRestore.UseVisualStyleBackColor = true;
			this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
			// 
			// tbAddStation
			// 
			this.tbAddStation.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.tbAddStation.Location = new System.Drawing.Point(12, 343);
			this.tbAddStation.Multiline = true;
			this.tbAddStation.Name = "tbAddStation";
			this.tbAddStation.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.tbAddStation.Size = new System.Drawing.Size(425, 123);
			this.tbAddStation.TabIndex = 4;
			// 
			// gpbStation
			// 
			this.gpbStation.Location = new System.Drawing.Point(86, 20);
			this.gpbStation.Name = "gpbStation";
			this.gpbStation.Size = new System.Drawing.Size(212, 273);
			this.gpbStation.TabIndex = 1;
			this.gpbStation.TabStop = false;
			this.gpbStation.Text = "放送局リスト";
			this.gpbStation.Visible = false;
			this.gpbStation.VisibleChanged += new System.EventHandler(this.gpbStation_VisibleChanged);
			// 
			// gpbOption
			// 
			this.gpbOption.Controls.Add(this.gpbStation);
			this.gpbOption.Controls.Add(this.ckTopMost);
			this.gpbOption.Controls.Add(this.ckSimulAreaDisp);
			this.gpbOption.Controls.Add(this.ckInitTool);
			this.gpbOption.Controls.Add(this.ckWebDisplay);
			this.gpbOption.Location = new System.Drawing.Point(226, 12);
			this.gpbOption.Name = "gpbOption";
			this.gpbOption.Size = new System.Drawing.Size(208, 120);
			this.gpbOption.TabIndex = 7;
			this.gpbOption.TabStop = false;
			this.gpbOption.Text = "オプション";
			// 
			// ckTopMost
			// 
			this.ckTopMost.AutoSize = true;
			this.ckTopMost.Location = new System.Drawing.Point(6, 89);
			this.ckTopMost.Name = "ckTopMost";
			this.ckTopMost.Size = new System.Drawing.Size(112, 16);
			this.ckTopMost.TabIndex = 4;
			this.ckTopMost.Text = "最前面に表示する";
			this.ckTopMost.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(13, 325);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(53, 12);
			this.label1.TabIndex = 10;
			this.label1.Text = "追加リスト";
			// 
			// btnOTTAVA
			// 
			this.btnOTTAVA.Location = new System.Drawing.Point(76, 319);
			this.btnOTTAVA.Name = "btnOTTAVA";
			this.btnOTTAVA.Size = new System.Drawing.Size(103, 23);
			this.btnOTTAVA.TabIndex = 11;
			this.btnOTTAVA.Text = "OTTAVAを追加";
			this.btnOTTAVA.UseVisualStyleBackColor = true;
			this.btnOTTAVA.Visible = false;
			this.btnOTTAVA.Click += new System.EventHandler(this.btnOTTAVA_Click);
			// 
			// btnMakeShortcut
			// 
			this.btnMakeShortcut.Location = new System.Drawing.Point(232, 151);
			this.btnMakeShortcut.Name = "btnMakeShortcut";
			this.btnMakeShortcut.Size = new System.Drawing.Size(208, 62);
			this.btnMakeShortcut.TabIndex = 14;
			this.btnMakeShortcut.Text = "デスクトップにショートカットを作成";
			this.btnMakeShortcut.UseVisualStyleBackColor = true;
			this.btnMakeShortcut.Click += new System.EventHandler(this.btnMakeShortcut_Click);
			// 
			// Setting
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(452, 478);
			this.ControlBox = false;
			this.Controls.Add(this.btnMakeShortcut);
			this.Controls.Add(this.btnOTTAVA);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.tbAddStation);
			this.Controls.Add(this.gpbPreset);
			this.Controls.Add(this.btnBackup);
			this.Controls.Add(this.btnRestore);
			this.Controls.Add(this.btnNewVer);
			this.Controls.Add(this.btnNo);
			this.Controls.Add(this.btnAbout);
			this.Controls.Add(this.btnYes);
			this.Controls.Add(this.gpbOption);
			this.Name = "Setting";
			this.Text = "MideNor 設定";
			this.Load += new System.EventHandler(this.Setting_Load);
			this.gpbOption.ResumeLayout(false);
			this.gpbOption.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		/// <summary>
		/// The Player is stored before InitializeComponent so Setting_Load can read its position,
		/// options and ids; btnYes_Click writes the results back to it.
		/// </summary>
		public Setting(Player f)
		{
			PF = f;
			gsUseId = PF.gsUse;
			InitializeComponent();
		}
		private void Setting_Load(object sender, EventArgs e)
		{
			this.Left = PF.giToolLeft;
			this.Top = PF.giToolTop;

			// MakeGroupMap runs before any IsGroup call below, whose results are used as indexes
			// into the group arrays.
			mrLib CMrLib = new mrLib();

			// 選局リストの作成
			CMrLib.MakeGroupMap(gsUseId);
			ckGroup = new CheckBox[GROUP_MAX];
			cklistGroup = new CheckedListBox[GROUP_MAX];
			btnGroup = new Button[GROUP_MAX];
			string[] sGroName = new string[]{"ラジコ☆らじる",
											"サイマル：北海道","サイマル：東北","サイマル：信越",
											"サイマル：関東","サイマル：東海","サイマル：北陸",
											"サイマル：近畿","サイマル：中国","サイマル：四国",
											"サイマル：九州","サイマル：沖縄"};

			// Moves the station box from the options group onto the form itself, so it stays
			// visible when btnGroup_Click hides gpbOption.
			this.Controls.Add(this.gpbStation);
			gpbStation.Location = new Point(MARGIN+205, 12);
			gpbStation.Left = gpbOption.Left;

			// itabIndex grows by three per group, so group i's checkbox, button and list get tab
			// indices 3i, 3i+1 and 3i+2.
			int iHeight = 22;
			int itabIndex = 0;
			int icbsize = 0;
			for (int i = 0; i < GROUP_MAX; i++)
			{
				// グループ全選択チェックボックス
				ckGroup[i] = new CheckBox();
				ckGroup[i].AutoSize = true;
				ckGroup[i].Location = new Point(MARGIN, (i * iHeight)+MARGIN+6);
				ckGroup[i].Name = i.ToString();
				ckGroup[i].Size = new Size(80, iHeight);
				ckGroup[i].TabIndex = itabIndex++;
				ckGroup[i].Text = sGroName[i];
				ckGroup[i].UseVisualStyleBackColor = true;
				// ThreeState lets the box show a partly checked list; ReplaceCheckBox sets
				// Indeterminate.
				ckGroup[i].ThreeState = true;
				ckGroup[i].Click += new EventHandler(ckGroup_Click);
				ckGroup[i].CheckStateChanged +=new EventHandler(ckGroup_CheckStateChanged);
				gpbPreset.Controls.Add(ckGroup[i]);
				// icbsize keeps the widest auto-sized checkbox so the second loop can line up
				// every button just right of it; the +110 is only a first placement.
				if (icbsize < ckGroup[i].Width )
				{
					icbsize = ckGroup[i].Width;
				}

				// グループ設定ボタン
				btnGroup[i] = new Button();
				btnGroup[i].Location = new Point(ckGroup[i].Left + 110, (i * iHeight)+MARGIN);
				btnGroup[i].Name = i.ToString();
				btnGroup[i].Size = new Size(60, iHeight);
				btnGroup[i].TabIndex = itabIndex++;
				btnGroup[i].Text = "詳細";
				btnGroup[i].UseVisualStyleBackColor = true;
				btnGroup[i].Click += new EventHandler(btnGroup_Click);
				gpbPreset.Controls.Add(btnGroup[i]);

				// 放送局リスト
				cklistGroup[i] = new CheckedListBox();
				// All twelve lists share one spot inside gpbStation; btnGroup_Click makes at most
				// one visible.
				cklistGroup[i].Visible = false;
				cklistGroup[i].FormattingEnabled = true;
				cklistGroup[i].Location = new Point(16, MARGIN);
				cklistGroup[i].Name = i.ToString();
				cklistGroup[i].Size = new Size(STATION_WIDTH, 250);
				cklistGroup[i].TabIndex = itabIndex++;
				cklistGroup[i].HorizontalScrollbar = true;
				cklistGroup[i].CheckOnClick = true;
				cklistGroup[i].BringToFront();
				cklistGroup[i].SelectedIndexChanged += new EventHandler(cklistGroup_SelectedIndexChanged);
				// スペースキーのチェック切替では SelectedIndexChanged が来ない
				cklistGroup[i].KeyUp += new KeyEventHandler(cklistGroup_SelectedIndexChanged);
				gpbStation.Controls.Add(cklistGroup[i]);
			}

			// グループ設定ボタンを移動
			for (int i = 0; i < GROUP_MAX; i++)
			{
				// With a widest checkbox of, say, 120 px at Left 20, every button moves to x =
				// 146.
				btnGroup[i].Left = ckGroup[i].Left + icbsize + 6;
			}
			// The button shows the player's current station; clicking a group box or a detail
			// button disables it.
			btnMakeShortcut.Enabled = true;
			btnMakeShortcut.Text = PF.cmbStation.Text + "\n\nショートカット作成";

			// Each line is one station whose first comma field is its name; the 0-based line
			// number picks the group, so order within a list follows the file.
			StreamReader cReader = new StreamReader(CMrLib.STATION_DATA, Encoding.GetEncoding("Shift_JIS"));
			int iLine = 0;
			while (cReader.Peek() > -1)
			{
				string sLine = cReader.ReadLine();
				string[] sStr = sLine.Split(',');
				int iGroup = CMrLib.IsGroup(iLine);
				cklistGroup[iGroup].Items.Add(sStr[0]);
				iLine++;
			}
			cReader.Close();

			// 局IDの分解
			int[] iArray = CMrLib.StrDimToIntDim(gsUseId.Split(','));
			// Ids are 1-based line numbers, hence the -1; IsGroup also returns through index the
			// station's position in that group's list. The lists must already be filled for
			// SetItemChecked to find it.
			for (int i = 0; i < iArray.Length; i++)
			{
				int index = 0;
				int iGroup = CMrLib.IsGroup(iArray[i] - 1, ref index);
				cklistGroup[iGroup].SetItemChecked(index, true);
				ReplaceCheckBox(iGroup);
			}

			ckWebDisplay.Checked = PF.gWebDisplay;
			ckSimulAreaDisp.Checked = PF.gbSimulAreaDisplay;
			ckTopMost.Checked = PF.gbTopMost;

			// The extra-station file is optional; when it is missing, the box stays empty and
			// loading continues.
			try
            {
                StreamReader eReader = new StreamReader(CMrLib.EXT_DATA, Encoding.GetEncoding("Shift_JIS"));
                tbAddStation.Text = eReader.ReadToEnd();
                eReader.Close();
            }
            catch (FileNotFoundException)
            {
            }				

			// Blank here means only spaces, full-width spaces, newlines or tabs; only then is the
			// preset entry button offered.
			if (tbAddStation.Text.Trim(new char[]{ ' ', '\u3000', '\n', '\t'}) == "")
			{
				btnOTTAVA.Visible = true;
			}
			this.ckGroup[0].Focus();
		}
		// チェック時の動作
		private void ckGroup_Click(object sender, System.EventArgs e)
		{
			CheckBox ch = sender as CheckBox;
			if (ch != null)
			{
				int iId = int.Parse(ch.Name);
				if (ch.CheckState == CheckState.Indeterminate)
				{
					// 不確定→OFF
					ch.CheckState = CheckState.Unchecked;
				}
				// The state after the click decides the whole list: Unchecked becomes Checked and
				// checks all; a full box cycles to Indeterminate, is forced to Unchecked and
				// clears all.
				bool isChecked =  (ch.CheckState == CheckState.Checked);
				int iCount = cklistGroup[iId].Items.Count;
				for (int i = 0; i < iCount; i++)
				{
					cklistGroup[iId].SetItemChecked(i, isChecked);
				}

			}
			btnMakeShortcut.Enabled = false;
			 
		}
		// チェック状態が変化した時の動作
		private void ckGroup_CheckStateChanged(object sender, System.EventArgs e)
		{
			CheckBox ch = sender as CheckBox;
			if (ch != null)
			{
				// OK stays enabled while any group box is Checked or Indeterminate, so an empty
				// selection cannot be applied.
				bool binitEnabled = false;
				for (int i = 0; i < GROUP_MAX; i++)
				{
					if (ckGroup[i].CheckState != CheckState.Unchecked)
					{
						binitEnabled = true;
					}
				}
				btnYes.Enabled = binitEnabled;
			}
		}
		// 詳細ボタンを押した時の動作
		private void btnGroup_Click(object sender, System.EventArgs e)
		{
			// Works as a toggle: it first closes any open list and restores the hidden controls,
			// remembering which list was open, then opens the clicked group's list unless that
			// list was the one just closed.
			Button cb = sender as Button;
			int iId = int.Parse(cb.Name);
			int iPopupId = -1;
			for (int i = 0; i < GROUP_MAX; i++)
			{
				if (cklistGroup[i].Visible)
				{
					cklistGroup[i].Visible = false;
					gpbOption.Visible = true;
					btnNewVer.Visible = true;
					btnAbout.Visible = true;
					btnBackup.Visible = true;
					btnRestore.Visible = true;
					btnMakeShortcut.Visible = true;
					// gpbStation is hidden before giPopupGroup is reset, so its VisibleChanged
					// handler still sees which group was open.
					gpbStation.Visible = false;
					iPopupId = i;
					giPopupGroup = -1;
				}
			}
			if (cb != null && iId != iPopupId)
			{
				gpbOption.Visible = false;
				btnNewVer.Visible = false;
				btnAbout.Visible = false;
				btnBackup.Visible = false;
				btnRestore.Visible = false;
				btnMakeShortcut.Visible = false;
				giPopupGroup = iId;
				cklistGroup[iId].Visible = true;
				gpbStation.Visible = true;
			}
			btnMakeShortcut.Enabled = false;
		}
		// チェックボックスの状態を変更
		private void cklistGroup_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			CheckedListBox cb = sender as CheckedListBox;
			if (cb != null)
			{
				int iId = int.Parse(cb.Name);
				ReplaceCheckBox(iId);
			}
		}
		// 設定ボタンを押した時の動作
		private void btnYes_Click(object sender, System.EventArgs e)
		{
			// Walks groups, then items; IsLine maps each (group, index) pair back to a station
			// number. The ids come out grouped, joined by commas with the last one trimmed, or ""
			// when nothing is checked.
			mrLib CMrLib = new mrLib();
			string sSetId = "";
			for (int i = 0; i < GROUP_MAX; i++)
			{
				int sc = cklistGroup[i].Items.Count;
				for (int j = 0; j < sc; j++)
				{
					if (cklistGroup[i].GetItemChecked(j))
					{
						int iStationId = CMrLib.IsLine(i, j);
						sSetId = sSetId + iStationId.ToString() + ",";
					}
				}
			}
			PF.gsUse = sSetId.TrimEnd(new char[]{','});
			PF.gWebDisplay = ckWebDisplay.Checked;

			PF.gbSimulAreaDisplay = ckSimulAreaDisp.Checked;

			PF.giToolLeft = this.Left;
			PF.giToolTop =  this.Top;
			
			PF.gbTopMost = ckTopMost.Checked;
			
			// This method only sets the flag, never clears it.
			if (ckInitTool.Checked)
			{
				PF.bInitTool = true;
			}

			// Overwrites the extra-station file with the box's text as typed, even when it is
			// empty.
			File.WriteAllText(CMrLib.EXT_DATA, tbAddStation.Text, System.Text.Encoding.GetEncoding("Shift_JIS"));
		}
		// グループ全選択チェックボックスを更新
		private void ReplaceCheckBox(int iId)
		{
			// Counting gives all checked → Checked, none → Unchecked, otherwise Indeterminate. An
			// empty list meets 0 == 0 first and is shown as Checked. Setting CheckState raises
			// CheckStateChanged, which keeps OK's enabled state current.
			int iCount = cklistGroup[iId].Items.Count;
			int iCheckedCount = 0;
			for (int j = 0; j < iCount; j++)
			{
				if (cklistGroup[iId].GetItemChecked(j))
				{
					iCheckedCount++;
				}
			}
			if (iCheckedCount == iCount)
			{
				ckGroup[iId].CheckState = CheckState.Checked;
			}
			else if(iCheckedCount == 0)
			{
				ckGroup[iId].CheckState = CheckState.Unchecked;
			}
			else
			{
				ckGroup[iId].CheckState = CheckState.Indeterminate;
			}
		}
		// Aboutボタンを押した時の動作
		private void btnAbout_Click(object sender, System.EventArgs e)
		{
			Avout cAvout = new Avout();
			cAvout.ShowDialog(this);
			cAvout.Dispose();
		}
		// 最新版ボタンを押した時の動作
		private void btnNewVer_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start("http://www.radioplayer-maker.example/download.html");
		}
		// 選局リストを保存ボタンを押した時の動作
		private void btnBackup_Click(object sender, System.EventArgs e)
		{
			// No is the default button, so pressing Enter alone does not overwrite the backup.
			DialogResult res = MessageBox.Show("選局リストを保存しますか？", "MideNor",
								MessageBoxButtons.YesNo,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button2);
			if(res == DialogResult.Yes)
			{
				mrLib CMrLib = new mrLib();
				string sSelList = "";
				for (int i = 0; i < GROUP_MAX; i++)
				{
					int sc = cklistGroup[i].Items.Count;
					for (int j = 0; j < sc; j++)
					{
						if (cklistGroup[i].GetItemChecked(j))
						{
							// Saves station names, one per line, rather than ids; restore matches
							// them by name against the station file.
							sSelList = sSelList + cklistGroup[i].Items[j].ToString() + '\n';
						}
					}
				}
				File.WriteAllText(CMrLib.BACKUP_DATA, sSelList, System.Text.Encoding.GetEncoding("Shift_JIS"));
			}
		}
		// 選局リストを復元ボタンを押した時の動作
		private void btnRestore_Click(object sender, System.EventArgs e)
		{
			DialogResult res = MessageBox.Show("選局リストを復元しますか？", "MideNor",
								MessageBoxButtons.YesNo,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button2);
			if(res == DialogResult.Yes)
			{
				mrLib CMrLib = new mrLib();
				// 保存した選局リストがなければ今のチェックのままにする
				if (!File.Exists(CMrLib.BACKUP_DATA))
				{
					return;
				}
				ArrayList St = new ArrayList();
				// Clears every check first, so the result reflects only the backup.
				for (int i = 0; i < GROUP_MAX; i++)
				{
					int sc = cklistGroup[i].Items.Count;
					ckGroup[i].CheckState = CheckState.Unchecked;
					for (int j = 0; j < sc; j++)
					{
						cklistGroup[i].SetItemChecked(j, false);
					}
				}
				// The backup is read in full before the station file is scanned, because each
				// station line is compared with every saved name.
				StreamReader cReader = new StreamReader(CMrLib.BACKUP_DATA, System.Text.Encoding.GetEncoding("Shift_JIS"));
				string sid = "";
				while (cReader.Peek() > -1)
				{
					string sFullLine = cReader.ReadLine();
					St.Add(sFullLine);
				}
				cReader.Close();
				string[] sStation = (string[])St.ToArray(typeof(string));
				StreamReader sReader = new StreamReader(CMrLib.STATION_DATA, System.Text.Encoding.GetEncoding("Shift_JIS"));
				int iStationId = 1;
				// iStationId counts station lines from 1 to match the id format in gsUse; each line
				// whose station name is a saved name contributes its number.
				while (sReader.Peek() > -1)
				{
					string sLine = sReader.ReadLine();
					string[] sStr = sLine.Split(',');
					for(int i = 0; i < sStation.Length; i++)
					{
						string sName = sStation[i].TrimEnd('\n');
						if (sStr[0] == sName)
						{
							sid = sid + iStationId.ToString() + ",";
						}
					}
					iStationId++;
				}
				sReader.Close();
				// Drops the trailing comma, then parses the ids and ticks them the same way
				// Setting_Load does.
				sid = sid.TrimEnd(',');
				int[] iAllArray = CMrLib.StrDimToIntDim(sid.Split(','));
				// 選局リスト表示
				for (int i = 0; i < iAllArray.Length; i++)
				{
					int index = 0;
					int iGroup = CMrLib.IsGroup(iAllArray[i] - 1, ref index);
					cklistGroup[iGroup].SetItemChecked(index, true);
					ReplaceCheckBox(iGroup);
				}
			}
		}
		private void btnOTTAVA_Click(object sender, System.EventArgs e)
		{
			// Replaces the text rather than appending to it; the button is only shown when the box
			// was blank at load.
			tbAddStation.Text = "OTTAVA,http://rakuten.streamguys1.com/ottava1_b^1";
			btnOTTAVA.Visible = false;
		}
		// 放送局リストの表示切替時にフォーカスを移動
		private void gpbStation_VisibleChanged(object sender, EventArgs e)
		{
			// On show, focus goes to the list that btnGroup_Click made visible just before; on
			// hide, focus returns to the open group's detail button and the index is reset.
			GroupBox gb = sender as GroupBox;
			if (gb.Visible)
			{
				for (int i = 0; i < GROUP_MAX; i++)
				{
					if (cklistGroup[i].Visible)
					{
						cklistGroup[i].Focus();
					}					
				}
			}
			else
			{
				if (giPopupGroup != -1)
				{
					btnGroup[giPopupGroup].Focus();
					giPopupGroup = -1;
				}
			}
		}
		// エスケープキー押下時処理
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// While a list is open, Escape clicks that group's button, which closes the list;
			// otherwise it only moves focus to the cancel button. Returning true stops the key
			// here.
			if (keyData == Keys.Escape)
			{
				if (giPopupGroup != -1)
				{
					btnGroup[giPopupGroup].PerformClick();
				}
				else
				{
					btnNo.Focus();
				}
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}
		// ショートカットを作成ボタンを押した時
		private void btnMakeShortcut_Click(object sender, System.EventArgs e)
		{
			// For a title "X:Y" the link file is "X Y.lnk" and the argument is "Y"; a title
			// without ':' is used whole.
			string sStationTitle = PF.cmbStation.Text;
			string lnkName = sStationTitle.Replace(':', ' ');
			string[] sStationName = sStationTitle.Split(':');
			string sChannelName;
			if (sStationName.Length == 1)
			{
				sChannelName = sStationName[0];
			}
			else
			{
				sChannelName = sStationName[1];
			}

			// デスクトップに作成
			string shortcutFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), lnkName + ".lnk");

			// ショートカット情報
			string targetProgFileName = System.Windows.Forms.Application.ExecutablePath.Replace("midenor.exe", "Launcher.exe");
			
			// WshShellを取得
			IWshRuntimeLibrary.WshShell shell = new IWshRuntimeLibrary.WshShellClass();
			
			// WshShell.CreateShorcutメソッドでWshShortcutを取得
			IWshRuntimeLibrary.IWshShortcut shortcut = 
				(IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(shortcutFile);
			
			// リンク先
			shortcut.TargetPath = targetProgFileName;
			// 引数
			shortcut.Arguments = sChannelName;
			// 開始ディレクトリ
			shortcut.WorkingDirectory = Application.StartupPath;
			// ウィンドウ表示方法
			shortcut.WindowStyle = 1; // windowStyle には次のいずれか 1 : 標準, 3 : 最大化, 7 : 最小化
			// ポップアップ時の説明文
			shortcut.Description = "テストのアプリケーション";
			// アイコンを変更する
			shortcut.IconLocation = System.Windows.Forms.Application.ExecutablePath + ",0";
			// ショートカットファイルの作成
			shortcut.Save();
			
			// Releases both COM objects once the file is saved; afterwards OK is clicked, which
			// saves the settings and, through its DialogResult, closes the dialog.
			System.Runtime.InteropServices.Marshal.FinalReleaseComObject(shortcut);
			System.Runtime.InteropServices.Marshal.FinalReleaseComObject(shell);

			// 設定を保存する
			btnYes.PerformClick();
		}
	}

}
