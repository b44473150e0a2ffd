/*
 * Builds the lists of actions offered in the action combo box for RGB dimmers, tunable-white
 * dimmers, motors and groups of each. Each GetActionsFor method is a lazy iterator that picks
 * entries from the current view and the parent function fields mParentFnc, mParentIndex and
 * mParentOpt; motor entries are also filtered by what the device reports it supports. The group
 * fill methods run the matching iterator once per member device and keep only the actions common
 * to all members. Every fill method appends to cmbAction without clearing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Windows.Forms;

using be.cyladex.nbtfile.classes;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.groups;
using be.cyladex.nbtfile.doip.motors;

namespace be.cyladex.nbtfile.usercontrols
{
    public partial class FncSelector : UserControl
    {
        private IEnumerable<CmbObject> GetActionsForRgb(Views view, TTRGBDimmerBase rgbBase)
        {
            // The scenario view offers no RGB actions, so the combo box gets nothing from this
            // method.
            if (view == Views.ViewScenarioCyladex) yield break;
            var gotoRgbPage = new CmbObject(51, RsmPSTxt.GetString("RGB_Details"));
            var toggleColor = new CmbObject(233, RsmPSTxt.GetString("IDS_SetColorOFF"));
            var setColor = new CmbObject(231, RsmPSTxt.GetString("IDS_SetColor"));
            var continuesUpDown = new CmbObject(16, RsmPSTxt.GetString("IDS_DimUpDown"));
            var continuesUp = new CmbObject(18, RsmPSTxt.GetString("IDS_DimUp"));
            var continuesDown = new CmbObject(19, RsmPSTxt.GetString("IDS_DimDown"));

            // An Aurus TFT parent gets only the details-page entry; none of the direct colour or
            // dim actions are offered.
            if (ParentIsAurusTFT())
            {
                yield return gotoRgbPage;
            }
            else
            {
                // The toggle-colour entry is left out in the IR and OLED views but still offered
                // in every other non-scenario view.
                if (view != Views.ViewIRCyladex && view != Views.ViewOLEDCyladex)
                {
                    yield return toggleColor;
                }
                yield return setColor;
                var daliRgb = rgbBase as TTDaliRGBDimmer;
                if (daliRgb != null)
                {
                    // Continuous dimming is listed only for DALI RGB dimmers, in the GST view, on
                    // an odd parent index; for example index 3 qualifies and index 2 does not.
                    if (mParentIndex % 2 == 1 && view == Views.ViewGSTCyladex)
                    {
                        yield return continuesUpDown;
                        yield return continuesUp;
                        yield return continuesDown;
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same Aurus TFT rule as the RGB list; twBase is not read, so every member of
        /// a tunable-white group yields the same list.
        /// </summary>
        private IEnumerable<CmbObject> GetActionsForTw(Views view, TTCDimmerBase twBase)
        {
            var gotoTwPage = new CmbObject(51, RsmPSTxt.GetString("TW_Details"));
            var dimToggle = new CmbObject(2, RsmPSTxt.GetString("IDS_DimToggleONOFF"));
            var dimToggleLastLvl = new CmbObject(41, RsmPSTxt.GetString("IDS_DimToggleLVLOFF"));
            var setTw = new CmbObject(230, RsmPSTxt.GetString("IDS_TuneWhite"));
            var setLastLvl = new CmbObject(42, RsmPSTxt.GetString("IDS_DimSetLastLvl"));
            var setLastLvl100 = new CmbObject(43, RsmPSTxt.GetString("IDS_DimSetLastLvl100"));
            var continuesUpDown = new CmbObject(16, RsmPSTxt.GetString("IDS_DimUpDown"));
            var continuesUp = new CmbObject(18, RsmPSTxt.GetString("IDS_DimUp"));
            var continuesDown = new CmbObject(19, RsmPSTxt.GetString("IDS_DimDown"));

            if (ParentIsAurusTFT())
            {
                yield return gotoTwPage;
            }
            else
            {
                // Outside the GST view only the tune-white entry is offered; GST adds the toggle
                // and last-level entries, plus continuous dimming on odd parent indexes.
                if (view == Views.ViewGSTCyladex)
                {
                    yield return dimToggle;
                    yield return dimToggleLastLvl;
                    yield return setTw;
                    yield return setLastLvl;
                    yield return setLastLvl100;

                    if (mParentIndex % 2 == 1)
                    {
                        yield return continuesUpDown;
                        yield return continuesUp;
                        yield return continuesDown;
                    }
                }
                else
                    yield return setTw;
            }
        }

        private IEnumerable<CmbObject> GetActionsForMotor(Views view, TTMotorBase motorbase)
        {
            // The motor type is read before the null check, so a null motor falls back to the
            // default type; nothing is yielded for it anyway.
            var motorType = GetMotorTypeForMotor(motorbase);
            if (motorbase is null) yield break;
            // The type's end-position labels are wrapped in single quotes and placed into the
            // format strings, so a ZeroText of X appears as 'X' in both go-towards entries.
            var zero = "'" + motorType.ZeroText + "'";
            var hundred = "'" + motorType.HundredText + "'";

            var startStopAction = new CmbObject(6, RsmPSTxt.GetString("START_STOP"));
            var gotoPositionAction = new CmbObject(11, RsmPSTxt.GetString("MOTOR_POSITION"));
            var motorUpStopAction = new CmbObject(7, string.Format(RsmPSTxt.GetString("MOTOR_GO_TOWARDS"), zero));
            var motorDownStopAction = new CmbObject(8, string.Format(RsmPSTxt.GetString("MOTOR_GO_TOWARDS"), hundred));
            var continouseStartStop = new CmbObject(17, RsmPSTxt.GetString("CONT_START_STOP"));
            var continouseUpStop = new CmbObject(9, string.Format(RsmPSTxt.GetString("MOTOR_GO_TOWARDS_CONT"), zero));
            var continousDownStop = new CmbObject(10, string.Format(RsmPSTxt.GetString("MOTOR_GO_TOWARDS_CONT"), hundred));
            var setSlatPostionAction = new CmbObject(12, RsmPSTxt.GetString("MOTOR_SET_SLAT_POSITION"));
            var motorOldSlatControl = new CmbObject(13, RsmPSTxt.GetString("MOTOR_OLD_SLAT_CONTROL"));
            var motorLimitSwitchAction = new CmbObject(14, RsmPSTxt.GetString("LIMIT_SWITCH"));
            var setSunProtection = new CmbObject(15, RsmPSTxt.GetString("MOTOR_SUN_FUNCTION"));

            // In the scenario view only start/stop and go-to-position can be chosen, each still
            // subject to the motor's own support check.
            if (view == Views.ViewScenarioCyladex)
            {
                if (IsMotorActionSupported(motorbase, startStopAction))
                    yield return startStopAction;
                if (IsMotorActionSupported(motorbase, gotoPositionAction))
                    yield return gotoPositionAction;
            }
            else
            {
                // Start/stop is withheld for parent functions 10 and 69, and for function 3 at
                // index 1.
                if (ParentFunctionSupportsMotorStartStopAction())
                {
                    if (IsMotorActionSupported(motorbase, startStopAction))
                        yield return startStopAction;
                }
                // The directional go-towards entries are offered only under parent function 100.
                if (mParentFnc == 100)
                {
                    if (IsMotorActionSupported(motorbase, motorUpStopAction))
                        yield return motorUpStopAction;
                    if (IsMotorActionSupported(motorbase, motorDownStopAction))
                        yield return motorDownStopAction;
                }
                if (IsMotorActionSupported(motorbase, gotoPositionAction))
                    yield return gotoPositionAction;
                if (ParentFunctionSupportsContinuousActions())
                {
                    if (IsMotorActionSupported(motorbase, continouseStartStop))
                        yield return continouseStartStop;
                    if (IsMotorActionSupported(motorbase, continouseUpStop))
                        yield return continouseUpStop;
                    if (IsMotorActionSupported(motorbase, continousDownStop))
                        yield return continousDownStop;
                }
                // Slat entries appear only when the parent function is not 100.
                if (mParentFnc != 100)
                {
                    if (IsMotorActionSupported(motorbase, setSlatPostionAction))
                        yield return setSlatPostionAction;
                    // The old slat-control entry is hidden unless the current action already is 13
                    // or Shift is held while the list is filled, so an existing setting stays
                    // visible.
                    if (mFncset.Act == 13 || ModifierKeys.HasFlag(Keys.Shift))
                    {
                        if (IsMotorActionSupported(motorbase, motorOldSlatControl))
                            yield return motorOldSlatControl;
                    }
                }
                if (ParentFunctionIsDigitalInput() && motorbase != null)
                {
                    // The limit-switch entry is shown when it is already selected or when either
                    // limit switch has a load of zero or less.
                    if ((mFncset.Act == 14 || motorbase.LimitSwitchZero.Load <= 0) ||
                        (motorbase.LimitSwitchHundred.Load <= 0))
                    {
                        if (IsMotorActionSupported(motorbase, motorLimitSwitchAction))
                            yield return motorLimitSwitchAction;
                    }
                }
                if (IsMotorActionSupported(motorbase, setSunProtection))
                    yield return setSunProtection;
            }
        }

        private void FillActionComboboxForMotor(Views view)
        {
            // GetCurrentMotor returns null for a non-motor address, and the iterator then yields
            // nothing, so the combo box is left unchanged.
            foreach (var obj in GetActionsForMotor(view, GetCurrentMotor()))
                cmbAction.Items.Add(obj);
        }

        private void FillActionComboboxForMotorGroup(Views view)
        {
            // The address is expected to resolve to a motor group; the "as" cast gives null
            // otherwise, and the next call would then throw.
            var motorGroup = tabel.GetDevice(mFncset.GetTTAdres()) as TTMotorGroup;
            // Devices that are not motors are dropped by OfType before their actions are gathered.
            var actionCollections = motorGroup.GetAllFunctionSets()
                .Select(x => tabel.GetDevice(x.GetTTAdres()))
                .OfType<TTMotorBase>()
                .Select(x => GetActionsForMotor(view, x));
            // The seed is the first member's list, and Intersect is applied for every member, the
            // first included, so only actions common to all remain. Intersect uses CmbObject's
            // default equality and also drops duplicates. With no members, FirstOrDefault is null,
            // so an empty list is used and nothing is added.
            var actions = actionCollections.Aggregate(actionCollections.FirstOrDefault() ?? new List<CmbObject>(), (x, y) => x.Intersect(y));
            foreach (var obj in actions)
                cmbAction.Items.Add(obj);
        }

        private void FillActionComboboxForTwGroup(Views view)
        {
            var twGroup = tabel.GetDevice(mFncset.GetTTAdres()) as TTTCDimmerGroup;
            var actionCollections = twGroup.GetAllFunctionSets()
                .Select(x => tabel.GetDevice(x.GetTTAdres()))
                .OfType<TTCDimmerBase>()
                .Select(x => GetActionsForTw(view, x));
            // Same intersection as the motor group, applied to the tunable-white member lists.
            var actions = actionCollections.Aggregate(actionCollections.FirstOrDefault() ?? new List<CmbObject>(), (x, y) => x.Intersect(y));
            foreach (var obj in actions)
                cmbAction.Items.Add(obj);
        }

        private void FillActionComboboxForRgbGroup(Views view)
        {
            var rgbGroup = tabel.GetDevice(mFncset.GetTTAdres()) as TTRgbDimmerGroup;
            var actionCollections = rgbGroup.GetAllFunctionSets()
                .Select(x => tabel.GetDevice(x.GetTTAdres()))
                .OfType<TTRGBDimmerBase>()
                .Select(x => GetActionsForRgb(view, x));
            // Same intersection for RGB members; in the scenario view each member yields nothing,
            // so the result is empty.
            var actions = actionCollections.Aggregate(actionCollections.FirstOrDefault() ?? new List<CmbObject>(), (x, y) => x.Intersect(y));
            foreach (var obj in actions)
                cmbAction.Items.Add(obj);
        }

        private bool IsMotorActionSupported(TTMotorBase motor, CmbObject cmbObject)
        {
            if (motor == null)
                return false;
            // The combo entry's index is cast straight to Actions, so the numbers given to motor
            // CmbObjects must equal the matching Actions values.
            return motor.SupportsAction((Actions) cmbObject.Index);
        }

        private bool ParentFunctionSupportsContinuousActions()
        {
            // Continuous actions require parent function 100 and an odd index; for example index 5
            // passes and index 4 fails.
            if (mParentFnc == 100 && (mParentIndex % 2 == 1))
                return true;
            return false;
        }

        private bool ParentFunctionSupportsMotorStartStopAction()
        {
            if ((mParentFnc == 10) || (mParentFnc == 69) ||
                ((mParentFnc == 3) && (mParentIndex == 1)))
                return false;
            return true;
        }

        private bool ParentFunctionIsDigitalInput()
        {
            // Integer division maps each pair of indexes to one input, so indexes 4 and 5 both
            // check input 2 of the interface option.
            if ((mParentFnc == 100) && (InputInterface.IsDigitalInput(mParentOpt, mParentIndex / 2)))
                return true;
            return false;
        }

        private TTMotorBase GetCurrentMotor()
        {
            try
            {
                // A device that is not a motor makes the cast throw; that exception, like any
                // other from the lookup, is turned into a null result.
                return (TTMotorBase) tabel.GetDevice(mFncset.GetTTAdres());
            }
            catch (Exception)
            {
                return null;
            }
        }

        private MotorType GetMotorTypeForMotor(TTMotorBase motor)
        {
            // A null motor gets the default motor type, so the label texts can still be built.
            return motor == null ? MotorType.GetDefaultMotorType() : motor.mMotorType;
        }
    }
}
