using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Cyladex.SmartLogic;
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

            foreach (Installation inst in mTable.mInstallations)
            {
                inst.OpenConnection(mQueue);
                foreach (KeyValuePair<int, TTCentrale> cen in inst.mCentrales)
                    if (!mLogInterpreters.ContainsKey(cen.Key))
                        mLogInterpreters.Add(cen.Key, new LogInterpreter(this, cen.Key, cen.Value, inst));
            }
            foreach (TTPage page in mTable.mPages)
                mPopupPanels.Add(new List<PopUpPanel>());

            mQueueThread = new Thread(ReadQueue);
            mQueueThread.IsBackground = true;
            mQueueThread.Name = "Report queue";
            mQueueThread.Start();

            if (mTable.mPages.Count > 0)
                ShowPage(mTable.mPages[0]);
        }

        /// <summary>
        /// Reports from the ports wait in the queue until this thread takes them; null ends it.
        /// </summary>
        private void ReadQueue()
        {
            object report;
            while ((report = mQueue.pop()) != null)
                TTLogger.Log("Report: " + report);
        }

        public void ShowPage(TTPage page)
        {
            mPageCanvas.Children.Clear();
            mPageCanvas.Background = new SolidColorBrush(Color.FromRgb(page.mBackColor.R, page.mBackColor.G, page.mBackColor.B));
            if (!string.IsNullOrEmpty(page.mSrc) && System.IO.File.Exists(page.mSrc))
                mPageCanvas.Background = new ImageBrush(new BitmapImage(new System.Uri(System.IO.Path.GetFullPath(page.mSrc))));
            foreach (Item item in page.mItems)
            {
                var label = new Label { Content = item.mName, Width = item.mWidth, Height = item.mHeight };
                Canvas.SetLeft(label, item.Xpos);
                Canvas.SetTop(label, item.Ypos);
                item.mLabel = label;
                mPageCanvas.Children.Add(label);
            }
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
