using System;
using System.ComponentModel;
using be.cyladex.communication.Interfaces;
using be.cyladex.nbtbase.usercontrols;
using Xunit;

namespace Tests
{
	public class ColorTemperatureSelectorTests
	{
		// Tunable white: the colour temperature set on the selector (as the function selector's
		// dialog does) is rounded to hundreds, half up, and handed to its gradient.
		[Fact]
		public void ColorTemperatureSelectorRoundsToHundredsAndReportsTheChange()
		{
			using (var selector = new ColorTemperatureSelector())
			{
				selector.SetMinimumMaxumKelvinRange(2700, 6500);
				string changed = null;
				selector.PropertyChanged += (s, e) => changed = e.PropertyName;

				selector.ColorTemperatureInKelvin = 3449;
				Assert.Equal(3400, selector.ColorTemperatureInKelvin);
				Assert.Equal("ColorTemperatureInKelvin", changed);

				selector.ColorTemperatureInKelvin = 3450;
				Assert.Equal(3500, selector.ColorTemperatureInKelvin);
			}
		}
	}
}
