/*
 * Serializes a list of serial codes into one IR cookie binary. It first lays out an index entry
 * for each code in list order, holding the action from the convertor, the offset of the code's
 * data, the part count minus one and the binary option byte. All code part bytes follow in the
 * same order. Count and size headers are then prepended, then a total length, and finally a
 * leading byte 1.
 */
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.convertors;
using System;
using System.Collections.Generic;
using System.Linq;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.classes;

namespace be.cyladex.nbtfile.doip.interfaces.helper
{
    class IrCookieBinaryCreator
    {
        internal static List<byte> GetIrCookieBinary(List<SerialCode> serialCodes, IActionConvertor convertor)
        {
            List<byte> bytes = new List<byte>();
            List<byte> rest = new List<byte>();

            foreach (SerialCode serialCode in serialCodes)
            {
                rest.AddRange(NumberHelper.ShortToByteArray(convertor.GetActionFromSerialCode(serialCode)));
                // The offset is the length of the code data collected so far, counted from the
                // start of the data block. Example: if the first code's parts hold 5 bytes, the
                // second code gets offset 5.
                rest.AddRange(NumberHelper.IntToByteArray(bytes.Count));
                // Stored minus one, so a code with one part writes 0.
                rest.Add((byte)(serialCode.GetCodePartCount() - 1));
                rest.Add(serialCode.GetBinaryOption());
                foreach (SerialCodePart part in serialCode.GetSerialCodePartList())
                {
                    bytes.AddRange(part.GetCodeBytes());
                }
            }

            rest.AddRange(bytes);

            List<byte> prerest = new List<byte>();
            // Both header fields are stored with the + 1 and + 8 added as shown, and the two bytes
            // that follow are always zero.
            prerest.AddRange(NumberHelper.ShortToByteArray((short)(serialCodes.Count + 1))); // + 1 for VOLGNR ADDED
            prerest.AddRange(NumberHelper.IntToByteArray(rest.Count + 8)); // + 8 ADDED
            prerest.Add(0); // NICE COUNT (0)
            prerest.Add(0); // NICE COUNT (0)
            rest.InsertRange(0, prerest);

            // Prepended after the header, so this length includes the header but not itself or the
            // leading 1 byte.
            rest.InsertRange(0, NumberHelper.IntToByteArray(rest.Count));
            rest.Insert(0, 1);

            return rest;
        }
    }
}
