using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using be.cyladex.prosoft.avsoft.avsoft.classes;
using be.cyladex.prosoft.avsoft.exceptions;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.irtable.irtable;
using be.cyladex.nbtbase.usercontrols;

namespace be.cyladex.prosoft.avsoft.avsoft
{
    public partial class FrmRcvCodeDetails : Form
    {
        /// <summary>
        /// Fills the name box, the sample text box and row 0 of dgvSampleCode from mRcvCode in two
        /// passes. The string pass sets each cell's Tag and colour, and the sample pass then
        /// overwrites the cell values. Row 0 must have at least as many cells as either pass
        /// indexes; an out-of-range cell throws, and the empty catch stops filling at that point.
        /// </summary>
        private void InitRecieveCodeSignatureAndSample()
        {
            try
            {
                txbSerialCodeName.Text = mRcvCode.GetStringDispName();
                if (mRcvCode.GetStringPart() != null)
                {
                    byte[] ret = mRcvCode.GetStringCodebytes();
                    // Encoding.ASCII decodes any byte above 127 as '?', so the text box is only a
                    // readable preview of the raw bytes.
                    txbSampleCode.Text = Encoding.ASCII.GetString(ret);

                    // The bound comes from GetStringLength() rather than ret.Length, so ret must
                    // hold at least that many bytes or the loop throws into the catch.
                    for (int i = 0; i < mRcvCode.GetStringLength(); i++)
                    {
                        // The cell becomes variable when the byte is 0xFF, 0xFE or 0xFC, and a
                        // fixed identifier otherwise. For example, 0x41 is tagged IDENTIFIER,
                        // while 0xFE shows "?" in VARColor.
                        if (!(ret[i] != 0xFF && ret[i] != 0xFE) || ret[i] == 0xFC)//empty positions will be put variable
                        {
                            dgvSampleCode.Rows[0].Cells[i].Tag = VARIABLE;
                            dgvSampleCode.Rows[0].Cells[i].Value = "?";
                            dgvSampleCode.Rows[0].Cells[i].Style.BackColor = VARColor;
                        }
                        else
                        {
                            dgvSampleCode.Rows[0].Cells[i].Tag = IDENTIFIER;
                            dgvSampleCode.Rows[0].Cells[i].Style.BackColor = FIXIDColor;
                            // For ASCII and IPASCII devices the identifier cell keeps its current
                            // value here; the sample pass below fills it in.
                            if (mDevice.mProtocolAsString != "ASCII" && mDevice.mProtocolAsString != "IPASCII")
                                dgvSampleCode.Rows[0].Cells[i].Value = HexToText(ret[i]);
                        }
                    }
                }

                if (mRcvCode.GetSamplePart() != null)
                {
                    CancelEvent = true;
                    byte[] code = mRcvCode.GetSampleCodebytes();
                    for (int i = 0; i < code.Length; i++)
                    {
                        // In the sample pass only 0xFF shows as "?". ASCII devices show the byte
                        // as a character, others as hex text; for example 0x41 gives 'A' or the
                        // hex form of 0x41.
                        if (code[i] == 0xFF)
                            dgvSampleCode.Rows[0].Cells[i].Value = "?";
                        else
                        {
                            if (mDevice.IsAsciiProtocol)
                                dgvSampleCode.Rows[0].Cells[i].Value = Convert.ToChar(code[i]);
                            else
                                dgvSampleCode.Rows[0].Cells[i].Value = HexToText(code[i]);
                        }
                    }
                    txbSampleCode.Text = Encoding.ASCII.GetString(code);
                    CancelEvent = false;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Loads one stored part into its field group, choosing the protocol kind from
        /// mPayloadEncoding. The two delimiter codings select DELIM and read the byte slots of
        /// part.Code. The single-possibility coding selects SINGLE. Any other encoding string is
        /// treated as a position, and the string itself becomes the position text. A null part
        /// leaves every field as it was.
        /// </summary>
        private void InitReceiveCode(ReceiveCodePart part, TTComboBox cmbProtocol, TextBox delim, TextBox endDelim, TextBox delimSkip, TextBox posSkip, TextBox max, TextBox posInCode, TTComboBox cmbSinglePos = null)
        {
            try
            {
                if (part != null)
                {
                    // Delimiter protocol
                    if (part.mPayloadEncoding == CODING_DELIM_RS232 || part.mPayloadEncoding == CODING_DELIM_IP)
                    {
                        cmbProtocol.SelectedKey = DELIM;
                        // The start delimiter has no 0xFF check; its byte goes straight to
                        // ShowDataOnForm.
                        delim.Text = ShowDataOnForm(part.Code[START_DELIMITER]);
                        if (part.Code[END_DELIMITER] == 0xFF)
                            endDelim.Text = "";
                        else
                            endDelim.Text = ShowDataOnForm(part.Code[END_DELIMITER]);
                        // A 0xFF slot shows the same "1" and "0" defaults that the protocol-change
                        // handlers write, so a part with unset slots looks like a freshly chosen
                        // delimiter setup.
                        if (part.Code[HOEVEELSTE_DELIMITER] == 0xFF)
                            delimSkip.Text = "1";
                        else
                            delimSkip.Text = part.Code[HOEVEELSTE_DELIMITER].ToString();
                        if (part.Code[NR_OF_SKIPS_AFTER_DELIMITER] == 0xFF)
                            posSkip.Text = "0";
                        else
                            posSkip.Text = part.Code[NR_OF_SKIPS_AFTER_DELIMITER].ToString();
                        // An empty max text corresponds to the 0xFF fallback that
                        // CreateCodeBytesWithDelimInfo passes to AsciiStringToByte for this slot.
                        if (part.Code[MAX_LEN_ASCII_STRING] == 0xFF)
                            max.Text = "";
                        else
                            max.Text = part.Code[MAX_LEN_ASCII_STRING].ToString();
                    }
                        // Single possibility protocols
                    else if (part.mPayloadEncoding == CODING_SINGLE_POSSIBILITY)
                    {
                        // Without a single-position combo this coding sets nothing, and the
                        // protocol combo keeps its old key.
                        if (cmbSinglePos == null) return;
                        cmbProtocol.SelectedKey = SINGLE;
                        // The option key is the byte stored at the DELIMITER_BYTES_CNT index of
                        // the code.
                        cmbSinglePos.SelectedKey = part.Code[DELIMITER_BYTES_CNT];
                    }
                        // Position protocol
                    else
                    {
                        cmbProtocol.SelectedKey = POS_REL;
                        // For position parts the encoding string is itself the value shown in the
                        // position box.
                        posInCode.Text = part.mPayloadEncoding;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Loads a display-line part. Line parts use the DISPLAY_CHARS_* kinds in place of POS_REL
        /// and SINGLE. Delimiter codings reuse InitReceiveCode with CharsFromPosition as its
        /// position box; that box is not written on the delimiter path.
        /// </summary>
        private void InitReceiveCodeForLine(ReceiveCodePart part, TTComboBox cmbProtocol, TextBox delim, TextBox endDelim, TextBox delimSkip, TextBox posSkip, TextBox max, TextBox CharsFromPosition)
        {
            try
            {
                if (part != null)
                {
                    //Line protocols differ from global
                    //Delimiter protocol
                    if (part.mPayloadEncoding == CODING_DELIM_RS232 || part.mPayloadEncoding == CODING_DELIM_IP)

                    {
                        // No single-position combo is passed, which is harmless because only
                        // delimiter codings reach this call.
                        InitReceiveCode(part, cmbProtocol, delim, endDelim, delimSkip, posSkip, max, CharsFromPosition);
                    }
                        // Single possibility protocol
                    else if (part.mPayloadEncoding == CODING_SINGLE_POSSIBILITY)
                    {
                        cmbLine2Protocol.SelectedKey = DISPLAY_CHARS_EXACTLY;
                        txbLine2CharsDisplayed.Text = Encoding.ASCII.GetString(part.Code);
                    }
                        // Position protocol
                    else
                    {
                        // Any encoding that is neither delimiter nor single possibility is read as
                        // the start position of the displayed characters.
                        cmbProtocol.SelectedKey = DISPLAY_CHARS_FROM_POS;
                        CharsFromPosition.Text = part.mPayloadEncoding;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        #region Events

        #region ComboBoxEvents

        #region ProtocolChangedEvents
        //Cause C# has problems with switching Index of combobox during events => Commitedchanged

        private void cmbZoneProtocol_SelectionChangeCommitted_1(object sender, EventArgs e)
        {
            //First init all the visual fields related to protocol
            ShowHideVisuals(Zonepart, cmbZoneProtocol.SelectedKey, grbZonePos, grbZoneDelim, grbZoneValues, grbZoneSinglePos, null, null);
            //Set the default values
            if (cmbZoneProtocol.SelectedKey == DELIM) //DELIMITER
            {
                // The defaults for a new delimiter setup are the first delimiter occurrence, no
                // skipped positions and the device's stop byte as end delimiter. These are the
                // same texts InitReceiveCode shows for 0xFF slots.
                txbZoneNrDelimSkip.Text = "1";
                txbZoneNrPosSkip.Text = "0";
                // The stop byte is decoded as one ASCII character, so a stop byte above 127
                // appears as '?'.
                txbZoneEndDelim.Text = System.Text.Encoding.ASCII.GetString(new byte[] { mDevice.mRecByteStop });
                // The Leave handler is called directly to re-run InterpretZonePart(false) for the
                // new protocol. ZoneEndDelim[0] is only refreshed when txbZoneEndDelim itself
                // fires Leave.
                txbMaxLenZone_Leave(sender, e);
            }
            else if (cmbZoneProtocol.SelectedKey == POS_REL) //POS
            {
                // A position choice writes no defaults and only reinterprets the part.
                txbMaxLenZone_Leave(sender, e);
            }

        }
        /// <summary>
        /// Uses the same order as the zone handler on the source fields: visibility first, then
        /// default texts, then a reinterpret through the max-length Leave handler.
        /// </summary>
        private void cmbSrcProtocol_SelectionChangeCommitted_1(object sender, EventArgs e)
        {
            //First init all the visual fields related to protocol
            ShowHideVisuals(Srcpart, cmbSrcProtocol.SelectedKey, grbSrcPos, grbSrcDelim, grbSrcValues, grbSrcSinglePos, null, null);
            //Set the default values
            if (cmbSrcProtocol.SelectedKey == DELIM) //DELIMITER
            {
                txbSrcNrDelimSkip.Text = "1";
                txbSrcNrPosSkip.Text = "0";
                txbSrcEndDelim.Text = System.Text.Encoding.ASCII.GetString(new byte[] { mDevice.mRecByteStop });
                txbMaxSrcLen_Leave(sender, e);
            }
            else if (cmbSrcProtocol.SelectedKey == POS_REL) //POS
            {
                txbMaxSrcLen_Leave(sender, e);
            }

        }
        /// <summary>
        /// Power has no values grid box, so null is passed for it. grbPwrFix serves as the
        /// single-possibility group and grbPowerConfig as the config group.
        /// </summary>
        private void cmbPwrProtocol_SelectionChangeCommitted_1(object sender, EventArgs e)
        {
            //First init all the visual fields related to protocol
            ShowHideVisuals(Pwrpart, cmbPwrProtocol.SelectedKey, grbPwrPos, grbPwrDelim, null, grbPwrFix, grbPowerConfig, null);
            //Set the default values
            if (cmbPwrProtocol.SelectedKey == DELIM) //DELIMITER
            {
                txbPwrNrDelimSkip.Text = "1";
                txbPwrNrPosSkip.Text = "0";
                txbPwrEndDelim.Text = System.Text.Encoding.ASCII.GetString(new byte[] { mDevice.mRecByteStop });
                txbMaxLenPwr_Leave(sender, e);
            }
            else if (cmbPwrProtocol.SelectedKey == POS_REL || (cmbPwrProtocol.SelectedKey == SINGLE)) //POS
            {
                txbMaxLenPwr_Leave(sender, e);
            }

        }
        /// <summary>
        /// Volume follows the power pattern, with grbVolFix and grbVolumeConfig in the fix and
        /// config slots.
        /// </summary>
        private void cmbVolProtocol_SelectionChangeCommitted_1(object sender, EventArgs e)
        {
            //First init all the visual fields related to protocol
            ShowHideVisuals(Volpart, cmbVolProtocol.SelectedKey, grbVolPosinCode, grbVolDelim, null, grbVolFix, grbVolumeConfig, null);
            //Set the default values
            if (cmbVolProtocol.SelectedKey == DELIM) //DELIMITER
            {
                txbVolNrDelimSkip.Text = "1";
                txbVolNrPosSkip.Text = "0";
                txbVolEndDelim.Text = System.Text.Encoding.ASCII.GetString(new byte[] { mDevice.mRecByteStop });
                txbMaxLenVol_Leave(sender, e);
            }
            else if (cmbVolProtocol.SelectedKey == POS_REL || cmbVolProtocol.SelectedKey == SINGLE) //POS
            {
                txbMaxLenVol_Leave(sender, e);
            }

        }

        /// <summary>
        /// Line tabs pass null for the values, fix and config groups and use their straight-forward
        /// group as the exact box. Only the position, delimiter and exact groups change on these
        /// tabs.
        /// </summary>
        private void cmbLine1Protocol_SelectionChangeCommitted_1(object sender, EventArgs e)
        {
            //First init all the visual fields related to protocol
            ShowHideVisuals(Line1part, cmbLine1Protocol.SelectedKey, grbLine1Pos, grbLine1Delim, null, null, null, grbLine1StraightForward);
            //Set the default values
            if (cmbLine1Protocol.SelectedKey == DELIM) //DELIMITER
            {
                txbLine1NrDelimSkip.Text = "1";
                txbLine1NrPosSkip.Text = "0";
                txbLine1EndCodeDelim.Text = System.Text.Encoding.ASCII.GetString(new byte[] { mDevice.mRecByteStop });
                txbMaxLenLine1_Leave(sender, e);
            }
            else if (cmbLine1Protocol.SelectedKey == DISPLAY_CHARS_FROM_POS || cmbLine1Protocol.SelectedKey == DISPLAY_CHARS_EXACTLY) //POS
            {
                txbMaxLenLine1_Leave(sender, e);
            }

        }
        private void cmbLine2Protocol_SelectionChangeCommitted(object sender, EventArgs e)
        {
            //First init all the visual fields related to protocol
            ShowHideVisuals(Line2part, cmbLine2Protocol.SelectedKey, grbLine2Pos, grbLine2Delim, null, null, null, grbLine2StraightForward);
            //Set the default values
            if (cmbLine2Protocol.SelectedKey == DELIM) //DELIMITER
            {
                txbLine2NrDelimSkip.Text = "1";
                txbLine2NrPosSkip.Text = "0";
                txbLine2EndCodeDelim.Text = System.Text.Encoding.ASCII.GetString(new byte[] { mDevice.mRecByteStop });
                txbMaxLenLine2_Leave(sender, e);
            }
            else if (cmbLine2Protocol.SelectedKey == DISPLAY_CHARS_FROM_POS || (cmbLine2Protocol.SelectedKey == DISPLAY_CHARS_EXACTLY)) //POS
            {
                txbMaxLenLine2_Leave(sender, e);
            }
        }

        /// <summary>
        /// Toggles a part's group boxes for a protocol key. Null boxes are skipped by
        /// ShowHideVisual, which is what allows each tab to pass only the groups it has. Keys with
        /// no matching branch change nothing. For example, DELIM shows the delimiter, values and
        /// config groups and hides the position and fix groups.
        /// </summary>
        private void ShowHideVisuals(ReceiveCodePart part, int protocol, GroupBox pos, GroupBox delim, GroupBox values, GroupBox fix, GroupBox config, GroupBox exact)
        {
            //NONE
            if (protocol == NOT_DEFINED)
            {
                if (part != null) part = null;
                ShowHideVisual(pos, false);
                ShowHideVisual(delim, false);
                ShowHideVisual(values, false);
                ShowHideVisual(config, false);
                ShowHideVisual(fix, false);
                ShowHideVisual(exact, false);
                ShowHideVisual(exact, false);
            }
                // DELIMITER && RS232/IP
            else if (protocol == DELIM)
            {
                ShowHideVisual(pos, false);
                ShowHideVisual(delim, true);
                ShowHideVisual(values, true);
                ShowHideVisual(config, true);
                ShowHideVisual(fix, false);
            }
            // POSITION
            if (protocol == POS_REL)
            {
                ShowHideVisual(pos, true);
                ShowHideVisual(delim, false);
                ShowHideVisual(values, true);
                ShowHideVisual(config, true);
                ShowHideVisual(fix, false);

            }
                // SINGLE POSSIBILITY
            else if (protocol == SINGLE)
            {
                // Single possibility hides everything except the fix group, which holds the option
                // combo.
                ShowHideVisual(pos, false);
                ShowHideVisual(delim, false);
                ShowHideVisual(config, false);
                ShowHideVisual(values, false);
                ShowHideVisual(fix, true);
            }

                // GLOBAL LINE1 AND 2
                // verwachtte letter na pos
            else if (protocol == DISPLAY_CHARS_FROM_POS)
            {

                // On line tabs the values, fix and config arguments are null, so only the
                // position, delimiter and exact groups matter for the two display kinds.
                ShowHideVisual(pos, true);
                ShowHideVisual(delim, false);
                ShowHideVisual(exact, false);
            }
                // volledige line waarbij verwachte line mag pos 0!
            else if (protocol == DISPLAY_CHARS_EXACTLY)
            {

                ShowHideVisual(pos, false);
                ShowHideVisual(delim, false);
                ShowHideVisual(exact, true);
            }
        }
        /// <summary>
        /// Accepting null lets one helper serve tabs whose layouts differ.
        /// </summary>
        private void ShowHideVisual(Control c, bool visible)
        {
            if (c != null) c.Visible = visible;
        }
        #endregion

        #endregion

        #region FormEvents
        /// ------------------------------ZONE----------------------------------
        private void tbpZone_Enter(object sender, EventArgs e)
        {
            // Every handler in this region ends by calling the matching Interpret*Part with false,
            // so entering a tab or leaving a field always rebuilds that part from the current
            // field values.
            InterpretZonePart(false);
        }
        private void tbpSrc_Enter(object sender, EventArgs e)
        {
            InterpretSrcPart(false);
        }
        private void tbpPwr_Enter(object sender, EventArgs e)
        {
            InterpretPwrPart(false);

        }
        private void tbpVol_Enter(object sender, EventArgs e)
        {
            InterpretVolPart(false);

        }

        private void tbpLine1_Enter(object sender, EventArgs e)
        {
            InterpretLine1Part(false);

        }
        private void tbpLine2_Enter(object sender, EventArgs e)
        {
            InterpretLine2Part(false);
        }
        private void txbZonePosinCode_Leave(object sender, EventArgs e)
        {
            InterpretZonePart(false);
        }

        private void txbZoneDelim_Leave(object sender, EventArgs e)
        {
            // Delimiter Leave handlers first store the parsed byte in slot 0 of the shared
            // delimiter array. An invalid entry stores 0xFF and clears the box. They then
            // reinterpret only when e is non-null, so a call with null EventArgs updates the byte
            // alone.
            ZoneBgnDelim[0] = ValidateInput(txbZoneDelim);
            if (e != null) InterpretZonePart(false);
        }
        private void txbZoneEndDelim_Leave(object sender, EventArgs e)
        {
            // End delimiters follow the same rule; a cleared box stores 0xFF, which
            // ShowCharsHighlightedForDelim reads as "run to the end of the sample".
            ZoneEndDelim[0] = ValidateInput(txbZoneEndDelim);
            if (e != null) InterpretZonePart(false);
        }

        private void txbZoneNrDelimSkip_Leave(object sender, EventArgs e)
        {
            InterpretZonePart(false);
        }
        private void txbZoneNrPosSkip_Leave(object sender, EventArgs e)
        {
            InterpretZonePart(false);
        }

        /// <summary>
        /// The protocol-change handlers call this one directly to reinterpret the zone part after
        /// they set their defaults.
        /// </summary>
        private void txbMaxLenZone_Leave(object sender, EventArgs e)
        {
            InterpretZonePart(false);
        }
        private void cmbZoneSinglePos_SelectionChangeCommitted(object sender, EventArgs e)
        {
            InterpretZonePart(false);
        }

        ///-----------------SOURCE-----------------
        private void txbSrcPosinCode_Leave(object sender, EventArgs e)
        {
            InterpretSrcPart(false);

        }
        private void txbSrcDelim_Leave(object sender, EventArgs e)
        {
            // Same store-then-reinterpret rule as the zone delimiters, writing into SrcBgnDelim
            // and SrcEndDelim.
            SrcBgnDelim[0] = ValidateInput(txbSrcDelim);
            if (e != null) InterpretSrcPart(false);
        }
        private void txbSrcEndDelim_Leave(object sender, EventArgs e)
        {
            SrcEndDelim[0] = ValidateInput(txbSrcEndDelim);
            if (e != null) InterpretSrcPart(false);
        }

        private void txbSrcNrDelimSkip_Leave(object sender, EventArgs e)
        {
            InterpretSrcPart(false);
        }
        private void txbSrcNrPosSkip_Leave(object sender, EventArgs e)
        {
            InterpretSrcPart(false);
        }

        private void txbMaxSrcLen_Leave(object sender, EventArgs e)
        {
            InterpretSrcPart(false);
        }
        private void cmbSrcSinglePos_SelectionChangeCommitted(object sender, EventArgs e)
        {
            InterpretSrcPart(false);
        }
        /// -----------------POWER-----------------
        private void txbPwrPosinCode_Leave(object sender, EventArgs e)
        {
            InterpretPwrPart(false);

        }
        private void txbPwrDelim_Leave(object sender, EventArgs e)
        {
            // Same rule again for the power delimiters.
            PwrBgnDelim[0] = ValidateInput(txbPwrDelim);
            if (e != null) InterpretPwrPart(false);
        }
        private void txbPwrEndDelim_Leave(object sender, EventArgs e)
        {
            PwrEndDelim[0] = ValidateInput(txbPwrEndDelim);
            if (e != null) InterpretPwrPart(false);
        }

        private void txbPwrNrDelimSkip_Leave(object sender, EventArgs e)
        {
            InterpretPwrPart(false);
        }
        private void txbPwrNrPosSkip_Leave(object sender, EventArgs e)
        {
            InterpretPwrPart(false);
        }

        private void txbMaxLenPwr_Leave(object sender, EventArgs e)
        {
            InterpretPwrPart(false);
        }
        /// <summary>
        /// For IPASCII the whole box text replaces PwrValON with its ASCII bytes, so "ON" becomes {
        /// 0x4F, 0x4E } and an empty box gives an empty array. Other protocols keep the array and
        /// set only byte 0 through ValidateInput. If sender is not a TextBox, the cast yields null,
        /// the access throws, and the value stays unchanged.
        /// </summary>
        private void txbPwrONVal_Leave(object sender, EventArgs e)
        {
            try
            {
                if (mDevice.mProtocolAsString == "IPASCII")
                    PwrValON = Encoding.ASCII.GetBytes((sender as TextBox).Text);
                else
                    PwrValON[0] = ValidateInput(txbPwrONVal);
            }
            catch (Exception ex)
            {
            }
            // The reinterpret runs even when the value assignment above threw, provided e is
            // non-null.
            if (e != null) InterpretPwrPart(false);
        }
        private void txbPwrOFFVal_Leave(object sender, EventArgs e)
        {
            try
            {
                // The OFF value follows the same IPASCII versus single-byte rule as the ON value.
                if (mDevice.mProtocolAsString == "IPASCII")
                    PwrValOFF = Encoding.ASCII.GetBytes((sender as TextBox).Text);
                else
                    PwrValOFF[0] = ValidateInput(txbPwrOFFVal);
            }
            catch (Exception ex)
            {
            }
            if (e != null) InterpretPwrPart(false);
        }
        private void cmbPwrValue_SelectionChangeCommitted(object sender, EventArgs e)
        {
            InterpretPwrPart(false);
        }

        ///-----------------VOLUME-----------------
        private void txbVolDelim_Leave(object sender, EventArgs e)
        {
            // Volume delimiters use the same store-then-reinterpret rule.
            VolBgnDelim[0] = ValidateInput(txbVolDelim);
            if (e != null) InterpretVolPart(false);
        }
        private void txbVolEndDelim_Leave(object sender, EventArgs e)
        {
            VolEndDelim[0] = ValidateInput(txbVolEndDelim);
            if (e != null) InterpretVolPart(false);
        }

        private void txbVolNrDelimSkip_Leave(object sender, EventArgs e)
        {
            InterpretVolPart(false);
        }
        private void txbVolNrPosSkip_Leave(object sender, EventArgs e)
        {
            InterpretVolPart(false);
        }

        private void txbVolPosinCode_Leave(object sender, EventArgs e)
        {
            InterpretVolPart(false);

        }
        private void txbMaxLenVol_Leave(object sender, EventArgs e)
        {
            InterpretVolPart(false);
        }
        private void cmbVolValue_SelectionChangeCommitted(object sender, EventArgs e)
        {
            InterpretVolPart(false);
        }

        // ---------------LINE1----------------------
        private void txbLine1Delim_Leave(object sender, EventArgs e)
        {
            Line1BgnDelim[0] = ValidateInput(txbLine1Delim);
            if (e != null) InterpretLine1Part(false);
        }
        private void txbLine1EndCodeDelim_Leave(object sender, EventArgs e)
        {
            Line1EndDelim[0] = ValidateInput(txbLine1EndCodeDelim);
            if (e != null) InterpretLine1Part(false);
        }

        private void txbLine1NrDelimSkip_Leave(object sender, EventArgs e)
        {
            InterpretLine1Part(false);
        }
        private void txbLine1NrPosSkip_Leave(object sender, EventArgs e)
        {
            InterpretLine1Part(false);
        }

        private void txbMaxLenLine1_Leave(object sender, EventArgs e)
        {
            InterpretLine1Part(false);
        }
        /// <summary>
        /// Both display-kind boxes of a line only trigger a reinterpret; they store no byte.
        /// </summary>
        private void txbLine1DisplayCharsFromPos_Leave(object sender, EventArgs e)
        {
            InterpretLine1Part(false);
        }
        private void txbLine1CharsDisplayed_Leave(object sender, EventArgs e)
        {
            InterpretLine1Part(false);
        }

        //-------------------LINE2-------------------

        private void txbLine2Delim_Leave(object sender, EventArgs e)
        {
            Line2BgnDelim[0] = ValidateInput(txbLine2Delim);
            if (e != null) InterpretLine2Part(false);
        }
        private void txbLine2EndCodeDelim_Leave(object sender, EventArgs e)
        {
            Line2EndDelim[0] = ValidateInput(txbLine2EndCodeDelim);
            if (e != null) InterpretLine2Part(false);
        }

        private void txbLine2NrDelimSkip_Leave(object sender, EventArgs e)
        {
            InterpretLine2Part(false);
        }
        private void txbLine2NrPosSkip_Leave(object sender, EventArgs e)
        {
            InterpretLine2Part(false);
        }

        private void txbMaxLenLine2_Leave(object sender, EventArgs e)
        {
            InterpretLine2Part(false);
        }
        private void txbLine2DisplayCharsFromPos_Leave(object sender, EventArgs e)
        {
            InterpretLine2Part(false);
        }
        private void txbLine2CharsDisplayed_Leave(object sender, EventArgs e)
        {
            InterpretLine2Part(false);
        }

        #endregion

        #endregion


        #region StoreTranslationData
        // textbox with ? means undefined value can be read as byte .
        // other values can't be converted to bytes

        private void ReadTranslationDataFromDatagrid(DataGridView dtgv, byte[][] values)
        {
            // Copies column 1 of every grid row into values[i]. IPASCII rows take the cell text's
            // full ASCII bytes. Other rows set only byte 0 through ValidateInput, which stores
            // 0xFF and clears the cell when the entry is invalid. values must have an entry for
            // each row, and for non-IPASCII an existing array in each entry.
            try
            {
                for (int i = 0; i < dtgv.Rows.Count; i++)
                {
                    if (mDevice.mProtocolAsString == "IPASCII")
                        values[i] = ValidateStringInput(dtgv.Rows[i].Cells[1]);
                    else
                        values[i][0] = ValidateInput(dtgv.Rows[i].Cells[1]);
                }
            }
            catch (InvalidTranslationDataException)
            {
                // Rethrows the translation exception as is, so it is not wrapped a second time by
                // the general catch below.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure, such as too few entries in values or a null inner array,
                // reaches the caller as InvalidTranslationDataException.
                throw new InvalidTranslationDataException();
            }
        }
        private void AddPartsToSerialRcvCode()
        {

            mRcvCode.AddSerialRcvCodePartToList(SignaturePart);
            mRcvCode.AddSerialRcvCodePartToList(SamplePart);
            mRcvCode.AddSerialRcvCodePartToList(Zonepart);
            mRcvCode.AddSerialRcvCodePartToList(Srcpart);
            mRcvCode.AddSerialRcvCodePartToList(Pwrpart);
            mRcvCode.AddSerialRcvCodePartToList(Volpart);
            mRcvCode.AddSerialRcvCodePartToList(Line1part);
            mRcvCode.AddSerialRcvCodePartToList(Line2part);
        }
        #endregion

        #region DisplayRCV

        /// <summary>
        /// Converts saved data to array for user to display
        /// Will check if data availeble in saved part
        /// </summary>
        /// <param name="count">Number of values needed</param>
        /// <param name="part">Saved data part</param>
        /// <returns></returns>
        private string[] ReadTranslationArray(int count, ReceiveCodePart part)
        {
            // A null part, or a protocol string outside the four handled here, returns null.
            // ShowSrcValues and ShowZoneValues then throw at value.Length, and their catches leave
            // the grids unchanged.
            if (part == null) return null;
            switch (mDevice.mProtocolAsString)
            {
                case "ASCII":
         
                    return (ReadAsciiTranslationArray(count, part.Code));

                case "IPASCII":
                    return (ReadIPAsciiTranslationArray(count, part.Code));


                case "IPHEX":
                    return (ReadIPHexTranslationArray(count, part.Code, part.mPayloadEncoding));

                case "HEX":
                    return (ReadHexTranslationArray(count, part.Code));
                default:
                    return null;


             }
        }
        ///Read IPAscii particular code
        /// each value noted by lenght -> unkown length
        /// -1 = none
        /// Unlike other values -1 value for lenght will be stored as 0
        ///
        private string[] ReadIPAsciiTranslationArray(int count, byte[] code)
        {
            // The IPASCII layout after DELIMITER_BYTES_CNT is a sequence of length-prefixed
            // strings. For example, the bytes 02 'O' 'N' 03 'O' 'F' 'F' followed by 00 give "ON",
            // "OFF" and "" for count 3.
            string[] returnValue = new string[count];
            int index = DELIMITER_BYTES_CNT; //lenght starts here
            int length;
            //Start loop
            for (int i = 0; i < count; i++)
            {
                try
                {
                    //Read length                        
                    length = code[index];
                    index++;
                    //Read string
                    if (length > 0)
                    {
                        byte[] str = new byte[length];
                        Array.Copy(code, index, str, 0, length);
                        returnValue[i] = Encoding.ASCII.GetString(str);
                    }
                    //Set next lenght index
                    else //Empty String
                    {
                        returnValue[i] = "";
                    }
                    // This skips past the string just read; for a zero length the index moves only
                    // past the length byte itself.
                    index += length;
                }
                catch (Exception ex)
                {
                    // A read past the end of code leaves that entry as "" rather than null, so
                    // callers always get count non-null strings.
                    if (returnValue[i] == null) returnValue[i] = "";
                }
            }
            return returnValue;
        }

        private string[] ReadIPHexTranslationArray(int count, byte[] code, string encoding)
        {
            // endArray grows by one each step while i also grows, so entries come from offsets
            // DELIMITER_BYTES_CNT + 1, + 3, + 5 and so on, each shown as hex. Entries the loop
            // does not reach stay null.
            int endArray = DELIMITER_BYTES_CNT;
            string[] returnValue = new string[count];
            for (int i = 0; i < code.Length - endArray && i < count; i++)
            {

                endArray += 1;
                returnValue[i] = HexCodec.ByteToHexString(code[i + endArray]);
            }
            return returnValue;
        }

        /// <summary>
        /// Hex and plain ASCII parts store a reverse table: the array index is the received byte,
        /// and a non-zero value at that index is the 1-based translation slot. For example,
        /// code[0x1A] = 2 sets entry 1 to the hex text of 0x1A. Slots that are never named stay
        /// null, and when two indexes name one slot the higher index wins.
        /// </summary>
        private string[] ReadHexTranslationArray(int count, byte[] code)
        {
            string[] returnValue = new string[count];
            for (int i = 0; i < code.Length; i++) //loop alle posities en kijk of waarde groter is dan 0
            {
                if (code[i] > 0)
                {
                    // Slot numbers above count are ignored, so they cannot write past the result
                    // array.
                    if (code[i] <= count) //soms data in receivecode die niet doorgestuurd werd
                    {
                        returnValue[code[i] - 1] = HexCodec.ByteToHexString((byte)i);
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Uses the same reverse table as the hex reader, but each result is the character whose
        /// code is the index; for example code[0x41] = 1 sets entry 0 to "A". Indexes above 127
        /// decode as "?".
        /// </summary>
        private string[] ReadAsciiTranslationArray(int count, byte[] code)
        {
            string[] returnValue = new string[count];
            for (int i = 0; i < code.Length; i++) //loop alle posities en kijk of waarde verschilt van 0
            {
                if (code[i] != 0x0)
                {
                    byte temp = code[i];
                    if (temp <= count) returnValue[temp - 1] = Encoding.ASCII.GetString(new byte[] { (byte)i });
                }
            }
            return returnValue;
        }
        private void ShowSrcValues()
        {
            try
            {
                // The source table always has 8 entries, so dgvSrcSignatures needs at least 8 rows
                // for every value to be written.
                string[] value = ReadTranslationArray(8, mRcvCode.GetSrcPart());
                for (int i = 0; i < value.Length; i++)
                    dgvSrcSignatures.Rows[i].Cells[1].Value = value[i];
            }
            catch (Exception ex)
            {
            }
        }
        private void ShowZoneValues()
        {
            try
            {
                //Only available for amplifier
                if (mDevice is SerialTypeAmplifier)
                {
                    // The zone table size comes from the amplifier's mZoneCount; other device
                    // types leave the zone grid untouched.
                    string[] value = ReadTranslationArray((mDevice as SerialTypeAmplifier).mZoneCount, mRcvCode.GetZonePart());
                    for (int i = 0; i < value.Length; i++)
                        dgvZoneSignatures.Rows[i].Cells[1].Value = value[i];
                }
            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        #region HelperFunctions

        #region Highlight

        /// <summary>
        /// Restores each sample cell's colour from its Tag. Any int tag other than IDENTIFIER or
        /// VARIABLE is reset to VARIABLE. Every Tag must be a boxed int: a null tag throws at the
        /// cast, and the catch ends the pass at that cell.
        /// </summary>
        private void RemoveHighlights()
        {
            try
            {
                for (int i = 0; i < dgvSampleCode.Rows[0].Cells.Count; i++) //rows[0] omdat maar een rij
                {
                    if ((int)dgvSampleCode.Rows[0].Cells[i].Tag == IDENTIFIER)
                        dgvSampleCode.Rows[0].Cells[i].Style.BackColor = FIXIDColor;
                    else if ((int)dgvSampleCode.Rows[0].Cells[i].Tag == VARIABLE)
                        dgvSampleCode.Rows[0].Cells[i].Style.BackColor = VARColor;
                    else if ((int)dgvSampleCode.Rows[0].Cells[i].Tag == IDENTIFIER)
                        dgvSampleCode.Rows[0].Cells[i].Style.BackColor = FIXIDColor;
                    else
                    {
                        dgvSampleCode.Rows[0].Cells[i].Tag = VARIABLE;
                        dgvSampleCode.Rows[0].Cells[i].Style.BackColor = VARColor;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Validate input
        //0xFF = not available / can never been byte / empty
        private byte ValidateInput(string input)
        {
            // Null or empty input returns 0xFF without checking the protocol.
            if (input == null || input.Length == 0) return 0xFF;
            else if (mDevice.IsAsciiProtocol) //ASCII protocol
            {

                // ASCII devices accept exactly one character from 33 to 126, so "A" gives 0x41,
                // while " ", "AB" and "é" give 0xFF. A character above 255 makes Convert.ToByte
                // throw, and that exception reaches the caller.
                if (input.Length == 1)
                {
                    if (Convert.ToByte(input[0]) > 32 && Convert.ToByte(input[0]) < 127)
                    {
                        byte[] bytes = Encoding.ASCII.GetBytes(input);
                        return bytes[0];
                    }
                }
            }
            else if (mDevice.IsHexProtocol) //HEX protocol
            {
                try
                {
                    // A hex text that decodes to 0xFF cannot be told apart from an invalid entry,
                    // because the overloads below clear the field on that value.
                    return HexCodec.HexStringToByte(input);
                }
                catch (InvalidCharacterException ex)
                {
                    //string not hex value > var  
                }
            }
            // This is also the result when the device is neither ASCII nor hex.
            return 0xFF;
        }

        //overloads that return correct value & if not valid correct textfield
        private byte ValidateInput(TextBox txb)
        {
            try
            {
                // A 0xFF result blanks the text box, so the user sees the entry was rejected.
                byte res = ValidateInput(txb.Text);
                if (res == 0xFF) txb.Text = "";
                return res;
            }
            catch (Exception ex)
            {
            }
            return 0xFF;
        }

        private byte ValidateInput(DataGridViewCell cell)
        {
            try
            {
                // A null cell value throws at ToString; the catch blanks the cell and the method
                // returns 0xFF.
                byte res = ValidateInput(cell.Value.ToString());
                if (res == 0xFF) cell.Value = "";
                return res;
            }
            catch (Exception ex)
            {
                if (cell != null) cell.Value = "";
            }
            return 0xFF;
        }

        //return ascii bytes of string value in cell
        private byte[] ValidateStringInput(DataGridViewCell cell)
        {
            try
            {
                // Unlike ValidateInput, any text is accepted at any length. A null value gives an
                // empty array rather than an exception.
                return Encoding.ASCII.GetBytes(cell.Value.ToString());
            }
            catch (Exception ex)
            {
            }
            return new byte[0];
        }
        #endregion

        #region ShowCharsHighlighted


        /// <summary>
        ///Show the chars that needs be translated as variable on screen in highlighted color
        /// </summary>
        /// <param name="code">codebytes of delimiter part</param>
        /// <param name="MakeVariables">TO make variables started via next button</param>
        private void ShowCharsHighlightedForDelim(byte[] code, bool MakeVariables)
        {
            // Builds a byte list from the sample row and works out the variable span from the
            // delimiter slots of code, then highlights or converts up to MAX_LEN_ASCII_STRING
            // cells of it. For example, cells A B ; 1 2 ; C with start ';', count 1, skip 0, end
            // ';' and max 0xFF give startpos 3 and endpos 4, so "1" and "2" are marked.
            try
            {
                int startpos = 0;
                int endpos = 0;

                // Clears the previous marking first, so only the span found now stays highlighted.
                RemoveHighlights();

                // Make list of all codebytes that can be use to search in codesample
                List<byte> lbyte = new List<byte>();
                for (int i = 0; i < dgvSampleCode.Rows[0].Cells.Count; i++)
                {
                    if (dgvSampleCode.Rows[0].Cells[i].Value == null || dgvSampleCode.Rows[0].Cells[i].Value.ToString() == "")
                    {
                        // The list stops at the first empty cell, so later cells are never
                        // searched or highlighted.
                        break;
                    }

                    // "?" cells enter the list as 0xFF. ASCII cells use the byte of their first
                    // character, and hex cells are parsed with 0xFF as the fallback.
                    if (dgvSampleCode.Rows[0].Cells[i].Value.ToString() == "?")
                        lbyte.Add(0xFF);
                    else if (mDevice.IsAsciiProtocol)
                        lbyte.Add(Convert.ToByte((dgvSampleCode.Rows[0].Cells[i].Value.ToString())[0]));
                    else
                        lbyte.Add(HexCodec.HexStringToByte(dgvSampleCode.Rows[0].Cells[i].Value.ToString(), 0xFF));
                }

                // Start
                //the first char of the variable is skip postions (ipv delimskip) after the first delim
                    try
                    {
                        // FindDelimPos returns the index of the chosen delimiter occurrence. The
                        // skip count is added unless it is 0xFF, and the +1 moves to the first
                        // byte after the delimiter.
                        startpos = FindDelimPos(lbyte, code[START_DELIMITER], code[HOEVEELSTE_DELIMITER]);
                        if (!(code[NR_OF_SKIPS_AFTER_DELIMITER] == 0xFF))
                            startpos += code[NR_OF_SKIPS_AFTER_DELIMITER];
                        startpos += 1;
                        //Find first position after delimiter
                        //not really necessary but shows the user what is variable and what not
                    }
                    catch (InvalidDelimiterDataException ex)
                    {
                        // An unset start delimiter, or one that is not found, returns before
                        // anything is highlighted; the marks were already cleared above.
                        return; // Make no Variables.
                    }        
                // End
                // the chars af the end are variable on the maxlength specified
                if (code[END_DELIMITER] == 0xFF)
                    endpos = -1;//Take the whole string when max is -1 or size have been reached
                else
                    endpos = lbyte.IndexOf(code[END_DELIMITER], startpos);//Search delimiter after startpos
                // No end delimiter in the slot or in the data means the span runs to the last
                // listed byte; endpos is then made inclusive by the decrement.
                if (endpos == -1)
                    endpos = lbyte.Count;
				
                endpos -= 1;

                // When the end delimiter directly follows the start position, endpos falls below
                // startpos and nothing is marked.
                if ((endpos - startpos) < 0) return;//Max length cannot be 0 => error in data

                // Both the inclusive end and the max-length byte limit the loop. A max of 0 marks
                // nothing, and 0xFF allows up to 255 cells.
                for (int i = startpos; (i <= endpos) && (i - startpos) < code[MAX_LEN_ASCII_STRING]; i++)
                    ShowCellHiglighted(i, MakeVariables);
            }
            catch (Exception ex)
            {
            }

        }
        //Get position of delim with count n
        private int FindDelimPos(List<byte> data, byte delimChar, int delimCount)
        {
            // Counts matches of delimChar from 1 and returns the index of match number delimCount;
            // a count of 0xFF is treated as 1. For example, in ; x ; with count 2 the result is 2.
            // A count of 0, or fewer matches than requested, throws InvalidDelimiterDataException.
            if (delimChar == 0xFF) throw new InvalidDelimiterDataException(); //If delimiter not specified no position can be calculated
            if (delimCount == 0xFF) delimCount = 1;
            int count = 1;
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i] == delimChar)
                {
                    if (count == delimCount) return i;
                    count++;
                }
            }
            //Delimiter not found
            throw new InvalidDelimiterDataException();
        }

        //Highlight on special position.
        private void ShowCharHighlightedOnPosition(string pos, bool MakeVariables)
        {
            // Clears the marks first. A non-numeric position then throws in Convert.ToInt32 and is
            // swallowed, leaving no cell marked.
            RemoveHighlights();
            try
            {
                // Position "0" gives index -1, and ShowCellHiglighted swallows the failed cell
                // access.
                ShowCellHiglighted(Convert.ToInt32(pos) - 1, MakeVariables); //pos starts at 1 - index starts at 0
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Highlight unlimited chars starting on position
        /// Used for line codes (Displayed on line(s) of displaytext)
        /// </summary>
        /// <param name="startpos">Position where the highligthinf starts</param>
        /// <param name="MakeVariables">TO make variables started via next button</param>
        private void ShowCharsHighlightedFromPosition(string startpos, bool MakeVariables)
        {
            RemoveHighlights();
            try
            {
                // Marks every cell from the 1-based position to the end of the row; for example
                // "3" covers indexes 2 through Count - 1.
                for (int i = Convert.ToInt32(startpos) - 1; i < dgvSampleCode.Rows[0].Cells.Count; i++)
                    ShowCellHiglighted(i, MakeVariables);
            }
            catch (Exception ex)
            {
            }
        }

        //Fill a single field to a color
        private void ShowCellHiglighted(int index, bool MakeVariables)
        {
            //Highlight chars that are variable (if needed) 
            try
            {
                // Without MakeVariables the cell is only coloured yellow. With it, only cells
                // tagged IDENTIFIER change: they are retagged VARIABLE, and VariablesCreated is
                // set so the form knows variables were made.
                if (MakeVariables)
                {
                    if ((int)dgvSampleCode.Rows[0].Cells[index].Tag == IDENTIFIER) //If tag is fixed , set variable
                    {
                        VariablesCreated = true;
                        dgvSampleCode.Rows[0].Cells[index].Tag = VARIABLE;
                        dgvSampleCode.Rows[0].Cells[index].Style.BackColor = FIXIDColor;
                    }
                }
                else dgvSampleCode.Rows[0].Cells[index].Style.BackColor = Color.Yellow; //highlight
            }
            catch (Exception ex)
            {
            }
        }

        //Create codebytes With delimiter structure
        private byte[] CreateCodeBytesWithDelimInfo(int length, byte delim, string delimCount, byte endDelim, byte AsciiOther, byte direct, string PosSkip, string maxLen)
        {
            // Builds a delimiter-style code array. length must be larger than every slot constant
            // used here and larger than 9. The text fields are converted by AsciiStringToByte with
            // 1, 0 and 0xFF as its second argument; these are the values InitReceiveCode and
            // FindDelimPos treat as defaults for those slots.
            byte[] code = new byte[length];
            code[MIN_POS_IN_MSG] = 0;
            code[MAX_POS_IN_MSG] = 0xFF;
            code[START_DELIMITER] = delim;
            code[HOEVEELSTE_DELIMITER] = HexCodec.AsciiStringToByte(delimCount, 1);
            code[END_DELIMITER] = endDelim;
            code[ASCII_OR_OTHER] = AsciiOther;
            code[VALUE_OR_TRANSLATION_ARRAY] = direct;
            code[NR_OF_SKIPS_AFTER_DELIMITER] = HexCodec.AsciiStringToByte(PosSkip, 0);
            code[MAX_LEN_ASCII_STRING] = HexCodec.AsciiStringToByte(maxLen, 0xFF);
            code[9] = 0;
            return code;
        }
        #endregion


        #endregion
    }
}
