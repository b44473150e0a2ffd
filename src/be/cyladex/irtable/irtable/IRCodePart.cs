/*
 * Holds one infrared code part as a byte array with one byte per edge gap, and turns it into the
 * forms other code needs: a 255-byte flasher frame, a semicolon-separated text line, cumulative
 * edge times and an IRLongCodePart. GetEdgeTimes is the hub of this: SetCodeLength trims bytes
 * against its times, and ConvertToIrCookie hands those times to the long format. Wait codes take
 * their own path: they are never sent and only pause the thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using be.cyladex.irtable.communication;
using be.cyladex.irtable.irtable.convertors;
using be.cyladex.irtable.irtable.serialtype;

namespace be.cyladex.irtable.irtable
{
    /// <summary>
    /// class containing bits and TimeSpan
    /// </summary>
    internal class IRCodePart : SerialCodePart
    {
        internal IRCodePart(string direction, string volgnr, byte[] bytes)
        {
            mCode = bytes;
            // The "0" prefix makes a null volgnr parse as 0, and "7" reads as "07", which is 7. A
            // result of 0 is then raised to 1, so part numbers start at 1.
            mVolgNr = Convert.ToInt16("0" + volgnr);
            if (mVolgNr == 0)
                mVolgNr = 1;
            mDirection = direction;
        }

        public override ByteCode GetByteCode(int flasherNr, CarrierType carrier)
        {
            // Frame layout: byte 0 is the flasher number, byte 1 the code length, and the code
            // follows from byte 2. At most 253 code bytes fit, and the rest of the frame stays
            // zero.
            byte[] bytes = new byte[255];
            try
            {
                int flasher = flasherNr;
                // For this carrier bit 7 of the flasher byte is set, so flasher 3 is sent as 0x83.
                if (carrier == CarrierType.IR_455_TDS14042)
                    flasher = flasher | (1 << 7);

                bytes[0] = (byte) flasher;
                bytes[1] = (byte) mCode.Length;
                Array.Copy(mCode, 0, bytes, 2, mCode.Length);
            }
            catch (Exception ex) when (ex is IndexOutOfRangeException || ex is ArgumentException)
            {
                // Ouput array too small!
            }
            return new ByteCode(bytes);
        }

        internal override void WriteCode(StreamWriter w, string header, int ZoneSrcNr)
        {
            byte[] bytes = null;
            if (mCode != null)
            {
                bytes = new byte[mCode.Length];
                for (int i = 0; i < mCode.Length; i++)
                {
                    try
                    {
                        int val = mCode[i];
                        // Swaps the two nibbles of each byte before writing, so 0x3A (58) is
                        // written as 0xA3 (163).
                        int swapped = ((val << 4 & 0xF0) + (val >> 4 & 0x0F));
                        bytes[i] = (byte) swapped;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            else
            {
                bytes = new byte[0];
            }

            String str = "";
            for (int i = 0; i < bytes.Length; i++)
                str += bytes[i] + ";";
            // Line layout: header, direction, part number, zone/source number, byte count, then
            // each byte in decimal followed by a semicolon. A null code writes a count of 0.
            w.WriteLine(header + mDirection + ";" + mVolgNr + ";" + ZoneSrcNr + ";" + bytes.Length + ";" + str);
        }

        public override int GetCodeTime()
        {
            return GetCodeTimeOfLastEdge();
        }

        public override List<double> GetEdgeTimes()
        {
            double currentTime = 0; // start time is always 0
            List<double> edgeTimes = new List<double>();
            if (mCode == null)
                return edgeTimes;
            for (int i = 0; i < mCode.Length; i++)
            {
                if (mCode[i] == 0xff) //no more values: stop
                    break;
                // IRCodeCodec splits each byte into low, high and over parts, which are combined
                // in base 256 and scaled by 1105.92/1000000. The times add up, so each entry is
                // when that edge occurs from the start, not the gap before it.
                double time = IRCodeCodec.CodeLow(mCode[i]) + IRCodeCodec.CodeHigh(mCode[i])*256 + IRCodeCodec.CodeOver(mCode[i])*256*256;
                currentTime += time*1105.92/1000000.0;
                edgeTimes.Add(currentTime);
            }
            return edgeTimes;
        }

        public override void SetCodeLength(int milliSeconds)
        {
            // GetEdgeTimes yields one time per byte up to the 0xff marker, so edge index i is also
            // byte index i. For edges at 1, 3 and 6 and a limit of 4, two bytes are kept. If no
            // edge is past the limit, nothing changes.
            List<double> edgeTimes = GetEdgeTimes();
            for (int i = 0; i < edgeTimes.Count; i++)
            {
                if (edgeTimes[i] > milliSeconds)
                {
                    var newBytes = new byte[i];
                    Array.Copy(mCode, newBytes, i);
                    mCode = newBytes;
                    return;
                }
            }
        }

        internal override SerialCodePart Clone()
        {
            byte[] bytesClone = null;
            if (mCode != null)
            {
                bytesClone = new byte[mCode.Length];
                for (int i = 0; i < bytesClone.Length; i++)
                    bytesClone[i] = mCode[i];
            }
            return new IRCodePart(mDirection, mVolgNr.ToString(), bytesClone);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        public override bool Equals(Object obj)
        {
            if (!(obj is IRCodePart))
                return false;
            else
                return base.Equals(obj);
        }

        internal override void TestCodeOnFlasher(byte flasherNr, ClsCom com, CarrierType modulatie)
        {
            if (IsWaitCode)
            {
                // A wait code only pauses, for mCode[0]/3.6 times mCode[1] milliseconds. Bytes 180
                // and 40 give 50 × 40 = 2000 ms. The code needs at least two bytes.
                System.Threading.Thread.Sleep((int)(mCode[0]/3.6d*mCode[1]));
            }
            else
            {
                com.TestCode(flasherNr, GetByteCode(flasherNr, modulatie).Code, modulatie);
                System.Threading.Thread.Sleep(GetCodeTime());
            }
        }

        internal override SerialCodePart ConvertToIrCookie(byte frequency)
        {
            if (IsWaitCode)
                return new IRLongCodePart(mDirection, mVolgNr.ToString(), mCode);
            // Other codes are rebuilt from their edge times with the given frequency, so the long
            // part keeps the same timing in its own encoding.
            return new IRLongCodePart(mDirection, mVolgNr, frequency, GetEdgeTimes());
        }

        internal override HexToIrConvertor GetHexToIrConvertor()
        {
            return new HexToOldIrConvertor();
        }
    }
}
