/*
 * Describes an infrared HVAC device by its temperature limits and mode/speed flags, filled from
 * defaults or from a parsed setup line. WriteSetup writes those flags and limits back as one SETUP
 * line. GetCodeCollectionList builds the full set of code names: OFF, optional DRY, VENT per
 * speed, and HEAT and COOL per swing, speed and degree. GetCodesToDelete returns every stored code
 * whose name is absent from that set, so codes that no longer fit after a change to flags or
 * limits are marked for deletion.
 */
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.resources.Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Text;

namespace be.cyladex.irtable.irtable.serialtype
{
	/// <summary>
	/// Summary description for SerialTypeHVAC.
	/// </summary>

	public class SerialTypeHVAC : SerialType
	{

		public float MaximumTemperature { get; set; }
		public float MinimumTemperature { get; set; }
		public HvacModeAndSpeedProperties ModeAndSpeed { get; set; }
		
		public override SerialFunctionType SerialFunctionType
		{
			get { return SerialFunctionType.HVAC; }
		}

		public SerialTypeHVAC(string name, CarrierType type) : base(name, type)
		{
			MaximumTemperature = 25;
			MinimumTemperature = 16;
			ModeAndSpeed = new HvacModeAndSpeedProperties();
		}

		/// <summary>
		/// Fields are read by their SwitchSourceLineParts index. bool.Parse accepts only True/False
		/// text, so any other value throws. A line too short to hold the auto-speed field leaves
		/// auto speed off.
		/// </summary>
		public SerialTypeHVAC(string[] line, bool cyladex) : this(line[(int)SwitchSourceLineParts.type], CarrierType.IR)
		{
			this.mCyladex = cyladex;
			ModeAndSpeed.SetMode(Sensors.air, bool.Parse(line[(int)SwitchSourceLineParts.mode_air]));
			ModeAndSpeed.SetMode(Sensors.water_radiators, bool.Parse(line[(int)SwitchSourceLineParts.mode_heat]));
			ModeAndSpeed.SetMode(Sensors.water_underfloor, bool.Parse(line[(int)SwitchSourceLineParts.mode_cool]));
			ModeAndSpeed.SetMode(Sensors.passive, bool.Parse(line[(int)SwitchSourceLineParts.mode_passive]));
			ModeAndSpeed.HasSwing = bool.Parse(line[(int)SwitchSourceLineParts.mode_swing]);
			ModeAndSpeed.SpeedCount = (SensorSpeeds)int.Parse(line[(int)SwitchSourceLineParts.mode_speedCount]);
			if (line.Length > (int)SwitchSourceLineParts.mode_hasAutoSpeed)
				ModeAndSpeed.HasAutoSpeed = bool.Parse(line[(int) SwitchSourceLineParts.mode_hasAutoSpeed]);
			else
				ModeAndSpeed.HasAutoSpeed = false;
			// The check is on the mode_hasTempLimitsCyladex index, while the values come from
			// mode_maxTempCyladex and mode_minTempCyladex, so their positions must stay in step.
			if (line.Length > (int) SwitchSourceLineParts.mode_hasTempLimitsCyladex)
			{
				// short.Parse accepts only whole numbers, so limits read from a line are integral.
				this.MaximumTemperature = short.Parse(line[(int) SwitchSourceLineParts.mode_maxTempCyladex]);
				this.MinimumTemperature = short.Parse(line[(int) SwitchSourceLineParts.mode_minTempCyladex]);
			}
		}

		/// <summary>
		/// The line holds brand, type, protocol and HVAC, then heating, cooling, ventilation, dry,
		/// swing, speed count and auto speed joined by SEPARATOR, and ends with ;25;16 under the
		/// default limits.
		/// </summary>
		public override void WriteSetup(StreamWriter w, string brandName, string typeName)
		{
			w.WriteLine("SETUP;" + brandName + ";" + typeName + ";" + mProtocolAsString + ";HVAC;" +
			            GetModeAndSpeedSetupProperties() + ";" + MaximumTemperature + ";" + MinimumTemperature);
		}

		private string GetModeAndSpeedSetupProperties()
		{
			var sb = new StringBuilder();
			sb.Append(ModeAndSpeed.HasHeating);
			sb.Append(SEPARATOR);
			sb.Append(ModeAndSpeed.HasCooling);
			sb.Append(SEPARATOR);
			sb.Append(ModeAndSpeed.HasVentilation);
			sb.Append(SEPARATOR);
			sb.Append(ModeAndSpeed.HasDry);
			sb.Append(SEPARATOR);
			sb.Append(ModeAndSpeed.HasSwing);
			sb.Append(SEPARATOR);
			sb.Append((int)ModeAndSpeed.SpeedCount);
			sb.Append(SEPARATOR);
			sb.Append(ModeAndSpeed.HasAutoSpeed);
			return sb.ToString();
		}

		/// <summary>
		/// ModeAndSpeed is cloned, so the copy's flags change independently of this instance.
		/// </summary>
		public override object Clone()
		{
			var newT = new SerialTypeHVAC(mName, CarrierType);
			base.AddPropertiesToClone(newT);
			newT.MaximumTemperature = MaximumTemperature;
			newT.MinimumTemperature = MinimumTemperature;
			newT.ModeAndSpeed = (HvacModeAndSpeedProperties)ModeAndSpeed.Clone();
			return newT;
		}
		protected override IEnumerable<string> GetTypeSpecificDescriptionLines()
		{
			var items = new List<string>();
			items.Add("HVAC");
			return items;
		}

		public override List<CodeCollection> GetCodeCollectionList()
		{
			var res = new ResourceManager("be.cyladex.resources.Resources.IRSoftRes", typeof(ProsoftNames).Assembly);
			var list = new List<CodeCollection>();
			var coll = new CodeCollection("HVAC", 1);
			list.Add(coll);
			coll.AddCodeDescription("OFF", "HVAC");
			if (ModeAndSpeed.HasDry)
				coll.AddCodeDescription("DRY", "HVAC");
			AddVentilationCodesToList(coll);
			AddHeatCodesToList(coll);
			AddCoolCodesToList(coll);

			return list;
		}

		private void AddCoolCodesToList(CodeCollection collection)
		{
			if (!ModeAndSpeed.HasCooling) return;
			// Cooling spans the minimum limit up to a fixed 30; the cast drops any fraction.
			AddHeatCoolCodesToList(collection, "COOL", (int)MinimumTemperature, 30);
		}

		private void AddHeatCodesToList(CodeCollection collection)
		{
			if (!ModeAndSpeed.HasHeating) return;
			// Heating spans a fixed 16 up to the maximum limit, so the defaults give 16–25.
			AddHeatCoolCodesToList(collection, "HEAT", 16, (int)MaximumTemperature);
		}

		/// <summary>
		/// Produces one name per swing × speed × degree. Trim strips the trailing ", " that empty
		/// parts leave, so "HEAT 20°C, , " becomes "HEAT 20°C". Two swings, four speeds and 16–25
		/// give 80 names.
		/// </summary>
		private void AddHeatCoolCodesToList(CodeCollection collection, string mode, int minimum, int maximum)
		{
			var swingCodes = GetSwings();
			var speedCodes = GetSpeeds(true);
			foreach (var swingCode in swingCodes)
				foreach (var speedCode in speedCodes)
					for (var index = minimum; index <= maximum; index++)
						collection.AddCodeDescription((mode + " " + index + "°C, " + speedCode + ", " + swingCode).Trim(' ', ','), "HVAC");
		}

		private void AddVentilationCodesToList(CodeCollection collection)
		{
			if (!ModeAndSpeed.HasVentilation) return;
			foreach (var speedCode in GetSpeeds(false))
				collection.AddCodeDescription(("VENT " + speedCode).Trim(), "HVAC");
		}

		/// <summary>
		/// With no speeds, a single empty string is returned so callers still loop once. MED
		/// appears only for three speeds, and AUTO only when both HasAutoSpeed and includeAuto
		/// hold; ventilation passes false.
		/// </summary>
		private List<string> GetSpeeds(bool includeAuto)
		{
			var codes = new List<string>();
			if (ModeAndSpeed.SpeedCount == SensorSpeeds.speeds_none)
				codes.Add("");
			else
			{
				codes.Add("SPEED LOW");
				if (ModeAndSpeed.SpeedCount == SensorSpeeds.speeds_three)
					codes.Add("SPEED MED");
				codes.Add("SPEED MAX");
				if (ModeAndSpeed.HasAutoSpeed & includeAuto)
					codes.Add("SPEED AUTO");
			}
			return codes;
		}

		/// <summary>
		/// Likewise returns one empty entry when there is no swing.
		/// </summary>
		private List<string> GetSwings()
		{
			var codes = new List<string>(); ;
			if (ModeAndSpeed.HasSwing)
			{
				codes.Add("SWING OFF");
				codes.Add("SWING ON");
			}
			else
				codes.Add("");
			return codes;
		}

		/// <summary>
		/// Matching is exact and case-sensitive against the single HVAC collection. A name that is
		/// not found, or any exception during the lookup, marks the code for deletion.
		/// </summary>
		protected override List<SerialCode> GetCodesToDelete()
		{
			var collList = GetCodeCollectionList();
			var list = new List<SerialCode>();
			foreach (var code in mSerialCodes)
			{
				try
				{
					var codeDesc = collList[0].CodeDescriptions.Find(cdd => cdd.Name.Equals(code.mName));
					if (codeDesc == null)
					{
						list.Add(code);
					}
				}
				catch (Exception)
				{
					list.Add(code);
				}
			}
			return list;
		}
	}
}
