/*
 * Provides awaitable delays: each overload returns a task that a one-shot System.Threading.Timer
 * completes once the given time has passed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GUISOFT.Extensions
{
    public static class TaskEx
    {
        public static Task Delay(int milliseconds)
        {            
            var tcs = new TaskCompletionSource<object>();
            // A period of -1 stops the timer from repeating, so it fires once and completes the
            // task exactly once.
            new Timer(_ => tcs.SetResult(null)).Change(milliseconds, -1);
            return tcs.Task;
        }
        public static Task Delay(TimeSpan time)
        {
            var tcs = new TaskCompletionSource<object>();
            new Timer(_ => tcs.SetResult(null)).Change((int)time.TotalMilliseconds, -1);
            return tcs.Task;
        }

    }
}
