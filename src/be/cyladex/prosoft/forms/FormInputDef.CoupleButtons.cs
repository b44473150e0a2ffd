/*
 * Couples two OLED keys on the selected page into one pair and fills their pressed and released
 * function sets from the function already on the current key. It also copies description and
 * engraving text into the key's button when those boxes lose focus, sets which parts of the input
 * panel are shown, and picks the next reserved audio zone load for an interface. CoupleButtons
 * reads and writes shared form state: mInputNr, mButtonChanged, InitForm, the selected OLED tab
 * and InputInterface. It ends by calling SetButtonOptions, FillFunctionData and FillSwitchData so
 * the form shows the new pairing.
 */
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.groups;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.userControls;
using be.cyladex.prosoft.Extensions;
using be.cyladex.prosoft.oled;
using be.cyladex.oledtable.oledtable;
using System;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Button = be.cyladex.nbtfile.doip.TTButton;


namespace be.cyladex.prosoft.forms
{
    public partial class FormInputDef : Form
    {
        /// <summary>
        /// Sets the button coupling
        /// </summary>
        /// <param name="coupleHorizontal">Should coupled pressed and released functions set function for the coupled cell on the left or on the bottom</param>
        private void CoupleButtons(bool coupleHorizontal)
        {
            // The checkbox that triggered the call decides both the coupling direction and whether
            // this is a couple or an uncouple. Vertical is the default, and horizontal replaces it
            // only when coupleHorizontal is true.
            var chb = inputDescription.chbCoupleVertical;
            if (coupleHorizontal) chb = inputDescription.chbCoupleHorizontal;
            if (InitForm || mButtonChanged) return; // Executing the following code during init could mean that data is overwritten
            // The partner key number comes from the form's own coupling logic. Below it is reduced
            // with % 8 to find the key's slot on the current page.
            int coupledKey = getOledCoupleNr();
            if (chb.Checked)
            {
                //check if there is already function assigned on the cell we are trying to couple

                if (
                        InputInterface.GetFncSet(coupledKey, true).mFnc !=
                            (ushort)TTFncSet.TTFnc.TTNoFunction
                        ||
                        InputInterface.GetFncSet(coupledKey, false).mFnc != (ushort)TTFncSet.TTFnc.TTNoFunction
                    )
                {

                    // Runs only when the partner already has a pressed or released function,
                    // because coupling will overwrite them. The message shows the partner's
                    // 1-based slot: for coupledKey 13, 13 % 8 = 5, so it shows 6. Any literal "\n"
                    // in the resource text becomes a real line break.
                    if (
                        MessageBox.Show(
                            String.Format(
                                _formList.FrmMain.RsmText.GetString("msbText63")
                                    .Replace("\\n", "\n"),
                                (coupledKey % 8) + 1),
                            "CYLADEX " + _formList.FrmMain.RsmPro.GetString("Domotic_System"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        // Setting mButtonChanged before flipping the checkbox makes any re-entry
                        // into this method return at the guard. Without it, undoing the tick could
                        // itself start another couple or uncouple.
                        mButtonChanged = true;
                        chb.Checked = !chb.Checked;
                        mButtonChanged = false;
                        return;
                    }
                }

                // The current key plays the odd role when it sits first in its pair. Horizontal:
                // an even mInputNr, so 4 is odd and 5 is not. Vertical: a slot in the top half of
                // the page, so 10 (slot 2) is odd and 13 (slot 5) is not.
                bool mIsOddButton;
                if (coupleHorizontal)
                {
                    //horizontal couple
                    mIsOddButton = (mInputNr % 2 == 0);
                }
                else
                {
                    //vertical couple
                    mIsOddButton =  ((mInputNr % 8) < 4);
                }
                
                
                // When mIsOddButton is true the coupled key becomes the base (the second half,
                // COUPLE_SLAVE) and the current key the one that names its partner (COUPLE_RIGHT
                // for horizontal, COUPLE_BELOW for vertical); otherwise the roles are reversed.
                // Both keys are addressed on the currently selected tab page.
                if(mIsOddButton)((AURUS_OLED_Interface)InputInterface).mOledTable.mPages[tbcAurusOLED.SelectedIndex].mButtons[coupledKey % 8].IsCoupled = OLEDButton.COUPLE_SLAVE;
                    else ((AURUS_OLED_Interface)InputInterface).mOledTable.mPages[tbcAurusOLED.SelectedIndex].mButtons[mInputNr % 8].IsCoupled = OLEDButton.COUPLE_SLAVE;

                // The key that does not get COUPLE_SLAVE is given the direction flag. In every
                // case exactly one of the two keys is the slave and the other carries the
                // direction.
                if (coupleHorizontal && mIsOddButton) ((AURUS_OLED_Interface)InputInterface).mOledTable.mPages[tbcAurusOLED.SelectedIndex].mButtons[mInputNr % 8].IsCoupled = OLEDButton.COUPLE_RIGHT;
                else if (coupleHorizontal && !mIsOddButton) ((AURUS_OLED_Interface)InputInterface).mOledTable.mPages[tbcAurusOLED.SelectedIndex].mButtons[coupledKey % 8].IsCoupled = OLEDButton.COUPLE_RIGHT;
                else if (!coupleHorizontal && mIsOddButton) ((AURUS_OLED_Interface)InputInterface).mOledTable.mPages[tbcAurusOLED.SelectedIndex].mButtons[mInputNr % 8].IsCoupled = OLEDButton.COUPLE_BELOW;
                else if (!coupleHorizontal && !mIsOddButton) ((AURUS_OLED_Interface)InputInterface).mOledTable.mPages[tbcAurusOLED.SelectedIndex].mButtons[coupledKey % 8].IsCoupled = OLEDButton.COUPLE_BELOW;

                //Reset any layout settings on the second button in case they had any
                ((AURUS_OLED_Interface)InputInterface).mOledTable.mPages[tbcAurusOLED.SelectedIndex].mButtons[coupledKey % 8].mText.Clear();
                ((AURUS_OLED_Interface)InputInterface).mOledTable.mPages[tbcAurusOLED.SelectedIndex].mButtons[coupledKey % 8].mImageName = null;
                ((AURUS_OLED_Interface)InputInterface).mOledTable.mPages[tbcAurusOLED.SelectedIndex].mButtons[coupledKey % 8].ArrowName = null;

                //We also set the function to a light or dimmer performing the same function if it exists

                var fncSet = InputInterface.GetFncSet(mInputNr, true);
                // Uses the current key's pressed function first. If that function is empty while
                // Load is not -1, the released function is used as the source instead.
                if (fncSet.mFnc == (ushort)TTFncSet.TTFnc.TTNoFunction && fncSet.Load != -1)
                {
                    fncSet = InputInterface.GetFncSet(mInputNr, false);
                }

                // All four sets start empty. Any branch below that assigns nothing, such as an RGB
                // dimmer without horizontal coupling, writes these empty sets to both keys.
                TTFncSet pSendFunction = new TTFncSet();
                TTFncSet pReceiveFunction = new TTFncSet();
                TTFncSet mRcvFnc = new TTFncSet();
                TTFncSet mSndFnc = new TTFncSet();

                // A true prefilled means the released sides already on the keys are kept and read
                // back, not overwritten. It also stops the auto-filled marking further down.
                var prefilled = false;
                // Prefill happens only when the source has a real function and a load. Otherwise
                // coupling just changes the flags and clears the partner's layout.
                if (fncSet.mFnc != (ushort)TTFncSet.TTFnc.TTNoFunction && fncSet.Load != -1)
                {
                    // Each case builds two roles. pSendFunction and pReceiveFunction belong to the
                    // odd key's pressed and released sides, and mRcvFnc and mSndFnc to the
                    // partner's. The numeric actions come straight from the function type, so a
                    // change here changes what the wall keys send.
                    switch ((TTFncSet.TTFnc)fncSet.mFnc)
                    {
                        case TTFncSet.TTFnc.TTDoipCDimmerFnc:
                            {
                                // First() throws when no colour-temperature dimmer matches the
                                // function, load and central unit of the source. A match is
                                // therefore required here.
                                var dim =
                                    (from x in WorkspaceContext.Current.DoipTableManager.DoipTable.tcDimmers
                                     where x.Value.Fnc == fncSet.mFnc && x.Value.Load == fncSet.Load && x.Value.Centrale == fncSet.Centrale
                                     select x.Value.GetWarmWhiteKelvin()).First();
                                //LE cdimmer prefill
                                var cp = BitConverter.GetBytes(dim).Take(2).Reverse().ToArray();//we want the ww value out
                                // cp holds the low two bytes of the warm-white value with the high
                                // byte first. BitConverter gives bytes in machine order: on a
                                // little-endian machine 2700 (0x0A8C) becomes 0x8C, 0x0A, and
                                // after reversing, 0x0A, 0x8C.
                                pSendFunction = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 230, 0, 49,
                                    new byte[] { 0, cp[0], cp[1], 0 }) { PrefilledByInterface = true };
                                pReceiveFunction = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 19, 255, 0) { PrefilledByInterface = true };
                                mRcvFnc = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 43, 255, 49, new byte[] { 0, cp[0], cp[1], 100 }) { PrefilledByInterface = true };
                                mSndFnc = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 18, 255, 0) { PrefilledByInterface = true };

                            }
                            break;
                        case TTFncSet.TTFnc.TTDoipCDimmerGroupFnc:
                            {
                                // Does the same as the single dimmer case, but the warm-white
                                // value comes from the first dimmer in the matching group. The
                                // group lookup and the group's dimmer list both use First(), which
                                // throws when empty.
                                var dim =
                                    (from x in WorkspaceContext.Current.DoipTableManager.DoipTable.twGroups
                                     where x.Value.Fnc == fncSet.mFnc && x.Value.Load == fncSet.Load && x.Value.Centrale == fncSet.Centrale
                                     select x.Value.TcDimmers.First().GetWarmWhiteKelvin()).First();
                                //LE cdimmer prefill
                                var cp = BitConverter.GetBytes(dim).Take(2).Reverse().ToArray();//we want the ww value out
                                pSendFunction = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 230, 0, 49,
                                    new byte[] { 0, cp[0], cp[1], 0 }) { PrefilledByInterface = true };
                                pReceiveFunction = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 19, 255, 0) { PrefilledByInterface = true };
                                mRcvFnc = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 43, 255, 49, new byte[] { 0, cp[0], cp[1], 100 }) { PrefilledByInterface = true };
                                mSndFnc = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 18, 255, 0) { PrefilledByInterface = true };
                            }
                            break;
                        case TTFncSet.TTFnc.TTDoipRGBDimmerFnc:
                            {
                                // Only for RGB dimmers is the outcome conditional. When horizontal
                                // coupling is not available, the break leaves all four sets empty.
                                var dim = WorkspaceContext.Current.DoipTableManager.DoipTable.rgbDimmers
                                        .Select(x => x.Value)
                                        .FirstOrDefault(x => x.Fnc == fncSet.mFnc && fncSet.Load == x.Load && fncSet.Centrale == x.Centrale);
                                if (!dim.IsHorizontalCouplingAvailable()) break; //If horizontal coupling is not available no prefill is done.
                                pSendFunction = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 231, 0, 49,
                                    new byte[] { 0, 0, 0 })
                                { PrefilledByInterface = true }; //Since the dim method is absolute we wont send a real useful value. This does give visual feedback on first press however.
                                pReceiveFunction = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 19, 255, 0) { PrefilledByInterface = true };
                                mRcvFnc = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 231, 255, 49, new byte[] { 255, 0, 0 }) { PrefilledByInterface = true };
                                mSndFnc = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 18, 255, 0) { PrefilledByInterface = true };
                            }
                            break;
                        // This case and the dimmable cases fill all four sets but leave prefilled
                        // false. Their released sides are therefore written to the keys and marked
                        // auto-filled.
                        case TTFncSet.TTFnc.TTNonDimmableFnc:
                            pSendFunction = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 40, 0, 49);
                            pReceiveFunction = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 19, 255, 0);
                            mRcvFnc = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 43, 255, 49);
                            mSndFnc = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 18, 255, 0);
                            break;
                        case TTFncSet.TTFnc.TTDimmableFnc:
                        case TTFncSet.TTFnc.TTLocalDimmableFnc:
                                pSendFunction = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 8, 255, 0);
                                pReceiveFunction = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 10, 255, 0);
                                mRcvFnc = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 7, 255, 0);
                                mSndFnc = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 9, 255, 0);
                                break;
                        // With Act 51 both pressed sides get action 51 and the released sides stay
                        // empty. Any other Act fills all four sets.
                        case TTFncSet.TTFnc.TTMasterFnc:
                            if (fncSet.Act == 51)
                            {
                                pSendFunction = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 51, 255, 0);
                                mRcvFnc = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 51, 255, 0);
                            }
                            else
                            {
                                pSendFunction = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 22, 255, 0);
                                mRcvFnc = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 21, 255, 0);
                                pReceiveFunction = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 25, 255, 0);
                                mSndFnc = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 26, 255, 0);
                            }
                            break;
                        // Only Act 32/33 and 88/89 give a pair, and both set prefilled. Any other
                        // Act leaves the sets empty and prefilled false.
                        case TTFncSet.TTFnc.TTMemoryMasterFnc:
                            switch (fncSet.Act)
                            {
                                case 32:
                                case 33:
                                    pSendFunction = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 33, 255, 0);
                                    mRcvFnc = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 32, 255, 0);
                                    prefilled = true;
                                    break;
                                case 88:
                                case 89:
                                    pSendFunction = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 89, 255, 0);
                                    mRcvFnc = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 88, 255, 0);
                                    prefilled = true;
                                    break;
                            }
                            break;
                        // The source set is cloned into the odd role, and GetCoupledLCDFncSet
                        // derives the partner from it, so the source key keeps its own script.
                        // This type is not in the vertical swap list, because mIsOddButton already
                        // places it.
                        case TTFncSet.TTFnc.TTDoIPProScript:
                            prefilled = true;
                            if (mIsOddButton)
                            {
                                pSendFunction = fncSet.Clone();
                                mRcvFnc = GetCoupledLCDFncSet(pSendFunction);
                            }
                            else
                            {
                                mRcvFnc = fncSet.Clone();
                                pSendFunction = GetCoupledLCDFncSet(mRcvFnc);
                            }
                            break;
                        // Keeps the central unit but fixes the loads at 122 and 121, whatever load
                        // the source had. The released sides are left as they are on the keys.
                        case TTFncSet.TTFnc.TTLCD:
                            prefilled = true;
                            pSendFunction = new TTFncSet(fncSet.mFnc, 122, fncSet.Centrale, 0, 255, 0);
                            mRcvFnc = new TTFncSet(fncSet.mFnc, 121, fncSet.Centrale, 0, 255, 0);
                            break;
                        case TTFncSet.TTFnc.TTLocalDIO:
                            pSendFunction = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 11, 255, 0);
                            pReceiveFunction = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 13, 0, 0);
                            mRcvFnc = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 10, 255, 0);
                            mSndFnc = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 13, 4, 0);
                            break;
                        case TTFncSet.TTFnc.TTBlockedFnc:
                            pSendFunction = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 0, 0, 0);
                            pReceiveFunction = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 19, 255, 0);
                            mRcvFnc = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 255, 255, 0);
                            mSndFnc = new TTFncSet(fncSet.mFnc, fncSet.Load, fncSet.Centrale, 18, 255, 0);
                            break;
                    }
                    // In a vertical pair the odd and partner roles are exchanged for the listed
                    // types, so the lower key gets what the upper key would get horizontally. The
                    // clones are taken first because the assignments below overwrite the same
                    // variables.
                    if (!coupleHorizontal)
                    {
                        switch ((ushort)fncSet.mFnc)
                        {
                            case (ushort)TTFncSet.TTFnc.TTDoipRGBDimmerFnc:
                                {
                                    var dim = WorkspaceContext.Current.DoipTableManager.DoipTable.rgbDimmers
                                            .Select(x => x.Value)
                                            .FirstOrDefault(x => x.Fnc == fncSet.mFnc && fncSet.Load == x.Load && fncSet.Centrale == x.Centrale);
                                    // The break here leaves the switch, not the method. So when
                                    // horizontal coupling is not available the roles stay
                                    // unswapped, matching the empty sets built earlier.
                                    if (!dim.IsHorizontalCouplingAvailable()) break; //If horizontal swap is not available skip the swap.
                                    var oldSndFnc = pSendFunction.Clone();
                                    var olddSndFnc = pReceiveFunction.Clone();
                                    pSendFunction = mRcvFnc;
                                    pReceiveFunction = mSndFnc;
                                    mRcvFnc = oldSndFnc;
                                    mSndFnc = olddSndFnc;
                                }
                                break;
                            case (ushort)TTFncSet.TTFnc.TTNonDimmableFnc:
                            case (ushort)TTFncSet.TTFnc.TTDoipCDimmerFnc:
                            case (ushort)TTFncSet.TTFnc.TTDoipCDimmerGroupFnc:
                            case (ushort)TTFncSet.TTFnc.TTMasterFnc:
                            case (ushort)TTFncSet.TTFnc.TTDimmableFnc:
                            case (ushort)TTFncSet.TTFnc.TTLocalDimmableFnc:
                            case (ushort)TTFncSet.TTFnc.TTBlockedFnc:
                            case (ushort)TTFncSet.TTFnc.TTMemoryMasterFnc:
                            case (ushort)TTFncSet.TTFnc.TTLCD:
                            case (ushort)TTFncSet.TTFnc.TTLocalDIO:
                                var oldRcvFnc = pSendFunction.Clone();
                                var olddRcvFnc = pReceiveFunction.Clone();
                                pSendFunction = mRcvFnc;
                                pReceiveFunction = mSndFnc;
                                mRcvFnc = oldRcvFnc;
                                mSndFnc = olddRcvFnc;
                                break;
                        }
                    }

                    // Only the released sides are marked auto-filled. The pressed sides are not.
                    if (!prefilled)
                    {
                        pReceiveFunction.mAutoFilled = true;
                        mSndFnc.mAutoFilled = true;
                    }

                    // The odd key receives pSendFunction and its partner mRcvFnc. The else branch
                    // mirrors this, so the source function always ends on whichever key plays the
                    // odd role.
                    if (mIsOddButton)
                    {
                        InputInterface.SetFncSet(mInputNr, true, pSendFunction, WorkspaceContext.Current.DoipTableManager.DoipTable);
                        InputInterface.SetFncSet(coupledKey, true, mRcvFnc, WorkspaceContext.Current.DoipTableManager.DoipTable);

                        // When prefilled, the existing released sets are read back from the keys
                        // so the layout below reflects what is stored. Nothing is written for the
                        // released side.
                        if (prefilled)
                        {
                            pReceiveFunction = InputInterface.GetFncSet(mInputNr, false);
                            mSndFnc = InputInterface.GetFncSet(coupledKey, false);
                        }
                        else
                        {

                            InputInterface.SetFncSet(mInputNr, false, pReceiveFunction, WorkspaceContext.Current.DoipTableManager.DoipTable);
                            InputInterface.SetFncSet(coupledKey, false, mSndFnc, WorkspaceContext.Current.DoipTableManager.DoipTable);
                        }
                        
                        ((AURUS_OLED_Interface)InputInterface).mOledTable.getButton(mInputNr).SetCoupledLayout(pSendFunction, pReceiveFunction, GetDeviceName(pSendFunction), GetOledIcon(pSendFunction), GetDevice(pSendFunction));
                        ((AURUS_OLED_Interface)InputInterface).mOledTable.getButton(coupledKey).SetCoupledLayout(mRcvFnc, mSndFnc, GetDeviceName(pSendFunction), GetOledIcon(pSendFunction), GetDevice(pSendFunction));
                    }
                    else
                    {
                        // In this branch the current key is the partner, so it takes mRcvFnc and
                        // mSndFnc while coupledKey takes the odd role's sets.
                        InputInterface.SetFncSet(mInputNr, true, mRcvFnc, WorkspaceContext.Current.DoipTableManager.DoipTable);
                        InputInterface.SetFncSet(coupledKey, true, pSendFunction, WorkspaceContext.Current.DoipTableManager.DoipTable);
                        if (prefilled)
                        {
                            pReceiveFunction = InputInterface.GetFncSet(coupledKey, false);
                            mSndFnc = InputInterface.GetFncSet(mInputNr, false);
                        }
                        else
                        {
                            InputInterface.SetFncSet(mInputNr, false, mSndFnc, WorkspaceContext.Current.DoipTableManager.DoipTable);
                            InputInterface.SetFncSet(coupledKey, false, pReceiveFunction, WorkspaceContext.Current.DoipTableManager.DoipTable);
                        }

                        ((AURUS_OLED_Interface)InputInterface).mOledTable.getButton(mInputNr).SetCoupledLayout(mRcvFnc, mSndFnc, GetDeviceName(pSendFunction), GetOledIcon(pSendFunction), GetDevice(pSendFunction));
                        ((AURUS_OLED_Interface)InputInterface).mOledTable.getButton(coupledKey).SetCoupledLayout(pSendFunction, pReceiveFunction,  GetDeviceName(pSendFunction), GetOledIcon(pSendFunction), ((AURUS_OLED_Interface)InputInterface).mOledTable.getButton(mInputNr), GetDevice(pSendFunction));
                    }
                }
            }
            else
            {//not checked we want to uncouple
                ((AURUS_OLED_Interface)InputInterface).mOledTable.mPages[tbcAurusOLED.SelectedIndex].mButtons[mInputNr % 8].IsCoupled = OLEDButton.COUPLE_NONE;
                ((AURUS_OLED_Interface)InputInterface).mOledTable.mPages[tbcAurusOLED.SelectedIndex].mButtons[coupledKey % 8].IsCoupled = OLEDButton.COUPLE_NONE;
            }
            // Reached after a couple or an uncouple, but not after a rejected overwrite or an
            // early guard return. It redraws the options, function data and switch data from the
            // changed interface.
            SetButtonOptions();
            FillFunctionData();
            FillSwitchData(mInputNr);
        }

        private void txbInfo_Leave(object sender, EventArgs e)
        {
            // The comment is stored on the button of the current key, which is looked up again on
            // every leave. If no button exists for the key, the text is dropped.
            Button pButton = InputInterface.GetButtonForKey(mInputNr);
            if (pButton != null) pButton.Comment = inputDescription.txbDescription.Text;
        }

        private void txbEngraveBottom_Leave(object sender, EventArgs e)
        {
            // Stores the bottom engraving the same way, and does nothing when the key has no
            // button.
            Button pButton = InputInterface.GetButtonForKey(mInputNr);
            if (pButton != null) pButton.EngravingBottom = inputDescription.txbEngraveBottom.Text;

        }
        private void txbEngraveTop_Leave(object sender, EventArgs e)
        {
            // Stores the top engraving the same way, and does nothing when the key has no button.
            Button inputButton = InputInterface.GetButtonForKey(mInputNr);
            if (inputButton != null) inputButton.EngravingTop = inputDescription.txbEngraveTop.Text;
        }

        /// <summary>
        /// kort and lang drive the short and long function selectors. info hides the whole
        /// description panel, and engraving only matters while the panel is shown.
        /// </summary>
        private void SetButtonGroupBoxVisibility(bool kort, bool lang, bool info, bool engraving)
        {
            dualFncSelectorButton.ShowShort = kort;
            dualFncSelectorButton.ShowLong = lang;
            // The panel is only ever hidden here. When info is true, the panel's own visibility
            // stays as it was, and only the four engraving controls follow engraving.
            if (!info)
            {
                inputDescription.Visible = false;
            }
            else
            {
                inputDescription.txbEngraveTop.Visible = engraving;
                inputDescription.txbEngraveBottom.Visible = engraving;
                inputDescription.lblEngravingTop.Visible = engraving;
                inputDescription.lblEngravingBottom.Visible = engraving;
            }
        }
        /// <summary>
        /// Gets the next free reserved audiozone for the interface
        /// </summary>
        /// <param name="inputInterface">The interface where we want the reserved audiozone of</param>
        /// <returns>Returns a free load to create an load of audiozone type or -1 if failed</returns>
        /// <exception cref="Exception">Thrown when no range is reserved for the interface</exception>
        private short GetNextReservedAudioZoneLoad(InputInterface inputInterface)
        {
            // A start below 1 means no range was set for this interface, so this throws instead of
            // returning -1.
            if (inputInterface.AudZoneStart < 1) throw new Exception("No range reserved");
            // The next load follows directly after the zones already created: with AudZoneStart
            // 100 and three zones the candidate is 103. Deleted zones leave no gap that is reused.
            int intent = inputInterface.mAudZones.Count + inputInterface.AudZoneStart;
            // Capping at 4095 keeps the result within the short range of the return value.
            if (intent > 4095) return -1;
            //Check for an audio zone on this load
            int cNrKey = TTAudioZone.GenerateLookUpKey((byte)inputInterface.Address.CentralUnit, intent);
            if (WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.ContainsKey(cNrKey)) return -1;
            return (short)intent;
        }
    }
}
