/*
 * A row control for one part of an interface upgrade. It shows the part name, a packet label, an
 * include check box and a progress bar, with the last three bound to an InterfaceUpgradePartInfo.
 */
using System.Windows.Forms;
using be.cyladex.nbtfile.classes;

namespace be.cyladex.prosoft.usercontrols
{
    public partial class InterfaceUpgradePart : UserControl
    {
        private InterfaceUpgradePartInfo mInfo = null;

        private long send = 0;

        internal InterfaceUpgradePart()
        {
            InitializeComponent();
        }
        internal InterfaceUpgradePart(InterfaceUpgradePartInfo info)
        {
            InitializeComponent();
            mInfo = info;

            this.Dock = DockStyle.Fill;

            // A PartNr of 0 is labelled as the firmware; any other value is labelled as a library
            // with that number.
            if (info.PartNr != 0)
                lblPartNumber.Text = "Upgrade library " + mInfo.PartNr.ToString();
            else
                lblPartNumber.Text = "Upgrade firmware";

            // Through these bindings mInfo drives the label and progress bar, and the check box
            // writes the include choice back into it.
            lblPackets.DataBindings.Add("Text", mInfo, InterfaceUpgradePartInfo.LabelPropertyName);
            chbInclude.DataBindings.Add("Checked", mInfo, "IncludeInUpgrade");
            pgbProgress.DataBindings.Add("Value", mInfo, InterfaceUpgradePartInfo.PercentagePropertyName);
        }

        internal void SetUpgrading(bool upgrading)
        {
            // During an upgrade, included parts hide the check box and show progress, while
            // excluded parts are disabled and keep the check box. Outside an upgrade, every part
            // is enabled with its check box shown.
            if (upgrading)
            {
                if (mInfo.IncludeInUpgrade)
                {
                    this.Enabled = true;
                    tlpInclude.Visible = false;
                    pgbProgress.Visible = true;
                }
                else
                {
                    this.Enabled = false;
                    tlpInclude.Visible = true;
                    pgbProgress.Visible = false;
                }
            }
            else
            {
                this.Enabled = true;
                tlpInclude.Visible = true;
                pgbProgress.Visible = false;
            }
        }

        internal long GetSendBytes()
        {
            return send;
        }

    }
}
