using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Cyladex.SmartLogic;
using GUISOFT.Controls;
using GUISOFT.Grafieken;
using GUISOFT.PopUpPanels;
using be.cyladex.logger;
using ttsip.Builder;

namespace GUISOFT.Windows
{
    /// <summary>
    /// The panel's main window: opens the connection of each installation of the table, starts a
    /// log interpreter per central unit and shows the pages. The skins derive from it.
    /// </summary>
    public class GuiWindow : Window
    {
        public GuiTable mTable;
        public List<List<PopUpPanel>> mPopupPanels = new List<List<PopUpPanel>>();
        public SortedList<int, LogInterpreter> mLogInterpreters = new SortedList<int, LogInterpreter>();

        private readonly TDSQueue mQueue = new TDSQueue();
        private readonly Canvas mPageCanvas = new Canvas();
        private Thread mQueueThread;
        private TTVideoDoorPhone mVideoDoorPhone;
        private SIPConfigurator mSipConfigurator;
        private readonly Dictionary<Item, PopUpPanel> mPopups = new Dictionary<Item, PopUpPanel>();
        private readonly List<UcCamera> mCameras = new List<UcCamera>();

        public void Initialize()
        {
            Title = mTable.mGuiName;
            Width = mTable.mBreedte;
            Height = mTable.mHoogte;
            if (mTable.mFullscreen)
            {
                WindowStyle = WindowStyle.None;
                WindowState = WindowState.Maximized;
            }
            Content = mPageCanvas;

            // The popups exist before the log interpreters, whose threads go through them.
            foreach (TTPage page in mTable.mPages)
            {
                mPopupPanels.Add(new List<PopUpPanel>());
                foreach (Item item in page.mItems)
                    if (item.mFnc == 216 && item.mAct == 112)
                    {
                        mPopups.Add(item, new TTGraph(item));
                        mPopupPanels[mPopupPanels.Count - 1].Add(mPopups[item]);
                    }
            }

            foreach (Installation inst in mTable.mInstallations)
            {
                inst.TDS_Port_StatusChanged += Installation_TDS_Port_StatusChanged;
                inst.OpenConnection(mQueue);
                foreach (KeyValuePair<int, TTCentrale> cen in inst.mCentrales)
                    if (!mLogInterpreters.ContainsKey(cen.Key))
                        mLogInterpreters.Add(cen.Key, new LogInterpreter(this, cen.Key, cen.Value, inst));
            }

            mQueueThread = new Thread(ReadQueue);
            mQueueThread.IsBackground = true;
            mQueueThread.Name = "Report queue";
            mQueueThread.Start();

            if (mTable.mPages.Count > 0)
                ShowPage(mTable.mPages[0]);
        }

        /// <summary>
        /// Reports from the ports wait in the queue until this thread takes them; null ends it.
        /// The unit's licence answer starts the installation's updates; a device's report is shown
        /// on the items that show the device.
        /// </summary>
        private void ReadQueue()
        {
            object report;
            while ((report = mQueue.pop()) != null)
            {
                LicenseData licence = report as LicenseData;
                if (licence != null)
                    licence.mInstallation.StartCommunication();

                ReportMessage message = report as ReportMessage;
                List<Item> items;
                if (message != null && message.mCommand == NbtConstants.EXT_REPORT_COMMAND &&
                    message.mInstallation.mDeviceRefs.TryGetValue(message.mAdres, out items))
                    Dispatcher.BeginInvoke(new NullHandler(() => ShowReport(message, items)));
            }
        }

        /// <summary>
        /// A motor shows its position, a sensor its value (16 bits from the first two data bytes,
        /// as the diagnostics read it); a button returns to its own animation, or shows an alarm.
        /// </summary>
        private void ShowReport(ReportMessage report, List<Item> items)
        {
            Installation inst = report.mInstallation;
            string text = null;
            if (inst.mMotors.ContainsKey(report.mAdres) && report.mData.Length > 1)
            {
                inst.mMotors[report.mAdres].Update(report.mErr, report.mData);
                text = inst.mMotors[report.mAdres].PositionText;
            }
            else if (inst.mSensors.ContainsKey(report.mAdres) && report.mData.Length > 1)
                text = inst.mSensors[report.mAdres].GetDisplayVal((report.mData[0] << 8) | report.mData[1]);

            foreach (Item item in items)
            {
                Label label = item.mButton as Label;
                if (label != null && text != null)
                    label.Content = text;
                InstallationButton button = item.mButton as InstallationButton;
                if (button != null)
                {
                    button.SetState(true);
                    if (report.mAdres.mFnc == NbtConstants.FNCALARM)
                        button.SetAlarm();
                }
            }
        }

        private void Installation_TDS_Port_StatusChanged(Installation installation, bool connected)
        {
            foreach (List<Item> items in installation.mDeviceRefs.Values)
                foreach (Item item in items)
                {
                    InstallationButton button = item.mButton as InstallationButton;
                    if (button == null)
                        continue;
                    if (connected)
                        button.ClearError();
                    else
                        button.SetError();
                }
        }

        /// <summary>
        /// Every item is reached by a click on its control: an item with a picture is a button,
        /// a camera item (action 113) shows its camera, any other item a label.
        /// </summary>
        public void ShowPage(TTPage page)
        {
            foreach (UcCamera camera in mCameras)
                camera.Stop(false);
            mCameras.Clear();
            mPageCanvas.Children.Clear();
            mPageCanvas.Background = new SolidColorBrush(Color.FromRgb(page.mBackColor.R, page.mBackColor.G, page.mBackColor.B));
            if (!string.IsNullOrEmpty(page.mSrc) && System.IO.File.Exists(page.mSrc))
                mPageCanvas.Background = new ImageBrush(new BitmapImage(new System.Uri(System.IO.Path.GetFullPath(page.mSrc))));
            foreach (Item item in page.mItems)
            {
                FrameworkElement control;
                if (item.mFnc == 216 && item.mAct == 113)
                    control = ShowCamera(item);
                else if (item.mShowImage && File.Exists(item.mImageName))
                    // No error or alarm art is in the panel file: those overlays show the picture.
                    control = new InstallationButton(item.mImageName, item.mImageName, item.mImageName, IdleImage(item), item.mImgWidth, item.mImgHeight, page, item);
                else
                    item.mLabel = control = new Label { Content = item.mName, Width = item.mWidth, Height = item.mHeight, Background = Brushes.Transparent };
                Canvas.SetLeft(control, item.Xpos);
                Canvas.SetTop(control, item.Ypos);
                control.MouseLeftButtonUp += delegate { ItemClicked(item); };
                item.mButton = control;
                mPageCanvas.Children.Add(control);
            }
            foreach (PopUpPanel panel in mPopupPanels[mTable.mPages.IndexOf(page)])
                mPageCanvas.Children.Add(panel);
        }

        /// <summary>
        /// The file writer copies a light's "-off" picture beside its "-on" one.
        /// </summary>
        private static string IdleImage(Item item)
        {
            string off = item.mImageName.Replace("-on.", "-off.");
            return File.Exists(off) ? off : item.mImageName;
        }

        private FrameworkElement ShowCamera(Item item)
        {
            UcCamera camera = new UcCamera();
            camera.setUCCamera(item.mTarget, item.mUsername, item.mPasswoord, item.mVideoCodec);
            camera.Start();
            mCameras.Add(camera);
            return new Viewbox { Child = camera, Width = item.mImgWidth, Height = item.mImgHeight };
        }

        /// <summary>
        /// A GOTO item shows its page, a chart item opens or closes its popup; any other item
        /// sets its function on the unit, unless it is read-only.
        /// </summary>
        public void ItemClicked(Item item)
        {
            if (item.mAct == 101)
            {
                TTPage target = mTable.mPages.Find(p => p.mKey == item.mPageTarget);
                if (target != null)
                    ShowPage(target);
            }
            else if (item.mFnc == 216 && item.mAct == 112)
                mPopups[item].Visibility = mPopups[item].Visibility == Visibility.Visible ? Visibility.Hidden : Visibility.Visible;
            else if (!item.mReadOnly)
                item.mInstallation.SetItem(item.GetTTAdres(), (byte)item.mLvl, item.mData);
        }

        /// <summary>
        /// The first door phone of the first installation is the one a call goes to.
        /// </summary>
        public void SetFirstmVideoDoorphone()
        {
            var phones = mTable.mInstallations[0].mVideoDoorPhones;
            mVideoDoorPhone = phones.Count > 0 ? phones.Values[0] : null;
        }

        public void RegisterSIPAccount(SIPConfigurator config)
        {
            mSipConfigurator = config;
            if (config != null)
                TTLogger.Log("SIP account " + config.Account.AccountName + " on port " + config.SIPPort);
        }

        public void Stop()
        {
            foreach (LogInterpreter interpreter in mLogInterpreters.Values)
                interpreter.Stop(false);
            foreach (Installation inst in mTable.mInstallations)
                inst.StopCommunication();
            mQueue.Stop();
            Dispatcher.BeginInvoke(new NullHandler(Close));
        }
    }

    public class ClassicWindow : GuiWindow
    {
    }

    public class SatinBlackWindow : GuiWindow
    {
        public SatinBlackWindow()
        {
            Background = Brushes.Black;
        }
    }

    public class MultiGUI_SatinBlackWindow : SatinBlackWindow
    {
    }
}
