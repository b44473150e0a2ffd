/*
 * Hands a transmit request to the connection's worker thread and registers the central unit with
 * the current cloud installation. TransmitNbt stores the display, sets the download action and
 * interrupts a live worker thread, reporting whether the request was handed over.
 * CheckInstallation adds the unit only when an installation exists, validates against the known
 * centrals and lacks this serial number.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Timers;
using System.Windows.Forms;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.prosoft.Classes;
using be.cyladex.prosoft.forms;
using be.cyladex.prosoft.Classes.Extensions;
using be.cyladex.prosoft.Classes.cloud.Models;
using System.Reactive.Subjects;

namespace be.cyladex.prosoft.connections
{
    public partial class CentraleConnection : INotifyPropertyChanged, IPassWordRequester, ILogProvider, IComparable, IDisposable
    {
        #region GET / SET / EVENTS

        internal bool TransmitNbt(ConnectionDisplay cd)
        {
            ConnectionDisplay = cd;
            if (mThread != null && mThread.IsAlive)
            {
                if (IsConnectedOrRunning())
                {
                    mDownloadAct = DA_TRANSMIT;
                    // The action is set before the interrupt, so it is already in place when the
                    // thread wakes.
                    mThread.Interrupt();
                    return true;
                }
            }
            // Reached when no thread is alive or the connection is not connected or running; the
            // display is still stored.
            return false;
        }

        private void CheckInstallation() 
        {
            // THIS FUNCTION WILL MAKE SURE THE CENTRAL UNIT EVENTUALLY GETS ADDED TO THE CLOUD INSTALLATION.
            if (WorkspaceContext.Current.Installation == null) return;

            var validation = WorkspaceContext.Current.Installation.isInstallationValid(WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales);

            if (!validation) return;

            // Matching on the integer serial number keeps the same unit from being added twice.
            if (WorkspaceContext.Current.Installation.CentralUnits.Any(z => z.SerialNumber == Central.GetSerialNumberAsInt())) return;

            try
            {
                WorkspaceContext.Current.CloudService.AddCentralUnit(WorkspaceContext.Current.Installation, Central.ToCentralUnitInfo());
            }
            catch (Exception)
            {
                // The failure is swallowed and logged as Information, so callers never see it.
                _relayLogStream.OnNext(new LogEntry(Origin.CLIENT, "Transmitting", GetType().Name, string.Format(@"Failed to add add central unit {0} to the cloud installation", Central.Nr), EventLogEntryType.Information));
            }
        }
        #endregion
    }
}
