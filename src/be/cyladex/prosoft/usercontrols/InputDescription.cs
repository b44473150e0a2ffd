/*
 * Exposes properties that show or hide the checkboxes of a designer-built input panel. Most
 * forward straight to one checkbox, while the two couple checkboxes depend on the Rotated and
 * CoupeVisible flags, and setting either flag reruns CheckCoupleVisibility.
 */
using System.Windows.Forms;

namespace be.cyladex.prosoft.usercontrols
{
    public partial class InputDescription : UserControl
    {
        private bool mRotated = false;
        public bool Rotated
        {
            get
            {
                return mRotated;
            }
            set
            {
                mRotated = value;
                CheckCoupleVisibility();
            }
        }
        private bool mCoupleVisible = false;
        /// <summary>
        /// These getters read Control.Visible, which also returns false while this control or a
        /// parent is not shown.
        /// </summary>
        public bool ButtonVisible
        {
            get { return chbButtonEnable.Visible; }
            set { chbButtonEnable.Visible = value; }
        }
        public bool RemoteVisible
        {
            get { return chbRemoteControl.Visible; }
            set { chbRemoteControl.Visible = value; }
        }
        public bool InvertVisible
        {
            get { return chbInvertInput.Visible; }
            set { chbInvertInput.Visible = value; }
        }
        public bool EdgeTriggeredVisible
        {
            get { return chbEdgeTriggered.Visible; }
            set { chbEdgeTriggered.Visible = value; }
        }
        public bool PulseCounterVisible
        {
            get { return chbPulse.Visible; }
            set { chbPulse.Visible = value; }
        }
        public bool CoupeVisible
        {
            get { return mCoupleVisible; }
            set
            {
                mCoupleVisible = value;
                CheckCoupleVisibility();
            }
        }
        public InputDescription()
        {
            InitializeComponent();
            
        }
        /// <summary>
        /// With CoupeVisible on, exactly one couple box shows: horizontal when not rotated,
        /// vertical when rotated. With it off, both are hidden whatever Rotated holds.
        /// </summary>
        private void CheckCoupleVisibility()
        {
            if (mCoupleVisible)
            {
                chbCoupleHorizontal.Visible = !Rotated;
                chbCoupleVertical.Visible = Rotated;
            }
            else
            {
                chbCoupleHorizontal.Visible = false;
                chbCoupleVertical.Visible = false;
            }
        }
    }
}
