using System;
using System.Collections.Generic;
using be.cyladex.nbtbase.classes;
using System.Windows.Forms;
using be.cyladex.resources.Resources;
using System.Resources;

namespace be.cyladex.nbtfile.doip.service
{
    /// <summary>
    /// Class that presents the No Action Timer service device (pseudo device).
    /// </summary>
    public class NoActionService : ServiceDevice
    {
        /// <summary>The timer actions, in the order of the legacy Tables.Services names.</summary>
        private enum NoActionServiceDeviceActions { RESET = 0, CONTROL = 1 }

        public NoActionService(string name, TTAdres address) : base(name, address) { }

        /// <summary>
        /// The action values are the NoActionServiceDeviceActions members, and their labels are
        /// looked up in the resources on every call.
        /// </summary>
        internal override List<CmbObject> GetActions()
        {
            ResourceManager ProsoftNamesResManager = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(ProsoftNames).Assembly);
            List<CmbObject> serviceDeviceActions = new List<CmbObject>();

            serviceDeviceActions.Add(new CmbObject((int)NoActionServiceDeviceActions.RESET, ProsoftNamesResManager.GetString("RESETTIMER")));
            serviceDeviceActions.Add(new CmbObject((int)NoActionServiceDeviceActions.CONTROL, ProsoftNamesResManager.GetString("CONTROLTIMER")));

            return serviceDeviceActions;
        }
    }
}
