using System;
using System.Resources;
using System.Windows.Forms;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft.usercontrols;

namespace be.cyladex.prosoft.diagnostics
{
    internal partial class FormUpgrade : Form
    {
        /// <summary>
        /// Text for the upgrade dialog comes from the MainForm resources. It is read through the
        /// assembly that holds ProsoftNames.
        /// </summary>
        public ResourceManager RsmText;

        public InterfaceStatus Status { get; private set; }

        internal FormUpgrade(InterfaceStatus status)
        {
            InitializeComponent();
            RsmText = new ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            Status = status;

            okCancelPanel1.OKButton.Text = RsmText.GetString("Upgrade");
            okCancelPanel1.OKButton.Click += new EventHandler(OKButton_Click);

            txbInterfaceName.Text = status.GetName();
            txbCurrentVersion.Text = status.GetVersion(0) + "";
            txbNewVersion.Text = status.GetAvailableVersion() + "";

            // Set when any upgrade part is already marked for inclusion. It then locks the parts
            // list below.
            bool partIncluded = false;
            // Numbered parts first, part 0 last
            foreach (InterfaceUpgradePartInfo part in Status.UpgradeParts)
            {
                if (part.PartNr != 0)
                {
                    flpInterfaceUpgradeParts.Controls.Add(new InterfaceUpgradePart(part));
                    if (part.IncludeInUpgrade)
                        partIncluded = true;
                }
            }
            // This pass adds only part 0 to the list, but checks the include flag of every part.
            foreach (InterfaceUpgradePartInfo part in Status.UpgradeParts)
            {
                if (part.PartNr == 0)
                    flpInterfaceUpgradeParts.Controls.Add(new InterfaceUpgradePart(part));
                if (part.IncludeInUpgrade)
                    partIncluded = true;
            }
            // The parts list stays editable only while no part is marked for upgrade.
            flpInterfaceUpgradeParts.Enabled = !partIncluded;

            // When the dialog opens on an upgrade already running, it shows the running state
            // right away.
            if (status.mUpgrading != 0)
                SetUpgrading(true);

            // The progress bar follows the status object's total progress property through data
            // binding.
            pgbTotal.DataBindings.Add("Value", Status, InterfaceStatus.TotalProgressPropertyName);
            Status.UpgradeFinishedEvent += new UpgradeFinishedHandler(mStatus_UpgradeFinishedEvent);
        }

        /// <summary>
        /// The dialog closes itself as soon as the status reports the upgrade finished. The address
        /// is not used.
        /// </summary>
        private void mStatus_UpgradeFinishedEvent(BusAdres adres)
        {
            Close();
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            if (Status.HasPartMarkedForUpgrade())
            {
                Status.DoUpgrade();
                SetUpgrading(true);
            }
            else
                TTMessageBox.Show(RsmText.GetString("msbText79"));
        }

        /// <summary>
        /// While upgrading, Cancel becomes Hide, Upgrade is disabled and every part row is locked.
        /// The loop casts every child to InterfaceUpgradePart, so the parts panel may hold nothing
        /// else.
        /// </summary>
        private void SetUpgrading(bool upgrading)
        {
            if (upgrading)
                okCancelPanel1.CancelButton.Text = RsmText.GetString("Hide");
            else
                okCancelPanel1.CancelButton.Text = RsmText.GetString("Cancel");

            okCancelPanel1.OKButton.Enabled = !upgrading;
            foreach (InterfaceUpgradePart part in flpInterfaceUpgradeParts.Controls)
            {
                part.SetUpgrading(upgrading);
            }
        }
    }
}
