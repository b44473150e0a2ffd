/*
 * Edits a TTRelay's power and its Option flag, with the flag chosen by the fluorescent and normal
 * radio buttons. It follows the same pattern as the dimmer options, without a dim level. Assigning
 * DataModel or Relay loads the relay's values into the controls, and control events write edits
 * straight back to it.
 */
using System;
using be.cyladex.prosoft.forms.IInterfaces;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtbase.constants;
using be.cyladex.resources.Resources;
using System.Windows.Forms;
using System.Resources;

namespace be.cyladex.prosoft.forms.gui.OutputOptions
{
    [OutputOptions(typeof(TTRelay), false, global::be.cyladex.nbtbase.constants.Interfaces.PLUGIN)]
    public partial class DefaultCoupledRelayOptions : UserControl, TTInterfaceScreenPart
    {

        public Interface TTinterface
        {
            get;
            set;
        }

        public object DataModel
        {
            get { return Relay; }
            set
            {
                // A null value fails the type test and throws, unlike assigning Relay directly.
                if (value is TTRelay)
                    Relay = (TTRelay)value;
                else throw new InvalidCastException(string.Format("Data model must by an instance of {0}", typeof(TTRelay).Name));
            }
        }
        
        private TTRelay _relay;
        public TTRelay Relay
        {
            get { return _relay; }
            set
            {
                // Reassigning the same instance does not reload the controls.
                if (ReferenceEquals(_relay, value)) return;
                BeforeRelayChange();
                _relay = value;
                AfterRelayChange();
            }
        }

        public DefaultCoupledRelayOptions()
        {
            InitializeComponent();
        }

        public void OnActivation(params object[] paramaterObject)
        {

        }

        private void AfterRelayChange()
        {
            if (Relay == null) return;
            // Setting the radio buttons fires their CheckedChanged handlers, which write the same
            // Option value back.
            txbPower.Text = Relay.mPower.ToString();

            if (Relay.Option)
            {
                chbFluorescent.Checked = true;
                chbNormalDimmer.Checked = false;
            }
            else
            {
                chbFluorescent.Checked = false;
                chbNormalDimmer.Checked = true;
            }
        }

        private void BeforeRelayChange()
        {

        }

        private void chbFluorescent_CheckedChanged(object sender, EventArgs e)
        {
            // Both buttons raise CheckedChanged on a switch; the guard lets only the newly checked
            // one write.
            if (!chbFluorescent.Checked) return;

            Relay.Option = true;
        }

        private void chbNormalDimmer_CheckedChanged(object sender, EventArgs e)
        {
            if (!chbNormalDimmer.Checked) return;

            Relay.Option = false;
        }


        private void txbPower_Leave(object sender, EventArgs e)
        {
            try
            {
                // Unparseable or out-of-range text such as "9999999999" puts the relay's current
                // power back.
                int newVal = int.Parse(txbPower.Text);

                Relay.mPower = newVal;
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                // set original back
                txbPower.Text = Relay.mPower.ToString();
            }
        }
    }
}
