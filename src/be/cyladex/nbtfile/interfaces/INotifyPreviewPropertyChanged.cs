/*
 * Declares one event that carries PreviewPropertyChangedEventArgs, using the standard EventHandler
 * pattern.
 */
using System;

namespace be.cyladex.nbtfile.interfaces
{
    public interface INotifyPreviewPropertyChanged
    {
        event EventHandler<PreviewPropertyChangedEventArgs> PreviewPropertyChanged;
    }
}
