/*
 * Reads the secondary configuration files from the directory in mDirName and adds their records to
 * a DoipTable: clocks, cards, sensors, licences, users, one keypad layout per servus file, and the
 * Mitsubishi speed settings. Most readers follow one pattern: the first line must be the marker
 * "TTHIF", a version line may follow, then lines split on ';' are told apart by their first field,
 * and a closing marker line sets a flag showing the file is complete. Records are added to the
 * caller's table as they are read, so a read that fails partway leaves the earlier records in
 * place. ReadClockV1 and ReadCardV1 return null on failure; the other readers show a message box
 * and return the table. GetLocalStreamReader instead throws IniFileCorruptException and gives the
 * caller an open reader that the caller must close.
 */
using System;
using System.Text;
using be.cyladex.nbtfile.doip.interfaces;
using System.IO;
using be.cyladex.nbtbase;
using be.cyladex.nbtfile.exceptions;
using NBTTABLE;
using System.Resources;
using System.Windows.Forms;
using be.cyladex.nbtfile.users;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtbase.classes;
using MetaData = be.cyladex.nbtbase.MetaData;

namespace be.cyladex.nbtfile.doip
{
    /// <summary>
    /// To read the ini files.
    /// </summary>
    public partial class IniReader : IPassWordRequester, ILogProvider, IDisposable
    {
        #region Gedeelde Helpers

        /// <summary>
        /// Removes every local mood named "DimmerLocalMood" from the table and keeps all other
        /// entries in their order.
        /// </summary>
        private void removeDimmerLocalMoods(DoipTable table)
        {
            int i = 0;
            while (i < table.localmoods.Count)
            {
                if (table.localmoods.Values[i].Name.Equals("DimmerLocalMood"))
                {
                    // The index is not advanced after a removal, because RemoveAt moves the next
                    // entry down into slot i and that entry still has to be checked.
                    table.localmoods.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Helper function for parsing starlight.ini. 
        /// It just parses the starlight motion detector in starlight.ini.
        /// </summary>
        /// <param name="sets"></param>
        /// <param name="interf"></param>
        /// <param name="tTFncSet"></param>
        private void parseStarLight(string[] sets, Interface interf, TTFncSet tTFncSet)
        {
            // Runs only when the second field of the set is "s". The ceiling sensor check comes
            // first; for it the starlight flag is set as well as the detector address, while for
            // the Aurus sense only the address is set. Any other interface type is left unchanged.
            if (sets.Length > 1 && sets[1].Equals("s") && (interf is CEILING_SENSOR_Interface))
            {
                CEILING_SENSOR_Interface tmpInterf= (CEILING_SENSOR_Interface)interf;
                tmpInterf.MotionInterface.DefineStarLight = true;
                tmpInterf.MotionInterface.StarLightMotionDetectorAddress = tTFncSet.GetTTAdres();
            }
            else if (sets.Length > 1 && sets[1].Equals("s") && (interf is AURUS_SENSE_Interface))
            {
                AURUS_SENSE_Interface tmpInterf = (AURUS_SENSE_Interface)interf;
                tmpInterf.MotionInterface.StarLightMotionDetectorAddress = tTFncSet.GetTTAdres();
            }
        }

        /// <summary>
        /// Helper function to open local.ini and parse the mainvesionnumber, subversion, datetimelastchange and lastLoginName.
        /// Attention, it is the responsability of the function who calls GetLocalStreamReader to close the stream again.
        /// </summary>
        /// <param name="table"></param>
        /// <param name="lineCount"></param>
        /// <returns></returns>
        private StreamReader GetLocalStreamReader(DoipTable table, ref int lineCount)
        {
            // lineCount counts lines across both this method and NbtMetaData.ReadFromNbt, so it
            // starts at zero and counts the marker line here before the metadata reader continues
            // from that count.
            lineCount = 0;
            try
            {
                StreamReader sr = new StreamReader(mDirName + "\\local.ini", Encoding.Unicode);
                String line = sr.ReadLine();
                lineCount++;
                // On an empty file ReadLine returns null, so Equals throws a
                // NullReferenceException; the general catch below turns that into
                // IniFileCorruptException.
                if (!line.Equals("TTHIF"))
                {
                    sr.Close();
                    throw new IniFileCorruptException();
                }
                table.NbtMetaData.ReadFromNbt(sr, ref lineCount);
                // The reader is returned positioned just after the metadata block, and the caller
                // reads the rest of local.ini from there.
                return sr;
            }
            catch (IniFileCorruptException)
            {
                // Rethrown as it is, so the general catch below does not wrap it a second time.
                throw;
            }
            catch (Exception)
            {
                // Any other failure, such as a missing file or a metadata parse error, reaches the
                // caller as IniFileCorruptException.
                throw new IniFileCorruptException();
            }
        }

        #endregion
        #region Clocks   

        /// <summary>
        /// In this function we read clocks.ini
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public DoipTable ReadClockV1(DoipTable table)
        {
            // Declared outside the try so that the catch can close the file if it was opened.
            StreamReader sr = null;
            try
            {
                sr = new StreamReader(mDirName + "\\clocks.ini", Encoding.ASCII);
                String line = sr.ReadLine();
                if (!(line.Equals("TTHIF")))
                {
                    sr.Close();
                    return null;
                }

                // Skips the second line; V1 does not store it, while V2 stores it as the clock
                // file version.
                line = sr.ReadLine();

                bool foundendoftext = false;
                // Lines after the closing marker are still parsed. A blank line splits into one
                // empty field, matches no tag and is skipped.
                while (!sr.EndOfStream)
                {
                    line = sr.ReadLine();
                    string[] splitted = line.Split(';');
                    if (splitted[0].Equals("K"))
                    {
                        // The date field is split on space, slash and colon into day, month, year,
                        // hour, minute and second, in that order; the DateTime constructor below
                        // takes them as year, month, day, hour, minute, second.
                        string[] datesep = splitted[1].Split(new char[] { ' ', '/', ':' });
                        // V1 records have no address field, so the next free address is taken from
                        // the table for 0x45 with function number 1.
                        short fbadr = (short)table.GetNextFunctionAdress(0x45, 1);

                        TTClockLine tt = new TTClockLine(Int32.Parse(splitted[2]), 1, fbadr);
                        tt.Date = new DateTime(Int32.Parse(datesep[2]), Int32.Parse(datesep[1]), Int32.Parse(datesep[0]), Int32.Parse(datesep[3]), Int32.Parse(datesep[4]), Int32.Parse(datesep[5]));
                        tt.repCount = Int32.Parse(splitted[3]);
                        tt.repInterval = Int32.Parse(splitted[4]);

                        // Fields 8 to 10 may hold negative numbers; adding 256 maps them into the
                        // byte range, for example -1 becomes 255 and -128 becomes 128.
                        int i = Int32.Parse(splitted[8]);
                        if (i < 0) i += 256;
                        int j = Int32.Parse(splitted[9]);
                        if (j < 0) j += 256;
                        int k = Int32.Parse(splitted[10]);
                        if (k < 0) k += 256;
                        // The arguments are field 5, then field 7 as a short, then field 6; the
                        // file order of the last two is reversed here.
                        tt.mOutput = new TTFncSet(Byte.Parse(splitted[5]), Int16.Parse(splitted[7]), Byte.Parse(splitted[6]), (byte)i, (byte)j, (byte)k);
                        tt.mOutput.CheckTTFncSet(true);
                        // V1 records have no day mask, so each clock gets the table's global work
                        // and weekend days.
                        tt.SetDays(table.GlbVar.GetWorkWeekendDays());

                        // Any exception from a record, whether too few fields, a bad number or an
                        // invalid date, ends the whole read in the catch below.
                        table.clocks.Add(tt.mAdres.GetHashCode(), tt);
                    }
                    else if (splitted[0].Equals("TTHIF"))
                    {
                        foundendoftext = true;
                    }
                }
                sr.Close();
                // A file without the closing marker is reported as a failure with null, even
                // though its clocks are already in table.clocks.
                if (!foundendoftext)
                {
                    return null;
                }
            }
            catch (Exception)
            {
                if (sr != null) sr.Close();
                return null;
            }
            return table;
        }

        /// <summary>
        /// In this function we read version 2 of clocks.ini
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public DoipTable ReadClockV2(DoipTable table)
        {
            StreamReader sr = null;
            try
            {
                // No encoding is given, so the reader uses its default UTF-8 with byte order mark
                // detection, unlike the ASCII used by V1.
                sr = new StreamReader(mDirName + "\\clocks.ini");
                String line = sr.ReadLine();
                if (!(line.Equals("TTHIF")))
                {
                    sr.Close();
                    // Unlike V1, a bad header returns the table unchanged with a message instead
                    // of null.
                    MessageBox.Show(RsmText.GetString("msbText31"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                    return table;
                }
                table.NbtMetaData.SetFileVersionInfo(MetaData.FileVersionTypes.clock, sr.ReadLine());

                bool foundendoftext = false;
                while (!sr.EndOfStream)
                {
                    line = sr.ReadLine();
                    string[] splitted = line.Split(';');
                    // i shifts every later field index by one when the record carries an explicit
                    // address in field 2.
                    int i = 0;
                    if (splitted[0].Equals("K"))
                    {
                        byte functieNr = Byte.Parse(splitted[1]);
                        short fbadr;
                        // If field 2 parses as a short it is the stored address and i becomes 1;
                        // otherwise field 2 is the date text, the parse throws, i stays 0 and a
                        // new address is allocated. For example "K;3;120;..." uses address 120
                        // with the date in field 3.
                        try
                        {
                            fbadr = Int16.Parse(splitted[2]);
                            i = 1;
                        }
                        catch (Exception)
                        {
                            fbadr = (short)table.GetNextFunctionAdress(0x45, functieNr);
                        }
                        string[] datesep = splitted[2 + i].Split(new char[] { ' ', '/', ':' });

                        TTClockLine tt = new TTClockLine(Int32.Parse(splitted[3 + i]), functieNr, fbadr);
                        tt.Date = new DateTime(Int32.Parse(datesep[2]), Int32.Parse(datesep[1]), Int32.Parse(datesep[0]), Int32.Parse(datesep[3]), Int32.Parse(datesep[4]), Int32.Parse(datesep[5]));
                        tt.repCount = Int32.Parse(splitted[4 + i]);
                        tt.repInterval = Int32.Parse(splitted[5 + i]);

                        // Same negative-to-byte shift as in V1: -2 becomes 254.
                        int g = Int32.Parse(splitted[9 + i]);
                        if (g < 0) g += 256;
                        int h = Int32.Parse(splitted[10 + i]);
                        if (h < 0) h += 256;
                        int j = Int32.Parse(splitted[11 + i]);
                        if (j < 0) j += 256;

                        tt.mOutput = new TTFncSet(Byte.Parse(splitted[6 + i]), Int16.Parse(splitted[8 + i]), Byte.Parse(splitted[7 + i]), (byte)g, (byte)h, (byte)j);
                        tt.mOutput.CheckTTFncSet(true);

                        // Optional trailing fields: a day mask byte at 12+i, falling back to the
                        // global work and weekend days, then the AllowUserChanges flag and the
                        // name.
                        if (splitted.Length > 12 + i) tt.SetDays(Byte.Parse(splitted[12 + i]));
                        else tt.SetDays(table.GlbVar.GetWorkWeekendDays());

                        // bool.Parse accepts only "True" or "False" (in any case); any other text
                        // throws and ends the read in the catch.
                        if (splitted.Length > 13 + i) tt.AllowUserChanges = bool.Parse(splitted[13 + i]);
                        // The name is the single field at 14+i, so a name that contains ';' keeps
                        // only its first part.
                        if (splitted.Length > 14 + i) tt.Name = splitted[14 + i];
                        table.clocks.Add(tt.mAdres.GetHashCode(), tt);
                    }
                    else if (splitted[0].Equals("TTHIF"))
                    {
                        foundendoftext = true;
                    }
                }
                sr.Close();
                if (!foundendoftext)
                {
                    // A missing closing marker is reported, but the clocks already parsed stay in
                    // the returned table.
                    MessageBox.Show("Error in NBT file: Clocks could not be read");
                    return table;
                }
            }
            catch (Exception)
            {
                if (sr != null) sr.Close();
                MessageBox.Show("Error in NBT file: Clocks could not be read");
                return table;
            }
            return table;
        }
        #endregion Clocks

        #region Cards
        
        /// <summary>
        /// In this function we read cards.ini
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public DoipTable ReadCardV1(DoipTable table)
        {
            StreamReader sr = null; ;
            try
            {
                // V1 and V2 both read ASCII; V3 differs from V2 only by reading Unicode.
                sr = new StreamReader(mDirName + "\\cards.ini", Encoding.ASCII);
                String line = sr.ReadLine();
                if (!(line.Equals("TTHIF")))
                {
                    sr.Close();
                    return null;
                }
                
                // The second line is read and ignored.
                line = sr.ReadLine();
                Boolean found_text = false;
                while (!(sr.EndOfStream))
                {
                    line = sr.ReadLine();
                    string[] splitted = line.Split(';');
                    if (splitted[0].Equals("C"))
                    {
                        // V1 layout: field 1 is the card number as an unsigned integer, fields 2
                        // and 3 are the reader and input, and field 4 is the name.
                        TTCard tt = new TTCard(splitted[4], Convert.ToUInt32(splitted[1]));
                        // The fields are parsed as Int32 and then cast to byte, so values above
                        // 255 do not fail here.
                        tt.Reader = (byte)(Int32.Parse(splitted[2]));
                        tt.Input = (byte)(Int32.Parse(splitted[3]));
                        table.cards.Add(tt);
                    }
                    else if (splitted[0].Equals("TTHIF"))
                    {
                        found_text = true;
                    }
                }
                sr.Close();
                // Without the closing marker the method returns null, but the cards already added
                // remain in table.cards.
                if (!found_text)
                {
                    return null;
                }
            }
            catch (Exception)
            {
                if (sr != null) sr.Close();
                return null;
            }
            return table;
        }

        /// <summary>
        /// In this function we read version 2 of cards.ini
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public DoipTable ReadCardV2(DoipTable table)
        {
            StreamReader sr = null; ;
            try
            {
                sr = new StreamReader(mDirName + "\\cards.ini", Encoding.ASCII);
                String line = sr.ReadLine();
                if (!(line.Equals("TTHIF")))
                {
                    sr.Close();
                    // Unlike V1, failures here show a message and return the table instead of
                    // null.
                    MessageBox.Show(RsmText.GetString("msbText39"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                    return table;
                }

                line = sr.ReadLine();
                Boolean found_text = false;
                while (!(sr.EndOfStream))
                {
                    line = sr.ReadLine();
                    string[] splitted = line.Split(';');
                    if (splitted[0].Equals("C"))
                    {
                        // V2 layout adds the centrale and bus in fields 3 and 4, which moves the
                        // input to field 5 and the name to field 6.
                        TTCard tt = new TTCard(splitted[6], Convert.ToUInt32(splitted[1]));
                        tt.Reader = (byte)(Int32.Parse(splitted[2]));
                        tt.mCentrale = (byte)(Int32.Parse(splitted[3]));
                        tt.mBus = (byte)(Int32.Parse(splitted[4]));
                        tt.Input = (byte)(Int32.Parse(splitted[5]));
                        table.cards.Add(tt);
                    }
                    else if (splitted[0].Equals("TTHIF"))
                    {
                        found_text = true;
                    }
                }
                sr.Close();
                if (!found_text)
                {
                    MessageBox.Show(RsmText.GetString("msbText39"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                    return table;
                }
            }
            catch (Exception)
            {
                if (sr != null) sr.Close();
                MessageBox.Show(RsmText.GetString("msbText39"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                return table;
            }
            return table;
        }

             
        /// <summary>
        /// In this function we read version 3 of cards.ini
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public DoipTable ReadCardV3(DoipTable table)
        {
            StreamReader sr = null;
            try
            {
                // Same record layout as V2; only the file encoding differs.
                sr = new StreamReader(mDirName + "\\cards.ini", Encoding.Unicode);
                String line = sr.ReadLine();
                if (!(line.Equals("TTHIF")))
                {
                    sr.Close();
                    MessageBox.Show(RsmText.GetString("msbText39"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                    return table;
                }

                line = sr.ReadLine();
                Boolean found_text = false;
                while (!(sr.EndOfStream))
                {
                    line = sr.ReadLine();
                    string[] splitted = line.Split(';');
                    if (splitted[0].Equals("C"))
                    {
                        TTCard tt = new TTCard(splitted[6], Convert.ToUInt32(splitted[1]));
                        tt.Reader = (byte)(Int32.Parse(splitted[2]));
                        tt.mCentrale = (byte)(Int32.Parse(splitted[3]));
                        tt.mBus = (byte)(Int32.Parse(splitted[4]));
                        tt.Input = (byte)(Int32.Parse(splitted[5]));
                        table.cards.Add(tt);
                    }
                    else if (splitted[0].Equals("TTHIF"))
                    {
                        found_text = true;
                    }
                }
                sr.Close();
                if (!found_text)
                {
                    MessageBox.Show(RsmText.GetString("msbText39"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                    return table;
                }
            }
            catch (Exception)
            {
                if (sr != null) sr.Close();
                MessageBox.Show(RsmText.GetString("msbText39"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                return table;
            }
            return table;
        }

        #endregion Cards
        #region Sensors

        /// <summary>
        /// In this function we read sensors.ini
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public DoipTable ReadSensV1(DoipTable table)
        {
            StreamReader sr = null;
            try
            {
                // V1 sensors are read as byte presets.
                sr = new StreamReader(mDirName + "\\sensors.ini", Encoding.ASCII);
                String line = sr.ReadLine();
                if (!(line.Equals("TTHIF")))
                {
                    sr.Close();
                    MessageBox.Show(RsmText.GetString("msbText34"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                    return table;
                }

                // The second line is read and ignored.
                line = sr.ReadLine();
                Boolean found_text = false;
                while (!sr.EndOfStream)
                {
                    line = sr.ReadLine();
                    string[] splitted = line.Split(';');
                    if (splitted[0].Equals("S"))
                    {
                        // Sensor records only update sensors that are already in the table; they
                        // never create new ones.
                        int address = int.Parse(splitted[1]);
                        if (!table.Sensors.ContainsKey(address))
                        {
                            // If the address is not found, the same address with bit 0x1000 set is
                            // tried; for example 0x0023 becomes 0x1023 when only that key exists.
                            if (table.Sensors.ContainsKey(address | 0x1000)) address |= 0x1000;
                        }
                        // If neither key exists, this lookup fails and the read ends in the catch
                        // with a message.
                        TTSensor sens = table.Sensors[address];
                        // Temperature sensors take day, standby and night from fields 2 to 4, and
                        // cooling night is set to 30 because V1 records do not carry it. Other
                        // sensors take only day and night from fields 2 and 3.
                        if (sens.IsTemperatureSensor())
                        {
                            sens.SetDayByte(byte.Parse(splitted[2]));
                            sens.SetStandbyByte(byte.Parse(splitted[3]));
                            sens.SetNightByte(byte.Parse(splitted[4]));
                            sens.SetCoolingNight(30f);
                        }
                        else
                        {
                            sens.SetDayByte(byte.Parse(splitted[2]));
                            sens.SetNightByte(byte.Parse(splitted[3]));
                        }
                    }
                    else if (splitted[0].Equals("TTHIF"))
                    {
                        found_text = true;
                    }
                }
                sr.Close();
                if (!found_text)
                {
                    MessageBox.Show(RsmText.GetString("msbText34"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                    return table;
                }
            }
            catch (Exception)
            {
                if (sr != null) sr.Close();
                MessageBox.Show(RsmText.GetString("msbText34"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                return table;
            }
            return table;
        }

        /// <summary>
        /// In this function we read version 2 of sensors.ini
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public DoipTable ReadSensV2(DoipTable table)
        {
            StreamReader sr = null;
            try
            {
                sr = new StreamReader(mDirName + "\\sensors.ini", Encoding.ASCII);
                String line = sr.ReadLine();
                if (!(line.Equals("TTHIF")))
                {
                    sr.Close();
                    MessageBox.Show(RsmText.GetString("msbText34"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                    return table;
                }

                // The second line is kept as the sensor file version.
                table.NbtMetaData.SetFileVersionInfo(MetaData.FileVersionTypes.sensor, sr.ReadLine());

                Boolean found_text = false;
                while (!sr.EndOfStream)
                {
                    line = sr.ReadLine();
                    string[] splitted = line.Split(';');
                    if (splitted[0].Equals("S"))
                    {
                        int address = Int32.Parse(splitted[1]);
                        if (!table.Sensors.ContainsKey(address))
                        {
                            // An address with bits in 0x0F00 and none in 0xF000 has that nibble
                            // moved up to 0xF000 and keeps its low byte: 0x0312 becomes 0x3012.
                            // This remapped key is not checked against the table, and the 0x1000
                            // fallback applies only when no remap took place.
                            if ((address & 0x0F00) != 0 && (address & 0xF000) == 0) address = (address & 0xFF) | ((address & 0x0F00) << 4);
                            else if (table.Sensors.ContainsKey(address | 0x1000)) address |= 0x1000;
                        }
                        TTSensor sens = table.Sensors[address];

                        // Temperature sensors read short presets and take cooling night from field
                        // 5 when present, otherwise 30.0. Sensors that support short presets read
                        // day and night as shorts, and all other sensors read them as bytes.
                        if (sens.IsTemperatureSensor())
                        {
                            sens.SetDayShort(Int16.Parse(splitted[2]));
                            sens.SetStandbyShort(Int16.Parse(splitted[3]));
                            sens.SetNightShort(Int16.Parse(splitted[4]));
                            if (splitted.Length>5) sens.SetCoolingNightShort(Int16.Parse(splitted[5]));
                            else sens.SetCoolingNight(30.0F);
                        }
                        else if (sens.SupportsShortPreset())
                        {
                            sens.SetDayShort(Int16.Parse(splitted[2]));
                            sens.SetNightShort(Int16.Parse(splitted[3]));
                        }
                        else
                        {
                            sens.SetDayByte(Byte.Parse(splitted[2]));
                            sens.SetNightByte(Byte.Parse(splitted[3]));
                        }
                    }
                    else if (splitted[0].Equals("TTHIF"))
                    {
                        found_text = true;
                    }
                }
                sr.Close();
                if (!found_text)
                {
                    MessageBox.Show(RsmText.GetString("msbText34"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                    return table;
                }
            }
            catch (Exception)
            {
                if (sr != null) sr.Close();
                MessageBox.Show(RsmText.GetString("msbText34"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                return table;
            }
            return table;
        }

        #endregion Sensors
        #region Licenties

        /// <summary>
        /// In this function we read lics.ini
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        private DoipTable ReadLicV(DoipTable table)
        {
            StreamReader sr = null;
            try
            {
                // Unlike the other readers, no version line is skipped; records may start on the
                // second line.
                sr = new StreamReader(mDirName + "\\lics.ini", Encoding.ASCII);
                String line = sr.ReadLine();
                if (!(line.Equals("TTHIF")))
                {
                    sr.Close();
                    MessageBox.Show(RsmText.GetString("msbText35"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                    return table;
                }

                Boolean found_text = false;
                while (!sr.EndOfStream)
                {
                    line = sr.ReadLine();
                    string[] splitted = line.Split(';');
                    if (splitted[0].Equals("L"))
                    {
                        // Each "L" record takes its two values from fields 1 and 2, and licences
                        // are added in file order.
                        TTLicense tt = new TTLicense(splitted[1], splitted[2]);
                        table.licenties.Add(tt);
                    }
                    else if (splitted[0].Equals("TTHIF"))
                    {
                        found_text = true;
                    }
                }
                sr.Close();
                if (!found_text)
                {
                    MessageBox.Show(RsmText.GetString("msbText35"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                    return table;
                }
            }
            catch (Exception)
            {
                if (sr != null) sr.Close();
                MessageBox.Show(RsmText.GetString("msbText35"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                return table;
            }
            return table;
        }
        #endregion Licenties

        #region Users

        /// <summary>
        /// This function is to read the usersfile
        /// </summary>
        /// <param name="tabel"></param>
        /// <returns></returns>
        private DoipTable ReadUserFile(DoipTable tabel, int version)
        {
            StreamReader sr = null;
            // Set only on the incomplete-file path, and it decides whether the finally block shows
            // the warning.
            bool okFillIOTYPE = false;
            try
            {
                sr = new StreamReader(mDirName + "\\users.ini");
                String line = sr.ReadLine();
                // A wrong header goes through the same incomplete-file path as a file that ends
                // early.
                if (!(line.Equals("TTHIF"))) throw new IncompleteIniFileException();

                // Only version 2 and later files carry a version line after the header.
                if (version > 1) tabel.NbtMetaData.SetFileVersionInfo(MetaData.FileVersionTypes.properties, sr.ReadLine());
                
                tabel.users = UserTable.ReadFromNbt(tabel, sr, version);
            }
            catch (IncompleteIniFileException exc)
            {
                // A partial UserTable carried by the exception replaces tabel.users, so users read
                // before the file ended are kept.
                if (exc.mObject != null) tabel.users = (UserTable)exc.mObject;          //gedeelte dat aanwezig is, alvast in nbt gelezen
                okFillIOTYPE = true;
            }
            catch (IOException)
            {
                // An I/O failure such as a missing users.ini leaves the table as it was and shows
                // no message.
                okFillIOTYPE = false;
            }
            catch (Exception)
            {
            }
            finally
            {
                // The reader is closed on every path, and the warning is shown only after an
                // incomplete read.
                if (sr != null) sr.Close();
                if (okFillIOTYPE)                                                  
                {
                    MessageBox.Show(RsmText.GetString("msbText75"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                }
            }
            return tabel;
        }

        #endregion Users

        #region Servus

        /// <summary>
        /// Reads one keypad layout from the full path in filename; the keypad address comes from
        /// the file name and not from the contents.
        /// </summary>
        public DoipTable ReadServusV1(DoipTable table, String filename)
        {
            int keypadaddress = 0;
            StreamReader sr = null;
            try
            {

                sr = new StreamReader(filename, Encoding.Unicode);
                String line1 = sr.ReadLine();

                // Servus files use "SERVUS" instead of "TTHIF" as both the header and the closing
                // marker.
                if (!(line1.Equals("SERVUS")))
                {
                    sr.Close();
                    MessageBox.Show(RsmText.GetString("msbText36"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                    return table;
                }

                Servus serv = new Servus();
                FileInfo tmp = new FileInfo(filename);
                // The name part before the first dot, with the length of "servus" cut from its
                // start, is parsed as the address; for example "servus4660.ini" gives 4660, which
                // is 0x1234, and so centrale 1.
                keypadaddress = int.Parse(tmp.Name.Split('.')[0].Substring("servus".Length));
                int keypadCentrale = (keypadaddress & 0xF000) >> 12;

                bool foundendoftext = false;
                while (!sr.EndOfStream)
                {
                    line1 = sr.ReadLine();
                    string[] splitted = line1.Split(';');
                    switch (splitted[0])
                    {
                        case "r":
                            {
                                // Each "r" line fills the room slot named by field 1 and increases
                                // the count, so a repeated room index overwrites the slot but is
                                // counted again.
                                int rooms = int.Parse(splitted[1]);
                                serv.rooms.fnc[rooms] = int.Parse(splitted[2]);
                                serv.rooms.load[rooms] = int.Parse(splitted[3]);
                                serv.rooms.options[rooms] = int.Parse(splitted[4]);
                                serv.rooms.count++;
                            }
                            break;
                        case "i":
                            {
                                // Field 4 is the function; the way field 5 is stored as load
                                // depends on it.
                                int rooms = int.Parse(splitted[1]);				        //kamer
                                int icons = int.Parse(splitted[2]);				        //icoon
                                int subicons = int.Parse(splitted[3]);			        //subicon op icoon
                                serv.icons[rooms, icons].fnc[subicons] = int.Parse(splitted[4]);
                                if (serv.icons[rooms, icons].fnc[subicons] == 0x14)	//scene_change
                                {
                                    int i = int.Parse(splitted[5]);
									// Loads without a high nibble are remapped like sensor
									// addresses: 0x0305 becomes 0x3005.
									if ((i & 0xF000) != 0)							//als nw bestand
                                        serv.icons[rooms, icons].load[subicons] = i;
                                    else											//oud bestand
                                        serv.icons[rooms, icons].load[subicons] = ((i & 0x0F00) << 4) | (i & 0xFF);
                                }
                                else if (serv.icons[rooms, icons].fnc[subicons] == 0x1F)	//audiozone
                                {
                                    int i = int.Parse(splitted[5]);
                                    // When changedAudioZoneLoad is set, only the low byte is kept,
                                    // so 0x1203 becomes 0x03.
                                    if (changedAudioZoneLoad) serv.icons[rooms, icons].load[subicons] = i & 0xFF;
                                    else serv.icons[rooms, icons].load[subicons] = i;
                                }
                                else serv.icons[rooms, icons].load[subicons] = int.Parse(splitted[5]);

                                // Records with eight or more fields carry the centrale in field 6
                                // and options in field 7. Shorter records have options in field 6,
                                // and for the listed functions the centrale is taken from the
                                // keypad's own address; other functions leave mCen as it was.
                                if (splitted.Length >= 8)
                                {
                                    serv.icons[rooms, icons].mCen[subicons] = int.Parse(splitted[6]);
                                    serv.icons[rooms, icons].options[subicons] = int.Parse(splitted[7]);
                                }
                                else
                                {
                                    switch (serv.icons[rooms, icons].fnc[subicons])
                                    {
                                        case 1:
                                        case 2:
                                        case 6:
                                        case 0x14:
                                        case 0x1F:
                                        case 0x37:
                                            serv.icons[rooms, icons].mCen[subicons] = keypadCentrale;
                                            break;
                                    }
                                    serv.icons[rooms, icons].options[subicons] = int.Parse(splitted[6]);
                                }
                                serv.icons[rooms, icons].count++;
                            }
                            break;
                        case "s":
                            {
                                int index;
                                index = int.Parse(splitted[1]);
                                // A repeated setting index overwrites the earlier value instead of
                                // adding a second entry.
                                if (serv.mSettings.ContainsKey(index)) serv.mSettings[index] = int.Parse(splitted[2]);
                                else serv.mSettings.Add(index, int.Parse(splitted[2]));
                            }
                            break;
                        case "SERVUS":
                            // Tags other than r, i, s and SERVUS are ignored.
                            foundendoftext = true;
                            break;
                    }
                }
                sr.Close();
                if (!foundendoftext)
                {
                    MessageBox.Show(RsmText.GetString("msbText36"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                    return table;
                }
                // The layout is stored only if the keypad address is a known input interface;
                // otherwise the parsed data is dropped without a message.
                if (table.InputInterfaces.ContainsKey(keypadaddress)) table.servussen.Add(keypadaddress, serv);
            }
            catch (Exception)
            {
                if (sr != null) sr.Close();
                MessageBox.Show(RsmText.GetString("msbText36"), "CYLADEX " + RsmPro.GetString("Domotic_System"));
                return table;
            }
            return table;
        }

        #endregion

        /// <summary>
        /// Passes the directory to the speed table's own reader and ignores any exception, so a
        /// missing or bad file leaves the speeds as the reader left them.
        /// </summary>
        private DoipTable ReadMitsubishiSpeed(DoipTable table)
        {
            try
            {
                table.mitsubishiSpeeds.ReadFromFile(mDirName);
            }
            catch (Exception) {}
            return table;
        }
    }
}
