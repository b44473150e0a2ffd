using System.Collections.Generic;
using System.Windows.Forms;
using be.cyladex.communication.socket;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft.avsoft.avsoft.communication;

namespace be.cyladex.prosoft.avsoft.avsoft.userControls {
    /// <summary>
    /// Tester for codes learned and sent by an IR cookie (TDS14065) on a central unit's bus: the connected
    /// central units report their IR cookies, one is chosen in the list, and tests and recordings go to it.
    /// </summary>
    public class ucTestIR : ucTest {
        private ComboBox cmbInterfaces = new ComboBox();

        public ucTestIR() {
            IrCommunicator communicator = new IrCommunicator();
            communicator.IrCookieStatusReceived += Communicator_IrCookieStatusReceived;
            Communicator = communicator;
            cmbInterfaces.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbInterfaces.Width = 150;
            cmbInterfaces.SelectedIndexChanged += (s, e) => communicator.CurrentAddress = cmbInterfaces.SelectedItem as BusAdres;
            pnlButtons.Controls.Add(cmbInterfaces);
            pnlButtons.Controls.SetChildIndex(cmbInterfaces, 0);
        }

        public void SetConnectionsInfo(SortedList<int, TdsPortWrapper> connections) {
            cmbInterfaces.Items.Clear();
            ((IrCommunicator)Communicator).SetConnectionsInfo(connections);
        }

        private void Communicator_IrCookieStatusReceived(IrCommunicator sender, InterfaceStatus status) {
            // Reports come from the connection's thread.
            if (InvokeRequired) {
                BeginInvoke(new MethodInvoker(() => Communicator_IrCookieStatusReceived(sender, status)));
                return;
            }
            if (!cmbInterfaces.Items.Contains(status.mAdres)) cmbInterfaces.Items.Add(status.mAdres);
            if (cmbInterfaces.SelectedIndex < 0) cmbInterfaces.SelectedIndex = 0;
        }
    }
}
