/*
 * Event data that carries the workspace connection mode at log-out and the installation involved.
 * Both values are set once in the constructor and are read-only outside the class.
 */
using System;
using be.cyladex.communication;
using be.cyladex.prosoft.Classes.cloud.Models;

namespace be.cyladex.prosoft.EventArg
{
    public class LogOutEventArg : EventArgs
    {
        public ConnectionMode WorkspaceConnectionModeOnLogOut { get; private set; }
        public InstallationInfo Installation { get; private set; }

        public LogOutEventArg(ConnectionMode workspaceConnectionModeOnLogOut, InstallationInfo installation)
        {
            WorkspaceConnectionModeOnLogOut = workspaceConnectionModeOnLogOut;
            Installation = installation;
        }
    }
}
