/*
 * Forwards this launcher's command-line arguments to a program named midenor. If a process with
 * that name is already running, the arguments are joined and sent to its main window as one
 * WM_COPYDATA message. Otherwise the arguments are quoted and used to start midenor.exe.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Launcher
{
    static class Program
    {

        /// <summary>
        /// Matches the native layout that WM_COPYDATA expects in lParam; lpData is marshalled as a
        /// pointer to an ANSI string.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct COPYDATASTRUCT
        {
            public int dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }
        [DllImport("User32.dll")] public static extern int SendMessage(int hWnd, int Msg, int wParam, ref COPYDATASTRUCT lParam);
        public const int WM_COPYDATA = 0x004A;

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Element 0 is this launcher's own path, so both joining loops start at index 1.
            string [] args = Environment.GetCommandLineArgs();
            Process[] processes = Process.GetProcesses();
            bool launched = false;
            
            foreach(Process process in processes)
            {
                // The first process named midenor counts as the running instance, even with
                // nothing to send, so a second copy is never started while one exists.
                if(process.ProcessName == "midenor")
                {
                    launched = true;
                    
                    if (args.Length <= 1)
                        break;
                    
                    string cmdline = "";
                    // Arguments are joined without quotes, for example a and b become "a b " and
                    // then "a b" after Trim.
                    for (int i=1; i<args.Length; i++)
                        cmdline += args[i] + " ";

                    IntPtr pTo = process.MainWindowHandle;
                    string tdata = cmdline.Trim();

                    COPYDATASTRUCT cds;
                    cds.dwData = 0;
                    cds.lpData = tdata;
                    cds.cbData = tdata.Length * 2;

                    // SendMessage waits until the target window has handled the message, so the
                    // string stays valid while it is read.
                    SendMessage((int)pTo, Program.WM_COPYDATA, 0, ref cds); 

                    break;
                }
            }

            // When no instance is running and there are no arguments, nothing is started.
            if(!launched && args.Length > 1)
            {
                string cmdline = "";
                for (int i=1; i<args.Length; i++)
                    cmdline += "\"" + args[i] + "\" ";
                Process.Start("midenor.exe", cmdline.Trim());
            }
        }
    }
}
