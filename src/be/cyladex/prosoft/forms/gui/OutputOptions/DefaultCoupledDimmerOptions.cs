/*
 * Edits a TTDimmer's minimum dim level, its power and its Option flag, with the flag chosen by the
 * fluorescent and normal radio buttons. Assigning DataModel or Dimmer loads the dimmer's values
 * into the controls, and control events write edits straight back to it. The minimum-dim-level
 * support type configures the numeric box and is used to read and write the level.
 * SetMinDimLevelSupportType therefore belongs before the dimmer is assigned: changing it later
 * reconfigures the box but does not reload the value.
 */
using System;
using System.Windows.Forms;
using System.Resources;

using be.cyladex.prosoft.Extensions;
using be.cyladex.prosoft.forms.IInterfaces;

using be.cyladex.nbtfile.doip;
using be.cyladex.nbtbase.constants;
using be.cyladex.resources.Resources;

namespace be.cyladex.prosoft.forms.gui.OutputOptions
{
    [OutputOptions(typeof(TTDimmer), false, global::be.cyladex.nbtbase.constants.Interfaces.PLUGIN)]
    public partial class DefaultCoupledDimmerOptions : UserControl, TTInterfaceScreenPart
    {

        public Interface TTinterface
        {
            get;
            set;
        }

        public object DataModel
        {
            get { return Dimmer; }
            set
            {
                // Only a TTDimmer is accepted here; null fails the type test and throws, although
                // the Dimmer property itself accepts null.
                if (value is TTDimmer)
                    Dimmer = (TTDimmer)value;
                else throw new InvalidCastException(string.Format("Data model must by an instance of {0}", typeof(TTDimmer).Name));
            }
        }

        private TTDimmer _dimmer;
        public TTDimmer Dimmer
        {
            get { return _dimmer; }
            set
            {
                // Reassigning the same instance does not reload the controls.
                if (ReferenceEquals(_dimmer, value)) return;
                BeforeDimmerChange();
                _dimmer = value;
                AfterDimmerChange();
            }
        }

        private MinDimLevelSupport _minimumDimLevelSupportType;

        /// <summary>
        /// Determines the minimum dim levels
        /// </summary>
        private MinDimLevelSupport MinimumDimLevelSupportType
        {
            get { return _minimumDimLevelSupportType; }
            set
            {
                if (value == _minimumDimLevelSupportType) return;
                _minimumDimLevelSupportType = value;
                OnMinimumDimLevelSupportTypeChanged();
            }
        }


        public DefaultCoupledDimmerOptions()
        {
            InitializeComponent();
            // The property setter only reacts to a change, so the default support type is applied
            // here once.
            OnMinimumDimLevelSupportTypeChanged();
        }

        public void SetMinDimLevelSupportType(MinDimLevelSupport minimumDimLevelSupportType)
        {
            MinimumDimLevelSupportType = minimumDimLevelSupportType;
        }

        public void OnActivation(params object[] paramaterObject)
        {

        }

        private void AfterDimmerChange()
        {
            if (Dimmer == null) return;
            // Setting these controls fires their change handlers, which write the same values back
            // into the dimmer.
            nudMinDimLevel.Value = Dimmer.GetMinimumDimValue(MinimumDimLevelSupportType);
            txbPower.Text = Dimmer.mPower.ToString();

            if (Dimmer.Option)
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

        private void BeforeDimmerChange()
        {

        }

        private void chbFluorescent_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires on both the button that turned off and the one that turned on;
            // only the checked one writes.
            if (!chbFluorescent.Checked) return;

            Dimmer.Option = true;
        }

        private void chbNormalDimmer_CheckedChanged(object sender, EventArgs e)
        {
            if (!chbNormalDimmer.Checked) return;

            Dimmer.Option = false;
        }

        private void OnMinimumDimLevelSupportTypeChanged()
        {
            TTNumericUpDownEx.SetMinimumDimLevelType(nudMinDimLevel, MinimumDimLevelSupportType);
        }

        private void nudMinDimLevel_ValueChanged(object sender, EventArgs e)
        {
            Dimmer.SetMinimumDimValueInVolt(nudMinDimLevel.Value, MinimumDimLevelSupportType);
        }

        private void nudMinDimLevel_VisibleChanged(object sender, EventArgs e)
        {
            // The label shows or hides together with its box.
            lblMinDimLevel.Visible = nudMinDimLevel.Visible;
        }

        private void txbPower_Leave(object sender, EventArgs e)
        {
            try
            {
                // Text such as "12a", or a number outside the Int32 range, throws and puts the
                // dimmer's current power back.
                int newVal = int.Parse(txbPower.Text);

                Dimmer.mPower = newVal;
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                // set original back
                txbPower.Text = Dimmer.mPower.ToString();
            }
        }
    }
}
