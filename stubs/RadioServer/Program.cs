// Stand-in for the servers that midenor's Program.Main asks at start-up, which can't be
// reached here: the radio site's area lookup (/area/) and station lists
// (/v2/station/list/JP<n>.xml), and the simul-radio list at mrLib.STATION_WEB. The player
// reaches it as its HTTP proxy (http_proxy=http://127.0.0.1:PORT), so each request line
// holds the full URL.
// Usage: RadioServer.exe [port=8089] [area=13] [seed file=Station2.dat beside this exe]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace RadioServer
{
	static class Program
	{
		const string LIST_URL = "http://radiko.jp/v2/station/list/JP";

		// 地域ごとの放送局（id, 局名）
		static readonly Dictionary<int, string[]> STATIONS = new Dictionary<int, string[]>
		{
			{ 13, new string[] { "TBS", "TBSラジオ", "QRR", "文化放送", "LFR", "ニッポン放送", "INT", "interfm" } },
			{ 27, new string[] { "ABC", "ABCラジオ", "MBS", "MBSラジオ", "OBC", "ラジオ大阪" } },
		};

		static void Main(string[] args)
		{
			int port = (args.Length > 0) ? int.Parse(args[0]) : 8089;
			int area = (args.Length > 1) ? int.Parse(args[1]) : 13;
			string seed = (args.Length > 2) ? args[2] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Station2.dat");
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Console.WriteLine("RadioServer 127.0.0.1:{0} area JP{1} seed {2}", port, area, seed);
			while (true)
			{
				using (TcpClient client = listener.AcceptTcpClient())
				using (NetworkStream ns = client.GetStream())
				{
					StreamReader reader = new StreamReader(ns, Encoding.ASCII);
					string[] request = (reader.ReadLine() ?? "").Split(' ');
					while (!String.IsNullOrEmpty(reader.ReadLine()))
					{
					}
					string url = (request.Length > 1) ? request[1] : "";
					Console.WriteLine(url);
					Answer(ns, url, area, seed);
				}
			}
		}

		static void Answer(Stream ns, string url, int area, string seed)
		{
			byte[] body = null;
			int n;
			if (url == "http://radiko.jp/area/")
			{
				body = Encoding.UTF8.GetBytes(String.Format("document.write('<span class=\"JP{0}\">JAPAN</span>');", area));
			}
			else if (url.StartsWith(LIST_URL) && url.EndsWith(".xml")
				&& int.TryParse(url.Substring(LIST_URL.Length, url.Length - LIST_URL.Length - 4), out n) && STATIONS.ContainsKey(n))
			{
				StringBuilder sb = new StringBuilder(String.Format("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<stations area_id=\"JP{0}\">\n", n));
				string[] table = STATIONS[n];
				for (int i = 0; i < table.Length; i += 2)
				{
					sb.AppendFormat("<station><id>{0}</id><name>{1}</name></station>\n", table[i], table[i + 1]);
				}
				body = Encoding.UTF8.GetBytes(sb.Append("</stations>\n").ToString());
			}
			else if (url == new MrLibrary.mrLib().STATION_WEB && File.Exists(seed))
			{
				body = File.ReadAllBytes(seed);
			}
			string head = (body != null) ? "200 OK" : "404 Not Found";
			body = body ?? Encoding.ASCII.GetBytes("Not Found");
			byte[] header = Encoding.ASCII.GetBytes(String.Format("HTTP/1.1 {0}\r\nContent-Length: {1}\r\nConnection: close\r\n\r\n", head, body.Length));
			ns.Write(header, 0, header.Length);
			ns.Write(body, 0, body.Length);
		}
	}
}
