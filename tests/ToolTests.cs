using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
	public class ToolTests
	{
		[Fact]
		public void ResetFromTheDialogThroughMrctrl2()
		{
			using (Run r = new Run())
			{
				r.FirstStart(13, "TOKYO");
				Process player = r.Procs("midenor.exe").Single();
				Run.Click("設定");
				Run.Click("設定を初期化する");
				Run.Click("設定");
				Assert.True(player.WaitForExit(20000));
				// mrctrl2: 設定を初期化しますか？ No（既定）→ CTRL_MODIFY、選局を保存して復元する
				Run.Click("No");
				Run.Until(() => Run.Window("^MideNor - TOKYO$"));
				Assert.Equal("0", r.Reg("CtrlParam1"));
				Assert.Equal("1,2,3,4", r.Reg("Use"));
				Assert.False(File.Exists(r.Mur("BackupSys.dat")));
				r.KillAll();

				// Yes: 初期化（InitReg、CTRL_NONE）
				r.SetReg("Use", "2");
				r.Server(13);
				r.Start("mrctrl2.exe");
				Run.Click("Yes");
				Run.Until(() => Run.Window("^MideNor - TOKYO$"));
				Assert.Equal("1,2,3,4", r.Reg("Use"));
				r.KillAll();

				// 初期化の保留（CTRL_INIT）と設定なしは、尋ねずに初期化する
				foreach (bool noKey in new[] { false, true })
				{
					r.SetReg("Use", "2");
					r.SetReg("CtrlParam1", "2");
					if (noKey)
					{
						Directory.Delete(Path.Combine(r.Home, ".mono"), true);
					}
					r.Server(13);
					r.Start("mrctrl2.exe");
					Run.Click("OK");
					Run.Until(() => Run.Window("^MideNor - TOKYO$"));
					Assert.Equal("0", r.Reg("CtrlParam1"));
					Assert.Equal("1,2,3,4", r.Reg("Use"));
					r.KillAll();
				}
			}
		}

		[Fact]
		public void LauncherStartsThePlayerWithTheStation()
		{
			using (Run r = new Run())
			{
				r.FirstStart(13, "TOKYO");
				r.KillAll();
				r.Server(13);
				Assert.True(r.Start("Launcher.exe").WaitForExit(10000));
				Assert.Empty(r.Procs("midenor.exe"));
				Assert.True(r.Start("Launcher.exe", "文化放送").WaitForExit(10000));
				Run.Until(() => Run.Window("^MideNor - TOKYO$"));
				Process player = r.Procs("midenor.exe").Single();
				Assert.EndsWith("midenor.exe\0文化放送\0", File.ReadAllText("/proc/" + player.Id + "/cmdline"));
				Assert.False(Run.Window("^MideNor$"));
				// 空白を含む局名は一つの引数のまま渡る
				r.KillAll();
				r.Server(13);
				Assert.True(r.Start("Launcher.exe", "\"文化 放送\"").WaitForExit(10000));
				Run.Until(() => r.Procs("midenor.exe").Length == 1);
				Assert.EndsWith("midenor.exe\0文化 放送\0", File.ReadAllText("/proc/" + r.Procs("midenor.exe").Single().Id + "/cmdline"));
			}
		}
	}
}
