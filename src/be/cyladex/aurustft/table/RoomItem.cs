/*
 * Pairs an address with a byte record; SetIndex writes an index into that record's first two
 * bytes.
 */
using be.cyladex.nbtbase.classes;
using System;

namespace be.cyladex.aurustft.table
{
	public class RoomItem
	{
		public TTAdres mAdres;
		public byte[] mBytes;

		public RoomItem(TTAdres adr, byte[] bytes) 
		{
			mAdres = adr;
			mBytes = bytes;
		}

        public void SetIndex(int index)
        {
			// Values above 65535 wrap in the ushort cast, and the two bytes follow the machine's
			// byte order.
			byte[] indexBytes = BitConverter.GetBytes((ushort)index);
			mBytes[0] = indexBytes[0];
			mBytes[1] = indexBytes[1];
        }
    }
}
