using System;
using System.ComponentModel;
using be.cyladex.communication.Interfaces;
using be.cyladex.nbtbase.usercontrols;
using Xunit;

namespace Tests
{
	public class Part021Tests
	{
		// 016's TDS framing writes the length of a long message (250 bytes and more) through
		// NumberHelper: 0xFF, then the length high byte first, and the body after it.
		[Fact]
		public void LongTdsMessageCarriesItsLengthBigEndian()
		{
			var type = typeof(ITdsMessageConverter).Assembly.GetType("be.cyladex.communication.MessageConverters.BasicTdsMessageConverter");
			var converter = (ITdsMessageConverter)Activator.CreateInstance(type, true);
			var body = new byte[300];
			body[0] = 0x42;

			int index;
			byte[] frame = converter.MessageToTDSMessage(body, out index);

			Assert.Equal(4, index);
			Assert.Equal(new byte[] { 2, 0xFF, 0x01, 0x30, 0x42 }, new[] { frame[0], frame[1], frame[2], frame[3], frame[4] });
			Assert.Equal((2 + 0xFF + 0x01 + 0x30 + 0x42) & 0xFF, frame[frame.Length - 1]);
		}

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
