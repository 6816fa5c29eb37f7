using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using MrLibrary;
using Xunit;

namespace Tests
{
	public class PlayerTests
	{
		[Fact]
		public void ListeningSendsStreamsToTheMediaPlayerAndStops()
		{
			TestPlayer.Prepare();
			using (TestPlayer p = TestPlayer.Open())
			{
				ComboBox cmb = p.Ctl<ComboBox>("cmbStation");
				Button pause = p.Ctl<Button>("btnPause");
				cmb.SelectedIndex = 2;
				Assert.Equal("http://kita.example/k.asx", p.Media);
				Assert.False(p.Ctl<Control>("webBrowser1").Visible);
				cmb.SelectedIndex = 3;
				Assert.Equal("http://minato.example/m", p.Media);
				p.Call("btnTool_MouseEnter", null, EventArgs.Empty);
				pause.PerformClick();
				Assert.Equal("", p.Media);
				Assert.Equal("受信", pause.Text);
				Assert.True(p.Key(Keys.Return));
				Assert.Equal("http://minato.example/m", p.Media);
				Assert.Equal("停止", pause.Text);
				Assert.True(p.Key(Keys.Space));
				Assert.Equal("受信", pause.Text);
				p.Key(Keys.Return);
				cmb.SelectedIndex = 1;
				Assert.Equal("", p.Media);
				Assert.Equal(1, (int)p.Get("giEngine"));
				p.Ctl<Button>("btnTool").Focus();
				TestPlayer.Pump();
				Assert.False(p.Key(Keys.Space));
				Assert.Equal("停止", pause.Text);
			}
		}

		static string RegValue(string name)
		{
			return Registry.CurrentUser.OpenSubKey(Data.REG_KEY).GetValue(name).ToString();
		}

		[Fact]
		public void LayoutFollowsDisplayGroupsAndIsSavedOnClose()
		{
			TestPlayer.Prepare();
			Registry.CurrentUser.CreateSubKey(Data.REG_KEY).SetValue("Size", "300 100,320 110,340 120,300 100,300 100,300 100");
			using (TestPlayer p = TestPlayer.Open())
			{
				ComboBox cmb = p.cmbStation;
				cmb.SelectedIndex = 2;
				Assert.Equal(new Size(320, 110), p.Size);
				p.Size = new Size(400, 150);
				cmb.SelectedIndex = 3;
				Assert.Equal(new Size(340, 120), p.Size);
				cmb.SelectedIndex = 2;
				Assert.Equal(new Size(400, 150), p.Size);
				foreach (Keys k in new[] { Keys.Next, Keys.Next, Keys.Prior, Keys.Control | Keys.Next, Keys.Control | Keys.Prior, Keys.Control | Keys.Prior, Keys.Prior, Keys.Prior, Keys.Next })
				{
					Assert.True(p.Key(k));
				}
				p.Ctl<Button>("btnTool").Focus();
				Assert.True(p.Key(Keys.Control | Keys.Tab));
				TestPlayer.Pump();
				Assert.True(cmb.Focused);
				p.Location = new Point(150, 120);
				p.Close();
			}
			Assert.Equal("0 0,0 1,0 0,0 0,0 0,0 0", RegValue("Offset"));
			Assert.Equal("2", RegValue("Select"));
			using (TestPlayer p = TestPlayer.Open())
			{
				Assert.Equal(2, p.cmbStation.SelectedIndex);
				Assert.Equal(new Point(150, 120), p.Location);
				p.Close();
			}
			Assert.Equal("0 0,0 1,0 0,0 0,0 0,0 0", RegValue("Offset"));
			Assert.Equal("400 150,340 120", string.Join(",", RegValue("Size").Split(',').Skip(1).Take(2)));
		}

		[Fact]
		public void TrayMenuListsStationsAndCommands()
		{
			TestPlayer.Prepare();
			using (TestPlayer p = TestPlayer.Open())
			{
				ContextMenuStrip menu = p.Ctl<ContextMenuStrip>("contextMenu");
				Func<ToolStripMenuItem[]> open = () =>
				{
					p.Call("contextMenu_Opening", menu, new CancelEventArgs());
					return menu.Items.OfType<ToolStripMenuItem>().ToArray();
				};
				ToolStripMenuItem[] items = open();
				Assert.Equal(new[] { "TBSラジオ   (1)", "文化放送   (2)", "北FM   (3)", "港FM   (4)", "停止", "非表示", "設定", "終了" }, items.Select(i => i.Text));
				Assert.Equal(new[] { true, false, false, false }, items.Take(4).Select(i => i.Checked));
				items[2].PerformClick();
				Assert.Equal("http://kita.example/k.asx", p.Media);
				items = open();
				Assert.Equal(9, menu.Items.Count);
				Assert.Equal(new[] { false, false, true, false }, items.Take(4).Select(i => i.Checked));
				items[5].PerformClick();
				Assert.False(p.Visible);
				items = open();
				Assert.True(items[5].Checked);
				items[5].PerformClick();
				Assert.True(p.Visible);
				p.Send(0x0112, (IntPtr)0xF060, IntPtr.Zero);
				Assert.False(p.Visible);
				Assert.False(p.IsDisposed);
				open()[4].PerformClick();
				Assert.Equal("", p.Media);
				open()[7].PerformClick();
				Assert.False(p.Ctl<NotifyIcon>("notifyIcon1").Visible);
				Assert.Equal("2", RegValue("Select"));
				Assert.Equal("0", RegValue("Visible"));
			}
		}

		[Fact]
		public void CommandLineSelectsByNameOrNumber()
		{
			TestPlayer.Prepare();
			foreach (var c in new[] { Tuple.Create("文化放送", 1, (string)null), Tuple.Create("北FM", 2, (string)null), Tuple.Create("4", 3, (string)null), Tuple.Create("不明局", 0, "不明局 はプリセットされていません。") })
			{
				TestPlayer p = null;
				Assert.Equal(c.Item3, TestPlayer.Answer(DialogResult.OK, () => p = TestPlayer.Open(c.Item1)));
				using (p)
				{
					Assert.Equal(c.Item2, p.cmbStation.SelectedIndex);
					p.Call("notifyIcon1_MouseMove", null, null);
				}
			}
		}

		[StructLayout(LayoutKind.Sequential)]
		struct COPYDATASTRUCT
		{
			public IntPtr dwData;
			public int cbData;
			public IntPtr lpData;
		}

		// Launcher と同じく cbData は文字数の 2 倍
		static IntPtr CopyData(string name)
		{
			byte[] bytes = new byte[name.Length * 2];
			Data.SJIS.GetBytes(name).CopyTo(bytes, 0);
			COPYDATASTRUCT cds = new COPYDATASTRUCT { cbData = bytes.Length, lpData = Marshal.AllocHGlobal(bytes.Length) };
			Marshal.Copy(bytes, 0, cds.lpData, bytes.Length);
			IntPtr l = Marshal.AllocHGlobal(Marshal.SizeOf(cds));
			Marshal.StructureToPtr(cds, l, false);
			return l;
		}

		[Fact]
		public void CopyDataSelectsTheStationUnlessSettingsAreOpen()
		{
			TestPlayer.Prepare();
			using (TestPlayer p = TestPlayer.Open())
			{
				Assert.Equal((IntPtr)1, p.Send(0x004A, IntPtr.Zero, CopyData("北FM")).Result);
				Assert.Equal(2, p.cmbStation.SelectedIndex);
				p.gbSetingForm = true;
				Assert.Equal(IntPtr.Zero, p.Send(0x004A, IntPtr.Zero, CopyData("文化放送")).Result);
				Assert.Equal(2, p.cmbStation.SelectedIndex);
			}
		}

		[Fact]
		public void ExtraStationsFollowThePresets()
		{
			mrLib m = TestPlayer.Prepare("1,2");
			File.WriteAllLines(m.EXT_DATA, new[] { "OTTAVA,http://o.example/o^1", "A,B,http://ab.example/ab.asx", "http://nt.example/nt.asx", ",x", "" }, Data.SJIS);
			using (TestPlayer p = TestPlayer.Open())
			{
				Assert.Equal(new[] { "TBSラジオ", "文化放送", "OTTAVA", "A,B", "(No Title)" }, p.cmbStation.Items.Cast<string>());
				Assert.Equal(new[] { "2", "3", "4" }, p.Ctl<ContextMenuStrip>("contextMenu").Items.Cast<ToolStripItem>().Skip(2).Take(3).Select(i => i.Name));
				Assert.Equal(new[] { 0, 0, 5, 5, 5 }, p.gmL.lstDisp);
				p.cmbStation.SelectedIndex = 3;
				Assert.Equal("http://ab.example/ab.asx", p.Media);
			}
			File.Delete(m.EXT_DATA);
			using (TestPlayer p = TestPlayer.Open())
			{
				Assert.Equal(2, p.cmbStation.Items.Count);
			}
		}

		[Fact]
		public void F1OpensTheShippedHelpFile()
		{
			Assert.Contains("F1", File.ReadAllText(Path.Combine(Run.BIN, "MideNor.txt")));
			TestPlayer.Prepare();
			string cwd = Environment.CurrentDirectory;
			Environment.CurrentDirectory = Run.BIN;
			using (TestPlayer p = TestPlayer.Open())
			{
				// Mono には文書を開く処理がなく、見つかったファイルは Access denied になる（無ければ not found）
				Win32Exception e = Assert.Throws<Win32Exception>(() => p.Key(Keys.F1));
				Assert.NotEqual(2, e.NativeErrorCode);
			}
			Environment.CurrentDirectory = cwd;
		}
	}
}
