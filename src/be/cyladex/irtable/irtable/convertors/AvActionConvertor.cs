/*
 * Converts pasted hex infrared text into device byte codes and maps AV code names to action
 * numbers. HexToIrConvertor.GetIRCodeFromHexString parses the text through HexCode, which checks
 * the header, picks the carrier and turns burst words into microseconds. Its subclass then encodes
 * each on/off pair, either as two bytes per time in 10 µs units under a 4000-byte ceiling or as
 * one byte per time under a 255-byte ceiling. Any failure inside that call surfaces as
 * InvalidClipBoardDataException.
 */
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace be.cyladex.irtable.irtable.convertors
{
	public class AvActionConvertor : IActionConvertor
	{
		/// <summary>
		/// A name equal to an amplifier action's text yields that action's key combined with the
		/// zone/source number. Otherwise the number from the fifth character on is used, so "CODE
		/// 12" gives 12. Short names, non-numeric text and values above 255 return 0.
		/// </summary>
		public short GetActionFromSerialCode(SerialCode code)
		{

			Dictionary<Actions, string> amplifierActions = SerialLibrary.GetAmplifierActions(true);

			// Create amplifier action
			foreach (KeyValuePair<Actions, string> kvp in amplifierActions)
			{
				if (kvp.Value == code.mName)
					return NumberHelper.BytesToShort((byte) code.mZoneSourceNr, (byte) kvp.Key);
			}
			// Other action
			try
			{
				return NumberHelper.BytesToShort((byte) code.mZoneSourceNr, byte.Parse(code.mName.Substring(4).Trim()));
			}
			catch (System.Exception)
			{
				return 0;
			}
		}
	}

    internal class HexCode
    {
        internal int Frequency { get; private set; }
        internal double TimeBase { get; private set; }

        internal int OnceSequenceLength { get; private set; }

        internal int RepeatSequenceLength { get; private set; }

        internal List<int> OnceSequence { get; private set; }

        internal List<int> RepeatSequence { get; private set; }

        /// <summary>
        /// Word 0 must be 0, word 1 sets the carrier, words 2 and 3 count the once and repeat burst
        /// pairs, and the pairs start at word 4. Example: word 1 = 006D (109) gives 1000 / (109 ×
        /// 0.241246) ≈ 38.0 kHz, so Frequency is 36 and TimeBase ≈ 26.3 µs. Carriers outside the
        /// open bands 25–50 and 400–500 are rejected.
        /// </summary>
        public HexCode(string text)
        {
            var words = ConvertHexStringToShorts(text);
            if (words == null || words.Length < 4)
                throw new Exceptions.InvalidClipBoardDataException("Not enough in the clipboard");
            if (words[0] != 0) // Only learned pronto codes
                throw new Exceptions.InvalidClipBoardDataException("Hex Code must be a learned code");
            var frequency = 1000d / (words[1] * 0.241246);
            // Time base in µsec
            TimeBase = 1000 / frequency;
            System.Console.WriteLine("Freq=" + frequency);
            // Frequencies - we do not allow for carriers not found in the IT4 (too narrow in the boost / cut filters)
            if (frequency > 25 && frequency < 50)
            {
                Frequency = 36;
            }
            else if (frequency > 400 && frequency < 500)
            {
                Frequency = 455;
            }
            else
            {
                throw new Exceptions.InvalidClipBoardDataException("Frequency not allowed");
            }
            OnceSequenceLength = words[2];
            RepeatSequenceLength = words[3];
            OnceSequence = AddBurstPairsToSequence(words, 4, OnceSequenceLength);
            // Repeat pairs follow the once pairs at two words each; fewer words than the counts
            // claim cause an index error.
            RepeatSequence = AddBurstPairsToSequence(words, 4 + (OnceSequenceLength * 2), RepeatSequenceLength);
        }

        /// <summary>
        /// Each product is truncated to whole microseconds, e.g. 22 × 26.3 → 578.
        /// </summary>
        private List<int> AddBurstPairsToSequence(short[] words, int startPosition, int sequenceLength)
        {
            var sequence = new List<int>();
            for (var i = 0; i < sequenceLength * 2; i += 2)
            {
                sequence.Add((int)(words[startPosition + i] * TimeBase));
                sequence.Add((int)(words[startPosition + i + 1] * TimeBase));
            }
            return sequence;
        }

        /// <summary>
        /// Splits on single spaces, so a doubled or trailing space leaves an empty token that fails
        /// to parse. Any failure, null text included, becomes InvalidClipBoardDataException.
        /// </summary>
        private short[] ConvertHexStringToShorts(string text)
        {
            try
            {
                var words = text.Split(' ');
                var values = new short[words.Length];
                for (var i = 0; i < words.Length; i++)
                {
                    values[i] = short.Parse(words[i], NumberStyles.HexNumber);
                }
                return values;
            }
            catch (Exception)
            {
                throw new Exceptions.InvalidClipBoardDataException("No Hex Code in the clipboard");
            }
        }
    }

    internal class HexToLongIrConvertor : HexToIrConvertor
    {
        internal HexToLongIrConvertor() : base(4000) { }

        /// <summary>
        /// Each time is divided by 10 and rounded, e.g. 578 µs → 58, then stored as two bytes, so
        /// one pair adds four bytes.
        /// </summary>
        internal override void AddBytesFromHexSequence(List<byte> bytes, List<int> sequence)
        {
            for (var i = 0; i < sequence.Count; i += 2)
            {
                double burstOn = sequence[i];
                double burstOff = sequence[i + 1];
                bytes.AddRange(NumberHelper.ShortToByteArray((short)Math.Round(burstOn / 10, 0)));
                bytes.AddRange(NumberHelper.ShortToByteArray((short)Math.Round(burstOff / 10, 0)));
            }
        }
    }

    internal class HexToOldIrConvertor : HexToIrConvertor
    {
        internal HexToOldIrConvertor() : base(255) { }

        /// <summary>
        /// Writes one byte per time. When the previous code's magnitude is 1–127 and the time
        /// divided by 8 exceeds it, that code is first subtracted from the time. ConvertTimeToCode
        /// then rewrites the time in place and returns the code carried into the next step.
        /// Convert.ToByte throws for values outside 0–255.
        /// </summary>
        internal override void AddBytesFromHexSequence(List<byte> bytes, List<int> sequence)
        {
            var lastBurstOn = 0;
            var previousBurstOn = 0;
            for (var i = 0; i < sequence.Count; i += 2)
            {
                var burstOn = sequence[i];
                var burstOff = sequence[i + 1];
                previousBurstOn = Math.Abs(lastBurstOn);
                if (previousBurstOn > 0 && previousBurstOn < 128)
                {
                    if (burstOn >> 3 > previousBurstOn)
                        burstOn -= lastBurstOn;
                }
                lastBurstOn = IRCodeCodec.ConvertTimeToCode(ref burstOn);
                previousBurstOn = Math.Abs(lastBurstOn);
                if (previousBurstOn > 0 && previousBurstOn < 128)
                {
                    if (burstOff >> 3 > previousBurstOn)
                        burstOff -= lastBurstOn;
                }
                lastBurstOn = IRCodeCodec.ConvertTimeToCode(ref burstOff);
                bytes.Add(Convert.ToByte(burstOn));
                bytes.Add(Convert.ToByte(burstOff));
            }
        }
    }

    internal abstract class HexToIrConvertor
    {
        private int mMaxCodeLength;

        internal abstract void AddBytesFromHexSequence(List<byte> bytes, List<int> sequence);

        //Constructor
        protected HexToIrConvertor(int maxCodeLength)
        {
            mMaxCodeLength = maxCodeLength;
        }

        /// <summary>
        /// Adds the once sequence, then up to four repeat copies, each only while the room left
        /// under the ceiling exceeds twice the repeat pair count. With the one-byte encoder, 4 once
        /// pairs give 8 bytes and four 2-pair repeats add 16; dropping the final byte leaves 23.
        /// Fewer than three bytes is rejected.
        /// </summary>
        public List<byte> GetIRCodeFromHexString(string text)
        {
            List<byte> bytes = new List<byte>();
            try
            {
                var hexCode = new HexCode(text);
                
                if (hexCode.OnceSequenceLength > 0)
                {
                    AddBytesFromHexSequence(bytes, hexCode.OnceSequence);
                }
                for (var i = 0; i < 4; i++)
                {
                    if (hexCode.RepeatSequenceLength > 0 && mMaxCodeLength - bytes.Count > (hexCode.RepeatSequenceLength * 2))
                    {
                        AddBytesFromHexSequence(bytes, hexCode.RepeatSequence);
                    }
                }
                if (bytes.Count < 3)
                    throw new Exceptions.InvalidClipBoardDataException("Code to short");
                bytes.RemoveAt(bytes.Count - 1);
            }
            catch (Exceptions.InvalidClipBoardDataException)
            {
                // Clipboard errors pass through with their own message; index, overflow and other
                // errors are replaced by a generic one.
                throw;
            }
            catch (Exception)
            {
                throw new Exceptions.InvalidClipBoardDataException("Failed to paste code from the clipboard");
            }
            return bytes;
        }
    }
}
