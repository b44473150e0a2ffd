/*
 * Represents a generic device with function number 129 on a given central unit, with a hash
 * packing unit, function and load into one int.
 */
namespace be.cyladex.nbtfile.doip {
    using be.cyladex.nbtbase.classes;
    using System;

    public class TTOtherDevice : TTDevice {

        public TTOtherDevice(String name, int nr, int cen) : base(name, new TTAdres((byte)cen, (byte)129,(short) nr)) {
            
		}

        public override int GetHashCode() {
            // The central unit fills bits 24 to 31, the function bits 16 to 23 and the load the
            // low bits; unit 2, function 129 and load 5 give 0x02810005, the value
            // GenerateLookUpKey(2, 5) also returns.
            return (Centrale << 24) | (Fnc<<16) | Load;
        }

        public static int GenerateLookUpKey(Byte centralUnit, int load) {
            return (centralUnit << 24) | (129 << 16) | load;
        }
        
        override public Object Clone() {            
            return new TTOtherDevice(this.Name, this.Load, this.Centrale);
		}
	}
}
