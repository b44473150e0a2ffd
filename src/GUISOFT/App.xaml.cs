/*
 * Starts the GUI+ client. The startup handler reads command-line switches, shows a splash window,
 * archives the previous log, then loads a GuiTable from either the control-tower reader or
 * settings.ini plus the GUI data file. The table's skin number picks which main window class is
 * built. That window gets the table and is initialised; outside control-tower mode it also
 * receives the first video doorphone and the SIP configurator parsed from settings.ini. Parsing
 * settings.ini fills the shared config field and the IP address handed to the XML reader, and adds
 * locally listed phones to the first installation. Any exception escaping startup goes to
 * handleException, which logs, informs the user and stops or shuts down.
 */
namespace GUISOFT
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Net.Sockets;
    using System.IO;
    using GUISOFT.Classes;
    using GUISOFT.Windows;
    using Cyladex.SmartLogic;
    using ttsip.Common;
    using System.Net.NetworkInformation;
    using System.Reflection;
    using ttsip.Builder;
    using be.cyladex.logger;

    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        #region fields
        /// <summary>
        /// Becomes true only when the -noexit switch is passed; nothing in this class reads it
        /// afterwards.
        /// </summary>
        public static bool NO_EXIT = false;
        /// <summary>
        /// Defaults to the machine-wide common application data folder; the -f switch replaces it
        /// with the argument that follows.
        /// </summary>
        public static string STORE_DIR = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
        /// <summary>
        /// Filled only while parsing the TTSIP section of settings.ini, so it stays null when that
        /// section is absent or unusable, and always in control-tower mode.
        /// </summary>
        private SIPConfigurator config;
        /// <summary>
        /// Stays null until a skin window is built; handleException uses that to choose between
        /// stopping the window and shutting the application down.
        /// </summary>
        private GuiWindow mainWindow = null;
        #endregion

        #region Constructors
        public App()
            : base()
        {

        }
        #endregion

        #region DefaultCode
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // The workspace context is set before any argument is parsed or any data is read.
            WorkspaceContext.Current = WorkSpaceContextFactory.GetWorkSpaceContext(15105);
            bool controltower = false;
            if (e.Args != null)
            {
                // Switches are matched exactly and case-sensitively; unknown arguments are
                // ignored.
                for (int i = 0; i < e.Args.Length; i++)
                {
                    if (e.Args[i].Equals("-noexit"))
                    {
                        NO_EXIT = true;
                    }

                    if (e.Args[i].Equals("-f"))
                    {
                        // When -f is the last argument, reading i + 1 throws
                        // IndexOutOfRangeException, which is swallowed, leaving STORE_DIR and the
                        // index unchanged; otherwise i is advanced so the path is not itself
                        // tested as a switch.
                        try
                        {
                            STORE_DIR = e.Args[i + 1];
                            i++;
                        }
                        catch (Exception)
                        {
                            //do nothing
                        }
                    }

                    if (e.Args[i].Equals("-ct"))
                    {
                        controltower = true;
                    }
                }
            }

            try
            {
                SplashWindow win = new SplashWindow();
                win.Show();

                // GuiLog.log is looked up relative to the current working directory, but the
                // archive folder is logfiles one level above the executable's directory; the old
                // log is moved there with a yyyy-MM-dd-HH-mm-ss-fff timestamp appended to its
                // name.
                FileInfo fi = new FileInfo("GuiLog.log");
                if (fi.Exists)
                {
                    DirectoryInfo dir = new FileInfo(Assembly.GetExecutingAssembly().Location).Directory;

                    if (!Directory.Exists(dir.FullName + @"\..\logfiles"))
                    {
                        Directory.CreateDirectory(dir.FullName + @"\..\logfiles");
                    }

                    fi.MoveTo(dir.FullName + @"\..\logfiles\GuiLog" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff") + ".log");
                }

                GuiTable table;
                if (controltower)
                {
                    table = ReadControlTowerData();
                }
                else
                {
                    table = ReadGuiData();
                }

                // A null table means the reader has already shown an error, set the exit code and
                // requested shutdown, so nothing more happens here.
                if (table != null)
                {
                    // An empty configuration ends startup with exit code 1 after closing the
                    // splash.
                    if (!table.HasItems())
                    {
                        MessageBox.Show("No items are added to this GUI+ configuration. Please add " +
                            "at least on item in GUISOFT.\nGUI+ will now close");
                        win.Close();
                        Environment.ExitCode = 1;
                        return;
                    }

                    // Skins 2 and 3 select the two satin-black windows; every other value,
                    // including 0 or unknown numbers, falls back to the classic window.
                    switch (table.mSkin)
                    {
                        case 2: mainWindow = new GUISOFT.Windows.SatinBlackWindow();
                            break;
                        case 3: mainWindow = new GUISOFT.Windows.MultiGUI_SatinBlackWindow();
                            break;
                        default: mainWindow = new GUISOFT.Windows.ClassicWindow();
                            break;
                    }
                    
                    Application.Current.MainWindow = mainWindow;
                    mainWindow.mTable = table;
                    mainWindow.Initialize();

                    // Control-tower mode skips doorphone selection and SIP registration; otherwise
                    // config can still be null here if settings.ini had no usable TTSIP line.
                    if (!controltower)
                    {
                        mainWindow.SetFirstmVideoDoorphone();
                        mainWindow.RegisterSIPAccount(config);
                    }
                    
                    win.Close();
                    PowerSaveUtilities.AllowStandby(true);
                    // ShowDialog blocks until the main window closes, so the startup handler only
                    // returns once the session ends.
                    mainWindow.ShowDialog();
                }

            }
            catch (Win32Exception ex)
            {
                handleException(ex, "A Win32 Exception has occured in GUISOFT. GUISOFT will be closed");
                
            }
            catch (Exception ex)
            {
                handleException(ex, "A managed Exception has occured in GUISOFT. GUISOFT will be closed");
            }
            catch
            {
                // Catches anything not derived from Exception; passing null makes handleException
                // log "Exception is null".
                handleException(null, "An unmanaged Exception has occured in GUISOFT. GUISOFT will be closed");
            }
        }
        #endregion

        /// <summary>
        /// Each phase is isolated: failures while logging or showing the message box are swallowed,
        /// so the final stop or shutdown step still runs.
        /// </summary>
        private void handleException(Exception ex, string message)
        {
            try
            {
                TTLogger.Log(" ");
                TTLogger.Log(" ");
                TTLogger.Log("BEGIN ERROR MESSAGE");

                if (ex == null)
                    TTLogger.Log("Exception is null");
                else
                {
                    if (ex.Message != null)
                        TTLogger.Log(ex.Message);
                    else
                        TTLogger.Log("Exception message is null");

                    if (ex.StackTrace != null)
                        TTLogger.Log(ex.StackTrace);
                    else
                        TTLogger.Log("stacktrace is null");
                    
                }

                TTLogger.Log("END ERROR MESSAGE");
                TTLogger.Log(" ");
                TTLogger.Log(" ");
            }
            catch
            {}

            try
            {
                MessageBox.Show(message);
            }
            catch
            {}

            // With a main window, its Stop method ends the session; before one exists, exit code 1
            // is set and the application is shut down directly.
            if (mainWindow != null)
                mainWindow.Stop();
            else
            {
                Environment.ExitCode = 1;
                Application.Current.Shutdown();
            }
        }

        #region Data reading
        /// <summary>
        /// On success both reference lists are built before the table is returned; on failure the
        /// user is told, exit code 1 is set, shutdown is requested and null is returned.
        /// </summary>
        private GuiTable ReadControlTowerData()
        {
            CTXmlReader reader = new CTXmlReader();

            GuiTable return_value = reader.Read();

            if (return_value == null)
            {
                MessageBox.Show("Failed to read the Data for this Control Tower",
                    "CYLADEX Domotics systems", MessageBoxButton.OK, MessageBoxImage.Hand);
                Environment.ExitCode = 1;
                Application.Current.Shutdown();
                return null;
            }
            else
            {
                return_value.BuildReferenceList();
                return_value.BuildIconReferenceList();
                return return_value;
            }
        }

        /// <summary>
        /// settings.ini sits in the parent of the executable's folder, and that folder's own name
        /// selects this GUI's line. Expected layout: a TT-delimited block of name;ip lines, an
        /// optional TTSIP-delimited block of host;port;domain;account;password lines, then an
        /// optional TTPHONE block. Any exception while reading it is swallowed, keeping whatever
        /// was parsed up to that point.
        /// </summary>
        private GuiTable ReadGuiData()
        {
            string ipAddress = null;
            List<TTVideoDoorPhone> phones = null;

            try
            {
                DirectoryInfo dir = new FileInfo(Assembly.GetExecutingAssembly().Location).Directory;

                string guiname = dir.Name;
                DirectoryInfo parent = dir.Parent;

                if (File.Exists(parent.FullName + @"\settings.ini"))
                {
                    string[] lines = File.ReadAllLines(parent.FullName + @"\settings.ini");

                    int line_number = 0;

                    // The file must start with TT; otherwise no IP, SIP or phone data is read.
                    if (lines[line_number].Equals("TT"))
                    {
                        line_number++;
                        // Reading stops at the next TT line; if there is none, the index runs past
                        // the end and the outer catch abandons the rest of settings.ini, leaving
                        // phones null.
                        while (!lines[line_number].Equals("TT"))
                        {
                            try
                            {
                                string[] parts = lines[line_number].Split(new char[] { ';' });
                                // When several lines match this GUI's name, the last one's address
                                // is kept; lines without a second field are skipped.
                                if (parts[0].Equals(guiname))
                                    ipAddress = parts[1];
                            }
                            catch (Exception)
                            {
                                //do nothing
                            }
                            line_number++;
                        }
                        if (lines[line_number].Equals("TT"))
                        {
                            line_number++;
                        }

                        #region ttsip
                        if (line_number < lines.Length)
                        {
                            if (lines[line_number].Equals("TTSIP"))
                            {
                                line_number++;
                                while (!lines[line_number].Equals("TTSIP"))
                                {
                                    try
                                    {
                                        string[] parts = lines[line_number].Split(new char[] { ';' });

                                        SIPAccount sipAccount = new SIPAccount();
                                        sipAccount.AccountName = parts[3];
                                        sipAccount.DisplayName = parts[3];
                                        sipAccount.DomainName = parts[2];
                                        sipAccount.HostName = parts[0];

                                        // Lines missing an account, domain or host are ignored; a
                                        // non-numeric port or missing password throws and skips
                                        // the line through the inner catch.
                                        if (!string.IsNullOrEmpty(sipAccount.AccountName) &&
                                            !string.IsNullOrEmpty(sipAccount.DomainName) &&
                                            !string.IsNullOrEmpty(sipAccount.HostName))
                                        {

                                            int port = Int32.Parse(parts[1]);
                                            sipAccount.ProxyAddress = "";
                                            sipAccount.Id = parts[3];
                                            sipAccount.Password = parts[4];
                                            sipAccount.TransportMode = ETransportMode.UDP;
                                            sipAccount.UserName = parts[3];
                                            sipAccount.Enabled = true;

                                            // A loopback host is replaced by this machine's
                                            // preferred IPv4 address from GetLocalIPAddress.
                                            if (sipAccount.HostName.Contains("127.0.0.1") || sipAccount.HostName.Contains("localhost"))
                                            {
                                                sipAccount.HostName = GetLocalIPAddress();
                                            }

                                            bool b = true;

                                            // A host without a colon gets the port appended, so
                                            // host H with port 5060 becomes H:5060 and b turns
                                            // false; a host that already contains a colon keeps
                                            // its text, and the port goes to config.SIPPort
                                            // instead unless it is -1.
                                            if (!sipAccount.HostName.Contains(':'))
                                            {
                                                sipAccount.HostName = sipAccount.HostName + ":" + port.ToString();
                                                b = false;
                                            }

                                            // A new configurator is created for every valid line,
                                            // so the last valid TTSIP line determines config.
                                            config = new SIPConfigurator(sipAccount);

                                            if (b)
                                            {
                                                if(port != -1)
                                                    config.SIPPort = port;
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        //do nothing
                                    }

                                    line_number++;
                                }
                                // Steps past the closing TTSIP line so ReadLocalPhones starts on
                                // the line after the SIP block.
                                line_number++;
                            }
                        }
                        #endregion

                        phones = ReadLocalPhones(lines, line_number);
                    }
                }
            }
            catch (Exception)
            {
                //do nothing
            }

            // The data file path is relative to the current working directory; ipAddress is passed
            // even when null, as happens when settings.ini is missing or names no matching GUI.
            XMLReader reader = new XMLReader("GUI Data\\output.gui");
            GuiTable return_value = reader.Read(ipAddress);

            if (return_value == null)
            {
                MessageBox.Show("Failed to read the Data for this GUI",
                    "CYLADEX Domotics systems", MessageBoxButton.OK, MessageBoxImage.Hand);
                Environment.ExitCode = 1;
                Application.Current.Shutdown();
                return null;
            }
            else
            {
                // Local phones get keys from 10 upward, skipping keys already used in the first
                // installation: with 10 and 11 taken, two phones receive 12 and 13.
                int id;
                id = 10;

                if (phones != null)
                {
                    foreach (var phone in phones)
                    {
                        while (return_value.mInstallations[0].mVideoDoorPhones.ContainsKey(id))
                            id++;
                        return_value.mInstallations[0].mVideoDoorPhones.Add(id, phone);
                    }
                }

                return_value.BuildReferenceList();
                return_value.BuildIconReferenceList();
                return return_value;
            }
        }

        /// <summary>
        /// count is the index of the line expected to open the TTPHONE block; if it is past the end
        /// or that line is anything else, the result is an empty list.
        /// </summary>
        private List<TTVideoDoorPhone> ReadLocalPhones(string[] lines, int count)
        {
            try
            {
                List<TTVideoDoorPhone> phones = new List<TTVideoDoorPhone>();
                if (count >= lines.Length)
                    return phones;

                if (lines[count].Equals("TTPHONE"))
                {
                    count++;
                    while (!lines[count].Equals("TTPHONE"))
                    {
                        string[] parts = lines[count].Split(new char[] { ';' });
                        // Each line becomes a phone built from its second field, fixed numbers,
                        // its own line index and its first field.
                        TTVideoDoorPhone phone = new TTVideoDoorPhone(parts[1], "", 11, 218, count,
                            parts[0], "", "", "");
                        phones.Add(phone);
                        count++;
                    }
                }
                return phones;
            }
            catch (Exception)
            {
                // Any failure, such as a missing closing TTPHONE or a line without a semicolon,
                // discards the phones read so far and returns an empty list.
                return new List<TTVideoDoorPhone>();
            }
        }

        private static String GetLocalIPAddress()
        {
            string IP = "127.0.0.1";
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                switch (ni.NetworkInterfaceType)
                {
                    case NetworkInterfaceType.Ethernet:
                    case NetworkInterfaceType.Ethernet3Megabit:
                    case NetworkInterfaceType.FastEthernetT:
                    case NetworkInterfaceType.FastEthernetFx:
                    case NetworkInterfaceType.Wireless80211:
                    case NetworkInterfaceType.GigabitEthernet:
                        foreach(UnicastIPAddressInformation uip in ni.GetIPProperties().UnicastAddresses)
                        {
                            // A 169.254 link-local address ends the scan of that interface's
                            // remaining addresses.
                            if (uip.Address.ToString().Substring(0,7) == "169.254")
                                break;
                            if (uip.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                IP = uip.Address.ToString();
                                // A wired IPv4 address is returned at once, while a wireless one
                                // is only remembered and the search continues, so a later wired
                                // interface still wins; otherwise the last wireless address found
                                // is returned.
                                if (ni.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                                    break;
                                return IP;
                            }
                            else
                                continue;
                        }
                        break;
                    default:
                        break;
                }
            }
            return IP;
        }
        #endregion
    }
}
