/*
 * Builds the list in the level combo box of a function selector from the current function set and
 * view, then reselects the level that set already holds. fillcmbLvl reads shared control state:
 * the function set mFncset (function, action, load, central unit, Lvl, mOpt and Data), the parent
 * function and the layout. It asks tabel and DoipTableManager for the devices behind the load.
 * Each case of the function switch only adds items and sets Enabled or the colour-picker
 * visibility. A common tail then sets the background, hides the level area for one parent and
 * picks the item to select. The colour and tunable-white cases may rewrite mFncset.Data, so a fill
 * can change the function set it shows, and the lvlbusy flag blocks re-entry until each normal
 * exit clears it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using be.cyladex.irtable.irtable;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip.groups;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.Extensions;
using be.cyladex.irtable.irtable.serialtype;
using System.Reactive.Linq;
using be.cyladex.oledtable.oledtable;


namespace be.cyladex.nbtfile.usercontrols
{
    public partial class FncSelector : UserControl
    {
        

        #region Method To Fill The Level Combobox

        /// <summary>
        /// The view decides both the wording and the range of the items. The same function set can
        /// therefore show one read-only item in the normal view and a full choice in a macro.
        /// Nothing is returned. The result is the state of cmbLevel and the colour controls, plus
        /// any change the tunable-white cases make to mFncset.Data and its prefill mark.
        /// </summary>
        public void fillcmbLvl(Views view)
        {
            // Reentrancy guard. Clearing Items and setting SelectedIndex raise combo events that
            // can call back into this method. While a fill is running, nested calls return at
            // once, so the list is not rebuilt halfway through.
            if (lvlbusy) return;
            // The flag is raised before the first change to the combo box, because that change is
            // the first that can raise events. The four early branches below clear it themselves.
            // The main branch clears it either on a successful match or just before it ends.
            lvlbusy = true;
            // The text and items are wiped first. That way a branch that adds nothing leaves an
            // empty box rather than the previous function's values.
            cmbLevel.Text = "";
            // Clearing the items also leaves the box with no selected item. A case that adds
            // nothing therefore ends with no selection at all.
            cmbLevel.Items.Clear();

            // The service layout shows no level or colour controls at all.
            if (LayOut == LAYOUT_SERVICE)
            { ColorVisible = false; cmbLevel.Visible = false; lvlbusy = false; }
            else
            {
                // The colour controls are hidden by default. Only the colour and tunable-white
                // branches show them again.
                ColorVisible = false;

                // Parent function 1000 only locks the box, leaving its current items cleared.
                if (mParentFnc == 1000)
                {
                    // For this parent the box is only disabled. Its visibility and background stay
                    // as they were, and no selection is made because the list is empty.
                    cmbLevel.Enabled = false;
                    lvlbusy = false;
                }
                else if (mFncset.Load == BUSDEVICE_NONE)
                {
                    // The control colour makes the empty box look greyed out. The colour button
                    // and preview are disabled as well, because without a load there is nothing to
                    // colour. Visibility is not touched here.
                    cmbLevel.BackColor = SystemColors.Control;
                    cmbLevel.Enabled = false;
                    btnColor.Enabled = false;
                    picColorPrev.Enabled = false;
                    lvlbusy = false;
                }
                else if (view == Views.SMS_FEEDBACK)
                {
                    // This branch selects its only item directly and never reaches the matching
                    // loop at the end, so the stored Lvl has no effect in this view.
                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                    cmbLevel.BackColor = SystemColors.Window;
                    cmbLevel.SelectedIndex = 0;
                    cmbLevel.Enabled = false;
                    lvlbusy = false;
                }
                else
                {
                    // The normal view is read-only unless a branch below enables it. Branches that
                    // add a real choice set Enabled again themselves.
                    if (view == Views.NORMAL) cmbLevel.Enabled = false;
                    // Visibility is restored on every fill because the service layout or an
                    // earlier colour fill may have hidden the box. The colour and tunable-white
                    // cases hide it again when they show the picker.
                    cmbLevel.Visible = true;

                    // Each of these locals is assigned only inside the case that uses it. None of
                    // them carries a value from one case to another.
                    TTDimmer mDimmer;
                    TTVentilation mVentilation;
                    List<FanSpeed> speeds;
                    TTCalculation mDud;
                    Dictionary<int, TTMessage> messages;
                    TTSensor reSens;
                    // This is the value to reselect after the fill. By default it is the stored
                    // level, but some sensor actions replace it with a combined or computed value.
                    int checkSetting = mFncset.Lvl;

                    // The cases fill the list and set Enabled, but none of them returns. Every
                    // path leaves the switch by break and runs the common tail below, including
                    // the selection loop.
                    switch (mFncset.mFnc)
                    {
                        #region NONE
                        // No items are added, so the tail below finds nothing to select and the
                        // box stays empty.
                        case ACT_NONE:
                            {
                                cmbLevel.Enabled = false;
                                break;
                            }
                        #endregion
                        #region ON/OFF
                        // These functions share one list. Throughout this method 255 is the value
                        // of an on item and 0 the value of an off item, and the selection loop
                        // compares the stored Lvl against those values.
                        case ACT_OUTPUT:
                        case ACT_MOOD_LOCAL:
                        case ACT_PROTECT:
                        case ACT_ENABLE:
                            {
                                switch (view)
                                {
                                    // The normal view shows no level for plain on/off outputs, so
                                    // the list stays empty.
                                    case Views.NORMAL:
                                        // The list stays empty here, and Enabled stays false from
                                        // the normal-view reset above, so the tail leaves the box
                                        // blank and read-only.
                                        break;
                                    // The system view labels show both directions, because the
                                    // same step also covers the return action.
                                    case Views.SYSTEM:
                                        {
                                            // Only the labels differ from the default case. The
                                            // values 255 and 0 are the same, so a level stored in
                                            // one view reselects the matching item in another.
                                            cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON_OFF")));
                                            cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF_OFF")));
                                            cmbLevel.Enabled = true;
                                            break;
                                        }
                                    // This case covers the scenario and macro views and any other
                                    // view not named above.
                                    default:
                                        {
                                            cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                            cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF")));
                                            cmbLevel.Enabled = true;
                                            break;
                                        }
                                }
                                break;
                            }
                        #endregion
                        #region DIMMER
                        //2
                        case ACT_DIMMER:
                            {
                                // The explicit cast throws InvalidCastException when getBusOutput
                                // returns an object of another type. A null result passes the cast
                                // without error.
                                mDimmer = (TTDimmer)tabel.getBusOutput(ACT_DIMMER, mFncset.Load, mFncset.Centrale);

                                // The loops below run from 100 down to start, and 0% is added
                                // last. With start 1 that gives 101 items with 0% at the bottom.
                                int start = 1;

                                switch (view)
                                {
                                    // In the normal view the list depends on the action. Any
                                    // action other than the three below leaves the list empty and,
                                    // through the normal-view reset above, disabled.
                                    case Views.NORMAL:
                                        {
                                            switch (mFncset.Act)
                                            {
                                                // Dim-off is a fixed toggle, so only one read-only
                                                // item is shown.
                                                case ACT_DIM_OFF:
                                                    {
                                                        // With one item the tail always ends on it. Either
                                                        // the stored level is 255 and matches, or the loop
                                                        // falls back to the first entry.
                                                        cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON_OFF")));
                                                        cmbLevel.Enabled = false;
                                                        break;
                                                    }
                                                case ACT_DIM:
                                                    {
                                                        // Each item's value is its own percentage. For
                                                        // example, a stored Lvl of 45 matches the item at
                                                        // position 55, because the list counts down from 100
                                                        // at position 0. The 0% item sits at position 100.
                                                        cmbLevel.Enabled = true;
                                                        // Levels are listed from 100% down to 1%, with 0%
                                                        // added last, which is 101 items.
                                                        for (int count = 100; count >= start; count--)
                                                            cmbLevel.Items.Add(new CmbObject(count, count + "%"));
                                                        cmbLevel.Items.Add(new CmbObject(0, "0%"));
                                                        break;
                                                    }

                                                // This is the same range as dimming, labelled to
                                                // show that the reverse action turns the output off.
                                                case ACT_DIM_OFF_TOGGLE:
                                                    {
                                                        // The values are the same percentages as plain
                                                        // dimming. Switching between dimming and this action
                                                        // therefore keeps the stored level selectable.
                                                        cmbLevel.Enabled = true;
                                                        for (int count = 100; count >= start; count--)
                                                            cmbLevel.Items.Add(new CmbObject(count, count + RsmPSTxt.GetString("PRC_OFF")));
                                                        // The zero is written as 0 plus a string, which the
                                                        // language turns into the text "0" followed by the
                                                        // resource label.
                                                        cmbLevel.Items.Add(new CmbObject(0, 0 + RsmPSTxt.GetString("PRC_OFF")));
                                                        break;
                                                    }
                                            }
                                            break;
                                        }
                                    // The system view ignores the action and always shows the
                                    // labelled range of 101 items.
                                    case Views.SYSTEM:
                                        {
                                            cmbLevel.Enabled = true;
                                            for (int count = 100; count >= start; count--)
                                                cmbLevel.Items.Add(new CmbObject(count, count + RsmPSTxt.GetString("PRC_OFF")));
                                            cmbLevel.Items.Add(new CmbObject(0, 0 + RsmPSTxt.GetString("PRC_OFF")));
                                            break;
                                        }
                                    // Other views, such as scenario and macro, also ignore the
                                    // action and show the plain percentage range.
                                    default:
                                        {
                                            cmbLevel.Enabled = true;
                                            for (int count = 100; count >= start; count--)
                                                cmbLevel.Items.Add(new CmbObject(count, count + "%"));
                                            cmbLevel.Items.Add(new CmbObject(0, "0%"));
                                            break;
                                        }
                                }
                                break;
                            }
                        #endregion
                        #region COLORS
                        case ACT_SYS_OUT_RGB:
                        case ACT_BUS_OUTPUT:
                            {
                                // SetPicForOthers runs for every action of these two functions,
                                // before the action is checked.
                                SetPicForOthers();
                                // Only actions 2, 231 and 233 carry a colour. Actions 16, 18 and
                                // 19 use no level. Any other action leaves the box as it was after
                                // clearing.
                                if (mFncset.Act == 2 || mFncset.Act == 231 || mFncset.Act == 233)
                                {
                                    // On this parent the colour picker is not used, so the level
                                    // box stays visible. The preview colour is still updated
                                    // below.
                                    if (ParentIsAurusTFT())
                                    { ColorVisible = false; cmbLevel.Visible = true; }
                                    else
                                    {
                                        // Here the picker takes the place of the level box. The
                                        // level list itself stays empty, so the selection loop at
                                        // the end finds nothing to match.
                                        ColorVisible = true;
                                        cmbLevel.Visible = false;
                                        if (mFncset.Load == BUSDEVICE_NONE)
                                        {
                                            btnColor.Enabled = false;
                                            picColorPrev.Enabled = false;
                                        }
                                        else
                                        {
                                            btnColor.Enabled = true;
                                            picColorPrev.Enabled = true;
                                        }
                                    }
                                    // Colour functions keep red, green and blue in the first three
                                    // bytes of Data. Alpha is forced to opaque, and Data must hold
                                    // at least three bytes here.
                                    Color c = Color.FromArgb(255, mFncset.Data[0], mFncset.Data[1], mFncset.Data[2]);
                                    // The preview colour is set in both branches of the parent
                                    // check, so it is current even when the picker stays hidden.
                                    picColorPrev.BackColor = c;
                                }
                                else if (mFncset.Act == 18 || mFncset.Act == 19 || mFncset.Act == 16)
                                {
                                    // Only Enabled changes here. Visibility stays as set before
                                    // the switch, and the list stays empty.
                                    cmbLevel.Enabled = false;
                                }
                                break;
                            }
                        #endregion
                        #region TUNABLE WHITE
                        case ACT_TC_LIGHT:
                            {
                                // These five actions use the tunable-white picker. For any other
                                // action except 16, 18 and 19, the box stays visible with an empty
                                // list and keeps its Enabled state.
                                if (mFncset.Act == 2 || mFncset.Act == 41 || mFncset.Act == 230 || mFncset.Act == 42 || mFncset.Act == 43)
                                {
                                    // This undoes the default of false set before the switch, and
                                    // only for the five picker actions.
                                    ColorVisible = true;
                                    cmbLevel.Visible = false;
                                    if (mFncset.Load == BUSDEVICE_NONE)
                                    {
                                        btnColor.Enabled = false;
                                        picColorPrev.Enabled = false;
                                    }
                                    else
                                    {
                                        // Tunable-white Data must be exactly four bytes. Anything
                                        // else is rebuilt from defaults: the warmest white any
                                        // dimmer in the group supports, and a default brightness.
                                        if (mFncset.Data == null || mFncset.Data.Length != 4)
                                        {
                                            // The as-cast yields null instead of throwing when the
                                            // device at this address has another type, so such a
                                            // mismatch surfaces on the next statement.
                                            var tcDimmerGroup = DoipTableManager.DoipTable.GetDevice(mFncset.GetTTAdres()) as TTTCDimmerGroup;

                                            // This needs a tunable-white dimmer group at the
                                            // address with at least one dimmer. Max throws on an
                                            // empty sequence.
                                            var lastCode = tcDimmerGroup.TcDimmers.Max(x => x.GetWarmWhiteKelvin());
                                            // The new array starts as four zero bytes. Data is
                                            // replaced only after the lookups above have
                                            // succeeded, so a failing lookup leaves the old Data
                                            // untouched.
                                            mFncset.Data = new byte[4];

                                            mFncset.SetTemperatureColorTc(lastCode);

                                            // An interface that already filled this set supplies
                                            // its own brightness, so defaults are applied only
                                            // when it did not.
                                            if (!mFncset.PrefilledByInterface)
                                            {
                                                // Actions 2, 42 and 43 use 254 as their
                                                // full-brightness value. All other colour actions
                                                // default to 100.
                                                if (mFncset.Act == 2 || mFncset.Act == 42 || mFncset.Act == 43) mFncset.SetBrightnessForTc(254);
                                                else mFncset.SetBrightnessForTc(100);
                                            }
                                        }
                                        // Actions 2, 42 and 43 are forced to 254 every time, even
                                        // when Data was already valid. A brightness stored for
                                        // these actions is not kept.
                                        if (mFncset.Act == 2 || mFncset.Act == 42 || mFncset.Act == 43) mFncset.SetBrightnessForTc(254);

                                        // Action 41 cannot keep 254 or 0, which are values the
                                        // other actions use. It is reset to 100 so the preview
                                        // shows a usable brightness.
                                        if (mFncset.Act == 41 &&
                                            (mFncset.GetBrightnessForTc() == 254 || mFncset.GetBrightnessForTc() == 0))
                                            mFncset.SetBrightnessForTc(100);


                                        // The prefill mark is consumed here, so a later refill of
                                        // the same set applies defaults normally.
                                        mFncset.PrefilledByInterface = false;

                                        // The button and preview are enabled only on this path,
                                        // after Data has passed the length check or been rebuilt.
                                        btnColor.Enabled = true;
                                        picColorPrev.Enabled = true;
                                        // The preview is drawn only after Data has been made valid
                                        // above.
                                        SetPicColorForTc();
                                    }
                                }
                                else if (mFncset.Act == 18 || mFncset.Act == 19 || mFncset.Act == 16)
                                {
                                    cmbLevel.Enabled = false;
                                }
                                break;
                            }
                        #endregion


                        #region TUNABLE WHITE
                        // This case runs the same steps as the tunable-white case above. Its
                        // default comes from the registered tunable-white functions and the dimmer
                        // table, both searched by function, load and central unit. The default may
                        // also follow the daylight curve instead of a fixed temperature.
                        case ACT_TUNABLE_WHITE_CHANGE:
                            {
                                if (mFncset.Act == 2 || mFncset.Act == 41 || mFncset.Act == 230 || mFncset.Act == 42 || mFncset.Act == 43)
                                {
                                    ColorVisible = true;
                                    cmbLevel.Visible = false;
                                    if (mFncset.Load == BUSDEVICE_NONE)
                                    {
                                        btnColor.Enabled = false;
                                        picColorPrev.Enabled = false;
                                    }
                                    else
                                    {
                                        // Data is checked as in the other tunable-white case.
                                        // Null, or any length other than four, is rebuilt.
                                        if (mFncset.Data == null || mFncset.Data.Length != 4)
                                        {
                                            // The function set must already be registered as a
                                            // tunable-white function with the same function, load
                                            // and central unit. First throws if none exists.
                                            var twFunctionSet = DoipTableManager.GetTunableWhiteFunctions().First(x => x.Fnc == mFncset.mFnc && x.Load == mFncset.Load && x.Centrale == mFncset.Centrale);
                                            
                                            // This takes the warm-white limit of the first dimmer
                                            // matching the same function, load and central unit.
                                            // First throws when no dimmer matches.
                                            var lastCode = DoipTableManager.DoipTable.tcDimmers.Where(x => x.Value.Fnc == mFncset.mFnc && x.Value.Load == mFncset.Load && x.Value.Centrale == mFncset.Centrale)
                                                .Select(x=>x.Value.GetWarmWhiteKelvin()).First();
                                            // Both First lookups above run before Data is
                                            // replaced. If either throws, Data keeps its old
                                            // contents.
                                            mFncset.Data = new byte[4];

                                            // When the default follows the daylight curve, the set
                                            // is added to that curve and marked with the returned
                                            // address. In that case no fixed colour temperature is
                                            // stored.
                                            if (twFunctionSet.IsDefaultUsedForDayLightCurve)
                                            {
                                                var result = DoipTableManager.AddTunableWhiteFunctionSetToDayLightCurve(mFncset);
                                                mFncset.SetMarkDaylightCurveTc(result.mAdres);
                                            }
                                            else
                                            {
                                                // lastCode is looked up before this choice is made,
                                                // so the dimmer lookup must succeed on both paths,
                                                // the daylight one included.
                                                mFncset.SetTemperatureColorTc(lastCode);
                                            }
                                            

                                            // As in the other tunable-white case, brightness
                                            // defaults are applied only when no interface
                                            // prefilled the set.
                                            if (!mFncset.PrefilledByInterface)
                                            {
                                                if (mFncset.Act == 2 || mFncset.Act == 42 || mFncset.Act == 43) mFncset.SetBrightnessForTc(254);
                                                else mFncset.SetBrightnessForTc(100);
                                            }
                                        }
                                        // As in the other tunable-white branch, actions 2, 42 and
                                        // 43 always end at 254, and action 41 moves away from 254
                                        // or 0 to 100.
                                        if (mFncset.Act == 2 || mFncset.Act == 42 || mFncset.Act == 43) mFncset.SetBrightnessForTc(254);

                                        if (mFncset.Act == 41 &&
                                            (mFncset.GetBrightnessForTc() == 254 || mFncset.GetBrightnessForTc() == 0))
                                            mFncset.SetBrightnessForTc(100);


                                        // The prefill mark is cleared once per fill, as in the
                                        // other tunable-white branch.
                                        mFncset.PrefilledByInterface = false;

                                        btnColor.Enabled = true;
                                        picColorPrev.Enabled = true;
                                        // The preview is drawn from the Data checked and adjusted
                                        // above, so it shows the forced brightness values.
                                        SetPicColorForTc();
                                    }
                                }
                                else if (mFncset.Act == 18 || mFncset.Act == 19 || mFncset.Act == 16)
                                {
                                    cmbLevel.Enabled = false;
                                }
                                break;
                            }
                        #endregion



                        #region SCENARIO
                        //8
                        case ACT_SCENARIO:
                            {
                                // A scenario whose load is not in the local moods has no levels,
                                // and the box stays disabled.
                                if (!tabel.localmoods.ContainsKey(mFncset.Load))
                                {
                                    cmbLevel.Enabled = false;
                                }
                                else switch (view)
                                {
                                    // The normal view adds one fixed item and leaves Enabled false
                                    // from the normal-view reset. The label only shows whether the
                                    // scenario toggles.
                                    case Views.NORMAL:
                                        {
                                            // Toggling scenarios show that the same press turns
                                            // them off again.
                                            if (tabel.localmoods[mFncset.Load].mToggle)
                                                cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON_OFF")));
                                            else
                                                cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                            break;
                                        }
                                    // In the scenario view a toggling scenario can be set on or
                                    // off, while a non-toggling one has a single read-only item.
                                    case Views.SCENARIO:
                                        {
                                            if (tabel.localmoods[mFncset.Load].mToggle)
                                            {
                                                cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                                cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF")));
                                                cmbLevel.Enabled = true;
                                            }
                                            else
                                            {
                                                cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                                cmbLevel.Enabled = false;
                                            }
                                            break;
                                        }
                                    // The system view uses the combined labels. The values stay
                                    // 255 and 0, as in the other views.
                                    case Views.SYSTEM:
                                        {
                                            if (tabel.localmoods[mFncset.Load].mToggle)
                                            {
                                                cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON_OFF")));
                                                cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF_OFF")));
                                                cmbLevel.Enabled = true;
                                            }
                                            else
                                            {
                                                // Non-toggling scenarios have no reverse action,
                                                // shown as "/ -".
                                                cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON") + "/ -"));
                                            }
                                            break;
                                        }
                                    // Any view not named in this switch follows the same rule as
                                    // the scenario view.
                                    default:
                                        {
                                            if (tabel.localmoods[mFncset.Load].mToggle)
                                            {
                                                cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                                cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF")));
                                                cmbLevel.Enabled = true;
                                            }
                                            else
                                            {
                                                cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                                cmbLevel.Enabled = false;
                                            }
                                            break;
                                        }
                                    // In a macro a scenario can be set either way, toggle or not.
                                    // This case is written after default but is still matched
                                    // first, because switch order does not matter in C#.
                                    case Views.MACRO:
                                        {
                                            cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                            cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF")));
                                            cmbLevel.Enabled = true;
                                            break;
                                        }
                                }
                                break;
                            }
                        #endregion
                        #region PULSE
                        // Pulses offer only the value 255 outside macros. In a macro an off item
                        // is added and the box is enabled.
                        case ACT_PULSE:
                            {
                                switch (view)
                                {
                                    case Views.NORMAL:
                                        {
                                            cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                            break;
                                        }
                                    case Views.SYSTEM:
                                        {
                                            cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON") + "/ -"));
                                            break;
                                        }
                                    case Views.SCENARIO:
                                        {
                                            cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                            break;
                                        }
                                    case Views.MACRO:
                                        {
                                            cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                            cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF")));
                                            cmbLevel.Enabled = true;
                                            break;
                                        }
                                }
                                break;
                            }
                        #endregion
                        #region BLINK
                        // There is no default case here, so in a macro or any other view not named
                        // the list stays empty.
                        case ACT_ON_BLINK:
                            {
                                switch (view)
                                {
                                    case Views.NORMAL:
                                        {
                                            // In the normal view only parent function 100 offers a
                                            // step and off choice. Other parents leave the list
                                            // empty.
                                            if (mParentFnc == 100)
                                            {
                                                cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("STEP")));
                                                cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF")));
                                                cmbLevel.Enabled = true;
                                            }
                                            break;
                                        }
                                    case Views.SYSTEM:
                                        {
                                            // The system step uses value 3, not 255, so 255 can
                                            // never be reselected here.
                                            cmbLevel.Items.Add(new CmbObject(3, RsmPSTxt.GetString("STEP_OFF")));
                                            cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF_OFF")));
                                            cmbLevel.Enabled = true;
                                            break;
                                        }
                                    // In the scenario view step and off are always offered,
                                    // whatever the parent function.
                                    case Views.SCENARIO:
                                        {
                                            cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("STEP")));
                                            cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF")));
                                            cmbLevel.Enabled = true;
                                            break;
                                        }
                                }
                                break;
                            }
                        #endregion
                        #region ADVANCED SCENARIO
                        // Every view gets a single item of value 255. The system suffix "/Off" is
                        // a literal string, not a resource lookup.
                        case ACT_MOOD_REMOTE: //5
                            {
                                switch (view)
                                {
                                    case Views.NORMAL:
                                        cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                        break;
                                    case Views.SYSTEM:
                                        cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON") + "/Off"));
                                        break;
                                    default:
                                        cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                        break;
                                }
                                break;
                            }
                        // The scenario interface shows the same single on item in every view.
                        case ACT_SCENARIO_INTERFACE:
                            {
                                cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                break;
                            }
                        #endregion
                        #region COUNTER
                        case ACT_COUNTER:
                            {
                                // The box is disabled first, so only the two actions that offer a
                                // choice enable it. Any other counter action ends with an empty,
                                // disabled list.
                                cmbLevel.Enabled = false;
                                // Trigger counting has a single fixed value of 1 and stays
                                // disabled.
                                if (mFncset.Act == ACT_TRIGGER_COUNTING)
                                {
                                    // Value 1 is the only item, so the tail always selects it,
                                    // whatever level is stored.
                                    if (view == Views.SYSTEM)
                                        cmbLevel.Items.Add(new CmbObject(1, RsmPSTxt.GetString("TRIGGER") + " / " + RsmPSTxt.GetString("TRIGGER")));
                                    else
                                        cmbLevel.Items.Add(new CmbObject(1, RsmPSTxt.GetString("TRIGGER")));
                                }
                                else if (mFncset.Act == ACT_LOAD_COUNTER)
                                {
                                    // The system view offers two items, and other views offer
                                    // three. A stored 103 therefore matches only outside the
                                    // system view. In the system view it falls back to the first
                                    // item.
                                    cmbLevel.Enabled = true;
                                    if (view == Views.SYSTEM)
                                    {
                                        cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON_OFF")));
                                        cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF_OFF")));
                                    }
                                    else
                                    {
                                        cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                        cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF")));
                                        // Value 103 is a toggle item, offered outside the system
                                        // view next to plain on and off.
                                        cmbLevel.Items.Add(new CmbObject(103, RsmPSTxt.GetString("ON_OFF")));
                                    }
                                }
                                else if (mFncset.Act == ACT_TRIGGER_COUNTER)
                                {
                                    // Every item here is a DudObject, so the selection loop
                                    // compares checkSetting with GetIndex rather than with Index.
                                    cmbLevel.Enabled = true;
                                    // Counter triggers offer the raw values 0..200, which is 201
                                    // items, formatted by DudObject as type 3.
                                    for (int count = 0; count <= 200; count++)
                                        cmbLevel.Items.Add(new DudObject(count, 3));
                                }
                                break;
                            }
                        #endregion
                        #region VENTILATION
                        case ACT_VENTILATION://19
                            {
                                mVentilation = (TTVentilation)tabel.GetDevice(mFncset.GetTTAdres());
                                // The speed list is chosen by the number of speeds the ventilation
                                // unit supports. The unit must exist at the address, or the cast
                                // and the indexer fail.
                                speeds = TTMultiSpeedFanBase.FAN_SPEEDS[mVentilation.SupportedFanSpeeds];
                                // The speed list is fetched once above for all views. The cases
                                // below only choose the labels and the Enabled state.
                                switch (view)
                                {
                                    case Views.NORMAL:
                                        switch (mFncset.Act)
                                        {
                                            // The fan step labels include off, while fan speed
                                            // uses the plain speed names.
                                            case ACT_FAN_STEP:
                                                // Each item's value is the speed cast to int, and
                                                // that number is what the stored Lvl is compared
                                                // with.
                                                cmbLevel.Enabled = true;
                                                foreach (var speed in speeds)
                                                    cmbLevel.Items.Add(new CmbObject((int) speed, TTMultiSpeedFanBase.GetFanSpeedAndOffName(speed)));
                                                break;
                                            // Fan on/off is a single item that stays read-only.
                                            case ACT_FAN_ON_OFF:
                                                cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON_OFF")));
                                                cmbLevel.Enabled = false;
                                                break;
                                            case ACT_FAN_SPEED:
                                                cmbLevel.Enabled = true;
                                                speeds = TTMultiSpeedFanBase.FAN_SPEEDS[mVentilation.SupportedFanSpeeds];
                                                foreach (var speed in speeds)
                                                    cmbLevel.Items.Add(new CmbObject((int)speed, TTMultiSpeedFanBase.GetFanSpeedName(speed)));
                                                break;
                                            // Up, down and mode actions carry no level.
                                            case ACT_FAN_UP:
                                            case ACT_FAN_DOWN:
                                            case ACT_FAN_MODE:
                                                cmbLevel.Enabled = false;
                                                break;
                                        }
                                        break;
                                    // The system view ignores the action and always lists every
                                    // supported speed with the names that include off.
                                    case Views.SYSTEM:
                                        cmbLevel.Enabled = true;
                                        foreach (var speed in speeds)
                                            cmbLevel.Items.Add(new CmbObject((int)speed, TTMultiSpeedFanBase.GetFanSpeedAndOffName(speed)));
                                        break;
                                    // Other views also ignore the action and list the plain speed
                                    // names.
                                    default:
                                        cmbLevel.Enabled = true;
                                        speeds = TTMultiSpeedFanBase.FAN_SPEEDS[mVentilation.SupportedFanSpeeds];
                                        foreach (var speed in speeds)
                                            cmbLevel.Items.Add(new CmbObject((int)speed,
                                                TTMultiSpeedFanBase.GetFanSpeedName(speed)));
                                        break;
                                }
                                break;
                            }
                        #endregion
                        #region KNOB (DUD)
                        case ACT_KNOB:
                            {
                                // The cast runs in every view. A device of another type at this
                                // address therefore throws InvalidCastException even in the views
                                // that add no items.
                                mDud = (TTCalculation)tabel.GetDevice(mFncset.GetTTAdres());
                                switch (view)
                                {
                                    case Views.MACRO:
                                        {
                                            // In a macro the calculation value can be 0..240,
                                            // which is 241 items. Other views leave the list
                                            // empty.
                                            for (int count = 0; count <= 240; count++)
                                                cmbLevel.Items.Add(new DudObject(count, 1));
                                            cmbLevel.Enabled = true;
                                            break;
                                        }
                                }
                                break;
                            }
                        #endregion
                        #region LOCKDOWN
                        //3,7,60
                        case ACT_SAFETY:
                        case ACT_SAFETY_EIA:
                        case ACT_SAFETY_SAS:
                            {
                                switch (view)
                                {
                                    // The normal view offers one combined item, which stays
                                    // read-only through the normal-view reset above.
                                    case Views.NORMAL:
                                        {
                                            cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON_OFF")));
                                            break;
                                        }
                                    case Views.SYSTEM:
                                        {
                                            cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON_OFF")));
                                            cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF_OFF")));
                                            cmbLevel.Enabled = true;
                                            break;
                                        }
                                    default:
                                        {
                                            cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                            cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF")));
                                            cmbLevel.Enabled = true;
                                            break;
                                        }
                                }
                                break;
                            }
                        #endregion
                        #region INHIBIT
                        // Every view gets one item of value 255, so this case never offers more
                        // than one choice.
                        case ACT_ENABLE_TRIGGER://30
                            {
                                switch (view)
                                {
                                    case Views.NORMAL:
                                        cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON_OFF")));
                                        break;
                                    case Views.SYSTEM:
                                        // Here the system label is fetched as one resource key,
                                        // not built from ON plus a suffix as in the other cases.
                                        cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON/ -")));
                                        break;
                                    default:
                                        cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                        break;
                                }
                                break;
                            }
                        #endregion
                        #region ANNUNCIATION
                        case ACT_GIVE_TIMED_MSG:
                            {
                                switch (view)
                                {
                                    case Views.NORMAL:
                                        // The normal view uses a literal text as its single label,
                                        // not a resource string.
                                        cmbLevel.Items.Add(new CmbObject(255, "QM"));
                                        break;
                                    case Views.SYSTEM:
                                        // Timed messages can repeat 1 to 255 times, which is 255
                                        // items. There is no 0, so a stored 0 falls back to 1
                                        // time.
                                        for (int times = 1; times <= 255; times++)
                                            cmbLevel.Items.Add(new CmbObject(times, times + " " + RsmPSTxt.GetString("TIMES") + "/ -"));
                                        // For example, a stored Lvl of 3 matches the item at
                                        // position 2, since the list starts with 1 at position 0.
                                        cmbLevel.Enabled = true;
                                        break;
                                    default:
                                        // The default views offer the same range of 1 to 255
                                        // without the "/ -" suffix.
                                        for (int times = 1; times <= 255; times++)
                                            cmbLevel.Items.Add(new CmbObject(times, times + " " + RsmPSTxt.GetString("TIMES")));
                                        cmbLevel.Enabled = true;
                                        break;
                                }
                                break;
                            }
                        #endregion
                        #region ANNUNCIATOR
                        case ACT_ANNUNCIATOR:
                            {
                                // Messages and technical messages are merged into one lookup.
                                // Union drops only pairs that are equal as key and value. Two
                                // different entries with the same key would make ToDictionary
                                // throw.
                                messages = tabel.messages.Union(tabel.GetTechnicalMessages()).ToDictionary(x => x.Key, x => x.Value);
                                // The merged lookup is built anew on each fill and used only
                                // within this case.
                                switch (view)
                                {
                                    case Views.NORMAL:
                                        // Load must exist in the merged messages, or the indexer
                                        // throws. Message type 1 is the only type that can be
                                        // switched off, so only it gets an off item.
                                        if (messages[mFncset.Load].mMessageType == 1) //only ON=REQUIRED
                                            cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON_OFF")));
                                        else
                                            cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                        break;
                                    case Views.SYSTEM:
                                        if (messages[mFncset.Load].mMessageType == 1) //only ON=REQUIRED
                                        {
                                            cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON_OFF")));
                                            cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF_OFF")));
                                            cmbLevel.Enabled = true;
                                        }
                                        else cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON") + "/ -"));
                                        break;
                                    // Other views offer on and off only for message type 1. Every
                                    // other type gets one on item.
                                    default:
                                        if (messages[mFncset.Load].mMessageType == 1) //only ON=REQUIRED
                                        {
                                            cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                            cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF")));
                                            cmbLevel.Enabled = true;
                                        }
                                        else cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                        break;
                                }
                                break;
                            }
                        #endregion
                        #region MOTOR
                        case ACT_MOTOR:
                        case ACT_SHUTTER://40
                            {
                                // Motors and shutters are filled by a separate helper. The shared
                                // selection loop at the end still runs afterwards.
                                FillLevelComboboxForMotor(view);
                                break;
                            }
                        #endregion
                        #region RESET
                        case ACT_INTERFACE://53


                            // Here the load selects the interface kind. The beep and MP3
                            // interfaces get lists, and any other load leaves the list empty and,
                            // after the count check below, disabled.
                            if (mFncset.Load == INTERFACE_BEEP)
                            {
                                switch (view)
                                {
                                    // In the normal view each action yields one item. The count
                                    // check at the end of this case then leaves the box disabled.
                                    case Views.NORMAL:
                                        {
                                            // A reset shows a reset label. Any other beep action
                                            // shows on/off.
                                            if (mFncset.Act == FNC_RESET)
                                                cmbLevel.Items.Add(new CmbObject(255,RsmPSTxt.GetString("RESET_RESET")));
                                            else 
                                                cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON_OFF")));
                                            break;
                                        }
                                    case Views.SYSTEM:
                                        {
                                            if (mFncset.Act == FNC_RESET)
                                                cmbLevel.Items.Add(new CmbObject(255,RsmPSTxt.GetString("RESET_RESET")));
                                            else
                                            {
                                                cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON_OFF")));
                                                cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF_OFF")));
                                            }
                                            break;
                                        }
                                    // In a macro an off item is always added. The list then has
                                    // two items and stays enabled after the count check below.
                                    case Views.MACRO:
                                        {
                                            cmbLevel.Enabled = true;
                                            if (mFncset.Act == FNC_RESET)
                                                cmbLevel.Items.Add(new CmbObject(255,RsmPSTxt.GetString("RESET")));
                                            else 
                                                cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                            cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF")));
                                            break;
                                        }
                                    // Outside the named views a reset gets one item, while other
                                    // actions get on and off.
                                    default:
                                        {
                                            if (mFncset.Act == FNC_RESET)
                                                cmbLevel.Items.Add(new CmbObject(255,RsmPSTxt.GetString("RESET")));
                                            else
                                            {
                                                cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                                cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF")));
                                            }
                                            break;
                                        }
                                }
                            }

                            

                            else if (mFncset.Load == INTERFACE_MP3)
                            {


                                // The MP3 interface gets at most one item in any view, so the
                                // count check below always leaves it disabled.
                                switch (view)
                                {
                                    case Views.SYSTEM:
                                        {
                                            cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")+ "/ -"));
                                            break;
                                        }
                                    // In a macro the MP3 interface offers no level, so the box is
                                    // empty and disabled.
                                    case Views.MACRO:
                                        {
                                            break;
                                        }
                                    default:
                                        {
                                            cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                            break;
                                        }
                                }
                            }
                            // For interfaces the box is enabled only when there is a real choice,
                            // which overrides the per-view assignments above. For example, a macro
                            // reset still offers two items and stays enabled.
                            cmbLevel.Enabled = cmbLevel.Items.Count > 1;

                            break;
                        #endregion
                        #region ON/OFF DESC
                        // The items here have value 255, except the off items, which have 0. The
                        // load only chooses the label and whether an off item is added.
                        case ACT_LOGIC:
                            {
                                switch (view)
                                {
                                    case Views.NORMAL:
                                        {
                                            // In the normal view, load selects a fixed mode label.
                                            // Loads above 4 fall to the combined on/off item.
                                            switch (mFncset.Load)
                                            {
                                                case 0:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                                    break;
                                                case 1:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("WORK_AUTO")));
                                                    break;
                                                case 2:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("WEND_AUTO")));
                                                    break;
                                                case 3:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("PRESS_AUTO")));
                                                    break;
                                                case 4:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("NONE_AUTO")));
                                                    break;
                                                default:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON_OFF")));
                                                    break;
                                            }
                                            break;
                                        }
                                    // The system view uses the same labels as the normal view,
                                    // except that load 0 gets the "/ -" suffix.
                                    case Views.SYSTEM:
                                        {
                                            switch (mFncset.Load)
                                            {
                                                case 0:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON") + "/ -"));
                                                    break;
                                                case 1:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("WORK_AUTO")));
                                                    break;
                                                case 2:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("WEND_AUTO")));
                                                    break;
                                                case 3:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("PRESS_AUTO")));
                                                    break;
                                                case 4:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("NONE_AUTO")));
                                                    break;
                                                default:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON_OFF")));
                                                    break;

                                            }
                                            // Only load 5 can also be switched off. The other
                                            // loads stay single and read-only.
                                            if (mFncset.Load == 5)
                                            {
                                                cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF_OFF")));
                                                cmbLevel.Enabled = true;
                                            }
                                            break;
                                        }
                                    // In a macro every load can be set on or off, whatever the
                                    // load.
                                    case Views.MACRO:
                                        {
                                            cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                            cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF")));
                                            cmbLevel.Enabled = true;
                                            break;
                                        }
                                    // Other views show on. Only load 5 also gets off and becomes
                                    // enabled.
                                    default:
                                        {
                                            cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                            if (mFncset.Load == 5)
                                            {
                                                cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF")));
                                                cmbLevel.Enabled = true;
                                            }
                                            break;
                                        }
                                }
                                break;
                            }
                        #endregion
                        #region AUDIO
                        // Functions 31 and 66 share this audio handling, and the action then
                        // chooses the list.
                        case 31:
                        case 66:
                            {
                                switch (mFncset.Act)
                                {
                                    // These actions get one item of value 255 in every view. Only
                                    // the system view adds the "/ -" suffix.
                                    case 32:
                                    case 33:
                                    case 35:
                                    case 43:
                                    case 47:
                                    case 48:
                                    case 49:
                                    case 74:
                                    case 75:
                                    case 76:
                                    case 77:
                                    case 78:
                                    case 79:
                                    case 80:
                                    case 81:
                                    case 82:
                                    case 83:
                                    case 84:
                                    case 85:
                                    case 86:
                                    case 87:
                                        {
                                            if (view == Views.SYSTEM)
                                                cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON") + "/ -"));
                                            else
                                                cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                            break;
                                        }
                                    case 60:
                                        {
                                            // A null lookup result ends this case with an empty
                                            // list. The cast itself throws only for a device of
                                            // another type.
                                            var mZone = (TTAudioZone)tabel.GetDevice(mFncset.GetTTAdres());
                                            if (mZone == null)
                                                break;
                                            // Each zone this one can be linked to becomes an item
                                            // that carries the zone object. The matching loop
                                            // compares against that object's level bytes.
                                            var linkableZones = DoipTableManager.GetLinkableZones(mZone);
                                            // offLabel starts empty, so views other than normal
                                            // and system show only the zone name.
                                            var offLabel = "";
                                            // The normal and system views show both directions in
                                            // the label. Other views show the zone name only.
                                            if (view == Views.NORMAL || view == Views.SYSTEM) offLabel = "/" + RsmPSTxt.GetString("OFF");
                                            // Each item stores the zone's Load as its value, its
                                            // hash as the id and the zone itself as the data
                                            // object. The selection loop for action 60 reads only
                                            // the data object and compares its level bytes with
                                            // Data.
                                            foreach (var item in linkableZones)
                                                cmbLevel.Items.Add(new CmbObjectIdT<int, TTAudioZone>(item.Load, item.Name + offLabel, item.GetHashCode(), item));
                                            cmbLevel.Enabled = true;
                                            break;
                                        }
                                    case 59:
                                        {
                                            // The label suffix is built once and reused for every
                                            // volume item.
                                            var percentageLabel = "%";
                                            // The system view adds "/ -" to show there is no
                                            // reverse action.
                                            if (view == Views.SYSTEM) percentageLabel += "/ -";

                                            var mZone = (TTAudioZone)tabel.GetDevice(mFncset.GetTTAdres());
                                            if (mZone != null)
                                            {
                                                // Without a serial device or a serial type for the
                                                // zone, the list stays empty and the box stays
                                                // disabled.
                                                var device2 = DoipTableManager.GetSerialDeviceForAudioZone(mZone);
                                                if (device2 == null)
                                                    break;
                                                var serialType = SerialLibrary.GetSerialTypeForDevice(device2);
                                                if (serialType == null)
                                                    break;
                                                // Only volumes the device has a serial code for are
                                                // listed. The zone is identified by the position of
                                                // its hash in the device's zone list. A device with
                                                // codes for 0, 10, 20 and so on therefore lists only
                                                // those steps.
                                                for (int i = 0; i <= 100; i++)
                                                {
                                                    if (serialType.GetSerialCode("VOLUME SET " + i, device2.mZones.IndexOf(mZone.GetHashCode()), true) != null)
                                                        cmbLevel.Items.Add(new CmbObject(i, i + percentageLabel));
                                                }
                                                // The box is enabled even when no volume had a
                                                // serial code, so the list can be empty but enabled.
                                                cmbLevel.Enabled = true;
                                            }
                                            break;
                                        }
                                    // These actions get on only, or the combined label in the
                                    // system view. Only a macro adds an off item and enables the
                                    // box.
                                    case 90:
                                    case 91:
                                    case 92:
                                    case 93:
                                    case 94:
                                    case 95:
                                    case 96:
                                    case 97:
                                        {
                                            switch (view)
                                            {
                                                case Views.NORMAL:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                                    break;
                                                case Views.SYSTEM:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON_OFF")));
                                                    break;
                                                case Views.MACRO:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                                    cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF")));
                                                    cmbLevel.Enabled = true;
                                                    break;
                                                default:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                                    break;
                                            }
                                            break;
                                        }
                                    // This follows the same pattern as the group above, except
                                    // that the normal view uses a next label.
                                    case 38:
                                    case 39:
                                    case 40:
                                    case 41:
                                    case 42:
                                    case 71:
                                    case 72:
                                    case 73:
                                        {
                                            switch (view)
                                            {
                                                case Views.NORMAL:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON_NEXT")));
                                                    break;
                                                case Views.SYSTEM:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON_OFF")));
                                                    break;
                                                case Views.MACRO:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                                    cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF")));
                                                    cmbLevel.Enabled = true;
                                                    break;
                                                default:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                                    break;
                                            }
                                            break;
                                        }
                                    // Action 34 always gets one item. The combined label appears
                                    // in the normal and system views.
                                    case 34:
                                        {
                                            if (view == Views.NORMAL || view == Views.SYSTEM)
                                                cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON_OFF")));
                                            else
                                                cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                            break;
                                        }
                                    // Any audio action not listed above lands here.
                                    default:
                                        {
                                            switch (view)
                                            {
                                                case Views.NORMAL:
                                                    // These are the remaining audio actions in the
                                                    // normal, system and default views. Only 37 and 46
                                                    // get a fixed off item, and other actions leave the
                                                    // list empty.
                                                    switch (mFncset.Act)
                                                    {
                                                        case 37:
                                                        case 46:
                                                            cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("OFF")));
                                                            break;
                                                    }
                                                    break;
                                                // The system view gives 37 and 46 a combined off
                                                // label. All other actions stay empty.
                                                case Views.SYSTEM:
                                                    switch (mFncset.Act)
                                                    {
                                                        case 37:
                                                        case 46:
                                                            cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("OFF_OFF")));
                                                            break;
                                                    }
                                                    break;
                                                case Views.MACRO:
                                                    switch (mFncset.Act)
                                                    {
                                                        // In a macro, 36 and 37 can be switched both ways,
                                                        // while 46 stays a single fixed off item.
                                                        case 36:
                                                        case 37:
                                                            cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                                            cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF")));
                                                            cmbLevel.Enabled = true;
                                                            break;
                                                        case 46:
                                                            cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("OFF")));
                                                            break;
                                                    }
                                                    break;
                                                // Other views follow the normal view: one fixed off
                                                // item for 37 and 46, and nothing for the rest.
                                                default:
                                                    switch (mFncset.Act)
                                                    {
                                                        case 37:
                                                        case 46:
                                                            cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("OFF")));
                                                            break;
                                                    }
                                                    break;
                                            }
                                            break;
                                        }
                                }
                                break;
                            }
                        #endregion
                        #region SENSOR
                        //20, 65
                        case ACT_SENSOR:
                        // Both sensor functions use the same lists. The sensor itself is looked up
                        // by the set's address.
                        case ALIAS_AQL_SENSOR:
                            {
                                // Any exception while building a sensor list is swallowed. Items
                                // added before the failure stay in the box, and the enable check
                                // below still runs on them.
                                try
                                {
                                    // The cast is inside the try. A device of another type
                                    // therefore goes to the catch and leaves an empty, disabled
                                    // list.
                                    reSens = (TTSensor)tabel.GetDevice(mFncset.GetTTAdres());
                                    switch (view)
                                    {
                                        // In the normal view almost every action gets one fixed
                                        // item of value 255. The label, not the value, tells the
                                        // actions apart.
                                        case Views.NORMAL:
                                            switch (mFncset.Act)
                                            {
                                                // The normal and system views show the action's own
                                                // fixed meaning as one read-only item. For example,
                                                // day/standby or auto for heat, cool and fan modes.
                                                case 21:
                                                case 22:
                                                case 24:
                                                case 25:
                                                case 26:
                                                case 93:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                                    break;
                                                case 90:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("DAY_STANDBY")));
                                                    break;
                                                case 91:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("STANDBY_NIGHT")));
                                                    break;
                                                case 23:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("DAY_NIGHT")));
                                                    break;
                                                case 95:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("HEAT_AUTO")));
                                                    break;
                                                case 96:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("COOL_AUTO")));
                                                    break;
                                                case 89:
                                                case 94:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("AUTO_AUTO")));
                                                    break;
                                                case 97:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("SLOW_AUTO")));
                                                    break;
                                                case 98:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("MED_AUTO")));
                                                    break;
                                                case 99:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("HIGH_AUTO")));
                                                    break;
                                                // Actions 0..6 are swing directions. Each is a
                                                // single fixed item in the normal view.
                                                case 0:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("DIR0_SWING")));
                                                    break;
                                                case 1:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("DIR1_SWING")));
                                                    break;
                                                case 2:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("DIR2_SWING")));
                                                    break;
                                                case 3:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("DIR3_SWING")));
                                                    break;
                                                case 4:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("DIR4_SWING")));
                                                    break;
                                                case 5:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("DIR5_SWING")));
                                                    break;
                                                case 6:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("DIR6_SWING")));
                                                    break;
                                                case 255:
                                                    // Sensor type 106 is the only type whose action 255
                                                    // offers a separate on and off. Every other type
                                                    // gets a single swing item.
                                                    if (reSens.GetSensType() == 106) {
                                                        cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                                        cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF")));
                                                    } else
                                                        cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("SWING_SWING")));
                                                    
                                                    break;
                                                case 92:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("FROST_PREV")));
                                                    break;
                                                // In the normal view action 104 is a single
                                                // read-only on/off item. The other views add a
                                                // separate off item.
                                                case 104:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON_OFF")));
                                                    break;
                                                // Action 51 deliberately adds nothing, which leaves
                                                // the level box empty and disabled.
                                                case 51:
                                                    break;
                                                case 87:
                                                    // The manual target helper fills the list itself and
                                                    // returns the value to reselect. That return value
                                                    // replaces Lvl for the matching loop at the end.
                                                    checkSetting = FillManualTargetLevel(reSens);
                                                    break;
                                                default:
                                                    // Unknown sensor actions get a placeholder label,
                                                    // not an empty list.
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("QM")));
                                                    break;
                                            }
                                            break;
                                        // The system view lists the same actions as the normal
                                        // view, plus 105 and 108. In the normal view those two
                                        // fall to the placeholder item.
                                        case Views.SYSTEM:
                                            switch (mFncset.Act)
                                            {
                                                case 21:
                                                case 22:
                                                case 24:
                                                case 25:
                                                case 26:
                                                case 93:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                                    break;
                                                case 90:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("DAY_STANDBY")));
                                                    break;
                                                case 91:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("STANDBY_NIGHT")));
                                                    break;
                                                case 23:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("DAY_NIGHT")));
                                                    break;
                                                case 95:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("HEAT_AUTO")));
                                                    break;
                                                case 96:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("COOL_AUTO")));
                                                    break;
                                                case 108:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("DRY")));
                                                    break;
                                                case 105:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("VENT")));
                                                    break;
                                                case 89:
                                                case 94:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("AUTO_AUTO")));
                                                    break;
                                                case 97:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("SLOW_AUTO")));
                                                    break;
                                                case 98:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("MED_AUTO")));
                                                    break;
                                                case 99:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("HIGH_AUTO")));
                                                    break;
                                                case 0:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("DIR0_SWING")));
                                                    break;
                                                case 1:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("DIR1_SWING")));
                                                    break;
                                                case 2:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("DIR2_SWING")));
                                                    break;
                                                case 3:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("DIR3_SWING")));
                                                    break;
                                                case 4:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("DIR4_SWING")));
                                                    break;
                                                case 5:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("DIR5_SWING")));
                                                    break;
                                                case 6:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("DIR6_SWING")));
                                                    break;
                                                case 255:
                                                    // In the system view, sensor type 106 shows one
                                                    // combined toggle label, not two items.
                                                    if (reSens.GetSensType() == 106)
                                                        cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ToggleON_OFF")));
                                                    else
                                                        cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("SWING_SWING")));
                                                    break;
                                                case 92:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("FROST_PREV")));
                                                    break;
                                                // In the system view action 104 gets two items and
                                                // is enabled. The count check after the try keeps it
                                                // enabled.
                                                case 104:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON_OFF")));
                                                    cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF_OFF")));
                                                    cmbLevel.Enabled = true;
                                                    break;
                                                case 51:
                                                    break;
                                                case 87:
                                                    checkSetting = FillManualTargetLevel(reSens);
                                                    break;
                                                default:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("QM")));
                                                    break;
                                            }
                                            break;
                                        case Views.MACRO:
                                            switch (mFncset.Act)
                                            {
                                                // In a macro, most sensor actions can be switched
                                                // both ways, so on and off are offered. Actions 21
                                                // and 22 and the mode actions 23, 90 and 91 stay as
                                                // a single fixed item.
                                                case 0:
                                                case 1:
                                                case 2:
                                                case 3:
                                                case 4:
                                                case 5:
                                                case 6:
                                                case 24:
                                                case 25:
                                                case 26:
                                                case 32:
                                                case 33:
                                                case 89:
                                                case 93:
                                                case 94:
                                                case 95:
                                                case 96:
                                                case 97:
                                                case 98:
                                                case 99:
                                                case 104:
                                                case 255:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                                    cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF")));
                                                    cmbLevel.Enabled = true;
                                                    break;
                                                case 21:
                                                case 22:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                                    break;
                                                // In a macro the actions 90, 91 and 23 each show a
                                                // single plain label.
                                                case 90:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("DAY")));
                                                    break;
                                                case 91:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("STANBY")));
                                                    break;
                                                case 23:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("DAY")));
                                                    break;
                                                // Action 51 adds nothing in every view, so its box
                                                // ends empty and disabled.
                                                case 51:
                                                    break;
                                                case 111:
                                                    // The stored value is split across two bytes, so
                                                    // both are combined before matching: Lvl is the low
                                                    // byte and mOpt the high byte. The shift binds
                                                    // tighter than the OR, so this is Lvl | (mOpt << 8).
                                                    // For example, Lvl 30 with mOpt 10 gives 10 * 256 +
                                                    // 30 = 2590. That lands inside the 2330..3830 range
                                                    // offered below, which a single byte could not
                                                    // reach.
                                                    checkSetting = mFncset.Lvl | mFncset.mOpt << 8;
                                                    // tabel.Sensors is indexed by Load here. The indexer
                                                    // throws if Load is missing, and the surrounding
                                                    // catch then keeps whatever was added so far.
                                                    if (tabel.Sensors[mFncset.Load].GetSensType() == 12)
                                                    {
                                                        // Only sensor type 12 gets this list: 2330 to 3830
                                                        // in steps of 10, which is 151 items. Other sensor
                                                        // types get no items but are still enabled here. The
                                                        // check after the try block then turns the box off
                                                        // again, because it has fewer than two items.
                                                        for (int value = 2330; value <= 3830; value += 10)
                                                            cmbLevel.Items.Add(new DudObject(value, 111));
                                                    }
                                                    cmbLevel.Enabled = true;
                                                    break;
                                                // In a macro, action 87 is handled here with the
                                                // threshold lists, not by the manual target helper
                                                // used in the other views.
                                                case 28:
                                                case 87:
                                                    {
                                                        // Same two-byte rule as above. Threshold lists built
                                                        // by this branch can hold indexes above 255, for
                                                        // example up to 1023 for analog inputs or 32500 for
                                                        // pulse counters. The low byte alone would never
                                                        // match those.
                                                        checkSetting = mFncset.Lvl | mFncset.mOpt << 8;
                                                        // The type comes from tabel.Sensors by Load.
                                                        // StepSize and the scaling fields below come from
                                                        // reSens, which was found by address.
                                                        switch (tabel.Sensors[mFncset.Load].GetSensType())
                                                        {
                                                            case 1:
                                                            case 6:
                                                            case 12:
                                                            case 101:
                                                            case 104:
                                                            case 105:
                                                            case 106:
                                                                // The step is StepSize / 5 in integer division.
                                                                // StepSize 10 gives a step of 2, which yields 0, 2,
                                                                // ... 240, or 121 items. StepSize 25 gives a step of
                                                                // 5 and 49 items. The step is at least 1, so a
                                                                // StepSize below 5 lists every index.
                                                                for (int index = 0; index <= 240; index += Math.Max(1, reSens.StepSize / 5))
                                                                    cmbLevel.Items.Add(new DudObject(index, 1));
                                                                break;
                                                            case 3:
                                                            case 4:
                                                            case 5:
                                                            case 11:
                                                                // These sensor types take raw values 0..200. The
                                                                // sensor type is passed to DudObject so it can
                                                                // format each value.
                                                                for (int index = 0; index <= 200; index++)
                                                                    cmbLevel.Items.Add(new DudObject(index, tabel.Sensors[mFncset.Load].GetSensType()));
                                                                break;
                                                            case 2:
                                                                // Humidity-style types are plain percentages,
                                                                // 0..100, and they use CmbObject rather than
                                                                // DudObject.
                                                                for (int index = 0; index <= 100; index++)
                                                                    cmbLevel.Items.Add(new CmbObject(index, index + " %"));
                                                                break;
                                                            case 7:
                                                            case 102:
                                                            case 107:
                                                                {
                                                                    // The raw step count is 1023 unless the signal type
                                                                    // below overrides it.
                                                                    double steps = 1023d;
                                                                    // The maximum is shown at the top raw index and the
                                                                    // minimum at raw 0.
                                                                    double maximum = reSens.mMaximum;
                                                                    double minimum = reSens.mMinimum;
                                                                    // Signal types other than 2 and 3 keep 1023 steps.
                                                                    switch (reSens.mSignalType)
                                                                    {
                                                                        case 2:
                                                                            steps = 880d;
                                                                            break;
                                                                        case 3:
                                                                            steps = 704d;
                                                                            break;
                                                                    }
                                                                    // The input span is split into equal raw steps. The
                                                                    // count is 1023 by default, 880 for signal type 2
                                                                    // and 704 for signal type 3. For example, mMinimum
                                                                    // 0, mMaximum 10 and 1023 steps give a step of about
                                                                    // 0.009775. Raw 1023 then shows 10, raw 512 about
                                                                    // 5.005, and raw 0 shows 0.
                                                                    double stepValue = (maximum - minimum) / steps;
                                                                    // The loop counts down, so the list runs from the
                                                                    // highest raw index to 0 and the maximum value
                                                                    // appears first.
                                                                    for (int index = (int)steps; index >= 0; index--)
                                                                    {
                                                                        // maximum - stepValue * (steps - index) equals
                                                                        // minimum + stepValue * index. The list therefore
                                                                        // runs from the maximum down to the minimum, one
                                                                        // item per raw step, which is steps + 1 items.
                                                                        double value = maximum - stepValue * (steps - index);
                                                                        // The value is rounded to two more decimals than the
                                                                        // sensor's display setting. This lets neighbouring
                                                                        // raw steps stay distinguishable in the text.
                                                                        value = Math.Round(value, reSens.mDecimals + 2);
                                                                        // For signal type 3 the raw scale starts at 176, so
                                                                        // the stored index is offset. Raw 0..704 becomes
                                                                        // 176..880, the same top value as signal type 2.
                                                                        if (reSens.mSignalType == 3)
                                                                            cmbLevel.Items.Add(new DudObject(index + 176, 7, value + " " + reSens.mUnit));
                                                                        else
                                                                            cmbLevel.Items.Add(new DudObject(index, 7, value + " " + reSens.mUnit));
                                                                    }
                                                                    break;
                                                                }
                                                            case 8:
                                                            case 9:
                                                                {
                                                                    string rtUnit = reSens.mRTUnit;
                                                                    // These are read once as doubles for the real-time
                                                                    // formula below.
                                                                    double pulseCount = reSens.PulseCountPerTotalUnit;
                                                                    double rtUnitsPerTotal = reSens.RTUnitsPerTotalUnit;
                                                                    // The factor starts at 1, so an unknown TimeBase is
                                                                    // treated like seconds.
                                                                    double timeFactor = 1d;
                                                                    // TimeBase selects the time unit of the real-time
                                                                    // reading in seconds: 1 for seconds, 60 for minutes,
                                                                    // 3600 for hours, 86400 for days. Any other TimeBase
                                                                    // keeps the factor at 1.
                                                                    switch (reSens.TimeBase)
                                                                    {
                                                                        case 1:
                                                                            timeFactor = 1d;
                                                                            break;
                                                                        case 2:
                                                                            timeFactor = 60d;
                                                                            break;
                                                                        case 3:
                                                                            timeFactor = 3600d;
                                                                            break;
                                                                        case 4:
                                                                            timeFactor = 86400d;
                                                                            break;
                                                                    }
                                                                    // ShowRealTime chooses between a fine list of every
                                                                    // raw value and a coarse list of every hundredth
                                                                    // value.
                                                                    if (reSens.ShowRealTime)
                                                                    {
                                                                        // The formula below is floating point, so a pulse
                                                                        // count of 0 gives Infinity, or NaN at index 0,
                                                                        // rather than an exception. Each item stores the raw
                                                                        // index and the sensor type.
                                                                        for (int index = 32500; index >= 0; index--)
                                                                        {
                                                                            // This converts a raw pulse rate into real-time
                                                                            // units. For example, index 3600, one real-time unit
                                                                            // per total unit, an hour time base (3600) and 1000
                                                                            // pulses per unit give 3600 * 1 * 3600 / (3600 *
                                                                            // 1000) = 3.6. This branch adds 32501 items, from
                                                                            // 32500 down to 0.
                                                                            double value = index * rtUnitsPerTotal * timeFactor / (3600d * pulseCount);
                                                                            // As in the analog case, the value keeps two more
                                                                            // decimals than the sensor's display setting.
                                                                            value = Math.Round(value, reSens.mDecimals + 2);
                                                                            cmbLevel.Items.Add(new DudObject(index, reSens.GetSensType(), value + " " + rtUnit));
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        // Without real-time display only every hundredth raw
                                                                        // value is offered, from 32000 down to 0, which is
                                                                        // 321 items. Each label is the raw count divided by
                                                                        // pulses per total unit. For example, 32000 / 1000
                                                                        // shows 32.
                                                                        for (int index = 32000; index >= 0; index -= 100)
                                                                        {
                                                                            float value = index / reSens.PulseCountPerTotalUnit;
                                                                            cmbLevel.Items.Add(new DudObject(index, reSens.GetSensType(), value + " " + reSens.mUnit));
                                                                        }
                                                                    }
                                                                    break;
                                                                }
                                                            // Types 10 and 103 add no items. The box is enabled
                                                            // below, but the count check after the try disables
                                                            // it again.
                                                            case 10:
                                                                break;
                                                            case 103:
                                                                break;
                                                        }
                                                        // Enabled is set for every sensor type in this case,
                                                        // including unknown types. The count check after the
                                                        // try makes the final decision.
                                                        cmbLevel.Enabled = true;
                                                        break;
                                                    }
                                                // Other macro actions get the placeholder item.
                                                default:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("QM")));
                                                    break;
                                            }
                                            break;

                                        // In views other than normal, system and macro, most
                                        // actions show a single on item. Only 104, and action 255
                                        // on type 106, offer off.
                                        default:
                                            switch (mFncset.Act)
                                            {
                                                case 0:
                                                case 1:
                                                case 2:
                                                case 3:
                                                case 4:
                                                case 5:
                                                case 6:
                                                case 21:
                                                case 22:
                                                case 24:
                                                case 25:
                                                case 26:
                                                case 89:
                                                case 93:
                                                case 94:
                                                case 95:
                                                case 96:
                                                case 97:
                                                case 98:
                                                case 99:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                                    break;
                                                case 104:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                                    cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF")));
                                                    cmbLevel.Enabled = true;
                                                    break;
                                                // Type 106 gets two items here without setting
                                                // Enabled. The count check after the try then
                                                // enables the box.
                                                case 255:
                                                    if (reSens.GetSensType() == 106) {
                                                        cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                                        cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF")));
                                                    } else
                                                        cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("SWING_SWING")));
                                                    break;
                                                case 90:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("DAY")));
                                                    break;
                                                case 91:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("STANBY")));
                                                    break;
                                                case 23:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("DAY")));
                                                    break;
                                                case 51:
                                                    break;
                                                case 87:
                                                    checkSetting = FillManualTargetLevel(reSens);
                                                    break;
                                                default:
                                                    cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("QM")));
                                                    break;
                                            }
                                            break;
                                    }
                                }
                                catch (Exception) { reSens = null; }
                                // For sensors the enabled state is decided only by the item count.
                                // This overrides every Enabled assignment made in the branches
                                // above, so a single-item sensor list is always read-only.
                                if (cmbLevel.Items.Count > 1) cmbLevel.Enabled = true;
                                else cmbLevel.Enabled = false;
                                break;
                            }
                            #endregion
                        #region ENABLE
                        case ACT_GROUP_ENABLE://216
                            // Central unit 0 selects which group of functions is enabled. Value 8
                            // leaves the groups unchanged, and 0 means all of them.
                            if (mFncset.Centrale == 0)
                            {
                                cmbLevel.Enabled = true;
                                // Value 8 keeps the current groups, and 0 applies to all of them.
                                cmbLevel.Items.Add(new CmbObject(8, RsmGui.GetString("No_Change")));
                                cmbLevel.Items.Add(new CmbObject(1, RsmGui.GetString("Lights")));
                                cmbLevel.Items.Add(new CmbObject(2, RsmGui.GetString("Devices")));
                                cmbLevel.Items.Add(new CmbObject(3, RsmGui.GetString("Moods")));
                                cmbLevel.Items.Add(new CmbObject(4, RsmGui.GetString("Motors")));
                                cmbLevel.Items.Add(new CmbObject(5, RsmGui.GetString("Sensors")));
                                cmbLevel.Items.Add(new CmbObject(6, RsmGui.GetString("Audio")));
                                cmbLevel.Items.Add(new CmbObject(7, RsmGui.GetString("Url")));
                                // With these nine items, a stored 0 matches the last entry at
                                // position 8. Any value outside 0 to 8 falls back to the first
                                // entry.
                                cmbLevel.Items.Add(new CmbObject(0, RsmGui.GetString("All")));
                            }
                            else
                            {
                                // For other central units the action chooses the list. Any action
                                // not named below adds nothing.
                                switch (mFncset.Act)
                                {
                                    case ACTION_INCOMING_VIDEODOORBELL:
                                    case ACTION_ACTIVITY_VIDEODOORBELL:
                                    case ACTION_INCOMING_PHONECALL_VIDEODOORBELL:
                                        {
                                            // Only door phones with a camera are offered, keyed by
                                            // their table key.
                                            foreach (var doorPhone in tabel.videoDoorPhones)
                                            {
                                                // Each door phone's table key is its value, so the
                                                // stored Lvl is compared with that key.
                                                if (doorPhone.Value.HasCamera) cmbLevel.Items.Add(new CmbObject(doorPhone.Key, doorPhone.Value.Name));
                                            }
                                            // One door phone leaves the box disabled, because
                                            // there is nothing to choose.
                                            if (cmbLevel.Items.Count > 1)
                                            {
                                                cmbLevel.Enabled = true;
                                            }
                                            break;
                                        }

                                    case ACTION_SHOW_OLED_PAGE:
                                    {
                                        // The page list comes from the input interface chosen in
                                        // the load box. The selected load must exist in
                                        // tabel.InputInterfaces, or the indexer throws.
                                        var sortItem = (SortItem)cmbLoad.SelectedItem;
                                        // A load must be selected in cmbLoad. With none, reading
                                        // mCen from a null item throws.
                                        var device = tabel.InputInterfaces[new BusAdres(sortItem.mCen, sortItem.GetLd()).GetHashCode()];

                                        // Only OLED interfaces have pages. Other devices leave an
                                        // empty list, although the box is still enabled.
                                        if (device is AURUS_OLED_Interface)
                                        {
                                            // Each page's Key is its value, so the stored Lvl
                                            // reselects the page with that key.
                                            foreach (var page in ((AURUS_OLED_Interface)device).mOledTable.mPages)
                                                cmbLevel.Items.Add(new CmbObject(page.Key, page.mName));
                                        }
                                        cmbLevel.Enabled = true;
                                        break;
                                    }

                                    // The language action gets a fixed on and off pair.
                                    case ACT_SET_LANGUAGE:
                                    {
                                        cmbLevel.Items.Add(new CmbObject(255, RsmPSTxt.GetString("ON")));
                                        cmbLevel.Items.Add(new CmbObject(0, RsmPSTxt.GetString("OFF")));
                                        cmbLevel.Enabled = true;
                                        break;
                                    }
                                }
                            }
                            break;
                        #endregion
                        // Unknown functions get no levels and a disabled box.
                        default:
                            // With no items, the tail finds nothing to select.
                            cmbLevel.Enabled = false;
                            break;
                    }
                    // A single fixed item is shown on a normal background even when the box is
                    // disabled, so it reads as a value rather than greyed out.
                    if (cmbLevel.Items.Count == 1)
                    {
                        // A single item gets the window background even when disabled. An empty,
                        // disabled list keeps whatever background it had before this fill.
                        cmbLevel.BackColor = SystemColors.Window;
                    }
                    // Any enabled box also gets the normal background, whatever its previous
                    // colour.
                    if (cmbLevel.Enabled)
                        cmbLevel.BackColor = SystemColors.Window;
                    // Brought to the front because the colour controls share this area and may
                    // have been shown over it.
                    cmbLevel.BringToFront();

                    // Parent function 20 hides the level area after filling it. The selection
                    // below still runs.
                    if (mParentFnc == 20)
                    {
                        // LevelVisible is set for this parent after the list is built, so a
                        // selection is still made even though the area is hidden.
                        LevelVisible = false;
                    }

                    // Restores the stored level by finding the item whose value equals
                    // checkSetting. The first match wins, so when two items share a value only the
                    // earlier one can be reselected. Every successful match clears lvlbusy before
                    // returning early. Any new exit added inside this loop must do the same, or
                    // the next fill is silently skipped.
                    for (var j = 0; j < cmbLevel.Items.Count; j++)
                    {
                        // This is an exact type test, not an "is" test. A subclass of DudObject
                        // falls through to the CmbObject branch below and is matched on Index
                        // instead.
                        if (cmbLevel.Items[j].GetType() == typeof(DudObject))
                        {
                            // DudObject items are compared by GetIndex. The counter, knob and
                            // sensor lists are matched this way.
                            if (((DudObject)cmbLevel.Items[j]).GetIndex() == checkSetting)
                            {
                                // SelectedIndex is set while lvlbusy is still true, so any event
                                // it raises that calls back into this method returns at once.
                                cmbLevel.SelectedIndex = j;
                                lvlbusy = false;
                                // A match returns at once, which also skips the fallback selection
                                // below.
                                return;
                            }
                        }
                        else if (mFncset.Act == 60)
                        {
                            // When the action is 60, every item that is not a DudObject is cast to
                            // the audio-zone item type built by the audio case.
                            var obj = (CmbObjectIdT<int, TTAudioZone>)cmbLevel.Items[j];
                            // The zone object was stored when the item was created, so it can be
                            // compared without looking the zone up again.
                            var zone = obj.DataObject;
                            // Audio zone links are matched on the zone's level bytes, not on a
                            // single index. With Data null no zone is reselected, and the list
                            // falls back to the first entry.
                            if(mFncset.Data != null && mFncset.Data.SequenceEqual(zone.GetFunctionSelectorLevelValue()))
                            {
                                cmbLevel.SelectedIndex = j;
                                lvlbusy = false;
                                return;
                            }
                        }
                        else
                        {
                            // Plain items are matched on Index against checkSetting. That is Lvl,
                            // unless a sensor branch replaced it with a combined or target value.
                            if (((CmbObject)cmbLevel.Items[j]).Index == checkSetting)
                            {
                                cmbLevel.SelectedIndex = j;
                                lvlbusy = false;
                                return;
                            }
                        }
                    }

                    // When nothing matches, the first entry is shown so the box is never blank
                    // while items exist. An empty list keeps no selection.
                    if (cmbLevel.Items.Count > 0) cmbLevel.SelectedIndex = 0;
                    // The flag is cleared only after the fallback selection, so events raised by
                    // that selection still find the fill running.
                    lvlbusy = false;
                }
            }
        }
        #endregion
    }
}
