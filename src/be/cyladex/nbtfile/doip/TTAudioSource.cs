/*
 * Represents an audio source on function 119 (0x77) of a central unit, using the load as its
 * source number. It keeps up to ten preset names in a sorted list under keys 0 to 9, with preset
 * 10 stored as 0. Whether a preset exists depends on the serial code library entry for the
 * source's brand, type and device number, and the default names come from those codes' display
 * names. Name changes fire a PropertyChanged broadcast, and GetScreenBytes packs the source into a
 * fixed 106-byte record.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;

namespace be.cyladex.nbtfile.doip
{
	public class TTAudioSource : TTDevice
	{
		public bool mControlled;
		public bool mInternal;
		private String mBrand;
		private String mType;
		public int mNrOnDev;

		private SortedList<int, string> mPresetNames = new SortedList<int, string>();

		public SortedList<int, string> PresetNames
		{
			get { return mPresetNames; }
			private set
			{
				if (mPresetNames == value)
					return;
				mPresetNames = value;

				DoipEventBroadCast.FirePropertyChanged(this, new PropertyChangedEventArgs("PresetNames"));
			}
		}

		/// <summary>
		/// Builds a placeholder on central 0 whose name follows nr (1 gives FM, 8 gives AUX,
		/// anything else ?) and whose presets 0 to 9 are named by their own digits; brand and type
		/// stay null.
		/// </summary>
		public TTAudioSource(int nr) : base("", new TTAdres(0, 119, (short) nr))
		{
			switch (nr)
			{
				case 1:
					Name = "FM";
					break;
				case 2:
					Name = "CD";
					break;
				case 3:
					Name = "HDD";
					break;
				case 4:
					Name = "MP3";
					break;
				case 5:
					Name = "DVD";
					break;
				case 6:
					Name = "VID";
					break;
				case 7:
					Name = "SAT";
					break;
				case 8:
					Name = "AUX";
					break;
				default:
					Name = "?";
					break;
			}
			for (int i = 0; i < 10; i++)
			{
				mPresetNames.Add(i, i.ToString());
			}
		}

		public TTAudioSource(String name, int nr, int cen, bool controlled, bool intern, int nrOnDev, String brand, String type)
			: base(name, new TTAdres((byte) cen, 119, (short) nr))
		{
			mControlled = controlled;
			mInternal = intern;
			mNrOnDev = nrOnDev;
			mBrand = brand;
			mType = type;
			// A preset gets a name only when the library has a code for it, so presets without a
			// code stay out of the list; switch 10 is stored under key 0.
			SetDefaultPresetName(Actions.AUDIO_SWITCH1, 1);
			SetDefaultPresetName(Actions.AUDIO_SWITCH2, 2);
			SetDefaultPresetName(Actions.AUDIO_SWITCH3, 3);
			SetDefaultPresetName(Actions.AUDIO_SWITCH4, 4);
			SetDefaultPresetName(Actions.AUDIO_SWITCH5, 5);
			SetDefaultPresetName(Actions.AUDIO_SWITCH6, 6);
			SetDefaultPresetName(Actions.AUDIO_SWITCH7, 7);
			SetDefaultPresetName(Actions.AUDIO_SWITCH8, 8);
			SetDefaultPresetName(Actions.AUDIO_SWITCH9, 9);
			SetDefaultPresetName(Actions.AUDIO_SWITCH10, 0);
		}

		public override Object Clone()
		{
			// Going through the constructor recomputes the default preset names, so the list is
			// then replaced with a copy of this one to keep edited names. Assigning the field
			// directly fires no PropertyChanged event.
			TTAudioSource kopie = new TTAudioSource(String.Copy(Name), (int) Load, (int) Centrale, mControlled, mInternal, mNrOnDev, mBrand, mType);
			SortedList<int, string> sl = new SortedList<int, string>();
			foreach (KeyValuePair<int, string> kvp in mPresetNames)
			{
				sl.Add(kvp.Key, String.Copy(kvp.Value));
			}
			kopie.mPresetNames = sl;
			return kopie;
		}

		private void SetDefaultPresetName(Actions action, int presetNr)
		{
			if (HasCodeFor(action))
			{
				String name = GetCodeFor(action).DispName;
				if (name == null || name == "")
				{
					mPresetNames.Add(presetNr, presetNr.ToString()); 					
				}
				else
				{
					mPresetNames.Add(presetNr, name);
				}
			}
		}

		public override string ToString()
		{
			return Name;
		}

		public override int GetHashCode()
		{
			// Packs central unit, function and load into one int. For a source this equals
			// GenerateLookUpKey: central 2 and load 3 give 0x02770003.
			return Centrale << 24 | Fnc << 16 | Load;
		}

		public static int GenerateLookUpKey(byte centralUnit, int load)
		{
			return (centralUnit << 24) | (0x77 << 16) | load;
		}

		public bool HasPresetCodeFor(int preset)
		{
			// 0 and 10 both mean the tenth switch; any number outside 0 to 10 has no code.
			switch (preset)
			{
				case 1:
					return HasCodeFor(Actions.AUDIO_SWITCH1);
				case 2:
					return HasCodeFor(Actions.AUDIO_SWITCH2);
				case 3:
					return HasCodeFor(Actions.AUDIO_SWITCH3);
				case 4:
					return HasCodeFor(Actions.AUDIO_SWITCH4);
				case 5:
					return HasCodeFor(Actions.AUDIO_SWITCH5);
				case 6:
					return HasCodeFor(Actions.AUDIO_SWITCH6);
				case 7:
					return HasCodeFor(Actions.AUDIO_SWITCH7);
				case 8:
					return HasCodeFor(Actions.AUDIO_SWITCH8);
				case 9:
					return HasCodeFor(Actions.AUDIO_SWITCH9);
				case 0:
				case 10:
					return HasCodeFor(Actions.AUDIO_SWITCH10);
			}
			return false;
		}

		public bool HasCodeFor(Actions prosoftaction)
		{
			return GetCodeFor(prosoftaction) != null;
		}

		public SerialCode GetCodeFor(Actions prosoftaction)
		{
			SerialBrand brand = SerialLibrary.mSerialBrands[mBrand];
			SerialTypeAV type = (SerialTypeAV) brand.mTypes[mType];
			return type.GetSourceCodeForAction(prosoftaction, mNrOnDev, false);
		}

		public string GetPresetRealName(int nr)
		{
			try
			{
				if (nr == 10)
					nr = 0;
				if (!HasPresetCodeFor(nr)) return "";
				if (mPresetNames.ContainsKey(nr))
					return mPresetNames[nr].Trim();
				else
					return "";
			}
			catch (Exception e)
			{
				return "";
			}
		}

		public string GetPresetDisplayName(int nr)
		{
			try
			{
				if (nr == 10)
					nr = 0;
				string b = GetPresetRealName(nr);
				if (b != "") return b;

				// An unnamed preset shows a single space when any higher preset up to 10 has a
				// name, and an empty string otherwise. Gaps before a named preset keep their slot
				// while trailing ones vanish: with presets 1 and 3 named, preset 2 gives " " and
				// preset 4 gives "" unless one of 5 to 9 or 0 is named.
				if (nr == 0) return "";
				for (int i = nr + 1; i <= 10; i++)
				{
					if (!GetPresetRealName(i).Equals(""))
					{
						return " ";
					}
				}
				return "";
			}
			catch (Exception e)
			{
				return "";
			}
		}

		public void SetPresetName(int nr, String name)
		{
			try
			{
				// Only keys 0 to 9 are accepted. A blank name removes the preset without firing an
				// event, and a null name throws inside the try and is silently ignored.
				if (nr > 9 || nr < 0)
					return;
				if (name.Trim().Equals(""))
				{
					mPresetNames.Remove(nr);
					return;
				}
				if (mPresetNames.ContainsKey(nr))
					mPresetNames[nr] = name.Trim();
				else
					mPresetNames.Add(nr, name.Trim());

				DoipEventBroadCast.FirePropertyChanged(this, new PropertyChangedEventArgs("PresetNames"));
			}
			catch (Exception e)
			{
			}
		}

		/// <summary>
		/// Follows the same rules as SetPresetName, but returns true only when a new trimmed name
		/// was stored and the event fired; a removal or an unchanged name returns false.
		/// </summary>
		public bool TrySetPresetName(int nr, String name)
		{
			try
			{
				if (nr > 9 || nr < 0)
					return false;
				if (name.Trim().Equals(""))
				{
					mPresetNames.Remove(nr);
					return false;
				}
				if (mPresetNames.ContainsKey(nr))
				{
					if (mPresetNames[nr] == name.Trim())
						return false;

					mPresetNames[nr] = name.Trim();
				}
				else
					mPresetNames.Add(nr, name.Trim());

				DoipEventBroadCast.FirePropertyChanged(this, new PropertyChangedEventArgs("PresetNames"));

				return true;
			}
			catch (Exception e)
			{
				return false;
			}
		}

		#region IScreenWritable Members

		internal List<byte> GetScreenBytes()
		{
			List<byte> data = new List<byte>();
			// The first two bytes hold the central in the top four bits and the load in the low
			// twelve, in the platform's byte order, so central 1 with load 5 gives 0x1005. The
			// function byte 0x77 and three zero bytes follow, then the name in UTF-16.
			data.AddRange(BitConverter.GetBytes((ushort) ((Centrale << 12) | Load)));
			data.Add(0x77);
			data.Add(0x00);
			data.Add(0x00);
			data.Add(0x00);

			data.AddRange(Encoding.Unicode.GetBytes(Name));

			// The six header bytes leave 100 bytes, or 50 UTF-16 characters, for the name; longer
			// names are cut and shorter ones are zero-padded to exactly 106 bytes.
			if (data.Count > 106)
			{
				data = data.GetRange(0, 106);
			}

			data.AddRange(new byte[106 - data.Count]);
			return data;
		}

		#endregion
	}
}
