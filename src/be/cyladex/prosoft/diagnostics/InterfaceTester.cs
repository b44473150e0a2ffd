/*
 * Scans the bus interfaces of the active central on a worker thread. After a 20-second wait, it
 * walks every enabled bus from 1 to 5 and, for each address in the range chosen by the setting,
 * sends an interface query through the connection service and shows progress on the main form.
 * Replies are not read here; the loop only paces the queries at 500 ms each. Only a scan that runs
 * to the end re-enables the search button through the form.
 */
using System;
using System.Threading;
using be.cyladex.prosoft.forms;
using be.cyladex.communication.Interfaces;

namespace be.cyladex.prosoft.diagnostics
{
    internal class InterfaceTester
    {
        public const int INPUT = 1;
        public const int OUTPUT = 2;

        private ITdsConnectionService mPort;
        private bool[] mBusses;
        private FormMain FrmMain;
        /// <summary>
        /// Checked before every query, and run resets it to false at its start, so a stop only
        /// takes effect when set after the thread has begun; a stopped scan returns without calling
        /// SetBtnSearchInterfaces.
        /// </summary>
        internal bool mStopRunning = false;
        private int mSetting;

        //**********************************************************************
        //*** Constructor
        //**********************************************************************
        public InterfaceTester(ITdsConnectionService sock, bool[] busses, FormMain parent, int set)
        {
            mPort = sock;
            mBusses = busses;
            FrmMain = parent;
            mSetting = set;
        }
        
        //**********************************************************************
        //*** Execute thread
        //**********************************************************************
        public void run()
        {
            mStopRunning = false;
            int min = GetMinimumAdres(mSetting);
            int max = GetMaximumAdres(mSetting);

            try
            {
                //Bij het opstarten geven de bus interfaces een aantal 
                //ONV_ADRESGEVRAAG frames uit. Dit uitdelen van het adres neemt totaal ongeveer 20 sec in beslag
                //zie pagina 14 en 16 van de serieconfiguratie (handleiding)
                Thread.Sleep(20000);
            }
            catch (ThreadInterruptedException)
            {
                // An interrupt during the startup wait ends the scan only when a stop was
                // requested; otherwise scanning simply starts early.
                if (mStopRunning)
                    return;
            }

            // van bus 1 tot en met 5
            for (int i = 1; i <= 5; i++)
            {   
                // Bus i reads mBusses[i-1], so the array needs at least five entries.
                if (mBusses[i-1])
                {   
                    // The upper bound is exclusive: INPUT scans 1 to 98, OUTPUT scans 100 to 199,
                    // and any other setting scans 1 to 199.
                    for (int j = min; j < max; j++)
                    {
                        if (mStopRunning)
                            return;

                        mPort.SendInterfaceGet(FrmMain.ActiveCentrale.Nr, (byte)i, (byte)j);
                        
                        String id;
                        // Addresses from 100 up are shown as output blocks, for example j = 105
                        // becomes O5, while j = 7 becomes I7.
                        if (j < 100)
                        {
                            // het interface nummer
                            id = "I" + j.ToString();
                        } else
                        {
                            // en het nummer van het output blok
                            id = "O" + (j-100).ToString();
                        }
                        FrmMain.SetDiagNosticsLabel(String.Format(FrmMain.RsmText.GetString("SearchingInterface"), id, i));
                        try
                        {
                            Thread.Sleep(500);
                        } 
                        catch (ThreadInterruptedException)
                        {
                        }
                    }
                }
            }
            FrmMain.SetBtnSearchInterfaces();
        }
        
        public static int GetMinimumAdres(int set)
        {
            if (set == OUTPUT)
                return 100;
            return 1;
        }

        public static int GetMaximumAdres(int set)
        {
            if (set == INPUT)
                return 99;
            return 200;
        }
    }
}
