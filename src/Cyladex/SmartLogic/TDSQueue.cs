/*
 * A blocking first-in, first-out queue guarded by one lock. push enqueues and pulses one waiter;
 * pop waits while the queue is empty and no stop is pending. Stop sets the flag and wakes a
 * waiter, and that pop returns null and clears the flag, so the next pop blocks again.
 */
using System.Collections.Generic;
using System.Collections;

namespace Cyladex.SmartLogic
{
    public class TDSQueue
    {
        private bool mStop = false;
        private Queue mQueue = new Queue();
        private readonly object listLock = new object();
        public TDSQueue()
        {            
        }
        public void push(object o)
        {
            lock (listLock)
            {
                mQueue.Enqueue(o);
                System.Threading.Monitor.Pulse(listLock);
            }
        }
        public object pop()
        {
            lock (listLock)
            {
                while (mQueue.Count == 0 && mStop == false)
                {
                    try
                    {
                        System.Threading.Monitor.Wait(listLock);
                    }
                    catch (System.Threading.ThreadInterruptedException)
                    {
                    }
                }
                // A pending stop wins over queued items: pop returns null even when messages are
                // still waiting, and they stay in the queue.
                if (mStop == true)
                {
                    mStop = false;
                    return null;
                }
                return mQueue.Dequeue();

            }
        }
        public void Stop()
        {
            mStop = true;
            lock (listLock)
            {
                System.Threading.Monitor.Pulse(listLock);
            }
        }
    }
}
