/*
 * Holds an old and proposed new value that a handler may cancel.
 */
using System.ComponentModel;

namespace be.cyladex.nbtfile.CustomEventArgs
{
    public class PreviewCancelEventArgs<T> : CancelEventArgs
    {
        public T OldValue { get; set; }
        public T NewValue { get; set; }
    }
}
