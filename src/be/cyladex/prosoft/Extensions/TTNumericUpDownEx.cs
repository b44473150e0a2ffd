using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;

namespace be.cyladex.prosoft.Extensions
{
    public static class TTNumericUpDownEx
    {
        /// <summary>
        /// Fits the minimum dim level box to what the dimmer supports, the range TTDimmer stores
        /// (0 to 40): 0 to 4.0 V in steps of 0.1 in volt mode, 0 to 40 % in percent mode. Without
        /// support the box is hidden.
        /// </summary>
        public static void SetMinimumDimLevelType(this TTNumericUpDown nud, MinDimLevelSupport type)
        {
            nud.Visible = type != MinDimLevelSupport.NONE;
            if (type == MinDimLevelSupport.VOLTAGE)
            {
                nud.DecimalPlaces = 1;
                nud.Increment = 0.1m;
                nud.Maximum = 4;
                nud.Unit = "V";
            }
            else if (type == MinDimLevelSupport.PROCENT)
            {
                nud.DecimalPlaces = 0;
                nud.Increment = 1;
                nud.Maximum = 40;
                nud.Unit = "%";
            }
        }
    }
}
