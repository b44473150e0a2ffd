using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.resources.Resources;

namespace be.cyladex.prosoft.avsoft
{
    /// <summary>
    /// Represents a form where one device has to be chosen between two existing ones with the same name.
    /// </summary>
    public partial class FormDuplicateSerialType : Form
    {
        #region Fields

        /// <summary>The second version of the serial type.</summary>
        private SerialType mFileDev;

        /// <summary>The serial type that will apply wen the Keep library radiobutton is chosen.</summary>
        private SerialType mLibDev;

        /// <summary>Resources containing bounded text.</summary>
        public ResourceManager RmIR;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public FormDuplicateSerialType(SerialType fileDev, SerialType libDev, string brand)
        {
            InitializeComponent();//Designer

            //Resources language bound to the string values. 
            RmIR = new ResourceManager("be.cyladex.resources.Resources.IRSoftRes",
                    typeof(ProsoftNames).Assembly);

            //add events.
            okCancelPanel1.OKButton.Click += new EventHandler(btnOK_Click);
            // Enter confirms the dialog; with Cancel hidden, OK is the only way to close by
            // button.
            this.AcceptButton = okCancelPanel1.OKButton;

            mFileDev = fileDev;
            mLibDev = libDev;

            // mLibDev is dereferenced here, so a null library device throws even though
            // FillTextBox accepts null.
            if (mLibDev.mCyladex)
            {//adapt the label when we have a cyladex device.
                // Placeholder {0} takes the brand and {1} the file device name.
                label1.Text = String.Format(RmIR.GetString("duplicateDeviceCyladex"),
                    brand, fileDev.mName);
                // Hidden because getKeepCopy returns true for mCyladex devices regardless of the
                // checkbox.
                chbKeepCopy.Visible = false;
                rdbKeepLibrary.Text = RmIR.GetString("KeepDevFromTTLibrary");
                rdbKeepFile.Text = RmIR.GetString("KeepDevFromFile");
            }
            else
            {
                label1.Text = String.Format(RmIR.GetString("duplicateDevice"),
                    brand, fileDev.mName);
            }

            // fileDev.mName is read above, so fileDev must be non-null before this null-tolerant
            // fill.
            FillTextBox(txbFile, mFileDev);
            FillTextBox(txbLibrary, mLibDev);
        }


        #endregion Constructors


        /// <summary>
        /// Fills in a textbox with the information of a serialtype.
        /// </summary>
        /// <param name="txb"></param>
        /// <param name="st"></param>
        private void FillTextBox(TextBox txb, SerialType st)
        {
            // Cleared first so a null device leaves an empty box rather than earlier text.
            txb.Text = "";

            //als er geen seriele lookup was voor dit apparaat, wordt het apparaat null
            // => dan print men niks.
            if (st != null) txb.Lines = st.GetDescriptionLines(false, true, true).ToArray(); ;
        }


        /// <summary>If the user chooses to keep the devive of the file the checkbox of copy will be enabled.</summary>
        private void rdbKeepFile_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons sit in different panels, so WinForms does not group them; each
            // handler unchecks the other. Setting the same value again raises no event, so the two
            // handlers stop after one round.
            rdbKeepLibrary.Checked = !rdbKeepFile.Checked;
            // A copy only makes sense when the file version replaces the library one.
            chbKeepCopy.Enabled = rdbKeepFile.Checked;
        }

        /// <summary>Opposite of the above event.</summary>
        private void rdbKeepLibrary_CheckedChanged(object sender, EventArgs e)
        {
            // Mirror of the file handler; together they keep exactly one choice checked.
            rdbKeepFile.Checked = !rdbKeepLibrary.Checked;
            chbKeepCopy.Enabled = rdbKeepFile.Checked;
        }

        /// <summary>
        /// True if we keep the file-version.
        /// This means that the file settings will be used or that the library devices with the same name will be overwrittem by the device.
        /// </summary>
        public bool getKeepFile()
        {
            return rdbKeepFile.Checked;
        }

        /// <summary>True if the user chose to make a copy of a device in teh library is the da
        /// evice in the file already existed.</summary>
        public bool getKeepCopy()
        {//if cyladex: always create a copy.
            // For mCyladex library devices the checkbox is hidden, so its state is ignored and a
            // copy is always reported.
            if (mLibDev.mCyladex) return true;
            else return chbKeepCopy.Checked;
        }

        /// <summary>OK button clicked.</summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
