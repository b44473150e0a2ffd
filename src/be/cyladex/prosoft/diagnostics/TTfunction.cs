/*
 * Shows a two-state function as a colored button beside a read-only caption on a diagnostics
 * panel, and lets the user trigger it. DrawDevice must run before OnClick or SetState, since both
 * use the button it creates. A click disables the button and hands off to Device_Click. The button
 * stays disabled until SetState receives data again, which re-enables it and colors it blue when
 * the first byte is 0 and yellow otherwise.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Drawing;
using be.cyladex.prosoft.forms;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.prosoft.diagnostics
{
    internal class TTfunction : TTDiagnosticsDevice
    {
        private Button mButton;
        private TextBox mTextBox;

        #region -- Constructors --

        internal TTfunction(String t, byte cen, int fnc, short ld, int dpi)
            : base(350, 30)
        {
            mTekst = t;
            mAdres = new TTAdres(cen, (byte)fnc, ld);
        }

        #endregion

        #region -- Methods --

        internal override void DrawDevice(ItemPanel pnl)
        {
            mButton = new Button();
            mTextBox = new TextBox();
            
            mButton.Click += new EventHandler(mButton_Click);

            // The position comes from the item panel, given this device's width and height.
            Point p = pnl.GetNextPoint(mBreedte, mHoogte);

            mPanel.Bounds = new Rectangle(p, new Size(mBreedte, mHoogte));
            mPanel.BackColor = SystemColors.Control;
            pnl.Controls.Add(mPanel);

            mErrorPanel.Bounds = new Rectangle(new Point(0, 0), new Size(30, 30));
            mErrorPanel.BackColor = Color.Transparent;

            mButton.FlatStyle = FlatStyle.Flat;
            mButton.Bounds = new Rectangle(new Point(0, 0), new Size(30, 30));
            mButton.TabStop = false;

            mTextBox.ReadOnly = true;
            mTextBox.BorderStyle = BorderStyle.None;
            mTextBox.Text = mTekst;
            mTextBox.Bounds = new Rectangle(new Point(35, 0), new Size(mBreedte - 30 - 5, 30));
            mTextBox.TabStop = false;
            mTextBox.Multiline = true;
            mTextBox.WordWrap = true;

            mErrorLabel.Font = new Font(mErrorLabel.Font.Name, 8.25f, FontStyle.Bold);
            mErrorLabel.ForeColor = Color.Red; 

            mErrorLabel.Text = "";
            mErrorLabel.AutoSize = true;

            // Placed from the preferred size of the still-empty label, 10 px from the panel's
            // right edge and 3 px from its bottom.
            int left = mPanel.Width - (mErrorLabel.PreferredWidth + 10);
            int top = mPanel.Height - (mErrorLabel.PreferredHeight + 3);
            mErrorLabel.Location = new Point(left, top);

            // Adding the transparent error panel before the button puts it in front of the button
            // in z-order; both cover the same 30 by 30 corner.
            mPanel.Controls.Add(mErrorPanel);
            mPanel.Controls.Add(mButton);
            mPanel.Controls.Add(mErrorLabel);
            mPanel.Controls.Add(mTextBox);
        }

        internal override void DisposeDevice()
        {
            DisposeControl(mButton);
            DisposeControl(mTextBox);
        }

        internal override void OnClick(object sender, MouseEventArgs e)
        {
            // Function 60 ignores clicks on the panel, though a click on the button itself still
            // reaches mButton_Click.
            if (mAdres.mFnc == 60)
                return;

            if (!mButton.Enabled)
                return;

            mButton_Click(sender, e);
        }

        private void mButton_Click(object sender, EventArgs e)
        {
            // Disabling first blocks repeated clicks until the next SetState call with data
            // enables the button again.
            mButton.Enabled = false;
            Device_Click();
        }

        internal override void SetState(byte errLengte, byte[] data)
        {
            // Any exception, such as an empty data array, is swallowed after the button has
            // already been enabled, leaving its color unchanged.
            try
            {
                // Without data no state is known, so the button stays disabled and the color is
                // not touched.
                if (data == null)
                {
                    mButton.Enabled = false;
                    return;
                }

                mButton.Enabled = true;

                if (data[0] == 0)
                {
                    mButton.BackColor = Color.Blue;
                }
                else
                {
                    mButton.BackColor = Color.Yellow;
                }

                SetGeneralError(errLengte, data);

                mErrorPanel.Refresh();
            }
            catch (Exception)
            { }
        }

        #endregion
    }
}
