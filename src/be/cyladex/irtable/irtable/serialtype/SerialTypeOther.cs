/*
 * Models an AV device of type OTH that holds only a count of other devices. The constructor or
 * SetCounts sets that count. It is written into the third slot of the setup counts, copied by
 * Clone and compared by Equals. The code list is a fixed CODE 1 to CODE 40, and feedback codes are
 * not supported.
 */
using be.cyladex.nbtbase.constants;
using be.cyladex.resources.Resources;
using System;
using System.Collections.Generic;
using System.Resources;

namespace be.cyladex.irtable.irtable.serialtype
{
	/// <summary>
	/// Summary description for SerialTypeOther.
	/// </summary>

	public class SerialTypeOther : SerialTypeAV
	{

		public byte mOtherCount;

		public SerialTypeOther(string name, CarrierType type) : base(name, type)
		{
		}

		public SerialTypeOther(string name,
		                       string protocolAsString,
		                       byte serial,
		                       byte baud,
		                       byte resend,
		                       byte othercount,
		                       byte querry,
		                       byte recmess,
		                       bool cyladex,
		                       byte recstart,
		                       byte recstop
			)
			: base(name, protocolAsString, serial, baud, resend, querry, recmess, cyladex, recstart, recstop)
		{

			this.mOtherCount = othercount;
		}

		protected override string GetDeviceType()
		{
			return "OTH";
		}

		/// <summary>
		/// The amplifier and source counts are ignored.
		/// </summary>
		public override void SetCounts(byte ampCount, byte sourceCount, byte otherCount)
		{
			this.mOtherCount = otherCount;
		}

		/// <summary>
		/// With a count of 5 and SEPARATOR shown as s, this gives 0s0s5s0. An IP carrier leaves the
		/// third slot empty: 0s0ss0.
		/// </summary>
		protected override string GetSetupStringCounts()
		{
			if (CarrierType == CarrierType.IP)
				return "0" + SEPARATOR + "0" + SEPARATOR + SEPARATOR + "0";
			else
				return "0" + SEPARATOR + "0" + SEPARATOR + mOtherCount + SEPARATOR + "0";
		}

		public override Object Clone()
		{
			SerialTypeOther newT = new SerialTypeOther(this.mName, this.CarrierType);
			base.AddPropertiesToClone(newT);
			newT.mOtherCount = this.mOtherCount;
			return newT;
		}

		/// <summary>
		/// The type is checked first, then the count, then the base fields; any exception during
		/// the comparison yields false.
		/// </summary>
		public override bool Equals(object obj)
		{
			try
			{
				if (!(obj is SerialTypeOther))
					return false;


				SerialTypeOther comp = (SerialTypeOther)obj;
				if (comp.mOtherCount != this.mOtherCount)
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
			items.Add(res.GetString("Type_other"));
			return items;
		}

		public override bool SupportsFeedBackCodes()
		{
			return false;
		}

		/// <summary>
		/// Names follow the form "CODE n", whose number AvActionConvertor reads from the fifth
		/// character on.
		/// </summary>
		public override List<CodeCollection> GetCodeCollectionList()
		{
			var res = new ResourceManager("be.cyladex.resources.Resources.IRSoftRes", typeof(ProsoftNames).Assembly);
			var list = new List<CodeCollection>();
			var coll = new CodeCollection(res.GetString("Other"), 1);
			list.Add(coll);
			for (int index = 1; index <= 40; index++)
				coll.AddCodeDescription("CODE " + index, "OTH");
			return list;
		}
	}
}
