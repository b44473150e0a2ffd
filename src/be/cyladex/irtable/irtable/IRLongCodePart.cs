/*
 * Stores an infrared code part in a long format: mCode holds two bytes per edge, each the gap
 * since the previous edge in hundredths of a millisecond, next to a frequency byte and the code's
 * byte length. GetCodeBytes builds the full byte form: a two-byte length, the frequency, a zero
 * byte and the code. SetCodeBytesIncludingLength parses that same form back, and this is how Clone
 * and the byte-array constructor recreate a part. GetEdgeTimes and SetEdgeTimes convert between
 * code bytes and edge times in both directions. Wait codes take their own branch and hold a short
 * byte pair instead of edges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using be.cyladex.irtable.irtable.convertors;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.irtable.irtable
{
    public class IRLongCodePart : SerialCodePart
    {
        /// <summary>
        /// Carrier frequency byte, emitted after the length; set to zero for wait codes.
        /// </summary>
        private byte mFrequency;
        /// <summary>
        /// Byte count of mCode for edge codes, two per edge.
        /// </summary>
        private short mCodeLength;

        public IRLongCodePart(string direction, string partNr, byte[] bytes)
        {
            mDirection = direction;
            // int.Parse throws on a null or non-numeric part number.
            mVolgNr = int.Parse(partNr);
            SetCodeBytesIncludingLength(bytes);
        }

        internal IRLongCodePart(string direction, int partNr, byte frequency, List<double> edgeTimes)
        {
            mDirection = direction;
            mVolgNr = partNr;
            mFrequency = frequency;
            if (IsWaitCode)
                mFrequency = 0x00;
            SetEdgeTimes(edgeTimes);
        }

        public override ByteCode GetByteCode(int flasherNr, CarrierType type)
        {
            return new ByteCode(GetCodeBytes());
        }

        public override byte[] GetCodeBytes()
        {
            if (mCode == null)
                return null;
            var codeBytes = new List<byte>();
            if ((mDirection == "WAIT") && (mCode != null))
            {
                // Byte 1 of a wait part is multiplied by 5, so 40 becomes 200. It is emitted as a
                // short, preceded by that short's byte length and two zero bytes. This is the
                // layout SetCodeBytesIncludingLength reads at offset 4.
                byte[] timingbyte = NumberHelper.ShortToByteArray((short) (mCode[1]*5)).ToArray();
                codeBytes.AddRange(NumberHelper.ShortToByteArray((short) timingbyte.Length));
                codeBytes.Add(0x00);
                codeBytes.Add(0x00);
                codeBytes.AddRange(timingbyte);
            }
            else
            {
                // Stripping the first two length bytes from this output gives exactly what
                // SetCodeBytes expects: frequency first, then a skipped byte, then the code.
                codeBytes.AddRange(NumberHelper.ShortToByteArray(mCodeLength));
                codeBytes.Add(mFrequency);
                codeBytes.Add(0x00);
                codeBytes.AddRange(mCode);
            }
            return codeBytes.ToArray();
        }

        internal override void WriteCode(StreamWriter w, string header, int ZoneSrcNr)
        {
            // Unlike IRCodePart, the bytes are written as GetCodeBytes produces them, header
            // included and without nibble swapping.
            byte[] bytes = GetCodeBytes() ?? new byte[0];
            String str = "";
            foreach (byte t in bytes)
                str += t + ";";
            w.WriteLine(header + mDirection + ";" + mVolgNr + ";" + ZoneSrcNr + ";" + bytes.Length + ";" + str);
        }

        public override int GetCodeTime()
        {
            return GetCodeTimeOfLastEdge();
        }

        public override List<double> GetEdgeTimes() // In ms
        {
            double totalTime = 0d;
            var edgeTimes = new List<double>();
            if (mCode == null) return edgeTimes;
            for (int i = 0; i < mCode.Length; i = i + 2)
            {
                // Each byte pair is a gap in hundredths of a millisecond, added to a running
                // total. Gaps of 50 and 120 give edges at 0.5 and 1.7 ms.
                totalTime += NumberHelper.BytesToShort(mCode, i)/100d;
                edgeTimes.Add(totalTime);
            }
            return edgeTimes;
        }

        private void SetEdgeTimes(List<double> edgeTimes)
        {
            // This is the inverse of GetEdgeTimes. Each gap between consecutive times is scaled by
            // 100 and rounded to a short, so times 0.5 and 1.7 encode as 50 and 120.
            mCodeLength = (short) (edgeTimes.Count*2);
            var codeBytes = new List<byte>();
            double prevTime = 0;
            foreach (double time in edgeTimes)
            {
                double edgeTime = (time - prevTime)*(100/1d);
                var shortValue = (short) Math.Round(edgeTime, 0);
                prevTime = time;
                codeBytes.AddRange(NumberHelper.ShortToByteArray(shortValue));
            }
            mCode = codeBytes.ToArray();
        }

        internal override void SetCodeBytes(byte[] bytes)
        {
            // Edge input needs more than four bytes: byte 0 is the frequency, byte 1 is skipped,
            // and the code starts at byte 2. Shorter input clears the code, and wait input is
            // stored as given.
            if (bytes == null) mCode = null;
            else if (IsWaitCode)
            {
                mFrequency = 0x00;
                mCode = bytes;
            }
            else if (bytes.Length > 4)
            {
                // For example, 10 input bytes give an 8-byte code.
                mCodeLength = (short) (bytes.Length - 2);
                mFrequency = bytes[0];
                mCode = new byte[mCodeLength];
                Array.Copy(bytes, 2, mCode, 0, mCodeLength);
            }
            else
                mCode = null;
        }

        internal override void SetCodeBytesFromCopy(byte[] bytes)
        {
            //Als input bytes inclusief de header wordt meegegeven
            SetCodeBytesIncludingLength(bytes);
        }

        private void SetCodeBytesIncludingLength(byte[] bytes)
        {
            // bytes bevatten de IR-Code zonder inleiding 0x05 0x00 0x04!
            if (bytes == null)
                mCode = null;
            else if (IsWaitCode)
            {
                if (bytes.Length < 6)
                {
                    // Wait input shorter than six bytes is passed through unchanged.
                    SetCodeBytes(bytes);
                }
                else
                {
                    // Bytes 4 and 5 are read as the wait time in ms and stored divided by 5, so 200
                    // ms becomes 40.
                    int tijdinms = NumberHelper.BytesToShort(bytes, 4);
                    byte waitbyte = (byte) (tijdinms/5);
                    SetCodeBytes(new[] {(byte) 0xB4, waitbyte});
                }
            }
            else if (bytes.Length > 6)
            {
                // Drops the leading two-byte length so SetCodeBytes sees the frequency first.
                // Input of six bytes or fewer leaves no code.
                var localbytes = new byte[bytes.Length - 2];
                Array.Copy(bytes, 2, localbytes, 0, localbytes.Length);
                SetCodeBytes(localbytes);
            }
            else
                mCode = null;
        }


        public override void SetCodeLength(int milliSeconds)
        {
            List<double> edgeTimes = GetEdgeTimes();
            for (int i = 0; i < edgeTimes.Count; i++)
            {
                if (edgeTimes[i] > milliSeconds)
                {
                    // Two bytes per edge: cutting at edge 2 keeps 4 bytes and sets mCodeLength to
                    // 4.
                    mCodeLength = (short) (i*2);
                    var newBytes = new byte[mCodeLength];
                    Array.Copy(mCode, newBytes, mCodeLength);
                    mCode = newBytes;
                    return;
                }
            }
        }

        internal override SerialCodePart Clone()
        {
            // Goes through GetCodeBytes and the parsing constructor, so the clone gets its own
            // array and recovers its frequency from the header. A null code clones to a null code.
            return new IRLongCodePart(mDirection, mVolgNr.ToString(), GetCodeBytes());
        }

        internal override HexToIrConvertor GetHexToIrConvertor()
        {
            return new HexToLongIrConvertor();
        }
    }
}
