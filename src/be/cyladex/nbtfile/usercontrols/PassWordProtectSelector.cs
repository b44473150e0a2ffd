/*
 * Shows a password-protection choice for one IPassWordProtectable target, with the layout picked
 * by the user table's PassWordManagement mode. Init must run before the check box is used, because
 * the CheckedChanged handler writes through the stored target: checked sets protection ID 1 and
 * unchecked sets 0.
 */
using System;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.resources.Resources;

using System.Resources;

using be.cyladex.nbtfile.users;

namespace be.cyladex.nbtfile.userControls
{
    public partial class PassWordProtectSelector : UserControl
    {
        private IPassWordProtectable mTarget;

        public void Init(UserTable ut, IPassWordProtectable target, String text)
        {
            mTarget = target;

            ut.CheckPassWordProtectable(mTarget);

            // Mode 1 shows only the single check box, ticked when the target already has
            // protection ID 1. Any other mode shows the advanced panel and leaves the check box
            // alone.
            switch (ut.PassWordManagement)
            {
                case 1:
                    pnlAdvanced.Visible = false;
                    pnlBasic.Visible = true;
                    chbPassWordProtect.Text = text;
                    if (mTarget.GetProtectionID() == 1) chbPassWordProtect.Checked = true;
                    break;
                default:
                    pnlAdvanced.Visible = true;
                    pnlBasic.Visible = false;
                    break;
            }
        }

        public void Init(UserTable ut, IPassWordProtectable target, String text, string heading)
        {
            Init(ut, target, text);
            grbBorder.Text = heading;
        }

        public PassWordProtectSelector()
        {
            InitializeComponent();
        }

        private void chbPassWordProtect_CheckedChanged(object sender, EventArgs e)
        {
            if (chbPassWordProtect.Checked) mTarget.SetProtectionID(1);
            else mTarget.SetProtectionID(0);
        }
    }
}
