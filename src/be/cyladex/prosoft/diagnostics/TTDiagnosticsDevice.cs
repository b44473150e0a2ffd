/*
 * Abstract base for one device tile on the diagnostics panel, marked obsolete in favour of
 * TTDiagDevice. Draw creates the tile's panel, error overlay and error label, then lets the
 * subclass build its own controls. Dispose releases those three before the subclass's own cleanup.
 * Subclasses decode incoming state in SetState and can use SetGeneralError to show the shared
 * error overlay. A radio-button subclass ignores focus selection.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.prosoft.diagnostics
{
    [Obsolete("Replaced by TTDiagDevice")]
    abstract class TTDiagnosticsDevice
    {
        internal string mTekst;
        internal TTAdres mAdres;

        internal int mLvl;
        
        protected int mBreedte;
        protected int mHoogte;
        internal bool mError = false;

        internal System.Windows.Forms.Panel mPanel;
        internal ErrorPanel mErrorPanel;
        internal Label mErrorLabel;

        internal event ClickHandler Click;

        internal TTDiagnosticsDevice(int width, int height)
        {
            mBreedte = width;
            mHoogte = height;
        }

        internal void Draw(ItemPanel pnlItems)
        {
            mPanel = new Panel();
            mErrorPanel = new ErrorPanel(this);
            mErrorLabel = new Label();
            DrawDevice(pnlItems);
        }

        internal abstract void DrawDevice(ItemPanel pnlItems);

        internal void Dispose()
        {
            DisposeControl(mPanel);
            DisposeControl(mErrorPanel);
            DisposeControl(mErrorLabel);
            DisposeDevice();
        }

        internal abstract void DisposeDevice();

        /// <summary>
        /// Only the parameter is set to null. The fields passed in still point to the disposed
        /// controls until Draw replaces them.
        /// </summary>
        internal void DisposeControl(Control c)
        {
            if (c != null)
            {
                c.Dispose();
                c = null;
            }
        }

        internal abstract void SetState(byte err, byte[] data);

        internal virtual byte GetSetting() { return 103; }

        /// <summary>
        /// Click is raised without a null check; HasClickHandler lets callers check for a
        /// subscriber first.
        /// </summary>
        internal void Device_Click()
        {
            mErrorPanel.Refresh();
            Click(mAdres);
        }

        internal bool HasClickHandler()
        {
            if (Click == null)
            {
                return false;
            }
            return true;
        }

        internal virtual void OnClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// The error byte sits errorLengte bytes from the end of data: with 6 bytes and errorLengte
        /// 2 it is data[4]. Zero and 0x80 count as no error. Any exception, such as errorLengte
        /// longer than data or a call before Draw, is swallowed and leaves the previous state.
        /// </summary>
        protected void SetGeneralError(byte errorLengte, byte[] data)
        {
            try
            {
                byte error = data[data.Length - errorLengte];
                if (error > 0x00 && error != 0x80)
                {
                    mError = true;
                    mErrorLabel.Text = "ERROR: " + be.cyladex.nbtfile.classes.InterfaceStatus.GetErrorString(error, false);
                    // Aligns the label to the bottom-right corner of mPanel with a 3-pixel right
                    // margin.
                    int X = mPanel.Width - (mErrorLabel.PreferredWidth + 3);
                    int Y = mPanel.Height - (mErrorLabel.PreferredHeight);
                    mErrorLabel.Location = new Point(X, Y);
                    mErrorPanel.Visible = true;
                }
                else
                {
                    mError = false; mErrorLabel.Text = "";
                    int X = mPanel.Width - (mErrorLabel.PreferredWidth + 3);
                    int Y = mPanel.Height - (mErrorLabel.PreferredHeight);
                    mErrorLabel.Location = new Point(X, Y);
                    mErrorPanel.Visible = false;
                    mErrorPanel.BringToFront();
                }
            }
            catch (Exception eJ)
            { }
        }
    }
    class TTRadioButton : RadioButton
    {
        /// <summary>
        /// Empty override, so selecting this button through focus navigation does nothing.
        /// </summary>
        protected override void Select(bool directed, bool forward)
        {
            // Do nothing
        }
    }
}
