using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
	// bin/ のプログラムを子プロセスとして、一時 HOME と代替サーバーで起動する
	class Run : IDisposable
	{
		public static readonly string BIN = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "bin"));
		public readonly string Home = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
		public int Port = FreePort();
		Process server;

		public string Mur(string file)
		{
			return Path.Combine(Home, ".config", "CyteVex", "MideNor", file);
		}

		static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		public void Server(int area, string seed = "")
		{
			if (server != null && !server.HasExited)
			{
				server.Kill();
				server.WaitForExit();
			}
			server = Start("RadioServer.exe", Port + " " + area + " " + seed);
			server.StandardOutput.ReadLine();
		}

		public Process Start(string exe, string args = "")
		{
			ProcessStartInfo psi = new ProcessStartInfo("mono", exe + " " + args);
			psi.UseShellExecute = false;
			psi.WorkingDirectory = BIN;
			psi.RedirectStandardOutput = true;
			psi.EnvironmentVariables["HOME"] = Home;
			psi.EnvironmentVariables["MONO_IOMAP"] = "all";
			psi.EnvironmentVariables["http_proxy"] = "http://127.0.0.1:" + Port;
			return Process.Start(psi);
		}

		public static void Until(Func<bool> done, int seconds = 40)
		{
			for (int i = 0; i < seconds * 5 && !done(); i++)
			{
				Thread.Sleep(200);
			}
			Assert.True(done());
		}

		// コマンドを実行し、その標準出力を返す
		public static string Tool(string file, string args)
		{
			ProcessStartInfo psi = new ProcessStartInfo(file, args);
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			Process p = Process.Start(psi);
			string s = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return s;
		}

		public static string Xdo(string args)
		{
			return Tool("xdotool", args).Trim();
		}

		public static bool Window(string name)
		{
			return Xdo("search --onlyvisible --name \"" + name + "\"") != "";
		}

		// 名前が一致するウィンドウが出たらキーを送る（メッセージボックスの応答）
		public static void Answer(string name, string key)
		{
			Until(() => Window(name));
			Thread.Sleep(700);
			Xdo("key " + key);
		}

		// 名前が name の窓（ボタンなど）の中央をクリックする。同名が複数あれば最前面のもの
		public static void Click(string name)
		{
			Match m = null;
			Until(() => (m = Regex.Match(Tool("xwininfo", "-root -tree"), "\"" + name + @""": \([^)]*\)\s+(\d+)x(\d+)\S*\s+\+(-?\d+)\+(-?\d+)")).Success);
			Func<int, int> at = i => int.Parse(m.Groups[i].Value);
			Xdo(String.Format("mousemove {0} {1} click 1", at(3) + at(1) / 2, at(4) + at(2) / 2));
			Thread.Sleep(500);
		}

		// 最初の起動: 設定初期化のメッセージに OK で答え、プレーヤーの窓が開くまで待つ
		public void FirstStart(int area, string title)
		{
			Server(area);
			Start("midenor.exe");
			Answer("^MideNor$", "Return");
			Until(() => Window("^MideNor - " + title + "$"));
		}

		string RegFile
		{
			get { return Path.Combine(Home, ".mono", "registry", "CurrentUser", "software", "cytevex", "midenor", "values.xml"); }
		}

		public string Reg(string name)
		{
			return XDocument.Load(RegFile).Root.Elements().First(e => (string)e.Attribute("name") == name).Value;
		}

		public void SetReg(string name, string value)
		{
			XDocument doc = XDocument.Load(RegFile);
			doc.Root.Elements().First(e => (string)e.Attribute("name") == name).Value = value;
			doc.Save(RegFile);
		}

		public string[] Lines(string file)
		{
			return File.ReadAllLines(Mur(file), Data.SJIS);
		}

		// この HOME で動いているプロセス（子が起動したものも）で、コマンドラインに exe を含むもの
		public Process[] Procs(string exe)
		{
			return Directory.GetDirectories("/proc").Where(d => Path.GetFileName(d).All(char.IsDigit)).Where(d =>
			{
				try
				{
					return File.ReadAllText(Path.Combine(d, "environ")).Split('\0').Contains("HOME=" + Home) && File.ReadAllText(Path.Combine(d, "cmdline")).Contains(exe);
				}
				catch (Exception)
				{
					return false;
				}
			}).Select(d => Process.GetProcessById(int.Parse(Path.GetFileName(d)))).ToArray();
		}

		public void KillAll()
		{
			// 孫プロセス（mrctrl2 や Launcher が起動した midenor）は init が回収するまで残る。
			// 残ったものは Launcher の GetProcesses を落とすので、消えるまで待つ
			Process[] procs = Procs("");
			foreach (Process p in procs)
			{
				p.Kill();
			}
			Until(() => procs.All(p => !Directory.Exists("/proc/" + p.Id)), 20);
		}

		public void Dispose()
		{
			KillAll();
			server = null;
		}
	}
}
