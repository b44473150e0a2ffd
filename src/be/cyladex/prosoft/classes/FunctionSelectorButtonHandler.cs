/*
 * Opens a modal dialog to create or edit a device function, chosen by a numeric function code, a
 * load number and a central unit. New presses go straight to CreateForm with load -1 and central
 * 0, and for the group, tunable-white and CLC codes CreateForm then asks the DoipTableManager for
 * a fresh object. Edit presses first try to find the output interface whose channel range holds
 * the load, so FormOutputDef opens with that channel's button selected, and otherwise fall back to
 * CreateForm. Some device lookups read WorkspaceContext.Current's table instead of the table
 * argument, and every form shares the given FormList.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.nbtfile.doip.groups;
using be.cyladex.prosoft.forms;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.prosoft.connections;

namespace be.cyladex.prosoft.Classes
{
    class FunctionSelectorButtonHandler
    {
        /// <summary>
        /// Passes load -1 and central 0, so CreateForm builds a new object instead of loading one;
        /// for code 25 the central then comes from adressToPassOn. An unknown code yields no form
        /// and nothing opens, and the text of any exception is shown in a message box.
        /// </summary>
        internal static void Handle_New_Press(DoipTable tabel, FormList FrmList, int fnc, TTAdres adressToPassOn = null)
        {
            try
            {
                Form frm = CreateForm(FrmList, fnc, -1, 0, adressToPassOn);
                if (frm != null)
                    frm.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Same as Handle_Edit_Press, but the NotSupportedException that it rethrows is discarded
        /// here too, so an unsupported code or dimmer kind simply opens nothing.
        /// </summary>
        internal static void TryHandle_Edit_Press(DoipTable tabel, FormList FrmList, int fnc, int ld, int cen)
        {
            try
            {
                Handle_Edit_Press(tabel, FrmList, fnc, ld, cen);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Each case sets frm or leaves it null, and a null frm shows no dialog.
        /// NotSupportedException, thrown for unknown codes and for dimmer subtypes it cannot
        /// handle, is rethrown. Any other exception, such as a failed lookup in Centrales or the
        /// dimmer tables or a failed cast, is swallowed, so the press does nothing.
        /// </summary>
        internal static void Handle_Edit_Press(DoipTable tabel, FormList FrmList, int fnc, int ld, int cen)
        {
            try
            {
                Form frm = null;
                switch (fnc)
                {
                    case 12:
                        TTMotionDetector mtd = (TTMotionDetector)tabel.TryGetDevice(cen, fnc, ld);
                        // The detector's input definition opens only when it has an interface
                        // address and InputInterfaces holds that address's hash; otherwise the
                        // two-function form is used.
                        if (mtd != null && mtd.InterfaceAddress != null && tabel.InputInterfaces.ContainsKey(mtd.InterfaceAddress.GetHashCode()))
                        {
                            frm = new FormInputDef(mtd.InterfaceAddress.GetHashCode(), FrmList);
                            ((FormInputDef)frm).SetActiveInput(8, DefForm.IRIIS_INTERFACE_DETECTOR_MOTION);
                        }
                        else
                        {
                            frm = new FormTwoFnc(ld, FrmList, fnc);
                        }
                        break;
                    case 6:
                    case 55:
                        fnc = 6;
                        // motorfncs is tried first with the bare load and then with the central
                        // packed into the upper 16 bits: for cen 2 and ld 5 that key is (2 << 16)
                        // | 5 = 131077.
                        if (tabel.motorfncs.ContainsKey(ld))
                        {
                            frm = new FormMotors(ld, FrmList);
                        }
                        else if (tabel.motorfncs.ContainsKey((cen << 16) | ld))
                        {
                            frm = new FormMotors((cen << 16) | ld, FrmList);
                        }
                        else
                        {
                            // Failing both keys, scan the output interfaces on this central for a
                            // motor range holding ld. The range is half-open: start 8 with count 4
                            // covers loads 8 to 11, so ld 10 selects button 10 - 8 = 2.
                            foreach (var intf in tabel.ointerfaces.Values)
                            {
                                if (intf.mMotCount > 0 && intf.Address.CentralUnit == cen)
                                {
                                    if (intf.mMotStart <= ld && ((intf.mMotStart + intf.mMotCount) > ld))
                                    {
                                        FormOutputDef frmOutputDef = new FormOutputDef(intf.GetKind(), intf.Address.GetHashCode(), FrmList, tabel.Centrales[cen]);
                                        frmOutputDef.SetActiveButton(ld - intf.mMotStart);
                                        frm = frmOutputDef;
                                        // This break leaves only the foreach, so the first
                                        // matching interface wins; with no match frm stays null
                                        // and no dialog opens.
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    case 1:
                        // Relay loads use the same half-open range search, over mRelStart and
                        // mRelCount.
                        foreach (var intf in tabel.ointerfaces.Values)
                        {
                            if (intf.mRelCount > 0 && intf.Address.CentralUnit == cen)
                            {
                                if (intf.mRelStart <= ld && ((intf.mRelStart + intf.mRelCount) > ld))
                                {
                                    FormOutputDef frmOutputDef = new FormOutputDef(intf.GetKind(), intf.Address.GetHashCode(), FrmList, tabel.Centrales[cen]);
                                    frmOutputDef.SetActiveButton(ld - intf.mRelStart);
                                    frm = frmOutputDef;
                                    break;
                                }
                            }
                        }
                        break;
                    case 2:
                        // Dimmer loads use the same search, over mDimStart and DimCount.
                        foreach (var intf in tabel.ointerfaces.Values)
                        {
                            if (intf.DimCount > 0 && intf.Address.CentralUnit == cen)
                            {
                                if (intf.mDimStart <= ld && ((intf.mDimStart + intf.DimCount) > ld))
                                {
                                    FormOutputDef frmOutputDef = new FormOutputDef(intf.GetKind(), intf.Address.GetHashCode(), FrmList, tabel.Centrales[cen]);
                                    frmOutputDef.SetActiveButton(ld - intf.mDimStart);
                                    frm = frmOutputDef;
                                    break;
                                }
                            }
                        }
                        break;
                    case 22:
                        // The interface that owns the fan coil opens without a preselected button.
                        var fcInt = tabel.GetInterfaceFromFanCoil(ld);
                        if (fcInt != null)
                            frm = new FormOutputDef(fcInt.GetKind(), fcInt.Address.GetHashCode(), FrmList, tabel.Centrales[cen]);
                        break;
                    case 19:
                        var cfInt = tabel.GetInterfaceFromCeilingFan(ld);
                        if (cfInt != null)
                        {
                            var frmOutputDef = new FormOutputDef(cfInt.GetKind(), cfInt.Address.GetHashCode(), FrmList, tabel.Centrales[cen]);
                            // The button index is relative to the interface's first fan, and
                            // SetActiveButton is only called when the index is from 0 up to
                            // mFans.Count inclusive.
                            int btnIndex = ld - cfInt.mFanStart;
                            if (btnIndex >= 0 && btnIndex <= cfInt.mFans.Count)
                                frmOutputDef.SetActiveButton(btnIndex);
                            frm = frmOutputDef;
                        }
                        else
                        {
                            // No interface owns this fan, so the standalone ventilation form is
                            // used.
                            frm = new FormVentilation(ld, FrmList);
                        }
                        break;
                    case 217:
                        // The key is built from the central, cast to byte, and the load. An
                        // exception from this lookup ends up in the general catch, so nothing
                        // opens.
                        var rgbDimmer = WorkspaceContext.Current.DoipTableManager.DoipTable.rgbDimmers[TTRGBDimmerBase.GenerateLookUpKey((byte)cen, ld)];
                        if (rgbDimmer is TTRGBDimmer)
                        {
                            // Plain RGB dimmers open FormRGB through CreateForm, using the central
                            // stored on the dimmer.
                            frm = CreateForm(FrmList, fnc, ld, rgbDimmer.Centrale);
                        }
                        else if (rgbDimmer is TTDaliRGBDimmer)
                        {
                            var daliRgbDimmer = rgbDimmer as TTDaliRGBDimmer;
                            // A DALI RGB dimmer is edited on the dimmer output that drives its
                            // DALI load, so the channel searched for is that load and not ld.
                            var outputChannel = daliRgbDimmer.DaliDimmer.Load;
                            foreach (var intf in tabel.ointerfaces.Values)
                            {
                                if (intf.DimCount > 0 && intf.Address.CentralUnit == cen)
                                {
                                    if (intf.mDimStart <= outputChannel && ((intf.mDimStart + intf.DimCount) > outputChannel))
                                    {
                                        FormOutputDef frmOutputDef = new FormOutputDef(intf.GetKind(), intf.Address.GetHashCode(), FrmList, tabel.Centrales[cen]);
                                        frmOutputDef.SetActiveButton(outputChannel - intf.mDimStart);
                                        frm = frmOutputDef;
                                    }
                                }
                            }
                        } else
                        {
                            // Any other RGB dimmer subtype is passed up to the caller as
                            // unsupported.
                            throw new NotSupportedException();
                        }
                        break;
                    case 220:
                        // Tunable-white dimmers follow the same pattern: basic ones open through
                        // CreateForm, DALI ones on their load's dimmer channel, and others are
                        // unsupported.
                        var cDimmer = WorkspaceContext.Current.DoipTableManager.DoipTable.tcDimmers[TTCDimmerBase.GenerateLookUpKey((byte)cen, ld)];
                        if (cDimmer is TTBasicTcDimmer)
                        {
                            frm = CreateForm(FrmList, fnc, ld, cDimmer.Centrale);
                        }
                        else if (cDimmer is TTDaliTcDimmer)
                        {
                            var daliTcDimmer = cDimmer as TTDaliTcDimmer;
                            var outputChannel = daliTcDimmer.DaliDimmer.Load;
                            foreach (var intf in tabel.ointerfaces.Values)
                            {
                                if (intf.DimCount > 0 && intf.Address.CentralUnit == cen)
                                {
                                    if (intf.mDimStart <= outputChannel && ((intf.mDimStart + intf.DimCount) > outputChannel))
                                    {
                                        FormOutputDef frmOutputDef = new FormOutputDef(intf.GetKind(), intf.Address.GetHashCode(), FrmList, tabel.Centrales[cen]);
                                        frmOutputDef.SetActiveButton(outputChannel - intf.mDimStart);
                                        frm = frmOutputDef;
                                    }
                                }
                            }
                        } else
                        {
                            throw new NotSupportedException();
                        }
                        break;
                    case 25:
                        // The CLC function is looked up only to get its own central for
                        // CreateForm.
                        var clcFunction = WorkspaceContext.Current.DoipTableManager.DoipTable.clcFunctions[TTCLCFunction.GenerateLookUpKey((byte)cen, ld)];
                        frm = CreateForm(FrmList, fnc, ld, clcFunction.Centrale);
                        break;
                    default:
                        // Any other code opens its form on the existing load; a null from
                        // CreateForm means the code has no form.
                        frm = CreateForm(FrmList, fnc, ld, (byte)cen);
                        if (frm == null)
                            throw new NotSupportedException();
                        break;
                }
                // ShowDialog blocks until the user closes the form.
                if (frm != null)
                    frm.ShowDialog();
            }
            catch (NotSupportedException)
            {
                throw;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Maps a function code to a form. For codes 40, 41, 42, 220 and 25, ld -1 asks the
        /// DoipTableManager to create a new object for cen; any other ld fetches the device with
        /// GetDevice and gives the form its Clone() result instead of the table's instance. Returns
        /// null for codes it does not handle.
        /// </summary>
        private static Form CreateForm(FormList FrmList, int fnc, int ld, byte cen, TTAdres adressToPassOn = null)
        {
            switch (fnc)
            {
                case 27:
                    // The astro clock is addressed by a key built from central and load, and also
                    // receives the central itself.
                    return new FormAstroClock(TTAstroClock.GenerateLookUpKey(cen, ld), cen, FrmList);
                case 8:
                case 9:
                case 118:
                    // These three codes share one form, which receives fnc to tell them apart.
                    return new FormLMD(ld, FrmList, fnc);
                case 10:
                    return new FormGMD(TTGeneralMood.GenerateLookUpKey(cen, ld), FrmList);
                case 40:
                    if (ld == -1)
                    {
                        var frmMotorGroup = new FormMotorGroup();
                        frmMotorGroup.MotorGroup = WorkspaceContext.Current.DoipTableManager.CreateMotorGroup(cen);
                        frmMotorGroup.FrmList = FrmList;
                        return frmMotorGroup;
                    }
                    else
                    {
                        var frmMotorGroup = new FormMotorGroup();
                        frmMotorGroup.MotorGroup = (TTMotorGroup)WorkspaceContext.Current.DoipTableManager.DoipTable.GetDevice(cen, fnc, ld).Clone();
                        frmMotorGroup.FrmList = FrmList;
                        return frmMotorGroup;
                    }
                case 42:
                    if (ld == -1)
                    {
                        var frmTwGroup = new FormTWGroup();
                        frmTwGroup.TwGroup = WorkspaceContext.Current.DoipTableManager.CreateTwGroup(cen);
                        frmTwGroup.FrmList = FrmList;
                        return frmTwGroup;
                    }
                    else
                    {
                        var frmTwGroup = new FormTWGroup();
                        frmTwGroup.TwGroup = (TTTCDimmerGroup)WorkspaceContext.Current.DoipTableManager.DoipTable.GetDevice(cen, fnc, ld).Clone();
                        frmTwGroup.FrmList = FrmList;
                        return frmTwGroup;
                    }
                case 41:
                    if (ld == -1)
                    {
                        var frmRgbGroup = new FormRgbGroup();
                        frmRgbGroup.RgbDimmerGroup = WorkspaceContext.Current.DoipTableManager.createRgbGroup(cen);
                        frmRgbGroup.FrmList = FrmList;
                        return frmRgbGroup;
                    }
                    else
                    {
                        var frmRgbGroup = new FormRgbGroup();
                        frmRgbGroup.RgbDimmerGroup = (TTRgbDimmerGroup)WorkspaceContext.Current.DoipTableManager.DoipTable.GetDevice(cen, fnc, ld).Clone();
                        frmRgbGroup.FrmList = FrmList;
                        return frmRgbGroup;
                    }
                case 220:
                    if (ld == -1)
                        return new FormTunableWhite(FrmList)
                        {
                            BasicTcDimmer = WorkspaceContext.Current.DoipTableManager.CreateBasicTcDimmer(cen)
                        };
                    return new FormTunableWhite(FrmList)
                    {
                        BasicTcDimmer = (TTBasicTcDimmer)WorkspaceContext.Current.DoipTableManager.DoipTable.GetDevice(cen, fnc, ld).Clone()
                    };
                case 217:
                    return new FormRGB(TTRGBDimmerBase.GenerateLookUpKey(cen, ld), FrmList);
                case 25:
                    // Handle_New_Press passes central 0, so a given address supplies the real
                    // central before the CLC function is created or fetched.
                    if (cen == 0 && adressToPassOn != null)
                        cen = adressToPassOn.Centrale;
                    if (ld == -1)
                    {
                        return new FormCLC(FrmList, adressToPassOn)
                        {
                            TTCLCFunction = WorkspaceContext.Current.DoipTableManager.CreateCLCFunction(cen)
                        };
                    }
                    return new FormCLC(FrmList, adressToPassOn)
                    {
                        TTCLCFunction = (TTCLCFunction)WorkspaceContext.Current.DoipTableManager.DoipTable.GetDevice(cen, fnc, ld).Clone()
                    };
                case 3:
                case 4:
                case 5:
                case 7:
                case 11:
                case 12:
                    // These codes share the two-function form, with fnc deciding what it edits.
                    return new FormTwoFnc(ld, FrmList, fnc);
                case 23:
                    return new FormCalculation(ld, FrmList);
                case 6:
                case 55:
                    return new FormMotors(ld, FrmList);
                case 15:
                    return new FormFlag(ld, FrmList);
                case 60:
                    return new FormCondition(ld, FrmList);
                case 54:
                    return new FormMessage(ld, FrmList);
                case 19:
                    return new FormVentilation(ld, FrmList);
                // Null tells callers the code is not supported.
                default:
                    return null;
            }
        }
        /// <summary>
        /// Convenience overload that builds a new FormList from the main form and list type before
        /// delegating.
        /// </summary>
        internal static void Handle_Edit_Press(DoipTable tabel, FormMain FrmMain, int fnc, int ld, int cen, int listType)
        {
            Handle_Edit_Press(tabel, new FormList(FrmMain, listType), fnc, ld, cen);
        }
    }
}
