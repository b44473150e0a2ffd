/*
 * Moves receive-code settings between the device's stored receive code (mRcvCode) and the form's
 * controls, in both directions. InitZoneAndSourceValues sizes the zone and source translation
 * grids and their per-row byte arrays, then fills in default names and codes. InitReceiveCode
 * copies every part of mRcvCode into the matching controls. The Interpret methods go the other
 * way: each reads its controls and builds a ReceiveCodePart into SignaturePart, SamplePart,
 * Zonepart, Srcpart, Pwrpart or Volpart. ZoneNrSignat and SrcNrSignat are shared by the grids and
 * the Interpret methods, so InitZoneAndSourceValues must run before InterpretZonePart or
 * InterpretSrcPart, and the byte layouts written here are the ones InitReceiveCode reads back.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using be.cyladex.irtable.irtable;
using be.cyladex.prosoft.avsoft.avsoft.classes;
using be.cyladex.prosoft.avsoft.exceptions;
using be.cyladex.nbtbase.classes;
using be.cyladex.irtable.irtable.serialtype;
namespace be.cyladex.prosoft.avsoft.avsoft
{
    public partial class FrmRcvCodeDetails : Form
    {
        /// <summary>
        /// Creates the translation rows and one byte array per row, then fills defaults; it has no
        /// catch of its own, unlike the other methods here.
        /// </summary>
        private void InitZoneAndSourceValues()
        {

            // The source grid always gets eight rows, matching the fixed loop of eight in
            // FillDefaultTranslationSettings.
            dgvSrcSignatures.Rows.Add(8);
            // The array is sized from the grid's row count after the rows are added, so
            // SrcNrSignat[i] lines up with grid row i; each entry starts as a one-byte placeholder
            // that ReadTranslationDataFromDatagrid replaces later.
            SrcNrSignat = new byte[dgvSrcSignatures.Rows.Count][];
            for (int i = 0; i < dgvSrcSignatures.Rows.Count; i++)
            {
                SrcNrSignat[i] = new byte[1];
            }

            // Zone rows and ZoneNrSignat are only created for amplifiers; for other devices
            // ZoneNrSignat is not assigned here.
            if (mDevice is SerialTypeAmplifier)
            {
                // The zero check skips Rows.Add when there are no zones, because
                // DataGridViewRowCollection.Add(int) needs a count of at least one.
                if (((SerialTypeAmplifier)mDevice).mZoneCount != 0)
                    dgvZoneSignatures.Rows.Add(((SerialTypeAmplifier)mDevice).mZoneCount);
                ZoneNrSignat = new byte[dgvZoneSignatures.Rows.Count][];
                for (int i = 0; i < dgvZoneSignatures.Rows.Count; i++)
                    ZoneNrSignat[i] = new byte[1];
            }
            FillDefaultTranslationSettings();
        }

        /// <summary>
        /// Writes a display name into column 0 and a 1-based numeric code string into column 1 of
        /// each zone and source row, and fills the single-value combo boxes; any exception is
        /// caught, so the grids can be left only partly filled.
        /// </summary>
        private void FillDefaultTranslationSettings()
        {
            try
            {
                if (mDevice is SerialTypeAmplifier)
                {
                    // Zone i gets the name "Zone i+1" and the code "i+1", while its combo entry
                    // uses the 0-based key i; for example, the third zone shows "Zone 3" with code
                    // "3" and combo key 2.
                    for (int i = 0; i < ((SerialTypeAmplifier)mDevice).mZoneCount; i++)
                    {
                        dgvZoneSignatures.Rows[i].Cells[0].Value = "Zone " + (i + 1);
                        cmbZoneSinglePos.AddItem(new CmbObject(i, "Zone " + (i + 1)));
                        dgvZoneSignatures.Rows[i].Cells[1].Value = (i + 1).ToString();
                    }
                }
                // The loop is fixed at eight, the number of source rows added in
                // InitZoneAndSourceValues; amplifier inputs are looked up by 1-based key.
                for (int i = 0; i < 8; i++)
                {
                    if (mDevice is SerialTypeAmplifier && ((SerialTypeAmplifier)mDevice).GetInputs().ContainsKey(i + 1))
                    {
                        string value = ((SerialTypeAmplifier)mDevice).GetInputs()[i + 1].ToString();
                        // A named input with an empty name shows its number (stored as an int, not
                        // a string) and gets no entry in cmbSrcSinglePos, so that combo can have
                        // fewer than eight entries.
                        if (value == "")
                            dgvSrcSignatures.Rows[i].Cells[0].Value = (i + 1);
                        else
                        {
                            dgvSrcSignatures.Rows[i].Cells[0].Value = value;
                            cmbSrcSinglePos.AddItem(new CmbObject(i, value));
                        }
                        // Column 1 holds the default code for each source, the 1-based index as
                        // text, whatever name is shown.
                        dgvSrcSignatures.Rows[i].Cells[1].Value = (i + 1).ToString();
                    }
                    else
                    {
                        dgvSrcSignatures.Rows[i].Cells[0].Value = (i + 1).ToString();
                        dgvSrcSignatures.Rows[i].Cells[1].Value = (i + 1).ToString();
                    }
                }
                // Power combo keys are 1 for ON and 0 for OFF; InterpretPwrPart casts the selected
                // key directly into the power code byte.
                cmbPowerValue.AddItem(new CmbObject(1, RmText.GetString("ON")));
                cmbPowerValue.AddItem(new CmbObject(0, RmText.GetString("OFF")));
            }
            catch (Exception ex)
            {
            }
        }

        private void InitReceiveCode()
        {
            byte[] code = new byte[1];
            // The signature and sample are loaded first, before the per-part controls that refer
            // to positions in the sample.
            InitRecieveCodeSignatureAndSample();

            // The shared overload fills the protocol, delimiter, skip, length and position
            // controls of one part and takes the part's value combo; Show*Values then shows the
            // translation values.
            InitReceiveCode(mRcvCode.GetZonePart(), cmbZoneProtocol, txbZoneDelim, txbZoneEndDelim, txbZoneNrDelimSkip, txbZoneNrPosSkip, txbMaxLenZone, txbZonePosinCode, cmbZoneSinglePos);

            ShowZoneValues();

            InitReceiveCode(mRcvCode.GetSrcPart(), cmbSrcProtocol, txbSrcDelim, txbSrcEndDelim, txbSrcNrDelimSkip, txbSrcNrPosSkip, txbMaxSrcLen, txbSrcPosinCode, cmbSrcSinglePos);

            ShowSrcValues();

            // Power passes cmbPowerValue as its value combo; the block after this restores the OFF
            // and ON values from the power code bytes.
            InitReceiveCode(mRcvCode.GetPwrPart(), cmbPwrProtocol, txbPwrDelim, txbPwrEndDelim, txbPwrNrDelimSkip, txbPwrNrPosSkip, txbMaxLenPwr, txbPwrPosinCode, cmbPowerValue);
            try
            {
                if (mRcvCode.GetPwrPart() != null)
                {
                    // The single-value form is chosen only when both the part's reported payload
                    // encoding and its own mPayloadEncoding match these two constants; then the
                    // first code byte picks OFF (0) or ON (any other value).
                    if (mRcvCode.GetPwrPayloadEncoding() == CODING_SINGLE_POSSIBILITY && mRcvCode.GetPwrPart().mPayloadEncoding == CODING_DELIM_RS232)
                    {
                        cmbPwrProtocol.SelectedKey = SINGLE;
                        if (mRcvCode.GetPwrCodebytes()[0] == 0)
                            cmbPowerValue.SelectedKey = 0;
                        else
                            cmbPowerValue.SelectedKey = 1;
                    }
                    else if (mRcvCode.GetPwrPayloadEncoding() == CODING_DELIM_IP)
                    {
                        // Non-IPASCII delimited power codes hold one OFF byte at
                        // DELIMITER_BYTES_CNT and one ON byte at 11, the layout InterpretPwrPart
                        // writes for IPHEX.
                        if (mDevice.mProtocolAsString != "IPASCII")
                        {
                            txbPwrOFFVal.Text = ShowDataOnForm(mRcvCode.GetPwrCodebytes()[DELIMITER_BYTES_CNT]);
                            txbPwrONVal.Text = ShowDataOnForm(mRcvCode.GetPwrCodebytes()[11]);
                        }
                        else
                        {
                            // IPASCII stores length-prefixed OFF and ON strings, so both are
                            // decoded together as a two-entry array, OFF first.
                            string[] hex = ReadIPAsciiTranslationArray(2, mRcvCode.GetPwrCodebytes());
                            txbPwrOFFVal.Text = hex[0];
                            txbPwrONVal.Text = hex[1];
                        }
                    }
                    else
                    {
                        // For RS232 the power code bytes are a translation table indexed by
                        // received value: the index holding 1 is shown as ON and the first index
                        // holding 0 as OFF.
                        if (mDevice.CarrierType == CarrierType.RS232)
                        {
                            bool isSet = false;
                            // Tracing [1, 0, 0]: index 0 holds 1 so ON shows 0; index 1 is the
                            // first 0 so OFF shows 1; index 2 is another 0, so OFF is overwritten
                            // with 0. A later 1 also replaces an earlier ON.
                            for (byte i = 0; i < mRcvCode.GetPwrLength(); i++)
                            {
                                if (mRcvCode.GetPwrCodebytes()[i] == 1)
                                {
                                    txbPwrONVal.Text = ShowDataOnForm(i);
                                }
                                else if (mRcvCode.GetPwrCodebytes()[i] == 0)
                                {
                                    if (!isSet)
                                    {
                                        txbPwrOFFVal.Text = ShowDataOnForm(i);
                                        isSet = true;
                                    }
                                    else if (isSet)
                                        txbPwrOFFVal.Text = ShowDataOnForm(0);
                                }
                            }
                        }
                        else
                        {
                            // Other encodings keep OFF in code byte 0 and ON in code byte 1.
                            txbPwrOFFVal.Text = ShowDataOnForm(mRcvCode.GetPwrCodebytes()[0]);
                            txbPwrONVal.Text = ShowDataOnForm(mRcvCode.GetPwrCodebytes()[1]);
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }


            // Volume has no value combo; its min and max text boxes are filled by the block after
            // this.
            InitReceiveCode(mRcvCode.GetVolPart(), cmbVolProtocol, txbVolDelim, txbVolEndDelim, txbVolNrDelimSkip, txbVolNrPosSkip, txbMaxLenVol, txbVolPosinCode, null);
            try
            {
                // These defaults stay when there is no volume part, when no branch below writes
                // them, or when reading the code bytes throws.
                txbVolMinValue.Text = "0";
                txbVolMaxValue.Text = "100";
                if (mRcvCode.GetVolPart() != null)
                {
                    // The single-value code byte maps 0 to combo index 1 and any other value to
                    // index 0, the reverse of the SINGLE case in InterpretVolPart, which writes
                    // 100 for index 0 and 0 otherwise.
                    if (mRcvCode.GetVolPayloadEncoding() == CODING_SINGLE_POSSIBILITY)
                    {
                        cmbVolProtocol.SelectedKey = SINGLE;
                        if (mRcvCode.GetVolCodebytes()[0] == 0)
                            cmbVolValue.SelectedIndex = 1;
                        else
                            cmbVolValue.SelectedIndex = 0;
                    }
                    else if (mRcvCode.GetVolPayloadEncoding() == CODING_DELIM_IP)
                    {
                        // A byte of 8 at DELIMITER_BYTES_CNT, the size of the two 4-byte floats,
                        // marks a min/max pair; min is read at offset 11 and max at offset 15, in
                        // the machine's byte order.
                        if (mRcvCode.GetVolCodebytes()[DELIMITER_BYTES_CNT] == 0x08)
                        {
                            // The "R" format writes the float so it parses back to the same value.
                            double value = BitConverter.ToSingle(mRcvCode.GetVolCodebytes(), 11);
                            txbVolMinValue.Text = value.ToString("R");
                            value = BitConverter.ToSingle(mRcvCode.GetVolCodebytes(), 15);
                            txbVolMaxValue.Text = value.ToString("R");
                        }
                    }
                    else if (mRcvCode.GetVolPayloadEncoding() == CODING_DELIM_RS232)
                    {
                        // RS232 delimited volume codes are a translation table after the header;
                        // the helper derives min and max from the table's direction.
                        DisplayRS232MinMaxVolumes(mRcvCode.GetVolCodebytes(), DELIMITER_BYTES_CNT);
                    }
                    else
                    {
                        // IPHEX uses the same float min/max layout as the delimited IP case above.
                        if (mDevice.mProtocolAsString == "IPHEX")
                        {
                            if (mRcvCode.GetVolCodebytes()[DELIMITER_BYTES_CNT] == 0x08)
                            {
                                float value = BitConverter.ToSingle(mRcvCode.GetVolCodebytes(), 11);
                                txbVolMinValue.Text = value.ToString("R");
                                value = BitConverter.ToSingle(mRcvCode.GetVolCodebytes(), 15);
                                txbVolMaxValue.Text = value.ToString("R");
                            }
                        }
                        else
                        {
                            // Otherwise the table's direction picks the display: when the first
                            // table byte is below the last byte, min is 0 and max is the table
                            // length; otherwise they are swapped. Each pass of the loop repeats
                            // the same comparison, so an empty code leaves the defaults.
                            int maxValue = 0;
                            for (int i = 0; i < mRcvCode.GetVolCodebytes().Length; i++)
                            {
                                // For example, a table of 101 bytes after the header that rises
                                // from 0 to 100 shows min 0 and max 101.
                                if (mRcvCode.GetVolCodebytes()[DELIMITER_BYTES_CNT] < mRcvCode.GetVolCodebytes()[mRcvCode.GetVolCodebytes().Length - 1])
                                {
                                    maxValue = mRcvCode.GetVolCodebytes().Length - DELIMITER_BYTES_CNT;
                                    txbVolMinValue.Text = "0";
                                    txbVolMaxValue.Text = maxValue.ToString();
                                }
                                else
                                {
                                    maxValue = mRcvCode.GetVolCodebytes().Length - DELIMITER_BYTES_CNT;
                                    txbVolMinValue.Text = maxValue.ToString();
                                    txbVolMaxValue.Text = "0";
                                }
                            }

                        }
                    }
                }

            }
            catch (Exception e)
            {
            }

            // The two display lines use their own loader, which takes a display-from-position box
            // instead of a value combo.
            InitReceiveCodeForLine(mRcvCode.GetLine1Part(), cmbLine1Protocol, txbLine1Delim, txbLine1EndCodeDelim, txbLine1NrDelimSkip, txbLine1NrPosSkip, txbMaxLenLine1, txbLine1DisplayCharsFromPos);
            InitReceiveCodeForLine(mRcvCode.GetLine2Part(), cmbLine2Protocol, txbLine2Delim, txbLine2EndCodeDelim, txbLine2NrDelimSkip, txbLine2NrPosSkip, txbMaxLenLine2, txbLine2DisplayCharsFromPos);
        }

        /// <summary>
        /// Finds the first table entry after startpos that is not 0xFF, then sets min and max as
        /// offsets into the table, ordered by whether the table rises or falls; if every entry is
        /// 0xFF, min stays at startpos.
        /// </summary>
        private void DisplayRS232MinMaxVolumes(byte[] code, int startpos)
        {
            int min = startpos;

            // The scan bound is the stored volume code's length, which equals code.Length at the
            // one call site in InitReceiveCode.
            for (int i = startpos; i < mRcvCode.GetVolCodebytes().Length; i++)
            {
                if (code[i] != 0xFF)
                {
                    min = i;
                    break;
                }
            }

            // Example with startpos 10, a code of 111 bytes, 0xFF at 10 to 14, 0 at 15 and 100 at
            // the last byte: min is index 15, so min shows 5 and max shows 100; a falling table
            // swaps the two.
            if (code[min] < code[code.Length - 1])
            {
                txbVolMinValue.Text = (min - startpos).ToString() ?? "";
                txbVolMaxValue.Text = (code.Length - startpos - 1).ToString() ?? "";
            }
            else
            {
                txbVolMinValue.Text = (code.Length - startpos - 1).ToString() ?? "";
                txbVolMaxValue.Text = (min - startpos).ToString() ?? "";
            }

        }

        /// <summary>
        /// Converts one byte to its hex text through HexCodec.
        /// </summary>
        private string HexToText(byte x)
        {
            return HexCodec.ByteToHexString(x);
        }


        /// <summary>
        /// Builds SamplePart from the first row of dgvSampleCode and SignaturePart from the same
        /// bytes with every VARIABLE-tagged cell replaced by a wildcard byte; exceptions are
        /// caught, and SamplePart is assigned before SignaturePart, so a failure in between changes
        /// only SamplePart.
        /// </summary>
        private void InterpretSignatureSamplePart()
        {
            try
            {
                // Runs the grid's Leave handler first so a cell still being edited is included.
                dgvSampleCode_Leave(dgvSampleCode, null);
                byte[] signatureBytes, sampleBytes;
                byte[] byteArray = new byte[1];
                byte[] colB = new byte[1];
                colB[0] = 0xff;
			    
		        int columnCounter = 0;
                // Counts only the leading run of cells that have a value, non-empty text and a
                // tag; the first gap ends the sample, and later cells are ignored.
                for (int i = 0; i < dgvSampleCode.Rows[0].Cells.Count; i++)
                {
                    if (dgvSampleCode.Rows[0].Cells[i] == null) { break; }
                    if (dgvSampleCode.Rows[0].Cells[i].Value == null) { break; }
                    if (dgvSampleCode.Rows[0].Cells[i].Value.ToString() == "") { break; }
                    if (dgvSampleCode.Rows[0].Cells[i].Tag == null) { break; }
                    columnCounter++;
				}
                // More than 200 cells leaves both parts unchanged.
                if (columnCounter > 200) return;
				// An empty sample gives both parts a one-byte code of 0xFF.
				if  (columnCounter == 0) 
				{
					SignaturePart = new ReceiveCodePart("STRING", txbSerialCodeName.Text, mDevice.mProtocolAsString, "0", "END", "0", "0", "0", "0", "0", 1, colB);
					SamplePart = new ReceiveCodePart("SAMPLE", txbSerialCodeName.Text, mDevice.mProtocolAsString, "0", "END", "0", "0", "0", "0", "0", 1, colB);
				}
				else
				{
		        	signatureBytes = new byte[columnCounter];
		        	sampleBytes = new byte[columnCounter];
		            for (int i = 0; i < columnCounter; i++)
		            {
                        // ASCII protocols store the first ASCII byte of each cell's text;
                        // Encoding.ASCII turns characters outside ASCII into '?'.
                        if (mDevice.IsAsciiProtocol)
                        {
                            // Only a "?" tagged VARIABLE becomes 0xFF; a literal "?" not tagged
                            // VARIABLE is stored as its ASCII byte.
                            if (dgvSampleCode.Rows[0].Cells[i].Value.ToString() == "?" && (int)dgvSampleCode.Rows[0].Cells[i].Tag == VARIABLE)
                            {
                                sampleBytes[i] = 0xFF;
                            }
                            else
                            {
                                byteArray = System.Text.Encoding.ASCII.GetBytes(dgvSampleCode.Rows[0].Cells[i].Value.ToString());
                                sampleBytes[i] = byteArray[0];
                            }
                        }
                        else
                        {
                            // Hex protocols treat any "?" as 0xFF whatever its tag, and pass 0xFF
                            // as the second argument when parsing the hex text.
                            if (dgvSampleCode.Rows[0].Cells[i].Value.ToString() == "?" )
                            {
                                sampleBytes[i] = 0xFF;
                            }
                            else
                            {
                                sampleBytes[i] = HexCodec.HexStringToByte(dgvSampleCode.Rows[0].Cells[i].Value.ToString(), 0xFF);
                            }
                        }
					}
		            
		            // The sample keeps the bytes exactly as typed, including 0xFF at variable
		            // positions.
		            SamplePart = new ReceiveCodePart("SAMPLE", txbSerialCodeName.Text, mDevice.mProtocolAsString, "0", "END", "0", "0", "0", "0", "0", sampleBytes.Length, sampleBytes);	            
		
		            // The signature starts as a copy of the sample; only positions tagged VARIABLE
		            // change, and the (int) cast on Tag throws if a tag is not an int.
		            for (int i = 0; i < columnCounter; i++)
		            {
		                signatureBytes[i] = sampleBytes[i];
		                if ((int)dgvSampleCode.Rows[0].Cells[i].Tag == VARIABLE)
		                {
                            // RS232 and IPHEX mark variable positions with 0xFF, while IPASCII
                            // uses 0xFE; for example, IPASCII cells "A", "?" (VARIABLE), "B" give
                            // sample 41 FF 42 and signature 41 FE 42.
                            if (mDevice.CarrierType == CarrierType.RS232) signatureBytes[i] = 0xFF;
                            else
                            {
                                if(mDevice.mProtocolAsString == "IPASCII") signatureBytes[i] = 0xFE;
                                else signatureBytes[i] = 0xFF;
                            }
		                }
		            }
		
		            SignaturePart = new ReceiveCodePart("STRING", txbSerialCodeName.Text, mDevice.mProtocolAsString, "0", "END", "0", "0", "0", "0", "0", signatureBytes.Length, signatureBytes);
				}	
            }
            catch (Exception e){
            }
        }
        /// <summary>
        /// Rebuilds Zonepart from the zone controls and ZoneNrSignat; NOT_DEFINED clears Zonepart,
        /// an early return or a caught exception keeps the previous one, and MakeVariables is only
        /// passed to the highlight helpers.
        /// </summary>
        private void InterpretZonePart(bool MakeVariables = false)
        {
            try
            {
                // Old highlights are cleared before this part's positions are highlighted again.
                RemoveHighlights();
                // With no protocol chosen the zone part is dropped rather than kept.
                if (cmbZoneProtocol.SelectedKey == NOT_DEFINED)
                {
                    Zonepart = null;
                    return;
                }
                // The Leave handlers run first so the delimiter and translation arrays used below
                // reflect the current text boxes and grid; bad grid data throws
                // InvalidTranslationDataException, which is caught.
                txbZoneDelim_Leave(txbZoneDelim, null);
                txbZoneEndDelim_Leave(txbZoneEndDelim, null);
                ReadTranslationDataFromDatagrid(dgvZoneSignatures, ZoneNrSignat);
                byte[] codeBytes = null;
                string posinfo = "";
                // For RS232 the helper builds the code from the position text and the zone
                // translations.
                if (mDevice.CarrierType == CarrierType.RS232)
                {
                    codeBytes = InterpreteAsRS232PositionRelated(txbZonePosinCode.Text, ZoneNrSignat, false);
                    posinfo = txbZonePosinCode.Text;
                    ShowCharHighlightedOnPosition(txbZonePosinCode.Text, MakeVariables);
                }
                else
                {
                    // IP codes are a DELIMITER_BYTES_CNT-byte header followed by each translation
                    // prefixed with its length; three one-byte zone codes give max =
                    // DELIMITER_BYTES_CNT + 6.
                    int max = DELIMITER_BYTES_CNT;
                    for (int i = 0; i < ZoneNrSignat.Length; i++)
                        max += ZoneNrSignat[i].Length + 1;
                    // An empty start delimiter leaves Zonepart unchanged; an empty end delimiter
                    // sets the end byte to 0xFF before the header is built.
                    if (cmbZoneProtocol.SelectedKey == DELIM)
                    {
                        if (txbZoneDelim.Text == "") return;
                        if (txbZoneEndDelim.Text == "")
                            ZoneEndDelim[0] = 0xFF;
                        // The header is built at the full size max, and the length-prefixed
                        // translations are written after it further down.
                        codeBytes = CreateCodeBytesWithDelimInfo(max, ZoneBgnDelim[0], txbZoneNrDelimSkip.Text, ZoneEndDelim[0], ASCII, DIRECT_VALUE, txbZoneNrPosSkip.Text, txbMaxLenZone.Text);
                        posinfo = CODING_DELIM_IP;
                        ShowCharsHighlightedForDelim(codeBytes, MakeVariables);
                    }
                    else if (cmbZoneProtocol.SelectedKey == POS_REL)
                    {
                        // Position-related IP codes need a position; the translations are written
                        // into a plain max-sized array and posinfo carries the position text.
                        if (txbZonePosinCode.Text == "") return;
                        codeBytes = new byte[max];
                        for (int i = 0; i < ZoneNrSignat.Length; i++)
                            codeBytes[i + DELIMITER_BYTES_CNT] = ZoneNrSignat[i][0];
                        posinfo = txbZonePosinCode.Text;
                        ShowCharHighlightedOnPosition(txbZonePosinCode.Text, MakeVariables);
                    }
                    else if (cmbZoneProtocol.SelectedKey == SINGLE)
                    {
                        // The single-value code is 11 bytes with the chosen zone's 0-based combo
                        // key at DELIMITER_BYTES_CNT.
                        codeBytes = new byte[11];
                        codeBytes[DELIMITER_BYTES_CNT] = (byte)cmbZoneSinglePos.SelectedKey;
                        posinfo = CODING_SINGLE_POSSIBILITY;
                    }
                    // Writes each translation as a length byte followed by its bytes, starting
                    // right after the header; for entries {0x31} and {0x32} the bytes after the
                    // header are 1, 0x31, 1, 0x32.
                    if (cmbZoneProtocol.SelectedKey == DELIM || cmbZoneProtocol.SelectedKey == POS_REL)
                    {
                        int teller = DELIMITER_BYTES_CNT;
                        for (int i = 0; i < ZoneNrSignat.Length; i++)
                        {
                            if (ZoneNrSignat[i] != null)
                            {
                                codeBytes[teller] = (byte)ZoneNrSignat[i].Length;
                                teller++;
                                Array.Copy(ZoneNrSignat[i], 0, codeBytes, teller, ZoneNrSignat[i].Length);
                                teller += ZoneNrSignat[i].Length;
                            }
                        }
                    }
                }
                // posinfo is the position text or an encoding constant, and it tells the reader of
                // the part how to locate the zone value.
                Zonepart = new ReceiveCodePart("ZONE", txbSerialCodeName.Text, mDevice.mProtocolAsString, "0", "INDEX", posinfo, "0", "0", "0", "0", codeBytes.Length, codeBytes);
            }
            catch (InvalidTranslationDataException)
            {
            }
            catch (exceptions.InvalidFeedBackCodeData)
            {

            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Rebuilds Srcpart from the source controls and SrcNrSignat in the same way as
        /// InterpretZonePart: NOT_DEFINED clears Srcpart, and early returns or caught exceptions
        /// keep the previous one.
        /// </summary>
        private void InterpretSrcPart(bool MakeVariables = false)
        {
            try
            {
                RemoveHighlights();
                // With no protocol chosen the source part is dropped.
                if (cmbSrcProtocol.SelectedKey == NOT_DEFINED)
                {
                    Srcpart = null;
                    return;
                }
                txbSrcDelim_Leave(txbSrcDelim, null);
                txbSrcEndDelim_Leave(txbSrcEndDelim, null);
                // Fills SrcNrSignat from the grid rows; its length matches dgvSrcSignatures' rows,
                // which the packing loop below depends on.
                ReadTranslationDataFromDatagrid(dgvSrcSignatures, SrcNrSignat);
                byte[] codeBytes = null;
                string posinfo = "";
                if (mDevice.CarrierType == CarrierType.RS232)
                {
                    codeBytes = InterpreteAsRS232PositionRelated(txbSrcPosinCode.Text, SrcNrSignat, false);
                    // The RS232 source part is tagged with the protocol "ASCII", not the device's
                    // protocol string as in the IP branch below.
                    Srcpart = new ReceiveCodePart("SRC", txbSerialCodeName.Text, "ASCII", "0", "INDEX", txbSrcPosinCode.Text, "0", "0", "0", "0", codeBytes.Length, codeBytes);
                    ShowCharHighlightedOnPosition(txbSrcPosinCode.Text, MakeVariables);
                }
                else
                {
                    // The size is the header plus a length byte and the bytes of each translation,
                    // as in the zone part.
                    int max = DELIMITER_BYTES_CNT;
                    for (int i = 0; i < SrcNrSignat.Length; i++)
                        max += SrcNrSignat[i].Length + 1;
                    if (cmbSrcProtocol.SelectedKey == DELIM)
                    {
                        if (txbSrcDelim.Text == "") return;
                        if (txbSrcEndDelim.Text == "")
                            SrcEndDelim[0] = 0xFF;
                        codeBytes = CreateCodeBytesWithDelimInfo(max, SrcBgnDelim[0], txbSrcNrDelimSkip.Text, SrcEndDelim[0], ASCII, DIRECT_VALUE, txbSrcNrPosSkip.Text, txbMaxSrcLen.Text);
                        posinfo = CODING_DELIM_IP;
                        ShowCharsHighlightedForDelim(codeBytes, MakeVariables);
                    }
                    else if (cmbSrcProtocol.SelectedKey == POS_REL)
                    {
                        if (txbSrcPosinCode.Text == "") return;
                        codeBytes = new byte[max];
                        for (int i = 0; i < SrcNrSignat.Length; i++)
                            codeBytes[i + DELIMITER_BYTES_CNT] = SrcNrSignat[i][0];
                        posinfo = txbSrcPosinCode.Text;
                        ShowCharHighlightedOnPosition(txbSrcPosinCode.Text, MakeVariables);
                    }
                    else if (cmbSrcProtocol.SelectedKey == SINGLE)
                    {
                        codeBytes = new byte[11];
                        codeBytes[DELIMITER_BYTES_CNT] = (byte)cmbSrcSinglePos.SelectedKey;
                        posinfo = CODING_SINGLE_POSSIBILITY;
                    }
                    // The packing loop walks grid rows and indexes SrcNrSignat with the same
                    // index; Convert.ToByte throws OverflowException for an entry longer than 255
                    // bytes, which is caught and leaves Srcpart unchanged.
                    if (cmbSrcProtocol.SelectedKey == DELIM || cmbSrcProtocol.SelectedKey == POS_REL)
                    {
                        int teller = DELIMITER_BYTES_CNT;
                        for (int i = 0; i < dgvSrcSignatures.Rows.Count; i++)
                        {
                            if (SrcNrSignat[i] != null)
                            {
                                codeBytes[teller] = Convert.ToByte(SrcNrSignat[i].Length);
                                for (int j = 0; j < SrcNrSignat[i].Length; j++)
                                    codeBytes[teller + j + 1] = Convert.ToByte(SrcNrSignat[i][j]);
                                teller += Convert.ToByte(SrcNrSignat[i].Length) + 1;
                            }
                        }
                    }
                    // All IP protocol choices end here with the device's protocol string and the
                    // posinfo chosen above.
                    Srcpart = new ReceiveCodePart("SRC", txbSerialCodeName.Text, mDevice.mProtocolAsString, "0", "INDEX", posinfo, "0", "0", "0", "0", codeBytes.Length, codeBytes);
                }
                
            }
            catch (InvalidTranslationDataException)
            {
            }
            catch (Exception ex)
            {
                
            }
        }
        /// <summary>
        /// Rebuilds Pwrpart from the OFF/ON values and protocol controls; unlike zone and source,
        /// NOT_DEFINED returns without clearing Pwrpart, and so do empty OFF or ON boxes.
        /// </summary>
        private void InterpretPwrPart(bool MakeVariables = false)
        {
            try
            {
                RemoveHighlights();
                if (cmbPwrProtocol.SelectedKey == NOT_DEFINED)
                    return;
                if (txbPwrOFFVal.Text == "") return;
                if (txbPwrONVal.Text == "") return;
                // The Leave handlers run first so the delimiter arrays and PwrValOFF/PwrValON hold
                // the current text box contents.
                txbPwrDelim_Leave(txbPwrDelim, null);
                txbPwrEndDelim_Leave(txbPwrEndDelim, null);
                txbPwrONVal_Leave(txbPwrONVal, null);
                txbPwrOFFVal_Leave(txbPwrOFFVal, null);
                byte[] codeBytes = null;
                string posinfo = "";

                #region RS232
                if (mDevice.CarrierType == CarrierType.RS232)
                {
                    // RS232 position-related codes use a two-entry table, OFF first then ON, with
                    // the flag set to true; RS232 has no delimited power form here.
                    if (cmbPwrProtocol.SelectedKey == POS_REL)
                    {
                        codeBytes = InterpreteAsRS232PositionRelated(txbPwrPosinCode.Text, new byte[][] { PwrValOFF, PwrValON }, true);
                        posinfo = txbPwrPosinCode.Text;
                        Pwrpart = new ReceiveCodePart("PWR", txbSerialCodeName.Text, mDevice.mProtocolAsString, "0", "INDEX", posinfo, "0", "0", "0", "0", codeBytes.Length, codeBytes);
                        ShowCharHighlightedOnPosition(txbPwrPosinCode.Text, MakeVariables);
                    }
                    else if (cmbPwrProtocol.SelectedKey == SINGLE)
                    {
                        // The RS232 single-value code is one byte holding the selected power key,
                        // 1 for ON or 0 for OFF; codeBytes is not used for it.
                        byte[] colB = new byte[1];
                        codeBytes = new byte[1];
                        colB[0] = (byte)cmbPowerValue.SelectedKey;
                        posinfo = CODING_SINGLE_POSSIBILITY;
                        Pwrpart = new ReceiveCodePart("PWR", txbSerialCodeName.Text, mDevice.mProtocolAsString, "0", "INDEX", posinfo, "0", "0", "0", "0", 1, colB);
                    }
                }
                #endregion
                else
                {
                    // The IP single-value code is 11 bytes with the power key at
                    // DELIMITER_BYTES_CNT; the same part is rebuilt from these bytes after the IP
                    // region, since neither DELIM branch matches SINGLE.
                    if (cmbPwrProtocol.SelectedKey == SINGLE)
                    {
                        codeBytes = new byte[11];
                        codeBytes[DELIMITER_BYTES_CNT] = (byte)cmbPowerValue.SelectedKey;
                        posinfo = CODING_SINGLE_POSSIBILITY;
                        Pwrpart = new ReceiveCodePart("PWR", txbSerialCodeName.Text, mDevice.mProtocolAsString, "0", "INDEX", posinfo, "0", "0", "0", "0", codeBytes.Length, codeBytes);
                    }
                    #region IP
                    if (mDevice.mProtocolAsString == "IPASCII")
                    {
                        if (cmbPwrProtocol.SelectedKey == DELIM)
                        {
                            if (txbPwrDelim.Text == "") return;
                            // The IPASCII delimited code holds the header, then the OFF length and
                            // bytes, then the ON length and bytes; for a 2-byte OFF and a 3-byte
                            // ON, max is DELIMITER_BYTES_CNT + 7.
                            int max = DELIMITER_BYTES_CNT + PwrValOFF.Length + PwrValON.Length + 2;
                            codeBytes = CreateCodeBytesWithDelimInfo(max, PwrBgnDelim[0], txbPwrNrDelimSkip.Text, PwrEndDelim[0], ASCII, DIRECT_VALUE, txbPwrNrPosSkip.Text, txbMaxLenPwr.Text);
                            codeBytes[DELIMITER_BYTES_CNT] = Convert.ToByte(PwrValOFF.Length);
                            for (int i = 0; i < PwrValOFF.Length; i++)
                                codeBytes[DELIMITER_BYTES_CNT + i + 1] = PwrValOFF[i];
                            // The ON length byte comes right after the OFF bytes; this is the
                            // two-entry layout that ReadIPAsciiTranslationArray decodes in
                            // InitReceiveCode.
                            codeBytes[11 + PwrValOFF.Length] = Convert.ToByte(PwrValON.Length);
                            for (int i = 0; i < PwrValON.Length; i++)
                                codeBytes[11 + i + PwrValOFF.Length + 1] = PwrValON[i];
                            posinfo = CODING_DELIM_IP;
                            ShowCharsHighlightedForDelim(codeBytes, MakeVariables);
                        }
                    }
                    else if (mDevice.mProtocolAsString == "IPHEX")
                    {
                        // IPHEX needs both delimiters and stores only the first OFF byte at
                        // DELIMITER_BYTES_CNT and the first ON byte at 11, in a 12-byte code.
                        if (cmbPwrProtocol.SelectedKey == DELIM)
                        {
                            if (txbPwrDelim.Text == "") return;
                            if (txbPwrEndDelim.Text == "") return;
                            codeBytes = CreateCodeBytesWithDelimInfo(12, PwrBgnDelim[0], txbPwrNrDelimSkip.Text, PwrEndDelim[0], ASCII, DIRECT_VALUE, txbPwrNrPosSkip.Text, txbMaxLenPwr.Text);
                            codeBytes[DELIMITER_BYTES_CNT] = PwrValOFF[0];
                            codeBytes[11] = PwrValON[0];
                            posinfo = CODING_DELIM_IP;
                            ShowCharsHighlightedForDelim(codeBytes, MakeVariables);
                        }
                        else if (cmbPwrProtocol.SelectedKey == POS_REL)
                        {
                            // The IPHEX position-related code uses the same 12-byte OFF/ON layout,
                            // with the position text as posinfo.
                            codeBytes = new byte[12];
                            if (txbPwrPosinCode.Text == "") return;
                            codeBytes[DELIMITER_BYTES_CNT] = PwrValOFF[0];
                            codeBytes[11] = PwrValON[0];
                            posinfo = txbPwrPosinCode.Text;
                            ShowCharHighlightedOnPosition(txbPwrPosinCode.Text, MakeVariables);
                        }
                    }
                    #endregion

                    // Every IP path that did not return builds its part here from whichever
                    // codeBytes and posinfo the branches set.
                    Pwrpart = new ReceiveCodePart("PWR", txbSerialCodeName.Text, mDevice.mProtocolAsString, "0", "INDEX", posinfo, "0", "0", "0", "0", codeBytes.Length, codeBytes);
                }

            }
            catch (Exception ex)
            {
                
            }
        }
        /// <summary>
        /// Rebuilds Volpart from the volume controls; NOT_DEFINED or empty min/max boxes return and
        /// keep the previous Volpart, and exceptions are caught.
        /// </summary>
        private void InterpretVolPart(bool MakeVariables = false)
        {
            try
            {
                RemoveHighlights();
                if (cmbVolProtocol.SelectedKey == NOT_DEFINED)
                    return;
                if (txbVolMaxValue.Text == "") return;
                if (txbVolMinValue.Text == "") return;
                txbVolDelim_Leave(txbVolDelim, null);
                txbVolEndDelim_Leave(txbVolEndDelim, null);

                #region RS232
                // RS232 volume codes wrap the translation table from GetVolumeBytesRS232:
                // delimited codes add the header, position-related codes store the table alone,
                // and single-value codes store one byte.
                if (mDevice.CarrierType == CarrierType.RS232)
                {
                    if (cmbVolProtocol.SelectedKey == DELIM)
                    {
                        if (txbVolDelim.Text == "") return;
                        byte[] indexToCompensate = GetVolumeBytesRS232();
                        // The delimited code is the header plus the table, with the table copied
                        // in right after the header and tagged CODING_DELIM_RS232, which
                        // InitReceiveCode reads through DisplayRS232MinMaxVolumes.
                        byte[] newTransCode = CreateCodeBytesWithDelimInfo(indexToCompensate.Length + DELIMITER_BYTES_CNT, VolBgnDelim[0], txbVolNrDelimSkip.Text, VolEndDelim[0], ASCII, TRANSLATION_ARRAY, txbVolNrPosSkip.Text, txbMaxLenVol.Text);
                        Array.Copy(indexToCompensate, 0, newTransCode, DELIMITER_BYTES_CNT, indexToCompensate.Length);
                        Volpart = new ReceiveCodePart("VOL", txbSerialCodeName.Text, mDevice.mProtocolAsString, "0", "INDEX", CODING_DELIM_RS232, "0", "0", "0", "0", newTransCode.Length, newTransCode);
                        ShowCharsHighlightedForDelim(newTransCode, MakeVariables);
                    }
                    else if (cmbVolProtocol.SelectedKey == POS_REL)
                    {
                        byte[] indexToCompensate = GetVolumeBytesRS232();
                        Volpart = new ReceiveCodePart("VOL", txbSerialCodeName.Text, mDevice.mProtocolAsString, "0", "INDEX", txbVolPosinCode.Text, "0", "0", "0", "0", indexToCompensate.Length, indexToCompensate);
                        ShowCharHighlightedOnPosition(txbVolPosinCode.Text, MakeVariables);
                    }
                    else if (cmbVolProtocol.SelectedKey == SINGLE)
                    {
                        // Combo index 0 gives volume 100 and any other index gives 0, matching how
                        // InitReceiveCode selects the index from the stored byte.
                        byte[] colB = new byte[1];
                        if (cmbVolValue.SelectedIndex == 0)
                            colB[0] = 100;
                        else
                            colB[0] = 0;
                        Volpart = new ReceiveCodePart("VOL", txbSerialCodeName.Text, mDevice.mProtocolAsString, "0", "INDEX", CODING_SINGLE_POSSIBILITY, "0", "0", "0", "0", 1, colB);
                    }
                }
                #endregion
                else
                {
                    // The IP volume bytes are fetched once and used by both the delimited and the
                    // position-related form.
                    byte[] indexToCompensate = GetVolumeBytesIP();
                    if (cmbVolProtocol.SelectedKey == DELIM)
                    {
                        if (txbVolDelim.Text == "") return;
                        // 19 bytes is exactly enough for the two floats that InitReceiveCode reads
                        // at offsets 11 and 15; the volume bytes are copied in after the header.
                        byte[] newTransCode = CreateCodeBytesWithDelimInfo(19, VolBgnDelim[0], txbVolNrDelimSkip.Text, VolEndDelim[0], ASCII, TRANSLATION_ARRAY, txbVolNrPosSkip.Text, txbMaxLenVol.Text);
                        Array.Copy(indexToCompensate, 0, newTransCode, DELIMITER_BYTES_CNT, indexToCompensate.Length);
                        Volpart = new ReceiveCodePart("VOL", txbSerialCodeName.Text, mDevice.mProtocolAsString, "0", "INDEX", CODING_DELIM_IP, "0", "0", "0", "0", newTransCode.Length, newTransCode);
                        ShowCharsHighlightedForDelim(newTransCode, MakeVariables);
                    }
                    else if (cmbVolProtocol.SelectedKey == POS_REL)
                    {
                        // The position-related IP code keeps an empty header of
                        // DELIMITER_BYTES_CNT zero bytes before the table, so table offsets match
                        // the delimited layout.
                        byte[] newTransCode = new byte[DELIMITER_BYTES_CNT + indexToCompensate.Length];
                        Array.Copy(indexToCompensate, 0, newTransCode, DELIMITER_BYTES_CNT, indexToCompensate.Length);
                        Volpart = new ReceiveCodePart("VOL", txbSerialCodeName.Text, mDevice.mProtocolAsString, "0", "INDEX", txbVolPosinCode.Text, "0", "0", "0", "0", newTransCode.Length, newTransCode);
                        ShowCharHighlightedOnPosition(txbVolPosinCode.Text, MakeVariables);
                    }
                }
            }
            catch (Exception ex)
            {
                
            }
        }
    }
}
