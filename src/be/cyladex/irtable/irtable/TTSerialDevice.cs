/*
 * Data holder for a device's brand and type text, both empty unless given to the second
 * constructor, with zone and source number lists and mOtherDevice starting at 0.
 */
using System;
using System.Collections.Generic;

namespace be.cyladex.irtable.irtable {
	public class TTSerialDevice
	{
		public List<int> mZones = new List<int>();
		public List<int> mSources = new List<int>();
		public int mOtherDevice = 0;
		public String mBrand = "";
		public String mType = "";

		public TTSerialDevice()
		{
		}

		public TTSerialDevice(String brand, String type)
		{
			this.mBrand = brand;
			this.mType = type;
		}
	}
}
