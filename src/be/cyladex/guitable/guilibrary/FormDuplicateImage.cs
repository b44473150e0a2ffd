/*
 * Dialog that lists the duplicate image names from a DuplicateGuiImageList and shows, for the
 * selected name, each state's source image next to the library image. When OK is clicked it
 * applies the chosen resolution. The constructor shows the option panel for either icon import or
 * NBT import, fills the list and selects the first entry, which raises SelectedIndexChanged and
 * builds the preview. btnOK_Click calls AddImageToLibrary on the duplicates with an overwrite flag
 * taken from the chosen option, records renames in mOldToNewNames, then closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.guitable.exceptions;

namespace be.cyladex.guitable.guilibrary
{
	/// <summary>
	/// Class for FormDuplicateImage.
	/// </summary>
	public partial class FormDuplicateImage : Form
	{
        #region private fields
        /// <summary>
        /// Decides which option panel is shown, which path rule GetImages uses, and which radio
        /// buttons btnOK_Click reads.
        /// </summary>
        private bool mIconImport;

        /// <summary>
        /// The DuplicateGuiImageCollection that come from GuiTableDocumentProcessor
        /// </summary>
		private DuplicateGuiImageList mList;

        /// <summary>
        /// List with the old names that are changed
        /// </summary>
		public SortedList<string,string> mOldToNewNames = new SortedList<string, string>();
		#endregion
        #region constructor

        /// <summary>
        /// Initializes a new instance of the class
        /// and wires all user evens
        /// </summary>
        public FormDuplicateImage(DuplicateGuiImageList list, bool IconImport)
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
            mIconImport = IconImport;
            if (mIconImport)
                pnlOptionsNbt.Visible = false;
            else
                pnlOptionsImport.Visible = false;

            mList = list;
            foreach (string name in mList.GetList())
            {
                lsbNames.Items.Add(name);
            }
            // The list must hold at least one duplicate, because setting index 0 on an empty
            // ListBox throws ArgumentOutOfRangeException.
            lsbNames.SelectedIndex = 0;
		}

		#endregion
        #region private methods

        /// <summary>
        /// Executed on OK-button is clicked
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        void btnOK_Click(object sender, EventArgs e)
        {
            // Rename-and-import adds each duplicate under a numbered name, and
            // import-and-overwrite adds it under its own name. Cancel adds nothing.
            if (mIconImport)
            {
                if (rdbRenameAndImport.Checked)
                {
                    foreach (DuplicateGuiImageInfo dgi in mList)
                        dgi.AddImageToLibrary(false, mIconImport);
                }
                else if (rdbImportAndOverwrite.Checked)
                {
                    foreach (DuplicateGuiImageInfo dgi in mList)
                        dgi.AddImageToLibrary(true, mIconImport);
                }             
            }
            else
            {   //Import from NBT
                // Keep-file overwrites the library entry. Keep-library adds nothing.
                if (rdbKeepFile.Checked)
                {
                    foreach (DuplicateGuiImageInfo dgi in mList)
                        dgi.AddImageToLibrary(true, mIconImport);
                }
                else if (rdbKeepBoth.Checked)
                {
                    // Maps each old name to the name returned. Keys cannot repeat, because the
                    // list merges entries by name.
                    foreach (DuplicateGuiImageInfo dgi in mList)
                        mOldToNewNames.Add(dgi.mName,dgi.AddImageToLibrary(false, mIconImport));
                }
            }
            // The dialog closes for every option, without setting DialogResult.
            Close();
        }
        void lsbNames_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Removes the previous previews first. Index -1 occurs when the selection is cleared.
            pnlBottom.Controls.Clear();
            if (lsbNames.SelectedIndex == -1)
                return;

            List<Image[]> imgList = mList.GetImages(lsbNames.SelectedIndex, mIconImport);
            // Each UcDuplicateImage receives the source image [1] as File and the library image
            // [0] as Lib.
            if (mList.IsMotor(lsbNames.SelectedIndex))
            {
                pnlBottom.Controls.Add(new UcDuplicateImage("Opening", imgList[0][1], imgList[0][0]));
                pnlBottom.Controls.Add(new UcDuplicateImage("Opened", imgList[1][1], imgList[1][0]));
                pnlBottom.Controls.Add(new UcDuplicateImage("Closing", imgList[2][1], imgList[2][0]));
                pnlBottom.Controls.Add(new UcDuplicateImage("Closed", imgList[3][1], imgList[3][0]));
            }
            else
            {
                pnlBottom.Controls.Add(new UcDuplicateImage("ON", imgList[0][1], imgList[0][0]));
                pnlBottom.Controls.Add(new UcDuplicateImage("OFF", imgList[1][1], imgList[1][0]));
            }
        }
        #endregion
	}
}
