/*
 * Models an output module on the bus. From its integer kind it derives how many relay, dimmer,
 * motor, fan, RGB and tc channels it has, then fills the relay, dimmer and motor dictionaries with
 * devices whose load numbers run on from the start numbers it was given. Constructors must call
 * SetCounts before CreatePhysicalDevices, because the creation loops read the counts. Lookups by
 * total load number subtract the matching start number to get the dictionary key. For TDS13620 and
 * TDS13620_1 it also holds a DaliTable, created before binary or XML output, read back from XML
 * and returned as the interface's extra data; other kinds return none.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Xml;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.exceptions;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.print.print;
using be.cyladex.resources.Resources;
using be.cyladex.nbtbase.classes;
using be.cyladex.dalitable.dalitable;

namespace be.cyladex.nbtfile.doip
{
	public class OutputInterface : Interface, ICloneable, IPrintable
	{
		/// <summary>
		/// Output kinds the writer treats apart (dimmer options as a bitmask, extra dimmer fields).
		/// V3 writes each dimmer's Option, which the reader reads for TDS13611 (the only one
		/// compared as an int: 259 is above a byte). The others' kind numbers are not in the tree;
		/// their values are free in Interfaces, so no listed kind takes those branches.
		/// </summary>
		public enum ConnectionTypes { OpusDimmerInterface = 210, OpusDimmerInterfaceV2 = 211, OpusDimmerInterfaceV3 = (int)Interfaces.TDS13611, OledInterface = 213 }

		/// <summary>
		/// Used only by the TDS13620 and TDS13620_1 kinds and null for every other kind; Clone
		/// deep-copies it only when it is set.
		/// </summary>
		public DaliTable mDaliTable;
		
		/// <summary>
		/// Set only by the first constructor, from GetTDS, and used as the resource key for the
		/// default name; the two named constructors leave it null.
		/// </summary>
		public string TdsNumber { get; private set; }

		public int RequiredPages
		{
			get
			{
				return 1;
			}
		}

		#region methods

		/// <summary>
		/// Maps a numeric kind to the TDS string used as a catalog resource key. Any kind not
		/// listed throws NotImplementedException, so the first constructor fails for such kinds
		/// before it sets any of its own fields.
		/// </summary>
		public static string GetTDS(int kind)
		{
			switch (kind)
			{
				case 159:
					return "TDS13504";
				case 152:
					return "TDS13510";
				case 154:
					return "TDS13512";
				case 252:
					return "MICROS_D";
				case 204:
					return "TDS13609";
				case 250:
					return "TDS13610";
				case 259:
					return "TDS13611";
				case 242:
					return "TDS13620";
				case 239:
					return "TDS13621";
				case 157:
					return "TDS13632";
				case 155:
					return "TDS13634";
				case 158:
					return "TDS13642";
				case 156:
					return "TDS13644";
				case 202:
					return "TDS13525";
				case 206:
					return "TDS13526";
				case 203:
					return "TDS13522";
				case 205:
					return "TDS13530";
				case 151:
					return "TDS13500";
				case 248:
					return "TDS13501";
				case 243:
					return "TDS13502";
				case 201:
					return "TDS13524";
				case 253:
					return "TDS13603";
				case 251:
					return "TDS13608";
			}

			throw new NotImplementedException(string.Format("Unkown mapping for interface id {0} to TDSnumber", kind));
		}
		
		/// <summary>
		/// Order matters here: TdsNumber must be set before GetInterfaceDefaultName reads it, and
		/// SetCounts must run before CreatePhysicalDevices. The RGB and tc start numbers are -1 for
		/// modules built this way, and a non-empty postfix is appended after a space.
		/// </summary>
		public OutputInterface(int Kind, BusAdres ba, int relStart, int dimStart, int motStart, int fanStart, string defaultNamePostFix)
			: base(Kind)
		{
			TdsNumber = GetTDS(Kind);
			Address = ba;
			mRelStart = relStart;
			mMotStart = motStart;
			mDimStart = dimStart;
			mFanStart = fanStart;
			mRgbStart = -1;
			mTcStart = -1;
			SetCounts();
			CreatePhysicalDevices();
			Name = GetInterfaceDefaultName();
			if (!String.IsNullOrEmpty(defaultNamePostFix))
			{
				Name = Name + " " + defaultNamePostFix;
			}
		}

		public OutputInterface(string Name, int Kind, BusAdres ba, int relStart, int dimStart, int motStart, int fanStart, int rgbStart, int tcStart):
			base(Name, Kind)
		{
			Address = ba;
			mRelStart = relStart;
			mMotStart = motStart;
			mDimStart = dimStart;
			mFanStart = fanStart;
			mRgbStart = rgbStart;
			mTcStart = tcStart;
			SetCounts();
			CreatePhysicalDevices();
		}

		/// <summary>
		/// Leaves mRgbStart, mTcStart and TdsNumber unset; Clone uses this overload and then copies
		/// the RGB and tc fields itself.
		/// </summary>
		public OutputInterface(string Name, int Kind, BusAdres ba, int relStart, int dimStart, int motStart, int fanStart):
			base(Name, Kind)
		{
			Address = ba;
			mRelStart = relStart;
			mMotStart = motStart;
			mDimStart = dimStart;
			mFanStart = fanStart;
			SetCounts();
			CreatePhysicalDevices();
		}
		
		public void SetOutputInterfaceAddress(BusAdres address)
		{
			Address = address;
		}

		public virtual string GetInterfaceDefaultName()
		{
			// A new ResourceManager is built on each call and reads the TdsCatalog resources from
			// the assembly that holds the ProsoftNames type.
			ResourceManager RsmInt = new ResourceManager("be.cyladex.resources.Resources.TdsCatalog",
			                                             typeof (ProsoftNames).Assembly);
			
			return GetInterfaceDefaultName(RsmInt);
		}

		/// <summary>
		/// Subclasses can override this to choose another key; here the lookup returns null when
		/// the catalog has no entry for TdsNumber.
		/// </summary>
		protected virtual string GetInterfaceDefaultName(ResourceManager RsmInt)
		{
			return RsmInt.GetString(TdsNumber);
		}

		/// <summary>
		/// Fills the device dictionaries by kind. Keys start at 0, and each device sits on the
		/// central unit of Address with load start + i. Relay kinds add mRelCount relays, dimmer
		/// kinds add DimCount dimmers of one of three flavours, TDS13611 gets both, and motor kinds
		/// go through CreateMotors. The last group, and any kind not listed, creates no devices
		/// even where GetTotalCounts gives counts, such as 64 dimmers for TDS13620. Example:
		/// TDS13500 with relStart 16 gets relays keyed 0..7 at loads 16..23.
		/// </summary>
		private void CreatePhysicalDevices()
		{
			switch (Kind)
			{
				case Interfaces.TDS13632_VDIM_R:
				case Interfaces.TDS13634_VDIM_R:
				case Interfaces.TDS13642_VDIM_R:
				case Interfaces.TDS13641_VDIM_R:
				case Interfaces.TDS13644_VDIM_R:
				case Interfaces.TDS13511_1:
				case Interfaces.TDS13512_5:
				case Interfaces.TDS13530_2:
				case Interfaces.TDS13512_4:
				case Interfaces.TDS13500:
				case Interfaces.TDS13510:
				case Interfaces.TDS13511:
				case Interfaces.TDS13512:
				case Interfaces.TDS13504:
				case Interfaces.TDS13502:
				case Interfaces.TDS13501:
				case Interfaces.MICOUT1:
				case Interfaces.MICOUT2:
				case Interfaces.MICOUT3:
				{
					for (int i = 0; i < mRelCount; i++)
					{
						mRelays.Add(i, new TTRelay("", 0, 0, (byte)Address.CentralUnit, (short)(mRelStart + i), 0, false));
					}
				}
					break;
				case Interfaces.TDS13512_2:
				case Interfaces.TDS13512_3:
				case Interfaces.TDS13609:
				case Interfaces.TDS13610:
				case Interfaces.TDS13608:
				case Interfaces.MICROS_NO_DIM:
				{
					for (int i = 0; i < DimCount; i++)
					{
						mDimmers.Add(i, new TTDimmer("", 0, 0, (byte)Address.CentralUnit, (short)(mDimStart + i), 0, true, 0));
					}
				}
					break;
				case Interfaces.TDS13634:
				case Interfaces.TDS13632:
				case Interfaces.TDS13603:
				case Interfaces.MICDIM:
				{
					for (int i = 0; i < DimCount; i++)
					{
						mDimmers.Add(i, new TTDimmer("", 0, 0, (byte)Address.CentralUnit, (short)(mDimStart + i), 0));
					}
				}
					break;
                case Interfaces.TDS13644:
                case Interfaces.TDS13642:
                    {
                        for (int i = 0; i < DimCount; i++)
                        {
                            mDimmers.Add(i, new TTPowerFetDimmer("", 0, 0, (byte)Address.CentralUnit, (short)(mDimStart + i), 0));
                        }
                    }
                    break;
				case Interfaces.TDS13611:
				{
					for (int i = 0; i < DimCount; i++)
					{
						mDimmers.Add(i, new TTDimmer("", 0, 0, (byte)Address.CentralUnit, (short)(mDimStart + i), 0, true, 0));
					}

					// Relays and dimmers both use keys 0..7, but in separate dictionaries; their
					// loads come separately from mRelStart and mDimStart.
					for (int i = 0; i < mRelCount; i++)
					{
						mRelays.Add(i, new TTRelay("", 0, 0, (byte)Address.CentralUnit, (short)(mRelStart + i), 0, true));
					}
				}
					break;
				case Interfaces.TDS13501_2:
				{
					for (int i = 0; i < mRelCount; i++)
					{
						mRelays.Add(i, new TTRelay("", 0, 0, (byte)Address.CentralUnit, (short)(mRelStart + i), 0, true));
					}
				}
					break;
				case Interfaces.TDS13524:
				case Interfaces.TDS13525:
					{
						CreateMotors(false);
					}
					break;
				case Interfaces.TDS13526:
					{
						CreateMotors(true);
					}
					break;
				case Interfaces.TDS13522:
				case Interfaces.TDS13530:
					{
						for (int i = 0; i < mRelCount; i++)
						{
							// These relays take their name from the key, so TDS13522's six relays
							// become "TDS135XX R0" to "TDS135XX R5".
							mRelays.Add(i, new TTRelay("TDS135XX R" + i, 0, 0, (byte)Address.CentralUnit, (short)(mRelStart + i), 0, true));
						}
					}
					break;
				case Interfaces.TDS13632_VDIM:
				case Interfaces.TDS13634_VDIM:
				case Interfaces.TDS13642_VDIM:
				case Interfaces.TDS13644_VDIM:
				case Interfaces.TDS13620:
				case Interfaces.TDS13620_1:
				case Interfaces.TDS13620_2:
				case Interfaces.MICROS_832:
				case Interfaces.TDS13627:
				case Interfaces.TDS13634_2:
				case Interfaces.TDS13632_2:
					break;
			}
		}

		private void CreateMotors(bool PositionEnabled)
		{
			// TTMotor.CreateMotor picks the motor type from Kind; PositionEnabled is true only for
			// TDS13526.
			for (int i = 0; i < mMotCount; i++)
			{
				TTMotor Motor = TTMotor.CreateMotor(Kind, (byte)Address.CentralUnit, (short) (mMotStart + i), PositionEnabled);
				mMotors.Add(i, Motor);
			}
		}

		private void SetCounts()
		{
			int[] result = GetTotalCounts(GetKind());
			// GetTotalCounts lists TDS13603 with 32 dimmers, but an instance gets 8, so only keys
			// 0..7 at loads dimStart..dimStart+7 are created.
			if (Kind == Interfaces.TDS13603)
			{
				result[1] = 8;
			}
			mRelCount = result[0];
			DimCount = result[1];
			mMotCount = result[2];
			mFanCount = result[3];
			mRgbCount = result[4];
			mTcCount = result[5];
		}

		/// <summary>
		/// Gives the channel counts per kind and needs no instance; unlisted kinds give all zeros.
		/// The array order is relays, dimmers, motors, tc, fans, RGB, so TDS13522 yields {6, 0, 0,
		/// 2, 0, 0}.
		/// </summary>
		public static int[] GetTotalCounts(int kind)
		{
			int relCount = 0;
			int dimCount = 0;
			int motCount = 0;
			int fanCount = 0;
			int rgbCount = 0;
			int tcCount = 0;
			switch (kind)
			{
				case (int)Interfaces.TDS13512_3:
				case (int)Interfaces.TDS13531:
				case (int)Interfaces.TDS13609:
				case (int)Interfaces.TDS13608:
				case (int)Interfaces.MICROS_NO_DIM:
				case (int)Interfaces.MICDIM:
					{
						dimCount = 8;
						break;
					}
				case (int)Interfaces.TDS13512_2:
				case (int)Interfaces.TDS13634:
				case (int)Interfaces.TDS13644:
					{
						dimCount = 4;
						break;
					}
				case (int)Interfaces.TDS13632:
				case (int)Interfaces.TDS13642:
					{
						dimCount = 2;
						break;
					}
				case (int)Interfaces.TDS13611:
					{
						relCount = 8;
						dimCount = 8;
						break;
					}
				case (int)Interfaces.TDS13610:
					{
						dimCount = 8;
						break;
					}
				case (int)Interfaces.TDS13603:
					{
						dimCount = 32;
						break;
					}
				case (int)Interfaces.TDS13632_VDIM_R:
				case (int)Interfaces.TDS13634_VDIM_R:
				case (int)Interfaces.TDS13642_VDIM_R:
				case (int)Interfaces.TDS13641_VDIM_R:
				case (int)Interfaces.TDS13644_VDIM_R:
				case (int)Interfaces.TDS13511_1:
				case (int)Interfaces.TDS13512_5:
				case (int)Interfaces.TDS13530_2:
				case (int)Interfaces.TDS13512_4:
				case (int)Interfaces.TDS13500:
				case (int)Interfaces.TDS13510:
				case (int)Interfaces.TDS13511:
				case (int)Interfaces.TDS13512:
				case (int)Interfaces.TDS13502:
				case (int)Interfaces.TDS13501:
				case (int)Interfaces.TDS13501_2:
				case (int)Interfaces.MICOUT1:
				case (int)Interfaces.MICOUT2:
				case (int)Interfaces.MICOUT3:
				{
					relCount = 8;
				}
					break;
				case (int)Interfaces.TDS13504:
				{
					relCount = 4;
				}
					break;
				case (int)Interfaces.TDS13524:
				case (int)Interfaces.TDS13525:
				case (int)Interfaces.TDS13526:
				{
					motCount = 4;
				}
					break;
				case (int)Interfaces.TDS13620:
					{
						dimCount = 64;
						break;
					}
				case (int)Interfaces.TDS13620_1:
					{
						dimCount = 64;
						fanCount = 64;
						rgbCount = 64;
						break;
					}
				case (int)Interfaces.TDS13522:
				{
					relCount = 6;
					tcCount = 2;
				}
					break;
				case (int)Interfaces.TDS13530:
					{
						relCount = 5;
						tcCount = 1;
					}
				break;
			}

			return new int[]{relCount, dimCount, motCount, tcCount, fanCount, rgbCount};
		}

		/// <summary>
		/// Changes only Kind. Counts, devices and TdsNumber are not recomputed, and the int is cast
		/// without a range check.
		/// </summary>
		public void SetKind(int k)
		{
			Kind = (Interfaces)k;
		}

		/// <summary>
		/// The key is the total load number minus mRelStart, so with mRelStart 16 a total of 19
		/// gives key 3. A missing key or any other exception yields null, so callers must check for
		/// null.
		/// </summary>
		public TTRelay GetRelayFromTotal(int totalNumber)
		{
			try
			{
                return mRelays[totalNumber - mRelStart];
			}
			catch (Exception e)
			{
				// problemen met het aanroepen van een startnummer, maar we returnen gewoon null
				return null;
			}
		}

		/// <summary>
		/// Same scheme with mDimStart; for TDS13603 only keys 0..7 exist, so totals past dimStart+7
		/// give null.
		/// </summary>
		public TTDimmer GetDimmerFromTotal(int totalNumber)
		{
			try
			{
				return mDimmers[totalNumber - mDimStart];
			}
			catch (Exception e)
			{
				// problemen met het aanroepen van een startnummer, maar we returnen gewoon null
				return null;
			}
		}

		/// <summary>
		/// Same scheme with mMotStart; the motor kinds hold keys 0..3.
		/// </summary>
		public TTMotor GetMotorFromTotal(int totalNumber)
		{
			try
			{
				return mMotors[totalNumber - mMotStart];
			}
			catch (Exception e)
			{
				// problemen met het aanroepen van een startnummer, maar we returnen gewoon null
				return null;
			}
		}

		/// <summary>
		/// Returns VOLTAGE for TDS13609 and TDS13611, PROCENT for TDS13632, TDS13634, TDS13642 and
		/// TDS13644, and NONE for every other kind.
		/// </summary>
		public MinDimLevelSupport SupportsMinimumDimLevel()
		{
			if (Kind == Interfaces.TDS13609 || Kind == Interfaces.TDS13611)
				return MinDimLevelSupport.VOLTAGE;
            if (Kind == Interfaces.TDS13632 || Kind == Interfaces.TDS13634 || Kind == Interfaces.TDS13644 || Kind == Interfaces.TDS13642)
				return MinDimLevelSupport.PROCENT;
			return MinDimLevelSupport.NONE;
		}

		/// <summary>
		/// Sorts the kind into a group number; any kind not listed, such as the MICOUT kinds,
		/// MICDIM or the VDIM variants, gives 0.
		/// </summary>
		public int GetGroup()
		{
			int result = 0;
			switch (Kind)
			{
				case Interfaces.TDS13632_VDIM_R:
				case Interfaces.TDS13634_VDIM_R:
				case Interfaces.TDS13642_VDIM_R:
				case Interfaces.TDS13641_VDIM_R:
				case Interfaces.TDS13644_VDIM_R:
				case Interfaces.TDS13511_1:
				case Interfaces.TDS13512_5:
				case Interfaces.TDS13530_2:
				case Interfaces.TDS13512_4:
				case Interfaces.TDS13500:
				case Interfaces.TDS13510:
				case Interfaces.TDS13511:
				case Interfaces.TDS13512:
				case Interfaces.TDS13504:
				case Interfaces.TDS13502:
				case Interfaces.TDS13501:
				case Interfaces.TDS13501_2:
				{
					result = 2;
				}
					break;
				case Interfaces.TDS13524:
				case Interfaces.TDS13525:
				case Interfaces.TDS13526:
				{
					result = 4;
				}
					break;
				case Interfaces.TDS13611:
				{
					result = 13;
				}
					break;
				case Interfaces.TDS13512_2:
				case Interfaces.TDS13512_3:
				case Interfaces.TDS13531:
				case Interfaces.TDS13634:
				case Interfaces.TDS13644:
				case Interfaces.TDS13632:
				case Interfaces.TDS13642:
				case Interfaces.TDS13609:
				case Interfaces.TDS13620_1:
				case Interfaces.TDS13620:
				case Interfaces.TDS13610:
				case Interfaces.TDS13608:
				case Interfaces.MICROS_NO_DIM:
				case Interfaces.TDS13603:
				{
					result = 3;
				}
					break;
				case Interfaces.TDS13522:
				case Interfaces.TDS13530:
				{
					result = 5;
				}
					break;
			}

			return result;
		}

		/// <summary>
		/// Returns a numeric TDS code for Kind, or 0 for unlisted kinds. The five kinds in the last
		/// group depend on the table: mOldCentral 1 gives 15017, 0 gives 15018, and any other value
		/// leaves 0.
		/// </summary>
		internal int getTDS(DoipTable tabel)
		{
			int result = 0;
			switch (Kind)
			{
				case Interfaces.TDS13530:
					result = 13530;
					break;
				case Interfaces.TDS13522:
					result = 13522;
					break;
				case Interfaces.TDS13501_2:
					result = 13610;
					break;
				case Interfaces.TDS13611:
					result = 13611;
					break;
				case Interfaces.TDS13500:
					result = 13500;
					break;
				case Interfaces.TDS13501:
					result = 13501;
					break;
				case Interfaces.TDS13502:
					result = 13502;
					break;
				case Interfaces.TDS13504:
					result = 13504;
					break;
				case Interfaces.TDS13510:
					result = 13510;
					break;
				case Interfaces.TDS13511:
					result = 13511;
					break;
				case Interfaces.TDS13512:
					result = 13512;
					break;
				case Interfaces.TDS13524:
					result = 13524;
					break;
				case Interfaces.TDS13525:
					result = 13525;
					break;
				case Interfaces.TDS13526:
					result = 13526;
					break;
				case Interfaces.TDS13608:
					result = 13608;
					break;
				case Interfaces.TDS13609:
					result = 13609;
					break;
				case Interfaces.TDS13603:
					result = 13603;
					break;
				case Interfaces.TDS13632:
					result = 13632;
					break;
				case Interfaces.TDS13634:
					result = 13634;
					break;
				case Interfaces.TDS13644:
					result = 13644;
					break;
                case Interfaces.TDS13642:
					result = 13642;
					break;
				case Interfaces.TDS13610:
					result = 13610;
					break;
				case Interfaces.TDS13620:
					result = 13620;
					break;
				case Interfaces.TDS13620_1:
					result = 13621;
					break;
				case Interfaces.TDS13511_1:
				case Interfaces.TDS13512_5:
				case Interfaces.TDS13530_2:
				case Interfaces.TDS13512_4:
				case Interfaces.TDS13512_3:
					if (tabel.mOldCentral == 1)
					{
						result = 15017;
					}
					else if (tabel.mOldCentral == 0)
					{
						result = 15018;
					}
					break;
			}
			return result;
		}

		/// <summary>
		/// Lets the base build the copy at the new address, then takes fresh relay, dimmer and
		/// motor start numbers from table.GetNextOLatch for this kind on the copy's central unit.
		/// The fan, RGB and tc starts are not reassigned.
		/// </summary>
		public override Interface CreateCopy(BusAdres address, DoipTable table)
		{
			Interface kopie = base.CreateCopy(address, table);
			int[] nextOLatch = table.GetNextOLatch(GetKind(), kopie.Address.CentralUnit);
			kopie.mRelStart = nextOLatch[0];
			kopie.mDimStart = nextOLatch[1];
			kopie.mMotStart = nextOLatch[2];
			return kopie;
		}

		public override Object Clone()
		{
			// The constructor already creates fresh devices from the counts, so the loops below
			// overwrite matching keys with clones of this instance's devices and add any keys it
			// lacks.
			OutputInterface kopie = new OutputInterface(Name, GetKind(), Address.Clone(), mRelStart, mDimStart,
			                                            mMotStart, mFanStart);
			// This constructor overload does not set these fields, so they are copied by hand;
			// copying mDimCount keeps this instance's dimmer count rather than the one SetCounts
			// computed.
			kopie.mRgbStart = mRgbStart;
		    kopie.mRgbCount = mRgbCount;
		    kopie.mDimCount = mDimCount;
			kopie.mTcStart = mTcStart;
			kopie.mTcCount = mTcCount;

			foreach (KeyValuePair<int, TTRelay> KVP in mRelays)
			{
				if (kopie.mRelays.ContainsKey(KVP.Key))
				{
					kopie.mRelays[KVP.Key] = (TTRelay) KVP.Value.Clone();
					continue;
				}
				kopie.mRelays.Add(KVP.Key, (TTRelay) KVP.Value.Clone());
			}

			foreach (KeyValuePair<int, TTDimmer> KVP in mDimmers)
			{
				if (kopie.mDimmers.ContainsKey(KVP.Key))
				{
					kopie.mDimmers[KVP.Key] = (TTDimmer) KVP.Value.Clone();
					continue;
				}
				kopie.mDimmers.Add(KVP.Key, (TTDimmer) KVP.Value.Clone());
			}

			foreach (KeyValuePair<int, TTMotor> KVP in mMotors)
			{
				if (kopie.mMotors.ContainsKey(KVP.Key))
				{
					kopie.mMotors[KVP.Key] = (TTMotor) KVP.Value.Clone();
					continue;
				}
				kopie.mMotors.Add(KVP.Key, (TTMotor) KVP.Value.Clone());
			}

			foreach (KeyValuePair<int, TTMultiSpeedFanBase> KVP in mFans)
			{
				if (kopie.mFans.ContainsKey(KVP.Key))
				{
					kopie.mFans[KVP.Key] = (TTMultiSpeedFanBase) KVP.Value.Clone();
					continue;
				}
				kopie.mFans.Add(KVP.Key, (TTMultiSpeedFanBase) KVP.Value.Clone());
			}

			kopie.Option = Option;

			if(mDaliTable != null)
				kopie.mDaliTable = mDaliTable.Clone();
			return kopie;
		}

		/// <summary>
		/// Adds a header with two columns: the address and short name, then the interface name. The
		/// address form depends on whether the table has more than one central, and
		/// ShortNames.IntShort must hold an entry for this kind.
		/// </summary>
		public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
		{
			ShortNames shName = new ShortNames();
			string centraleNr = "";
			if (tabel.Centrales.Count > 1)
			{
				centraleNr = Address.ToString();
			}
			else
			{
				centraleNr = Address.ToString(false);
			}
			String[] header = {centraleNr + " " + shName.IntShort[GetKind()], Name};
			element.AddText(header, new[] { 1, 7 }, 3);
		}

		#endregion

		/// <summary>
		/// Creates the DaliTable for the TDS13620 kinds when none exists, so GetInterfaceDataBinary
		/// and GetInterfaceDataXML find one; an existing table, such as one read from XML, is kept.
		/// Any failure becomes a TTException that drops the original exception.
		/// </summary>
		protected override void PrepareInterfaceForBinaryOrXML(IDoipTableManager tabel)
		{
			try
			{
				switch (Kind)
				{
					case Interfaces.TDS13620:
					case Interfaces.TDS13620_1:
						if(mDaliTable == null)
							mDaliTable = new DaliTable(mDimStart, 4);
						break;
				}
			}
			catch (Exception)
			{
				throw new TTException("Failed to prepare table");
			}
		}

		/// <summary>
		/// Returns null for every kind except TDS13620 and TDS13620_1, whose bytes come from the
		/// DaliTable.
		/// </summary>
		protected override List<byte> GetInterfaceDataBinary(DoipTable tabel)
		{
			try
			{
				List<byte> data = null;
				switch (Kind)
				{
					case Interfaces.TDS13620:
					case Interfaces.TDS13620_1:
						data = GetDaliTableBytes();
						break;
				}

				return data;
			}
			catch (TTException e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Returns the DaliTable itself, not a copy, for the TDS13620 kinds, and null for all
		/// others.
		/// </summary>
		protected override IXMLWritable GetInterfaceDataXML()
		{
			try
			{
				IXMLWritable data = null;
				switch (Kind)
				{
					case Interfaces.TDS13620:
					case Interfaces.TDS13620_1:
						data = mDaliTable;
						break;
				}

				return data;
			}
			catch (Exception e)
			{
				throw new TTException("Failed to get table");
			}
		}

		/// <summary>
		/// Replaces any existing DaliTable with a new one based at mDimStart and filled from node;
		/// other kinds ignore node.
		/// </summary>
		protected override void ReadInterfaceData(XmlNode node)
		{
			try
			{
				switch (Kind)
				{
					case Interfaces.TDS13620:
					case Interfaces.TDS13620_1:
						mDaliTable = new DaliTable(mDimStart);
						mDaliTable.ReadFromXml(node);
						break;
				}
			}
			catch (TTException e)
			{
				throw e;
			}
		}

		/// <summary>
		/// A null mDaliTable, or any failure inside it, comes out as a TTException.
		/// </summary>
		private List<byte> GetDaliTableBytes()
		{
			try
			{
				return mDaliTable.GetDaliTableBytes();
			}
			catch (Exception e)
			{
				throw new TTException("Failed to create TDS13620 binary");
			}
		}

        /// <summary>
        /// The interface record of local.ini, as IniWriter writes it before the channel lines.
        /// </summary>
        public override void WriteToNbt(NbtStreamWriter stwr, DoipTable table)
        {
            // The arguments go out in this fixed order as one record tagged I, so the reader must
            // expect the same field order. The input, sensor, audio and other-device starts are
            // inherited from the base class.
            stwr.WriteData("I", GetKind(), Name, Address.CentralUnit, Address.Autobus, Address.AutobusAddress, mRelStart, mDimStart,
                mMotStart, InpStart, SensStart, AudZoneStart, AudSourceStart, OtherDeviceStart, mFanStart, mRgbStart, mTcStart, mDimCount);
        }

        public override BusAdres CreateAddress(CentralUnit centrale, DoipTable table)
        {
            return table.GetNextIOAdress(centrale, true, 0);
        }
        
        // Specific for persistence
		public bool IsSpecialRelayInterface()
		{
			return IsSpecialRelayInterface(GetKind());
		}

		// Specific for persistence
		internal static bool IsSpecialRelayInterface(int kind)
		{
			// True only for TDS13522 and TDS13530, the two kinds whose counts include tc channels
			// and whose relays are created with names.
			switch (kind)
			{
				case (int) Interfaces.TDS13522:
				case (int) Interfaces.TDS13530:
					return true;
			}

			return false;
		}
	}
}
