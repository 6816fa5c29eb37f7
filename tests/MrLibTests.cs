using System.IO;
using Microsoft.Win32;
using MrLibrary;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class MrLibTests
	{
		[Fact]
		public void EditUseMovesTheSelectionAcrossAnAreaChange()
		{
			mrLib m = new mrLib();
			// 旧地域 4 局（1..4）、サイマル 5..9 のうち 5 と 7 を選択
			string use = m.EditUse("1,2,5,7", -1, -4);
			Assert.Equal("1,3", use);
			Assert.Equal("1,2,3,4,6", m.EditUse(use, 3, 3));
			Assert.Equal("", m.EditUse("", -1, 0));
			Assert.Empty(m.StrDimToIntDim("".Split(',')));
		}

		[Fact]
		public void IsGroupAndIsLineRoundTripOverGroups()
		{
			mrLib m = Data.Station("A,A,13,0", "北海道:B,http://b.asx,71,1", "C,C,13,0", "関東:D,http://d^1,74,2", "北海道:E,http://e.asx,71,1");
			int[] group = { 0, 1, 0, 4, 1 };
			int[] index = { 0, 0, 1, 0, 1 };
			for (int line = 0; line < group.Length; line++)
			{
				int i = -1;
				Assert.Equal(group[line], m.IsGroup(line, ref i));
				Assert.Equal(index[line], i);
				Assert.Equal(group[line], m.IsGroup(line));
				Assert.Equal(line + 1, m.IsLine(group[line], i));
			}
		}

		[Fact]
		public void MakeGroupMapFillsTheListsInUseOrder()
		{
			mrLib m = Data.Station("TBSラジオ,TBS,13,0", "北海道:B,http://b.asx,71,1", "関東:D,http://d^1,74,2");
			m.MakeGroupMap("1,2,3");
			m.MakeGroupMap("3,1");
			Assert.Equal(new[] { "関東:D", "TBSラジオ" }, m.lstTitle);
			Assert.Equal(new[] { 74, 13 }, m.lstGroup);
			Assert.Equal(new[] { 3, 1 }, m.lstLine);
			Assert.Equal(new[] { "http://d^1", "http://radiko.jp/#!/live/TBS" }, m.lstUrl);
			Assert.Equal(new[] { 2, 0 }, m.lstDisp);
		}

		[Fact]
		public void RestoerPrisetFindsTheBackedUpNamesAfterTheLinesMoved()
		{
			mrLib m = Data.Station("A,A,13,0", "B,B,13,0", "北海道:C,http://c.asx,71,1", "関東:D,http://d^1,74,2");
			m.InitReg();
			m.BackupNoPriset("2,4");
			Data.Station("X,X,27,0", "北海道:C,http://c.asx,71,1", "関東:D,http://d^1,74,2", "B,B,13,0");
			m.RestoerPriset("1");
			Assert.Equal("4,3", m.GetUse());
			File.WriteAllText(m.BACKUP_SYS, "なし\n");
			m.RestoerPriset("2");
			Assert.Equal("2", m.GetUse());
		}

		[Fact]
		public void InitRegWritesEveryValuePlayerLoadReads()
		{
			Registry.CurrentUser.DeleteSubKeyTree(Data.REG_KEY, false);
			mrLib m = new mrLib();
			Assert.False(m.CheckRegKey());
			Assert.Equal(m.CTRL_NONE, m.GetCtrlParam1());
			m.InitReg();
			RegistryKey rk = Registry.CurrentUser.OpenSubKey(Data.REG_KEY);
			foreach (string name in new[] { "Volume", "Left", "Top", "Select", "WebDisplay", "SimulAreaDisplay", "ToolLeft", "ToolTop", "UseArea", "Visible", "TopMost", "Radiko", "UseRadiko" })
			{
				Assert.IsType<int>(rk.GetValue(name));
			}
			foreach (string name in new[] { "Offset", "Size" })
			{
				string[] pairs = ((string)rk.GetValue(name)).Split(',');
				Assert.Equal(6, pairs.Length);
				Assert.All(pairs, p => Assert.Equal(2, System.Array.ConvertAll(p.Split(' '), int.Parse).Length));
			}
			Assert.Equal("", (string)rk.GetValue("Use"));
			Assert.Equal(-1, m.GetUseArea());
			Assert.Equal(1, m.GetUseRadiko());
			rk.Close();
		}
	}
}
