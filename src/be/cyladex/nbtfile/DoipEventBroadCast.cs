/*
 * Provides process-wide static events that any code can raise and subscribe to, relaying
 * property-change and preview-change notifications.
 */
using System;
using System.ComponentModel;

namespace be.cyladex.nbtfile
{
    public static class DoipEventBroadCast
    {
        private static readonly object _syncRoot = new object();

        public static event PropertyChangedEventHandler PropertyChanged;

        public static void FirePropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            // The shared lock means that only one of these fire methods runs at a time, even
            // across the two events. The null check makes firing harmless when there are no
            // subscribers.
            lock (_syncRoot)
            {
                if (PropertyChanged == null) return;

                PropertyChanged(sender, eventArgs);
            }
        }
        
        public static event EventHandler<PreviewPropertyChangedEventArgs> PreviewPropertyChanged;

        public static void FirePreviewPropertyChanged(object sender, PreviewPropertyChangedEventArgs eventArgs)
        {
            lock (_syncRoot)
            {
                if (PreviewPropertyChanged == null) return;

                PreviewPropertyChanged(sender, eventArgs);
            }
        }
    }
}
