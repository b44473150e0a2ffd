/*
 * Combines workspace context, property-change notification, disposal and logging, adding read-only
 * IniWriter and IniReader accessors.
 */
using System;
using System.ComponentModel;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.doip;

namespace be.cyladex.prosoft.Interfaces
{
    public interface IProsoftWorkspaceContext : IWorkspaceContext,
        INotifyPropertyChanged,IDisposable,ILogProvider 
    {
        IniWriter DoipWriter { get; }
        IniReader DoipReader { get; }
    }
}
