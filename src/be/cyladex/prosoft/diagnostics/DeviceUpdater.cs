/*
 * Keeps a set of device addresses and a background thread that polls them: every 30 seconds, while
 * the connection is up, it sends a function-get request for each address. Push adds an address
 * under a lock, skipping duplicates, and interrupts the thread's sleep so the new address is
 * polled at once. The thread always works on a snapshot of the list. A change to a nonzero current
 * function also sends one log request for that function. Start creates the thread, so it must run
 * before Push, stop, IsAlive or Join.
 */
using System;
using System.Collections.Generic;
using be.cyladex.nbtbase.classes;
using System.Threading;
using be.cyladex.communication.Interfaces;

namespace be.cyladex.prosoft.diagnostics
{
    //Request new message from devices
    internal class DeviceUpdater
    {
        /// <summary>
        /// Shared between callers and the update thread; every access locks on this list.
        /// </summary>
        private List<TTAdres> toUpdateList;

        private ITdsConnectionService mPort;

        private byte _currentFunction;
        public byte CurrentFunction
        {
            get { return _currentFunction; }
            set{
                // The early return means the log request in OnCurrentFunctionChanged is sent only
                // on a real change.
                if (_currentFunction == value) return;
                _currentFunction = value;
                OnCurrentFunctionChanged();
            }
        }
        
        internal DeviceUpdater(ITdsConnectionService poort)
        {
            toUpdateList = new List<TTAdres>();
            mPort = poort;
        }

        internal void Push(TTAdres adr)
        {
            // For example, pushing an address with mFnc 3 while the current function is 0 sends
            // one log request for function 3, even if the address was already in the list.
            if (!(adr.mFnc == CurrentFunction))
                CurrentFunction = adr.mFnc;

            lock (toUpdateList)
            {
                if (!toUpdateList.Contains(adr)) 
                    toUpdateList.Add(adr);
            }
            
            // Wakes the thread from its sleep, or makes its next sleep end at once, so the list is
            // polled without waiting up to 30 seconds.
            mUpdateThread.Interrupt();
        }
        internal void Remove(TTAdres adr)
        {
            lock (toUpdateList)
                toUpdateList.Remove(adr);
        }

        internal void RemoveAll()
        {
            lock (toUpdateList)
                toUpdateList.Clear();
        }

        internal void Start()
        {
            mUpdateThread = new Thread(UpdateDevices);
            try
            {
                mUpdateThread.Name = "Diagnostics device update thread";
            }
            catch (Exception) { }

            mUpdateThread.Start();
        }

        //Send a status get-message to the devices
        private bool mNeedToStop = false;
        Thread mUpdateThread = null;

        internal void UpdateDevices()
        {
            while (!mNeedToStop)
            {
                if (mNeedToStop) return;

                TTAdres[] copy;
                // The copy lets the sends run without holding the lock, so Push and Remove are not
                // blocked meanwhile.
                lock (toUpdateList)
                    copy = toUpdateList.ToArray();

                if (mPort.ConnectionStatus == be.cyladex.communication.ConnectionStatus.Connected)
                {

                    foreach (TTAdres to_request in copy)
                    {
                        try
                        {
                        // Each send failure is swallowed, so one bad address does not stop the
                        // rest.
                        mPort.SendFunctionGet(to_request.Centrale, to_request.mFnc, to_request.mNr);
                        }
                        catch (Exception) { }
                    }
                }

                try
                {
                    Thread.Sleep(30000);
                }
                catch (ThreadInterruptedException) { }
                catch (Exception) { }
            }
        }

        internal void stop()
        {
            // The flag is set before the interrupt, so the woken thread sees it when the loop
            // condition is checked and exits.
            mNeedToStop = true;
            mUpdateThread.Interrupt();
        }

        internal bool IsAlive()
        {
            return mUpdateThread.IsAlive;
        }

        internal void Join()
        {
            if(mUpdateThread.IsAlive) {
                try {
                    // Waits at most 5 seconds; the thread may still be running afterwards.
                    mUpdateThread.Join(5000);
                }
                catch (Exception) { }
            }
        }

        private void OnCurrentFunctionChanged()
        {
            //Vraagt foutmeldingen op bij openen diagnose, zowel voor verlichting en domotica
            if( CurrentFunction != 0)
                mPort.SendFunctionLog(CurrentFunction, 255);
        }
    }
}
