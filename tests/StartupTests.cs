using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
	public class StartupTests
	{
		static string[] Seed(string file)
		{
			return File.ReadAllLines(file, Data.SJIS).Skip(1).ToArray();
		}

		[Fact]
		public void FirstStartListsTheAreaThenTheSeedAndOpensTheWindow()
		{
			using (Run r = new Run())
			{
				r.FirstStart(13, "TOKYO");
				string[] radiko = { "TBSラジオ,TBS,13,0", "文化放送,QRR,13,0", "ニッポン放送,LFR,13,0", "interfm,INT,13,0" };
				Assert.Equal(radiko.Concat(Seed(Path.Combine(Run.BIN, "Station2.dat"))), r.Lines("Station.dat"));
				Assert.Equal("1,2,3,4", r.Reg("Use"));
				Assert.Equal("13", r.Reg("UseArea"));
				Assert.Equal(File.ReadLines(Path.Combine(Run.BIN, "Station2.dat"), Data.SJIS).First(), r.Reg("FileDate"));
			}
		}

		[Fact]
		public void LaterStartsFollowTheAreaTheSeedAndMissingServers()
		{
			using (Run r = new Run())
			{
				r.FirstStart(13, "TOKYO");
				r.KillAll();
				// 地域の変更: サイマル局（5: 北海道, 7: 関東）は新しい番号で残る
				r.SetReg("Use", "1,5,7");
				r.Server(27);
				r.Start("midenor.exe");
				Run.Until(() => Run.Window("^MideNor - OSAKA$"));
				Assert.Equal("1,2,3,4,6", r.Reg("Use"));
				Assert.Equal("3", r.Reg("Radiko"));
				r.KillAll();

				// 新しい日付のリスト: 局名で保存し、作り直したリストの番号で復元する
				string seed = Path.Combine(r.Home, "Seed.dat");
				File.WriteAllLines(seed, new[] { "20270101", "東北:あたらしいFM,http://new.example/new.asx,72,1" }.Concat(Seed(Path.Combine(Run.BIN, "Station2.dat"))), Data.SJIS);
				r.SetReg("Use", "1,4,6");
				r.Server(27, seed);
				r.Start("midenor.exe");
				Run.Until(() => Run.Window("^MideNor - OSAKA$"));
				Assert.Equal("1,5,7", r.Reg("Use"));
				Assert.Equal("20270101", r.Reg("FileDate"));
				Assert.Equal("0", r.Reg("CtrlParam1"));
				Assert.False(File.Exists(r.Mur("BackupSys.dat")));
				r.KillAll();

				// サーバーなし: 地域情報を取得できず、窓を開かずに終わる
				r.Port = 1;
				System.Diagnostics.Process p = r.Start("midenor.exe");
				Run.Answer("^MideNor$", "Return");
				Assert.True(p.WaitForExit(20000));
				// テストプロセス自身の Player（HOKKAIDO）の窓は数えない
				Assert.False(Run.Window("^MideNor - (TOKYO|OSAKA)$"));
			}
		}
	}
}
