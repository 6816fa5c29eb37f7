using MrLibrary;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Net;
using System.Text;


namespace midenor
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            string USR_PATH = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CyteVex\\");
            string MUR_PATH = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CyteVex\\MideNor\\");
            mrLib mrlib = new mrLib();
            ////////////////////////////////////////////////////////////////////////
            Mutex mainMutex = new Mutex(false, "midenor-main");
            if (mainMutex.WaitOne(0, false) == false)
            {
                return; 
            }
            if (!Directory.Exists(USR_PATH)) { Directory.CreateDirectory(USR_PATH); }
            if (!Directory.Exists(MUR_PATH)) { Directory.CreateDirectory(MUR_PATH); }
            if (!mrlib.CheckRegKey())
            {
                MessageBox.Show("仕様変更のため設定を初期化します。", "MideNor");
                mrlib.InitReg();
                mrlib.SetCtrlParam1(mrlib.CTRL_NONE);
            }
            string ctrlparam1 = mrlib.GetCtrlParam1();
            string strproc = "";
            string strmsg = "";
            bool errflg = false;
            bool proctest = false;
            bool backflg = false;
            if (File.Exists(mrlib.STATION_TEST)) { proctest = errflg = true; }
            ////////////////////////////////////////////////////////////////////////
            // 放送局リストの更新確認
            if (!errflg && !proctest)
            {
                try
                {
                    //放送局リストの取得
                    System.Net.WebClient wc2 = new System.Net.WebClient();
                    wc2.DownloadFile(mrlib.STATION_WEB, mrlib.STATION_SEED);
                    wc2.Dispose();

                    StreamReader stationsr2 = new StreamReader(mrlib.STATION_SEED, Encoding.GetEncoding("Shift_JIS"));
                    string strdate = stationsr2.ReadLine().TrimEnd('\n');
                    strproc = stationsr2.ReadToEnd();
                    stationsr2.Close();
                    if (strdate.CompareTo(mrlib.GetFileDate()) > 0)
                    {
                        mrlib.SetFileDate(strdate);
                        ctrlparam1 = mrlib.CTRL_MODIFY;
                        strmsg = "サイマルラジオ：更新";
                    }
                    else
                    {
                        strmsg = "サイマルラジオ：変更なし";
                    }
                }
                catch (System.Net.WebException we)
                {
                    errflg = true;
                }
            }
            if (errflg)
            {
                if (!proctest)
                {
                    if (File.Exists(mrlib.STATION_SEED))
                    {
                        StreamReader stationsr2 = new StreamReader(mrlib.STATION_SEED, Encoding.GetEncoding("Shift_JIS"));
                        stationsr2.ReadLine();
                        strproc = stationsr2.ReadToEnd();
                        stationsr2.Close();
                        strmsg = "サイマルラジオ：既存データ";
                    }
                    else
                    {
                        StreamReader stationsr2 = new StreamReader("Station2.dat", Encoding.GetEncoding("Shift_JIS"));
                        stationsr2.ReadLine();
                        strproc = stationsr2.ReadToEnd();
                        stationsr2.Close();
                        strmsg = "サイマルラジオ：初期データ";
                    }
                }
                else
                {
                    StreamReader stationsr2 = new StreamReader(mrlib.STATION_TEST, Encoding.GetEncoding("Shift_JIS"));
                    stationsr2.ReadLine();
                    strproc = stationsr2.ReadToEnd();
                    stationsr2.Close();
                    ctrlparam1 = mrlib.CTRL_MODIFY;
                    strmsg = "サイマルラジオ：テストデータ";
                    backflg = true;
                }
            }
            ////////////////////////////////////////////////////////////////////////
            // 放送局使用中リストのバックアップ
            string fileold = mrlib.GetUse();
            bool sysflg = System.IO.File.Exists(mrlib.STATION_DATA);
            if (sysflg)
            {
                if (ctrlparam1 != mrlib.CTRL_NONE)
                {
                    if (ctrlparam1 == mrlib.CTRL_MODIFY && fileold != "")
                    {
                        mrlib.BackupNoPriset(fileold);
                        backflg = true;
                    }
                    if (ctrlparam1 == mrlib.CTRL_QUERY)
                    {
                        DialogResult dr = MessageBox.Show("設定を初期化しますか？", "MideNor", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                        if (dr == DialogResult.Yes)
                        {
                            mrlib.InitReg();
                            mrlib.SetCtrlParam1(mrlib.CTRL_NONE);
                            fileold = mrlib.GetUse();
                        }
                        else
                        {
                            mrlib.BackupNoPriset(fileold);
                            backflg = true;
                        }
                    }
                    if (ctrlparam1 == mrlib.CTRL_INIT)
                    {
                        MessageBox.Show("仕様変更のため設定を初期化します。", "MideNor");
                        mrlib.InitReg();
                        mrlib.SetCtrlParam1(mrlib.CTRL_NONE);
                    }
                }
            } else {
                mrlib.InitReg();
                mrlib.SetCtrlParam1(mrlib.CTRL_NONE);
            }
            ////////////////////////////////////////////////////////////////////////
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            int usearea, nowarea;
            usearea = mrlib.GetUseArea();
            nowarea = 0;
            ////////////////////////////////////////////////////////////////////////
            Splash spl = new Splash();
            spl.Show();
            try{
                spl.label1.Text = "地域情報取得中";
                Thread.Sleep(300);
                WebClient wc = new WebClient();
                System.IO.Stream st = wc.OpenRead("http://radiko.jp/area/");
                Encoding enc = Encoding.GetEncoding("UTF-8");
                StreamReader sr = new StreamReader(st, enc);
                string text = sr.ReadToEnd();
                sr.Close();
                st.Close();
                string[] areastr = text.Split('"');
                areastr[1] = areastr[1].Remove(0, 2);
                if (!int.TryParse(areastr[1], out nowarea))
                {
                    nowarea = 0;
                }
            }catch(Exception we){
                MessageBox.Show("地域情報を取得できませんでした。", "MideNor");
                return;
            }
            ////////////////////////////////////////////////////////////////////////
            if (usearea != nowarea || backflg || !sysflg)
            {
                if (usearea == -1) { mrlib.InitUse(); }
                try{
                    spl.label1.Text = "放送局名取得中";
                    Thread.Sleep(1000);
                    string url = "http://radiko.jp/v2/station/list/JP" + nowarea.ToString() + ".xml";
                    System.Net.WebClient wc = new System.Net.WebClient();
                    System.IO.Stream stream = wc.OpenRead(url);
                    System.Text.Encoding enc = System.Text.Encoding.GetEncoding("UTF-8");
                    System.IO.StreamReader streamReader = new System.IO.StreamReader(stream, enc);
                    string text = streamReader.ReadToEnd();
                    streamReader.Close();
                    stream.Close();

                    int usenum = 0;
                    string strstationrow = "";
                    int indexname1 = 0;
                    int indexname2 = 0;
                    int indexid1, indexid2;
                    while (indexname1 != -1 && indexname2 != -1)
                    {
                        indexname1 = text.IndexOf("<name>");
                        indexname2 = text.IndexOf("</name>");
                        if (indexname1 != -1 && indexname2 != -1)
                        {
                            strstationrow = strstationrow + text.Substring(indexname1 + 6, indexname2 - (indexname1 + 6)) + ",";
                            indexid1 = text.IndexOf("<id>") + 4;
                            indexid2 = text.IndexOf("</id>");
                            strstationrow = strstationrow + text.Substring(indexid1, indexid2 - indexid1) + ",";
                            strstationrow = strstationrow + nowarea.ToString() + ",0";
                            strstationrow += '\n';
                            text = text.Remove(0, indexname2 + 7);
                            ++usenum;
                        }
                    }
                    
                    spl.label1.Text = "放送局データ作成中";
                    Thread.Sleep(1000);
                    string strdata = strstationrow + strproc;
                    spl.label1.Text = strmsg;
                    Thread.Sleep(1000);
                    System.IO.File.WriteAllText(mrlib.STATION_DATA, strdata, System.Text.Encoding.GetEncoding("Shift_JIS"));
                    spl.label1.Text = "放送局インデックス設定中";
                    Thread.Sleep(1000);
                    string useold = mrlib.GetUse();
                    int useradiko = mrlib.GetUseRadiko();
                    if (useradiko>0) {
                        useold = mrlib.EditUse(useold, useradiko * -1, mrlib.GetRadiko() * -1);
                    }
                    string usenew = mrlib.EditUse(useold, usenum, usenum);
                    mrlib.SetUse(nowarea, usenum, useradiko, usenew);
                }catch(Exception we){
	                MessageBox.Show("予期しないエラーが発生しました。", "MideNor");
	                return;
                }
            }
            spl.Close();
            if (sysflg && File.Exists(mrlib.BACKUP_SYS))
            {
                mrlib.RestoerPriset(fileold);
                mrlib.SetCtrlParam1(mrlib.CTRL_NONE);
                File.Delete(mrlib.BACKUP_SYS);
            }
            Application.Run(new Player());
            GC.KeepAlive(mainMutex);
        }
    }
}
