/*
 * A numeric up-down that shows a unit after its number and, when the user types a value, snaps it
 * to the nearest multiple of Increment. mValueSetByText records whether the next UpdateEditText
 * follows typing. Value, UpButton and DownButton clear it, so their changes skip the snapping, and
 * UpdateEditText sets it back afterwards. The unit is stripped before parsing and appended again
 * after the base class rewrites the box.
 */
using System;
using System.Windows.Forms;

namespace be.cyladex.nbtbase.usercontrols
{
    public class TTNumericUpDown : NumericUpDown
    {
        private string mUnit;
        private TextBox mTextBox;

        public string Unit
        {
            get { return mUnit; }
            // The unit is trimmed, and null means no unit is shown.
            set
            {
                if (value == null)
                    mUnit = null;
                else
                    mUnit = value.Trim();
            }
        }

        public new decimal Value
        {
            get { return base.Value; }
            set
            {
                if (base.Value != value)
                {
                    mValueSetByText = false;
                    base.Value = value;
                }
            }
        }

        private bool mValueSetByText = true;

        public TTNumericUpDown()
        {
            // Finds the inner text box among the base control's children. If none is found it
            // stays null, and unit handling is switched off.
            foreach (Control control in Controls)
                if (control is TextBox)
                {
                    mTextBox = (TextBox)control; break;
                }
        }

        public TTNumericUpDown(string unit): this()
        {
            Unit = unit;

        }

        //  Overwritten, because we need to update the mValueSetByText
        public override void UpButton()
        {
            mValueSetByText = false;
            base.UpButton();
        }

        //  Overwritten, because we need to update the mValueSetByText
        public override void DownButton()
        {
            mValueSetByText = false;
            base.DownButton();
        }

        //  Overwritten, because we need to check if the NumericUpDow->increment is not an exact devide of the textvalue

        protected override void UpdateEditText()
        {
            if (mValueSetByText)
            {
                // Without a text box or a unit, the plain base formatting is used and no unit is
                // appended.
                if (mTextBox == null || Unit == null)
                {
                    base.UpdateEditText();
                    return;
                }
                mTextBox.Text = GetNearestValidValueString(mTextBox.Text);
            }
            else
                mValueSetByText = true;

            //  Draw text with unit
            base.UpdateEditText();

            if (mUnit != null)
                mTextBox.Text = mTextBox.Text + " " + mUnit;
        }

        private string GetNearestValidValueString(string text)
        {
            // The unit is cut only when it appears after the first character, so "12 mm" becomes
            // "12 ".
            if (text.IndexOf(Unit) > 0) text = text.Substring(0, text.IndexOf(Unit));


            if (NeedToCheckIncrement())
            {
                try
                {
                    decimal d = decimal.Parse(text);
                    // With Increment 5, "12" leaves 2 ≤ 2.5 and becomes 10, and "13" leaves 3 and
                    // becomes 15; an exact midpoint rounds down. Text that fails to parse is
                    // returned with the unit removed.
                    decimal dif = d % Increment;

                    if (dif == decimal.Zero) return text;
                    if (dif <= Increment / 2) d -= dif;
                    else d = d + Increment - dif;

                    return d.ToString();
                }
                catch (Exception)
                {
                    return text;
                }


            }
            else
                return text;
        }

        private bool NeedToCheckIncrement()
        {
            // With an Increment of 1, snapping is skipped and the text is returned with only the
            // unit removed.
            return Increment != 1;
        }
    }
}
