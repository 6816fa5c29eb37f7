using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace MrLibrary
{
	// MideNor 共通ライブラリ（設定レジストリと放送局リスト）
	public class mrLib
	{
		const string MY_REG_KEY = "Software\\CyteVex\\MideNor";
		const int SIMUL_AREA_SHIFT = 70;
		const string RADIKO_LIVE = "http://radiko.jp/#!/live/";

		public List<string> lstTitle = new List<string>();
		public List<string> lstUrl = new List<string>();
		public List<string> lstContext = new List<string>();
		public List<int> lstGroup = new List<int>();
		public List<int> lstLine = new List<int>();
		public List<int> lstDisp = new List<int>();

		public string STATION_DATA = MurPath("Station.dat");
		public string STATION_SEED = MurPath("Seed2.dat");
		public string STATION_TEST = MurPath("Test2.dat");
		public string EXT_DATA = MurPath("Extend.dat");
		public string BACKUP_DATA = MurPath("Backup.dat");
		public string BACKUP_SYS = MurPath("BackupSys.dat");
		public string STATION_WEB = "http://www.radioplayer-maker.example/Station2.dat";

		public string CTRL_NONE = "0";
		public string CTRL_QUERY = "1";
		public string CTRL_INIT = "2";
		public string CTRL_MODIFY = "3";

		// Program.Main が作成するフォルダ（アプリケーションデータ\CyteVex\MideNor）
		static string MurPath(string file)
		{
			return Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CyteVex"), "MideNor"), file);
		}

		static Encoding SJIS
		{
			get { return Encoding.GetEncoding("Shift_JIS"); }
		}

		object GetReg(string name)
		{
			RegistryKey rk = Registry.CurrentUser.OpenSubKey(MY_REG_KEY);
			if (rk == null)
			{
				return null;
			}
			object value = rk.GetValue(name);
			rk.Close();
			return value;
		}

		void SetReg(string name, object value)
		{
			RegistryKey rk = Registry.CurrentUser.CreateSubKey(MY_REG_KEY);
			rk.SetValue(name, value);
			rk.Close();
		}

		public bool CheckRegKey()
		{
			RegistryKey rk = Registry.CurrentUser.OpenSubKey(MY_REG_KEY);
			if (rk == null)
			{
				return false;
			}
			rk.Close();
			return true;
		}

		// Player_Load が読む値をすべて初期値で書く
		public void InitReg()
		{
			string sPair = "0 0,0 0,0 0,0 0,0 0,0 0";
			string sSize = "265 95,265 95,265 95,265 95,265 95,265 95";
			SetReg("Volume", 50);
			SetReg("Left", 100);
			SetReg("Top", 100);
			SetReg("Select", 0);
			SetReg("WebDisplay", 0);
			SetReg("SimulAreaDisplay", 0);
			SetReg("ToolLeft", 100);
			SetReg("ToolTop", 100);
			SetReg("Visible", 1);
			SetReg("TopMost", 0);
			SetReg("Offset", sPair);
			SetReg("Size", sSize);
			SetUse(-1, 0, 1, "");
		}

		public string GetCtrlParam1()
		{
			return (string)GetReg("CtrlParam1") ?? CTRL_NONE;
		}

		public void SetCtrlParam1(string s)
		{
			SetReg("CtrlParam1", s);
		}

		public string GetFileDate()
		{
			return (string)GetReg("FileDate") ?? "";
		}

		public void SetFileDate(string s)
		{
			SetReg("FileDate", s);
		}

		public string GetUse()
		{
			return (string)GetReg("Use") ?? "";
		}

		public int GetUseArea()
		{
			return (int)GetReg("UseArea");
		}

		// STATION_DATA の先頭にあるラジコ局の行数
		public int GetRadiko()
		{
			return (int)GetReg("Radiko");
		}

		public int GetUseRadiko()
		{
			return (int)GetReg("UseRadiko");
		}

		public void InitUse()
		{
			SetReg("Use", "");
			SetReg("Radiko", 0);
		}

		public void SetUse(int area, int radiko, int useRadiko, string use)
		{
			SetReg("UseArea", area);
			SetReg("Radiko", radiko);
			SetReg("UseRadiko", useRadiko);
			SetReg("Use", use);
		}

		// 局IDを shift だけずらし、1 未満は捨てる。radiko > 0 なら 1..radiko を先頭に置く
		public string EditUse(string use, int radiko, int shift)
		{
			List<string> lstId = new List<string>();
			for (int i = 1; i <= radiko; i++)
			{
				lstId.Add(i.ToString());
			}
			foreach (int id in StrDimToIntDim(use.Split(',')))
			{
				if (id + shift >= 1)
				{
					lstId.Add((id + shift).ToString());
				}
			}
			return String.Join(",", lstId.ToArray());
		}

		public int[] StrDimToIntDim(string[] sAry)
		{
			List<int> lstInt = new List<int>();
			foreach (string s in sAry)
			{
				if (s != "")
				{
					lstInt.Add(int.Parse(s));
				}
			}
			return lstInt.ToArray();
		}

		string[] ReadStation()
		{
			return File.ReadAllLines(STATION_DATA, SJIS);
		}

		// 地域番号 70 以上はサイマルラジオの地域、それ以外はラジコ☆らじる（0）
		static int GroupOf(string sLine)
		{
			int area = int.Parse(sLine.Split(',')[2]);
			return (area >= SIMUL_AREA_SHIFT) ? area - SIMUL_AREA_SHIFT : 0;
		}

		public int IsGroup(int line)
		{
			int index = 0;
			return IsGroup(line, ref index);
		}

		public int IsGroup(int line, ref int index)
		{
			string[] lines = ReadStation();
			int group = GroupOf(lines[line]);
			index = 0;
			for (int i = 0; i < line; i++)
			{
				if (GroupOf(lines[i]) == group)
				{
					index++;
				}
			}
			return group;
		}

		public int IsLine(int group, int index)
		{
			string[] lines = ReadStation();
			for (int i = 0; i < lines.Length; i++)
			{
				if (GroupOf(lines[i]) == group && index-- == 0)
				{
					return i + 1;
				}
			}
			return 0;
		}

		public void MakeGroupMap(string use)
		{
			lstTitle.Clear();
			lstGroup.Clear();
			lstLine.Clear();
			lstUrl.Clear();
			lstDisp.Clear();
			string[] lines = ReadStation();
			foreach (int id in StrDimToIntDim(use.Split(',')))
			{
				string[] sStr = lines[id - 1].Split(',');
				lstTitle.Add(sStr[0]);
				lstGroup.Add(int.Parse(sStr[2]));
				lstLine.Add(id);
				lstUrl.Add(sStr[1].Contains("://") ? sStr[1] : RADIKO_LIVE + sStr[1]);
				lstDisp.Add(int.Parse(sStr[3]));
			}
		}

		// 使用中の局名を BACKUP_SYS に保存
		public void BackupNoPriset(string use)
		{
			string[] lines = ReadStation();
			StringBuilder sb = new StringBuilder();
			foreach (int id in StrDimToIntDim(use.Split(',')))
			{
				sb.Append(lines[id - 1].Split(',')[0]).Append('\n');
			}
			File.WriteAllText(BACKUP_SYS, sb.ToString(), SJIS);
		}

		// BACKUP_SYS の局名を作り直した STATION_DATA の局IDに戻す
		public void RestoerPriset(string use)
		{
			string[] lines = ReadStation();
			List<string> lstId = new List<string>();
			foreach (string sTitle in File.ReadAllLines(BACKUP_SYS, SJIS))
			{
				int i = Array.FindIndex(lines, s => s.Split(',')[0] == sTitle);
				if (i >= 0)
				{
					lstId.Add((i + 1).ToString());
				}
			}
			SetReg("Use", (lstId.Count > 0) ? String.Join(",", lstId.ToArray()) : use);
		}
	}
}
