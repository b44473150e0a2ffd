/*
 * Hosts a NumericUpDown in a ToolStrip. The box is fixed at 35 by 23 pixels inside a 38 by 23
 * item, and its Value, Minimum and Maximum pass straight through. The item re-raises the box's
 * ValueChanged with itself as sender.
 */
using System.Windows.Forms;

using System.Drawing;

namespace be.cyladex.prosoft.forms.gui
{
    //	ToolStripNumericUpDown
    [System.Windows.Forms.Design.ToolStripItemDesignerAvailabilityAttribute(System.Windows.Forms.Design.ToolStripItemDesignerAvailability.ToolStrip)]
    public class ToolStripNumericUpDown : ToolStripControlHost
    {
        #region " Initialization "

        public ToolStripNumericUpDown() : base(new NumericUpDown())
        {
			this.Size = new System.Drawing.Size(38, 23);
            NumericUpDown num = Control as NumericUpDown;
            num.Size = new System.Drawing.Size(35, 23);
            num.MaximumSize = new System.Drawing.Size(35, 23);
            num.MinimumSize = new System.Drawing.Size(35, 23);
            // AutoSize is off and the minimum and maximum sizes equal the size, so the box stays
            // 35 by 23.
            num.AutoSize = false;
            num.TextAlign = HorizontalAlignment.Right;
		}

        public NumericUpDown NumericUpDownControl
        {
            get { return Control as NumericUpDown; }
        }

        #endregion

        #region " Properties "

        public decimal Value
		{
			get
			{
				return NumericUpDownControl.Value;
            }
            set
            {
                 // NumericUpDown rejects a value outside Minimum to Maximum with an exception, so
                 // set the range first.
                 NumericUpDownControl.Value = value; 
            }
		}

        public decimal Maximum
        {
            get
            {
                return NumericUpDownControl.Maximum;
            }
            set
            {
                // Lowering Maximum below the current Value pulls Value down to the new Maximum.
                NumericUpDownControl.Maximum = value;
            }
        }

        public decimal Minimum
        {
            get
            {
                return NumericUpDownControl.Minimum;
            }
            set
            {
                NumericUpDownControl.Minimum = value;
            }
        }
        #endregion

        #region " Event handling "

        /// <summary>
        /// The host calls this when the control is attached, which links the inner ValueChanged to
        /// the item's own event.
        /// </summary>
        protected override void OnSubscribeControlEvents(Control c)
        {
            // Call the base so the base events are connected.
            base.OnSubscribeControlEvents(c);

            // Cast the control to a NumericUpDown control.
            NumericUpDown numericUpDown = (NumericUpDown)c;

            // Add the event.
            numericUpDown.ValueChanged += new System.EventHandler(OnValueChanged);
        }

        /// <summary>
        /// Removing a newly created delegate works because delegates compare equal when their
        /// target and method match.
        /// </summary>
        protected override void OnUnsubscribeControlEvents(Control c)
        {
            // Call the base method so the basic events are unsubscribed.
            base.OnUnsubscribeControlEvents(c);

            // Cast the control to a NumericUpDown control.
            NumericUpDown numericUpDown = (NumericUpDown)c;

            // Remove the event.
            numericUpDown.ValueChanged -= new System.EventHandler(OnValueChanged);
        }



        // Declare the event.
        public event System.EventHandler ValueChanged;

        // Raise the event.
        private void OnValueChanged(object sender, System.EventArgs e)
        {
            // ValueChanged is null while nothing is subscribed.
            if ((ValueChanged != null))
            {
                // The sender is the item rather than the inner box, so handlers see the ToolStrip
                // item.
                ValueChanged(this, e);
            }
        }

        #endregion

    }
}
