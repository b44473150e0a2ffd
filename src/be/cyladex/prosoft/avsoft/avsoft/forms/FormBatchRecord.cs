/*
 * Records infrared codes through a serial interface, one code per entry of a code collection,
 * either a single code or a batch that steps through the entries. When the form is shown, batch
 * mode waits in NotStarted for the space bar, while single mode starts recording at once.
 * RecordCurrentCode asks the communicator to record. Its replies come back as events, are moved
 * onto the UI thread and drive CurrentStatus: ReadyForRecord, then ProcessingData, then either
 * Paused for the next code or closing. Any error reply shows a message and closes the form. The
 * labels and the Previous button are data-bound to computed properties, so the setters must raise
 * PropertyChanged for the screen to follow.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using be.cyladex.irtable.irtable;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.prosoft.avsoft.avsoft.classes;
using be.cyladex.prosoft.avsoft.avsoft.communication;
using be.cyladex.resources.Resources;
using be.cyladex.irtable.irtable.serialtype;

namespace be.cyladex.prosoft.avsoft.avsoft.forms
{
    public partial class FormBatchRecord : Form, INotifyPropertyChanged
    {
        /// <summary>
        /// States of one recording cycle. mCurrentStatus starts at Undefined, so the first
        /// assignment of any real state is never skipped by the equality check in the setter.
        /// </summary>
        private enum Status
        {
            Undefined,
            NotStarted,
            Paused,
            Connecting,
            ReadyForRecord,
            ProcessingData
        }

        /// <summary>
        /// Stays null when only the parameterless constructor runs; FormBatchRecord_Shown then
        /// returns without starting anything.
        /// </summary>
        private CodeCollection mCodeCollection;
        private int mCodeIndex;
        /// <summary>
        /// Created only by the full constructor. Each tick adds one step to the progress bar while
        /// the interface waits for a remote control press.
        /// </summary>
        private Timer TimerProgressBar;

        /// <summary>
        /// Source of the localized texts for messages and prompts, read by key from the resource
        /// set in the assembly of ProsoftNames.
        /// </summary>
        private ResourceManager RmTxt = new ResourceManager(
            "be.cyladex.resources.Resources.IRSoftRes",
            typeof(ProsoftNames).Assembly);
        private SerialCommunicator mSerialCommunicator;
        private be.cyladex.irtable.irtable.serialtype.CarrierType mCarrierType;
        private const string CURRENT_CODE_NAME_PROPERTY = "CurrentCodeName";
        /// <summary>
        /// Setting the same value raises no notification. A negative value is not stored but still
        /// raises the CurrentCodeName change; for example, decrementing from 0 tries -1 and the
        /// index stays 0.
        /// </summary>
        private int CodeIndex
        {
            get { return mCodeIndex; }
            set
            {
                if (mCodeIndex == value)
                    return;

                if (value >= 0)
                    mCodeIndex = value;

                OnPropertyChanged(CURRENT_CODE_NAME_PROPERTY);
            }
        }

        public string CurrentCodeName
        {
            get
            {

                // Returns an error text instead of throwing, because the bound label reads this
                // property even when no collection is set or the index is past the end.
                if (mCodeCollection == null || CodeIndex < 0 || CodeIndex > mCodeCollection.CodeDescriptions.Count - 1)
                    return "ERROR - Code out of range";

                return mCodeCollection.CodeDescriptions[CodeIndex].Name;
            }
        }

        private const string MESSAGE_PROPERTY = "Message";

        public string Message
        {

            get
            {
                // NotStarted and Paused share the space-bar prompt. Undefined falls to the default
                // and shows an empty label.
                switch (CurrentStatus)
                {
                    case Status.NotStarted:
                    case Status.Paused:
                        return "Press the space bar to record code";
                    case Status.Connecting:
                        return RmTxt.GetString("connecting_to_interface");
                    case Status.ReadyForRecord:
                        return RmTxt.GetString("press_remote_control_nownow");
                    case Status.ProcessingData:
                        return "Processing data";
                    default:
                        return "";
                }
            }
        }

        private const string PREVIOUS_BUTTON_ENABLED_PROPERTY = "PreviousButtonEnabled";

        public bool PreviousButtonEnabled
        {
            get
            {
                // Previous can only be used between batch codes, and not on the first code.
                switch (CurrentStatus)
                {
                    case Status.Paused:
                        return (CodeIndex > 0);
                    default:
                        return false;
                }
            }
        }

        private Status mCurrentStatus = Status.Undefined;

        private Status CurrentStatus
        {
            get 
            { 
                return mCurrentStatus; 
            }
            // Notifies both properties that are computed from the status. Refresh repaints the
            // form so that OnPaint redraws the border for the new state.
            set
            {
                if (mCurrentStatus == value)
                    return;

                Console.WriteLine("Setting current status to " + value);

                mCurrentStatus = value;

                OnPropertyChanged(PREVIOUS_BUTTON_ENABLED_PROPERTY);
                OnPropertyChanged(MESSAGE_PROPERTY);

                Refresh();
            }
        }

        private bool mBatchRecord = false;
        private const string BATCH_RECORD_PROPERTY = "BatchRecord";

        /// <summary>
        /// Bound to the Visible property of btnPrevious, so the Previous button appears only in
        /// batch mode.
        /// </summary>
        public bool BatchRecord
        {
            get { return mBatchRecord; }
            set
            {
                if (mBatchRecord == value)
                    return;

                mBatchRecord = value;

                OnPropertyChanged(BATCH_RECORD_PROPERTY);
            }
        }

        /// <summary>
        /// Receives one byte array for each CodeRecorded event, in recording order. Codes recorded
        /// before an error or a stop stay in the list.
        /// </summary>
        public List<byte[]> RecordedCodes { get; set; }

        public FormBatchRecord()
        {
            InitializeComponent();

            RecordedCodes = new List<byte[]>();

            Shown += new EventHandler(FormBatchRecord_Shown);
            // Bindings find their source by property name, so each constant must match its
            // property's name exactly.
            btnPrevious.DataBindings.Add("Enabled", this, PREVIOUS_BUTTON_ENABLED_PROPERTY);
            btnPrevious.DataBindings.Add("Visible", this, BATCH_RECORD_PROPERTY);

            lblInfo.DataBindings.Add("Text", this, CURRENT_CODE_NAME_PROPERTY);
            label1.DataBindings.Add("Text", this, MESSAGE_PROPERTY);
        }

        public FormBatchRecord(
            SerialCommunicator serialTester,
            CodeCollection collection,
            int startIndex,
            bool batch,
            CarrierType carrierType)
            : this()
        {

            mCodeCollection = collection;
            // Assigned through the setter. A start index of 0 equals the default and raises
            // nothing, and a negative start index is ignored.
            CodeIndex = startIndex;
            mSerialCommunicator = serialTester;
            mCarrierType = carrierType;
            BatchRecord = batch;

            TimerProgressBar = new Timer();
            TimerProgressBar.Tick += new EventHandler(TimerProgressBar_Tick);
            // At 100 ms per tick, a progress bar with a Maximum of 100 fills in about ten seconds,
            // and the timer then stops itself.
            TimerProgressBar.Interval = 100;

            // These three subscriptions are removed again in FormBatchRecord_FormClosing.
            mSerialCommunicator.InterfaceReplyReceived += new SerialTesterInterfaceResponse(mSerialTester_InterfaceReplyReceived);
            mSerialCommunicator.CodeRecorded += new SerialTesterCodeRecordedEventHandler(mSerialTester_CodeRecorded);
            mSerialCommunicator.ProgressReceived += new SerialTesterProgressHandler(SerialCommunicator_ProgressReceived);
        }



        private void TimerProgressBar_Tick(object sender, EventArgs e)
        {
            if (progressBar1.Value < progressBar1.Maximum)
                progressBar1.Value = progressBar1.Value + 1;
            else
                TimerProgressBar.Stop();
        }

        private void StopTimer()
        {
            TimerProgressBar.Stop();
            // Stopping also resets the bar to empty, so the next recording starts from zero.
            progressBar1.Value = 0;
        }

        private void StartTimer()
        {
            TimerProgressBar.Start();
        }
        private void FormBatchRecord_Shown(object sender, EventArgs e)
        {
            if (mCodeCollection == null)
                return;

            if (BatchRecord)
                CurrentStatus = Status.NotStarted;
            else
                RecordCurrentCode();
        }

        private void FormBatchRecord_FormClosing(object sender, FormClosingEventArgs e)
        {
            // All communicator events are unsubscribed here, so none can reach this form after it
            // has closed.
            if (mSerialCommunicator != null)
            {
                mSerialCommunicator.InterfaceReplyReceived -= mSerialTester_InterfaceReplyReceived;
                mSerialCommunicator.CodeRecorded -= mSerialTester_CodeRecorded;
                mSerialCommunicator.ProgressReceived -= SerialCommunicator_ProgressReceived;
            }
        }

        /// <summary>
        /// Every error path ends the session: the timer stops, a modal error box is shown and the
        /// form closes.
        /// </summary>
        private void ShowSerialTestError(string text)
        {
            StopTimer();
            TTMessageBox.Show(this,
                text,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error,
                MessageBoxDefaultButton.Button1);
            Close();
        }

        private void SerialCommunicator_ProgressReceived(SerialCommunicator sender, InterfaceProgressEventArgs e)
        {
            // Communicator events can arrive on another thread. Invoke runs this same method again
            // on the UI thread and waits for it, and that second pass takes the else branch.
            if (InvokeRequired)
            {
                SerialTesterProgressHandler d = new SerialTesterProgressHandler(SerialCommunicator_ProgressReceived);
                Invoke(d, new object[] { sender, e });
            }
            else
            {
                // Progress means the interface has started handling a captured code, so the
                // waiting bar stops and the status changes to ProcessingData.
                StopTimer();
                CurrentStatus = Status.ProcessingData;
            }
        }

        private void mSerialTester_InterfaceReplyReceived(SerialCommunicator sender, InterfaceResultEventArgs e)
        {
            if (InvokeRequired)
            {
                SerialTesterInterfaceResponse d = new SerialTesterInterfaceResponse(mSerialTester_InterfaceReplyReceived);
                Invoke(d, new object[] { sender, e });
            }
            else
            {
                // Replies for any other command are ignored.
                if (e.Command == InterfaceCommands.RECORD)
                    ProcessSerialTesterRecordReply(e);
                else if (e.Command == InterfaceCommands.TEST)
                    ProcessSerialTesterTestReply(e);
            }
        }

        private void ProcessSerialTesterTestReply(InterfaceResultEventArgs e)
        {
            switch (e.Result)
            {
                case IRCommandResults.Load_data_error: ShowSerialTestError(RmTxt.GetString("select_code")); break;
                case IRCommandResults.No_ircode_error: ShowSerialTestError(RmTxt.GetString("IR_code_not_sent_check_connections")); break;
                case IRCommandResults.No_led_attached_error: ShowSerialTestError(RmTxt.GetString("IR_code_not_sent_IR_generator_error")); break;
                case IRCommandResults.Result_error: ShowSerialTestError(RmTxt.GetString("unknown_problem")); break;
                // Results not listed here fall through to the shared handling in
                // ProcessSerialTesterGeneralReply.
                default: ProcessSerialTesterGeneralReply(e); break;
            }
        }

        private void ProcessSerialTesterRecordReply(InterfaceResultEventArgs e)
        {
            switch (e.Result)
            {
                // The interface is waiting for a key press on the remote control. The status
                // change turns the border red and the progress bar starts.
                case IRCommandResults.Result_OK:
                    CurrentStatus = Status.ReadyForRecord;
                    StartTimer();
                    break;
                case IRCommandResults.No_ircode_recorded:
                    ShowSerialTestError(RmTxt.GetString("no_code_recorded"));
                    break;
                // Ignored on purpose. The status stays unchanged until a later reply or a recorded
                // code arrives.
                case IRCommandResults.Load_data_ready:
                    break;
                case IRCommandResults.No_ircode_error:
                    ShowSerialTestError(RmTxt.GetString("IRcodeNotRecordedCheckConnections"));
                    break;
                case IRCommandResults.No_led_attached_error:
                    ShowSerialTestError(RmTxt.GetString("IRcodeNotRecordedIRgeneratorError"));
                    break;
                case IRCommandResults.Result_error:
                    ShowSerialTestError(RmTxt.GetString("record_error"));
                    break;
                default:
                    ProcessSerialTesterGeneralReply(e);
                    break;
            }
        }

        private void ProcessSerialTesterGeneralReply(InterfaceResultEventArgs e)
        {
            switch (e.Result)
            {
                // Does not end the session; it only pumps pending window messages. Results not
                // listed in this switch are ignored.
                case IRCommandResults.Internal_error:
                    Application.DoEvents();
                    break;
                case IRCommandResults.Com_port_error:
                    ShowSerialTestError(RmTxt.GetString("error_in_comport"));
                    break;
                case IRCommandResults.No_irgenerator_error:
                    ShowSerialTestError(RmTxt.GetString("connect_irgenerator"));
                    break;
                case IRCommandResults.Code_length_error:
                    ShowSerialTestError(RmTxt.GetString("code_to_long"));
                    break;
                case IRCommandResults.Result_message:
                    ShowSerialTestError(e.Message);
                    break;
            }
        }



        private void mSerialTester_CodeRecorded(SerialCommunicator sender, byte[] codeBytes)
        {
            if (InvokeRequired)
            {
                SerialTesterCodeRecordedEventHandler d = new SerialTesterCodeRecordedEventHandler(mSerialTester_CodeRecorded);
                Invoke(d, new object[] { sender, codeBytes });
            }
            else
            {
                StopTimer();
                RecordedCodes.Add(codeBytes);
                // Single mode closes after its one code, while batch mode moves to the next entry.
                if (!BatchRecord)
                {
                    Close();
                }
                else
                {
                    PrepareForNextCode();
                }
            }
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnPrevious_Click(object sender, EventArgs e)
        {
            GoToPreviousCode();
        }

        /// <summary>
        /// Only sends the request. The outcome arrives later through InterfaceReplyReceived,
        /// CodeRecorded and ProgressReceived.
        /// </summary>
        private void RecordCurrentCode()
        {
            progressBar1.Value = 0;

            CurrentStatus = Status.Connecting;

            mSerialCommunicator.RecordCode(mCarrierType);
        }

        private void GoToPreviousCode()
        {
            CodeIndex--;
        }

        /// <summary>
        /// Example: with 3 descriptions, recording index 2 moves the index to 3, which is at or
        /// above the count of 3, so the form closes. Otherwise the form pauses and waits for the
        /// space bar.
        /// </summary>
        private void PrepareForNextCode()
        {
            CodeIndex++;
            if (CodeIndex >= mCodeCollection.CodeDescriptions.Count)
            {
                Close();
            }
            else
            {
                CurrentStatus = Status.Paused;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so that it cannot become null between the check and
            // the call.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;

            Pen myPen;
            // A thick red border shows that the remote control should be pressed now, and a thin
            // black border is used otherwise. The form has no border style of its own, so this
            // drawn frame is its only outline.
            switch (CurrentStatus)
            {
                case Status.ReadyForRecord:
                    myPen = new Pen(Color.Red, 10);
                    break;
                default:
                    myPen = new Pen(Color.Black, 3);
                    break;
            }

            // The last point repeats the first, which closes the rectangle along the form's full
            // outer size.
            Point[] points = new Point[5]
            {
                new Point(0,0), new Point(Size.Width,0), new Point(Size.Width, Size.Height),              
                new Point(0,Size.Height), new Point(0,0)
            };

            g.DrawLines(myPen, points);
        }

        private void FormBatchRecord_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Keys act only while the form waits between codes. In any other state, presses are
            // ignored so a recording in progress is not restarted.
            switch (CurrentStatus)
            {
                case Status.Paused:
                case Status.NotStarted:
                    if (e.KeyCode == Keys.Space)
                        RecordCurrentCode();
                    else if (e.KeyCode == Keys.Left)
                        GoToPreviousCode();
                    break;
                default:
                    break;
            }
        }
    }
}
