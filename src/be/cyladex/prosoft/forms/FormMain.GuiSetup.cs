/*
 * Builds and refreshes the GUI-designer side of the main form. It moves log, status and button
 * updates from other threads onto the UI thread, fills the icon category combos, and lays out the
 * category buttons and menus according to the selected GUI's TDS value. It also loads icon image
 * files from disk into mGuiIcons, picks the per-category defaults in imgDefaultIcons, and turns
 * the screen visualiser's rooms into GuiRoom button lists. BuildGuiRoomList and AddToGuiRoom read
 * imgDefaultIcons and mGuiIcons, so ReadGuiIcons must have filled them first. mIconChanging is set
 * true around programmatic selection changes of the icon combos.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.Remoting;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Resources;

using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.prosoft.classes;
using be.cyladex.guitable.guitable;
using be.cyladex.guitable.guilibrary;
using be.cyladex.nbtfile.screentables;
using be.cyladex.nbtfile;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.nbtbase;
using be.cyladex.dalitable;
using be.cyladex.guitable;

namespace be.cyladex.prosoft.forms
{
    public partial class FormMain : Form, INotifyPropertyChanged
    {
        #region LogItems

        /// <summary>
        /// Receives log text from mPort, possibly on a worker thread. Null or empty text is
        /// ignored, as is a call made before the list box exists. Off the UI thread, the text is
        /// queued to AddLogItem with BeginInvoke. Any exception is swallowed so that logging never
        /// breaks the sender.
        /// </summary>
        private void mPort_LogReport(string tekst)
        {
            try
            {
                if (lsbLogs == null) return;
                if (string.IsNullOrEmpty(tekst)) return;
                if (lsbLogs.InvokeRequired)
                {
                    ThreadMsbEventHandler d = AddLogItem;
                    // BeginInvoke does not wait, so the sender returns before the item is shown.
                    BeginInvoke(d, tekst);
                    return;
                }
                AddLogItem(tekst);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Expects text shaped as "&lt;milliseconds since the Unix epoch&gt;;&lt;message&gt;". For
        /// example, "0;Start" becomes midnight on 1 January 1970 UTC, converted to local time and
        /// shown in long time format, followed by four spaces and "Start". If the text has no ';',
        /// IndexOf returns -1 and Substring throws; a non-numeric prefix makes long.Parse throw. In
        /// both cases the catch adds the raw text unchanged.
        /// </summary>
        internal void AddLogItem(string tekst)
        {
            try
            {
                // have log time zone!
                string ms = tekst.Substring(0, tekst.IndexOf(';'));
                // Everything after the first ';' is kept, so any further semicolons stay in the
                // message.
                string t = tekst.Substring(tekst.IndexOf(';') + 1);

                DateTime origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                // Only the time of day is shown, not the date, after converting the UTC instant to
                // the machine's time zone.
                t = origin.AddMilliseconds(long.Parse(ms)).ToLocalTime().ToLongTimeString() + "    " + t;

                lsbLogs.Items.Add(t);
                // Selecting the new entry keeps the latest log line highlighted and scrolled into
                // view.
                lsbLogs.SelectedItem = t;
            }
            catch (Exception)
            {
                lsbLogs.Items.Add(tekst);
                lsbLogs.SelectedItem = tekst;
            }
        }

        #endregion

        #region DiagnosticsLabel

        /// <summary>
        /// Off the UI thread, this method re-posts itself with the same text through BeginInvoke.
        /// On the UI thread it writes the label directly.
        /// </summary>
        internal void SetDiagNosticsLabel(string tekst)
        {
            if (InvokeRequired)
            {
                ThreadMsbEventHandler d = SetDiagNosticsLabel;
                BeginInvoke(d, tekst);
            }
            else lblDiagnostics.Text = tekst;
        }

        #endregion

        /// <summary>
        /// Uses the same re-posting pattern as SetDiagNosticsLabel. It only ever unchecks the
        /// search button and never checks it.
        /// </summary>
        internal void SetBtnSearchInterfaces()
        {
            if (InvokeRequired)
            {
                DoEventsEventHandler d = SetBtnSearchInterfaces;
                BeginInvoke(d);
            }
            else btnSearchInterfaces.Checked = false;
        }

        /// <summary>
        /// Resets the designer's combos and lists and reloads them from the workspace's GUI tables.
        /// Both icon combos first get eight categories, with "All" last. The room list and the icon
        /// list are then rebuilt, and the library combo is put on "All". With no GUIs, the editing
        /// controls are disabled and the final selection step returns early. Otherwise the first
        /// GUI is selected and InitGuiLayOut applies its layout.
        /// </summary>
        private void InitGui()
        {
            toolTip1.ShowAlways = true;

            ListGuitoolStripComboBox.Items.Clear();
            cmbRooms.Items.Clear();
            lsvGuiRoomItems.Items.Clear();
            cmbIconsLib.Items.Clear();
            cmbIcons.Items.Clear();

            cmbIcons.Items.Add(RsmGui.GetString("Lights"));
            cmbIcons.Items.Add(RsmGui.GetString("Devices"));
            cmbIcons.Items.Add(RsmGui.GetString("Moods"));
            cmbIcons.Items.Add(RsmGui.GetString("Motors"));
            cmbIcons.Items.Add(RsmGui.GetString("Sensors"));
            cmbIcons.Items.Add(RsmGui.GetString("Audio"));
            cmbIcons.Items.Add(RsmGui.GetString("Url"));
            cmbIcons.Items.Add(RsmGui.GetString("All"));

            cmbIconsLib.Items.Add(RsmGui.GetString("Lights"));
            cmbIconsLib.Items.Add(RsmGui.GetString("Devices"));
            cmbIconsLib.Items.Add(RsmGui.GetString("Moods"));
            cmbIconsLib.Items.Add(RsmGui.GetString("Motors"));
            cmbIconsLib.Items.Add(RsmGui.GetString("Sensors"));
            cmbIconsLib.Items.Add(RsmGui.GetString("Audio"));
            cmbIconsLib.Items.Add(RsmGui.GetString("Url"));
            cmbIconsLib.Items.Add(RsmGui.GetString("All"));

            BuildGuiRoomList();
            fillGuiIconList();
            mIconChanging = true;
            // Count - 1 is index 7 here, the "All" entry that was just added.
            cmbIconsLib.SelectedIndex = cmbIconsLib.Items.Count - 1;
            mIconChanging = false;

            // With no GUIs, fillGuiList is never called, so the combo stays empty after the Clear
            // above. The SelectedItem check further down then returns before any GUI is read.
            if (WorkspaceContext.Current.DoipTableManager.DoipTable.guis.Count == 0)
            {
                GuiPropertiestoolStripButton.Enabled = false;
                DeleteGuitoolStripButton.Enabled = false;
                ListGuitoolStripComboBox.Enabled = false;
                spcGuisoft.Enabled = false;
            }
            else
            {
                fillGuiList();
                // Selecting the first entry makes it the GUI that InitGuiLayOut and the code below
                // read.
                ListGuitoolStripComboBox.SelectedIndex = 0;

                InitGuiLayOut();

                GuiPropertiestoolStripButton.Enabled = true;
                DeleteGuitoolStripButton.Enabled = true;
                ListGuitoolStripComboBox.Enabled = true;
                spcGuisoft.Enabled = true;
            }

            // The cursor is built from rotate.png in the Resources folder beside the executable.
            mRotateCursor = CursorBuilder.GetCursor(Path.Combine(Application.StartupPath, "Resources", "rotate.png"), 9, 14);

            if (ListGuitoolStripComboBox.SelectedItem == null) return;
            // CmbObject.Index maps the combo entry back to its position in the guis list.
            DoipGuiTable d = WorkspaceContext.Current.DoipTableManager.DoipTable.guis[((CmbObject)ListGuitoolStripComboBox.SelectedItem).Index];
            // In this branch the flag is raised for the jump to the last entry and dropped before
            // selecting index 0, so only the final selection happens with mIconChanging false. The
            // else branch does the reverse and ends on the last entry. InitGuiLayOut has refilled
            // cmbIcons by now, so the last entry is "All" only for floor-plan GUIs and "Url"
            // otherwise.
            if (d.TDS == 15101)
            {
                mIconChanging = true;
                cmbIcons.SelectedIndex = cmbIcons.Items.Count - 1;
                mIconChanging = false;
                cmbIcons.SelectedIndex = 0;
            }
            else
            {
                mIconChanging = true;
                cmbIcons.SelectedIndex = 0;
                mIconChanging = false;
                cmbIcons.SelectedIndex = cmbIcons.Items.Count - 1;
            }
        }

        /// <summary>
        /// Requires a selected GUI in ListGuitoolStripComboBox. It stacks the eight category radio
        /// buttons as 57x57 squares 59 px apart, starting at y=55 (55, 114, ..., 468). It then
        /// refills cmbIcons with seven categories and configures either the floor-plan layout or
        /// the TDS 15101 layout. A GUI that matches neither gets only these shared steps, so
        /// cmbIcons is left without "All".
        /// </summary>
        private void InitGuiLayOut()
        {
            DoipGuiTable d = WorkspaceContext.Current.DoipTableManager.DoipTable.guis[((CmbObject)ListGuitoolStripComboBox.SelectedItem).Index];

            rdbLight.AutoSize = false;
            rdbLight.Size = new Size(57, 57);
            rdbLight.Location = new Point(0, 55);
            rdbLight.BringToFront();

            rdbDevice.AutoSize = false;
            rdbDevice.Size = new Size(57, 57);
            rdbDevice.Location = new Point(0, 114);
            rdbDevice.BringToFront();

            rdbMood.AutoSize = false;
            rdbMood.Size = new Size(57, 57);
            rdbMood.Location = new Point(0, 173);
            rdbMood.BringToFront();

            rdbMotor.AutoSize = false;
            rdbMotor.Size = new Size(57, 57);
            rdbMotor.Location = new Point(0, 232);
            rdbMotor.BringToFront();

            rdbSensors.AutoSize = false;
            rdbSensors.Size = new Size(57, 57);
            rdbSensors.Location = new Point(0, 291);
            rdbSensors.BringToFront();

            rdbAudio.AutoSize = false;
            rdbAudio.Size = new Size(57, 57);
            rdbAudio.Location = new Point(0, 350);
            rdbAudio.BringToFront();

            rdbCamera.AutoSize = false;
            rdbCamera.Size = new Size(57, 57);
            rdbCamera.Location = new Point(0, 409);
            rdbCamera.BringToFront();

            rdbAll.AutoSize = false;
            rdbAll.Size = new Size(57, 57);
            rdbAll.Location = new Point(0, 468);
            rdbAll.BringToFront();

            cmbIcons.Items.Clear();
            cmbIcons.Items.Add(RsmGui.GetString("Lights"));
            cmbIcons.Items.Add(RsmGui.GetString("Devices"));
            cmbIcons.Items.Add(RsmGui.GetString("Moods"));
            cmbIcons.Items.Add(RsmGui.GetString("Motors"));
            cmbIcons.Items.Add(RsmGui.GetString("Sensors"));
            cmbIcons.Items.Add(RsmGui.GetString("Audio"));
            cmbIcons.Items.Add(RsmGui.GetString("Url"));

            // The floor-plan layout shows the Controls tab, adds "All" as the eighth icon
            // category, turns off panel scrolling, uses the four-item context menu and places the
            // right arrow after the GUI's width.
            if (d.IsFloorPlanBased())
            {
                // The Contains check keeps the tab from being added twice when the layout is
                // applied again.
                if (!tbcGUIItemTabs.TabPages.Contains(tabControls)) tbcGUIItemTabs.TabPages.Add(tabControls);

                cmbIcons.Items.Add(RsmGui.GetString("All"));

                mIconChanging = true;
                // Index 7 exists only because "All" was just added as the eighth item.
                cmbIcons.SelectedIndex = 7;
                try
                {
                    // If cmbIconsLib has fewer than eight items, this assignment throws. The
                    // exception is swallowed so that mIconChanging is still reset below.
                    cmbIconsLib.SelectedIndex = 7;
                }
                catch (Exception)
                {
                }
                mIconChanging = false;

                pnlGUI.AutoScroll = false;

                // Exactly one of the two menu items is visible, depending on whether TDS is 15100
                // or another floor-plan value.
                if (d.TDS == 15100)
                {
                    transmitToolStripMenuItem.Visible = false;
                    createGUIFilesforActiveGUIToolStripMenuItem.Visible = true;
                }
                else
                {
                    transmitToolStripMenuItem.Visible = true;
                    createGUIFilesforActiveGUIToolStripMenuItem.Visible = false;
                }

                cmsGuiItem.Items.Clear();
                cmsGuiItem.Items.AddRange(new ToolStripItem[] { changeImageToolStripMenuItem, tsmEditGuiItem, copyGuiItemToolStripMenuItem, tsmDeleteGuiItem });

                // 1024x768 is the fallback used when reading the GUI description throws.
                int height = 768;
                int width = 1024;
                try
                {
                    height = WorkspaceContext.Current.DoipTableManager.DoipTable.guis[((CmbObject)ListGuitoolStripComboBox.SelectedItem).Index].mGuiDescription.mHeight;
                    width = WorkspaceContext.Current.DoipTableManager.DoipTable.guis[((CmbObject)ListGuitoolStripComboBox.SelectedItem).Index].mGuiDescription.mWidth;
                }
                catch (Exception)
                {
                }

                rdbAll.Visible = true;

                btnLeft.Size = new Size(57, 45);
                btnLeft.Location = new Point(67, 0);
                btnLeft.BringToFront();

                btnRight.Size = new Size(57, 45);
                // The right button sits 10 px past the design width, for example at x=1034 for the
                // default width of 1024.
                btnRight.Location = new Point(width + 10, 0);
                btnRight.BringToFront();
            }
            else if (d.TDS == 15101)
            {
                tbcGUIItemTabs.TabPages.Remove(tabControls);
                mIconChanging = true;
                cmbIcons.SelectedIndex = 0;
                mIconChanging = false;

                pnlGUI.AutoScroll = true;

                transmitToolStripMenuItem.Visible = true;
                createGUIFilesforActiveGUIToolStripMenuItem.Visible = true;

                cmsGuiItem.Items.Clear();
                cmsGuiItem.Items.AddRange(new ToolStripItem[] { tsmEditGuiItem, tsmDeleteGuiItem });

                rdbAll.Visible = false;

                btnLeft.Size = new Size(57, 45);
                btnLeft.Location = new Point(67, 0);
                btnLeft.BringToFront();

                btnRight.Size = new Size(57, 45);
                btnRight.Location = new Point(293, 0);
                btnRight.BringToFront();
            }
        }
        
        /// <summary>
        /// Empties the icon list and mGuiIcons and allocates a fresh ten-slot imgDefaultIcons
        /// array. Only if a "GUI Icons" folder exists beside the executable does it go on. It then
        /// loads the bundled set (flag true) and the user library (flag false), and picks the
        /// defaults. A legacy User folder under "GUI Icons" is moved into the library path when
        /// that path does not exist yet. If the "GUI Icons" folder is missing, every default slot
        /// stays null.
        /// </summary>
        private void ReadGuiIcons()
        {
            lsvGuiIcons.Items.Clear();
            mGuiIcons.Clear();

            // create Default Icons that are in the panel when creating a new panel
            imgDefaultIcons = new GuiIcon[10];

            if (Directory.Exists(Application.StartupPath + "\\" + "GUI Icons"))
            {
                // read TDDOT iconsLib
                readGuiIconsFolder(Path.Combine(Application.StartupPath, "GUI Icons", "Cyladex"), true);
                // read userandTDDOT iconslib
                if (Directory.Exists(GuiImageLibrary.GetLibraryPathForIcon())) readGuiIconsFolder(GuiImageLibrary.GetLibraryPathForIcon(), false);
                else if (Directory.Exists(Application.StartupPath + "\\" + "GUI Icons" + "\\" + "User"))
                {
                    // user folder exist , move folders to new folder 
                    try
                    {
                        Directory.CreateDirectory(GuiImageLibrary.GetLibraryPathForIcon());//create the public documents folder
                        string[] folders = Directory.GetDirectories(Application.StartupPath + "\\" + "GUI Icons" + "\\" + "User");
                        // Each subfolder of the old User folder is recreated under the library
                        // path, and its top-level files are moved there and given file
                        // permissions.
                        for (int i = 0; i < folders.Length; i++)
                        {
                            string[] files = Directory.GetFiles(folders[i]);
                            string folder = new DirectoryInfo(folders[i]).Name;
                            Directory.CreateDirectory(GuiImageLibrary.GetLibraryPathForIcon(folder));//createthe folder in the public folder
                            for (int j = 0; j < files.Length; j++)
                            {
                                string filename = new FileInfo(files[j]).Name;
                                File.Move(files[j], GuiImageLibrary.GetLibraryPathForIcon(folder) + "\\" + filename);//move the files to the public folder
                                ClsGlb.SetFilePermission(GuiImageLibrary.GetLibraryPathForIcon(folder) + "\\" + filename);//set all file permissions
                            }
                        }
                        Directory.Delete(Application.StartupPath + "\\" + "GUI Icons" + "\\" + "User", true);//delete the old folder
                    }
                    catch (Exception)
                    {
                    }
                }
                // read user iconslib
                readGuiIconsFolder(GuiImageLibrary.GetLibraryPathForIcon(), false);

                // set defaultpage for new guisoft configfile
                SetDefaultGuiIcons();
            }
        }

        /// <summary>
        /// Uses the TDS 15101 set only when the active GUI has that value. With no active GUI, or
        /// any other TDS, it uses the 15100 set.
        /// </summary>
        private void SetDefaultGuiIcons()
        {
            if (GetActiveGui() != null && GetActiveGui().TDS == 15101)
            {
                SetDefaultGuiIcons(15101);
            }
            else
            {
                SetDefaultGuiIcons(15100);
            }
        }

        /// <summary>
        /// For TDS 15101, the slots share one generic "item" resource image, and slot 8 reuses
        /// category id 4. Otherwise ten bundled icons are looked up in mGuiIcons by their full
        /// state-file path, the key that readGuiIconsStates builds. For example, a motor icon is
        /// keyed by its "...-opening.gif" path. Slots 1 to 7 follow the category ids used by
        /// readGuiIconsStates. Slot 8 is the image for non-motor items in the motor category. A
        /// missing key throws KeyNotFoundException.
        /// </summary>
        private void SetDefaultGuiIcons(int TDS)
        {
            try
            {
                if (TDS == 15101)
                {
                    imgDefaultIcons[0] = new GuiIcon((Image)RsmPic.GetObject("item"), 0);
                    imgDefaultIcons[1] = new GuiIcon((Image)RsmPic.GetObject("item"), 1);
                    imgDefaultIcons[2] = new GuiIcon((Image)RsmPic.GetObject("item"), 2);
                    imgDefaultIcons[3] = new GuiIcon((Image)RsmPic.GetObject("item"), 3);
                    imgDefaultIcons[4] = new GuiIcon((Image)RsmPic.GetObject("item"), 4);
                    imgDefaultIcons[5] = new GuiIcon((Image)RsmPic.GetObject("item"), 5);
                    imgDefaultIcons[6] = new GuiIcon((Image)RsmPic.GetObject("item"), 6);
                    imgDefaultIcons[7] = new GuiIcon((Image)RsmPic.GetObject("item"), 7);
                    imgDefaultIcons[8] = new GuiIcon((Image)RsmPic.GetObject("item"), 4);
                }
                else
                {
                    imgDefaultIcons[0] = mGuiIcons[Path.Combine(Application.StartupPath, "GUI Icons", "Cyladex", "Lights", "SpotLight001-S-on.gif")];
                    imgDefaultIcons[1] = mGuiIcons[Path.Combine(Application.StartupPath, "GUI Icons", "Cyladex", "Lights", "SpotLight001-S-on.gif")];
                    imgDefaultIcons[2] = mGuiIcons[Path.Combine(Application.StartupPath, "GUI Icons", "Cyladex", "Devices", "WallSocket001-S-on.gif")];
                    imgDefaultIcons[3] = mGuiIcons[Path.Combine(Application.StartupPath, "GUI Icons", "Cyladex", "Moods", "Mood001-S-on.gif")];
                    imgDefaultIcons[4] = mGuiIcons[Path.Combine(Application.StartupPath, "GUI Icons", "Cyladex", "Motors", "SunShade001-S-opening.gif")];
                    imgDefaultIcons[5] = mGuiIcons[Path.Combine(Application.StartupPath, "GUI Icons", "Cyladex", "Sensors", "Thermostat008-S-on.gif")];
                    imgDefaultIcons[6] = mGuiIcons[Path.Combine(Application.StartupPath, "GUI Icons", "Cyladex", "Audio", "Speaker007-S-on.gif")];
                    imgDefaultIcons[7] = mGuiIcons[Path.Combine(Application.StartupPath, "GUI Icons", "Cyladex", "Urls", "Camera001-S-on.gif")];
                    imgDefaultIcons[8] = mGuiIcons[Path.Combine(Application.StartupPath, "GUI Icons", "Cyladex", "Motors", "Motor001-S-on.gif")];
                    imgDefaultIcons[9] = mGuiIcons[Path.Combine(Application.StartupPath, "GUI Icons", "Cyladex", "Urls", "Camera002-S-on.gif")];
                }
            }
            catch (Exception exception)
            {
                // On failure, the bundled set is tried again whatever the TDS value was. Only if
                // that also throws is the user shown a message.
                Debug.WriteLine("SetDefaultGuiIcons: " + exception.Message);
                //when GUI Icons are wrong created set default icons0
                try
                {
                    imgDefaultIcons[0] = mGuiIcons[Path.Combine(Application.StartupPath, "GUI Icons", "Cyladex", "Lights", "SpotLight001-S-on.gif")];
                    imgDefaultIcons[1] = mGuiIcons[Path.Combine(Application.StartupPath, "GUI Icons", "Cyladex", "Lights", "SpotLight001-S-on.gif")];
                    imgDefaultIcons[2] = mGuiIcons[Path.Combine(Application.StartupPath, "GUI Icons", "Cyladex", "Devices", "WallSocket001-S-on.gif")];
                    imgDefaultIcons[3] = mGuiIcons[Path.Combine(Application.StartupPath, "GUI Icons", "Cyladex", "Moods", "Mood001-S-on.gif")];
                    imgDefaultIcons[4] = mGuiIcons[Path.Combine(Application.StartupPath, "GUI Icons", "Cyladex", "Motors", "SunShade001-S-opening.gif")];
                    imgDefaultIcons[5] = mGuiIcons[Path.Combine(Application.StartupPath, "GUI Icons", "Cyladex", "Sensors", "Thermostat008-S-on.gif")];
                    imgDefaultIcons[6] = mGuiIcons[Path.Combine(Application.StartupPath, "GUI Icons", "Cyladex", "Audio", "Speaker007-S-on.gif")];
                    imgDefaultIcons[7] = mGuiIcons[Path.Combine(Application.StartupPath, "GUI Icons", "Cyladex", "Urls", "Camera001-S-on.gif")];
                    imgDefaultIcons[8] = mGuiIcons[Path.Combine(Application.StartupPath, "GUI Icons", "Cyladex", "Motors", "Motor001-S-on.gif")];
                    imgDefaultIcons[9] = mGuiIcons[Path.Combine(Application.StartupPath, "GUI Icons", "Cyladex", "Urls", "Camera002-S-on.gif")];
                }
                catch (Exception)
                {
                    //gui icon set is empty cannot find default icons.
                    MessageBox.Show("Failed to load default GUI Icons, check installed GUI Icons", "CYLADEX");
                }
            }
        }

        /// <summary>
        /// Makes sure the root folder and the seven category subfolders exist, ignoring any
        /// creation error. It then reads every immediate subfolder, including extra ones a user may
        /// have made. The cyladex flag is passed unchanged into each GuiIcon.
        /// </summary>
        private void readGuiIconsFolder(string folder, bool cyladex)
        {
            try
            {
                Directory.CreateDirectory(folder);
                Directory.CreateDirectory(folder + "\\" + "Lights");
                Directory.CreateDirectory(folder + "\\" + "Devices");
                Directory.CreateDirectory(folder + "\\" + "Moods");
                Directory.CreateDirectory(folder + "\\" + "Motors");
                Directory.CreateDirectory(folder + "\\" + "Sensors");
                Directory.CreateDirectory(folder + "\\" + "Audio");
                Directory.CreateDirectory(folder + "\\" + "Urls");
            }
            catch (Exception) { }

            if (Directory.Exists(folder))
            {
                string[] iconFolders = Directory.GetDirectories(folder);
                for (int i = 0; i < iconFolders.Length; i++)
                {
                    readGuiIconsStates(iconFolders[i], cyladex);
                }
            }
        }

        /// <summary>
        /// Groups state files by the pattern "&lt;base&gt;-&lt;state&gt;.&lt;ext&gt;". Only "-on"
        /// and "-opening" files start a load; the other state files are read as their partners. For
        /// example, Lamp-S-on.gif gives the base "...\Lamp-S", the state "-on" and ".gif", and it
        /// loads only if Lamp-S-off.gif also decodes. Errors are caught per file, so one bad file
        /// is simply skipped.
        /// </summary>
        private void readGuiIconsStates(string folder, bool cyladex)
        {
            if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);

            string[] files = Directory.GetFiles(folder);
            for (int i = 0; i < files.Length; i++)
            {
                try
                {
                    // A file name without '-' makes LastIndexOf return -1, so Substring throws and
                    // the catch below skips the file.
                    string icon = files[i].Substring(0, files[i].LastIndexOf('-'));
                    string text = files[i].Substring(files[i].LastIndexOf('-'), files[i].LastIndexOf('.') - files[i].LastIndexOf('-'));
                    if (text.Equals("-on"))
                    {
                        // Exactly four characters are taken from the dot, which keeps an extension
                        // such as ".gif" whole. A shorter extension throws and the file is
                        // skipped.
                        string ext = files[i].Substring(files[i].LastIndexOf('.'), 4);
                        Image imgOn = GetImage(icon + "-on" + ext);
                        Image imgOff = GetImage(icon + "-off" + ext);
                        if (imgOn != null && imgOff != null)
                        {
                            // The FileInfo here points at the base path, not a real file. It is
                            // used only for its folder name, which picks the category, and its
                            // file name, which becomes the display name.
                            FileInfo file = new FileInfo(icon);
                            int iconid = 0;

                            string iconName = file.Directory.Name;
                            // A folder name not listed below leaves iconid at 0.
                            switch (iconName)
                            {
                                case "Lights": iconid = 1;//nbr refer to position in guilist
                                    break;
                                case "Moods": iconid = 3;
                                    break;
                                case "Devices": iconid = 2;
                                    break;
                                case "Motors": iconid = 4;
                                    break;
                                case "Sensors": iconid = 5;
                                    break;
                                case "Audio": iconid = 6;
                                    break;
                                case "Urls": iconid = 7;
                                    break;
                            }

                            // More than one frame in the time dimension means an animated image.
                            // The icon counts as animated if any of its states is.
                            // An image without a time dimension (Mono's decoder gives a still GIF
                            // only the page dimension) counts as one frame.
                            int nbrOfStateOn = imgOn.FrameDimensionsList.Contains(System.Drawing.Imaging.FrameDimension.Time.Guid) ? imgOn.GetFrameCount(System.Drawing.Imaging.FrameDimension.Time) : 1;
                            int nbrOfStateOff = imgOff.FrameDimensionsList.Contains(System.Drawing.Imaging.FrameDimension.Time.Guid) ? imgOff.GetFrameCount(System.Drawing.Imaging.FrameDimension.Time) : 1;
                            bool animated = false;
                            if (nbrOfStateOn > 1 || nbrOfStateOff > 1) animated = true;

                            string key = icon + text + ext;
                            // The key is the full path of the "-on" file. Reading the same folder
                            // again therefore adds nothing, and the first GuiIcon stored for a key
                            // is kept.
                            if (!mGuiIcons.ContainsKey(key))
                            {
                                GuiIcon gi = new GuiIcon(icon + text + ext, file.Name, imgOn, iconid, cyladex, false, animated);
                                mGuiIcons.Add(key, gi);
                            }
                        }
                    }
                    else if (text.Equals("-opening"))
                    {
                        string ext = files[i].Substring(files[i].LastIndexOf('.'), 4);
                        Image imgOpened = GetImage(icon + "-opened" + ext);
                        Image imgOpening = GetImage(icon + "-opening" + ext);
                        Image imgClosed = GetImage(icon + "-closed" + ext);
                        Image imgClosing = GetImage(icon + "-closing" + ext);

                        if (imgOpened != null && imgOpening != null && imgClosed != null && imgClosing != null)
                        {
                            FileInfo file = new FileInfo(icon);
                            int iconid = 4;

                            int nbrOfStateOpened = imgOpened.FrameDimensionsList.Contains(System.Drawing.Imaging.FrameDimension.Time.Guid) ? imgOpened.GetFrameCount(System.Drawing.Imaging.FrameDimension.Time) : 1;
                            int nbrOfStateOpening = imgOpening.FrameDimensionsList.Contains(System.Drawing.Imaging.FrameDimension.Time.Guid) ? imgOpening.GetFrameCount(System.Drawing.Imaging.FrameDimension.Time) : 1;
                            int nbrOfStateClosed = imgClosed.FrameDimensionsList.Contains(System.Drawing.Imaging.FrameDimension.Time.Guid) ? imgClosed.GetFrameCount(System.Drawing.Imaging.FrameDimension.Time) : 1;
                            int nbrOfStateClosing = imgClosing.FrameDimensionsList.Contains(System.Drawing.Imaging.FrameDimension.Time.Guid) ? imgClosing.GetFrameCount(System.Drawing.Imaging.FrameDimension.Time) : 1;
                            bool animated = false;
                            if (nbrOfStateOpened > 1 || nbrOfStateOpening > 1 || nbrOfStateClosed > 1 || nbrOfStateClosing > 1) animated = true;

                            string key = icon + text + ext;
                            if (!mGuiIcons.ContainsKey(key))
                            {
                                GuiIcon gi = new GuiIcon(icon + text + ext, file.Name, imgOpening, iconid, cyladex, true, animated);
                                mGuiIcons.Add(key, gi);
                            }
                        }
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Returns an image that does not keep the file open, or null when the file is missing or
        /// cannot be decoded. Callers treat null as an incomplete state set. The Bitmap built from
        /// the path serves only as a decode check and is disposed at once. The returned image is
        /// decoded from an in-memory copy of the bytes. That MemoryStream is not closed, because
        /// GDI+ needs the stream to stay open for as long as the image is used.
        /// </summary>
        private Image GetImage(string filename)
        {
            Image picture = null;
            try
            {
                picture = new Bitmap(filename);
                MemoryStream ms = new MemoryStream(File.ReadAllBytes(filename));
                Image image = Image.FromStream(ms);
                picture.Dispose();
                picture = null;
                return image;
            }
            catch (Exception)
            {
                if (picture != null)
                {
                    picture.Dispose();
                    picture = null;
                }
                return null;
            }
        }

        #region Rooms in GUI

        /// <summary>
        /// Generates an auto screen table with ScreenBuilder, then visualises it with
        /// ScreenVisualiser. For each room, a GuiRoom is keyed by room number in a new guirooms
        /// list and filled with buttons for categories 1 to 7. When the selected GUI has TDS 15105,
        /// a video doorphone button is appended to every room. This happens only if no page of that
        /// GUI already has a button with function 216 and action 218. Finally cmbRooms is refilled
        /// in room-number order.
        /// </summary>
        private void BuildGuiRoomList()
        {
            DoipGuiTable dgt = new DoipGuiTable();
            dgt.AutoGenerated = true;

            ScreenBuilder sb = new ScreenBuilder(WorkspaceContext.Current.DoipTableManager);
            sb.CheckScreenTable(dgt);

            ScreenVisualiser sv = new ScreenVisualiser(WorkspaceContext.Current.DoipTableManager.DoipTable);
            sv.init(dgt);
            Cursor = Cursors.WaitCursor;

            bool addDoorPhoneButton = false;
            try
            {
                if (ListGuitoolStripComboBox.SelectedItem != null)
                {
                    DoipGuiTable b = WorkspaceContext.Current.DoipTableManager.DoipTable.guis[((CmbObject) ListGuitoolStripComboBox.SelectedItem).Index];
                    if (b.TDS == 15105)
                    {
                        addDoorPhoneButton = true;
                        foreach (GuiPage page in b.mPages)
                        {
                            foreach (GuiButton row in page.mItems)
                            {
                                // The first match clears the flag. The inner break leaves the
                                // items loop, and the check below then leaves the pages loop.
                                if (row.mFncSet.mFnc == 216 && row.mFncSet.Act == 218)
                                {
                                    addDoorPhoneButton = false;
                                    break;
                                }
                            }
                            if (!addDoorPhoneButton)
                            {
                                break;
                            }
                        }
                    } 
                }
            }
            catch(Exception){}

            // SortedList keeps rooms ascending by room number. Add throws if two rooms report the
            // same number.
            guirooms = new SortedList<int, GuiRoom>();
            foreach (RoomVisual rv in sv.Rooms)
            {
                GuiRoom r = new GuiRoom(rv.RoomName);
                guirooms.Add(rv.GetRoomNr(), r);
                // The room is selected in the visualiser before the seven AddToGuiRoom calls read
                // sv.Items for it.
                sv.SetRoom(rv.GetRoomNr());

                AddToGuiRoom(1, sv, r);
                AddToGuiRoom(2, sv, r);
                AddToGuiRoom(3, sv, r);
                AddToGuiRoom(4, sv, r);
                AddToGuiRoom(5, sv, r);
                AddToGuiRoom(6, sv, r);
                AddToGuiRoom(7, sv, r);
            }

            cmbRooms.Items.Clear();

            foreach (GuiRoom room in guirooms.Values)
            {
                FileInfo fi = new FileInfo(Application.ExecutablePath);
                if (addDoorPhoneButton)
                {
                    // Each room gets its own new button. The image is looked up by the bundled
                    // camera icon's path beside the executable, and the lookup throws if that icon
                    // was not loaded.
                    GuiButton row = new GuiButton(mGuiIcons[Path.Combine(fi.DirectoryName, "GUI Icons", "Cyladex", "Urls", "Camera002-S-on.gif")], 7);
                    row.mFncSet = new TTFncSet((byte)216, 0, 0, (byte)218, 0, 0);
                    row.mDisplayName = "Video Doorphone";
                    row.ButtonText = "Video Doorphone";
                    room.Items.Add(row);
                }
                cmbRooms.Items.Add(room);
            }
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Sets the visualiser's category to icon, then adds one GuiButton per visible item, built
        /// from the item's function, number and Centrale address. In category 4, motor items take
        /// slot 4 and are flagged with mMotor, while other items take slot 8. Category 5 keeps only
        /// items with function 20 or 19. Every other category uses the slot matching its number. A
        /// null slot leaves the button with no image set.
        /// </summary>
        private void AddToGuiRoom(int icon, ScreenVisualiser sv, GuiRoom gr)
        {
            sv.Icon = icon;
            foreach (ItemVisual item in sv.Items)
            {
                byte fnc = item.GetAdres().mFnc;

                GuiButton row = new GuiButton(new TTFncSet(fnc, item.GetAdres().mNr, item.GetAdres().Centrale, 0, 0, 0), icon, item.ItemName, item.ItemToolTip);
                if (icon == 4)
                {
                    if (item.GetAdres().IsMotorFunction)
                    {
                        if (imgDefaultIcons[icon] != null)
                        {
                            row.SetImage(imgDefaultIcons[icon]);
                        }
                        row.mMotor = true;
                    }
                    else
                    {
                        if (imgDefaultIcons[icon] != null)
                        {
                            row.SetImage(imgDefaultIcons[8]);
                        }
                    }
                }
                else if (icon == 5)
                {
                    // Items with any other function are skipped and never added to the room.
                    if (fnc != 20 && fnc != 19) continue;
                    if (imgDefaultIcons[icon] != null)
                    {
                        row.SetImage(imgDefaultIcons[icon]);
                    }
                }
                else
                {
                    if (imgDefaultIcons[icon] != null)
                    {
                        row.SetImage(imgDefaultIcons[icon]);
                    }
                }
                gr.Items.Add(row);
            }
        }

        #endregion
    }
}
