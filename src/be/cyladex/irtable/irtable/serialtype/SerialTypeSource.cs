/*
 * Models an AV source device that tracks a declared source count and a list of source numbers.
 * Constructors and SetCounts rebuild the list as 1 to the count. Adding an IR code, or an RS232
 * code with direction SND, appends that code's device number when it is numeric and new, so the
 * list can hold numbers above the count. Source-action lookups need a non-empty list, while the
 * setup string, code collection, deletion rule and Equals go by the count.
 */
using System;
using System.Collections.Generic;
using be.cyladex.nbtbase.constants;
using be.cyladex.resources.Resources;
using System.Resources;

namespace be.cyladex.irtable.irtable.serialtype
{
	/// <summary>
	/// Summary description for SerialTypeSource.
	/// </summary>

	public class SerialTypeSource : SerialTypeAV
	{
		public byte mSourceCount;
		public List<int> mSources = new List<int>();

		public SerialTypeSource(string name, CarrierType type) : base(name, type)
		{ }

		public SerialTypeSource(string name,
			string protocolAsString, 
			byte serial,
			byte baud,
			byte resend,
			byte srccount,
			byte querry,
			byte recmess,
			bool cyladex,
			byte recstart,
			byte recstop
			) : base(name,
				            protocolAsString,
				            serial,
				            baud,
				            resend,
				            querry,
				            recmess,
				            cyladex,
							recstart,
							recstop)
		{

			this.mSourceCount = srccount;
			CreateSources();
		}

		public SerialTypeSource(string name,
								string protocolAsString,
								string portNr,
								byte driver,
								byte option,
								byte sourceCount,
								byte queryCount,
								byte receiveCodeCount,
								bool cyladex,
								byte[] strRecstart,
								byte[] strRecstop
			) : base(name,
					protocolAsString,
					portNr,
					driver,
					option,
					queryCount,
					receiveCodeCount,
					cyladex,
					strRecstart,
					strRecstop)
		{
			this.mSourceCount = sourceCount;
			CreateSources();
		}

		public override void SetCounts(byte ampCount, byte sourceCount, byte otherCount)
		{
			this.mSourceCount = sourceCount;
			CreateSources();
		}

		/// <summary>
		/// Clears the list first, so a count of 3 yields exactly [1, 2, 3] and a count of 0 leaves
		/// it empty, discarding numbers that codes added.
		/// </summary>
		private void CreateSources()
		{
			mSources.Clear();
			for (int i = 0; i < mSourceCount; i++)
				this.mSources.Add(i + 1);
		}

		internal override SerialCode AddIRCode(
			SerialOutputType outputType,
			string name,
			string dispname,
			string device,
			string direction,
			string devNr,
			byte[] bytes,
			string volgnr)
		{
			// An empty device number skips registration; the code is added through the base either
			// way.
			if (!devNr.Equals(""))
				CheckAddSource(devNr);
			return base.AddIRCode(outputType, name, dispname, device, direction, devNr, bytes, volgnr);
		}

		internal override void AddRS232Code(string name,
		                                    string dispname,
		                                    string DeviceType,
		                                    string direction,
		                                    string volgNr,
		                                    string devNr,
		                                    string dataencoding,
		                                    string p1,
		                                    string p2,
		                                    string p3,
		                                    string p4,
		                                    string p5,
		                                    string lengte,
		                                    byte[] Codebytes)
		{
			// Only send codes register their device number; other directions are added without it.
			if (direction.Equals("SND"))
			{
				if (!devNr.Equals(""))
					CheckAddSource(devNr);
			}
			base.AddRS232Code(name,
			                  dispname,
			                  DeviceType,
			                  direction,
			                  volgNr,
			                  devNr,
			                  dataencoding,
			                  p1,
			                  p2,
			                  p3,
			                  p4,
			                  p5,
			                  lengte,
			                  Codebytes);
		}

		/// <summary>
		/// Duplicates are skipped and non-numeric text is ignored. Only FormatException is caught,
		/// so a number too large for int throws OverflowException to the caller.
		/// </summary>
		private void CheckAddSource(string number)
		{

			try
			{
				int nr = int.Parse(number);
				if (!mSources.Contains(nr))
					this.mSources.Add(nr);
			}
			catch (FormatException)
			{

			}
		}

		/// <summary>
		/// Returns null when no source numbers are known, e.g. with a count of 0 and no numbered
		/// codes added.
		/// </summary>
		public override SerialCode GetSourceCodeForAction(Actions prosoftaction, int sourceNr, bool zeroBased)
		{
			if (this.mSources.Count > 0)
			{
				return GetCodeForSourceAction(prosoftaction, sourceNr, zeroBased);
			}
			else
				return null;

		}

		protected override string GetDeviceType()
		{
			return "SRC";
		}

		/// <summary>
		/// With a count of 4 and SEPARATOR shown as s, this gives 0s4s0s0, or 0s4ss0 for an IP
		/// carrier.
		/// </summary>
		protected override string GetSetupStringCounts()
		{
			if (CarrierType == CarrierType.IP)
				return "0" + SEPARATOR + mSourceCount + SEPARATOR + SEPARATOR + "0";
			else
				return "0" + SEPARATOR + mSourceCount + SEPARATOR + "0" + SEPARATOR + "0";
		}

		/// <summary>
		/// Marks SRC codes whose zone/source number exceeds the count, e.g. codes for source 5 once
		/// the count drops to 4; codes of other device types stay.
		/// </summary>
		protected override List<SerialCode> GetCodesToDelete()
		{
			var list = new List<SerialCode>();
			foreach (var code in mSerialCodes)
			{
				if (code.mDevType == "SRC" && code.mZoneSourceNr > mSourceCount) list.Add(code);
			}
			return list;
		}

		public override Object Clone()
		{
			SerialTypeSource newT = new SerialTypeSource(this.mName, this.CarrierType);
			base.AddPropertiesToClone(newT);
			// Cleared first so the clone holds exactly this instance's numbers, whatever
			// AddPropertiesToClone put there. The items are copied, so the two lists are not
			// shared.
			newT.mSources.Clear();
			newT.mName = this.mName;
			foreach (int i in this.mSources)
				newT.mSources.Add(i);
			newT.mSourceCount = this.mSourceCount;
			return newT;
		}

		/// <summary>
		/// Compares the count but not mSources; any exception yields false.
		/// </summary>
		public override bool Equals(object obj)
		{
			try
			{
				if (!(obj is SerialTypeSource))
					return false;

				SerialTypeSource comp = (SerialTypeSource)obj;
				if (comp.mSourceCount != this.mSourceCount)
					return false;

				return base.Equals(obj);
			}
			catch (Exception)
			{
				return false;
			}
		}
		protected override IEnumerable<string> GetTypeSpecificDescriptionLines()
		{
			var res = new ResourceManager("be.cyladex.resources.Resources.IRSoftRes", typeof(ProsoftNames).Assembly);
			List<string> items = new List<string>();
			items.Add(res.GetString("Type_source"));
			items.Add(string.Format(res.GetString("source_count"), mSourceCount));
			return items;
		}

		public override int GetCodeCountForPollingCode()
		{
			return 1;
		}

		/// <summary>
		/// The collection is built from the count, not from extra numbers held in mSources.
		/// </summary>
		public override List<CodeCollection> GetCodeCollectionList()
		{
			return GetSourceCodeCollectionList(mSourceCount);
		}
	}
}
