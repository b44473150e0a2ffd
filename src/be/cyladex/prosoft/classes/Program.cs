/*
 * Starts the desktop application: it shows an optional server-published notice and a splash form,
 * and clears the product's temp folder when no other instance runs. It then creates the shared
 * WorkspaceContext and attaches global exception and exit handlers to it. Next it records the
 * product version. Started with a file argument, it may pass older-format files to an older
 * installed executable, and it opens the main form only if that hand-off did not happen.
 */
using System;
using System.Windows.Forms;

using System.Diagnostics;
using System.Threading;
using be.cyladex.prosoft.forms;
using NBTTABLE;
using System.IO;
using be.cyladex.nbtbase.classes;
using be.cyladex.communication.Interfaces;
using be.cyladex.communication.socket;
using be.cyladex.nbtfile.doip;
using be.cyladex.communication;
using be.cyladex.prosoft.Extensions;
using be.cyladex.prosoft.Classes;

namespace be.cyladex.prosoft.classes
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            ShowS3Message();
            Application.EnableVisualStyles();
            Cursor.Current = Cursors.WaitCursor;

            FormProsoft form = new FormProsoft();
            form.Show();
            Application.DoEvents();

            string pname = Process.GetCurrentProcess().ProcessName;
            int sub = 0;
            // Under the Visual Studio host the process name carries a .vshost suffix. The search
            // then uses the plain name, which does not count this process, so sub adds one for it.
            if (pname.Contains(".vshost"))
            {
                pname = pname.Replace(".vshost", "");
                sub = 1;
            }
            Process[] processes = Process.GetProcessesByName(pname);
            // The product's temp folder is emptied only when this is the sole running instance,
            // and only if the folder already exists.
            if (processes.Length + sub > 1)
            {
            }
            else
            {
                string tempFolder = System.IO.Path.GetTempPath();
                if (Directory.Exists(tempFolder + "\\" + Application.ProductName))
                {
                    Directory.Delete(tempFolder + "\\" + Application.ProductName, true);
                    Directory.CreateDirectory(tempFolder + "\\" + Application.ProductName);
                }
            }
            // The OR keeps the protocols already enabled and adds TLS 1.2.
            System.Net.ServicePointManager.SecurityProtocol |= System.Net.SecurityProtocolType.Tls12;
            // The context must exist before the handlers below run; the exit handler reads it
            // without a null check.
            WorkspaceContext.Current = WorkspaceFactory.CreateNewWorkspaceContext(Application.ProductName);
            Application.ApplicationExit += Application_ApplicationExit;
            Application.ThreadException += Application_ThreadException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            FormMain _main = new FormMain();
            form.Visible = false;
            form.Dispose();
            Cursor.Current = Cursors.Default;
            bool startmain = true;
            try
            {
                string[] sversions = Application.ProductVersion.Split('.');
                for (int i = 0; i < sversions.Length && i < 4; i++)
                    nbtbase.classes.ProsoftClass.Version[i] = int.Parse(sversions[i]);
            }
            catch (System.Exception)
            {
                nbtbase.classes.ProsoftClass.Version = new int[] { 3, 0, 0, 0 };
            }
            if (args.Length > 0)
            {
                string filename = args[0];
                nbtLezer nl = new nbtLezer(((ProsoftWorkspaceContext)WorkspaceContext.Current).WorkFolderService.WorkFolderPath);
                try
                {
                    int[] versions = nl.CheckFileVersion(filename);
                    startmain = true;
                    // A single version number selects the 2.80 executable and version 3.0 the 3.00
                    // one; startmain becomes false only when that launch succeeds.
                    if (versions != null && versions.Length == 1)
                    {
                        startmain = TryOldProsoft(@"\PROSOFT 2.80\PROSOFT280.exe", "\"" + filename + "\"");
                    }
                    else if (versions != null && versions[0] == 3 && versions[1] == 0)
                    {
                        startmain = TryOldProsoft(@"\PROSOFT 3.00\PROSOFT300.exe", "\"" + filename + "\"");
                    }
                }
                finally
                {
                    // The reader is disposed even when the version check throws.
                    nl.Dispose();
                }
            }
            if (startmain)
            {
                _main.ShowForm(args);
            }
        }

        /// <summary>
        /// Logging needs a workspace context, and exception objects that are not Exception
        /// instances are skipped.
        /// </summary>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (WorkspaceContext.Current == null)
                return;

            Exception ex = e.ExceptionObject as Exception;
            if (ex == null)
                return;

            WorkspaceContext.Current.WriteLog(new LogEntry(Origin.Prosoft, "UI", "Prosoft", string.Format("Unhandled exception occured in program. {0}", ex.Message), ex.StackTrace, EventLogEntryType.Error));
        }

        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            if (WorkspaceContext.Current == null)
                return;

            WorkspaceContext.Current.WriteLog(new LogEntry(Origin.Prosoft, "UI", "Prosoft", string.Format("Unhandled exception occured in program. {0}", e.Exception.Message), e.Exception.StackTrace, EventLogEntryType.Error));
        }

        static void Application_ApplicationExit(object sender, EventArgs e)
        {
            if (!WorkspaceContext.Current.IsDisposed)
                WorkspaceContext.Current.Dispose();
        }

        /// <summary>
        /// Looks for the executable under the parent of the startup folder, e.g. startup
        /// C:\Apps\Prosoft gives C:\Apps\PROSOFT 2.80\PROSOFT280.exe. It returns true (start the
        /// main form) when the launch throws and false when it succeeds.
        /// </summary>
        static bool TryOldProsoft(string prosoftPath, string filename)
        {

            try
            {
                string path = Application.StartupPath;
                path = path.Substring(0, path.LastIndexOf('\\'));
                Process.Start(path + prosoftPath, filename);
            }
            catch (System.Exception)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Lists the versions with a dot after each, e.g. 3 and 1 give 3.1. with a trailing dot.
        /// </summary>
        private static void ShowFileDetails(int[] versions, string filename)
        {
            string msg = "File: " + filename + "\r\nFile version: ";
            for (int i = 0; i < versions.Length; i++)
            {
                msg += versions[i].ToString() + ".";
            }
            MessageBox.Show(msg);
        }

        private static void ShowS3Message()
        {
            string CyladexInfoMessageServerProtocol = System.Configuration.ConfigurationManager.AppSettings["CyladexInfoMessageServerProtocol"];
            string CyladexInfoMessageServerBaseAdress = System.Configuration.ConfigurationManager.AppSettings["CyladexInfoMessageServerBaseAdress"];
            string CyladexInfoMessageServerResourceAdress = System.Configuration.ConfigurationManager.AppSettings["CyladexInfoMessageServerResourceAdress"];

            var webClient = new System.Net.WebClient();
            string url = string.Format("{0}://{1}/{2}prosoft-{3}", CyladexInfoMessageServerProtocol, CyladexInfoMessageServerBaseAdress, CyladexInfoMessageServerResourceAdress, Application.ProductVersion.Replace(".", "-") + ".txt");
            try
            {
                string message = System.Text.Encoding.Default.GetString(webClient.DownloadData(url));
                MessageBox.Show(message);
            }
            catch (System.Exception) { }
        }
    }
}
