using System.IO;
using System.Text;
using MrLibrary;

namespace Tests
{
	// テスト用の放送局データと設定（テストプロセスの HOME は一時フォルダ）
	static class Data
	{
		public const string REG_KEY = "Software\\CyteVex\\MideNor";
		public static readonly Encoding SJIS = Encoding.GetEncoding("Shift_JIS");

		public static mrLib Station(params string[] lines)
		{
			mrLib m = new mrLib();
			Directory.CreateDirectory(Path.GetDirectoryName(m.STATION_DATA));
			File.WriteAllLines(m.STATION_DATA, lines, SJIS);
			return m;
		}
	}
}
