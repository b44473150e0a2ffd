/*
 * Reads the local.ini description of an installation into a DoipTable in three passes over the
 * same file, sharing "current" object variables that each line sets or reads. The first pass
 * builds objects: global settings, colours, input and output interfaces, their channels (motors,
 * relays, dimmers, buttons, audio zones, sensors, security inputs) and numbered functions. The
 * second pass re-reads the file, finds those objects again and attaches the '-' function-set lines
 * to buttons and functions. The third pass applies 'o' option lines and sensor '-' lines. A
 * structural problem returns null, and so does a file without a TTHIF line; a line that fails to
 * parse only raises the error flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Drawing;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.nbtfile.exceptions;
using be.cyladex.nbtbase.classes;
using be.cyladex.irtable.irtable;
using System.Linq;
using NBTTABLE;
using System.Threading;

namespace be.cyladex.nbtfile.doip
{
   public partial class IniReader : be.cyladex.nbtbase.interfaces.IPassWordRequester, be.cyladex.nbtbase.interfaces.ILogProvider, IDisposable {

		/// <summary>
		/// Returns the filled table, or null on failure. A line that throws inside a pass sets
		/// errorInIni and the pass moves to the next line, so a partly read file still yields a
		/// table and a warning message box. The "current" variables declared below only carry
		/// meaning between consecutive lines within one pass: an "I" or "F" header line sets them,
		/// and the "+", "-" and "o" lines that follow use them.
		/// </summary>
		public DoipTable ReadFileV1(DoipTable table, ICoolingSystemTypeService coolingSystemTypes, IHeatingSystemTypeService heatingSystemTypes)
		{
			Dictionary<short, TTAudioSource> changedAudioZoneLoad = new Dictionary<short, TTAudioSource>();
            
			StreamReader Mrdr = null;
			// Set by any per-line exception in any of the three passes, and checked only after the
			// whole file has been read.
			bool errorInIni = false;
			int landmark = 0;
			int lineNumber = 0;
			// Any exception outside the per-line handlers, such as one from opening the reader,
			// closes the reader if it was opened and makes the method return null.
			try{
				// Polls once a second for local.ini in mDirName, for at most 30 tries (about 30
				// seconds). After that it goes on whether or not the file has appeared.
				while (!File.Exists(mDirName + "\\local.ini") && landmark < 30){
					landmark++;
					Thread.Sleep(1000);
				}
				// lineNumber is passed by ref, so the count kept below starts from whatever value
				// GetLocalStreamReader leaves in it.
				Mrdr = GetLocalStreamReader(table, ref lineNumber);
				long startPos = Mrdr.BaseStream.Position;
				Interface crtInf = null;
				TTOutput crtTTO = null;
			    TTButton crtTTB = null;
				TTGlobalVar crtGlobVar = null;
				TTSensor crtTTS = null;
				// Holds the function object created by the last "F" line. The second and third
				// passes test its runtime type to decide what a '-' or 'o' line fills in.
				object crtLine = null;
				string line;
				string[] lineContents;
				// Only a TTHIF line anywhere in the file makes the method return a table. It is
				// reset before the second pass and checked after the third.
				bool hifPresent = false;

				int _FunctionType;
                while (!Mrdr.EndOfStream){
                    line = Mrdr.ReadLine();
                    lineNumber++;
					// Fields are separated by ';' with no quoting, and field 0 selects the record
					// kind. A record kind that no case handles is skipped.
					lineContents = line.Split(new char[] { ';' });
                    try
                    {
                        switch (lineContents[0])
                        {
                            case "TTHIF":
                                {
                                    hifPresent = true;
                                    break;
                                }

                            // A global-variables record. Fields 3 to 5 are stored as half-units: 3
                            // gives 1.5, and field 5 also has an offset of 80, so 90 gives
                            // (90-80)/2 = 5.
                            case "G":
                                {
                                    crtGlobVar = new TTGlobalVar();
                                    int heatingvalue = 0;
                                    // If the field is not an integer, TryParse leaves 0. If no
                                    // heating type has the parsed value, the type marked IsDefault
                                    // is used instead, and that may still be null.
                                    int.TryParse(lineContents[1], out heatingvalue);
                                    crtGlobVar.verwarming = heatingSystemTypes.GetHeatingSystemTypes().FirstOrDefault(x => x.Value == heatingvalue);
                                    if (crtGlobVar.verwarming == null) crtGlobVar.verwarming = heatingSystemTypes.GetHeatingSystemTypes().FirstOrDefault(x => x.IsDefault);
                                    int coolingvalue = 0;
                                    int.TryParse(lineContents[2], out coolingvalue);
                                    crtGlobVar.koeling = coolingSystemTypes.GetCoolingSystemTypes().FirstOrDefault(x => x.Value == coolingvalue);
                                    if (crtGlobVar.koeling == null) crtGlobVar.koeling = coolingSystemTypes.GetCoolingSystemTypes().FirstOrDefault(x => x.IsDefault);
                                    crtGlobVar.SetAnalogDelta((float)(float.Parse(lineContents[3]) / 2));
                                    crtGlobVar.SetDeltaTemp((float)(float.Parse(lineContents[4]) / 2));
                                    crtGlobVar.SetVriesTemp((float)((float.Parse(lineContents[5]) - 80) / 2));
                                    crtGlobVar.hysHum = Int32.Parse(lineContents[6]);
                                    crtGlobVar.hysLux = Int32.Parse(lineContents[7]);
                                    crtGlobVar.outpWait = Int32.Parse(lineContents[8]);
                                    crtGlobVar.dlaLong = Int32.Parse(lineContents[9]);
                                    crtGlobVar.fadeIn = Int32.Parse(lineContents[10]);
                                    crtGlobVar.fadeOut = Int32.Parse(lineContents[11]);
                                    // Fields 12 to 18 fill workdays[0] to workdays[6], one per
                                    // field.
                                    for (int i = 12; i <= 18; i++)
                                    {
                                        crtGlobVar.workdays[i - 12] = Int32.Parse(lineContents[i]);
                                    }
                                    crtGlobVar.autoZomertijd = Int32.Parse(lineContents[19]);
                                    crtGlobVar.nameKl = lineContents[20];
                                    crtGlobVar.nameIns = lineContents[21];
                                    crtGlobVar.adres1Kl = lineContents[22];
                                    crtGlobVar.adres2Kl = lineContents[23];
                                    crtGlobVar.adres1Ins = lineContents[24];
                                    crtGlobVar.adres2Ins = lineContents[25];
                                    // The optional trailing fields are read only when present.
                                    // Field 26 must hold at least six digit characters, read one
                                    // by one: "123456" gives TeltoNummer {1,2,3,4,5,6}.
                                    if (lineContents.Length > 26)
                                    {
                                        crtGlobVar.TeltoNummer[0] = Int32.Parse(lineContents[26].Substring(0, 1));
                                        crtGlobVar.TeltoNummer[1] = Int32.Parse(lineContents[26].Substring(1, 1));
                                        crtGlobVar.TeltoNummer[2] = Int32.Parse(lineContents[26].Substring(2, 1));
                                        crtGlobVar.TeltoNummer[3] = Int32.Parse(lineContents[26].Substring(3, 1));
                                        crtGlobVar.TeltoNummer[4] = Int32.Parse(lineContents[26].Substring(4, 1));
                                        crtGlobVar.TeltoNummer[5] = Int32.Parse(lineContents[26].Substring(5, 1));
                                    }
                                    if (lineContents.Length > 27) crtGlobVar.service.mNoactiondla = Int32.Parse(lineContents[27]);
                                    // Fields 28, 29 and 30 are read together. A line with 29 or 30
                                    // fields fails on the missing index, and that failure raises
                                    // the error flag.
                                    if (lineContents.Length > 28)
                                    {
                                        crtGlobVar.PcTime = Boolean.Parse(lineContents[28]);
                                        crtGlobVar.setTimeZone(lineContents[29]);
                                        crtGlobVar.BlinkOnError = Boolean.Parse(lineContents[30]);
                                    }
                                    // The function-set lines that follow a "G" record are consumed
                                    // here, in the first pass only. A set whose second field is
                                    // "s" becomes the service alarm, and any other becomes the
                                    // output-start set. In later passes crtGlobVar is non-null
                                    // after "G", so these same '-' lines are skipped there.
                                    while (Mrdr.Peek() == '-')
                                    {
                                        string[] lctr = Mrdr.ReadLine().Split(new char[] { ';' });
                                        if (lctr[1].Equals("s")) crtGlobVar.service.mAlarm = ReadTTFncSet(lctr, true);
                                        else crtGlobVar.outpStart = ReadTTFncSet(lctr, true);
                                    }
                                    table.GlbVar = crtGlobVar;
                                    break;
                                }
                            case "C":
                                {
                                    // Colour index 0 starts a new palette by clearing the list.
                                    // The colours that follow are appended in file order, so a
                                    // file that never writes index 0 adds to the existing list.
                                    // This relies on a "G" record earlier in the file having set
                                    // table.GlbVar.
                                    if (Int32.Parse(lineContents[1]) == 0) table.GlbVar.mColors.Clear();
                                    Color tempClr = Color.FromArgb(Int32.Parse(lineContents[2]), Int32.Parse(lineContents[3]), Int32.Parse(lineContents[4]));
                                    table.GlbVar.mColors.Add(tempClr);
                                    break;
                                }
                            // An interface record: type, name, then central unit, bus and address.
                            // Channels on the following "+" lines attach to this interface through
                            // crtInf.
                            case "I":
                                {
                                    crtTTO = null;
                                    crtTTB = null;
                                    crtTTS = null;
                                    crtLine = null;
                                    int t = Int32.Parse(lineContents[1]);
                                    string n = lineContents[2];
                                    int centrale = Int32.Parse(lineContents[3]);
                                    int bus = Int32.Parse(lineContents[4]);
                                    int adres = Int32.Parse(lineContents[5]);
                                    int startNumber = 0;
                                    int oldStartNumber = 0;
                                    int oldStartNumberLoad = 0;
                                    int functionId = 0;
                                    int startScene = 0;
                                    // Start numbers come from field 6 when present. A 7-field line
                                    // uses that one value for the old start, the old load start
                                    // and the function id. Longer lines carry these separately in
                                    // fields 7 to 9, with an optional start scene in field 10.
                                    if (lineContents.Length > 6)
                                    {
                                        startNumber = oldStartNumber = Int32.Parse(lineContents[6]);
                                        if (lineContents.Length > 7)
                                        {
                                            oldStartNumber = Int32.Parse(lineContents[7]);
                                            oldStartNumberLoad = Int32.Parse(lineContents[8]);
                                            functionId = Int32.Parse(lineContents[9]);
                                            if (lineContents.Length > 10) startScene = Int32.Parse(lineContents[10]);
                                        }
                                        else
                                        {
                                            oldStartNumber = startNumber;
                                            oldStartNumberLoad = startNumber;
                                            functionId = startNumber;
                                            startScene = 0;
                                        }

                                    }
                                    BusAdres ba = new BusAdres(centrale, bus, adres);
                                    if (Interface.GetIOType(t) == Interface.INPUT)
                                    {
                                        crtInf = InputInterface.CreateInputInterface(n, t, ba, oldStartNumber, oldStartNumberLoad, functionId, startScene, 0);
                                        // Interfaces are keyed by the hash of their bus address. A
                                        // second interface at the same address makes
                                        // Dictionary.Add throw, so that line is flagged and its
                                        // interface is not stored.
                                        table.InputInterfaces.Add(ba.GetHashCode(), (InputInterface)crtInf);
                                    }
                                    else if (Interface.GetIOType(t) == Interface.OUTPUT)
                                    {
                                        int g = 0;
                                        int dst = 0;
                                        int sds = 0;
                                        int ctr = 0;
                                        // This throwaway interface of the same type exists only so
                                        // GetGroup can tell which kind of output numbering type t
                                        // uses.
                                        OutputInterface oti = new OutputInterface("temp", t, new BusAdres(1, 1, 1), 1, 1, 1, 1);
                                        int lgrp = oti.GetGroup();
                                        // The start number becomes the first 1-based channel
                                        // number for the group's kind, spaced by the group's
                                        // channel count. For group 2 with startNumber 2 that is
                                        // dst = 2*8+1 = 17, and for group 4 it is g = 2*4+1 = 9.
                                        // Any other group leaves all four at 0.
                                        switch (lgrp)
                                        {
                                            case 2:
                                                dst = startNumber * 8 + 1;
                                                break;
                                            case 3:
                                                sds = startNumber * 8 + 1;
                                                break;
                                            case 4:
                                                g = startNumber * 4 + 1;
                                                break;
                                            case 5:
                                                ctr = startNumber * 2 + 1;
                                                break;
                                        }

                                        crtInf = new OutputInterface(n, t, ba, dst, sds, g, ctr);
                                        table.ointerfaces.Add(ba.GetHashCode(), (OutputInterface)crtInf);
                                    }
                                    break;
                                }
							// A channel record for the current interface. It returns null when no
							// interface line came before it. Field 1 is the channel index, field 2
							// the channel kind, field 3 the module number and field 4 the channel
							// name.
							case "+":
								{
									crtLine = null;
									if (crtInf == null){
										Mrdr.Close();
										return null;
									}
									int t = Int32.Parse(lineContents[1]);
									int mt = Int32.Parse(lineContents[2]);
									int mo = Int32.Parse(lineContents[3]);
									string namesw = lineContents[4];
									switch (mt){
										case 103:
											int pulseTime = Int32.Parse(lineContents[5]);
                                            int runtime = Int32.Parse(lineContents[6]);
                                            int motorIcon = Int32.Parse(lineContents[7]);
                                            int motorRoom = Int32.Parse(lineContents[8]);
                                            int motorPower = Int32.Parse(lineContents[9]);
                                            // The first motor channel fixes the interface's motor
                                            // base as module number minus index. With mo 17 at t 1
                                            // the base is 16, so every later motor gets number 16
                                            // + t whatever its own module field says.
                                            if (crtInf.mMotStart == -1) crtInf.mMotStart = mo - t;
											crtTTB = null;
											crtTTS = null;
											crtTTO = TTMotor.CreateMotor((nbtbase.constants.Interfaces)crtInf.GetKind(), namesw, motorIcon,
                                                motorRoom, (byte)crtInf.Address.CentralUnit,
                                                (short)(crtInf.mMotStart + t), motorPower, pulseTime, runtime);
											// "<NOT USED>" channels still become crtTTO but are
											// not stored in the interface. A channel at an index
											// already present replaces the earlier one.
											if (!(namesw.Equals("<NOT USED>"))){
												if (crtInf.mMotors.ContainsKey(t)) crtInf.mMotors[t] = (TTMotor)crtTTO;
												else crtInf.mMotors.Add(t, (TTMotor)crtTTO);
											}
											break;
										case 1:
											int act = Int32.Parse(lineContents[5]);
											int ld = Int32.Parse(lineContents[6]);
											int idleTime = Int32.Parse(lineContents[7]);
											// Relays and dimmers below use the same base rule as
											// motors, with their own mRelStart and mDimStart.
											if (crtInf.mRelStart == -1) crtInf.mRelStart = mo - t;
											crtTTB = null;
											crtTTS = null;
											crtTTO = new TTRelay(namesw, act, ld, (byte)crtInf.Address.CentralUnit, (short)(crtInf.mRelStart + t), idleTime);
											if (!(namesw.Equals("<NOT USED>"))){
												if (crtInf.mRelays.ContainsKey(t)) crtInf.mRelays[t] = (TTRelay)crtTTO;
												else crtInf.mRelays.Add(t, (TTRelay)crtTTO);
											}
											break;
										case 2:
											int act1 = Int32.Parse(lineContents[5]);
											int ld1 = Int32.Parse(lineContents[6]);
											int idleTime1 = Int32.Parse(lineContents[7]);
											if (crtInf.mDimStart == -1) crtInf.mDimStart = mo - t;
											crtTTB = null;
											crtTTS = null;
											crtTTO = new TTDimmer(namesw, act1, ld1, (byte)crtInf.Address.CentralUnit, (short)(crtInf.mDimStart + t), idleTime1);
											if (!(namesw.Equals("<NOT USED>"))){
												if (crtInf.mDimmers.ContainsKey(t)) crtInf.mDimmers[t] = (TTDimmer)crtTTO;
												else crtInf.mDimmers.Add(t, (TTDimmer)crtTTO);
											}
											break;
										// This kind only updates an existing button at index t.
										// When GetButtonAtIndex returns null, the line is read but
										// nothing is stored.
										case 52:
											bool itop = Boolean.Parse(lineContents[5]);
											bool irem = Boolean.Parse(lineContents[6]);
											bool ibis = Boolean.Parse(lineContents[7]);
											bool f = Boolean.Parse(lineContents[8]);
											string iset = lineContents[9];
											string icom = lineContents[10];
											crtTTO = null;
											crtTTS = null;
											crtTTB = ((InputInterface)crtInf).GetButtonAtIndex(t);
											if (crtTTB != null){
												crtTTB.Comment = namesw;
												crtTTB.EngravingBottom = icom;
												crtTTB.EngravingTop = iset;
												crtTTB.EnableRemote = irem;
												crtTTB.EnableButton = itop;
												crtTTB.Invert = f;
												crtTTB.IsBistable = ibis;
											}
											break;
										case 31:
											{
												crtTTO = null;
												crtTTB = null;
												crtTTS = null;
                                                int hash1 = Int32.Parse(lineContents[5]);
                                                int hash2 = Int32.Parse(lineContents[6]);
                                                int oldNr = 0;
                                                // If the interface's old audio-zone start is below
                                                // 256 but this zone number is above 256, only the
                                                // low byte is kept: 300 becomes 44. Rooms that
                                                // pointed at the full number 300 are moved to the
                                                // new zone's hash.
                                                if (((be.cyladex.nbtfile.doip.interfaces.audio.AVSoftInterface)crtInf).OldAudioZoneStart != -1
                                                    && ((be.cyladex.nbtfile.doip.interfaces.audio.AVSoftInterface)crtInf).OldAudioZoneStart < 256
                                                    && mo > 256)
                                                {
                                                    oldNr = mo;
                                                    mo = mo & 255;
                                                }
												TTAudioZone tta = new TTAudioZone(hash1, hash2, namesw, crtInf.Address.CentralUnit, (short)mo);
                                                if (oldNr > 0) { 
                                                    var roomsToBeModified = table.rooms.Select(x => x.Value).Where(x => x.GetAudioZone() == oldNr);
                                                    foreach (var room in roomsToBeModified)
                                                        room.SetAudioZone(tta.GetHashCode());
                                                }
                         
                                                // Audio zones are keyed by their hash code, so a
                                                // duplicate makes Add throw and the line is flagged.
                                                table.audiozones.Add(tta.GetHashCode(), tta);
												// Interface kinds 36, 46 and OLC22I4 also get an IR
												// table created on first use. All kinds record the
												// zone hash with its channel index.
												switch (((InputInterface)crtInf).Kind)
												{
													case (nbtbase.constants.Interfaces)36:
													case (nbtbase.constants.Interfaces)46:
													case nbtbase.constants.Interfaces.OLC22I4:
														InputInterface crtScn = (InputInterface)crtInf;
														crtScn.mAudZones.Add(tta.GetHashCode(), t);
														if (crtScn.mIRtable == null) crtScn.mIRtable = new SerialTable(crtScn.GetKind());
														break;
													default:
														crtInf.mAudZones.Add(tta.GetHashCode(), t);
														break;
												}
												break;
											}
										case 20:
											{
												int ssType = Int32.Parse(lineContents[5]);
												// The sensor number is the low byte of the module
												// number. The third pass looks sensors up by
												// (CentralUnit << 12) | (modNr & 255): central unit
												// 1 with module 300 gives 4096 | 44 = 4140.
												crtTTS = new TTSensor(namesw, crtInf.Address.CentralUnit, (short)(mo & 255));
												crtTTS.SetType(ssType);
												int ssHash = crtTTS.GetHashCode();
												table.Sensors.Add(ssHash, crtTTS);
												((InputInterface)crtInf).AddSensorForIndex(crtTTS, t);
												break;
											}
										case 61:
											{
												bool itop2 = Boolean.Parse(lineContents[5]);
												bool irem2 = Boolean.Parse(lineContents[6]);
												int oldnr = Int32.Parse(lineContents[7]);
												string zonename = lineContents[8];
												crtTTO = null;
												crtTTS = null;
												crtTTB = ((InputInterface)crtInf).CreateButtonForIndex(t, new TTFncSet(), new TTFncSet(),
														new TTFncSet(), new TTFncSet(), namesw, "", "", false, true, irem2, itop2);
												// A security input whose old number is above 256
												// gets a long-press set with function 189 and the
												// low byte: 260 gives load 4. A number from 1 to 256
												// gives function 61 with the number unchanged, and 0
												// gives no set.
												if (oldnr > 256) crtTTB.SetLFncSet(new TTFncSet(189, (short)(oldnr & 255), (byte)crtInf.Address.CentralUnit, 0, 0, 0));
												else if (oldnr > 0) crtTTB.SetLFncSet(new TTFncSet(61, (short)oldnr, (byte)crtInf.Address.CentralUnit, 0, 0, 0));
												// Security zones are shared by number. The first
												// input naming a zone number creates it with its
												// name, and later inputs with the same number keep
												// that first name.
												if (!table.seczones.ContainsKey(oldnr)) table.seczones.Add(oldnr, new SecZone(zonename));
												crtInf.AddInput(t, crtTTB);
                                                break;
											}
										// These channel kinds are accepted and ignored in every
										// pass. Any kind not listed makes the whole read return
										// null.
										case 30:
										case 51:
										case 215:
											{
												break;
											}
										default:
											{
												Mrdr.Close();
												return null;
											}
									}
									break;
								}
							// A function record: type, number and name. It clears the current
							// interface and channel, so the '-' and 'o' lines that follow belong
							// to this function.
							case "F":
                                {
									crtInf = null;
									crtTTO = null;
									crtTTB = null;
									crtTTS = null;
									_FunctionType = Int32.Parse(lineContents[1]);
									int fnr = Int32.Parse(lineContents[2]);
									string fname = lineContents[3];
									switch (_FunctionType)
									{
										case 3:
											crtLine = new TTProcesFnc(fname, (short)fnr);
											table.procesfncs.Add(fnr, (TTProcesFnc)crtLine);
											break;
										case 4:
											crtLine = new TTIfElseFnc(fname, (short)fnr);
											table.ifelsefncs.Add(fnr, (TTIfElseFnc)crtLine);
											break;
										case 5:
											crtLine = new TTTimedFnc(fname, (short)fnr, 0, 0);
											table.timedfncs.Add(fnr, (TTTimedFnc)crtLine);
											break;
										case 6:
											// For motor functions the number packs the central
											// unit in bits 16 to 23 and the motor number in the
											// low byte: 0x020005 gives unit 2 and number 5. The
											// full packed value stays the dictionary key.
											crtLine = new TTMotorFnc(fname, 0, 0, (byte)((fnr & 0xFF0000) >> 16), (short)(fnr & 255), 0, 0, 0);
											table.motorfncs.Add(fnr, (TTMotorFnc)crtLine);
											break;
										case 7:
											crtLine = new TTFanFnc(fname, (short)fnr);
											table.fanfncs.Add(fnr, (TTFanFnc)crtLine);
											break;
										case 8:
											{
												bool toggle = Boolean.Parse(lineContents[4]);
												crtLine = new TTLocalMood(fname, (short)fnr, 8);
												((TTLocalMood)crtLine).mToggle = toggle;
												table.localmoods.Add(fnr, (TTLocalMood)crtLine);
												break;
											}
										case 9:
											{
												bool toggle = Boolean.Parse(lineContents[4]);
												crtLine = new TTLocalMood(fname, (short)fnr, 9);
												((TTLocalMood)crtLine).mToggle = toggle;
												table.timedlmoods.Add(fnr, (TTLocalMood)crtLine);
												break;
											}
										case 10:
											{
												// General moods default to type 1 with the option
												// off when the optional fields are missing.
												int moodType = 1;
												bool moodOption = false;
												if (lineContents.Length > 4) moodType = Int32.Parse(lineContents[4]);
												if (lineContents.Length > 5) moodOption = Boolean.Parse(lineContents[5]);
												crtLine = new TTGeneralMood(fname, (byte)moodType, (short)fnr, moodOption);
												table.generalmoods.Add(fnr, (TTGeneralMood)crtLine);
												break;
											}
										case 11:
											crtLine = new TTTransFnc(fname, (short)fnr);
											table.transfncs.Add(fnr, (TTTransFnc)crtLine);
											break;
										case 15:
											crtLine = new TTFlag(fname, (short)fnr);
											table.flags.Add(fnr, (TTFlag)crtLine);
											break;
										case 54:
											{
												bool firstType = Boolean.Parse(lineContents[4]);
												crtLine = new TTMessage(fname, (short)fnr);
												// Field 4 set to true gives message type 0, and
												// false gives type 1.
												if (firstType) ((TTMessage)crtLine).mMessageType = 0;
												else ((TTMessage)crtLine).mMessageType = 1;
												table.messages.Add(fnr, (TTMessage)crtLine);
												break;
											}
										case 60:
											crtLine = new TTCondition(fname, (short)fnr);
											table.conditions.Add(fnr, (TTCondition)crtLine);
											break;
										case 118:
											{
												bool toggle = Boolean.Parse(lineContents[4]);
												crtLine = new TTLocalMood(fname, (short)fnr, 118);
												((TTLocalMood)crtLine).mToggle = toggle;
												table.stepfuncties.Add(fnr, (TTLocalMood)crtLine);
												break;
											}
										case 217:
											{
												int rgbType = Int32.Parse(lineContents[4]);
												crtLine = new TTRGBDimmer(fname, (short)fnr, (byte)rgbType);
												// RGB dimmers are the only functions keyed by the
												// object's hash code rather than by the file's
												// function number.
												table.rgbDimmers.Add(crtLine.GetHashCode(), (TTRGBDimmer)crtLine);
												break;
											}
									}
									break;
								}
						}
                    }
                    catch (Exception e)
                    {
                        errorInIni = true;
                    }
				}
				Mrdr.Close();
				// The file is read again from the start. The current-object variables are reset so
				// nothing from the end of the first pass leaks into the second.
				lineNumber = 0;
				Mrdr = GetLocalStreamReader(table, ref lineNumber);
				startPos = Mrdr.BaseStream.Position;
				crtInf = null;
				crtGlobVar = null;
				crtTTO = null;
				crtTTB = null;
				crtTTS = null;
				crtLine = null;
				hifPresent = false;
				_FunctionType = 0;
				while (!Mrdr.EndOfStream){
					line = Mrdr.ReadLine();
					lineNumber++;
					lineContents = line.Split(new char[] { ';' });
                    try
                    {
                        switch (lineContents[0])
                        {
                            case "TTHIF":
                                {
                                    hifPresent = true;
                                    break;
                                }
                            case "G":
                                {
                                    crtGlobVar = new TTGlobalVar();
                                    break;
                                }
                            // The interfaces already exist from the first pass and are looked up
                            // by bus-address hash. A missing address throws KeyNotFoundException
                            // and flags that line, leaving crtInf at its previous value.
                            case "I":
                                {
                                    crtTTO = null;
                                    crtGlobVar = null;
                                    crtTTB = null;
                                    crtTTS = null;
                                    crtLine = null;
                                    int t = Int32.Parse(lineContents[1]);
                                    string n = lineContents[2];
                                    int centrale = Int32.Parse(lineContents[3]);
                                    int bus = Int32.Parse(lineContents[4]);
                                    int adres = Int32.Parse(lineContents[5]);
                                    int modNr = -1;
                                    if (lineContents.Length > 6) modNr = Int32.Parse(lineContents[6]);
                                    BusAdres ba = new BusAdres(centrale, bus, adres);
                                    if (Interface.GetIOType(t) == Interface.INPUT)
                                    {
                                        crtInf = (InputInterface)table.InputInterfaces[ba.GetHashCode()];
                                    }
                                    else if (Interface.GetIOType(t) == Interface.OUTPUT)
                                    {
                                        crtInf = (OutputInterface)table.ointerfaces[ba.GetHashCode()];
                                    }
                                    break;
                                }
							case "+":
								{
									crtLine = null;
									crtGlobVar = null;
									if (crtInf == null){
										Mrdr.Close();
										return null;
									}
									int t = Int32.Parse(lineContents[1]);
									int mt = Int32.Parse(lineContents[2]);
									int modNr = Int32.Parse(lineContents[3]);
									string namesw = lineContents[4];
									switch (mt){
										case 103:
											crtTTB = null;
											crtTTS = null;
											// Channels are looked up by index in the dictionaries
											// filled in the first pass. A "<NOT USED>" channel was
											// never stored, so its lookup throws and the line is
											// flagged.
											crtTTO = crtInf.mMotors[t];
											break;
										case 1:
											crtTTB = null;
											crtTTS = null;
											crtTTO = crtInf.mRelays[t];
											break;
										case 2:
											crtTTB = null;
											crtTTS = null;
											crtTTO = crtInf.mDimmers[t];
											break;
										case 52:
											crtTTO = null;
											crtTTS = null;
											crtTTB = ((InputInterface)crtInf).GetButtonAtIndex(t);
											break;
										case 31:
											{
												break;
											}
										case 20:
											{
												crtTTS = table.Sensors[(crtInf.Address.CentralUnit << 12) | (modNr & 255)];
												break;
											}
										case 61:
											crtTTO = null;
											crtTTS = null;
											crtTTB = ((InputInterface)crtInf).GetButtonAtIndex(t);
											break;
										case 30:
										case 51:
										case 215:
											{
												break;
											}
										default:
											{
												Mrdr.Close();
												return null;
											}
									}
									break;
								}
							case "F":
								{
									crtInf = null;
									crtTTO = null;
									crtGlobVar = null;
									crtTTB = null;
									crtTTS = null;
									_FunctionType = Int32.Parse(lineContents[1]);
									int fnr = Int32.Parse(lineContents[2]);
									string fname = lineContents[3];
									// Fetches the function created in the first pass by type and
									// number, so the '-' lines that follow can fill its function
									// sets.
									crtLine = table.GetFunctionWithNumber((nbtbase.constants.Functions)_FunctionType, fnr, false);
									break;
								}
							// The attached object is chosen in priority order: sensor lines and
							// global-variable lines are left to other passes, then the current
							// button, then the current function. A '-' line with none of these
							// returns null.
							case "-":
								{
									if (crtTTS != null)
									{
										continue;
									}
									if (crtGlobVar != null)
									{
										continue;
									}
									if (crtTTB != null)
									{
										TTFncSet s = ReadTTFncSet(lineContents, true);
										// A button's "k" line sets its short-press function set.
										// Any other letter sets the long-press set.
										if (lineContents[1].Equals("k")) crtTTB.SetSFncSet(s);
										else
										{
											// On SNC22A and SNP14K interfaces, long-press sets
											// with function 1, 4 or 9 and Act 3 are stored with
											// Act 255.
											if(crtInf.Kind == nbtbase.constants.Interfaces.SNC22A || crtInf.Kind == nbtbase.constants.Interfaces.SNP14K)
											{
												switch (s.mFnc)
												{
													case 1:
													case 4:
													case 9:
														if (s.Act == 3) s.Act = 255;
														break;
												}
											}
											crtTTB.SetLFncSet(s);
										}
										continue;
									}
									if (crtLine == null)
									{
										Mrdr.Close();
										return null;
									}
									TTFncSet fs = ReadTTFncSet(lineContents, true);
									if (crtLine.GetType() == typeof(TTLocalMood))
									{
										// Local moods take up to ten output sets in file order,
										// each into the first slot whose mFnc is 0. An eleventh
										// line finds no free slot and is dropped.
										for (int i = 0; i < 10; i++)
										{
											if (((TTLocalMood)crtLine).mOutput[i].mFnc == 0)
											{
												((TTLocalMood)crtLine).mOutput[i] = fs;
												break;
											}
										}
									}
									else if (crtLine.GetType() == typeof(TTGeneralMood))
									{
										TTGeneralMood temGen = (TTGeneralMood)crtLine;
										// The letter "r" or function 1 sets a relay level, and "d"
										// or function 2 sets a dimmer level. Anything else goes to
										// the first free of five extra function slots.
										if (lineContents[1].Equals("r") || fs.mFnc == 1)
										{
											temGen.SetRlvl(fs.Load, fs.Lvl, fs.Centrale);
										}
										else if (lineContents[1].Equals("d") || fs.mFnc == 2)
										{
											temGen.SetDlvl(fs.Load, fs.Lvl, fs.Centrale);
										}
										else
										{
											for (int i = 0; i < 5; i++)
												if (temGen.GetExtFncs(i).mFnc == 0)
												{
													temGen.SetExtFncs(
														i,
														fs);
													break;
												}
										}
									}
									else if (crtLine.GetType() == typeof(TTRGBDimmer))
									{
										TTRGBDimmer temRgb = (TTRGBDimmer)crtLine;
										if (lineContents[1].Equals("r")) temRgb.Rood = fs;
										else if (lineContents[1].Equals("g")) temRgb.Groen = fs;
										else temRgb.Blauw = fs;
									}
									else if (crtLine.GetType() == typeof(TTTransFnc))
									{
										((TTTransFnc)crtLine).mOutput = fs;

									}
									else if (crtLine.GetType() == typeof(TTTimedFnc))
									{
										((TTTimedFnc)crtLine).mOutput = fs;
									}
									else if (crtLine.GetType() == typeof(TTIfElseFnc))
									{
										TTIfElseFnc temIfE = (TTIfElseFnc)crtLine;
										if (lineContents[1].Equals("i")) temIfE.mCondition = fs;
										else if (lineContents[1].Equals("t")) temIfE.mContrue = fs;
										else temIfE.mConfalse = fs;
									}
									else if (crtLine.GetType() == typeof(TTCondition))
									{
										TTCondition tempTtc = (TTCondition)crtLine;
										for (int i = 0; i < 5; i++)
										{
											if (tempTtc.GetOutput(i).mFnc == 0)
											{
												tempTtc.SetOutput(i, fs);
												break;
											}
										}
									}
									else if (crtLine.GetType() == typeof(TTProcesFnc))
									{
										TTProcesFnc tempTpf = (TTProcesFnc)crtLine;
										if (lineContents[1].Equals("c")) tempTpf.mChk = fs;
										else tempTpf.mOutp = fs;
									}
									else if (crtLine.GetType() == typeof(TTMotorFnc))
									{
										TTMotorFnc tempTmof = (TTMotorFnc)crtLine;
										// The "d" set gives the motor function its direction and
										// central unit, and copies room and icon from the relay it
										// drives when table.GetRelay finds one. Any other letter
										// sets the power output.
										if (lineContents[1].Equals("d"))
										{
											tempTmof.Centrale = fs.Centrale;
											tempTmof.Direction = fs;
											TTRelay rl = table.GetRelay(fs.Load, fs.Centrale);
											if (rl != null)
											{
												tempTmof.Room = rl.Room;
												tempTmof.Icon = rl.Icon;
											}

										}
										else
										{
											tempTmof.Power = fs;
										}
									}
									else if (crtLine.GetType() == typeof(TTFanFnc))
									{
										TTFanFnc tempTff = (TTFanFnc)crtLine;
										if (lineContents[1].Equals("l")) tempTff.mOutplight = fs;
										else tempTff.mOutpfan = fs;

									}
									else
									{
										// Any function type not handled above returns null for the
										// whole read.
										Mrdr.Close();
										return null;
									}
									break;
								}
                        }
                    }
                    catch (Exception e)
                    {
                        errorInIni = true;
					}
				}
				Mrdr.Close();
				lineNumber = 0;
				// The third pass handles option lines and sensor function sets. It re-resolves
				// interfaces, channels and functions the same way as the second pass.
				Mrdr = GetLocalStreamReader(table, ref lineNumber);
				while (!Mrdr.EndOfStream){
					line = Mrdr.ReadLine();
					lineNumber++;
					lineContents = line.Split(new char[] { ';' });
					try
					{
						switch (lineContents[0])
						{
							case "I":
								{
									crtTTO = null;
									crtTTB = null;
									crtTTS = null;
									crtLine = null;
									int t = Int32.Parse(lineContents[1]);
									string n = lineContents[2];
									int centrale = Int32.Parse(lineContents[3]);
									int bus = Int32.Parse(lineContents[4]);
									int adres = Int32.Parse(lineContents[5]);
									int modNr = -1;
									if (lineContents.Length > 6) modNr = Int32.Parse(lineContents[6]);
									BusAdres ba = new BusAdres(centrale, bus, adres);
									if (Interface.GetIOType(t) == Interface.INPUT)
									{
										crtInf = (InputInterface)table.InputInterfaces[ba.GetHashCode()];
									}
									else if (Interface.GetIOType(t) == Interface.OUTPUT)
									{
										crtInf = (OutputInterface)table.ointerfaces[ba.GetHashCode()];
									}
									break;
								}
							case "+":
								{
									crtLine = null;
									if (crtInf == null){
										Mrdr.Close();
										return null;
									}
									int t = Int32.Parse(lineContents[1]);
									int mt = Int32.Parse(lineContents[2]);
									int modNr = Int32.Parse(lineContents[3]);
									string namesw = lineContents[4];
									switch (mt){
										case 103:
											crtTTB = null;
											crtTTS = null;
											crtTTO = crtInf.mMotors[t];
											break;
										case 1:
											crtTTB = null;
											crtTTS = null;
											crtTTO = crtInf.mRelays[t];
											break;
										case 2:
											crtTTB = null;
											crtTTS = null;
											crtTTO = crtInf.mDimmers[t];
											break;
										case 52:
											crtTTO = null;
											crtTTS = null;
											crtTTB = ((InputInterface)crtInf).GetButtonAtIndex(t);
											break;
										case 31:
											{
												break;
											}
										case 20:
											{
												crtTTS = table.Sensors[(crtInf.Address.CentralUnit << 12) | (modNr & 255)];
												break;
											}
										case 61:
											crtTTO = null;
											crtTTS = null;
											crtTTB = ((InputInterface)crtInf).GetButtonAtIndex(t);
											break;
										case 30:
										case 51:
										case 215:
											{
												break;
											}
										default:
											{
												Mrdr.Close();
												return null;
											}
									}
									break;
								}
							case "F":
								{
									crtInf = null;
									crtTTO = null;
									crtTTB = null;
									crtTTS = null;
									_FunctionType = Int32.Parse(lineContents[1]);
									int fnr = Int32.Parse(lineContents[2]);
									string fname = lineContents[3];
									crtLine = table.GetFunctionWithNumber((nbtbase.constants.Functions)_FunctionType, fnr, false);
									break;
								}
							case "o":
								{
									if (crtTTS != null)
									{
										// Sensor option layouts depend on the sensor type. For
										// types 1, 12 and 105, functions 56 and 57 clear all three
										// loads of that slot to -1. The maximum and minimum
										// temperatures are read only when present.
										switch (crtTTS.GetSensType()){
											case 1:
											case 12:
											case 105:
												crtTTS.SetFnc(0, Int32.Parse(lineContents[1]));
												crtTTS.SetFnc(1, Int32.Parse(lineContents[2]));
												for (int i = 0; i < 2; i++){
													if (crtTTS.GetFnc(i) == 56 || crtTTS.GetFnc(i) == 57){
														crtTTS.SetLd1(i, -1);
														crtTTS.SetLd2(i, -1);
														crtTTS.SetLd3(i, -1);
													}
												}
												crtTTS.SetCompensationByte((byte)Int32.Parse(lineContents[3]));
												if (lineContents.Length > 4) crtTTS.SetSensMaxTemp(short.Parse(lineContents[4]));
												if (lineContents.Length > 5) crtTTS.SetSensMinTemp(short.Parse(lineContents[5]));
												break;

											case 7:
											case 11:
											case 102:
											case 107:
												crtTTS.mSignalType = Int32.Parse(lineContents[1]);
												crtTTS.mDecimals = Int32.Parse(lineContents[2]);
												crtTTS.mUnit = lineContents[3];
												crtTTS.mMinimum = float.Parse(lineContents[4]);
												crtTTS.mMaximum = float.Parse(lineContents[5]);
												break;

											case 6:
											case 104:
												{
													crtTTS.mSystemNr = Int32.Parse(lineContents[1]);
													crtTTS.mExternalZoneNr = Int32.Parse(lineContents[2]);
													break;
												}
											case 101:
												{
													crtTTS.mExternalZoneNr = Int32.Parse(lineContents[1]);
	                                                if (crtInf.Kind == nbtbase.constants.Interfaces.IR12T4AD) crtTTS.SpeedCount = 2;
													break;
												}
										}
										break;
									}
									// Room and icon options for local moods. Any delay fields from
									// field 3 onward replace the delay array with ten entries, so
									// more than ten delays throw and flag the line.
									if(crtLine != null){
										if (crtLine.GetType() == typeof(TTLocalMood)){
											TTLocalMood tempLm = (TTLocalMood)crtLine;
											tempLm.Room = Int32.Parse(lineContents[1]);
											tempLm.Icon = Int32.Parse(lineContents[2]);
											if(lineContents.Length > 3){
												tempLm.mDelay = new int[10];
												for(int delay = 3; delay < lineContents.Length; delay++){
													tempLm.mDelay[delay - 3] = Int32.Parse(lineContents[delay]);
												}
											}
										}
										else if (crtLine.GetType() == typeof(TTGeneralMood))
										{
											TTGeneralMood tempLm = (TTGeneralMood)crtLine;
											tempLm.Room = Int32.Parse(lineContents[1]);
											tempLm.Icon = Int32.Parse(lineContents[2]);
										}
										else if (crtLine.GetType() == typeof(TTTimedFnc))
										{
											((TTTimedFnc)crtLine).mDelay = Int32.Parse(lineContents[1]);
										}
										else if (crtLine.GetType() == typeof(TTCondition))
										{
											TTCondition tempCond = (TTCondition)crtLine;
											// Condition lines hold n logic values followed by n
											// condition bytes: "o;1;2;3;4" gives n = 2, logic from
											// fields 1 and 2, and conditions from fields 3 and 4.
											int sz = lineContents.Length - 1;
											sz /= 2;
											for (int i = 0; i < sz; i++)
											{
												tempCond.setLogic(i, Int32.Parse(lineContents[i + 1]));
												tempCond.SetCondition(i, Byte.Parse(lineContents[i + 1 + sz]));
											}
										}
										else if (crtLine.GetType() == typeof(TTProcesFnc))
										{
											TTProcesFnc tempPro = (TTProcesFnc)crtLine;
											tempPro.SetSetting(0, Int32.Parse(lineContents[1]));
											tempPro.SetSetting(1, Int32.Parse(lineContents[2]));
										}
										else if (crtLine.GetType() == typeof(TTFlag))
										{
											TTFlag tempF = (TTFlag)crtLine;
											tempF.Room = Int32.Parse(lineContents[1]);
											tempF.Icon = Int32.Parse(lineContents[2]);
										}
										else if (crtLine.GetType() == typeof(TTMotorFnc))
										{
											((TTMotorFnc)crtLine).mRuntimeUp = Int32.Parse(lineContents[1]);
											((TTMotorFnc)crtLine).mRuntimeDown = Int32.Parse(lineContents[1]);
										}
										else if (crtLine.GetType() == typeof(TTFanFnc))
										{
											TTFanFnc tempFan = (TTFanFnc)crtLine;
											tempFan.mSetting = Int32.Parse(lineContents[1]);
											tempFan.mDelay = Int32.Parse(lineContents[2]);
										}
										else if (crtLine.GetType() == typeof(TTMessage))
										{
											TTMessage tempMsg = (TTMessage)crtLine;
											// Trailing spaces are trimmed from both message texts.
											// Fields 3 up to the second-to-last name interfaces,
											// added once each, and the last field is the beep
											// count: "o;A;B;5;7;2" gives interfaces 5 and 7 and 2
											// beeps.
											tempMsg.SetText1(lineContents[1].TrimEnd(new char[] {' '}));
											tempMsg.SetText2(lineContents[2].TrimEnd(new char[] {' '}));
											for (int i = 3; i < lineContents.Length - 1; i++)
											{
												if (!tempMsg.mInterfaces.ContainsKey(Int32.Parse(lineContents[i])))
													tempMsg.mInterfaces.Add(Int32.Parse(lineContents[i]), new LcdInfo(Int32.Parse(lineContents[i]), true));
											}
											tempMsg.SetBeeps(Int32.Parse(lineContents[lineContents.Length - 1]));
										}
									}
									else if(crtInf != null){
										if (Interface.GetIOType(crtInf.GetKind()) == Interface.INPUT)
										{
											InputInterface crtInput = (InputInterface)crtInf;
											// Option lines for input interfaces are handed whole
											// to the interface, which works with the table and the
											// shared changedAudioZoneLoad map.
											crtInput.ProcesLineFromNbt(table, line, (byte)1, this.changedAudioZoneLoad);
										}
										else
										{
											if (crtInf.Kind == nbtbase.constants.Interfaces.CONTROLDIM_I8DP)
											{
												OutputInterface crtOutput = (OutputInterface)crtInf;
												// The options field is a bitmask with one bit per
												// dimmer: 0x11 sets the option on dimmers 0 and 4.
												int options = Int32.Parse(lineContents[1]);
                                                for (int i = 0; i < 8; i++)
                                                {
                                                    bool opt = false;
                                                    if ((options & (1 << i)) != 0) opt = true;
                                                    crtOutput.mDimmers[i].Option = opt;
                                                }
                                                // When dimmers 0 and 4 both have the option, a
                                                // type-249 output interface is added at the next
                                                // autobus address, with start numbers from
                                                // GetNextOLatch. Its eight relays copy room, icon
                                                // and name from the matching dimmers. A second add
                                                // at that address throws and flags the line.
                                                if (crtOutput.mDimmers[0].Option && crtOutput.mDimmers[4].Option)
                                                {
                                                    int[] nextDim249 = table.GetNextOLatch(249, crtInf.Address.CentralUnit);
                                                    BusAdres bo = new BusAdres(crtInf.Address.CentralUnit, crtInf.Address.Autobus, crtInf.Address.AutobusAddress + 1);
                                                    OutputInterface oi = new OutputInterface(crtInf.Name, 249, bo, nextDim249[0], nextDim249[1], nextDim249[2], nextDim249[3]);
                                                    table.ointerfaces.Add(bo.GetHashCode(), oi);

                                                    for (int i = 0; i < 8; i++)
                                                    {
                                                        TTDimmer disD = crtOutput.mDimmers[i];
                                                        TTRelay disR = oi.mRelays[i];
                                                        disR.Room = disD.Room;
                                                        disR.Icon = disD.Icon;
                                                        disR.Name = disD.Name;
                                                    }
                                                }
                                                else {
                                                    try
                                                    {
                                                        // Otherwise only the option flags are copied to an
                                                        // interface already at the next address. If none
                                                        // exists, the lookup throws into the empty handler
                                                        // and nothing changes.
                                                        OutputInterface oi = table.ointerfaces[new BusAdres(crtInf.Address.CentralUnit, crtInf.Address.Autobus, crtInf.Address.AutobusAddress + 1).GetHashCode()];
                                                        for (int i = 0; i < 8; i++)
                                                        {
                                                            TTDimmer disD = crtOutput.mDimmers[i];
                                                            TTRelay disR = oi.mRelays[i];
                                                            disR.Option = disD.Option;
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {

                                                    }
                                                }
                                               
                                            }
										}
									}
									else
									{
										Mrdr.Close();
										return null;
									}
									break;
								}
							case "-":
								{
									if (crtTTS != null){
	                                    TTFncSet s = ReadTTFncSet(lineContents, true);
										FncSet f = ReadFncSet(lineContents, false, table);
										// A sensor function-set line is passed to the sensor
										// together with its letter. An InvalidValueException
										// aborts the whole read with null, while other exceptions
										// only flag the line.
										try { crtTTS.ReadFncSetFromNbt(f, lineContents[1], table); }
										catch(InvalidValueException ex) { Mrdr.Close(); return null; }
										continue;
									}
									break;
								}
						}
                    }
                    catch (Exception e)
                    {
                        errorInIni = true;
					}
				}
				Mrdr.Close();
				// The file must contain a TTHIF line to be accepted. Only after that check does a
				// flagged line produce the warning, and the table is still returned.
				if(!hifPresent){ return null;}
				if (errorInIni) MessageBox.Show(RsmText.GetString("msbText38"),
						"CYLADEX " + RsmPro.GetString("Domotic_System"));
			}
			catch (Exception e){
				if (Mrdr != null) Mrdr.Close();
				return null;
			}
			return table;
		}
   }
}
