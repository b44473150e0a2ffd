/*
 * Turns OLED button actions into two parameter bytes and writes the download files for a table.
 * getParamBytes decides the bytes from the target device kind and action. A second pass adds a
 * value when the l-prefixed address (lcen, ldev, lnr) equals the action address (cen, dev, nr).
 * The text helpers encode labels as UTF-16 into fixed-size, zero-terminated buffers. The writer
 * methods produce the interface data, the Mitsubishi speeds, one ini file per servus entry and the
 * GUI tables, and each reports success as a bool.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using be.cyladex.guitable.guitable;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.doip.groups;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.oledtable.oledtable;

namespace be.cyladex.nbtfile.doip
{
	public partial class IniWriter : ILogProvider, IDisposable
	{
		#region actions

		/// <summary>
		/// Always returns two bytes. The first switch sets result[0], and sometimes result[1], from
		/// dev and act, and several branches return early. When none has returned, the match pass
		/// below may add one more value. A zero byte means "not set" throughout.
		/// </summary>
		private byte[] getParamBytes(byte cen, byte dev, byte odev, short nr, byte act, byte lcen, byte ldev,
			short lnr, byte lact, int coupled, OLEDButton btn, DoipTable table)
		{
			var result = new byte[2];
			// Any nonzero explicit parameter on the button wins. Both stored bytes are returned as
			// they are, and the device and match logic are skipped.
			if ((btn.mParam1 != 0) || (btn.mParam2 != 0))
			{
				result[0] = btn.mParam1;
				result[1] = btn.mParam2;
				return result;
			}

			switch (dev)
			{
				// A proportional dimmer gets a dim parameter only for Dim, DimDown or DimUp. Other
				// actions break out and still reach the match pass.
				case (int)Devices.CONTROLS_DIMMER_PROPORTIONAL:
					if ((act == (byte)Action.Dim) || (act == (byte)Action.DimDown) ||
						(act == (byte)Action.DimUp))
					{
						result[0] = GetDimPar(cen, dev, nr, act, lcen, ldev, lnr, lact);
						return result;
					}
					break;
				case (int)Devices.CONTROLS_DIMMER:
				case (int)Devices.CONTROLS_DIMMER_DYNAMIC:
					// GetDimPar gives 0x10 or 2. Returning here means plain and dynamic dimmers
					// never reach the match pass.
					result[0] = GetDimPar(cen, dev, nr, act, lcen, ldev, lnr, lact);
					return result;
				case (int)Devices.CONTROLS_MOTOR:
				case (int)Devices.CONTROLS_MOTOR_DYNAMIC:
					// For a motor group, the group is looked up at odev. The first motor in its
					// function sets decides feedback. A missing group or an empty set list returns
					// two zero bytes.
					if (odev == (int)Devices.CONTROLS_MOTOR_GROUP)
					{
						var group = (TTMotorGroup)table.TryGetDevice(cen, odev, nr);
						if (group == null)
							return result;
						if (!(group.GetAllFunctionSets().Any()))
							return result;
						var feedback = (TTMotorBase)table.GetDevice(group.GetAllFunctionSets().First().GetTTAdres());
						if (feedback.HashFeedback())
							result[0] = (byte)ControlInterfaceEvents.GoUp;
						return result;
					}
					// A single motor sets GoUp only when it exists and reports feedback. Otherwise
					// both bytes stay zero.
					var motor = (TTMotorBase)table.TryGetDevice(cen, dev, nr);
					if (motor != null)
						if (motor.HashFeedback())
							result[0] = (byte)ControlInterfaceEvents.GoUp;
					return result;
				case (int)Devices.CONTROLS_FLAG:
					result[0] = (byte)ControlInterfaceEvents.FlagOn;
					return result;
				case (int)Devices.CONTROLS_RELAY:
				case (int)Devices.CONTROLS_RELAY_DYNAMIC:
				case (int)Devices.CONTROLS_RELAY_PULSE:
					switch (act)
					{
						case (byte)Action.Off:
							result[0] = (byte)ControlInterfaceEvents.RelayOff;
							break;
						case (byte)Action.On:
						case (byte)Action.Switch:
							// On and Switch set RelayOff. A pulse relay also gets RelayOn in the
							// second byte and returns at once, so the match pass cannot overwrite
							// it.
							result[0] = (byte)ControlInterfaceEvents.RelayOff;
							if (dev == (int)Devices.CONTROLS_RELAY_PULSE)
							{
								result[1] = (byte)ControlInterfaceEvents.RelayOn;
								return result;
							}
							break;
						case (byte)Action.Stop:
						case (byte)Action.OnPulse:
							result[0] = (byte)ControlInterfaceEvents.RelayPulse;
							break;
						case (byte)Action.OffPulse:
						case (byte)Action.SwitchPulse:
							result[0] = (byte)ControlInterfaceEvents.RelayOffPulse;
							break;
						case (byte)Action.Timer:
						case (byte)Action.TimerSwitch:
							result[0] = (byte)ControlInterfaceEvents.RelayTimer;
							break;
						case (byte)Action.UpStop:
						case (byte)Action.StopDown:
							result[0] = (byte)ControlInterfaceEvents.RelayUpStop;
							if (dev == (int)Devices.CONTROLS_RELAY_PULSE)
							{
								result[1] = (byte)ControlInterfaceEvents.Feedback;
								return result;
							}
							break;
						case (byte)Action.Impulse:
						case (byte)Action.ImpulseSwitch:
							result[0] = (byte)ControlInterfaceEvents.RelayImpulse;
							return result;
						case (byte)Action.StopUpDown:
						case (byte)Action.UpDown:
							// Without coupling, these up/down actions return two zero bytes. With
							// coupling they fill both bytes.
							if (coupled == OLEDButton.COUPLE_NONE) return result;
							result[0] = (byte)ControlInterfaceEvents.RelaySwitch;
							result[1] = (byte)ControlInterfaceEvents.RelayStop;
							return result;
						// Unlike UpDown, the series variant fills both bytes whatever the
						// coupling.
						case (byte)Action.UpDownSeries:
							result[0] = (byte)ControlInterfaceEvents.RelaySwitch;
							result[1] = (byte)ControlInterfaceEvents.RelayStop;
							return result;
						case (byte)Action.UpDownSeries2:
							result[0] = (byte)ControlInterfaceEvents.RelaySeries;
							break;
						case (byte)Action.Up:
						case (byte)Action.DownUp:
							if (coupled == OLEDButton.COUPLE_NONE) return result;
							result[0] = (byte)ControlInterfaceEvents.Feedback;
							break;
						case (byte)Action.Down:
						case (byte)Action.UpDown2:
							if (coupled == OLEDButton.COUPLE_NONE) return result;
							result[0] = (byte)ControlInterfaceEvents.RelayOn;
							break;
					}
					break;
				case (int)Devices.CONTROLS_BINARY:
					switch (act)
					{
						// For binary devices, act is compared against LogicActions values, not
						// Action values.
						case (int)LogicActions.LogicSet:
						case (int)LogicActions.LogicReset:
							result[0] = (byte)ControlInterfaceEvents.LogicSet;
							break;
					}
					break;
			}
			//ligt al dit nr op?
			if ((lnr == nr) && (ldev == dev) && (lcen == cen))
			{
				byte par = 0;
				switch (ldev)
				{
					case (int)Devices.CONTROLS_DIMMER_PROPORTIONAL:
						if ((lact == (int)Action.Dim) || (lact == (int)Action.DimDown) || (lact == (int)Action.DimUp))
						{
							par = (int)ControlInterfaceEvents.Feedback;
						}
						break;
					case (int)Devices.CONTROLS_DIMMER:
					case (int)Devices.CONTROLS_DIMMER_DYNAMIC:
						// Plain and dynamic dimmers use 2 here, the same value GetDimPar gives
						// when the addresses do not match.
						par = 2;
						break;
					case (int)Devices.CONTROLS_MOTOR:
					case (int)Devices.CONTROLS_MOTOR_DYNAMIC:
						par = (int)ControlInterfaceEvents.GoUp;
						break;
					case (int)Devices.CONTROLS_FLAG:
						par = (int)ControlInterfaceEvents.FlagOn;
						break;
					case (int)Devices.CONTROLS_RELAY:
					case (int)Devices.CONTROLS_RELAY_DYNAMIC:
					case (int)Devices.CONTROLS_RELAY_PULSE:
						switch (lact)
						{
							case (byte)Action.On:
							case (byte)Action.Switch:
								par = (int)ControlInterfaceEvents.RelayOff;
								break;
							case (byte)Action.Stop:
							case (byte)Action.OnPulse:
								par = (int)ControlInterfaceEvents.RelayPulse;
								break;
							case (byte)Action.OffPulse:
							case (byte)Action.SwitchPulse:
								par = (int)ControlInterfaceEvents.RelayOffPulse;
								break;
							case (byte)Action.Timer:
							case (byte)Action.TimerSwitch:
								par = (int)ControlInterfaceEvents.RelayTimer;
								break;
							case (byte)Action.UpStop:
							case (byte)Action.StopDown:
								par = (int)ControlInterfaceEvents.RelayUpStop;
								break;
							case (byte)Action.Impulse:
							case (byte)Action.ImpulseSwitch:
								// Impulse bypasses the placement rule below: it overwrites
								// result[0] and returns.
								result[0] = (byte)ControlInterfaceEvents.RelayImpulse;
								return result;
							case (byte)Action.UpDownSeries2:
								par = (int)ControlInterfaceEvents.RelaySeries;
								break;
							case (byte)Action.Up:
							case (byte)Action.DownUp:
								if (coupled == OLEDButton.COUPLE_NONE) return result;
								par = (int)ControlInterfaceEvents.Feedback;
								break;
							case (byte)Action.Down:
							case (byte)Action.UpDown2:
								if (coupled == OLEDButton.COUPLE_NONE) return result;
								par = (int)ControlInterfaceEvents.RelayOn;
								break;
						}
						break;
					case (int)Devices.CONTROLS_BINARY:
						// As in the first pass, the binary case keys on act rather than lact.
						switch (act)
						{
							case (int)LogicActions.LogicSet:
							case (int)LogicActions.LogicReset:
								par = (int)ControlInterfaceEvents.LogicSet;
								break;
						}
						break;
				}
				// par takes the first free slot. Example: a relay with act Timer and a matching
				// lact Timer gives result[0] = RelayTimer from the first pass, so par (RelayTimer)
				// goes to result[1]. If both the first byte and par are 0, the result stays all
				// zero.
				if (result[0] == 0) result[0] = par;
				else result[1] = par;
			}
			return result;
		}

		/// <summary>
		/// Returns 0x10 only when the l-address equals cen/dev/nr and lact is a dim action;
		/// otherwise returns 2. Example: same address and lact DimUp gives 0x10, a different nr
		/// gives 2.
		/// </summary>
		private byte GetDimPar(byte cen, byte dev, int nr, byte act, byte lcen, byte ldev, int lnr, byte lact)
		{
			if ((lcen == cen) && (ldev == dev) && (lnr == nr))
			{
				if ((lact == (byte)Action.Dim) || (lact == (byte)Action.DimDown) ||
					(lact == (byte)Action.DimUp))
					return 0x10;
			}
			return 2;
		}

		/// <summary>
		/// Appends at most 14 UTF-16 bytes (7 characters), then a two-byte zero terminator, so each
		/// call adds 2 to 16 bytes. An empty string adds only the terminator. "Kitchen lights" is
		/// 28 bytes, and only "Kitchen" is kept.
		/// </summary>
		private void AddText(List<byte> bytes, string tekst)
		{
			if (tekst.Length > 0)
			{
				var textBytes = Encoding.Unicode.GetBytes(tekst);
				for (int i = 0; (i < textBytes.Length) && (i < 14); i++)
				{
					bytes.Add(textBytes[i]);
				}
			}
			bytes.Add(0);
			bytes.Add(0);
		}

		private byte[] GetOLEDButtonText(int nr, OLEDButton btn)
		{
			string s = null;
			// An index past the end of mText, or a null entry, becomes an empty label. Both give
			// an all-zero buffer.
			if (btn.mText.Count > nr)
				s = btn.mText[nr];
			if (s == null)
				s = "";
			return FormatOLEDText(s);
		}

		/// <summary>
		/// Text is cut to 8 characters, which is at most 16 UTF-16 bytes, and copied into a zeroed
		/// 16-byte array. Shorter text is zero-padded. An 8-character label fills the buffer and
		/// leaves no terminating zeros.
		/// </summary>
		private byte[] FormatOLEDText(string text)
		{
			int maxlength = 8;
			if (text.Length > maxlength)
				text = text.Substring(0, maxlength);
			byte[] tekst = Encoding.Unicode.GetBytes(text);
			var result = new byte[16];
			tekst.CopyTo(result, 0);
			return result;
		}

		#endregion

		/// <summary>
		/// The old download folder is deleted first, and failures during deletion are ignored.
		/// Because &amp;= is used, every input and output interface still writes after an earlier
		/// failure. The result is false if any of them failed.
		/// </summary>
		private bool WriteInterfaceData(IDoipTableManager doipTabelManager, int writeAction)
		{
			try
			{
				if (Directory.Exists(mDirName + "\\download"))
					Directory.Delete(mDirName + "\\download", true);
			}
			catch (Exception)
			{
			}
			bool allWritten = true;
			foreach (InputInterface inpif in doipTabelManager.DoipTable.InputInterfaces.Values)
				allWritten &= inpif.WriteInterfaceData(doipTabelManager, writeAction, mDirName);
			foreach (OutputInterface outif in doipTabelManager.DoipTable.ointerfaces.Values)
				allWritten &= outif.WriteInterfaceData(doipTabelManager, writeAction, mDirName);
			return allWritten;
		}

		/// <summary>
		/// Speeds are written only when at least one input interface is of Mitsubishi kind.
		/// Otherwise the method reports success without writing.
		/// </summary>
		private bool WriteMitsubishiSpeed(DoipTable tabel)
		{
			bool hasMitsubishi = false;
			foreach (InputInterface inpif in tabel.InputInterfaces.Values)
				if (inpif.Kind == Interfaces.MITSUBISHI)
				{
					hasMitsubishi = true;
					break;
				}
			if (hasMitsubishi)
				return tabel.mitsubishiSpeeds.WriteToFile(DirName);
			return true;
		}

		/// <summary>
		/// Writes one Unicode file per entry, named servus plus the entry key plus .ini, with a
		/// SERVUS line at the start and end. Rows are "r;room;fnc;load;options",
		/// "i;i;p;a;fnc;load;mCen;options" and "s;key;value". Rooms and icon slots whose fnc is 0
		/// are skipped. Any exception returns false, and files written before it stay on disk.
		/// </summary>
		private bool WriteServussen(DoipTable tabel)
		{
			try
			{
				for (int cen = 0; cen < tabel.servussen.Count; cen++)
				{
					NBTTABLE.Servus servus = tabel.servussen.Values[cen];

					var servusw = new StreamWriter(DirName + "\\servus" + tabel.servussen.Keys[cen] + ".ini", false,
						Encoding.Unicode);
					servusw.WriteLine("SERVUS");

					for (int r = 0; r < servus.rooms.fnc.Length; r++)
					{
						if (servus.rooms.fnc[r] != 0)
							servusw.WriteLine("r" + ";" + r + ";" + servus.rooms.fnc[r] +
											  ";" + servus.rooms.load[r] + ";" + servus.rooms.options[r]);
					}
					for (int i = 0; i < servus.icons.GetLength(0); i++)
						for (int p = 0; p < servus.icons.GetLength(1); p++)
						{
							for (int a = 0; a < servus.icons[i, p].fnc.Length; a++)
							{
								if (servus.icons[i, p].fnc[a] != 0)
									servusw.WriteLine("i" + ";" + i + ";" + p + ";" + a + ";" + servus.icons[i, p].fnc[a] +
													  ";" + servus.icons[i, p].load[a] + ";" + servus.icons[i, p].mCen[a] +
													  ";" + servus.icons[i, p].options[a]);
							}
						}
					if (servus.mSettings != null)
					{
						for (int i = 0; i < servus.mSettings.Count; i++)
						{
							servusw.WriteLine("s" + ";" + servus.mSettings.Keys[i] + ";" + servus.mSettings.Values[i]);
						}
					}

					servusw.WriteLine("SERVUS");
					servusw.Flush();
					servusw.Close();
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Both GUI output folders are cleared before writing. Writing stops at the first GUI whose
		/// WriteGui fails, and false is returned. Deletion errors here are not caught, unlike in
		/// WriteInterfaceData.
		/// </summary>
		private bool WriteGuis(IDoipTableManager tabelManager, int WriteAction, IIconConfigurationsRepository configurationsRepository)
		{
			if (Directory.Exists(DirName + "\\iSGUI"))
			{
				Directory.Delete(DirName + "\\iSGUI", true);
			}
			if (Directory.Exists(DirName + "\\GUI+"))
			{
				Directory.Delete(DirName + "\\GUI+", true);
			}
			//ALL guis?
			foreach (DoipGuiTable gui in tabelManager.DoipTable.guis.Values)
			{
				if (!WriteGui(gui, WriteAction, tabelManager, configurationsRepository))
					return false;
			}
			return true;
		}
	}
}
