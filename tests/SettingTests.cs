using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using MrLibrary;
using midenor;
using Xunit;

namespace Tests
{
	public class SettingTests
	{
		static Button Btn(Setting s, string name)
		{
			return TestPlayer.Field<Button>(s, name);
		}

		static Exception Click(Setting s, string handler)
		{
			return Assert.Throws<TargetInvocationException>(() => s.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(s, new object[] { null, EventArgs.Empty })).InnerException;
		}

		static string[] Ticked(Setting s)
		{
			return s.cklistGroup.SelectMany(l => l.CheckedItems.Cast<string>()).ToArray();
		}

		static void Tick(CheckedListBox l, int i, bool on)
		{
			l.SetItemChecked(i, on);
			l.SelectedIndex = i;
		}

		[Fact]
		public void SettingsDialogAppliesTicksOptionsAndExtraList()
		{
			mrLib m = TestPlayer.Prepare("1,2,3");
			using (TestPlayer p = TestPlayer.Open())
			{
				p.Settings(s =>
				{
					Assert.Equal(new[] { "TBSラジオ", "文化放送" }, s.cklistGroup[0].Items.Cast<string>());
					Assert.Equal("関東:港FM", s.cklistGroup[4].Items[0]);
					Assert.Equal(new[] { "TBSラジオ", "文化放送", "北海道:北FM" }, Ticked(s));
					s.btnGroup[4].PerformClick();
					Assert.True(s.cklistGroup[4].Visible);
					Assert.True(TestPlayer.Field<GroupBox>(s, "gpbStation").Visible);
					Message msg = new Message();
					s.GetType().GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(s, new object[] { msg, Keys.Escape });
					Assert.False(s.cklistGroup[4].Visible);
					Tick(s.cklistGroup[4], 0, true);
					Tick(s.cklistGroup[0], 1, false);
					Assert.Equal("Indeterminate,Checked,Unchecked,Unchecked,Checked", string.Join(",", s.ckGroup.Take(5).Select(c => c.CheckState)));
					foreach (string c in new[] { "ckSimulAreaDisp", "ckWebDisplay", "ckTopMost" })
					{
						TestPlayer.Field<CheckBox>(s, c).Checked = true;
					}
					Assert.True(Btn(s, "btnOTTAVA").Visible);
					Btn(s, "btnOTTAVA").PerformClick();
					Assert.False(Btn(s, "btnOTTAVA").Visible);
					Btn(s, "btnYes").PerformClick();
				});
				Assert.Equal("1,3,4", p.gsUse);
				Assert.True(p.gWebDisplay && p.gbSimulAreaDisplay && p.gbTopMost);
				Assert.Equal(new[] { "TBSラジオ", "北海道:北FM", "関東:港FM", "OTTAVA" }, p.cmbStation.Items.Cast<string>());
				Assert.StartsWith("OTTAVA,http", File.ReadAllText(m.EXT_DATA));
				p.Settings(s =>
				{
					Assert.False(Btn(s, "btnOTTAVA").Visible);
					Tick(s.cklistGroup[0], 0, false);
					foreach (CheckBox c in s.ckGroup)
					{
						c.CheckState = CheckState.Unchecked;
					}
					Assert.False(Btn(s, "btnYes").Enabled);
					Btn(s, "btnNo").PerformClick();
				});
				Assert.Equal("1,3,4", p.gsUse);
			}
		}

		[Fact]
		public void BackupAndRestoreTheTickedNames()
		{
			mrLib m = TestPlayer.Prepare("1,3");
			File.Delete(m.BACKUP_DATA);
			using (TestPlayer p = TestPlayer.Open())
			{
				p.Settings(s =>
				{
					// 保存前の復元はチェックを変えない
					TestPlayer.Answer(DialogResult.Yes, () => Btn(s, "btnRestore").PerformClick());
					Assert.Equal(new[] { "TBSラジオ", "北海道:北FM" }, Ticked(s));
					Assert.Equal("選局リストを保存しますか？", TestPlayer.Answer(DialogResult.Yes, () => Btn(s, "btnBackup").PerformClick()));
					Assert.Equal("TBSラジオ\n北海道:北FM\n", File.ReadAllText(m.BACKUP_DATA, Data.SJIS));
					Tick(s.cklistGroup[0], 1, true);
					Tick(s.cklistGroup[1], 0, false);
					Tick(s.cklistGroup[4], 0, true);
					TestPlayer.Answer(DialogResult.Yes, () => Btn(s, "btnRestore").PerformClick());
					Assert.Equal(new[] { "TBSラジオ", "北海道:北FM" }, Ticked(s));
					Assert.Equal(CheckState.Unchecked, s.ckGroup[4].CheckState);
					Btn(s, "btnNo").PerformClick();
				});
			}
		}

		[Fact]
		public void AboutIsModalAndNewVersionGoesToTheOpener()
		{
			TestPlayer.Prepare();
			using (TestPlayer p = TestPlayer.Open())
			{
				p.Settings(s =>
				{
					string about = null;
					TestPlayer.WhenOpen("Avout", f =>
					{
						about = f.Modal + " " + TestPlayer.Field<Label>(f, "label1").Text;
						f.AcceptButton.PerformClick();
					}, () => Btn(s, "btnAbout").PerformClick());
					Assert.StartsWith("True MideNor", about);
					// Mono は URL を開く処理を起動できず Win32Exception になる
					Assert.IsType<Win32Exception>(Click(s, "btnNewVer_Click"));
					Btn(s, "btnNo").PerformClick();
				});
			}
		}

		[Fact]
		public void ShortcutGoesToTheDesktopWithTheStationAsArgument()
		{
			string desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
			Directory.CreateDirectory(desktop);
			TestPlayer.Prepare("1,4");
			Registry.CurrentUser.CreateSubKey(Data.REG_KEY).SetValue("SimulAreaDisplay", 1);
			using (TestPlayer p = TestPlayer.Open())
			{
				p.cmbStation.SelectedIndex = 1;
				p.Settings(s =>
				{
					Assert.Equal("関東:港FM\n\nショートカット作成", Btn(s, "btnMakeShortcut").Text);
					// 続く FinalReleaseComObject は本物の COM オブジェクトが要る
					Assert.IsType<ArgumentException>(Click(s, "btnMakeShortcut_Click"));
					Btn(s, "btnNo").PerformClick();
				});
			}
			string info = Run.Tool("lnkinfo", "\"" + Path.Combine(desktop, "関東 港FM.lnk") + "\"");
			Assert.Matches(@"Command line arguments\s*: 港FM\n", info);
			Assert.Matches(@"Working directory\s*: " + Application.StartupPath, info);
		}
	}
}
