using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MrLibrary;
using midenor;

namespace Tests
{
	// Program.Main と同じく設定と STATION_DATA を用意して開く Player。引数は Environment の代わりに渡す
	class TestPlayer : Player
	{
		const BindingFlags ANY = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
		public static readonly string[] LINES = { "TBSラジオ,TBS,13,0", "文化放送,QRR,13,0", "北海道:北FM,http://kita.example/k.asx,71,1", "関東:港FM,http://minato.example/m^1,74,2" };
		readonly string[] args;
		bool loaded;

		public TestPlayer(params string[] a)
		{
			args = new[] { "midenor.exe" }.Concat(a).ToArray();
			// Windows の ComboBox は選択が変わると TextChanged も送る（Mono は送らない）
			cmbStation.SelectedIndexChanged += (s, e) => typeof(ComboBox).GetMethod("OnTextChanged", ANY).Invoke(cmbStation, new object[] { e });
		}

		public static mrLib Prepare(string use = "1,2,3,4")
		{
			mrLib m = Data.Station(LINES);
			System.IO.File.Delete(m.EXT_DATA);
			m.InitReg();
			m.SetUse(1, 2, 1, use);
			return m;
		}

		public static TestPlayer Open(params string[] a)
		{
			TestPlayer p = new TestPlayer(a);
			p.Show();
			Pump();
			return p;
		}

		public static void Pump()
		{
			for (int i = 0; i < 10; i++)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		// Windows の Form は Load を一度だけ送る（Mono はハンドルを作り直すたびに送る）
		protected override void OnLoad(EventArgs e)
		{
			if (loaded)
			{
				return;
			}
			loaded = true;
			Set("giArgs", args.Length - Environment.GetCommandLineArgs().Length);
			base.OnLoad(e);
			Set("gsArgs", args);
		}

		public object Get(string name)
		{
			return typeof(Player).GetField(name, ANY).GetValue(this);
		}

		public void Set(string name, object value)
		{
			typeof(Player).GetField(name, ANY).SetValue(this, value);
		}

		public object Call(string name, params object[] a)
		{
			return typeof(Player).GetMethod(name, ANY).Invoke(this, a);
		}

		public T Ctl<T>(string name)
		{
			return (T)Get(name);
		}

		// メディアプレーヤー代替が再生中の URL（停止中は ""）
		public string Media
		{
			get { return Ctl<Control>("axWindowsMediaPlayer1").Text; }
		}

		public bool Key(Keys k)
		{
			Message m = new Message();
			return ProcessCmdKey(ref m, k);
		}

		public Message Send(int msg, IntPtr wParam, IntPtr lParam)
		{
			Message m = Message.Create(Handle, msg, wParam, lParam);
			WndProc(ref m);
			return m;
		}

		public static T Field<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, ANY).GetValue(o);
		}

		// action の中で開くモーダルの画面（型名 type）に、開いたところで act を行う
		public static void WhenOpen(string type, Action<Form> act, Action action)
		{
			Exception error = null;
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
			t.Interval = 200;
			t.Tick += (s, e) =>
			{
				Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && x.GetType().Name == type);
				if (f != null)
				{
					t.Stop();
					try
					{
						act(f);
					}
					catch (Exception ex)
					{
						error = ex;
						f.Close();
					}
				}
			};
			t.Start();
			action();
			t.Dispose();
			if (error != null)
			{
				throw error;
			}
		}

		// MessageBox に answer で答え、その文を返す
		public static string Answer(DialogResult answer, Action action)
		{
			string text = null;
			WhenOpen("MessageBoxForm", f =>
			{
				text = Field<string>(f, "msgbox_text");
				f.Controls.OfType<Button>().First(b => b.Text == answer.ToString()).PerformClick();
			}, action);
			return text;
		}

		// 設定画面を btnTool_Click で開き、act の中で閉じる
		public void Settings(Action<Setting> act)
		{
			WhenOpen("Setting", f => act((Setting)f), () => Call("btnTool_Click", null, EventArgs.Empty));
		}
	}
}
