/*
 * Reads stored project table files from disk and turns them into a DoipTable, and also reads a
 * separate clock file into clock lines. Each public read opens the file into the shared stream
 * field s, checks a three-byte signature and then reads a version and a system number. Depending
 * on those, it decodes a fixed binary layout field by field, deserializes a BinaryFormatter graph
 * restricted by VersionBinder, or passes the header offset to an IniReader. The field readers all
 * advance the same stream, so their call order is the file layout, and they depend on the max_*
 * counts that setVars fills from the system number. Failures are pushed to LogStream before being
 * rethrown, and IniReader events are re-raised through this class's own events.
 */
using System;
using System.Collections.Generic;
using System.Text;
using be.cyladex.guitable.guitable;
using be.cyladex.oledtable.oledtable;
using be.cyladex.irtable.irtable;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.nbtbase.classes;

namespace NBTTABLE
{
	/// <summary>
	/// Every public read assigns its own stream to s and every private reader uses that same field,
	/// so one instance must not run two reads at the same time.
	/// </summary>
	public class nbtLezer : ILogProvider, IDisposable
	{
		/// <summary>
		/// Stream shared by the public read methods and all private readers; each public read opens
		/// it and closes it on its normal return paths.
		/// </summary>
		private global::System.IO.Stream s;
		/// <summary>
		/// Supplies the localized message texts for the prompts and message boxes shown while
		/// reading.
		/// </summary>
		private global::System.Resources.ResourceManager RsmText = new global::System.Resources.ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(global::be.cyladex.resources.Resources.ProsoftNames).Assembly);
	
		/// <summary>
		/// Supplies the localized captions used in message-box titles.
		/// </summary>
		private global::System.Resources.ResourceManager RsmPro = new global::System.Resources.ResourceManager("be.cyladex.resources.Resources.ProsoftNames", typeof(global::be.cyladex.resources.Resources.ProsoftNames).Assembly);

		/// <summary>
		/// These events are only raised by re-forwarding the matching IniReader events while an
		/// ini-format file is read in readTables.
		/// </summary>
		public event be.cyladex.nbtfile.doip.IRDB_Duplicates_Read_Handler IRDB_Duplicates_Read;
		public event be.cyladex.nbtfile.doip.OLED_Duplicates_Read_Handler OLED_Duplicates_Read;
		public event be.cyladex.nbtfile.doip.GUI_Button_V1_Read_Handler GUI_Button_V1_Read;
		public event GUI_Duplicate_Image_Read_Handler GUI_Duplicate_Image_Read;
		public event be.cyladex.nbtfile.doip.Protected_File_Handler Protected_File_Read;

        /// <summary>
        /// A replay window of 30 seconds means a subscriber that attaches shortly after a failure
        /// still receives the log entry.
        /// </summary>
        private global::System.Reactive.Subjects.ReplaySubject<LogEntry> _relayLogStream = new System.Reactive.Subjects.ReplaySubject<LogEntry>(TimeSpan.FromSeconds(30));
        public IObservable<LogEntry> LogStream { get { return _relayLogStream; } }


        /// <summary>
        /// The max_* counts give how many fixed-size records each table section holds; setVars sets
        /// them from the system number, and the readers loop exactly that many times, so a wrong
        /// count misaligns every later field.
        /// </summary>
        private int max_iinterfaces;

        private int max_audiozones;

        private int max_transfncs;

        private int max_timedfncs;

        private int max_ifelsefncs;

        private int max_fanfncs;

        private int max_motorfncs;

        private int max_localmoods;

        private int max_timedlmoods;

        private int max_generalmoods;

        private int max_sensors;

        private int max_conditions;

        private int max_messages;

        private int max_ointerfaces;

        private int max_procesfncs;

        private int max_flags;

        /// <summary>
        /// Servus count read from the fixed-layout file after the rooms; only when it is above zero
        /// are the address list, servus records, tuners and cameras present in the stream.
        /// </summary>
        private int servuscount;

		/// <summary>
		/// Directory handed to a new IniReader when readTables is called without one.
		/// </summary>
		private string mDirName;

		public nbtLezer(string dir)
		{
			this.mDirName = dir;
		}

		/// <summary>
		/// Returns null when the three signature bytes are not 75, 38 and then 80 or 78. Otherwise
		/// it returns a one-element array holding the next byte (third byte 80) or a four-element
		/// array holding the next four bytes (third byte 78). For example, a header 75, 38, 78, 3,
		/// 0, 0, 0 gives {3, 0, 0, 0}. Any exception is logged and then rethrown after the stream
		/// is closed.
		/// </summary>
		public int[] CheckFileVersion(string filename)
		{
			try
			{
				this.s = global::System.IO.File.Open(filename, global::System.IO.FileMode.Open, global::System.IO.FileAccess.Read);
				byte signature1 = (byte)this.s.ReadByte();
				byte signature2 = (byte)this.s.ReadByte();
				byte signature3 = (byte)this.s.ReadByte();
				// A file shorter than three bytes makes ReadByte return -1, which the byte cast
				// turns into 255, so it fails this check and yields null instead of throwing.
				if (signature1 != 75 || signature2 != 38 || (signature3 != 80 && signature3 != 78))
				{
					this.s.Close();
					this.s.Dispose();
					return null;
				}
				if (signature3 == 80)
				{
					byte version = (byte)this.s.ReadByte();
					this.s.Close();
					this.s.Dispose();
					return new int[]
					{
						version
					};
				}
				if (signature3 == 78)
				{
					int[] version = new int[4];
					for (int i = 0; i < 4; i++)
					{
						// The byte cast maps an end-of-file -1 to 255, so a truncated header still
						// produces four values.
						version[i] = (byte)this.s.ReadByte();
					}
					this.s.Close();
					this.s.Dispose();
					return version;
				}
			}
			catch (Exception ex)
			{

                // The exception is logged before the stream is closed, and the rethrow lets the
                // caller still see the original failure.
                _relayLogStream.OnNext(new LogEntry(Origin.File,"read nbt",this.GetType().Name,string.Format("Could not check the file version from file {0}. {1}",filename,ex),ex.StackTrace,global::System.Diagnostics.EventLogEntryType.Error));
				if (this.s != null)
				{
					this.s.Close();
					this.s.Dispose();
				}
				throw;
			}
			// The check above leaves only 80 or 78 as the third byte and both branches return, so
			// this line only satisfies the need for the method to end in a return.
			return null;
		}

		/// <summary>
		/// Returns the system byte that follows the version bytes, which is one byte after a third
		/// signature byte of 80 and four bytes after 78. A signature mismatch returns 3. A file
		/// that ends before the system byte returns -1, because ReadByte's int result is returned
		/// without a cast.
		/// </summary>
		public int CheckSystem(string filename)
		{
			try
			{
				this.s = global::System.IO.File.Open(filename, global::System.IO.FileMode.Open, global::System.IO.FileAccess.Read);
				byte signature1 = (byte)this.s.ReadByte();
				byte signature2 = (byte)this.s.ReadByte();
				byte signature3 = (byte)this.s.ReadByte();
				if (signature1 != 75 || signature2 != 38 || (signature3 != 80 && signature3 != 78))
				{
					this.s.Close();
					return 3;
				}
				// The version bytes are read only to step past them, so the following ReadByte
				// lands on the system number.
				if (signature3 == 80)
				{
					byte b4 = (byte)this.s.ReadByte();
				}
				else
				{
					byte b5 = (byte)this.s.ReadByte();
					byte b6 = (byte)this.s.ReadByte();
					byte b7 = (byte)this.s.ReadByte();
					byte b8 = (byte)this.s.ReadByte();
				}
				int result = this.s.ReadByte();
				this.s.Close();
				return result;
			}
			catch (Exception ex)
			{
				if (this.s != null)
				{
					this.s.Close();
				}

                _relayLogStream.OnNext(new LogEntry(Origin.File, "read nbt", this.GetType().Name, string.Format("Could not extract the system number from file {0}. {1}", filename, ex), ex.StackTrace, global::System.Diagnostics.EventLogEntryType.Error));
				throw;
			}
		}

		/// <summary>
		/// Non-import overload; it forwards with import set to false, so the loaded table is
		/// checked and the color-recall notice can be shown.
		/// </summary>
		public be.cyladex.nbtfile.doip.DoipTable readTables(string filename, be.cyladex.nbtfile.doip.IniReader rd, ICoolingSystemTypeService coolingSystemTypes, IHeatingSystemTypeService heatingSystemTypes, ITdsInterfaceService tdsInterfaceService)
		{
			return this.readTables(filename, false, rd, coolingSystemTypes, heatingSystemTypes, tdsInterfaceService);
		}

		public be.cyladex.nbtfile.doip.DoipTable readTables(string filename, bool import, be.cyladex.nbtfile.doip.IniReader inr, ICoolingSystemTypeService coolingSystemTypes, IHeatingSystemTypeService heatingSystemTypes, ITdsInterfaceService tdsInterfaceService)
		{
			be.cyladex.nbtfile.doip.DoipTable result;
			try
			{
				this.s = global::System.IO.File.Open(filename, global::System.IO.FileMode.Open, global::System.IO.FileAccess.Read);
				// The formatter is used only by the two graph paths, and each of them installs
				// VersionBinder before deserializing.
				global::System.Runtime.Serialization.IFormatter formatter = new global::System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				byte signature1 = (byte)this.s.ReadByte();
				byte signature2 = (byte)this.s.ReadByte();
				byte signature3 = (byte)this.s.ReadByte();
				if (signature1 != 75 || signature2 != 38 || (signature3 != 80 && signature3 != 78))
				{
					// After this message the method leaves the try block and reaches the close at
					// the end, which returns null.
					global::System.Windows.Forms.MessageBox.Show("nbtlezer: No NBT file");
					result = null;
				}
				else
				{
					// The ini path is the default; it is turned off for a one-byte version (third
					// signature byte 80) and for the exact four-byte version 3, 0, 0, 0.
					bool iniFormat = true;
					byte[] version = new byte[1];
					if (signature3 == 80)
					{
						iniFormat = false;
						version = new byte[]
						{
							(byte)this.s.ReadByte()
						};
					}
					else
					{
						if (signature3 == 78)
						{
							version = new byte[]
							{
								(byte)this.s.ReadByte(),
								(byte)this.s.ReadByte(),
								(byte)this.s.ReadByte(),
								(byte)this.s.ReadByte()
							};
							// For example, version bytes 3, 0, 0, 0 select the graph reader, while
							// 3, 1, 0, 0 or 4, 0, 0, 0 keep iniFormat true and go to the
							// IniReader.
							if (version[0] == 3 && version[1] == 0 && version[2] == 0 && version[3] == 0)
							{
								iniFormat = false;
							}
						}
					}
					// Systems 3, 5 and 6 pass without a prompt; systems 1 and 0 need a Yes from
					// the user; every other value, including -1 at end of file, is rejected.
					int systemNumber = this.s.ReadByte();
					if (systemNumber != 3 && systemNumber != 5 && systemNumber != 6)
					{
						if (systemNumber == 1)
						{
							if (global::System.Windows.Forms.MessageBox.Show(this.RsmText.GetString("msbText40").Replace("\\n", "\n"), "CYLADEX " + this.RsmPro.GetString("Domotic_System"), global::System.Windows.Forms.MessageBoxButtons.YesNo, global::System.Windows.Forms.MessageBoxIcon.Exclamation) != global::System.Windows.Forms.DialogResult.Yes)
							{
								this.s.Close();
								result = null;
								return result;
							}
						}
						else
						{
							if (systemNumber == 0)
							{
								if (global::System.Windows.Forms.MessageBox.Show(this.RsmText.GetString("msbText41").Replace("\\n", "\n"), "CYLADEX " + this.RsmPro.GetString("Domotic_System"), global::System.Windows.Forms.MessageBoxButtons.YesNo, global::System.Windows.Forms.MessageBoxIcon.Exclamation) != global::System.Windows.Forms.DialogResult.Yes)
								{
									this.s.Close();
									result = null;
									return result;
								}
							}
							else
							{
								global::System.Windows.Forms.MessageBox.Show("nbtlezer: No MICROS, MICROS+ or DOIP1 file");
								this.s.Close();
								result = null;
								return result;
							}
						}
					}
					// setVars must run before any record reader, because the readers loop over the
					// max_* counts it sets.
					this.setVars(systemNumber);
					if (!iniFormat)
					{
						Tables tables = new Tables(systemNumber);
						// Version 73 is the fixed-layout format: every value below sits at a
						// position implied by the previous reads, so the order of these calls must
						// not change.
						if (version.Length == 1 && version[0] == 73)
						{
							// 251 records of 53 bytes each, 13,303 bytes in all, are stepped over
							// before the input interface table begins.
							for (int i = 0; i < 251; i++)
							{
								byte[] skippedBytes = new byte[53];
								this.s.Read(skippedBytes, 0, 53);
							}
							tables.iinterfaces = this.readIInterface();
							tables.audiozones = this.readAudioZone();
							tables.transfncs = this.readTransFnc();
							tables.timedfncs = this.readTimedFnc();
							tables.ifelsefncs = this.readIfElseFnc();
							tables.fanfncs = this.readFanFnc();
							tables.motorfncs = this.readMotorFnc();
							tables.localmoods = this.readLocalMood();
							tables.timedlmoods = this.readTimedLMood();
							tables.generalmoods = this.readGeneralMood();
							tables.sensors = this.readSensor();
							// Baud rate and language are stored as four-byte little-endian values,
							// unlike most fields, which are single bytes or two-byte values.
							tables.baudrate = this.readVBLong();
							tables.glbVar.nameKl = this.readString(50);
							tables.glbVar.adres1Kl = this.readString(50);
							tables.glbVar.adres2Kl = this.readString(50);
							tables.glbVar.nameIns = this.readString(50);
							tables.glbVar.adres1Ins = this.readString(50);
							tables.glbVar.adres2Ins = this.readString(50);
							tables.taal = this.readVBLong();
							tables.glbVar.outpWait = this.s.ReadByte();
							tables.glbVar.dlaLong = this.s.ReadByte();
							// The workday bytes are read into a local array and then copied into a
							// freshly created array on glbVar.
							int[] workdays = new int[7];
							for (int j = 0; j < 7; j++)
							{
								workdays[j] = this.s.ReadByte();
							}
							tables.glbVar.workdays = new int[7];
							for (int k = 0; k < 7; k++)
							{
								tables.glbVar.workdays[k] = workdays[k];
							}
							tables.glbVar.verwarming = this.s.ReadByte();
							tables.glbVar.koeling = this.s.ReadByte();
							// These three single bytes are converted to float values before being
							// stored through the setters; the boolean and scale arguments differ
							// per field.
							tables.glbVar.SetDeltaTemp(ProsoftClass.GetFloatValue(this.s.ReadByte(), true, 1));
							tables.glbVar.SetVriesTemp(ProsoftClass.GetFloatValue(this.s.ReadByte(), false, 1));
							tables.glbVar.SetAnalogDelta(ProsoftClass.GetFloatValue(this.s.ReadByte(), true, 1));
							tables.glbVar.hysHum = this.s.ReadByte();
							tables.glbVar.hysLux = this.s.ReadByte();
							int[] teltoString = new int[7];
							for (int l = 0; l < 7; l++)
							{
								teltoString[l] = this.s.ReadByte();
							}
							tables.glbVar.TeltoString = teltoString;
							int[] teltoNummer = new int[7];
							for (int m = 0; m < 7; m++)
							{
								teltoNummer[m] = this.s.ReadByte();
							}
							tables.glbVar.TeltoNummer = teltoNummer;
							// The output-start setting is a full 10-byte function set rather than
							// a single byte.
							tables.glbVar.outpStart = this.readFncSet();
							tables.glbVar.autoZomertijd = this.s.ReadByte();
							tables.glbVar.fadeIn = this.s.ReadByte();
							tables.glbVar.fadeOut = this.s.ReadByte();
							tables.res1 = this.s.ReadByte();
							tables.res2 = this.s.ReadByte();
							tables.res3 = this.s.ReadByte();
							tables.active = this.s.ReadByte();
							tables.type = this.s.ReadByte();
							tables.initstr = this.readString(50);
							tables.telnr = this.readString(50);
							tables.callbacknr = this.readString(50);
							// Conditions are read after the sensors because readCondition looks up
							// each sensor's type to rescale condition levels.
							tables.conditions = this.readCondition(tables.sensors);
							tables.glbVar.service = this.readService();
							tables.messages = this.readMessage();
							tables.ointerfaces = this.readOInterface();
							tables.procesfncs = this.readProcesFnc();
							tables.flags = this.readFlag();
							tables.seczones = this.readSecZone();
							tables.rooms = this.readRoom();
							// When the count is zero the address list, servus records, tuners and
							// cameras are not read at all, and the trailing bytes come straight
							// after this byte.
							this.servuscount = this.s.ReadByte();
							if (this.servuscount > 0)
							{
								List<byte> list = new List<byte>();
								// 100 address bytes; readServus keys each servus by the position
								// of its number in this list.
								for (int n = 0; n < 100; n++)
								{
									list.Add((byte)this.s.ReadByte());
								}
								tables.SrvAdr = list;
								tables.servussen = this.readServus(this.servuscount, list);
								// Two tuner blocks with the same layout are read in a row, the
								// first stored as TV and the second as radio.
								tables.tvs = this.readTuner();
								tables.radios = this.readTuner();
								tables.cameras = this.readCamera();
							}
							// 101 bytes are consumed here so that the stream reaches the closing
							// signature.
							int[] trailingBytes = new int[101];
							for (int byteIndex = 0; byteIndex < 101; byteIndex++)
							{
								trailingBytes[byteIndex] = this.s.ReadByte();
							}
							// The fixed layout ends with the same three signature bytes it began
							// with; a mismatch means the reads above drifted out of step with the
							// file, and null is returned.
							signature1 = (byte)this.s.ReadByte();
							signature2 = (byte)this.s.ReadByte();
							signature3 = (byte)this.s.ReadByte();
							this.s.Close();
							if (signature1 != 75 || signature2 != 38 || signature3 != 80)
							{
								global::System.Windows.Forms.MessageBox.Show("nbtlezer: No NBT file");
								result = null;
								return result;
							}
							// The fixed-layout table is recalculated first and then converted, and
							// this path does not call LoadGui.
							tables = be.cyladex.nbtfile.doip.GConvertor.RecalTableToMicPlus(tables);
							result = this.ConvertToDoipTabel(tables, coolingSystemTypes, heatingSystemTypes);
							return result;
						}
						else
						{
							// Versions 75, 76 and 80 hold a serialized Tables graph; the binder
							// renames stored type names and refuses any type outside the project
							// table graph.
							if (version.Length == 1 && (version[0] == 75 || version[0] == 76 || version[0] == 80))
							{
								formatter.Binder = new nbtLezer.VersionBinder();
								tables = (Tables)formatter.Deserialize(this.s);
								// Fields not restored from the graph are set up again, and the
								// system number from the header replaces the deserialized one.
								tables.InitNonSerialized();
								tables.mSystem = systemNumber;
								// The graph must be followed by the closing signature 75, 38, 80;
								// otherwise the result is discarded.
								signature1 = (byte)this.s.ReadByte();
								signature2 = (byte)this.s.ReadByte();
								signature3 = (byte)this.s.ReadByte();
								this.s.Close();
								if (signature1 != 75 || signature2 != 38 || signature3 != 80)
								{
									global::System.Windows.Forms.MessageBox.Show("No NBT file");
									result = null;
									return result;
								}
								tables = be.cyladex.nbtfile.doip.GConvertor.RecalTableToMicPlus(tables);
								be.cyladex.nbtfile.doip.DoipTable doipTable = this.ConvertToDoipTabel(tables, coolingSystemTypes, heatingSystemTypes);
                                // After conversion the table goes through six nested
                                // post-processing calls, executed from the innermost outward, and
                                // the last one also receives the cooling and heating type
                                // services.
                                doipTable = be.cyladex.nbtfile.interfaces.Fix.FixTools.InitializateHeatSystemTypes(be.cyladex.nbtfile.interfaces.Fix.FixTools.FixFanCeilingSweepLevel(be.cyladex.nbtfile.interfaces.Fix.FixTools.FixSensorMinimumMaxium(be.cyladex.nbtfile.interfaces.Fix.FixTools.FixSensorZoneRangeOverlapsBecauseOfAircoIp(be.cyladex.nbtfile.interfaces.Fix.FixTools.FixAudioZoneAudioSourceLink(be.cyladex.nbtfile.interfaces.Fix.FixTools.FixCtcTunableWhiteReferences(doipTable))), tdsInterfaceService)), coolingSystemTypes, heatingSystemTypes);
								// The GUI page and button images are set only after the full table
								// has been built.
								this.LoadGui(doipTable, filename);
								result = doipTable;
								return result;
							}
							if (version.Length == 4 && version[0] == 3)
							{
								formatter.Binder = new nbtLezer.VersionBinder();
								tables = (Tables)formatter.Deserialize(this.s);
								tables.InitNonSerialized();
								signature1 = (byte)this.s.ReadByte();
								signature2 = (byte)this.s.ReadByte();
								signature3 = (byte)this.s.ReadByte();
								this.s.Close();
								if (signature1 != 75 || signature2 != 38 || signature3 != 78)
								{
									global::System.Windows.Forms.MessageBox.Show("No NBT file");
									result = null;
									return result;
								}
                                be.cyladex.nbtfile.doip.DoipTable doipTable = this.ConvertToDoipTabel(tables, coolingSystemTypes, heatingSystemTypes);
                                this.LoadGui(doipTable, filename);
								result = doipTable;
								return result;
							}
						}
					}
					else
					{
						// The offset just past the header, which is 8 bytes for a 78 signature
						// (three signature bytes, four version bytes and the system byte), is
						// passed on, and the stream is closed because IniReader reads the file by
						// name itself.
						int startPosition = (int)this.s.Position;
						this.s.Close();
						if (inr == null)
						{
							inr = new be.cyladex.nbtfile.doip.IniReader(this.mDirName);
						}
						try
						{
							// Subscribing here lets this class's own subscribers see IniReader's
							// events; the finally block removes each handler again, so a
							// caller-supplied reader does not keep calling this instance or
							// forward twice on a later call.
							inr.IRDB_Duplicates_Read += new be.cyladex.nbtfile.doip.IRDB_Duplicates_Read_Handler(this.FireIRDB_Duplicates_Read);
							inr.GUI_Button_V1_Read += new be.cyladex.nbtfile.doip.GUI_Button_V1_Read_Handler(this.FireGUI_Button_V1_Read);
							inr.OLED_Duplicates_Read += new be.cyladex.nbtfile.doip.OLED_Duplicates_Read_Handler(this.FireOLED_Duplicates_Read);
							inr.GUI_Duplicate_Image_Read += new be.cyladex.guitable.guitable.GUI_Duplicate_Image_Read_Handler(this.FireGUI_Duplicate_Image_Read);
							inr.Protected_File_Read += new be.cyladex.nbtfile.doip.Protected_File_Handler(this.FireProtected_File_Handler);
							be.cyladex.nbtfile.doip.DoipTable doipTable = inr.ReadFromDisk(filename, startPosition, import, coolingSystemTypes, heatingSystemTypes);
							if (doipTable != null)
							{
								// On import the table is returned without CheckTable and without
								// the color-recall message box.
								if (!import)
								{
									doipTable.CheckTable();
									if (inr.mRGB_GUI_RECALL)
									{
										global::System.Windows.Forms.MessageBox.Show(this.RsmText.GetString("msbText24"), "CYLADEX " + this.RsmPro.GetString("Domotic_System"));
									}
								}
								result = doipTable;
								return result;
							}
							result = null;
							return result;
						}
						finally
						{
							inr.IRDB_Duplicates_Read -= new be.cyladex.nbtfile.doip.IRDB_Duplicates_Read_Handler(this.FireIRDB_Duplicates_Read);
							inr.GUI_Button_V1_Read -= new be.cyladex.nbtfile.doip.GUI_Button_V1_Read_Handler(this.FireGUI_Button_V1_Read);
							inr.OLED_Duplicates_Read -= new be.cyladex.nbtfile.doip.OLED_Duplicates_Read_Handler(this.FireOLED_Duplicates_Read);
							inr.GUI_Duplicate_Image_Read -= new be.cyladex.guitable.guitable.GUI_Duplicate_Image_Read_Handler(this.FireGUI_Duplicate_Image_Read);
							inr.Protected_File_Read -= this.FireProtected_File_Handler;
						}
					}
				}
			}
			catch (Exception ex)
			{
                // Only the exception message is logged here, unlike the version check, which logs
                // the whole exception; the rethrow preserves the original stack.
                _relayLogStream.OnNext(new LogEntry(Origin.File, "read nbt", this.GetType().Name, string.Format("Failed to read tables. {0}", ex.Message), ex.StackTrace, global::System.Diagnostics.EventLogEntryType.Error));
                throw;
			}
			// Reached after a signature mismatch and when a non-ini version matches none of the
			// branches above; both cases return null.
			this.s.Close();
			result = null;
			return result;
		}

		/// <summary>
		/// Each Fire method re-raises an IniReader event through the matching event of this class,
		/// and only when it has at least one subscriber.
		/// </summary>
		private void FireProtected_File_Handler(IPassWordRequester ipass, int i)
		{
			if (this.Protected_File_Read != null)
			{
				this.Protected_File_Read.Invoke(ipass, i);
			}
		}

		private void FireGUI_Duplicate_Image_Read(GuiButton sender, string dir, string name, bool motor, string ImageIcon)
		{
			if (this.GUI_Duplicate_Image_Read != null)
			{
				this.GUI_Duplicate_Image_Read.Invoke(sender, dir, name, motor, ImageIcon);
			}
		}

		private void FireOLED_Duplicates_Read(SortedList<string, OLEDIcon> duplicates, be.cyladex.nbtfile.doip.DoipTable table)
		{
			if (this.OLED_Duplicates_Read != null)
			{
				this.OLED_Duplicates_Read.Invoke(duplicates, table);
			}
		}

		private void FireIRDB_Duplicates_Read(SortedList<string, SerialBrand> duplicates, be.cyladex.nbtfile.doip.DoipTable table)
		{
			if (this.IRDB_Duplicates_Read != null)
			{
				this.IRDB_Duplicates_Read.Invoke(duplicates, table);
			}
		}

		private void FireGUI_Button_V1_Read(int skin, GuiButton gb, be.cyladex.nbtfile.doip.DoipTable tabel)
		{
			if (this.GUI_Button_V1_Read != null)
			{
				this.GUI_Button_V1_Read.Invoke(skin, gb, tabel);
			}
		}

		/// <summary>
		/// Builds a DoipTable from a Tables object section by section, keeping each entry's source
		/// key where the target is keyed by number. It assigns default names to unnamed functions,
		/// moves system 0 or 1 tables to system 5, copies global values, and finishes with
		/// CheckTable and RecalTable, whose result is returned.
		/// </summary>
		private be.cyladex.nbtfile.doip.DoipTable ConvertToDoipTabel(Tables tabel, ICoolingSystemTypeService coolingSystemTypes, IHeatingSystemTypeService heatingSystemTypes)
		{
			// The DoipTable is created with the original system number, before system 0 or 1 is
			// switched to 5 below.
			be.cyladex.nbtfile.doip.DoipTable doipTable = new be.cyladex.nbtfile.doip.DoipTable(tabel.mSystem);
			// For system 0 or 1 the old system number is kept in mOldCentral, and the bus of the
			// first output interface whose kind is 111 to 114 or 131 and that gives a nonzero bus
			// becomes mOldCentralBus.
			if (tabel.mSystem == 0 || tabel.mSystem == 1)
			{
				doipTable.mOldCentral = tabel.mSystem;
				tabel.mSystem = 5;
				foreach (OInterface oInterface in tabel.ointerfaces.Values)
				{
					int kind = oInterface.GetKind();
					if ((kind >= 111 && kind <= 114) || kind == 131)
					{
						doipTable.mOldCentralBus = oInterface.mAdres.Autobus;
					}
					if (doipTable.mOldCentralBus != 0)
					{
						break;
					}
				}
			}
			foreach (OInterface oInterface in tabel.ointerfaces.Values)
			{
				// Output interfaces are keyed by the hash code of their address rather than by
				// their source index.
				doipTable.ointerfaces.Add(oInterface.mAdres.GetHashCode(), oInterface.ConvertToOutputInterface());
			}
			foreach (AudioZone audioZone in tabel.audiozones.Values)
			{
				// The source key is found by looking up the value's index, so each converted zone
				// keeps the key it had in the source list.
				doipTable.audiozones.Add(tabel.audiozones.Keys[tabel.audiozones.IndexOfValue(audioZone)], audioZone.ConvertToTTAudioZone());
			}
			foreach (KeyValuePair<int, Sensor> sensorEntry in tabel.sensors)
			{
				if (sensorEntry.Value.Name == null)
				{
					// An unnamed sensor gets a name from its key, so key 7 becomes "Sensor 7".
					sensorEntry.Value.Name = "Sensor " + sensorEntry.Key.ToString();
				}
				be.cyladex.nbtfile.doip.TTSensor ttsensor = sensorEntry.Value.ConvertToTTSensor(tabel.sensors.Keys[tabel.sensors.IndexOfValue(sensorEntry.Value)]);
				// The sensor key is ORed with 4096 when stored, so source key 5 is stored under
				// 4101, while the converter receives the plain key.
				doipTable.Sensors.Add(tabel.sensors.Keys[tabel.sensors.IndexOfValue(sensorEntry.Value)] | 4096, ttsensor);
			}
			foreach (IInterface iinterface in tabel.iinterfaces.Values)
			{
				doipTable.InputInterfaces.Add(iinterface.mAdres.GetHashCode(), iinterface.ConvertToInputInterface(doipTable));
			}
			foreach (be.cyladex.guitable.guitable.GuiTable guiTable in tabel.guis)
			{
				doipTable.AddGUI(guiTable.ConvertToDoipGuiTable());
			}
			foreach (KeyValuePair<int, TransFnc> transFncEntry in tabel.transfncs)
			{
				if (transFncEntry.Value.Name == null)
				{
					transFncEntry.Value.Name = "TRA " + transFncEntry.Key.ToString();
				}
				// Unnamed functions get a prefix plus the key, such as "TRA 3", and the key is
				// also passed to the converter cast to short.
				doipTable.transfncs.Add(tabel.transfncs.Keys[tabel.transfncs.IndexOfValue(transFncEntry.Value)], transFncEntry.Value.ConvertToTTTransFnc(doipTable, (short)tabel.transfncs.Keys[tabel.transfncs.IndexOfValue(transFncEntry.Value)]));
			}
			foreach (KeyValuePair<int, TimedFnc> timedFncEntry in tabel.timedfncs)
			{
				if (timedFncEntry.Value.Name == null)
				{
					timedFncEntry.Value.Name = "TMD " + timedFncEntry.Key.ToString();
				}
				doipTable.timedfncs.Add(tabel.timedfncs.Keys[tabel.timedfncs.IndexOfValue(timedFncEntry.Value)], timedFncEntry.Value.ConvertToTTTimedFnc(doipTable, (short)tabel.timedfncs.Keys[tabel.timedfncs.IndexOfValue(timedFncEntry.Value)]));
			}
			foreach (KeyValuePair<int, IfElseFnc> ifElseFncEntry in tabel.ifelsefncs)
			{
				if (ifElseFncEntry.Value.Name == null)
				{
					ifElseFncEntry.Value.Name = "IFE " + ifElseFncEntry.Key.ToString();
				}
				doipTable.ifelsefncs.Add(tabel.ifelsefncs.Keys[tabel.ifelsefncs.IndexOfValue(ifElseFncEntry.Value)], ifElseFncEntry.Value.ConvertToTTIfElseFnc(doipTable, (short)tabel.ifelsefncs.Keys[tabel.ifelsefncs.IndexOfValue(ifElseFncEntry.Value)]));
			}
			foreach (KeyValuePair<int, FanFnc> fanFncEntry in tabel.fanfncs)
			{
				if (fanFncEntry.Value.Name == null)
				{
					fanFncEntry.Value.Name = "FAN " + fanFncEntry.Key.ToString();
				}
				doipTable.fanfncs.Add(tabel.fanfncs.Keys[tabel.fanfncs.IndexOfValue(fanFncEntry.Value)], fanFncEntry.Value.ConvertToTTFanFnc(doipTable, (short)tabel.fanfncs.Keys[tabel.fanfncs.IndexOfValue(fanFncEntry.Value)]));
			}
			foreach (KeyValuePair<int, MotorFnc> motorFncEntry in tabel.motorfncs)
			{
				if (motorFncEntry.Value.Name == null)
				{
					motorFncEntry.Value.Name = "MTR " + motorFncEntry.Key.ToString();
				}
				doipTable.motorfncs.Add(tabel.motorfncs.Keys[tabel.motorfncs.IndexOfValue(motorFncEntry.Value)], motorFncEntry.Value.ConvertToTTMotorFnc((short)tabel.motorfncs.Keys[tabel.motorfncs.IndexOfValue(motorFncEntry.Value)], doipTable));
			}
			foreach (KeyValuePair<int, LocalMood> localMoodEntry in tabel.localmoods)
			{
				if (localMoodEntry.Value.Name == null)
				{
					localMoodEntry.Value.Name = "LMD " + localMoodEntry.Key.ToString();
				}
				// Local moods convert with kind 8 and timed moods with kind 9, the same kinds
				// their readers give them.
				doipTable.localmoods.Add(tabel.localmoods.Keys[tabel.localmoods.IndexOfValue(localMoodEntry.Value)], localMoodEntry.Value.ConvertToTTLocalmood(doipTable, 8, tabel.localmoods.Keys[tabel.localmoods.IndexOfValue(localMoodEntry.Value)]));
			}
			foreach (RGBDimmer rgbdimmer in tabel.rgbDimmers.Values)
			{
				doipTable.rgbDimmers.Add(tabel.rgbDimmers.Keys[tabel.rgbDimmers.IndexOfValue(rgbdimmer)], (be.cyladex.nbtfile.doip.TTRGBDimmerBase)rgbdimmer.ConvertToTTRGB(doipTable, tabel.rgbDimmers.Keys[tabel.rgbDimmers.IndexOfValue(rgbdimmer)]));
			}
			foreach (KeyValuePair<int, LocalMood> timedMoodEntry in tabel.timedlmoods)
			{
				if (timedMoodEntry.Value.Name == null)
				{
					// Timed local moods get the same "TMD " default prefix as timed functions.
					timedMoodEntry.Value.Name = "TMD " + timedMoodEntry.Key.ToString();
				}
				doipTable.timedlmoods.Add(tabel.timedlmoods.Keys[tabel.timedlmoods.IndexOfValue(timedMoodEntry.Value)], timedMoodEntry.Value.ConvertToTTLocalmood(doipTable, 9, tabel.timedlmoods.Keys[tabel.timedlmoods.IndexOfValue(timedMoodEntry.Value)]));
			}
			foreach (KeyValuePair<int, GeneralMood> generalMoodEntry in tabel.generalmoods)
			{
				if (generalMoodEntry.Value.Name == null)
				{
					generalMoodEntry.Value.Name = "GMD " + generalMoodEntry.Key.ToString();
				}
				be.cyladex.nbtfile.doip.TTGeneralMood ttgeneralMood = generalMoodEntry.Value.ConvertToTTGeneralMood(doipTable, tabel.generalmoods.Keys[tabel.generalmoods.IndexOfValue(generalMoodEntry.Value)]);
				// General moods are keyed by the hash code of the converted mood, not by their
				// source key.
				doipTable.generalmoods.Add(ttgeneralMood.GetHashCode(), ttgeneralMood);
			}
			foreach (Condition condition in tabel.conditions.Values)
			{
				doipTable.conditions.Add(tabel.conditions.Keys[tabel.conditions.IndexOfValue(condition)], condition.ConvertToTTCondition(doipTable, (short)tabel.conditions.Keys[tabel.conditions.IndexOfValue(condition)]));
			}
			foreach (Message message in tabel.messages.Values)
			{
				doipTable.messages.Add(tabel.messages.Keys[tabel.messages.IndexOfValue(message)], message.ConvetToTTMessage((short)tabel.messages.Keys[tabel.messages.IndexOfValue(message)]));
			}
			foreach (ProcesFnc procesFnc in tabel.procesfncs.Values)
			{
				doipTable.procesfncs.Add(tabel.procesfncs.Keys[tabel.procesfncs.IndexOfValue(procesFnc)], procesFnc.ConvertToTTProcesFnc(doipTable, (short)tabel.procesfncs.Keys[tabel.procesfncs.IndexOfValue(procesFnc)]));
			}
			foreach (Flag nbtFlag in tabel.flags.Values)
			{
				doipTable.flags.Add(tabel.flags.Keys[tabel.flags.IndexOfValue(nbtFlag)], nbtFlag.ConvertToTTFlag(tabel.flags.Keys[tabel.flags.IndexOfValue(nbtFlag)]));
			}
			doipTable.seczones = tabel.seczones;
			foreach (KeyValuePair<int, Room> roomEntry in tabel.rooms)
			{
				doipTable.rooms.Add(roomEntry.Key, roomEntry.Value);
			}
			doipTable.servussen = tabel.servussen;
			// A servus whose rooms list has no mCen gets an all-zero 50-entry mCen for rooms, and
			// each of its 8 by 50 icon lists gets an mCen whose 50 entries are all 1.
			foreach (Servus servus in doipTable.servussen.Values)
			{
				if (servus.rooms.mCen == null)
				{
					servus.rooms.mCen = new int[50];
					for (int i = 0; i < 8; i++)
					{
						for (int j = 0; j < 50; j++)
						{
							servus.icons[i, j].mCen = new int[50];
							for (int k = 0; k < 50; k++)
							{
								servus.icons[i, j].mCen[k] = 1;
							}
						}
					}
				}
			}
			doipTable.tvs = tabel.tvs;
			doipTable.radios = tabel.radios;
			// The new table's camera cen array is saved and put back, so it survives the
			// replacement of the cameras with the source ones.
			int[] cen = doipTable.cameras.cen;
			doipTable.cameras = tabel.cameras;
			doipTable.cameras.cen = cen;
			// The colors list is set after UpdateOldValues has run, so the table always ends up
			// with an empty color list.
			List<global::System.Drawing.Color> colors = new List<global::System.Drawing.Color>();
			doipTable.GlbVar.UpdateOldValues(tabel.glbVar, doipTable, heatingSystemTypes, coolingSystemTypes);
			doipTable.GlbVar.mColors = colors;
			doipTable.SrvAdr = tabel.SrvAdr;
			doipTable.clocks = new SortedList<int, be.cyladex.nbtfile.doip.TTClockLine>();
			for (int l = 0; l < tabel.clocks.Count; l++)
			{
				be.cyladex.nbtfile.doip.TTClockLine ttclockLine = tabel.clocks.Values[l].ConvertToTTClock(doipTable);
				doipTable.clocks.Add(ttclockLine.mAdres.GetHashCode(), ttclockLine);
			}
			for (int m = 0; m < tabel.cards.Count; m++)
			{
				doipTable.cards.Add(tabel.cards[m].ConvertToTTCard());
			}
			doipTable.guilics = tabel.guilics;
			// Centrales is rebuilt from the source, and the lines below expect the rebuilt set to
			// contain key 1, which receives the IP address and port.
			doipTable.Centrales.Clear();
			for (int n = 0; n < tabel.centrales.Count; n++)
			{
				doipTable.Centrales.Add(tabel.centrales.Keys[n], tabel.centrales.Values[n].ConvertToDoipTable());
			}
			doipTable.Centrales[1].IpAdres = tabel.mIPaddress;
			doipTable.Centrales[1].PortNr = tabel.mPortNr;
			doipTable.baudrate = tabel.baudrate;
			doipTable.taal = tabel.taal;
			doipTable.res1 = tabel.res1;
			doipTable.res2 = tabel.res2;
			doipTable.res3 = tabel.res3;
			doipTable.active = tabel.active;
			doipTable.type = tabel.type;
			doipTable.mSystem = tabel.mSystem;
			// After the check the metadata version is set, and the returned table is the result of
			// RecalTable, not doipTable itself.
			doipTable.CheckTable();
			doipTable.NbtMetaData.SetVersionToMicrosCompactProject();
			return be.cyladex.nbtfile.doip.GConvertor.RecalTable(doipTable);
		}

		/// <summary>
		/// Reads a clock file with signature 84, 68, 83. The fourth byte selects the record format
		/// and the fifth byte is skipped. Each format has 100 fixed-size records, and only records
		/// whose device exists and whose function is nonzero become clock lines. This method never
		/// returns null: a wrong signature at either end or any exception yields an empty list.
		/// </summary>
		public SortedList<int, be.cyladex.nbtfile.doip.TTClockLine> ReadKlokken(string filename, be.cyladex.nbtfile.doip.DoipTable tabel)
		{
			SortedList<int, be.cyladex.nbtfile.doip.TTClockLine> result;
			try
			{
				this.s = global::System.IO.File.Open(filename, global::System.IO.FileMode.Open, global::System.IO.FileAccess.Read);
				global::System.Runtime.Serialization.IFormatter formatter = new global::System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				byte signature1 = (byte)this.s.ReadByte();
				byte signature2 = (byte)this.s.ReadByte();
				byte signature3 = (byte)this.s.ReadByte();
				if (signature1 != 84 || signature2 != 68 || signature3 != 83)
				{
					global::System.Windows.Forms.MessageBox.Show("nbtlezer: No Clk file");
					result = new SortedList<int, be.cyladex.nbtfile.doip.TTClockLine>();
				}
				else
				{
					SortedList<int, be.cyladex.nbtfile.doip.TTClockLine> clocks = new SortedList<int, be.cyladex.nbtfile.doip.TTClockLine>();
					byte formatVersion = (byte)this.s.ReadByte();
					byte b5 = (byte)this.s.ReadByte();
					if (formatVersion == 2)
					{
						// A format 2 record is 20 bytes: eight single bytes, a 10-byte function
						// set and two more bytes.
						for (int i = 0; i < 100; i++)
						{
							int minute = this.s.ReadByte();
							int hour = this.s.ReadByte();
							int day = this.s.ReadByte();
							int month = this.s.ReadByte();
							int year = this.s.ReadByte();
							int clockList = this.s.ReadByte();
							int repInterval = this.s.ReadByte();
							int repCount = this.s.ReadByte();
							be.cyladex.nbtbase.classes.FncSet fncSet = this.readFncSet();
							be.cyladex.nbtbase.classes.TTFncSet ttfncSet = be.cyladex.nbtfile.doip.GConvertor.ConvertFncSet(fncSet, tabel);
							int num9 = this.s.ReadByte();
							int num10 = this.s.ReadByte();
							// Years are stored as two digits: a value above 90 gets 1900 added,
							// and any other value gets the current year rounded down to a multiple
							// of 100 added.
							if (year > 90)
							{
								year += 1900;
							}
							else
							{
								year += global::System.DateTime.Now.Year - global::System.DateTime.Now.Year % 100;
							}
							DateTime dateTime = default(DateTime);
							// An impossible date, a failed device lookup or a duplicate key throws
							// inside this try, and the record is dropped without notice.
							try
							{
								if (tabel.GetDevice(new TTAdres(1, ttfncSet.mFnc, ttfncSet.Load)) != null)
								{
									dateTime = new DateTime(year, month, day, hour, minute, 0);
									if (ttfncSet.mFnc != 0)
									{
										// Each clock line receives the next free address from
										// GetNextFunctionAdress with arguments 69 and 1, and that
										// address's hash code becomes its key in the result.
										short nextFunctionAdress = (short)tabel.GetNextFunctionAdress(69, 1);
										be.cyladex.nbtfile.doip.TTClockLine ttclockLine = new be.cyladex.nbtfile.doip.TTClockLine(dateTime, ttfncSet, repCount, repInterval, clockList, 0, 1, nextFunctionAdress, false, "");
										ttclockLine.SetDays(tabel.GlbVar.GetWorkWeekendDays());
										clocks.Add(ttclockLine.mAdres.GetHashCode(), ttclockLine);
									}
								}
							}
							catch (Exception)
							{
							}
						}
					}
					else
					{
						// A format 1 record is 13 bytes, with function, load and level as raw
						// single bytes; those are passed through CheckOldFnc before being
						// converted.
						if (formatVersion == 1)
						{
							for (int j = 0; j < 100; j++)
							{
								int minute = this.s.ReadByte();
								int hour = this.s.ReadByte();
								int day = this.s.ReadByte();
								int month = this.s.ReadByte();
								int year = this.s.ReadByte();
								int clockList = this.s.ReadByte();
								int repInterval = this.s.ReadByte();
								int repCount = this.s.ReadByte();
								int fnc = this.s.ReadByte();
								int load = this.s.ReadByte();
								int level = this.s.ReadByte();
								int num22 = this.s.ReadByte();
								int num23 = this.s.ReadByte();
								// Here the device lookup happens before the year is adjusted, so
								// records for missing devices skip the date handling entirely.
								if (tabel.TryGetDevice(1, fnc, load) != null)
								{
									be.cyladex.nbtbase.classes.FncSet convertedFncSet = this.CheckOldFnc(new be.cyladex.nbtbase.classes.FncSet(fnc, load, 0, (float)level, 1), tabel);
									if (year > 90)
									{
										year += 1900;
									}
									else
									{
										year += global::System.DateTime.Now.Year - global::System.DateTime.Now.Year % 100;
									}
									DateTime dateTime = default(DateTime);
									try
									{
										dateTime = new DateTime(year, month, day, hour, minute, 0);
										if (convertedFncSet.GetFnc() != 0)
										{
											short nextFunctionAdress = (short)tabel.GetNextFunctionAdress(69, 1);
											be.cyladex.nbtfile.doip.TTClockLine ttclockLine = new be.cyladex.nbtfile.doip.TTClockLine(dateTime, be.cyladex.nbtfile.doip.GConvertor.ConvertFncSet(convertedFncSet, tabel), repCount, repInterval, clockList, 0, 1, nextFunctionAdress, false, "");
											ttclockLine.SetDays(tabel.GlbVar.GetWorkWeekendDays());
											clocks.Add(ttclockLine.mAdres.GetHashCode(), ttclockLine);
										}
									}
									catch (Exception)
									{
									}
								}
							}
						}
					}
					// For a format byte other than 1 or 2 no records are read, and the three bytes
					// after the header are taken as the closing signature.
					signature1 = (byte)this.s.ReadByte();
					signature2 = (byte)this.s.ReadByte();
					signature3 = (byte)this.s.ReadByte();
					this.s.Close();
					if (signature1 != 84 || signature2 != 68 || signature3 != 83)
					{
						global::System.Windows.Forms.MessageBox.Show("nbtlezer: No Clk file");
						result = new SortedList<int, be.cyladex.nbtfile.doip.TTClockLine>();
					}
					else
					{
						result = clocks;
					}
				}
			}
			catch (Exception)
			{
				this.s.Close();
				result = new SortedList<int, be.cyladex.nbtfile.doip.TTClockLine>();
			}
			return result;
		}

		/// <summary>
		/// Remaps older function codes in place and returns the same FncSet. Codes 32 to 49 become
		/// function 66 with the old code in opt and the load lowered by one, and codes 21 to 27 and
		/// 29 become function 65 in the same way. Other codes pass through unchanged. Any exception
		/// returns a new empty FncSet.
		/// </summary>
		private be.cyladex.nbtbase.classes.FncSet CheckOldFnc(be.cyladex.nbtbase.classes.FncSet fs, be.cyladex.nbtfile.doip.DoipTable tabel)
		{
			be.cyladex.nbtbase.classes.FncSet result;
			try
			{
				int[] array = new int[]
				{
					1,
					2,
					4,
					5,
					8,
					14,
					20,
					29,
					59,
					117,
					234,
					586,
					1172,
					1759,
					3516,
					7031,
					10
				};
				switch (fs.GetFnc())
				{
				case 2:
				{
					be.cyladex.nbtfile.doip.BusAdres busaddrFromDimmer = tabel.GetBusaddrFromDimmer(fs.GetLd() - 1, 1);
					int num = 1;
					num += num * 16;
					break;
				}
				case 32:
				case 33:
				case 34:
				case 35:
				case 36:
				case 37:
				case 38:
				case 39:
				case 40:
				case 41:
				case 42:
				case 43:
				case 44:
				case 45:
				case 46:
				case 47:
				case 48:
				case 49:
				{
					// For code 44 the level is folded into opt and the level becomes 255; for
					// example, code 44 with level 3 ends up with fnc 66, opt 47 and level 255.
					// Code 36 is stored as opt 38.
					fs.SetOpt(fs.GetFnc());
					if (fs.GetFnc() == 44)
					{
						fs.SetOpt(44 + (int)fs.GetLvl());
						fs.SetLvl(255f);
					}
					if (fs.GetOpt() == 36)
					{
						fs.SetOpt(38);
					}
					fs.SetFnc(66);
					fs.SetLd(fs.GetLd() - 1);
					break;
				}
				case 21:
				case 22:
				case 23:
				case 24:
				case 25:
				case 26:
				case 27:
				case 29:
					fs.SetOpt(fs.GetFnc());
					fs.SetFnc(65);
					fs.SetLd(fs.GetLd() - 1);
					break;
				}
				result = fs;
			}
			catch (Exception)
			{
				result = new be.cyladex.nbtbase.classes.FncSet();
			}
			return result;
		}

		/// <summary>
		/// Each input interface record holds a 50-byte name, a two-byte kind, three two-byte
		/// settings and 8 switch records. Each switch record has two 10-byte function sets, a
		/// 50-byte comment, two 7-byte engravings and a two-byte flag word. Records with a blank
		/// name are still read in full so the stream stays aligned, and the list is keyed from 0.
		/// </summary>
		private ObjectList<int, IInterface> readIInterface()
		{
			ObjectList<int, IInterface> objectList = new ObjectList<int, IInterface>(this.max_iinterfaces);
			int kind;
			for (int i = 0; i < this.max_iinterfaces; i++)
			{
				string name = this.readString(50);
				kind = this.readVBInt();
				if (!name.Trim().Equals(""))
				{
					objectList.Add(i, new IInterface(name, kind));
					objectList[i].setAudiozone(this.readVBInt());
					objectList[i].setSensorzone(this.readVBInt());
					objectList[i].setOptions(this.readVBInt());
				}
				else
				{
					this.readVBInt();
					this.readVBInt();
					this.readVBInt();
				}
				for (int j = 0; j < 8; j++)
				{
					bool swBit = true;
					bool swDimmer = true;
					bool swMemory = false;
					bool swEditMood = false;
					be.cyladex.nbtbase.classes.FncSet shortFncSet = this.readFncSet();
					// Both switch function sets have their level forced to 3, whatever level the
					// file holds.
					shortFncSet.SetLvl(3f);
					be.cyladex.nbtbase.classes.FncSet longFncSet = this.readFncSet();
					longFncSet.SetLvl(3f);
					string comment = this.readString(50).Trim();
					string engravingTop = this.readString(7).Trim();
					string engravingBottom = this.readString(7).Trim();
					int with = this.readVBInt();
					// The flag word sets four switches: bits 128 and 64 clear the bit and dimmer
					// flags when absent, and bits 32 and 16 set memory and edit-mood when present.
					// For example, 192 gives bit and dimmer set with memory and edit-mood clear.
					if ((with & 128) == 0)
					{
						swBit = false;
					}
					if ((with & 64) == 0)
					{
						swDimmer = false;
					}
					if ((with & 32) > 0)
					{
						swMemory = true;
					}
					if ((with & 16) > 0)
					{
						swEditMood = true;
					}
					if (!name.Trim().Equals(""))
					{
						objectList[i].addSw(j, shortFncSet, longFncSet, comment, engravingTop, engravingBottom, swBit, swDimmer, swMemory, swEditMood);
					}
				}
			}
			return objectList;
		}

		/// <summary>
		/// Audio zones are keyed from 1 to max_audiozones, unlike most other tables, which start at
		/// 0.
		/// </summary>
		private ObjectList<int, AudioZone> readAudioZone()
		{
			ObjectList<int, AudioZone> objectList = new ObjectList<int, AudioZone>(this.max_audiozones);
			for (int i = 1; i <= this.max_audiozones; i++)
			{
				int kind = this.s.ReadByte();
				int param = this.s.ReadByte();
				string name = this.readString(50);
				if (!name.Trim().Equals(""))
				{
					objectList.Add(i, new AudioZone(kind, param, name));
				}
			}
			return objectList;
		}

		private ObjectList<int, TransFnc> readTransFnc()
		{
			ObjectList<int, TransFnc> objectList = new ObjectList<int, TransFnc>(this.max_transfncs);
			for (int i = 0; i < this.max_transfncs; i++)
			{
				string name = this.readString(50);
				be.cyladex.nbtbase.classes.FncSet output = this.readFncSet();
				if (!name.Trim().Equals(""))
				{
					objectList.Add(i, new TransFnc(name, output));
				}
			}
			return objectList;
		}

		/// <summary>
		/// Timed functions store the function set before the name, the reverse of the order used
		/// for transfer functions.
		/// </summary>
		private ObjectList<int, TimedFnc> readTimedFnc()
		{
			ObjectList<int, TimedFnc> objectList = new ObjectList<int, TimedFnc>(this.max_timedfncs);
			for (int i = 0; i < this.max_timedfncs; i++)
			{
				be.cyladex.nbtbase.classes.FncSet output = this.readFncSet();
				string name = this.readString(50);
				if (!name.Trim().Equals(""))
				{
					objectList.Add(i, new TimedFnc(name, output));
				}
			}
			return objectList;
		}

		private ObjectList<int, IfElseFnc> readIfElseFnc()
		{
			ObjectList<int, IfElseFnc> objectList = new ObjectList<int, IfElseFnc>(this.max_ifelsefncs);
			for (int i = 0; i < this.max_ifelsefncs; i++)
			{
				string name = this.readString(50);
				be.cyladex.nbtbase.classes.FncSet condition = this.readFncSet();
				be.cyladex.nbtbase.classes.FncSet conTrue = this.readFncSet();
				be.cyladex.nbtbase.classes.FncSet conFalse = this.readFncSet();
				if (!name.Trim().Equals(""))
				{
					objectList.Add(i, new IfElseFnc(name, condition, conTrue, conFalse));
				}
			}
			return objectList;
		}

		private ObjectList<int, FanFnc> readFanFnc()
		{
			ObjectList<int, FanFnc> objectList = new ObjectList<int, FanFnc>(this.max_fanfncs);
			for (int i = 0; i < this.max_fanfncs; i++)
			{
				be.cyladex.nbtbase.classes.FncSet light = this.readFncSet();
				be.cyladex.nbtbase.classes.FncSet fan = this.readFncSet();
				string name = this.readString(50);
				int setting = this.s.ReadByte();
				if (!name.Trim().Equals(""))
				{
					objectList.Add(i, new FanFnc(light, fan, name, setting));
				}
			}
			return objectList;
		}

		private ObjectList<int, MotorFnc> readMotorFnc()
		{
			ObjectList<int, MotorFnc> objectList = new ObjectList<int, MotorFnc>(this.max_motorfncs);
			for (int i = 0; i < this.max_motorfncs; i++)
			{
				be.cyladex.nbtbase.classes.FncSet direction = this.readFncSet();
				be.cyladex.nbtbase.classes.FncSet power = this.readFncSet();
				string name = this.readString(50);
				if (!name.Trim().Equals(""))
				{
					objectList.Add(i, new MotorFnc(direction, power, name));
				}
			}
			return objectList;
		}

		/// <summary>
		/// Each local mood record is 10 function sets, a toggle byte, a 50-byte name and room and
		/// icon bytes; entries are created with kind 8.
		/// </summary>
		private FunctionList<int, LocalMood> readLocalMood()
		{
			FunctionList<int, LocalMood> functionList = new FunctionList<int, LocalMood>(this.max_localmoods);
			for (int i = 0; i < this.max_localmoods; i++)
			{
					be.cyladex.nbtbase.classes.FncSet[] outputs = new be.cyladex.nbtbase.classes.FncSet[10];
				for (int j = 0; j < 10; j++)
				{
					outputs[j] = this.readFncSet();
				}
				int toggle = this.s.ReadByte();
				string name = this.readString(50);
				int room = this.s.ReadByte();
				int icon = this.s.ReadByte();
				if (!name.Trim().Equals(""))
				{
					functionList.Add(i, new LocalMood(outputs, toggle, room, icon, name, 8));
				}
			}
			return functionList;
		}

		/// <summary>
		/// Timed moods put the toggle byte first and are created with kind 9, but are otherwise
		/// laid out like local moods.
		/// </summary>
		private FunctionList<int, LocalMood> readTimedLMood()
		{
			FunctionList<int, LocalMood> functionList = new FunctionList<int, LocalMood>(this.max_timedlmoods);
			for (int i = 0; i < this.max_timedlmoods; i++)
			{
				int toggle = this.s.ReadByte();
				be.cyladex.nbtbase.classes.FncSet[] outputs = new be.cyladex.nbtbase.classes.FncSet[10];
				for (int j = 0; j < 10; j++)
				{
					outputs[j] = this.readFncSet();
				}
				string name = this.readString(50);
				int room = this.s.ReadByte();
				int icon = this.s.ReadByte();
				if (!name.Trim().Equals(""))
				{
					functionList.Add(i, new LocalMood(outputs, toggle, room, icon, name, 9));
				}
			}
			return functionList;
		}

		/// <summary>
		/// Each general mood record holds 241 relay bytes, 121 dimmer bytes, 6 function sets, a
		/// 50-byte name and two bytes for room and icon, 474 bytes in all.
		/// </summary>
		private FunctionList<int, GeneralMood> readGeneralMood()
		{
			int lastRelay = 240;
			int lastDimmer = 120;
			FunctionList<int, GeneralMood> functionList = new FunctionList<int, GeneralMood>(this.max_generalmoods);
			for (int i = 0; i < this.max_generalmoods; i++)
			{
				int[] relayLevels = new int[lastRelay + 1];
				int[] dimmerLevels = new int[lastDimmer + 1];
				be.cyladex.nbtbase.classes.FncSet[] extraFunctions = new be.cyladex.nbtbase.classes.FncSet[6];
				for (int j = 0; j <= lastRelay; j++)
				{
					relayLevels[j] = this.s.ReadByte();
				}
				for (int k = 0; k <= lastDimmer; k++)
				{
					dimmerLevels[k] = this.s.ReadByte();
				}
				for (int l = 0; l <= 5; l++)
				{
					extraFunctions[l] = this.readFncSet();
				}
				string name = this.readString(50);
				int room = this.s.ReadByte();
				int icon = this.s.ReadByte();
				if (!name.Trim().Equals(""))
				{
					functionList.Add(i, new GeneralMood(relayLevels, dimmerLevels, extraFunctions, name, room, icon));
				}
			}
			return functionList;
		}

		/// <summary>
		/// Sensors are keyed from 1. The first byte packs two values: for example, 43 gives bm = 43
		/// &amp; 7 = 3 and sensor = (43 &amp; 248) / 8 = 5.
		/// </summary>
		private ObjectList<int, Sensor> readSensor()
		{
			ObjectList<int, Sensor> objectList = new ObjectList<int, Sensor>(this.max_sensors);
			for (int i = 1; i <= this.max_sensors; i++)
			{
				byte b = (byte)this.s.ReadByte();
				int bm = b & 7;
				byte sensor = (byte)((b & 248) / 8);
				byte extra1 = (byte)this.s.ReadByte();
				byte extra2 = (byte)this.s.ReadByte();
				byte sonde = (byte)this.s.ReadByte();
				int[] data = new int[2];
				for (int j = 0; j < 2; j++)
				{
					data[j] = (byte)this.s.ReadByte();
				}
				int[] low = new int[2];
				for (int k = 0; k < 2; k++)
				{
					low[k] = (byte)this.s.ReadByte();
				}
				int[] medium = new int[2];
				for (int l = 0; l < 2; l++)
				{
					medium[l] = (byte)this.s.ReadByte();
				}
				int[] high = new int[2];
				for (int m = 0; m < 2; m++)
				{
					high[m] = (byte)this.s.ReadByte();
				}
				string name = this.readString(50);
				if (!name.Trim().Equals(""))
				{
					objectList.Add(i, new Sensor(bm, sensor, extra1, extra2, sonde, data, low, medium, high, name));
				}
			}
			return objectList;
		}

		/// <summary>
		/// Each condition has a 50-byte name, 6 function sets and 6 two-byte condition values. A
		/// function set with code 28 has its level rescaled according to the type of the sensor it
		/// names. The sensor is found by load, which readFncSet has already raised by one for code
		/// 28, matching the 1-based sensor keys.
		/// </summary>
		private ObjectList<int, Condition> readCondition(ObjectList<int, Sensor> sens)
		{
			ObjectList<int, Condition> objectList = new ObjectList<int, Condition>(this.max_conditions);
			for (int i = 0; i < this.max_conditions; i++)
			{
				string name;
				be.cyladex.nbtbase.classes.FncSet[] outputs = new be.cyladex.nbtbase.classes.FncSet[6];
				int[] conditions = new int[6];
				name = this.readString(50);
				for (int j = 0; j < 6; j++)
				{
					outputs[j] = this.readFncSet();
					if (outputs[j].GetFnc() == 28)
					{
						float level;
						int sensType = sens[outputs[j].GetLd()].GetSensType();
						switch (sensType)
						{
						case 1:
						case 6:
						case 101:
							// For sensor types 1, 6 and 101 the stored level is halved after
							// subtracting 80, so a level of 120 becomes 20.
							level = (outputs[j].GetLvl() - 80f) / 2f;
							break;
						case 3:
						case 4:
						case 5:
							// For sensor types 3, 4 and 5 the level is a logarithmic value, so 80
							// becomes 10 raised to 80 / 40, minus 1, which is 99.
							level = (float)(Math.Pow(10.0, (double)outputs[j].GetLvl() / 40.0) - 1.0);
							break;
						default:
							level = outputs[j].GetLvl();
							break;
						}
						outputs[j].SetLvl(level);
					}
				}
				for (int k = 0; k < 6; k++)
				{
					conditions[k] = this.readVBInt();
				}
				if (!name.Trim().Equals(""))
				{
					objectList.Add(i, new Condition(name, outputs, conditions));
				}
			}
			return objectList;
		}

		/// <summary>
		/// The service setting is one 10-byte function set followed by one heating-service byte.
		/// </summary>
		private Service readService()
		{
			be.cyladex.nbtbase.classes.FncSet fncSet = this.readFncSet();
			int heatingService = this.s.ReadByte();
			return new Service(fncSet, heatingService);
		}

		/// <summary>
		/// Each message record is a 50-byte name, two 16-byte lines, a type byte and a beep byte.
		/// </summary>
		private ObjectList<int, Message> readMessage()
		{
			ObjectList<int, Message> objectList = new ObjectList<int, Message>(this.max_messages);
			for (int i = 0; i < this.max_messages; i++)
			{
				string name = this.readString(50);
				string line1 = this.readString(16);
				string line2 = this.readString(16);
				int type = this.s.ReadByte();
				int beeps = this.s.ReadByte();
				if (!name.Trim().Equals(""))
				{
					objectList.Add(i, new Message(name, line1, line2, type, beeps));
				}
			}
			return objectList;
		}

		/// <summary>
		/// Each output interface record is a 50-byte name, kind and latch bytes, and 8 outputs of
		/// 57 bytes. Each output has a 50-byte name, an icon byte, a two-byte power value and four
		/// single bytes, the last two of which are not stored. This list is created without a
		/// capacity, unlike the other tables.
		/// </summary>
		private ObjectList<int, OInterface> readOInterface()
		{
			ObjectList<int, OInterface> objectList = new ObjectList<int, OInterface>();
			for (int i = 0; i < this.max_ointerfaces; i++)
			{
				string name = this.readString(50);
				int kind = this.s.ReadByte();
				int latch = this.s.ReadByte();
				Output[] outputs = new Output[8];
				for (int j = 0; j < 8; j++)
				{
					string outputName = this.readString(50);
					int icon = this.s.ReadByte();
					int power = this.readVBInt();
					int pulseTime = this.s.ReadByte();
					int room = this.s.ReadByte();
					int num7 = this.s.ReadByte();
					int num8 = this.s.ReadByte();
					outputs[j] = new Output(outputName, icon, power, pulseTime, room, 1);
				}
				if (!name.Trim().Equals(""))
				{
					objectList.Add(i, new OInterface(name, kind, latch, outputs));
				}
			}
			return objectList;
		}

		/// <summary>
		/// Each process function record is a 50-byte name, a check function set, an output function
		/// set and a two-byte setting.
		/// </summary>
		private ObjectList<int, ProcesFnc> readProcesFnc()
		{
			ObjectList<int, ProcesFnc> objectList = new ObjectList<int, ProcesFnc>(this.max_procesfncs);
			for (int i = 0; i < this.max_procesfncs; i++)
			{
				string name = this.readString(50);
				be.cyladex.nbtbase.classes.FncSet checkSet = this.readFncSet();
				be.cyladex.nbtbase.classes.FncSet outputSet = this.readFncSet();
				int setting = this.readVBInt();
				if (!name.Trim().Equals(""))
				{
					objectList.Add(i, new ProcesFnc(name, checkSet, outputSet, setting));
				}
			}
			return objectList;
		}

		/// <summary>
		/// Each flag record is a 50-byte name followed by room and icon bytes.
		/// </summary>
		private FunctionList<int, Flag> readFlag()
		{
			FunctionList<int, Flag> functionList = new FunctionList<int, Flag>(this.max_flags);
			for (int i = 0; i < this.max_flags; i++)
			{
				string name = this.readString(50);
				int room = this.s.ReadByte();
				int icon = this.s.ReadByte();
				if (!name.Trim().Equals(""))
				{
					functionList.Add(i, new Flag(name, room, icon));
				}
			}
			return functionList;
		}

		/// <summary>
		/// The security zone count is fixed at 512 for every system, rather than taken from
		/// setVars.
		/// </summary>
		private ObjectList<int, SecZone> readSecZone()
		{
			ObjectList<int, SecZone> objectList = new ObjectList<int, SecZone>(512);
			for (int i = 0; i < 512; i++)
			{
				string name = this.readString(50);
				if (!name.Trim().Equals(""))
				{
					objectList.Add(i, new SecZone(name));
				}
			}
			return objectList;
		}

		/// <summary>
		/// Rooms are a fixed 50 records of a 25-byte name, an audio zone byte and 6 sensor zone
		/// bytes.
		/// </summary>
		private ObjectList<int, Room> readRoom()
		{
			ObjectList<int, Room> objectList = new ObjectList<int, Room>(50);
			for (int i = 0; i < 50; i++)
			{
				string name = this.readString(25);
				int audioZone = this.s.ReadByte();
				int[] sensorZones = new int[6];
				for (int j = 0; j < 6; j++)
				{
					sensorZones[j] = this.s.ReadByte();
				}
				if (!name.Trim().Equals(""))
				{
					objectList.Add(i, new Room(name, audioZone, sensorZones));
				}
			}
			return objectList;
		}

		/// <summary>
		/// Reads aantal servus records, each a rooms item list followed by 8 by 50 icon item lists,
		/// which is 401 lists of 151 bytes, or 60,551 bytes per servus. Each servus is keyed by the
		/// index of its number in the address list read just before.
		/// </summary>
		private SortedList<int, Servus> readServus(int aantal, List<byte> serAdr)
		{
			SortedList<int, Servus> servussen = new SortedList<int, Servus>();
			for (byte servusNr = 1; servusNr <= (byte)aantal; servusNr += 1)
			{
				ItemList[,] icons = new ItemList[8, 50];
				ItemList rooms = this.readItemList();
				for (int i = 0; i < 8; i++)
				{
					for (int j = 0; j < 50; j++)
					{
						icons[i, j] = this.readItemList();
					}
				}
				for (int k = 0; k < 8; k++)
				{
					for (int l = 0; l < 50; l++)
					{
						// Inside every icon list, entries with function 20 or 31 have their load
						// raised by one.
						for (int m = 0; m < icons[k, l].count; m++)
						{
							if (icons[k, l].fnc[m] == 20)
							{
								icons[k, l].load[m] += 1;
							}
							if (icons[k, l].fnc[m] == 31)
							{
								icons[k, l].load[m] += 1;
							}
						}
					}
				}
				// SortedList.Add throws on a duplicate key, so two servus numbers that resolve to
				// the same index in the address list abort the read.
				servussen.Add(serAdr.IndexOf(servusNr), new Servus(rooms, icons));
			}
			return servussen;
		}

		/// <summary>
		/// A tuner block is 50 two-byte frequencies followed by 50 names of 25 bytes, 1,350 bytes
		/// in all.
		/// </summary>
		private Tuner readTuner()
		{
			int[] frequencies = new int[50];
			string[] names = new string[50];
			for (int i = 0; i < 50; i++)
			{
				frequencies[i] = this.readVBInt();
			}
			for (int j = 0; j < 50; j++)
			{
				names[j] = this.readString(25);
			}
			return new Tuner(frequencies, names);
		}

		/// <summary>
		/// A camera block is 50 two-byte frequencies, 50 names of 25 bytes, 50 function bytes, 50
		/// load bytes and two sets of 50 five-byte strings, 1,950 bytes in all.
		/// </summary>
		private Camera readCamera()
		{
			int[] frequencies = new int[50];
			string[] names = new string[50];
			int[] functions = new int[50];
			int[] loads = new int[50];
			string[] doorDtmf = new string[50];
			string[] talkDtmf = new string[50];
			for (int i = 0; i < 50; i++)
			{
				frequencies[i] = this.readVBInt();
			}
			for (int j = 0; j < 50; j++)
			{
				names[j] = this.readString(25);
			}
			for (int k = 0; k < 50; k++)
			{
				functions[k] = this.s.ReadByte();
			}
			for (int l = 0; l < 50; l++)
			{
				loads[l] = this.s.ReadByte();
			}
			for (int m = 0; m < 50; m++)
			{
				doorDtmf[m] = this.readString(5);
			}
			for (int n = 0; n < 50; n++)
			{
				talkDtmf[n] = this.readString(5);
			}
			return new Camera(frequencies, names, functions, loads, doorDtmf, talkDtmf);
		}

		/// <summary>
		/// An item list is 50 function bytes, 50 load bytes, 50 option bytes and a count byte, 151
		/// bytes in all; the central numbers are not stored in the file and are all set to 1.
		/// </summary>
		private ItemList readItemList()
		{
			int[] functions = new int[50];
			int[] loads = new int[50];
			int[] options = new int[50];
			int[] centrals = new int[50];
			for (int i = 0; i < 50; i++)
			{
				functions[i] = this.s.ReadByte();
			}
			for (int j = 0; j < 50; j++)
			{
				loads[j] = this.s.ReadByte();
			}
			for (int k = 0; k < 50; k++)
			{
				options[k] = this.s.ReadByte();
			}
			for (int l = 0; l < 50; l++)
			{
				centrals[l] = 1;
			}
			int count = this.s.ReadByte();
			return new ItemList(functions, loads, options, count, centrals);
		}

		/// <summary>
		/// Reads a fixed-width field of l bytes. A field whose first byte is zero is empty, and
		/// otherwise every byte becomes a character before trimming. Trim only removes whitespace,
		/// so zero bytes after the text stay in the string. A read that stops short at end of file
		/// leaves zero bytes in the buffer.
		/// </summary>
		private string readString(int l)
		{
			byte[] buffer = new byte[l];
			int bytesRead = this.s.Read(buffer, 0, l);
			string result;
			if (buffer[0] == 0)
			{
				result = "";
			}
			else
			{
				result = this.bytesToString(buffer, 0, l);
			}
			return result;
		}

		/// <summary>
		/// A two-byte little-endian unsigned value: bytes 52 and 18 give 18 * 256 + 52 = 4660, and
		/// the result is always between 0 and 65535.
		/// </summary>
		private int readVBInt()
		{
			byte[] buffer = new byte[2];
			int bytesRead = this.s.Read(buffer, 0, 2);
			return this.vbIntToInt(buffer);
		}

		/// <summary>
		/// A four-byte little-endian value; the arithmetic is unchecked, so a top byte of 128 or
		/// more wraps to a negative int, for example bytes 0, 0, 0, 128 give int.MinValue.
		/// </summary>
		private int readVBLong()
		{
			byte[] buffer = new byte[4];
			int bytesRead = this.s.Read(buffer, 0, 4);
			return this.vbLongToInt(buffer);
		}

		/// <summary>
		/// A function set is five two-byte values, 10 bytes in all, stored as function, option,
		/// load, level and delay. For functions 65, 28, 111, 66 and 20 the load is raised by one,
		/// so function 28 with a stored load of 4 comes out with load 5.
		/// </summary>
		private be.cyladex.nbtbase.classes.FncSet readFncSet()
		{
			byte[] buffer = new byte[2];
			int bytesRead = this.s.Read(buffer, 0, 2);
			int fnc = this.vbIntToInt(buffer);
			bytesRead = this.s.Read(buffer, 0, 2);
			int opt = this.vbIntToInt(buffer);
			bytesRead = this.s.Read(buffer, 0, 2);
			int load = this.vbIntToInt(buffer);
			bytesRead = this.s.Read(buffer, 0, 2);
			int level = this.vbIntToInt(buffer);
			bytesRead = this.s.Read(buffer, 0, 2);
			int delay = this.vbIntToInt(buffer);
			if (fnc == 65 || fnc == 28 || fnc == 111 || fnc == 66 || fnc == 20)
			{
				load++;
			}
			return new be.cyladex.nbtbase.classes.FncSet(fnc, load, opt, (float)level, delay, 1);
		}

		/// <summary>
		/// Each byte is cast straight to the char with the same code, 0 to 255, with no encoding
		/// applied, and the result is trimmed of whitespace.
		/// </summary>
		private string bytesToString(byte[] buffer, int offset, int count)
		{
			string text = "";
			for (int i = offset; i < count; i++)
			{
				text += ((char)buffer[i]).ToString();
			}
			return text.Trim();
		}

		private int vbIntToInt(byte[] buffer)
		{
			int num = 0;
			return num + buffer[1] * 256 + buffer[0];
		}

		private int vbLongToInt(byte[] buffer)
		{
			int num = 0;
			return num + buffer[3] * 256 * 256 * 256 + buffer[2] * 256 * 256 + buffer[1] * 256 + buffer[0];
		}

		/// <summary>
		/// Sets the record counts per system number: 0 and 1 have their own counts, and every other
		/// value, including the accepted 3, 5 and 6, uses the default counts. These counts must
		/// match the layout of the file being read.
		/// </summary>
		private void setVars(int system)
		{
			switch (system)
			{
			case 0:
				this.max_iinterfaces = 100;
				this.max_audiozones = 32;
				this.max_transfncs = 25;
				this.max_timedfncs = 70;
				this.max_ifelsefncs = 50;
				this.max_fanfncs = 10;
				this.max_motorfncs = 88;
				this.max_localmoods = 160;
				this.max_timedlmoods = 10;
				this.max_generalmoods = 20;
				this.max_sensors = 36;
				this.max_conditions = 40;
				this.max_messages = 20;
				this.max_ointerfaces = 67;
				this.max_procesfncs = 40;
				this.max_flags = 50;
				break;
			case 1:
				this.max_iinterfaces = 51;
				this.max_audiozones = 16;
				this.max_transfncs = 25;
				this.max_timedfncs = 40;
				this.max_ifelsefncs = 40;
				this.max_fanfncs = 10;
				this.max_motorfncs = 56;
				this.max_localmoods = 130;
				this.max_timedlmoods = 10;
				this.max_generalmoods = 20;
				this.max_sensors = 24;
				this.max_conditions = 35;
				this.max_messages = 50;
				this.max_ointerfaces = 36;
				this.max_procesfncs = 30;
				this.max_flags = 45;
				break;
			default:
				this.max_iinterfaces = 36;
				this.max_audiozones = 10;
				this.max_transfncs = 25;
				this.max_timedfncs = 30;
				this.max_ifelsefncs = 30;
				this.max_fanfncs = 10;
				this.max_motorfncs = 32;
				this.max_localmoods = 100;
				this.max_timedlmoods = 10;
				this.max_generalmoods = 20;
				this.max_sensors = 18;
				this.max_conditions = 30;
				this.max_messages = 50;
				this.max_ointerfaces = 23;
				this.max_procesfncs = 20;
				this.max_flags = 40;
				break;
			}
		}

		/// <summary>
		/// Only acts when the table has GUIs. If a folder named after the file with ".data" exists
		/// beside it, each page image is pointed into that folder. Otherwise the user is asked, and
		/// on Yes every page image is cleared and each button image is loaded from the GUI Icons
		/// folder next to the executable.
		/// </summary>
		private void LoadGui(be.cyladex.nbtfile.doip.DoipTable tempTables, string filename)
		{
			if (tempTables.guis != null && tempTables.guis.Count > 0)
			{
				global::System.IO.FileInfo fileInfo = new global::System.IO.FileInfo(filename);
				string directoryName = fileInfo.DirectoryName;
				string baseName = fileInfo.Name;
				// Every occurrence of ".nbt" is removed from the file name, so "house.nbt" gives
				// the folder name "house.data".
				baseName = baseName.Replace(".nbt", "");
				if (!global::System.IO.Directory.Exists(directoryName + "\\" + baseName + ".data"))
				{
					string message = this.RsmText.GetString("msbText19") + "\n" + this.RsmText.GetString("msbText20");
					if (global::System.Windows.Forms.MessageBox.Show(message, "CYLADEX " + this.RsmPro.GetString("Domotic_System"), global::System.Windows.Forms.MessageBoxButtons.YesNo, global::System.Windows.Forms.MessageBoxIcon.Exclamation, global::System.Windows.Forms.MessageBoxDefaultButton.Button2) == global::System.Windows.Forms.DialogResult.Yes)
					{
						foreach (be.cyladex.guitable.guitable.DoipGuiTable doipGuiTable in tempTables.guis.Values)
						{
							foreach (be.cyladex.guitable.guitable.GuiPage guiPage in doipGuiTable.mPages)
							{
								guiPage.SetImage("");
								foreach (global::be.cyladex.guitable.guitable.GuiButton guiButton in guiPage.mItems)
								{
									global::System.IO.FileInfo exeInfo = new global::System.IO.FileInfo(global::System.Windows.Forms.Application.ExecutablePath);
									string iconSetFolder = "Cyladex";
									// A button name beginning with "U" takes its icon from the
									// User set; any other name uses the default set.
									if (guiButton.mName.Substring(0, 1) == "U")
									{
										iconSetFolder = "User";
									}
									string categoryFolder = "";
									// The second letter of the button name picks the category
									// folder: L Lights, D Devices, M Moods, C Motors, S Sensors, A
									// Audio and U Urls; any other letter leaves the folder name
									// empty.
									string categoryLetter = guiButton.mName.Substring(1, 1);
									if (categoryLetter != null)
									{
										if (!(categoryLetter == "L"))
										{
											if (!(categoryLetter == "D"))
											{
												if (!(categoryLetter == "M"))
												{
													if (!(categoryLetter == "C"))
													{
														if (!(categoryLetter == "S"))
														{
															if (!(categoryLetter == "A"))
															{
																if (categoryLetter == "U")
																{
																	categoryFolder = "Urls";
																}
															}
															else
															{
																categoryFolder = "Audio";
															}
														}
														else
														{
															categoryFolder = "Sensors";
														}
													}
													else
													{
														categoryFolder = "Motors";
													}
												}
												else
												{
													categoryFolder = "Moods";
												}
											}
											else
											{
												categoryFolder = "Devices";
											}
										}
										else
										{
											categoryFolder = "Lights";
										}
									}
									try
									{
										// The file name is the button name minus its first two
										// characters, plus "-opening.gif" for motor buttons or
										// "-on.gif" for all others; a failed image load is ignored
										// and the button keeps whatever image it had.
										if (guiButton.mMotor)
										{
											guiButton.SetImageFromFilePath(exeInfo.DirectoryName + "\\GUI Icons\\" + iconSetFolder + "\\" + categoryFolder + "\\" + guiButton.mName.Substring(2) + "-opening.gif");
										}
										else
										{
											guiButton.SetImageFromFilePath(exeInfo.DirectoryName + "\\GUI Icons\\" + iconSetFolder + "\\" + categoryFolder + "\\" + guiButton.mName.Substring(2) + "-on.gif");
										}
									}
									catch (Exception)
									{
									}
								}
							}
						}
					}
					else
					{
						if (tempTables == null)
						{
							tempTables = new be.cyladex.nbtfile.doip.DoipTable(3);
						}
					}
				}
				else
				{
					foreach (be.cyladex.guitable.guitable.DoipGuiTable doipGuiTable in tempTables.guis.Values)
					{
						foreach (be.cyladex.guitable.guitable.GuiPage guiPage in doipGuiTable.mPages)
						{
							// The page path is built from the GUI's index among the GUIs and the
							// page's index within its GUI, for example folder GUI_0 and file
							// PAGE_2 followed by the page's own image extension.
							guiPage.SetImage(string.Concat(new string[]
							{
								directoryName,
								"\\",
								baseName,
								".data\\GUI_",
								tempTables.guis.IndexOfValue(doipGuiTable).ToString(),
								"\\PAGE_",
								doipGuiTable.mPages.IndexOf(guiPage).ToString(),
								guiPage.GetImageExt()
							}));
						}
					}
				}
			}
		}

		/// <summary>
		/// Disposing only completes the log stream, after which the subject ignores further
		/// entries; it does not close s.
		/// </summary>
		public void Dispose()
		{
            _relayLogStream.OnCompleted();
		}

		private sealed class VersionBinder : global::System.Runtime.Serialization.SerializationBinder
		{
			// The types a project table is written with: Tables and what its serialized fields hold, generic
			// arguments and element types included, with the comparer of its sorted lists and what a GuiItem
			// writes of its own. Any other type named in a file is refused.
			private static readonly HashSet<global::System.Type> tableTypes = nbtLezer.VersionBinder.TableTypes();

			/// <summary>
			/// Walks outward from the root types, adding each type once and stopping at types
			/// already seen. It follows array element types, generic arguments and the serializable
			/// fields of serializable types. Interfaces and types that implement ISerializable are
			/// added themselves, but their fields are not followed.
			/// </summary>
			private static HashSet<global::System.Type> TableTypes()
			{
				HashSet<global::System.Type> types = new HashSet<global::System.Type>();
				Stack<global::System.Type> todo = new Stack<global::System.Type>(new global::System.Type[] { typeof(Tables), typeof(GuiIcon), typeof(global::System.Drawing.Rectangle), typeof(global::System.Drawing.Point), Comparer<int>.Default.GetType() });
				while (todo.Count > 0)
				{
					global::System.Type type = todo.Pop();
					if (!types.Add(type))
					{
						continue;
					}
					if (type.IsArray)
					{
						todo.Push(type.GetElementType());
					}
					foreach (global::System.Type argument in type.GetGenericArguments())
					{
						todo.Push(argument);
					}
					if (type.IsSerializable && !type.IsInterface && !typeof(global::System.Runtime.Serialization.ISerializable).IsAssignableFrom(type))
					{
						foreach (global::System.Reflection.MemberInfo member in global::System.Runtime.Serialization.FormatterServices.GetSerializableMembers(type))
						{
							// GetSerializableMembers returns field members only, so the cast to
							// FieldInfo holds for each item.
							todo.Push(((global::System.Reflection.FieldInfo)member).FieldType);
						}
					}
				}
				return types;
			}

			/// <summary>
			/// Rewrites the stored type name and resolves it first against this assembly, then
			/// against the assembly named in the stream, then through fixed name fallbacks.
			/// Whatever it resolves must belong to the set built by TableTypes, or a
			/// SerializationException stops the deserialization.
			/// </summary>
			public override global::System.Type BindToType(string assemblyName, string typeName)
			{
				global::System.Type type = null;
				// Each Replace feeds the next, so a name carrying any of the earlier prefixes is
				// carried through every later step to the final name; reordering these lines would
				// leave some names at an intermediate prefix.
				typeName = typeName.Replace("ProsoftNET275", "PROSOFT276");
				typeName = typeName.Replace("PROSOFT.NET", "PROSOFT276");
				typeName = typeName.Replace("PROSOFT276", "PROSOFT277");
				typeName = typeName.Replace("PROSOFT277", "PROSOFT280");
				typeName = typeName.Replace("PROSOFT280", "PROSOFT300");
				typeName = typeName.Replace("PROSOFT300", "PROSOFT301");
				typeName = typeName.Replace("PROSOFT301", "PROSOFT302");
				typeName = typeName.Replace("PROSOFT302", "NbtFile");
				// The executing assembly's full name is tried first, so a type resolves from this
				// assembly whatever assembly version the file recorded.
				string fullName = global::System.Reflection.Assembly.GetExecutingAssembly().FullName;
				string qualifiedTypeName = string.Format("{0}, {1}", typeName, fullName);
				type = global::System.Type.GetType(qualifiedTypeName);
				if (type == null)
				{
					qualifiedTypeName = string.Format("{0}, {1}", typeName, assemblyName);
					type = global::System.Type.GetType(qualifiedTypeName);
				}
				if (type == null)
				{
					// The fallbacks match on substrings, and a name that also contains the generic
					// List type maps to a List of the same element type.
					if (typeName.Contains("GuiTable"))
					{
						if (typeName.Contains("System.Collections.Generic.List"))
						{
							type = typeof(List<GuiTable>);
						}
						else
						{
							type = typeof(GuiTable);
						}
					}
					else
					{
						if (typeName.Contains("GuiLicense"))
						{
							if (typeName.Contains("System.Collections.Generic.List"))
							{
								type = typeof(List<GuiLicense>);
							}
							else
							{
								type = typeof(GuiLicense);
							}
						}
						else
						{
							if (typeName.Contains("Prosoft.Page"))
							{
								if (typeName.Contains("System.Collections.Generic.List"))
								{
									type = typeof(List<Page>);
								}
								else
								{
									type = typeof(Page);
								}
							}
							else
							{
								if (typeName.Contains("Prosoft.GuiItem"))
								{
									if (typeName.Contains("System.Collections.Generic.List"))
									{
										type = typeof(List<GuiItem>);
									}
									else
									{
										type = typeof(GuiItem);
									}
								}
								else
								{
									// These two fallbacks need an exact name match rather than a
									// substring.
									if (typeName == "NBTTABLE.FncSet")
									{
										type = typeof(be.cyladex.nbtbase.classes.FncSet);
									}
									else
									{
										if (typeName == "Prosoft.GuiIcon")
										{
											type = typeof(GuiIcon);
										}
									}
								}
							}
						}
					}
				}
				// A type that resolves but does not belong to the project table graph is refused
				// just like one that does not resolve at all.
				if (type == null || !nbtLezer.VersionBinder.tableTypes.Contains(type))
				{
					throw new global::System.Runtime.Serialization.SerializationException(string.Format("nbtlezer: {0} is no type of a project table", typeName));
				}
				return type;
			}
		}
	}
}
