/*
 * Manages one connection to a TDS port for an installation. It holds the device lookups keyed by
 * TTAdres, forwards port reports into a shared TDSQueue, and runs a background loop that
 * re-requests the state of addresses still marked invalid. OpenConnection must run first to create
 * the port and store the queue. StartCommunication then opens the log channels and starts
 * UpdateLoop, and StopCommunication ends both. SetItem marks an address invalid before sending a
 * set, and any report for that address clears the mark through RemoveFromInvalids, so mStop, the
 * invalid lists and mNoAnswerReceived are touched both by the update thread and by the port's
 * report handlers.
 */
using System;
using System.Collections.Generic;
using be.cyladex.logger;
using be.cyladex.nbtbase.classes;
using Cyladex.SmartCommunication;
using System.Threading;
using System.Collections;

namespace Cyladex.SmartLogic
{
    /// <summary>
    /// Raised with true when the port reports a finished connect, and with false when the socket
    /// closes while no stop was requested.
    /// </summary>
    public delegate void InstallationTDSPortStatusChanged(Installation installation, bool connected);
    /// <summary>
    /// A port's events feed mQueue and the invalid lists, and UpdateLoop reads those lists back to
    /// decide what to request on each cycle.
    /// </summary>
    public class Installation
    {
        /// <summary>
        /// Server, port number and key are handed to the Tds_Port constructor in OpenConnection, so
        /// they must be set before that call.
        /// </summary>
        public string mServerName;
        public int mKey;
        public int mPortNr;
        /// <summary>
        /// Round-robin index into mLogChannels used by OpenLog; it wraps back to 0 once it reaches
        /// the channel count.
        /// </summary>
        private int mLogTeller = 0;
        /// <summary>
        /// Every channel here is opened once in StartCommunication and then one per update cycle
        /// through OpenLog.
        /// </summary>
        public List<int> mLogChannels = new List<int>();

        /// <summary>
        /// Set by StopCommunication and StartCommunication to end UpdateLoop; UpdateLoop itself
        /// sets it back to false when it starts, so a new loop is not stopped by an old request.
        /// </summary>
        private bool mStop = false;
        /// <summary>
        /// Becomes true on the first license report from the port and is never reset here.
        /// </summary>
        public bool mActivationHandled = false;

        //Used to make a difference between 2 portnumbers on the same pc
        //eg: mServerName = 127.0.0.1, mPort = 2001, real port = 2001, mCentrale = test
        // eg: mServerName = 127.0.0.1, mPort = 2003, real port = 2001, mCentrale = totalLC1st
        //Does ony affect the string extentionnumber
        public SortedList<int, TTCentrale> mCentrales;
        /// <summary>
        /// Keyed by an int, like mCentrales.
        /// </summary>
        public SortedList<int, TTVideoDoorPhone> mVideoDoorPhones;

        /// <summary>
        /// Stays null until OpenConnection; the report handlers skip pushing while it is null, and
        /// StartCommunication returns early.
        /// </summary>
        private TDSQueue mQueue;
        
        //store all Tds adresses in install
        public SortedList<TTAdres, Sensor> mSensors;
        public SortedList<TTAdres, AudioZone> mAudio;
        public SortedList<TTAdres, Motor> mMotors;
        public SortedList<TTAdres, Dimmer> mDimmers;
        public SortedList<TTAdres, RGBFunctie> mRGBRefs; // list + key limits to 1 color per lights fnc/nr ref
        public SortedList<TTAdres, Alarm> mAlarms;
        public SortedList<TTAdres, Ventilation> mVents;
        // textual aliases for lights to allow multiple members. needed for typeless analysing of collection in LogicObjects.
        // key belongs to first of reflist
        public SortedList<TTAdres, List<Item>> mDeviceRefs;
        public SortedList<int, AudioSource> mAudioSources;

        /// <summary>
        /// Addresses whose state UpdateLoop asks for with FunctionGet on every cycle until a report
        /// for them arrives; SetItem adds to it and RemoveFromInvalids takes away.
        /// </summary>
        public List<TTAdres> mInvalid = new List<TTAdres>();
        /// <summary>
        /// Key packs centrale and function as centrale * 65536 | fnc, and the value lists the
        /// numbers still awaiting an answer; for example centrale 2, fnc 5 gives 131072 | 5 =
        /// 131077.
        /// </summary>
        public SortedList<int, List<int>> mGroupInvalid = new SortedList<int, List<int>>();
        /// <summary>
        /// Alarm addresses; GetInvalidAlarms always requests them with the FNCALARM function,
        /// whatever function the stored address holds.
        /// </summary>
        public List<TTAdres> mInvalidAlarms = new List<TTAdres>();
        /// <summary>
        /// Counts update steps without a reply: each poll that sends requests adds 1, and a cycle
        /// on a port that is not activated adds 1. Any ext, seven-segment or license report resets
        /// it to 0, and CheckAnswerReceived closes the port once it passes 5.
        /// </summary>
        private int mNoAnswerReceived = 0;
        private Tds_Port mPort;
        public bool mControlTower = false;
        public bool mIsControlTowerMaster = false;
        public string mName;
        public string ExtraInfo;
        /// <summary>
        /// Appended to the "normal" or "test" prefix to form the string argument of the Tds_Port
        /// constructor.
        /// </summary>
        private string mCentrale;
        private Thread mUpdateThread;
        /// <summary>
        /// Reference time for GetEvaluation.
        /// </summary>
        public DateTime mCreationDate;
        public event InstallationTDSPortStatusChanged TDS_Port_StatusChanged;
        public List<ConnectionItem> mConnectionItems = new List<ConnectionItem>();
        
        /// <summary>
        /// Only the name, centrale text and empty collections are set here; server, port number and
        /// key must be assigned before OpenConnection.
        /// </summary>
        public Installation(string name, string centrale)
        {
            mName = name;
            mCentrale = centrale;
            mDeviceRefs = new SortedList<TTAdres, List<Item>>();
            mSensors = new SortedList<TTAdres, Sensor>();
            mAudio = new SortedList<TTAdres, AudioZone>();
            mMotors = new SortedList<TTAdres, Motor>();
            mRGBRefs = new SortedList<TTAdres, RGBFunctie>();
            mAlarms = new SortedList<TTAdres, Alarm>();
            mDimmers = new SortedList<TTAdres, Dimmer>();
            mCentrales = new SortedList<int, TTCentrale>();
            mVideoDoorPhones = new SortedList<int, TTVideoDoorPhone>();
            mVents = new SortedList<TTAdres, Ventilation>();
            mAudioSources = new SortedList<int, AudioSource>();
        }

        public void OpenConnection(TDSQueue queue)
        {
            // GetEvaluation returns -1 outside its window, which selects "normal"; any other value
            // selects "test", so centrale "x" gives "testx".
            int eval = GetEvaluation();
            string ext = "normal";
            if (eval != -1)
                ext = "test";

            mQueue = queue;
            // The handlers are attached before Connect, so events raised while connecting already
            // reach them.
            mPort = new Tds_Port(mServerName, mPortNr, ext + mCentrale, mControlTower, mKey);
            mPort.connectDone += new connectDoneHandler(mPort_connectDone);
            mPort.socketClosed += new socketClosedHandler(mPort_socketClosed);
            mPort.LicReport += new LicReportEventHandler(mPort_LicReport);
            mPort.DoReport+=new DoReportEventHandler(mPort_DoReport);
            mPort.ExtReport+=new ExtReportEventHandler(mPort_ExtReport);
            mPort.UnknownDeviceReport += new UnknowDeviceEventHandler(mPort_UnknownDeviceReport);
            mPort.Connect("OpenConnection");          
        }

        /// <summary>
        /// Setting mStop before Close makes mPort_socketClosed skip the disconnect event; Interrupt
        /// wakes UpdateLoop from a Sleep or from a wait in ConnectPort so it can exit.
        /// </summary>
        public void StopCommunication()
        {
            TTLogger.Log("Stop communication with " + mPort.mServerName);
            mStop = true;
            mPort.Close();            
            if( mUpdateThread!=null && mUpdateThread.IsAlive)
                mUpdateThread.Interrupt();
        }

        /// <summary>
        /// Replaces any running updater, then opens every log channel and starts a fresh UpdateLoop
        /// thread; without a queue and port from OpenConnection it only stops the old thread.
        /// </summary>
        public void StartCommunication()
        {
            if (mUpdateThread != null && mUpdateThread.IsAlive)
            {
                TTLogger.Log("Stop current updater before starting new one");
                mStop = true;
                // No interrupt is sent here, so Join can wait until the old loop finishes its
                // current sleep of up to 60 seconds and sees mStop.
                mUpdateThread.Join();
            }

            if (mQueue == null || mPort == null)
                return;

            TTLogger.Log("License received, opening logs.");

            //open log
            int err = 0;
            for (int i = 0; i < mLogChannels.Count; i++)
            {
                try
                {
                    // A negative return is logged, and exceptions are swallowed so one failing
                    // channel does not stop the others from opening.
                    err = mPort.FunctionLog(mLogChannels[i], 0xff);
                    if (err < 0)
                        TTLogger.Log("unable to open log for: " + err);
                }
                catch (Exception)
                {
                }
            }

            mUpdateThread = new System.Threading.Thread(UpdateLoop);
            mUpdateThread.Start();
        }

        public void SetItem(TTAdres key, byte lvl)
        {
            SetItem(key, lvl, null);
        }

        /// <summary>
        /// The address is marked invalid first, so UpdateLoop keeps requesting its state until a
        /// report arrives; the Contains check keeps a single entry per address.
        /// </summary>
        public void SetItem(TTAdres key, byte lvl, byte[] data)
        {
            //get state to update gui
            if (!mInvalid.Contains(key))
                mInvalid.Add(key);
            mPort.FunctionSet(key.Centrale,key.mFnc, key.mNr, lvl, data);            
        }

        public byte GetLicType()
        {
            return mPort.mLicType;
        }

         /// <summary>
         /// A close requested through StopCommunication does not raise a status change.
         /// </summary>
         private void mPort_socketClosed()
        {
            if (mStop)
                return;

            if(TDS_Port_StatusChanged != null)
                TDS_Port_StatusChanged(this, false);
        }

        private void mPort_connectDone()
        {
            if (TDS_Port_StatusChanged != null)
                TDS_Port_StatusChanged(this, true);
        }
        /// <summary>
        /// Any ext report counts as an answer, clears the address from all invalid lists and queues
        /// a ReportMessage with EXT_REPORT_COMMAND.
        /// </summary>
        private void mPort_ExtReport(byte cen, byte fnc, short ld, int err, byte[] data)
        {
            mNoAnswerReceived = 0;
            TTAdres adr = new TTAdres(cen, fnc, ld);
            RemoveFromInvalids(adr);

            if( mQueue != null)
                mQueue.push(new ReportMessage(NbtConstants.EXT_REPORT_COMMAND, adr, err, data, this));
        }

      

        /// <summary>
        /// Clears one address from every invalid list: its number from the packed group entry,
        /// dropping a group that becomes empty so it is no longer polled, then from mInvalid, and
        /// from mInvalidAlarms for alarm addresses.
        /// </summary>
        private void RemoveFromInvalids(TTAdres adr)
        {
            //get state to update gui
            int grp = adr.Centrale * 65536 | adr.mFnc;
            if (mGroupInvalid.ContainsKey(grp))
            {
                List<int> lst = mGroupInvalid[grp];
                if (lst.Contains(adr.mNr))
                    lst.Remove(adr.mNr);
                if (lst.Count == 0)
                    mGroupInvalid.Remove(grp);
            }

            if (mInvalid.Contains(adr))
                mInvalid.Remove(adr);

            if (adr.mFnc == NbtConstants.FNCALARM)
            {
                if (mInvalidAlarms.Contains(adr))
                    mInvalidAlarms.Remove(adr);
            }
        }

        /// <summary>
        /// An unknown device is only removed from the invalid lists, so it stops being polled;
        /// nothing is queued.
        /// </summary>
        private void mPort_UnknownDeviceReport(byte cen, byte fnc, short ld)
        {
            TTAdres adr = new TTAdres(cen, fnc, ld);

            RemoveFromInvalids(adr);            
        }

        /// <summary>
        /// The reported value travels in the function field of an address whose centrale and number
        /// are 0, with error code 0.
        /// </summary>
        private void mPort_DoReport(byte val, byte[] data)
        {
            
            mNoAnswerReceived = 0;
            if( mQueue != null)
                mQueue.push(new ReportMessage(NbtConstants.SEVENSEG_REPORT_COMMAND, new TTAdres(0, val, 0), 0, data, this));
        }

        /// <summary>
        /// A license report counts as an answer and marks activation handled even when no queue is
        /// present.
        /// </summary>
        private void mPort_LicReport(byte data)
        {
            mNoAnswerReceived = 0;
            mActivationHandled = true;
            if( mQueue != null)
                mQueue.push(new LicenseData(data, this)); 
        }

        /// <summary>
        /// Each pass on a connected, activated and licensed port polls groups, then single
        /// addresses, then alarms, opens a log channel when needed, then sleeps and checks the
        /// no-answer counter; a disconnected port is reconnected instead, and the loop ends when
        /// mStop is set or the thread is interrupted.
        /// </summary>
        private void UpdateLoop()
        {
            try
            {
                TTLogger.Log("GUI update loop started for " + mPort.ToString());
                mStop = false;
                while (!mStop)
                {
                    if (mPort.IsConnected())
                    {
                        if (mPort.mActivated)
                        {
                            if (mPort.mLicType != Tds_Port.LIC_NO)
                            {
                                bool err = GetGroupInvalids();
                                // The non-short-circuit & means all three polls always run.
                                err &= GetInvalids();
                                err &= GetInvalidAlarms();

                                // OpenLog runs whenever any poll returns false; for example,
                                // groups pending but no alarms pending gives true & true & false,
                                // so a log channel is opened as well.
                                if (!err)
                                    OpenLog();
                            }
                            else
                            {
                                TTLogger.Log("no license to run GUI");
                            }
                        }
                        else
                        {
                            TTLogger.Log("Port (" + mPort.ToString() + "): not activated");
                            mNoAnswerReceived++;
                        }

                        Sleep();
                        // Its result is ignored; a closed port is handled by the ConnectPort
                        // branch on the next pass.
                        CheckAnswerReceived();
                    }
                    else
                    {
                        ConnectPort();
                    }
                }

                TTLogger.Log("GUI Stop updating for: " + mPort.ToString());
            }
            catch (ThreadInterruptedException)
            {
            }
            catch( Exception ex)
            {
                TTLogger.Log("Exception in installation update loop" + ex.Message);
            }
        }

        
        private bool CheckAnswerReceived()
        {
            // With all three lists pending and no reply, the counter reaches 3 after one cycle and
            // 6 after the next, so the port is closed after the second silent cycle.
            if (mNoAnswerReceived > 5)
            {
                TTLogger.Log("GUI Updater, not active (" + mPort.ToString() + ") closing TDS port");
                mNoAnswerReceived = 0;
                mPort.Close();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts a connect and waits in one-second steps for at most 25 steps; when time runs out
        /// it returns, and UpdateLoop calls it again.
        /// </summary>
        private void ConnectPort()
        {
            if (mPort.IsConnected())
                return;

            mPort.Connect("ConnectPort");

            int cnt = 0;
            while (!mPort.IsConnected() && cnt < 25)
            {
                try
                {
                    Thread.Sleep(1000);
                    cnt++;
                }
                catch (ThreadInterruptedException)
                {
                    // An interrupt does not advance cnt; it returns only if the port is already
                    // connected.
                    if (mPort.IsConnected())
                        return;
                }
                if (mStop)
                    return;
            }
        }

        /// <summary>
        /// Sends one FunctionGroupGet per packed group key and returns true if there was anything
        /// to request, false when empty, stopped or failing.
        /// </summary>
        private bool GetGroupInvalids()
        {
            try
            {
                if (mGroupInvalid.Count > 0)
                {
                    mNoAnswerReceived++;
                    // Requests go out from a deep copy, so report handlers that remove numbers or
                    // whole groups meanwhile do not change the collection being iterated.
                    SortedList<int, List<int>> lst = new SortedList<int, List<int>>(mGroupInvalid.Count);
                    for (int i = 0; i < mGroupInvalid.Count; i++)
                    {
                        List<int> items = new List<int>(mGroupInvalid.Values[i].Count);
                        foreach (int intVal in mGroupInvalid.Values[i])
                            items.Add(intVal);
                        lst.Add(mGroupInvalid.Keys[i], items);
                    }

                    for (int i = 0; i < lst.Count; i++)
                    {
                        if (mStop)
                            return false;
                        int key = lst.Keys[i];
                        // Unpacks the key: the low 16 bits are the function and the high bits the
                        // centrale, so 131077 gives fnc 5 and centrale 2.
                        int fnc = key & 0xffff;
                        int cnt = (int)((key & 0xffff0000) / (uint)0x10000);
                        int err = mPort.FunctionGroupGet((byte)cnt, fnc, lst[key]);
                        if (err < 0)
                            TTLogger.Log("FunctionGroupGet not send (" + mPort.ToString() + "): " + err.ToString());
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                TTLogger.Log("Exception in GetGroupInvalids (" + mPort.ToString() + ")");
            }
            return false;
        }

        /// <summary>
        /// Iterates mInvalid directly by index and returns true whenever it held entries, even if
        /// some requests failed to send.
        /// </summary>
        private bool GetInvalids()
        {
            try
            {
                if (mInvalid.Count > 0)
                {
                    mNoAnswerReceived++;
                    for (int i = 0; i < mInvalid.Count; i++)
                    {
                        if (mStop)
                            return false;
                        TTAdres adr = mInvalid[i];
                        int err = mPort.FunctionGet(adr.Centrale, adr.mFnc, adr.mNr);
                        if (err < 0)
                            TTLogger.Log("FunctionGet not send (" + mPort.ToString() + "): " + err.ToString());
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                TTLogger.Log("Exception in GetInvalids (" + mPort.ToString() + ")");
            }
            return false;
        }

        /// <summary>
        /// Returns true when alarms were pending.
        /// </summary>
        private bool GetInvalidAlarms()
        {
            try
            {
                if (mInvalidAlarms.Count > 0)
                {
                    mNoAnswerReceived++;
                    for (int i = 0; i < mInvalidAlarms.Count; i++)
                    {
                        if (mStop)
                            return false;
                        int err = mPort.FunctionGet(mInvalidAlarms[i].Centrale, NbtConstants.FNCALARM, mInvalidAlarms[i].mNr);
                        if (err < 0)
                            TTLogger.Log("FunctionGet not send (" + mPort.ToString() + "): " + err.ToString());
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                TTLogger.Log("Exception in GetInvalidAlarms (" + mPort.ToString() + ")");
            }
            return false;
        }

        /// <summary>
        /// Opens a single log channel per call, cycling through the list: with three channels
        /// successive calls use 0, 1, 2, 0.
        /// </summary>
        private void OpenLog()
        {
            if (mStop)
                return;

            try
            {
                if (mLogChannels.Count > 0)
                {
                    int loadErr = mPort.FunctionLog(mLogChannels[mLogTeller], 0xff);
                    if (loadErr < 0)
                        TTLogger.Log("FunctionLog not send (" + mPort.ToString() + "): " + loadErr.ToString());

                    mLogTeller++;
                    if (mLogTeller >= mLogChannels.Count)
                        mLogTeller = 0;
                }
            }
            catch (Exception)
            {
                TTLogger.Log("Exception in OpenLog (" + mPort.ToString() + ")");
            }
        }
    

        /// <summary>
        /// Waits 60 seconds on an activated port and 10 seconds otherwise; an interrupt ends the
        /// wait early and the loop carries on.
        /// </summary>
        private void Sleep()
        {
            try
            {
                if (mStop)
                    return;
                if (mPort.mActivated)
                    Thread.Sleep(60 * 1000);
                else
                    Thread.Sleep(10 * 1000);
            }
            catch (ThreadInterruptedException)
            {
                TTLogger.Log("Port (" + mPort.ToString() + "): Start receiving");
            }
        }

        public override string ToString()
        {
            // The null-conditional gives an empty port part before OpenConnection has created the
            // port.
            return mName + " (" + mServerName + ":" + mPort?.ToString() + ")";
        }

        /// <summary>
        /// Returns -1 before the creation date or once four days (345600 seconds) have passed;
        /// otherwise it returns how many whole days remain out of 3. For example, 30 hours gives
        /// 108000 seconds, which is below 172800, so the result is 2. Any exception also yields -1.
        /// </summary>
        public int GetEvaluation()
        {
            try
            {
                DateTime today = DateTime.Now;
                if (today.CompareTo(mCreationDate) == -1)
                {
                    return -1;
                }
                else
                {
                    TimeSpan span = today.Subtract(mCreationDate);
                    long count = (long)span.TotalSeconds;
                    // The windows are whole days of 86400 seconds: under one day gives 3, under
                    // two gives 2, under three gives 1 and under four gives 0.
                    if (count < 345600)
                    {
                        if (count < 0)
                            return 3;
                        if (count < 86400)
                            return 3;
                        if (count < 172800)
                            return 2;
                        if (count < 259200)
                            return 1;
                        return 0;
                    }
                    return -1;
                }
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
