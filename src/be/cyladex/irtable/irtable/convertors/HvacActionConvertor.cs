/*
 * Maps an HVAC code name to a numeric action. The lower-cased name picks a mode by the first
 * keyword found, in the order heat, cool, vent, dry, and falls back to off. Heat and cool names
 * add temperature, speed and swing offsets to a base value. Vent names map their speed to fixed
 * values, while dry and off are constants.
 */
using be.cyladex.irtable.irtable;
using be.cyladex.nbtbase.constants;
using System;
using System.Text.RegularExpressions;

namespace be.cyladex.irtable.irtable.convertors
{
	public class HvacActionConvertor : IActionConvertor
	{
		private const short HVAC_OFF = 1000;
		private const short HVAC_DRY = 2000;
		private const short HVAC_VENT_LOW = 3010;
		private const short HVAC_VENT_MED = 3020;
		private const short HVAC_VENT_MAX = 3030;
		private const short HVAC_VENT_AUTO = 3000;
		private const short HVAC_EXTRA_START = 4000; 
		private const short HVAC_HEAT_START = 10000;
		private const short HVAC_COOL_START = 20000;

        public short GetActionFromSerialCode(SerialCode code)
		{
			var lineToCheck = code.mName.ToLower();
			var mode = GetModeFromSerialCode(lineToCheck);
			switch (mode)
			{
				case Actions.hvac_heat:
				case Actions.hvac_cool:
					return GetHeatCoolActionFromSerialCode(lineToCheck, mode == Actions.hvac_heat);
				case Actions.hvac_extra:
					return GetVentilationActionFromSerialCode(lineToCheck);
				case Actions.hvac_dry:
					return HVAC_DRY;
				default:
					return HVAC_OFF;
			}
		}

		private static Actions GetModeFromSerialCode(string codeName)
		{
			if (codeName.Contains("heat")) return Actions.hvac_heat;
			if (codeName.Contains("cool")) return Actions.hvac_cool;
			if (codeName.Contains("vent")) return Actions.hvac_extra;
			if (codeName.Contains("dry")) return Actions.hvac_dry;
			return Actions.hvac_off;
		}

		private static short GetHeatCoolActionFromSerialCode(string codeName, bool heat)
		{
			var temperature = getTemperatureFromCode(codeName);
			var speed = GetSpeedFromSerialCode(codeName);
			var swing = GetSwingFromSerialCode(codeName);
			if (heat)
				return GetHeatCoolAction(HVAC_HEAT_START, temperature, speed, swing);
			else
				return GetHeatCoolAction(HVAC_COOL_START, temperature, speed, swing);
		}

		/// <summary>
		/// Example: "cool 24°c, speed med, swing on" gives 20000 + 24 + 500 + 200 = 20724; auto
		/// speed adds nothing.
		/// </summary>
		private static short GetHeatCoolAction(short baseAction, int temperature, Actions speed, bool swing)
		{
			var action = baseAction + temperature;
			if (swing)
				action += 500;
			switch (speed)
			{
				case Actions.hvac_speed_low:
					action += 100;
					break;
				case Actions.hvac_speed_med:
					action += 200;
					break;
				case Actions.hvac_speed_high:
					action += 300;
					break;
			}
			return (short)action;
		}

		/// <summary>
		/// A vent name without low, med or max maps to the auto value 3000.
		/// </summary>
		private static short GetVentilationActionFromSerialCode(string codeName)
		{
			var speed = GetSpeedFromSerialCode(codeName);
			switch (speed)
			{
				case Actions.hvac_speed_low:
					return HVAC_VENT_LOW;
				case Actions.hvac_speed_med:
					return HVAC_VENT_MED;
				case Actions.hvac_speed_high:
					return HVAC_VENT_MAX;
				default:
					return HVAC_VENT_AUTO;
			}
		}

		/// <summary>
		/// Takes the first run of digits anywhere in the name, so "heat 21°c" gives 21. A name with
		/// no digits defaults to 21.
		/// </summary>
		private static int getTemperatureFromCode(string codeName)
		{
			var regex = new Regex(@"\d+");
			var match = regex.Match(codeName);
			if (match.Success)
				return int.Parse(match.Value);
			return 21;
		}

		/// <summary>
		/// Checked in this order, so a name containing both "low" and "max" counts as low.
		/// </summary>
		private static Actions GetSpeedFromSerialCode(string codeName)
		{
			if (codeName.Contains("low")) return Actions.hvac_speed_low;
			if (codeName.Contains("med")) return Actions.hvac_speed_med;
			if (codeName.Contains("max")) return Actions.hvac_speed_high;
			return Actions.hvac_speed_auto;
		}

		/// <summary>
		/// Only the text "swing on" counts; "swing off" and names without swing give false.
		/// </summary>
		private static bool GetSwingFromSerialCode(string codeName)
		{
            if (codeName.Contains("swing on")) return true;
            return false;
		}
	}
}
