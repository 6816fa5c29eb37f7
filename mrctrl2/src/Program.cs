using System;
using MrLibrary;
using System.Windows.Forms;

namespace mrctrl2
{
   internal static class Program
   {
      /// <summary>
      /// アプリケーションのメイン エントリ ポイントです。
      /// </summary>
      [STAThread]
      private static void Main()
      {
	 mrLib mr = new mrLib();

	 string[] args = System.Environment.GetCommandLineArgs();
	 int argc = 0;
	 string ctrlParam1 = mr.GetCtrlParam1();
	 DialogResult result;

	 foreach(string s in args) {
	    argc++;
	 }

         // GetCommandLineArgs puts the executable path at index 0, so args[1] is the first real
         // argument; "1" here only matters when a forced reset (CTRL_INIT) is not already pending.
         if (ctrlParam1 != mr.CTRL_INIT && argc>1 && args[1]=="1") {
	    ctrlParam1 = mr.CTRL_QUERY;
	 }

	 // A missing registry key or a pending CTRL_INIT skips the question and always resets.
	 if (!mr.CheckRegKey() || ctrlParam1==mr.CTRL_INIT) {
	    MessageBox.Show("仕様変更のため設定を初期化します。", "MideNor");
	    mr.InitReg();
	    mr.SetCtrlParam1(mr.CTRL_NONE);
	 } else {
	    // Button2 makes "No" the default, so pressing Enter keeps the settings.
	    result = MessageBox.Show("設定を初期化しますか？",
	                             "MideNor",
				     MessageBoxButtons.YesNo,
				     MessageBoxIcon.Question,
				     MessageBoxDefaultButton.Button2);
	    if (result==DialogResult.Yes) {
	       mr.InitReg();
	       mr.SetCtrlParam1(mr.CTRL_NONE);
	    } else {
	       mr.SetCtrlParam1(mr.CTRL_MODIFY);
	    }
	 }

	 // Relative path, so it resolves against the current working directory.
	 System.Diagnostics.Process.Start(@"midenor.exe");
      }
   }
}
