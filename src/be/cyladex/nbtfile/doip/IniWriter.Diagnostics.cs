/*
 * Writes a DoipTable's project data to files in DirName: line-based ini files (clocks, sensors,
 * licences, users, root) and one XML diagnostics file per central unit. The ini writers either
 * frame their records between "TTHIF" marker lines or hand the work to NbtStreamWriter and the
 * objects' own WriteToNbt. They report an IOException by showing a message box and returning
 * false. The WriteFncSet overloads all end in TTFncSet.WriteToNbt, converting a FncSet first when
 * one is passed. WriteDiagnostics builds its XML fully in memory, then writes each byte XOR 255 to
 * relais<centrale>.gui followed by three extra bytes, and logs any failure instead of showing it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using be.cyladex.nbtbase;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip.groups;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.nbtfile.users;
using MetaData = be.cyladex.nbtbase.MetaData;

namespace be.cyladex.nbtfile.doip
{
	public partial class IniWriter : ILogProvider, IDisposable
	{
		/// <summary>
		/// Called locally.
		/// </summary>
		private Boolean WriteClockFile(DoipTable tabel)
		{
			// The whole text is gathered in a StringBuilder and written in one call at the end, so
			// an exception while formatting leaves an existing clocks.ini as it was. Only
			// IOException is caught here; any other exception reaches the caller.
			try
			{
				StringBuilder lijnen = new StringBuilder(200);
				lijnen.AppendLine("TTHIF");
				// The second line is the clock file version from the table's metadata. The version
				// line and both "TTHIF" markers are written even when clocks is null, which gives
				// a file with no K lines.
				lijnen.AppendLine(tabel.NbtMetaData.GetFileVersion(MetaData.FileVersionTypes.ClockFileType).ToString());
				if (tabel.clocks != null)
				{
					int clockNumber = 1;
					foreach (TTClockLine ttclockLine in tabel.clocks.Values)
					{
						// The set returned for mOutput fills the action fields of the record:
						// function, central unit, load, act, level and option, in that order after
						// the repeat interval.
						TTFncSet ttfncSet = ttclockLine.mOutput.CheckTTFncSetForWrite();
						// Date parts are written without zero padding, and seconds are always
						// ":00"; e.g. hour 9 and minute 5 give "9:5:00". The day/month/year order
						// is built by hand, so the current culture does not change it.
						string date = ttclockLine.Date.Day.ToString() + "/" + ttclockLine.Date.Month.ToString() + "/" + ttclockLine.Date.Year.ToString() + " " + ttclockLine.Date.Hour.ToString() + ":" + ttclockLine.Date.Minute.ToString() + ":00";
						// clockNumber is the 1-based position in clocks.Values order, not a stored id, so
						// it changes whenever clocks are added or removed.
						lijnen.AppendLine("K;" + ttclockLine.mAdres.Centrale.ToString() + ";" + clockNumber.ToString() + ";" + date + ";" + ttclockLine.ClockList.ToString() + ";" + ttclockLine.repCount.ToString() + ";" + ttclockLine.repInterval.ToString() + ";" + ttfncSet.mFnc.ToString() + ";" + ttfncSet.Centrale.ToString() + ";" + ttfncSet.Load.ToString() + ";" + ttfncSet.Act.ToString() + ";" + ttfncSet.Lvl.ToString() + ";" + ttfncSet.mOpt.ToString() + ";" + ttclockLine.GetDays().ToString() + ";" + ttclockLine.AllowUserChanges.ToString() + ";" + ttclockLine.Name);
						++clockNumber;
					}
				}
				lijnen.AppendLine("TTHIF");
				// UTF8Encoding(false) writes no byte-order mark, so the file starts directly with
				// "TTHIF". File.WriteAllText replaces any existing clocks.ini.
				var utf8WithoutBom = new UTF8Encoding(false);
				File.WriteAllText(DirName + "\\clocks.ini", lijnen.ToString(), utf8WithoutBom);
			}
			catch (IOException ex)
			{
				MessageBox.Show("Could not write to file");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Called locally.
		/// </summary>
		private Boolean WriteSensFile(DoipTable tabel)
		{
			// Sensor records go to sensors.ini in ASCII, one "S;" line per entry in tabel.Sensors
			// order. Keys[index] and Values[index] are read at the same index, so each key stays
			// paired with its sensor.
			try
			{
				StreamWriter streamWriter = new StreamWriter(DirName + "\\sensors.ini", false, Encoding.ASCII);
				streamWriter.WriteLine("TTHIF");
				streamWriter.WriteLine(tabel.NbtMetaData.GetFileVersion(MetaData.FileVersionTypes.SensorFileType));
				for (int index = 0; index < tabel.Sensors.Count; ++index)
				{
					TTSensor ttSensor = tabel.Sensors.Values[index];
					int sensType = ttSensor.GetSensType();
					// The field layout depends on the sensor. Temperature sensors write four short
					// values (day, standby, night, cooling night). Types 7, 102, 8, 9 and 107
					// write day and night as shorts, and every other type writes day and night as
					// bytes. The temperature test runs first, so it takes precedence over the type
					// number.
					if (ttSensor.IsTemperatureSensor())
						streamWriter.WriteLine("S;" + tabel.Sensors.Keys[index].ToString() + ";" + ttSensor.GetDayShort().ToString() + ";" + ttSensor.GetStandbyShort().ToString() + ";" + ttSensor.GetNightShort().ToString() + ";" + ttSensor.GetCoolingNightShort().ToString());
					else if (sensType == 7 || sensType == 102 || (sensType == 8 || sensType == 9) || sensType == 107)
						streamWriter.WriteLine("S;" + tabel.Sensors.Keys[index].ToString() + ";" + ttSensor.GetDayShort().ToString() + ";" + ttSensor.GetNightShort().ToString());
					else
						streamWriter.WriteLine("S;" + tabel.Sensors.Keys[index].ToString() + ";" + ttSensor.GetDayByte().ToString() + ";" + ttSensor.GetNightByte().ToString());
				}
				// The closing marker follows the last record; with an empty Sensors list the file
				// holds only the two markers and the version line.
				streamWriter.WriteLine("TTHIF");
				streamWriter.Flush();
				streamWriter.Close();
			}
			catch (IOException ex)
			{
				MessageBox.Show("Could not write to file");
				return false;
			}
			return true;
		}

		private Boolean WriteLicFile(DoipTable tabel, bool write_iSGUI_Lics)
		{
			try
			{
				// Each licence writes its own records through WriteToNbt on this writer. Finish is
				// called only after the loop completes.
				NbtStreamWriter nbtStreamWriter =
					new NbtStreamWriter(DirName + "\\lics.ini", Encoding.ASCII);
				foreach (TTLicense licentie in tabel.licenties)
				{
					// Licences whose getType() equals "TDS15101" are written only when
					// write_iSGUI_Lics is true; all other licences are written in every case.
					if (licentie.getType().Equals("TDS15101"))
					{
						if (write_iSGUI_Lics)
							licentie.WriteToNbt(nbtStreamWriter, tabel);
					}
					else
					{
						licentie.WriteToNbt(nbtStreamWriter, tabel);
					}
				}

				nbtStreamWriter.Finish();
			}
			catch (IOException ex)
			{
				MessageBox.Show("Could not write Licenses to file");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Called locally.
		/// </summary>
		private Boolean WriteUserFile(DoipTable tabel)
		{
			// The writer is declared outside the try so the catch can still call Finish on it when
			// the failure came after it was created. If the constructor itself throws, it stays
			// null and is skipped.
			NbtStreamWriter nbtStreamWriter = null;
			try
			{
				nbtStreamWriter =
					new NbtStreamWriter(DirName + "\\users.ini", new UTF8Encoding(false));
				// users.WriteToNbt writes the user records. UTF-8 without a byte-order mark lets
				// non-ASCII user names be stored, where ASCII would replace them.
				tabel.users.WriteToNbt(nbtStreamWriter, tabel);
				nbtStreamWriter.Finish();
			}
			catch (IOException ex)
			{
				MessageBox.Show("Could not write users to file");
				if (nbtStreamWriter != null)
					nbtStreamWriter.Finish();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Called locally.
		/// </summary>
		private Boolean WriteHash()
		{
			// root.ini holds a single record, "u;root;" followed by what UserTable.GetEncrypted
			// returns for mPwd, between two "TTHIF" markers. The writer is kept outside the try so
			// the catch can close it.
			StreamWriter streamWriter = null;
			try
			{
				streamWriter = new StreamWriter(DirName + "\\root.ini", false, Encoding.ASCII);
				streamWriter.WriteLine("TTHIF");
				streamWriter.WriteLine("u;root;" + UserTable.GetEncrypted(mPwd));
				streamWriter.WriteLine("TTHIF");
				streamWriter.Flush();
				streamWriter.Close();
			}
			catch (IOException ex)
			{
				MessageBox.Show("Could not write users to file");
				if (streamWriter != null)
					streamWriter.Close();
				return false;
			}
			return true;
		}

		/// <summary>
		/// This is the shortest overload. It defaults to type 'f', no button, address 0 and kort
		/// true.
		/// </summary>
		private Boolean WriteFncSet(FncSet fncSet, NbtStreamWriter stwr, DoipTable tabel)
		{
			return WriteFncSet(fncSet, stwr, 'f', false, 0, true, tabel);
		}

		/// <summary>
		/// It uses the same defaults as above, but with the caller's type character.
		/// </summary>
		private Boolean WriteFncSet(FncSet fncSet, NbtStreamWriter stwr, char type, DoipTable tabel)
		{
			return WriteFncSet(fncSet, stwr, type, false, 0, true, tabel);
		}

		private Boolean WriteFncSet(FncSet fncSet, NbtStreamWriter stwr, char type, Boolean button, int adr,
			Boolean kort, DoipTable tabel)
		{
			// GConvertor.ConvertFncSet turns the FncSet into a TTFncSet. Any exception during
			// conversion is swallowed and a default-constructed TTFncSet is written instead. The
			// result is whatever its WriteToNbt returns.
			TTFncSet ttfncSet = null;
			try
			{
				ttfncSet = GConvertor.ConvertFncSet(fncSet, button, adr, kort, tabel, true);
			}
			catch (Exception ex)
			{
				ttfncSet = new TTFncSet();
			}
			return WriteFncSet(ttfncSet, stwr, type);
		}

		/// <summary>
		/// The record type defaults to 'f'.
		/// </summary>
		private Boolean WriteFncSet(TTFncSet ttfs, NbtStreamWriter stwr)
		{
			return WriteFncSet(ttfs, stwr, 'f');
		}

		private Boolean WriteFncSet(TTFncSet ttfs, NbtStreamWriter stwr, char type)
		{
			// A null set writes nothing and returns false; otherwise the result is what
			// TTFncSet.WriteToNbt returns for the given type.
			if (ttfs == null)
				return false;
			return ttfs.WriteToNbt(stwr, type);
		}

		private Boolean WriteFncSet(TTFncSet ttfs, NbtStreamWriter stwr, string type)
		{
			// This works like the char overload, for callers that pass the record type as a
			// string.
			if (ttfs == null)
				return false;
			return ttfs.WriteToNbt(stwr, type);
		}

		/// <summary>
		/// Writes the relais gui diagnostics file of a central unit
		/// </summary>
		public bool WriteDiagnostics(DoipTable tabel, byte centrale)
		{
			// The document goes into a MemoryStream first, and the .gui file is opened only after
			// the XML is complete. A failure while building therefore leaves any existing file
			// untouched. Every exception is logged and turns into false.
			try
			{
				MemoryStream memoryStream = new MemoryStream();
				// With a null encoding, XmlTextWriter writes UTF-8 and omits the encoding
				// attribute from the declaration. WriteStartDocument(true) adds standalone="yes".
				XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, null);
				xmlTextWriter.Formatting = Formatting.Indented;
				xmlTextWriter.WriteStartDocument(true);
				xmlTextWriter.WriteStartElement("HUIS");
				xmlTextWriter.WriteAttributeString("prosoftversion", "PROSOFT SUITE V" + Application.ProductVersion);
				// busInUse[i] records whether bus i+1 of this central unit has at least one input
				// or output interface. Output interfaces are scanned only when no input interface
				// matched. The flags become the attributes bus1 to bus4, written as "True" or
				// "False".
				bool[] busInUse = new bool[4];
				for (int index = 0; index < 4; ++index)
				{
					bool onBus = false;
					foreach (InputInterface inputInterface in tabel.InputInterfaces.Values)
					{
						if (inputInterface.Address.Autobus == index + 1 && inputInterface.Address.CentralUnit == centrale)
						{
							onBus = true;
							break;
						}
					}

					if (!onBus)
					{
						foreach (OutputInterface outputInterface in tabel.ointerfaces.Values)
						{
							if (outputInterface.Address.Autobus == index + 1 && outputInterface.Address.CentralUnit == centrale)
							{
								onBus = true;
								break;
							}
						}
					}

					busInUse[index] = onBus;
				}

				xmlTextWriter.WriteAttributeString("bus1", busInUse[0].ToString());
				xmlTextWriter.WriteAttributeString("bus2", busInUse[1].ToString());
				xmlTextWriter.WriteAttributeString("bus3", busInUse[2].ToString());
				xmlTextWriter.WriteAttributeString("bus4", busInUse[3].ToString());

				//BEGIN PAGES
				xmlTextWriter.WriteStartElement("PAGES");

				#region RELAIS

				xmlTextWriter.WriteStartElement("PAGE");
				xmlTextWriter.WriteAttributeString("naam", "relais");
				xmlTextWriter.WriteAttributeString("src", "");
				xmlTextWriter.WriteStartElement("ITEMS");
				// Keys put the central unit above the low 16 bits and the first relay number in
				// them, so items sort by central unit, then relay start; e.g. central unit 2 with
				// mRelStart 5 gives key 131077. Interfaces from every central unit are included.
				// Two interfaces with the same key make Add throw, which ends in the outer catch
				// with false.
				SortedList<int, OutputInterface> sortedList = new SortedList<int, OutputInterface>();
				foreach (OutputInterface outputInterface in tabel.ointerfaces.Values)
				{
					// Groups 2 and 13 contribute relays; group 13 also appears on the dimmer page.
					if (outputInterface.GetGroup() == 2 || outputInterface.GetGroup() == 13)
						sortedList.Add(outputInterface.Address.CentralUnit << 16 | outputInterface.mRelStart, outputInterface);
				}

				foreach (OutputInterface outputInterface in sortedList.Values)
				{
					foreach (var keyValuePair in outputInterface.mRelays)
					{
						// On kinds 249 and 259, relays with their Option flag set are left out; on
						// every other kind, all relays are listed.
						if (((int)outputInterface.Kind != 249 && (int)outputInterface.Kind != 259 || !keyValuePair.Value.Option))
						{
							// The label shows the interface address and the 1-based relay position
							// (key 0 prints "/1"), then the table's display string. ld is the
							// absolute load mRelStart + key; e.g. start 16 and key 3 give 19.
							string displayString = "(" + outputInterface.Address.ToString() + "/" + (keyValuePair.Key + 1).ToString() + "): " + tabel.GetDisplayString(keyValuePair.Value);
							xmlTextWriter.WriteStartElement("ITEM");
							xmlTextWriter.WriteAttributeString("cen", outputInterface.Address.CentralUnit.ToString() ?? "");
							xmlTextWriter.WriteAttributeString("fnc", 1.ToString() ?? "");
							xmlTextWriter.WriteAttributeString("ld", (outputInterface.mRelStart + keyValuePair.Key).ToString() ?? "");
							xmlTextWriter.WriteAttributeString("lvl", "0");
							xmlTextWriter.WriteAttributeString("opt", "0");
							xmlTextWriter.WriteAttributeString("icon", "0");
							xmlTextWriter.WriteAttributeString("name", displayString);
							xmlTextWriter.WriteAttributeString("readonly", "false");
							xmlTextWriter.WriteEndElement();
						}
					}
				}
				// These close ITEMS and then the relay PAGE.
				xmlTextWriter.WriteEndElement();
				xmlTextWriter.WriteEndElement();

				#endregion

				#region INPUTS

				xmlTextWriter.WriteStartElement("PAGE");
				xmlTextWriter.WriteAttributeString("naam", "inputs");
				xmlTextWriter.WriteAttributeString("src", "");

				// Inputs keep only kinds whose list group contains 8, or contains 1 without being
				// TDS12001, on this central unit, minus the two AURUS kinds. They are sorted by
				// InpStart alone.
				SortedList<int, InputInterface> inputs = new SortedList<int, InputInterface>();
				foreach (InputInterface inputInterface in tabel.InputInterfaces.Values)
				{
					if (((ProsoftClass.GetListGroup(inputInterface.GetKind()).Contains(8) ||
					      (ProsoftClass.GetListGroup(inputInterface.GetKind()).Contains(1) &&
					       inputInterface.Kind != Interfaces.TDS12001)) && inputInterface.Address.CentralUnit == centrale) &&
					    (inputInterface.Kind != Interfaces.AURUS25 && inputInterface.Kind != Interfaces.AURUSSENSE25))
					{
						try
						{
							// A second interface with the same InpStart makes Add throw. The user
							// is shown both names, and the rethrow ends the whole diagnostics
							// write in the outer catch with false.
							inputs.Add(inputInterface.InpStart, inputInterface);
						}
						catch (ArgumentException ex)
						{
							MessageBox.Show(string.Format(
								"Interface already present for key {0}. {1}, {2}. Please remove one of the two interfaces and add them again to the project",
								inputInterface.InpStart, inputInterface.Name, inputs[inputInterface.InpStart].Name));
							throw;
						}
					}
				}

				foreach (InputInterface inputInterface in inputs.Values)
				{
					// Group-8 interfaces are written with value 1. Among the rest, only IR10 (6)
					// and TDS11600 (7) produce output, so other listed group-1 kinds add nothing
					// to this page.
					if (ProsoftClass.GetListGroup(inputInterface.GetKind()).Contains(8))
					{
						WriteButtonsToDiagnostics(inputInterface, 1, xmlTextWriter);
					}
					else
					{
						if (inputInterface.Kind == Interfaces.IR10)
						{
							WriteButtonsToDiagnostics(inputInterface, 6, xmlTextWriter);
						}
						else if (inputInterface.Kind == Interfaces.TDS11600)
						{
							WriteButtonsToDiagnostics(inputInterface, 7, xmlTextWriter);
						}
					}
				}

				xmlTextWriter.WriteEndElement();

				#endregion

				#region DIMMERS

				xmlTextWriter.WriteStartElement("PAGE");
				xmlTextWriter.WriteAttributeString("naam", "dimmers");
				xmlTextWriter.WriteAttributeString("src", "");
				xmlTextWriter.WriteStartElement("ITEMS");

				// This uses the same key packing as the relay list, with mDimStart as the low
				// part. Groups 3 and 13 qualify, and all central units are included.
				sortedList = new SortedList<int, OutputInterface>();
				foreach (OutputInterface outputInterface in tabel.ointerfaces.Values)
				{
					if (outputInterface.GetGroup() == 3 || outputInterface.GetGroup() == 13)
						sortedList.Add(outputInterface.Address.CentralUnit << 16 | outputInterface.mDimStart, outputInterface);
				}

				foreach (OutputInterface outputInterface in sortedList.Values)
				{
					foreach (var keyValuePair in outputInterface.mDimmers)
					{
						string displayString = "(" + outputInterface.Address.ToString() + "/" + (keyValuePair.Key + 1).ToString() + "): " + tabel.GetDisplayString(keyValuePair.Value);
						xmlTextWriter.WriteStartElement("ITEM");
						xmlTextWriter.WriteAttributeString("cen", outputInterface.Address.CentralUnit.ToString() ?? "");
						xmlTextWriter.WriteAttributeString("fnc", 2.ToString() ?? "");
						xmlTextWriter.WriteAttributeString("ld", (outputInterface.mDimStart + keyValuePair.Key).ToString() ?? "");
						xmlTextWriter.WriteAttributeString("lvl", "0");
						xmlTextWriter.WriteAttributeString("opt", "0");
						xmlTextWriter.WriteAttributeString("icon", "0");
						xmlTextWriter.WriteAttributeString("name", displayString);
						xmlTextWriter.WriteAttributeString("readonly", "false");

						// For TDS13620 and TDS13621, the DALI table writes its data for this
						// dimmer before the ITEM element is closed, so that data ends up inside
						// the item.
						if (outputInterface.Kind == Interfaces.TDS13620 || outputInterface.Kind == Interfaces.TDS13621)
						{
							outputInterface.mDaliTable.WriteDaliDimmer(keyValuePair.Key, xmlTextWriter);
						}

						xmlTextWriter.WriteEndElement();
					}
				}

				xmlTextWriter.WriteEndElement();
				xmlTextWriter.WriteEndElement();

				#endregion

				#region MOTORS

				xmlTextWriter.WriteStartElement("PAGE");
				xmlTextWriter.WriteAttributeString("naam", "motors");
				xmlTextWriter.WriteAttributeString("src", "");
				//BEGIN ITEMS
				xmlTextWriter.WriteStartElement("ITEMS");
				// Motor groups are written first and are not filtered by central unit. A group
				// with no function sets is skipped. Its first function set is matched against the
				// motor list by load, central unit and function to fill opt and autoAdjustRunTime.
				// With no match, opt is "0" and autoAdjustRunTime is "False".
				foreach (TTMotorGroup ttMotorGroup in tabel.motorGroups.Values)
				{
					var firstMotor = ttMotorGroup.GetAllFunctionSets().FirstOrDefault();
					if (firstMotor == null)
					{
						continue;
					}
					// A new DoipTableManager bound to tabel is created for each group, and
					// GetMotorList is called again on every pass.
					DoipTableManager doipTableManager = new DoipTableManager();
					doipTableManager.DoipTable = tabel;
					string name = tabel.MakeString(6, ttMotorGroup.Load, true, ttMotorGroup.Centrale);
					xmlTextWriter.WriteStartElement("ITEM");
					xmlTextWriter.WriteAttributeString("cen", ttMotorGroup.Centrale.ToString() ?? "");
					xmlTextWriter.WriteAttributeString("fnc", ttMotorGroup.Fnc.ToString() ?? "");
					xmlTextWriter.WriteAttributeString("ld", ttMotorGroup.Load.ToString());
					xmlTextWriter.WriteAttributeString("lvl", "0");
					var motorList=doipTableManager.GetMotorList();
					var motor = motorList.FirstOrDefault(x =>
						x.Load == firstMotor.Load && x.Centrale == firstMotor.Centrale &&
						x.Fnc == firstMotor.mFnc);
					xmlTextWriter.WriteAttributeString("opt", (motor?.getMotorFunctionType().ToString() ?? "0"));
					xmlTextWriter.WriteAttributeString("icon", "0");
					xmlTextWriter.WriteAttributeString("autoAdjustRunTime",motor != null ?motor.mAutoAdjustRunTimes.ToString() : false.ToString());
					xmlTextWriter.WriteAttributeString("name", name);
					xmlTextWriter.WriteAttributeString("readonly", "false");
					xmlTextWriter.WriteEndElement();
				}

				// Group-4 output interfaces are sorted by central unit, then mMotStart, as for
				// relays. Each motor item also reports whether its sun and wind function sets have
				// a non-zero function.
				SortedList<int, OutputInterface> motorInterfaces = new SortedList<int, OutputInterface>();
				foreach (OutputInterface outputInterface in tabel.ointerfaces.Values)
				{
					if (outputInterface.GetGroup() == 4)
						motorInterfaces.Add(outputInterface.Address.CentralUnit << 16 | outputInterface.mMotStart, outputInterface);
				}

				foreach (OutputInterface outputInterface in motorInterfaces.Values)
				{
					foreach (var keyValuePair in outputInterface.mMotors)
					{
						string name = "(" + outputInterface.Address.ToString() + "/" + (keyValuePair.Key + 1) +
						             "): " + tabel.GetDisplayString(keyValuePair.Value);
						xmlTextWriter.WriteStartElement("ITEM");
						xmlTextWriter.WriteAttributeString("cen", outputInterface.Address.CentralUnit.ToString() ?? "");
						xmlTextWriter.WriteAttributeString("fnc", 6.ToString() ?? "");
						xmlTextWriter.WriteAttributeString("ld", (outputInterface.mMotStart + keyValuePair.Key).ToString() ?? "");
						xmlTextWriter.WriteAttributeString("lvl", "0");
						xmlTextWriter.WriteAttributeString("opt", (keyValuePair.Value.getMotorFunctionType().ToString() ?? ""));
						xmlTextWriter.WriteAttributeString("icon", "0");
						xmlTextWriter.WriteAttributeString("name", name);
						xmlTextWriter.WriteAttributeString("hasSunProtection", (keyValuePair.Value.FunctionSetSun.mFnc != 0).ToString());
						xmlTextWriter.WriteAttributeString("hasWindProtection", (keyValuePair.Value.FunctionSetWind.mFnc != 0).ToString());
						xmlTextWriter.WriteAttributeString("autoAdjustRunTime", keyValuePair.Value.mAutoAdjustRunTimes + "");
						xmlTextWriter.WriteAttributeString("readonly", "false");
						xmlTextWriter.WriteEndElement();
					}
				}

				// Stand-alone motor functions are filtered to this central unit. ld is the low 16
				// bits of the key; e.g. key 131077 (0x20005) gives 5. cen comes from the centrale
				// argument, not from the function.
				foreach (KeyValuePair<int, TTMotorFnc> motorfnc in tabel.motorfncs)
				{
					if (motorfnc.Value.Centrale==centrale)
					{
						int key = motorfnc.Key;
						xmlTextWriter.WriteStartElement("ITEM");
						xmlTextWriter.WriteAttributeString("cen", centrale + "");
						xmlTextWriter.WriteAttributeString("fnc", 6.ToString() ?? "");
						xmlTextWriter.WriteAttributeString("ld", (key & 65535).ToString() ?? "");
						xmlTextWriter.WriteAttributeString("lvl", "0");
						xmlTextWriter.WriteAttributeString("opt", (motorfnc.Value.getMotorFunctionType().ToString() ?? ""));
						xmlTextWriter.WriteAttributeString("icon", "0");
						xmlTextWriter.WriteAttributeString("autoAdjustRunTime",motorfnc.Value.mAutoAdjustRunTimes + "");
						xmlTextWriter.WriteAttributeString("name", tabel.MakeString(6, key, true, centrale));
						xmlTextWriter.WriteAttributeString("readonly", "false");
						xmlTextWriter.WriteEndElement();	
					}
					
				}

				//END ITEMS
				xmlTextWriter.WriteEndElement();
				xmlTextWriter.WriteEndElement(); //Motors

				#endregion

				#region AUDIOZONES

				xmlTextWriter.WriteStartElement("PAGE");
				xmlTextWriter.WriteAttributeString("naam", "audio zones");
				xmlTextWriter.WriteAttributeString("src", "");
				xmlTextWriter.WriteStartElement("ITEMS");

				// Only input interfaces that have audio zones are listed, sorted by central unit,
				// then AudZoneStart. A duplicate key throws as on the relay page.
				SortedList<int, InputInterface> audioZoneInterfaces = new SortedList<int, InputInterface>();
				foreach (InputInterface inputInterface in tabel.InputInterfaces.Values)
				{
					if (inputInterface.mAudZones.Any())
						audioZoneInterfaces.Add(inputInterface.Address.CentralUnit << 16 | inputInterface.AudZoneStart, inputInterface);
				}

				foreach (InputInterface inputInterface in audioZoneInterfaces.Values)
				{
					// Here the pair's key indexes tabel.audiozones, and the value is the zone's
					// 0-based position on the interface, printed plus one.
					foreach (var keyValuePair in inputInterface.mAudZones)
					{
						TTAudioZone audiozone = tabel.audiozones[keyValuePair.Key];
						string name = "(" + inputInterface.Address.ToString() + "/" + (keyValuePair.Value + 1) + "): " + tabel.GetDisplayString(audiozone);
						xmlTextWriter.WriteStartElement("ITEM");
						xmlTextWriter.WriteAttributeString("cen", inputInterface.Address.CentralUnit.ToString() ?? "");
						xmlTextWriter.WriteAttributeString("fnc", 31.ToString() ?? "");
						xmlTextWriter.WriteAttributeString("ld", audiozone.mAdres.mNr.ToString() ?? "");
						xmlTextWriter.WriteAttributeString("lvl", "0");
						xmlTextWriter.WriteAttributeString("opt", "0");
						xmlTextWriter.WriteAttributeString("icon", "0");
						xmlTextWriter.WriteAttributeString("name", name);
						// Audio zone items are the only items on these pages marked readonly
						// "true".
						xmlTextWriter.WriteAttributeString("readonly", "true");

						// One attribute, src1 to srcN, is written per available source. It holds
						// the source's name when tabel.Audsources has its key (a null name becomes
						// ""), and "src N" otherwise. An exception during the lookup also falls
						// back to "src N". GetAvailableSources is called again on each pass.
						int sourceNumber = 1;
						while (sourceNumber <= audiozone.GetAvailableSources().Length)
						{
							try
							{
								int key = audiozone.GetAvailableSources()[sourceNumber - 1];
								if (tabel.Audsources.ContainsKey(key))
									xmlTextWriter.WriteAttributeString("src" + sourceNumber.ToString(), tabel.Audsources[key].Name ?? "");
								else
									xmlTextWriter.WriteAttributeString("src" + sourceNumber.ToString(), "src " + sourceNumber.ToString());
							}
							catch (Exception ex)
							{
								xmlTextWriter.WriteAttributeString("src" + sourceNumber.ToString(), "src " + sourceNumber.ToString());
							}
							++sourceNumber;
						}

						xmlTextWriter.WriteEndElement();
					}
				}

				xmlTextWriter.WriteEndElement();
				xmlTextWriter.WriteEndElement();

				#endregion

				#region  SENSORS

				xmlTextWriter.WriteStartElement("PAGE");
				xmlTextWriter.WriteAttributeString("naam", "sensors");
				xmlTextWriter.WriteAttributeString("src", "");
				xmlTextWriter.WriteStartElement("ITEMS");
				// Sensors from every central unit are listed, with the sensor type as opt.
				foreach (TTSensor ttSensor in tabel.Sensors.Values)
				{
					xmlTextWriter.WriteStartElement("ITEM");
					xmlTextWriter.WriteAttributeString("cen", ttSensor.Centrale.ToString() ?? "");
					xmlTextWriter.WriteAttributeString("fnc", 20.ToString() ?? "");
					xmlTextWriter.WriteAttributeString("ld", ttSensor.mAdres.mNr.ToString() ?? "");
					xmlTextWriter.WriteAttributeString("lvl", "0");
					xmlTextWriter.WriteAttributeString("opt", ttSensor.GetSensType().ToString() ?? "");
					xmlTextWriter.WriteAttributeString("icon", "0");
					xmlTextWriter.WriteAttributeString("name", tabel.GetDisplayString(ttSensor));
					xmlTextWriter.WriteAttributeString("readonly", "false");
					// The condition is true for types 7, 102 and 107, which add min, max, unit,
					// decimals and signal type. Types 8 and 9 add pulse and real-time unit data.
					// Any other type keeps only the common attributes.
					if (!(ttSensor.GetSensType() != 7 && ttSensor.GetSensType() != 102) || ttSensor.GetSensType()==107)
					{
						xmlTextWriter.WriteAttributeString("min", ttSensor.mMinimum.ToString() ?? "");
						xmlTextWriter.WriteAttributeString("max", ttSensor.mMaximum.ToString() ?? "");
						xmlTextWriter.WriteAttributeString("unit", ttSensor.mUnit);
						xmlTextWriter.WriteAttributeString("dec", ttSensor.mDecimals.ToString() ?? "");
						xmlTextWriter.WriteAttributeString("sign", ttSensor.mSignalType.ToString() ?? "");
					}
					else if (ttSensor.GetSensType() == 9 || ttSensor.GetSensType() == 8)
					{
						xmlTextWriter.WriteAttributeString("pulsperunit", ttSensor.PulseCountPerTotalUnit.ToString() ?? "");
						xmlTextWriter.WriteAttributeString("unit", ttSensor.mUnit);
						xmlTextWriter.WriteAttributeString("rtunit", ttSensor.mRTUnit);
						xmlTextWriter.WriteAttributeString("dec", ttSensor.mDecimals.ToString() ?? "");
						xmlTextWriter.WriteAttributeString("showRealTime", ttSensor.ShowRealTime.ToString() ?? "");
						xmlTextWriter.WriteAttributeString("rtunitsperunit", ttSensor.RTUnitsPerTotalUnit.ToString() ?? "");
						xmlTextWriter.WriteAttributeString("timebase", ttSensor.TimeBase.ToString() ?? "");
					}
					xmlTextWriter.WriteEndElement();
				}
				xmlTextWriter.WriteEndElement();
				xmlTextWriter.WriteEndElement();

				#endregion

				#region FUNCTIONS

				//BEGIN PAGE SUBS
				xmlTextWriter.WriteStartElement("PAGE");
				xmlTextWriter.WriteAttributeString("naam", "functions");
				xmlTextWriter.WriteAttributeString("src", "");
				// Each WriteFunction call writes one collection, with the function code as the
				// second argument and a last argument of 0 or 1. General moods are written inline
				// below, and ventilation and fan-coil functions go through
				// WriteFunctionWithCentrale.
				this.WriteFunction<TTLocalMood>(tabel.localmoods, 8, xmlTextWriter, tabel, 0);
				this.WriteFunction<TTLocalMood>(tabel.timedlmoods, 9, xmlTextWriter, tabel, 0);
				this.WriteFunction<TTCDimmerBase>(tabel.tcDimmers, 220, xmlTextWriter, tabel, 1);
				this.WriteFunction<TTTCDimmerGroup>(tabel.twGroups, 42, xmlTextWriter, tabel, 1);
				this.WriteFunction<TTRGBDimmerBase>(tabel.rgbDimmers, 217, xmlTextWriter, tabel, 1);
				this.WriteFunction<TTRgbDimmerGroup>(tabel.rgbGroups, 41, xmlTextWriter, tabel, 1);
				this.WriteFunction<TTCLCFunction>(tabel.clcFunctions, 25, xmlTextWriter, tabel, 1);
				this.WriteFunction<TTDaylightSinusCurveFunction>(tabel.daylightCurves, 26, xmlTextWriter, tabel, 1);
				//BEGIN GENERALMOODS
				for (int index = 0; index < tabel.generalmoods.Count; ++index)
				{
					// The name comes from MakeString for function 10, and ld is the mood's mNr.
					TTGeneralMood ttGeneralMood = tabel.generalmoods.Values[index];
					string name = tabel.MakeString(10, (int)ttGeneralMood.mAdres.mNr, true, ttGeneralMood.Centrale);
					xmlTextWriter.WriteStartElement("ITEM");
					xmlTextWriter.WriteAttributeString("cen", tabel.generalmoods.Values[index].Centrale.ToString()
					                                          ?? "");
					xmlTextWriter.WriteAttributeString("fnc", 10.ToString() ?? "");
					xmlTextWriter.WriteAttributeString("ld", tabel.generalmoods.Values[index].mAdres.mNr.ToString());
					xmlTextWriter.WriteAttributeString("lvl", "0");
					xmlTextWriter.WriteAttributeString("opt", "0");
					xmlTextWriter.WriteAttributeString("icon", "0");
					xmlTextWriter.WriteAttributeString("name", name);
					xmlTextWriter.WriteAttributeString("readonly", "false");
					xmlTextWriter.WriteEndElement();
				}

				//END GENERALMOODS
				this.WriteFunction<TTTimedFnc>(tabel.timedfncs, 5, xmlTextWriter, tabel, 0);
				this.WriteFunction<TTMotionDetector>(tabel.motionDetectors, 12, xmlTextWriter, tabel, 0);
				this.WriteFunction<TTFlag>(tabel.flags, 15, xmlTextWriter, tabel, 0);
				this.WriteFunction<TTCondition>(tabel.conditions, 60, xmlTextWriter, tabel, 0);
				this.WriteFunction<TTIfElseFnc>(tabel.ifelsefncs, 4, xmlTextWriter, tabel, 0);
				this.WriteFunction<TTProcesFnc>(tabel.procesfncs, 3, xmlTextWriter, tabel, 0);
				this.WriteFunction<TTFanFnc>(tabel.fanfncs, 7, xmlTextWriter, tabel, 0);
				this.WriteFunctionWithCentrale<TTVentilation>(tabel.ventfncs, 19, xmlTextWriter, tabel);
				this.WriteFunctionWithCentrale<TTFanCoil>(tabel.fanCoilFunctions, 22, xmlTextWriter, tabel);
				this.WriteFunction<TTMessage>(tabel.messages, 54, xmlTextWriter, tabel, 0);
				this.WriteFunction<TTCalculation>(tabel.calculations, 23, xmlTextWriter, tabel, 0);
				xmlTextWriter.WriteEndElement();
				// The interfaces page lists this central unit's input and output interfaces as
				// INTERFACE elements, each with bus, bus address, TDS number and an index.
				xmlTextWriter.WriteStartElement("PAGE");
				xmlTextWriter.WriteAttributeString("naam", "interfaces");
				xmlTextWriter.WriteAttributeString("src", "");

				foreach (InputInterface inputInterface in tabel.InputInterfaces.Values)
				{
					if (inputInterface.Address.CentralUnit == centrale)
					{
						int tds = inputInterface.GetTDS();
						// Input interfaces whose GetTDS returns 0 are left out.
						if (tds != 0)
						{
							xmlTextWriter.WriteStartElement("INTERFACE");
							xmlTextWriter.WriteAttributeString("name", inputInterface.Name);
							xmlTextWriter.WriteAttributeString("centrale", inputInterface.Address.CentralUnit.ToString() ?? "");
							xmlTextWriter.WriteAttributeString("bus", inputInterface.Address.Autobus.ToString() ?? "");
							xmlTextWriter.WriteAttributeString("adres", inputInterface.Address.AutobusAddress.ToString() ?? "");
							xmlTextWriter.WriteAttributeString("tds", inputInterface.GetTDS().ToString() ?? "");
							int interfaceIndex = 1;
							switch (inputInterface.Kind)
							{
								// For TDS12011, the loop steps back through InputInterfaces keys
								// from Address.GetHashCode() until it reaches a TDS12010, and the
								// index is that distance plus one. E.g. with a TDS12010 at key 40
								// and this interface at 42, index 2 checks 41 and index 3 finds
								// 40, so 3 is written. IRB10 does the same search for IR10.
								case Interfaces.TDS12011:
									for (interfaceIndex = 2;
										tabel.InputInterfaces[inputInterface.Address.GetHashCode() - interfaceIndex + 1].Kind !=
										Interfaces.TDS12010;
										++interfaceIndex)
									{
									}

									break;
								case Interfaces.IRB10:
									for (interfaceIndex = 2;
										tabel.InputInterfaces[inputInterface.Address.GetHashCode() - interfaceIndex + 1].Kind !=
										Interfaces.IR10;
										++interfaceIndex)
									{
									}

									break;
								case Interfaces.TPC2:
								case Interfaces.TPC7:
								case Interfaces.TPC7_2:
								case Interfaces.TM2:
									// These kinds get a fixed index of 2; every other input kind
									// keeps 1.
									interfaceIndex = 2;
									break;
							}

							xmlTextWriter.WriteAttributeString("index", interfaceIndex.ToString() ?? "");
							xmlTextWriter.WriteEndElement();
						}
					}
				}

				foreach (OutputInterface outputInterface in tabel.ointerfaces.Values)
				{
					if (outputInterface.Address.CentralUnit == centrale)
					{
						int tds = outputInterface.getTDS(tabel);
						bool isListed = true;
						// Output interfaces with TDS 13100 or 10115 are listed only when
						// tabel.mSystem is 5.
						if (tds == 13100 || tds == 10115)
						{
							if (tabel.mSystem != 5)
								isListed = false;
						}

						// A TLREL is listed only when the output interface at the key just below
						// its own has at least one dimmer whose Option flag is clear.
						if (outputInterface.Kind == Interfaces.TLREL)
						{
							isListed = false;
							OutputInterface ointerface = tabel.ointerfaces[outputInterface.Address.GetHashCode() - 1];
							for (int index = 0; index < ointerface.mDimmers.Count; ++index)
							{
								if (!ointerface.mDimmers.Values[index].Option)
								{
									isListed = true;
									break;
								}
							}
						}

						if (isListed)
						{
							xmlTextWriter.WriteStartElement("INTERFACE");
							xmlTextWriter.WriteAttributeString("name", outputInterface.Name);
							xmlTextWriter.WriteAttributeString("centrale", outputInterface.Address.CentralUnit.ToString() ?? "");
							xmlTextWriter.WriteAttributeString("bus", outputInterface.Address.Autobus.ToString() ?? "");
							xmlTextWriter.WriteAttributeString("adres", outputInterface.Address.AutobusAddress.ToString() ?? "");
							xmlTextWriter.WriteAttributeString("tds", tds.ToString() ?? "");
							int interfaceIndex = 1;
							Interfaces kind = outputInterface.Kind;
							switch ((int)kind)
							{
								// Kind 249 gets index 2; every other output kind keeps 1.
								case 249:
									interfaceIndex = 2;
									break;
							}

							xmlTextWriter.WriteAttributeString("index", interfaceIndex.ToString() ?? "");
							xmlTextWriter.WriteEndElement();
						}
					}
				}

				//END INTERFACES
				xmlTextWriter.WriteEndElement();

				#endregion

				//END PAGES
				xmlTextWriter.WriteEndElement();
				//END HUIS
				xmlTextWriter.WriteFullEndElement();
				xmlTextWriter.WriteEndDocument();
				xmlTextWriter.Flush();
				// FileMode.Create replaces an existing file. The name carries the central unit
				// number; e.g. centrale 3 gives relais3.gui.
				FileStream fileStream = new FileStream(this.DirName + "\\relais" + centrale.ToString() + ".gui", FileMode.Create);
				// The stream is rewound because writing left its position at the end. Each byte is
				// then stored XOR 255; e.g. '<' (0x3C) becomes 0xC3.
				memoryStream.Position = 0L;
				for (int index1 = 0; index1 < memoryStream.Length; ++index1)
				{
					byte num = (byte)memoryStream.ReadByte();
					var val = (byte)(num ^ 255);
					fileStream.WriteByte(val);
				}

				// Three trailing bytes follow, each also stored XOR 255, and Random.Next(255)
				// yields 0 to 254. The third value is redrawn while it equals (num1*10 + num2*7)/2
				// cut to a byte. E.g. num1 4 and num2 2 give (40+14)/2 = 27; num1 100 and num2 50
				// give 675, which as a byte is 163.
				Random random = new Random();
				byte num1 = (byte)random.Next(byte.MaxValue);
				fileStream.WriteByte((byte)(num1 ^ byte.MaxValue));
				byte num2 = (byte)random.Next(byte.MaxValue);
				fileStream.WriteByte((byte)(num2 ^ byte.MaxValue));
				byte num3;
				for (num3 = (byte)random.Next(byte.MaxValue); num3 == (byte)((num1 * 10 + num2 * 7) / 2);
					num3 = (byte)random.Next(byte.MaxValue))
				{
				}

				fileStream.WriteByte((byte)(num3 ^ byte.MaxValue));
				fileStream.Close();
				memoryStream.Close();
			}
			catch (Exception ex)
			{
				// A failure publishes an error LogEntry to _relayLogStream, with the central unit,
				// message and stack trace, instead of showing a message box.
				_relayLogStream.OnNext(new LogEntry(Origin.File, "Write nbt", GetType().Name, string.Format("Failed to create relais.gui (diagnostics file) for central unit {0}. {1}", centrale, ex.Message), ex.StackTrace, EventLogEntryType.Error));
				return false;
			}
			return true;
		} 
	}
}
