/*
 * Runs the weekly clock editor of the main form: day panels draw the clock lines of the shared
 * DoipTable, and mouse and keyboard handlers select, drag, step and delete clocks, turning pixel
 * positions into quarter-hour times and checking every move for conflicts with other clocks on the
 * same output. A drag starts in panel_MouseDown, updates the clock in panel_MouseMove and is
 * committed in panel_MouseUp, with mMovingClock, SelectedClock and SelectedList shared between
 * them. View modes (all clocks, all non-thermostat clocks, or one thermostat's clocks) set which
 * clock lists are shown through the ShowTabel flags and which lists may get new clocks. Week
 * navigation through the date picker reloads and redraws the panels, and two small methods set up
 * the card user overview.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.prosoft.usercontrols;
using be.cyladex.prosoft.classes;

namespace be.cyladex.prosoft.forms {
    public partial class FormMain : Form, INotifyPropertyChanged {
        /// <summary>
        /// Returns the first clock, in the table's iteration order, that would clash with clock if
        /// clock ran at the time of day of temp, or null if none does. Only the time of day of temp
        /// is compared, so a caller can test a new position before assigning it. A candidate must
        /// share clock's output address, start at exactly that time of day and have a regime
        /// overlapping clock's list; the daily or repeat checks below then decide.
        /// </summary>
        internal TTClockLine GetConflictinClockForClock(TTClockLine clock, DateTime temp) {
            // Verifiy if Clock intersects with other clocks on same Output
            foreach (TTClockLine clockLine in WorkspaceContext.Current.DoipTableManager.DoipTable.clocks.Values) {
                // Skips the clock itself, so testing a clock at its own time doesn't report the
                // clock as its own conflict.
                if (clock.Equals(clockLine)) continue;
                // Check for output
                if (clockLine.mOutput.GetTTAdres().Equals(clock.mOutput.GetTTAdres())) {

                    // Same time?
                    if (clockLine.Date.TimeOfDay == temp.TimeOfDay) {
                        // Clock overlaps regime?
                        if (clockLine.RegimeOverLapsWithRegime(clock.ClockList)) {

                            // Always return as intersecting if one of the clocks if a daily clock
                            if (clockLine.IsDailyClock() || clock.IsDailyClock()) {
                                // Daily clocks in different lists always clash.
                                if (clockLine.ClockList != clock.ClockList) return clockLine;
                                // Within one shared list, only the workday and weekend lists get a
                                // finer check; every other shared list clashes outright.
                                if (!(clockLine.ClockList == (int)Clocks.LST_WORKD || clockLine.ClockList == (int)Clocks.LST_WKEND)) return clockLine;
                                // Workday or weekend clocks in the same list clash only when their
                                // execute days overlap.
                                if (clockLine.ExcuteDaysOverlapWithClock(clock)) return clockLine;
                            } else {
                                // Non-daily clocks with an identical full Date clash regardless of
                                // their repeat settings.
                                if (clockLine.Date.Equals(clock.Date)) return clockLine;
                                // Assumes a clash unless one of the repeat rules below clears it;
                                // none of those rules can set the flag back to true.
                                bool overlaps = true;
                                // With equal repeat intervals, 4, 5 and 8 always clear the clash;
                                // any other interval clears it only when the repeat counts match
                                // too, so two clocks at interval 2 with counts 3 and 3 don't
                                // clash, while counts 3 and 4 do.
                                if (clockLine.repInterval == clock.repInterval) {
                                    switch (clockLine.repInterval) {
                                        case 4:
                                        case 5:
                                        case 8:
                                            overlaps = false;
                                            break;
                                        default:
                                            if (clockLine.repCount == clock.repCount) overlaps = false;
                                            break;
                                    }
                                }
                                // An interval of 0 on either clock clears the clash, whatever the
                                // rules above decided.
                                if (clockLine.repInterval == 0 || clock.repInterval == 0) overlaps = false;
                                // The mixed pair of intervals 5 and 8 keeps its clash only when
                                // both dates fall on the same day of the month.
                                if (clockLine.repInterval == 5 && clock.repInterval == 8 || clockLine.repInterval == 8 && clock.repInterval == 5) {
                                    if (clockLine.Date.Day != clock.Date.Day)
                                        overlaps = false;
                                }
                                if (overlaps) return clockLine;
                            }
                        }
                    }
                }
            }
            // Null means the clock can take the time of temp.
            return null;
        }

        /// <summary>
        /// Redraws the selected clock on each day panel, passing the current list-visibility flags
        /// so lists switched off stay hidden.
        /// </summary>
        private void UpdateSelectedClock() {
            foreach (TIMESOFT_Day_Panel panel in mDayPanels) {
                panel.UpdateClock(mSelectedClock, ShowTabel);
            }
        }

        /// <summary>
        /// Returns the number of the day hovered by the mouse pointer (0 = monday, ..., 6 = sunday)
        /// </summary>
        private int GetHoveredDay(int Y) {
            // Divides the offset from Monday's top by the row pitch (Tuesday's top minus Monday's
            // top) and truncates; with Monday at 20 and Tuesday at 60, Y = 105 gives 85 / 40 =
            // 2.125, so day 2. Callers pass a Y already clamped by CheckTlpWeekPoint, which keeps
            // the result within the seven rows.
            return (int)((Y - pnlMonday.Top) / ((double)pnlTuesDay.Top - (double)pnlMonday.Top));
        }

        /// <summary>
        /// Clamps a pointer position into the hour grid so that time and day calculations never get
        /// a point outside it.
        /// </summary>
        private Point CheckTlpWeekPoint(Point p) {
            //now add the min and maximum
            float interval = pnlMonday.GetInterval();
            // The grid starts one interval right of mOffSet and spans 24 intervals, one per hour,
            // so max is the 24:00 position.
            float min = TIMESOFT_Day_Panel.mOffSet + interval;
            float max = TIMESOFT_Day_Panel.mOffSet + interval * 25;
            // X is pinned to the range from min to max; Y above Monday moves to Monday's middle,
            // and Y in the lower half of Sunday or below moves to Sunday's middle.
            if (p.X < min)
                p.X = (int)min;
            if (p.X >= max)
                p.X = (int)max;
            //if off top, set to first day
            if (p.Y < pnlMonday.Top)
                p.Y = pnlMonday.Top + pnlMonday.Height / 2;
            //if off bottom, set to last day
            if (p.Y >= pnlSunday.Bottom - pnlSunday.Height / 2)
                p.Y = pnlSunday.Bottom - pnlSunday.Height / 2;
            // Point is a struct, so the clamped copy is returned and the caller's original stays
            // unchanged.
            return p;
        }

        /// <summary>
        /// Calculates the date time out of a point.
        /// REFERENCE replaces the date part (year, month, date) of the returned datetime.
        /// </summary>
        private DateTime CalculateDateTimeFromPoint(Point p, DateTime reference) {
            // Uses the same grid bounds as CheckTlpWeekPoint, so a clamped point always maps into
            // 00:00 to 24:00 before rounding.
            float x = p.X;
            float interval = pnlMonday.GetInterval();
            float min = TIMESOFT_Day_Panel.mOffSet + interval;
            float max = TIMESOFT_Day_Panel.mOffSet + interval * 25;
            // Makes x relative to the 00:00 position; anything left of it counts as 0.
            x -= min;
            if (x < 0)
                x = 0;
            // Scales the grid span to 1440 minutes; with mOffSet 10 and interval 40, min is 50 and
            // max 1010, so p.X = 530 gives 480 * 1440 / 960 = 720 minutes, which is 12:00.
            int minuten = (int)Math.Round(x * (24 * 60) / (max - min), 0);
            int minute = minuten % 60;
            int hour = minuten / 60;
            // Rounds to the nearest quarter hour: 0 to 7 become 0, 8 to 22 become 15, 23 to 37
            // become 30, 38 to 52 become 45, and 53 to 59 roll over to the next hour, so 727
            // minutes (12:07) gives 12:00 and 775 (12:55) gives 13:00.
            if (minute < 8)
                minute = 0;
            else
                if (minute < 23)
                    minute = 15;
                else
                    if (minute < 38)
                        minute = 30;
                    else
                        if (minute < 53)
                            minute = 45;
                        else {
                            minute = 0;
                            hour += 1;
                        }
            //final test is less than 24 hours
            if (hour >= 24) {
                // A point at 24:00, or a time from 23:53 on that rolls up to hour 24, is pinned to
                // 23:59 because DateTime can't hold hour 24.
                hour = 23;
                minute = 59;
            }
            // Only year, month and day come from reference; its time of day is dropped.
            return new DateTime(reference.Year, reference.Month, reference.Day, hour, minute, 0);
        }

        /// <summary>
        /// Rebuilds the three thermostat pickers (main menu dropdown, toolbar context menu and zone
        /// combo) from the sensors that are thermostats on the active central unit.
        /// </summary>
        private void FillThermostatViewMenu() {
            showThermostatClocksToolStripMenuItem.DropDownItems.Clear();
            cmsThermostatClocks.Items.Clear();
            this.cmbThermostatZone.ClearItems();

            //get all themostats from doip

            foreach (TTSensor sens in WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Values) {
                // Each matching sensor gets a main-menu item and a context-menu item, both tagged
                // with its address and wired to the same handler, which reads the address back
                // from the Tag.
                if (sens.IsThermostatOnCentralUnit(ActiveCentrale.Nr)) {
                    ToolStripMenuItem item = new ToolStripMenuItem(sens.Name);
                    ToolStripMenuItem contextMenuItem = new ToolStripMenuItem(sens.Name);
                    item.Tag = sens.mAdres;
                    contextMenuItem.Tag = sens.mAdres;
                    item.Click += new EventHandler(showThermostatClocksToolStripMenuItem_Click);
                    contextMenuItem.Click += new EventHandler(showThermostatClocksToolStripMenuItem_Click);
                    showThermostatClocksToolStripMenuItem.DropDownItems.Add(item);
                    cmsThermostatClocks.Items.Add(contextMenuItem);

                    // The combo is keyed by the address hash code; SetThermoStatViewMode selects
                    // by that same hash, and the combo's change handler builds a TTAdres from the
                    // selected key.
                    cmbThermostatZone.AddItem(sens.mAdres.GetHashCode(), sens.Name);
                }
            }

            // With no thermostat found, the thermostat menu entry and toolbar button are disabled,
            // so the thermostat view can't be opened from them.
            bool ok = true;
            if (cmsThermostatClocks.Items.Count == 0) ok = false;


            showThermostatClocksToolStripMenuItem.Enabled = ok;
            tsbThermostat.Enabled = ok;
        }

        /// <summary>
        /// Rebuilds the day panels on resize, but only while the TimeSoft view is checked and no
        /// resize is already in progress, per mResizeBusy.
        /// </summary>
        private void tlpWeek_Resize(object sender, EventArgs e) {
            if (tsbTimesoft.Checked) {
                if (mResizeBusy) return;
                FillDayPanels();
            }
        }

        /// <summary>
        /// Selects the clock under the pointer and opens the editor for the resulting selection.
        /// </summary>
        private void panel_MouseDoubleClick(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                Point p = CheckTlpWeekPoint(e.Location);
                ShowSelectClock(e.X, e.Y);
                EditClockToolStripButton_Click(null, null);
            }
        }

        /// <summary>
        /// Second clicks are ignored here so a double click goes to panel_MouseDoubleClick instead
        /// of starting a drag.
        /// </summary>
        private void panel_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button != MouseButtons.Left) return;
            if (e.Clicks == 2) return;

            // A drag can start only when a clock is selected or in the thermostat view, where any
            // clock under the pointer may be grabbed.
            if (SelectedClock != -1 || mViewMode == 1) {
                Point p = CheckTlpWeekPoint(e.Location);
                float x = e.X;

                // The row is found from the clamped Y, while the clock search uses the raw pointer
                // X.
                int day = GetHoveredDay(p.Y);
                List<int> clocks = mDayPanels[day].GetClocksAtX(x, true);
                // In the thermostat view the first clock under the pointer becomes selected and
                // can move only sideways; in other views dragging starts only when the already
                // selected clock is under the pointer.
                if (mViewMode == 1 && clocks.Count > 0) {
                    //Thermo act as clock
                    SelectedClock = clocks[0];
                    SelectedList = day;
                    MovingClock = true;
                    Cursor.Current = Cursors.SizeWE;
                } else if (clocks.Contains(SelectedClock)) {
                    SelectedList = day;
                    MovingClock = true;
                    Cursor.Current = Cursors.SizeAll;
                }
            }

        }

        /// <summary>
        /// Ends a drag by committing the new time, or, when no drag is active, treats the release
        /// as a click that selects a clock.
        /// </summary>
        private void panel_MouseUp(object sender, MouseEventArgs e) {
            if (e.Button != MouseButtons.Left) return;
            if (e.Clicks == 2) return;

            Point p = CheckTlpWeekPoint(e.Location);
            int x = p.X;
            int y = p.Y;

            if (mMovingClock) {
                Cursor.Current = Cursors.WaitCursor;

                MovingClock = false;
                // The drop time takes its day from the row under the pointer and its time from the
                // clamped X, counted from the start of the displayed week.
                int day = GetHoveredDay(y);
                DateTime temp = CalculateDateTimeFromPoint(p, GetStartOfWeek().AddDays(day));

                // The clock's Date is assigned here only when no other clock on its output would
                // clash; RecalToPast runs only after such an assignment.
                if (GetConflictinClockForClock(WorkspaceContext.Current.DoipTableManager.DoipTable.clocks[SelectedClock], temp) == null) {
                    WorkspaceContext.Current.DoipTableManager.DoipTable.clocks[SelectedClock].Date = temp;
                    WorkspaceContext.Current.DoipTableManager.DoipTable.clocks[SelectedClock].RecalToPast();
                }

                Cursor.Current = Cursors.Default;
                UpdateSelectedClock();

                // Takes the pointer x plus half the selected clock's drawn width on its panel and
                // gathers the clocks there on the drop day as the new selection, before the tree
                // is redrawn.
                float centerX = x + (mDayPanels[SelectedList].GetSelectedClockWidth() / 2f);

                SelectedClocks = mDayPanels[day].GetClocksAtX(centerX, true);
                UpdateClockTree();

                Cursor.Current = Cursors.Default;
            } else {
                ShowSelectClock(x, y);
            }
        }

        /// <summary>
        /// While dragging, moves the clock with the pointer; otherwise only sets the cursor to show
        /// whether a press here would start a drag.
        /// </summary>
        private void panel_MouseMove(object sender, MouseEventArgs e) {
            Point p = CheckTlpWeekPoint(e.Location);
            int x = p.X;
            int y = p.Y;

            if (mMovingClock) {
                // Any drag movement marks the workspace as unsaved, even if the clock ends where
                // it began.
                Saved = false;
                // In the thermostat view only the time changes, so every day panel moves its
                // selected clock to the same time and x.
                if (mViewMode == 1) {
                    Cursor.Current = Cursors.SizeWE;
                    DateTime temp = CalculateDateTimeFromPoint(p, GetStartOfWeek());
                    foreach (TIMESOFT_Day_Panel panel in mDayPanels) {
                        panel.SuspendLayout();
                        panel.SetSelectedClokPosition(temp, x);//- elminate odd flickering
                        panel.ResumeLayout();
                    }
                } else {
                    Cursor.Current = Cursors.SizeAll;
                    int day = GetHoveredDay(y);
                    // Moving to another row changes the clock's day only for clocks that aren't
                    // multiple clocks; multiple clocks keep their day and move only sideways.
                    if (day != SelectedList && !WorkspaceContext.Current.DoipTableManager.DoipTable.clocks[SelectedClock].IsMultipleClock()) {
                        float clockTwist = x;
                        // Half the selected clock's drawn width is added to the pointer x before
                        // the time is computed.
                        p.X += (int)(mDayPanels[SelectedList].GetSelectedClockWidth() / 2f);
                        DateTime temp = CalculateDateTimeFromPoint(p, GetStartOfWeek().AddDays(day));
                        WorkspaceContext.Current.DoipTableManager.DoipTable.clocks[SelectedClock].Date = temp;
                        WorkspaceContext.Current.DoipTableManager.DoipTable.clocks[SelectedClock].RecalToPast();
                        UpdateSelectedClock();
                    }
                    // Every panel then redraws the selected clock 4 pixels left of the pointer,
                    // whether or not the day changed.
                    foreach (TIMESOFT_Day_Panel panel in mDayPanels) {
                        panel.SuspendLayout();
                        panel.SetSelectedClokPosition(x - 4);//-elminate odd flickering
                        panel.ResumeLayout();
                    }
                }
            } else {
                // The cursor hint follows the same rules as panel_MouseDown: any clock under the
                // pointer in the thermostat view, otherwise only the selected clock.
                if (SelectedClock != -1 || mViewMode == 1) {
                    float mousex = x;
                    int day = GetHoveredDay(y);

                    List<int> clocks = mDayPanels[day].GetClocksAtX(mousex, true);
                    if (mViewMode == 1) {
                        if (clocks.Count > 0)
                            Cursor.Current = Cursors.SizeWE;
                        else
                            Cursor.Current = Cursors.Default;
                    } else if (SelectedClock != -1) {
                        if (clocks.Contains(SelectedClock))
                            Cursor.Current = Cursors.SizeAll;
                        else
                            Cursor.Current = Cursors.Default;

                    }
                }

            }
        }

        /// <summary>
        /// A right click stores the clamped point in mNewClockPoint and offers the add-clock
        /// commands for that spot.
        /// </summary>
        private void tlpWeek_MouseClick(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Right) {
                mNewClockPoint = CheckTlpWeekPoint(e.Location);
                ContextMenuStrip cms = new ContextMenuStrip();
                cms.Items.Add(addWorkdayClockToolStripMenuItem1);
                cms.Items.Add(addWeekendClockToolStripMenuItem1);
                // Continuous, presence-simulation and special clocks can't be added in the
                // thermostat view, so only workday and weekend entries are offered there, matching
                // EnableNewNoneThermoStatRegimes.
                if (mViewMode != 1) {
                    cms.Items.Insert(0, addContiniousClockToolStripMenuItem1);
                    cms.Items.Add(addPresSimulationClockToolStripMenuItem1);
                    cms.Items.Add(addSpecialClockToolStripMenuItem1);
                }

                cms.Show(tlpWeek, e.Location);
            }
        }

        private void tsbAllClocks_Click(object sender, EventArgs e) {
            SetViewMode(0);
        }

        private void tsbThermostat_Click(object sender, EventArgs e) {
            // With exactly one thermostat its view opens directly; otherwise the user picks one
            // from the context menu at the pointer.
            if (cmsThermostatClocks.Items.Count == 1) {
                showThermostatClocksToolStripMenuItem_Click(cmsThermostatClocks.Items[0], null);
            } else
                cmsThermostatClocks.Show(Control.MousePosition);
        }

        private void tsbNonThermostat_Click(object sender, EventArgs e) {
            SetViewMode(2);
        }

        private void showAllClocksToolStripMenuItem_Click(object sender, EventArgs e) {
            SetViewMode(0);
        }

        private void showThermostatClocksToolStripMenuItem_Click(object sender, EventArgs e) {
            // The sender must be one of the items built in FillThermostatViewMenu, whose Tag holds
            // the sensor address.
            SetThermoStatViewMode((TTAdres)((ToolStripMenuItem)sender).Tag);
        }

        private void showAllnoneThermostatClocksToolStripMenuItem_Click(object sender, EventArgs e) {
            SetViewMode(2);
        }

        private void cmbThermoStatZone_SelectedIndexChanged(object sender, EventArgs e) {
            // Ignores the change SetThermoStatViewMode makes itself while mInitTimeSoft is set, so
            // that selection doesn't switch the view again.
            if (mInitTimeSoft) return;
            SetThermoStatViewMode(new TTAdres(cmbThermostatZone.SelectedKey));
        }

        private void btnPreviousZone_Click(object sender, EventArgs e) {
            // Steps back through the zones, wrapping from the first to the last; changing
            // SelectedIndex then switches the view through the combo's change handler.
            int index = cmbThermostatZone.SelectedIndex;
            if (index > 0)
                cmbThermostatZone.SelectedIndex = index - 1;
            else
                cmbThermostatZone.SelectedIndex = cmbThermostatZone.ItemCount - 1;
        }

        private void btnNextZone_Click(object sender, EventArgs e) {
            // Steps forward through the zones, wrapping from the last back to the first.
            int index = cmbThermostatZone.SelectedIndex;
            if (index < cmbThermostatZone.ItemCount - 1)
                cmbThermostatZone.SelectedIndex = index + 1;
            else
                cmbThermostatZone.SelectedIndex = 0;
        }

        /// <summary>
        /// RegimeSelection is locked on viewmode 'firmware' toolstrip (Folows layout of an Dobit).
        /// 0=AllClocks
        /// 1=thermostatclock
        /// 2=allExceptThermClocks.
        /// </summary>
        private void SetViewMode(int view) {
            // Mode 1 always goes through SetThermoStatViewMode, which needs a thermostat address.
            if (view == 1) {
                SetThermoStatViewMode(null);
            } else {
                // Modes 0 and 2 reset the same state: thermostat controls unchecked, the date bar
                // shown instead of panel2, all five lists shown, and all list toggles and add
                // commands enabled.
                mViewMode = view;
                tsbThermostat.Checked = false;
                showThermostatClocksToolStripMenuItem.Checked = false;

                panel2.Visible = false;
                tlpTimeSoftDate.Visible = true;

                SelectNoneThermoStatRegimes(true);
                SelectThermoStatRegimes(true);
                EnableRegimes(true);
                EnableNewNoneThermoStatRegimes(true);

                // Only the toolbar button and menu item of the chosen mode stay checked.
                if (mViewMode == 0) {
                    /// All clocks
                    tsbNonThermostat.Checked = false;
                    showAllnoneThermostatClocksToolStripMenuItem.Checked = false;
                    showAllClocksToolStripMenuItem.Checked = true;
                    tsbAllClocks.Checked = true;
                } else {
                    /// All non Thermostat clocks
                    tsbAllClocks.Checked = false;
                    showAllClocksToolStripMenuItem.Checked = false;
                    showAllnoneThermostatClocksToolStripMenuItem.Checked = true;
                    tsbNonThermostat.Checked = true;
                }
                // Redraws everything with the new visibility flags.
                UpdateAll();
            }

        }

        /// <summary>
        /// Locks Regimeselection on viewmode 1 (thermostatClock)
        /// </summary>
        private void SetThermoStatViewMode(TTAdres thermostatAdres) {
            // Sets thermostat mode, checks only its controls and shows panel2 in place of the date
            // bar.
            mViewMode = 1;
            tsbAllClocks.Checked = false;
            tsbNonThermostat.Checked = false;
            showAllClocksToolStripMenuItem.Checked = false;
            showAllnoneThermostatClocksToolStripMenuItem.Checked = false;

            tsbThermostat.Checked = true;
            showThermostatClocksToolStripMenuItem.Checked = true;

            panel2.Visible = true;
            tlpTimeSoftDate.Visible = false;

            // Only the workday and weekend lists stay visible; their toggles and the add commands
            // for the other lists are disabled so the user can't change this in this mode.
            SelectNoneThermoStatRegimes(false);
            SelectThermoStatRegimes(true);
            EnableRegimes(false);
            EnableNewNoneThermoStatRegimes(false);

            // While this flag is set, the zone combo's change handler returns at once.
            mInitTimeSoft = true;

            cmbThermostatZone.SelectedKey = thermostatAdres.GetHashCode();

            mInitTimeSoft = false;
            try {
                // If the address doesn't give a TTSensor, or loading or redrawing throws, the view
                // falls back to all clocks.
                mSensor = (TTSensor)WorkspaceContext.Current.DoipTableManager.DoipTable.GetDevice(thermostatAdres);
                UpdateAll();
            } catch (Exception) {
                SetViewMode(0);
            }

        }

        /// <summary>
        /// Disables buttons for adding clock to not thermostat regimes
        /// </summary>
        private void EnableNewNoneThermoStatRegimes(bool enable) {
            // Enables or disables the toolbar buttons, menu items and grid context-menu items that
            // add continuous, special and presence-simulation clocks.
            newContClocktoolStripButton.Enabled = enable;
            newSpecClocktoolStripButton.Enabled = enable;
            newPresClocktoolStripButton.Enabled = enable;

            addContiniousClockToolStripMenuItem.Enabled = enable;
            addSpecialClockToolStripMenuItem.Enabled = enable;
            addPresSimulationClockToolStripMenuItem.Enabled = enable;

            addContiniousClockToolStripMenuItem1.Enabled = enable;
            addSpecialClockToolStripMenuItem1.Enabled = enable;
            addPresSimulationClockToolStripMenuItem1.Enabled = enable;
        }

        /// <summary>
        /// Disables buttons for showing regimes.
        /// </summary>
        private void EnableRegimes(bool enable) {
            // Enables or disables the five list-visibility toggles in both the menu and the
            // toolbar.
            showContiniousClocksToolStripMenuItem.Enabled = enable;
            showPrescenceSimulationTableToolStripMenuItem.Enabled = enable;
            showSpecialClockTableToolStripMenuItem.Enabled = enable;
            showWeekendClocksToolStripMenuItem.Enabled = enable;
            showWorkdayClocksToolStripMenuItem.Enabled = enable;

            tsbShowCont.Enabled = enable;
            tsbShowPresence.Enabled = enable;
            tsbShowSpecial.Enabled = enable;
            tsbShowWeekend.Enabled = enable;
            tsbShowWorkday.Enabled = enable;
        }

        /// <summary>
        /// Selects only the the none thermostat regimes
        /// </summary>
        private void SelectNoneThermoStatRegimes(bool select) {
            // Sets the continuous, presence-simulation and special lists visible or hidden,
            // keeping the menu checks, toolbar images and ShowTabel flags in agreement.
            showContiniousClocksToolStripMenuItem.Checked = select;
            showPrescenceSimulationTableToolStripMenuItem.Checked = select;
            showSpecialClockTableToolStripMenuItem.Checked = select;
            Image img = GetDefaultRegimeBackGround(select);
            tsbShowPresence.BackgroundImage = img;
            tsbShowCont.BackgroundImage = img;
            tsbShowSpecial.BackgroundImage = img;

            ShowTabel[(int)Clocks.LST_CONT] = select;
            ShowTabel[(int)Clocks.LST_SIMU] = select;
            ShowTabel[(int)Clocks.LST_SPEC] = select;
        }

        /// <summary>
        /// Selects only the thermostat regimes
        /// </summary>
        private void SelectThermoStatRegimes(bool select) {
            showWeekendClocksToolStripMenuItem.Checked = select;
            showWorkdayClocksToolStripMenuItem.Checked = select;
            Image img = GetDefaultRegimeBackGround(select);
            tsbShowWorkday.BackgroundImage = img;
            tsbShowWeekend.BackgroundImage = img;

            // ShowTabel is indexed by Clocks list values and is what the day panels use to decide
            // which lists to draw.
            ShowTabel[(int)Clocks.LST_WORKD] = select;
            ShowTabel[(int)Clocks.LST_WKEND] = select;
        }

        /// <summary>
        /// A shown list's toolbar button gets the "Button" image, a hidden one gets no image.
        /// </summary>
        private Image GetDefaultRegimeBackGround(bool selected) {
            if (selected)
                return (Image)RsmPic.GetObject("Button");
            else return null;

        }

        /// <summary>
        /// The menu item flips its own check, then ShowClockTable flips the flag and redraws; each
        /// of these five menu handlers works the same way.
        /// </summary>
        private void showContiniousClocksToolStripMenuItem_Click(object sender, EventArgs e) {
            showContiniousClocksToolStripMenuItem.Checked = !showContiniousClocksToolStripMenuItem.Checked;
            ShowClockTable(tsbShowCont, false);
        }

        private void showWorkdayClocksToolStripMenuItem_Click(object sender, EventArgs e) {
            showWorkdayClocksToolStripMenuItem.Checked = !showWorkdayClocksToolStripMenuItem.Checked;
            ShowClockTable(tsbShowWorkday, false);
        }

        private void showWeekendClocksToolStripMenuItem_Click(object sender, EventArgs e) {
            showWeekendClocksToolStripMenuItem.Checked = !showWeekendClocksToolStripMenuItem.Checked;
            ShowClockTable(tsbShowWeekend, false);
        }

        private void showPrescenceSimulationTableToolStripMenuItem_Click(object sender, EventArgs e) {
            showPrescenceSimulationTableToolStripMenuItem.Checked = !showPrescenceSimulationTableToolStripMenuItem.Checked;
            ShowClockTable(tsbShowPresence, false);
        }

        private void showSpecialClockTableToolStripMenuItem_Click(object sender, EventArgs e) {
            showSpecialClockTableToolStripMenuItem.Checked = !showSpecialClockTableToolStripMenuItem.Checked;
            ShowClockTable(tsbShowSpecial, false);
        }

        /// <summary>
        /// Selects the corresponding checkmark in foutmenu
        /// 0 = continiouse
        /// 1 = workday
        /// 2 = weekend
        /// 3 = presenceSimulation
        /// 4 = Special
        /// </summary>
        private void SelectCorrespondingToolStripMenuItem(int index) {
            // Maps a Clocks list index to its menu item; any other index leaves every menu check
            // unchanged.
            ToolStripMenuItem item = null;
            switch (index) {
                case (int)Clocks.LST_CONT:
                    item = showContiniousClocksToolStripMenuItem;
                    break;
                case (int)Clocks.LST_WORKD:
                    item = showWorkdayClocksToolStripMenuItem;
                    break;
                case (int)Clocks.LST_WKEND:
                    item = showWeekendClocksToolStripMenuItem;
                    break;
                case (int)Clocks.LST_SIMU:
                    item = showPrescenceSimulationTableToolStripMenuItem;
                    break;
                case (int)Clocks.LST_SPEC:
                    item = showSpecialClockTableToolStripMenuItem;
                    break;
            }
            if (item != null)
                item.Checked = ShowTabel[index];
        }

        /// <summary>
        /// Toolbar path: the pointer is over the button, so the mouse-over images are used and the
        /// menu check is then synced.
        /// </summary>
        private void tsbShowtable_Click(object sender, EventArgs e) {
            ShowClockTable((ToolStripButton)sender, true);
        }

        /// <summary>
        /// Toggles the visibility of the list named by the button's Tag, which must parse as a
        /// Clocks list index, then redraws everything.
        /// </summary>
        private void ShowClockTable(ToolStripButton sender, bool updateMenu) {
            int index = int.Parse(sender.Tag.ToString());

            // updateMenu is false on the menu path, where the item already flipped its own check,
            // so only the plain image is set.
            if (ShowTabel[index] == false) {
                if (updateMenu)
                    sender.BackgroundImage = (Image)RsmPic.GetObject("OnMouseOverButton");
                else
                    sender.BackgroundImage = GetDefaultRegimeBackGround(true);
                ShowTabel[index] = true;
            } else {
                if (updateMenu)
                    sender.BackgroundImage = (Image)RsmPic.GetObject("OnMouseOverButtonOff");
                else
                    sender.BackgroundImage = GetDefaultRegimeBackGround(false);
                ShowTabel[index] = false;
            }

            // The menu is synced only on the toolbar path, since the menu path has already toggled
            // its check.
            if (updateMenu)
                SelectCorrespondingToolStripMenuItem(index);
            UpdateAll();
        }

        /// <summary>
        /// On leaving, the button goes back to the plain image for its list's current visibility.
        /// </summary>
        private void tsbShowtable_MouseLeave(object sender, EventArgs e) {
            int index = int.Parse(((ToolStripButton)sender).Tag.ToString());
            ((ToolStripButton)sender).BackgroundImage = GetDefaultRegimeBackGround(ShowTabel[index]);

        }

        /// <summary>
        /// On entering, the button shows the on or off mouse-over image for its list's current
        /// visibility.
        /// </summary>
        private void tsbShowtable_MouseEnter(object sender, EventArgs e) {
            int index = int.Parse(((ToolStripButton)sender).Tag.ToString());
            if (ShowTabel[index] == false) {
                ((ToolStripButton)sender).BackgroundImage = (Image)RsmPic.GetObject("OnMouseOverButtonOff");
            } else {
                ((ToolStripButton)sender).BackgroundImage = (Image)RsmPic.GetObject("OnMouseOverButton");
            }
        }

        /// <summary>
        /// Each of these five buttons starts a new clock in the list it names.
        /// </summary>
        private void newContClocktoolStripButton_Click(object sender, EventArgs e) {
            newClock(sender, (int)Clocks.LST_CONT);
        }

        private void newWorkClocktoolStripButton_Click(object sender, EventArgs e) {
            newClock(sender, (int)Clocks.LST_WORKD);
        }

        private void newWkndClocktoolStripButton_Click(object sender, EventArgs e) {
            newClock(sender, (int)Clocks.LST_WKEND);
        }

        private void newPresClocktoolStripButton_Click(object sender, EventArgs e) {
            newClock(sender, (int)Clocks.LST_SIMU);
        }

        private void newSpecClocktoolStripButton_Click(object sender, EventArgs e) {
            newClock(sender, (int)Clocks.LST_SPEC);
        }

        /// <summary>
        /// Opens the editor for the selected clock; a double click lands on a node whose mouse
        /// click has already selected it.
        /// </summary>
        private void trvClocks_MouseDoubleClick(object sender, MouseEventArgs e) {
            EditClock(mSelectedClock);
        }

        private void trvClocks_AfterSelect(object sender, TreeViewEventArgs e) {
            // Tree selections made while the tree is being redrawn are ignored; mouse selections
            // are handled in trvClocks_NodeMouseClick, so only keyboard moves are taken here.
            if (DrawingClockTree) return;
            if (e.Action == TreeViewAction.ByKeyboard) {
                SelectNode(e.Node);
            }
        }

        private void trvClocks_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e) {
            SelectNode(e.Node);

            // A right click selects the node first, so edit and delete in the menu act on the node
            // that was clicked.
            if (e.Button == MouseButtons.Right) {
                ContextMenuStrip cms = new ContextMenuStrip();
                cms.Items.Add(editClockToolStripMenuItem);
                cms.Items.Add(deleteClockToolStripMenuItem);
                cms.Show(trvClocks, e.Location);
            }
        }

        /// <summary>
        /// After an arrow key is released, keeps stepping the clock in the same direction until it
        /// no longer clashes with another clock at its own time, or until it reaches 00:00 when
        /// going left or 23:59 when going right.
        /// </summary>
        private void trvClocks_KeyUp(object sender, KeyEventArgs e) {
            if (trvClocks.SelectedNode == null) return;

            // Only nodes below level 0 carry a clock key in their Tag.
            if (trvClocks.SelectedNode.Level != 0) {
                if (e.KeyCode == Keys.Left) {
                    e.Handled = true;
                    // The clock is taken from the table by the key in the node's Tag.
                    TTClockLine tempClock = WorkspaceContext.Current.DoipTableManager.DoipTable.clocks[Convert.ToInt32(trvClocks.SelectedNode.Tag.ToString())];
                    while (GetConflictinClockForClock(tempClock, tempClock.Date) != null && tempClock.Date.TimeOfDay.TotalMinutes > 0) tempClock.StepDown();
                    UpdateSelectedClock();
                    UpdateClockTree();
                } else if (e.KeyCode == Keys.Right) {
                    e.Handled = true;
                    TTClockLine tempClock = WorkspaceContext.Current.DoipTableManager.DoipTable.clocks[Convert.ToInt32(trvClocks.SelectedNode.Tag.ToString())];
                    while (GetConflictinClockForClock(tempClock, tempClock.Date) != null && !(tempClock.Date.TimeOfDay.Minutes == 59 && tempClock.Date.Hour == 23)) tempClock.StepUp();
                    UpdateSelectedClock();
                    UpdateClockTree();
                }
            }
        }

        /// <summary>
        /// Delete asks for confirmation and removes the clock; Left and Right step it by one step
        /// each key press, including repeats, without conflict checks, which are left to
        /// trvClocks_KeyUp.
        /// </summary>
        private void trvClocks_KeyDown(object sender, KeyEventArgs e) {
            if (trvClocks.SelectedNode == null) return;

            if (trvClocks.SelectedNode.Level != 0) {
                if (e.KeyCode == Keys.Delete)
                    DeleteClockToolStripButton_Click(null, null);
                else if (e.KeyCode == Keys.Left) {
                    // Handled is set so the tree doesn't also use the arrow key to collapse or
                    // expand nodes.
                    e.Handled = true;
                    int tempnode = Convert.ToInt32(trvClocks.SelectedNode.Tag.ToString());
                    WorkspaceContext.Current.DoipTableManager.DoipTable.clocks[tempnode].StepDown();
                    UpdateSelectedClock();
                    Saved = false;
                } else if (e.KeyCode == Keys.Right) {
                    e.Handled = true;
                    int tempnode = Convert.ToInt32(trvClocks.SelectedNode.Tag.ToString());
                    WorkspaceContext.Current.DoipTableManager.DoipTable.clocks[tempnode].StepUp();
                    UpdateSelectedClock();
                    Saved = false;
                }
            }
        }

        /// <summary>
        /// Clears the stored right-click point when the edit menu opens, so it only comes from a
        /// later right click on the grid.
        /// </summary>
        private void editClocksToolStripMenuItem_DropDownOpened(object sender, EventArgs e) {
            mNewClockPoint = null;
        }

        private void EditClockToolStripButton_Click(object sender, EventArgs e) {
            EditClock(mSelectedClock);
        }

        /// <summary>
        /// Asks before removing the clock of the selected node from the table; the confirmation
        /// text puts the node's text into the DEL_CLOCK resource string.
        /// </summary>
        private void DeleteClockToolStripButton_Click(object sender, EventArgs e) {
            try {
                // With no node selected, SelectedNode is null and the NullReferenceException is
                // caught, so the command does nothing.
                if (trvClocks.SelectedNode.Level != 0) {
                    string input = trvClocks.SelectedNode.Text;
                    if (TTMessageBox.Show(string.Format(RsmText.GetString("DEL_CLOCK"), input), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK) {
                        int tempnode = Convert.ToInt32(trvClocks.SelectedNode.Tag.ToString());
                        WorkspaceContext.Current.DoipTableManager.DoipTable.clocks.Remove(tempnode);
                        UpdateAll();
                        Saved = false;
                    }
                }
            } catch (NullReferenceException) { }
        }

        /// <summary>
        /// Menu positions match the order of SelectedClocks, so the highlighted item's index picks
        /// the clock.
        /// </summary>
        private void cmsSelectClock_ItemClicked(object sender, ToolStripItemClickedEventArgs e) {
            for (int i = 0; i < cmsSelectClock.Items.Count; i++)
                if (cmsSelectClock.Items[i].Selected) {
                    SelectedClock = SelectedClocks[i];
                    return;
                }
        }

        /// <summary>
        /// Reloads the week's data and redraws the panels, then enables a week button only if a
        /// whole step in that direction stays inside the picker's range.
        /// </summary>
        private void dateTimePicker1_ValueChanged(object sender, EventArgs e) {
            Cursor = Cursors.WaitCursor;
            WeekChanged();
            FillDayPanels();

            DateTime startOfWeek = GetStartOfWeek();
            // For example, a week starting seven days or less before MaxDate disables the
            // next-week button.
            if (startOfWeek.AddDays(7) < dateTimePicker1.MaxDate)
                btnNextWeek.Enabled = true;
            else
                btnNextWeek.Enabled = false;
            if (startOfWeek.AddDays(-1) > dateTimePicker1.MinDate)
                btnPrevWeek.Enabled = true;
            else
                btnPrevWeek.Enabled = false;
            Cursor = Cursors.Default;
        }

        private void btnNextWeek_Click(object sender, EventArgs e) {
            try {
                // Setting a value past MaxDate makes the DateTimePicker throw
                // ArgumentOutOfRangeException, so the value is pinned to the limit instead.
                dateTimePicker1.Value = dateTimePicker1.Value.AddDays(7);
            } catch (ArgumentOutOfRangeException) {
                dateTimePicker1.Value = dateTimePicker1.MaxDate;
            }
        }

        private void btnPrevWeek_Click(object sender, EventArgs e) {
            try {
                dateTimePicker1.Value = dateTimePicker1.Value.AddDays(-7);
            } catch (ArgumentOutOfRangeException) {
                // Same clamping at the lower end, using MinDate.
                dateTimePicker1.Value = dateTimePicker1.MinDate;
            }
        }


        /// <summary>
        /// Hands the table and this form to the user overview control, then applies the layout
        /// flags.
        /// </summary>
        private void InitCardSoft() {
            usersOverviewVisual1.SetData(WorkspaceContext.Current.DoipTableManager.DoipTable, this);
            SetCardsoftLayout();
        }

        private void SetCardsoftLayout() {
            // The first flag is true when cards are managed by users or by users and groups, the
            // second when managed by groups or by users and groups.
            usersOverviewVisual1.SetLayout((WorkspaceContext.Current.DoipTableManager.DoipTable.users.ManageCardSoftByUsers | WorkspaceContext.Current.DoipTableManager.DoipTable.users.ManageCardSoftByUsersAndGroups), (WorkspaceContext.Current.DoipTableManager.DoipTable.users.ManageCardSoftByGroups | WorkspaceContext.Current.DoipTableManager.DoipTable.users.ManageCardSoftByUsersAndGroups));
        }
    }
}
