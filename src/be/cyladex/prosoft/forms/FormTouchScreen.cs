/*
 * Lets the user configure a touch screen's favorites, per-room or per-regime item lists,
 * screensaver and mail recipients, editing a ScreenVisualiser and the screen's interface object in
 * place. The constructor binds four grids to the visualiser's lists, lays out the favorites and
 * loads the current settings while mInitForm is true, so that handlers fired during setup refresh
 * the display without writing back. Once setup ends, checkbox edits, icon choices, grid
 * selections, screensaver combos and the thermostat flag go straight to the visualiser or the
 * screensaver. OK commits through ConfirmChanges only when the last mail check passed; Cancel just
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using be.cyladex.nbtfile.screentables;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.prosoft.usercontrols;
using be.cyladex.resources.Resources;
using System.Resources;


namespace be.cyladex.prosoft.forms
{
    public partial class FormTouchScreen : Form
    {
        /// <summary>
        /// Offset added to every favorite's x and y, so each favorite lands at (X_0 + x, Y_0 + y);
        /// favorite1, for example, gets Left 113 + 5 = 118 and Top 88 + 5 = 93.
        /// </summary>
        private const int X_0 = 113;
        private const int Y_0 = 88;
        private const int X_START_ROW1_3 = 5;
        private const int X_START_ROW2_4 = 47;
        private const int X_LENGHT_2_NEXT_ICON = 354;
        private const int X_LENGHT_2_NEXT_BALK = 155;
        private const int X_TXTBALK_ROW1_3 = 69;
        private const int X_TXTBALK_ROW2_4 = 110;
        private const int Y_ICON_ROW1 = 5;
        private const int Y_ICON_ROW2 = 68;
        private const int Y_ICON_ROW3 = 131;
        private const int Y_ICON_ROW4 = 194;
        private const int LENGHT_TOUCH_X = 94;
        private const int LENGHT_TOUCH_Y = 55;

        private ScreenVisualiser mVisualiser;
        private AURUS_TFT_Interface mIInterface;
        /// <summary>
        /// True only while the constructor runs; handlers check it so that filling controls from
        /// the model does not write the same values back.
        /// </summary>
        private bool mInitForm = true;
        /// <summary>
        /// Result of the last SetEmailRecipients call; starts true so OK works when the mail box is
        /// never left.
        /// </summary>
        private bool mValidMail = true;

        private FormMain FrmMain;

        public FormTouchScreen(ScreenVisualiser visualiser, InputInterface interf, FormMain parent)
        {
            InitializeComponent();

            // Sets the splitter so panel 2, which holds the 272-pixel icon panel, keeps only its
            // minimum size and panel 1 takes the rest of the height.
            splitContainer1.Panel2MinSize = 278;
            splitContainer1.SplitterDistance = splitContainer1.Height - splitContainer1.Panel2MinSize;

            FrmMain = parent;
            mIInterface = (AURUS_TFT_Interface)interf;

            // The handler unboxes these tags as int, so they must be set before rdbLight.Checked
            // below fires it.
            rdbLight.Tag = 1; //rdbLight             // = 01h (icon light)                         - VISU_LIGHT
            rdbDevices.Tag = 2; //rdbDevices         // = 02h (icon devices)                       - VISU_DEVICE
            rdbMoods.Tag = 3; //rdbMoods             // = 03h (icon moods)                         - VISU_MOOD
            rdbMotors.Tag = 4; //rdbMotors           // = 04h (icon motors)                        - VISU_MOTOR
            rdbSensors.Tag = 5; //rdbSensors         // = 05h(icon sensors)                         - VISU_SENSOR
            rdbHeatCool.Tag = 10;  //rdbHeatCool      // = 0Ah(Icon heating&cooling)                - VISU_HEATCOOL
            rdbAudio.Tag = 6; //rdbAudio                 // = 06h (icon sound)                         - VISU_SOUND
            rdbCamera.Tag = 7; //rdbCamera               // = 07h (icon camera)                        - VISU_CAMERA
            rdbClock.Tag = 9; //rdbClock                 // = 09h (icon clock)


            AcceptButton = okCancelPanel1.OKButton;
            CancelButton = okCancelPanel1.CancelButton;

            okCancelPanel1.OKButton.Click += new EventHandler(OKButton_Click);
            okCancelPanel1.CancelButton.Click += new EventHandler(CancelButton_Click);

            mVisualiser = visualiser;
            // With no favorites the favorites tab is removed rather than shown empty.
            if (mVisualiser.GetFavoritesCount() > 0)
                InitializeFavoritesLayout();
            else
                tabControl1.TabPages.Remove(tabFavorites);


            // Columns come from the designer with DataPropertyName bindings, so automatic columns
            // are turned off before binding.
            dtgRooms.AutoGenerateColumns = false;
            dtgRooms.DataSource = mVisualiser.Rooms;

            dtgRegimes.Visible = false;
            dtgRegimes.AutoGenerateColumns = false;
            dtgRegimes.DataSource = mVisualiser.Regimes;

            dtgItems.AutoGenerateColumns = false;
            dtgItems.DataSource = mVisualiser.Items;
            dtgItems.CurrentCellDirtyStateChanged += new System.EventHandler(dtgItems_CurrentCellDirtyStateChanged);
            dtgItems.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(dtgItems_CellFormatting);

            dtgRegimeItems.Visible = false;
            dtgRegimeItems.AutoGenerateColumns = false;
            dtgRegimeItems.DataSource = mVisualiser.RegimeItems;
            dtgRegimeItems.CurrentCellDirtyStateChanged += new System.EventHandler(dtgRegimeItems_CurrentCellDirtyStateChanged);
            dtgRegimeItems.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(dtgRegimeItems_CellFormatting);

            // Fires rdbIcon_CheckedChanged, which does not check mInitForm, so the visualiser's
            // icon is set to the light tag and the room grids are shown from the start.
            rdbLight.Checked = true;
            if (dtgRooms.Rows.Count > 0)
                dtgRooms.Rows[0].Selected = true;

            //chbThermostatSettings
            chbThermostatSettings.Checked = mVisualiser.EnableConfiguration;

            //screensaver
            cmbScreenSaver.AddItems(TTScreenSaver.GetTypes().ToArray());
            // cmbScreenSaver_SelectedIndexChanged still refreshes the clock panel and format lists
            // here but leaves the type alone while mInitForm is true.
            SelectScreenSaver();

            //mail
            txbMail.Text = mVisualiser.GetEmailRecipients();

            // From here on, handlers write user changes into the model.
            mInitForm = false;
        }
        /// <summary>
        /// Commits a checkbox click at once, so the bound value changes without waiting for the
        /// cell to lose focus.
        /// </summary>
        private void dtgItems_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dtgItems.CurrentCell is DataGridViewCheckBoxCell && dtgItems.IsCurrentCellDirty)
                dtgItems.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// Column 1 is the name column and column 4 the tooltip column; the tooltip text is copied
        /// onto the name cell as it is formatted.
        /// </summary>
        private void dtgItems_CellFormatting(object sender, System.Windows.Forms.DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == 1)//piItemName
            {
                DataGridViewCell cell = dtgItems.Rows[e.RowIndex].Cells[e.ColumnIndex];
                cell.ToolTipText = dtgItems.Rows[e.RowIndex].Cells[4].Value.ToString();
            }
        }

        /// <summary>
        /// Same immediate checkbox commit as for dtgItems.
        /// </summary>
        private void dtgRegimeItems_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dtgRegimeItems.CurrentCell is DataGridViewCheckBoxCell && dtgRegimeItems.IsCurrentCellDirty)
                dtgRegimeItems.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// Same name-cell tooltip copy as for dtgItems, from column 4.
        /// </summary>
        private void dtgRegimeItems_CellFormatting(object sender, System.Windows.Forms.DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == 1)//piItemName
            {
                DataGridViewCell cell = dtgRegimeItems.Rows[e.RowIndex].Cells[e.ColumnIndex];
                cell.ToolTipText = dtgRegimeItems.Rows[e.RowIndex].Cells[4].Value.ToString();
            }
        }

        public InputInterface GetInterface()
        {
            return mIInterface;
        }

        #region ScreenSaver
        /// <summary>
        /// Does nothing when the interface has no screensaver, leaving the combo at its designer
        /// key of -1.
        /// </summary>
        private void SelectScreenSaver()
        {
            if (mIInterface.GetScreenSaver() != null)
                cmbScreenSaver.SelectedKey = mIInterface.GetScreenSaver().ScreenSaverType;
        }

        /// <summary>
        /// Type 0 hides the time and date format panel; any other type shows it.
        /// </summary>
        private void SetScreenSaverVisual()
        {
            TTScreenSaver screenSaver = mIInterface.GetScreenSaver();
            if (screenSaver != null)
            {
                if (screenSaver.ScreenSaverType == 0)
                    tlpClockScreenSaver.Visible = false;
                else
                    tlpClockScreenSaver.Visible = true;
            }
        }

        /// <summary>
        /// Only type 1 has time and date options; the combos are cleared first so repeated calls do
        /// not duplicate entries. Option 1 fills the time combo and option 2 the date combo.
        /// </summary>
        private void SetScreenSaverOptions()
        {
            TTScreenSaver screenSaver = mIInterface.GetScreenSaver();
            if (screenSaver != null && screenSaver.ScreenSaverType == 1)
            {
                cmbTimeFormat.ClearItems();
                cmbDateFormat.ClearItems();

                cmbTimeFormat.AddItems(screenSaver.GetCmbOptions(1).ToArray());
                cmbTimeFormat.SelectedKey = screenSaver.GetOption(1);

                cmbDateFormat.AddItems(screenSaver.GetCmbOptions(2).ToArray());
                cmbDateFormat.SelectedKey = screenSaver.GetOption(2);
            }
        }

        /// <summary>
        /// The stored type is the selected item's Index, not its key. The visibility and option
        /// refresh run after it so they see the new type, and any exception in this block is caught
        /// and ignored.
        /// </summary>
        private void cmbScreenSaver_SelectedIndexChanged(object sender, EventArgs e)
        {
            TTScreenSaver screenSaver = mIInterface.GetScreenSaver();
            if (screenSaver != null)
            {
                try
                {
                    if (!mInitForm)
                        screenSaver.ScreenSaverType = cmbScreenSaver.SelectedItem.Index;
                    SetScreenSaverVisual();
                    SetScreenSaverOptions();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Stores the chosen key as option 1 of the screensaver, narrowed to a byte.
        /// </summary>
        private void cmbTimeFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mInitForm) return;
            mIInterface.GetScreenSaver().SetOption(1, (byte)cmbTimeFormat.SelectedKey);
        }

        /// <summary>
        /// Stores the chosen key as option 2 of the screensaver, narrowed to a byte.
        /// </summary>
        private void cmbDateFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mInitForm) return;
            mIInterface.GetScreenSaver().SetOption(2, (byte)cmbDateFormat.SelectedKey);
        }
        #endregion

        #region favorites
        /// <summary>
        /// Places the eight favorites in four rows, odd ones on the left and even ones on the
        /// right; rows 2 and 4 start further right than rows 1 and 3.
        /// </summary>
        private void InitializeFavoritesLayout()
        {

            InitializeFavoriteLayout(favorite1, X_START_ROW1_3, Y_ICON_ROW1, 0);
            InitializeFavoriteLayout(favorite2, 224, Y_ICON_ROW1, 1);
            InitializeFavoriteLayout(favorite3, X_START_ROW2_4, Y_ICON_ROW2, 2);
            InitializeFavoriteLayout(favorite4, 265, Y_ICON_ROW2, 3);
            InitializeFavoriteLayout(favorite5, X_START_ROW1_3, Y_ICON_ROW3, 4);
            InitializeFavoriteLayout(favorite6, 224, Y_ICON_ROW3, 5);
            InitializeFavoriteLayout(favorite7, X_START_ROW2_4, Y_ICON_ROW4, 6);
            InitializeFavoriteLayout(favorite8, 265, Y_ICON_ROW4, 7);

        }

        /// <summary>
        /// A favorite with no visual at its index is hidden instead of drawn empty.
        /// </summary>
        void InitializeFavoriteLayout(AURUS_TFT_Favorite favorite, int x, int y, int index)
        {
            favorite.Left = X_0 + x;
            favorite.Top = Y_0 + y;

            if (mVisualiser.GetFavoriteVisual(index) != null)
                favorite.SetVisual(mVisualiser.GetFavoriteVisual(index));
            else
                favorite.Visible = false;
        }

        #endregion

        /// <summary>
        /// Closes without ConfirmChanges, so edits are not confirmed.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // Moving focus raises txbMail's Leave when the OK key is pressed from the mail box, so
            // mValidMail is updated before it is tested. If it is false the form stays open.
            okCancelPanel1.OKButton.Focus();
            if (mValidMail)
            {
                DialogResult = DialogResult.OK;
                mVisualiser.ConfirmChanges();
                Close();
            }
        }
        #region changemail
        private void ShowMailInvalid()
        {
            // The message text comes from the MainForm resources in the assembly holding
            // ProsoftNames.
            ResourceManager Resource = new ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(ProsoftNames).Assembly);

            TTMessageBox.Show(Resource.GetString("msbText77"));
            // Returns the user to the mail box to correct the entry.
            txbMail.Focus();

        }
        #endregion
        /// <summary>
        /// Every icon button shares this handler, and it fires for the button losing its check too;
        /// only the newly checked one acts. Tag 9, the clock, switches the view to the regime
        /// grids.
        /// </summary>
        private void rdbIcon_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rdbIcon = (RadioButton)sender;
            if (rdbIcon.Checked)
            {
                mVisualiser.Icon = (int)rdbIcon.Tag;
                ShowRegimeDataGrids((int)rdbIcon.Tag == 9);
            }
        }

        /// <summary>
        /// Shows either the regime pair or the room/item pair, never both.
        /// </summary>
        private void ShowRegimeDataGrids(bool showregime) //9
        {
            dtgRegimeItems.Visible = showregime;
            dtgRegimes.Visible = showregime;
            dtgItems.Visible = !showregime;
            dtgRooms.Visible = !showregime;
        }

        /// <summary>
        /// With no selected row, SelectedRows[0] throws and the catch passes 0 to SetRoom instead.
        /// </summary>
        private void dtgRooms_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                DataGridViewRow row = dtgRooms.SelectedRows[0];
                mVisualiser.SetRoom((RoomVisual)row.DataBoundItem);
            }
            catch (Exception) { mVisualiser.SetRoom(0); }
        }

        /// <summary>
        /// With no selected row the catch passes 32767 to SetRegime instead.
        /// </summary>
        private void dtgRegimes_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                DataGridViewRow row = dtgRegimes.SelectedRows[0];
                mVisualiser.SetRegime((RoomVisual)row.DataBoundItem);
            }
            catch (Exception) { mVisualiser.SetRegime(32767); }
        }

        private void txbMail_Leave(object sender, EventArgs e)
        {
            // SetEmailRecipients both stores the text and reports whether it was accepted; the
            // result decides whether OK may close the form.
            mValidMail = mVisualiser.SetEmailRecipients(txbMail.Text);
            if (!mValidMail)
            {
                ShowMailInvalid();
            }
            else
            {
                //show a message when no mail settings have been made
                if (txbMail.Text.Trim() != "")
                {
                    // A non-blank valid recipient list with a blank global SMTP server gets a
                    // warning, but the list is still kept.
                    if (WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.SmtpServer.Trim().Equals(""))
                    {
                        ResourceManager resource = new ResourceManager("be.cyladex.resources.Resources.ListForm", typeof(ProsoftNames).Assembly);
                        TTMessageBox.Show(resource.GetString("MailSettingNeeded"));
                    }
                }
            }
        }

        private void chbThermostatSettings_CheckedChanged(object sender, EventArgs e)
        {
            if (mInitForm) return;
            // The flag is stored before BuildRegimes so the rebuild sees the new value.
            mVisualiser.EnableConfiguration = chbThermostatSettings.Checked;
            mVisualiser.BuildRegimes();
        }
    }
}
