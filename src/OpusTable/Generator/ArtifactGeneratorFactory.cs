/*
 * Builds the OPUS artifact pipelines by nesting generator objects, each outer one taking the inner
 * one in its constructor, with CoercionArtifactGenerator layers adding table-editing lambdas. The
 * DOIP path converts a DoipTable, filters shared SIP video phones and stale doorphone room
 * functions, writes JSON and zips it. The OPUS path puts an existing OpusTable through a longer
 * clean-up chain before the same string, file and zip steps. Matching deserializer chains read a
 * zipped or plain file back, and the helpers edit the table in place and return it so they fit
 * inside the lambdas.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;
using OpusTable.Generator.Extensions;
using Table.Generator.Deserializer;
using Table.Generator.Serializer;

namespace OpusTable.Generator
{
    public static class ArtifactGeneratorFactory
    {
        /// <summary>
        /// A UTF-8 encoding that writes no byte order mark, shared by every file writer built here.
        /// </summary>
        private static readonly Encoding utf8WithoutBom = new UTF8Encoding(false);

        private const string OpusFileExtension = @"json";

        /// <summary>
        /// The DoipTable is turned into a filtered OpusTable by CreateTableGenerater and
        /// serialized. It is written as opusArtifactName with the json extension under the output
        /// path, and that file is zipped under the same name and path.
        /// </summary>
        public static ITableArtifactGeneratorT<FileInfo, DoipTable, IOpusInterface<OpusTable>> CreateTableArtifactGenerator(string opusArtifactOuputPath, string opusArtifactName,DoipTable doipTable, Action<LogEntry> writeLog)
        {
            var stringGeneratorT = new TableToStringGenerator<OpusTable, DoipTable, IOpusInterface<OpusTable>>(
                CreateTableGenerater(writeLog));

            var fileGeneratorT = new StringToFileGenerator<DoipTable, IOpusInterface<OpusTable>>(opusArtifactOuputPath,
                opusArtifactName,
                OpusFileExtension, utf8WithoutBom, stringGeneratorT);

            return new FileToZipGenerator<DoipTable, IOpusInterface<OpusTable>>(opusArtifactOuputPath,
                opusArtifactName, fileGeneratorT);
        }
        public static ITableArtifactGeneratorT<FileInfo, OpusTable, IOpusInterface<OpusTable>> CreateTableArtifactGenerator(string opusArtifactOuputPath, string opusArtifactName, IOpusInterface<OpusTable> opusInterface, DoipTable doipTable, Action<LogEntry> writeLog)
        {
            // The inner JSON file is always named OPUS while the zip takes opusArtifactName.
            // Reading the nesting outward from the innermost TableContainer, the steps are: clone,
            // bus address, hide non-visible elements, drop empty SIP data, remove unused devices,
            // mark devices visible, set the name, filter shared phones against the captured
            // doipTable, and strip stale doorphone room functions.
            return new FileToZipGenerator<OpusTable, IOpusInterface<OpusTable>>(opusArtifactOuputPath,
                opusArtifactName, 
                new StringToFileGenerator<OpusTable, IOpusInterface<OpusTable>>(opusArtifactOuputPath, "OPUS",
                OpusFileExtension, utf8WithoutBom, new TableToStringGenerator<OpusTable,OpusTable,IOpusInterface<OpusTable>>(
                    new CoercionArtifactGenerator<OpusTable,OpusTable,IOpusInterface<OpusTable>>((u,x,i)=> RemovedUnreferencedDevicesInRoom(x),
                    new CoercionArtifactGenerator<OpusTable, OpusTable, IOpusInterface<OpusTable>>((u, x, i) => FilterDoubleSipVideoPhones(x, i, doipTable, writeLog),
                        new CoercionArtifactGenerator<OpusTable, OpusTable, IOpusInterface<OpusTable>>((u, x, i) => x.SetOpusName(opusArtifactName),
                        new CoercionArtifactGenerator<OpusTable, OpusTable, IOpusInterface<OpusTable>>((u, x, i) => x.SetDevicesVisibleToUser(),
                        new CoercionArtifactGenerator<OpusTable, OpusTable, IOpusInterface<OpusTable>>((u, x, i) => x.RemoveUnusedDevices(),
                        new CoercionArtifactGenerator<OpusTable, OpusTable, IOpusInterface<OpusTable>>((u, x, i) => RemoveEmptySipCredentials(x),
                        new CoercionArtifactGenerator<OpusTable, OpusTable, IOpusInterface<OpusTable>>((u, x, i) => x.FilterNonVisibleElements(),
                        new CoercionArtifactGenerator<OpusTable, OpusTable,IOpusInterface<OpusTable>>((u, x, i)=> FillBusAddress(x, opusInterface),
                        new CoercionArtifactGenerator<OpusTable, OpusTable, IOpusInterface<OpusTable>>((u, x, i) => (OpusTable)x.Clone(), 
                        new TableContainer<OpusTable,OpusTable,IOpusInterface<OpusTable>>()))))))))))));
        }

        /// <summary>
        /// Sets a device's SipInfo to null only when DtmfAcceptCall, DtmfEndCall, DtmfOpenDoor and
        /// Id are all null or empty; if any one of them is set, the SipInfo is kept.
        /// </summary>
        public static OpusTable RemoveEmptySipCredentials(this OpusTable opus)
        {
            foreach (var device in opus.Devices)
            {
                if (device.SipInfo != null && string.IsNullOrEmpty(device.SipInfo.DtmfAcceptCall) &&
                    string.IsNullOrEmpty(device.SipInfo.DtmfEndCall) &&
                    string.IsNullOrEmpty(device.SipInfo.DtmfOpenDoor) && string.IsNullOrEmpty(device.SipInfo.Id)) device.SipInfo = null;
            }
            return opus;
        }
        
        /// <summary>
        /// Overwrites the table's bus address with the interface's own Address converted by
        /// ToBusAddress.
        /// </summary>
        private static OpusTable FillBusAddress(OpusTable opus, IOpusInterface<OpusTable> opusInterface)
        {
            opus.BusAddress = opusInterface.Address.ToBusAddress();
            return opus;
        }

        /// <summary>
        /// Writes the table straight to a plain JSON file, with no zipping and no clean-up steps.
        /// </summary>
        public static ITableArtifactGeneratorT<FileInfo, OpusTable, IOpusInterface<OpusTable>> CreateTableFileGenerator(string opusArtifactOuputPath, string opusArtifactName)
        {
            return new StringToFileGenerator<OpusTable, IOpusInterface<OpusTable>>(opusArtifactOuputPath, opusArtifactName,
                OpusFileExtension, utf8WithoutBom, new TableToStringGenerator<OpusTable, OpusTable, IOpusInterface<OpusTable>>(new TableContainer<OpusTable,OpusTable,IOpusInterface<OpusTable>>()));
        }

        /// <summary>
        /// DoipTableToOpusTableGenerator builds the table; in the lambdas u is the source DoipTable
        /// and i the target interface.
        /// </summary>
        public static ITableArtifactGeneratorT<OpusTable, DoipTable, IOpusInterface<OpusTable>> CreateTableGenerater(Action<LogEntry> writeLog)
        {
            return new CoercionArtifactGenerator<OpusTable, DoipTable, IOpusInterface<OpusTable>>((u, x, i) => RemovedUnreferencedDevicesInRoom(x),
                new CoercionArtifactGenerator<OpusTable, DoipTable, IOpusInterface<OpusTable>>((u, x, i) => FilterDoubleSipVideoPhones(x, i, u, writeLog),
                new DoipTableToOpusTableGenerator()));
        }

        /// <summary>
        /// Reverses the zipped path: unzip to bytes, decode to a string, then parse as an
        /// OpusTable.
        /// </summary>
        public static ITableDeserializer<OpusTable, FileInfo> CreateTableArtifactDeserializer()
        {
            return new UnZipToBytesGenerator<OpusTable>(
                new BytesToStringGenerator<OpusTable>(new TableAsStringToOpusTable<OpusTable>()));
        }
        /// <summary>
        /// Reads an unzipped file's bytes and parses them directly.
        /// </summary>
        public static ITableDeserializer<OpusTable, FileInfo> CreateTableFileDeserializer()
        {
            return new FileToBytesGenerator<OpusTable>(
                new TableAsStringToOpusTable<OpusTable>());
        }

        /// <summary>
        /// When several devices share one SIP Id, keeps one of them per OPUS interface and hands
        /// them out round-robin over the interfaces sorted by Address. Devices with no SIP data or
        /// an empty Id, and Ids used only once, are kept as they are.
        /// </summary>
        private static OpusTable FilterDoubleSipVideoPhones(OpusTable opus, IOpusInterface<OpusTable> opusInterface, DoipTable doipble, Action<LogEntry> writeLog)
        {
            var remainingDevices = opus.Devices.Where(x => x.SipInfo == null || string.IsNullOrEmpty(x.SipInfo.Id)).ToList();
            var groups = opus.Devices.Where(x => x.SipInfo != null && !string.IsNullOrEmpty(x.SipInfo.Id)).GroupBy(x => x.SipInfo.Id);
            foreach (var group in groups)
            {
                // Whitespace-only Ids pass the earlier non-empty test, so they are grouped here
                // but kept whole.
                if (group.Count() == 1 || string.IsNullOrWhiteSpace(group.Key)) remainingDevices.AddRange(group.ToList());
                else
                {
                    // Takes every OPUS interface in the project, adding this one if it is missing,
                    // and sorts them by Address so all interfaces work out their index from the
                    // same order.
                    var allInstances = doipble.InputInterfaces.Values.OfType<IOpusInterface<OpusTable>>().ToList();
                    if (!allInstances.Contains(opusInterface)) allInstances.Add(opusInterface); 
                    allInstances = allInstances.OrderBy(x => x.Address).ToList();
                    var index = allInstances.IndexOf(opusInterface);
                    // The group is ordered by device Id so that each interface picks from a stable
                    // list.
                    if (group.Count() > index) remainingDevices.Add(group.OrderBy(x => x.Id).ToList()[index]);
                    else
                    {
                        // This is index modulo group size. Example: with 2 shared phones and this
                        // interface at index 3, 3 - 3/2*2 = 3 - 2 = 1 picks the second phone,
                        // while index 2 picks the first.
                        var doublePhoneIndex = index - index /group.Count() * group.Count();
                        remainingDevices.Add(group.OrderBy(x => x.Id).ToList()[doublePhoneIndex]);
                    }  
                }
            }

            // Logs every kept device, not only the ones picked from shared groups.
            foreach (var device in remainingDevices)
            {
                writeLog(new LogEntry(Origin.OPUS, "Match doorphones to OPUS", opusInterface.ToString(), device.Id + ":" + device.Name, EventLogEntryType.Information));
            }

            opus.Devices = remainingDevices;
            return opus;
        }

        /// <summary>
        /// Removes IP video doorphone functions from each room whose DeviceId matches no remaining
        /// device, such as phones the SIP filter dropped. The matches are collected into a list
        /// first so Funtions is not changed while its query is still being enumerated.
        /// </summary>
        private static OpusTable RemovedUnreferencedDevicesInRoom(OpusTable opus)
        {
            foreach (var room in  opus.Rooms)
            {
                var unused = room.Funtions.Where(function => function.FunctionType == (byte)Functions.IP_VIDEO_DOORPHONE).Where(function=> !opus.Devices.Any(x=>x.Id == function.DeviceId)).ToList();
                foreach (var function in unused)
                    room.Funtions.Remove(function);
            }
            return opus;
        }
    }
}
