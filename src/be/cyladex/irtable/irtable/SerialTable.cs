/*
 * Fills mOutputs from the type number given to the constructor: type 46 gets one RS232 output plus
 * eight IR_TDS14042 flashers numbered 1 to 8, type 36 just the eight flashers, type 240 two IP
 * outputs, type 60 one plain IR flasher, and any other number leaves the list empty.
 */
using System.Collections.Generic;

namespace be.cyladex.irtable.irtable {
	public class SerialTable
	{
		public int mIntType;
		public List<SerialOutput> mOutputs = new List<SerialOutput>();

		public SerialTable(int type) {
			this.mIntType = type;
			switch (this.mIntType) {
			case 46:
				this.mOutputs.Add(new RS232());

				for (int j = 1; j <= 8; ++j) {
					this.mOutputs.Add(new Flasher(j, SerialOutputType.IR_TDS14042));
				}

				break;
			case 36:
				for (int j = 1; j <= 8; ++j) {
					this.mOutputs.Add(new Flasher(j, SerialOutputType.IR_TDS14042));
				}
				break;

			case 240:
				this.mOutputs.Add(new IPOutput(1));
				this.mOutputs.Add(new IPOutput(2));
				break;

			case 60:
				this.mOutputs.Add(new Flasher(1, SerialOutputType.IR));
				break;
			}
		}
	}
}
