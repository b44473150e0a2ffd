/*
 * Loads an installation table from the local.ini file by reading the file three times. Each pass
 * switches on the first semicolon-separated field of every line. The first pass creates
 * interfaces, outputs, buttons, sensors, audio zones, audio sources, other devices, functions,
 * global settings and colors, and stores them in the table passed in. The second pass looks those
 * objects up again and attaches the function sets given on "-" lines. The third pass applies "o"
 * option lines and sensor function sets. Locals that track the current interface, function,
 * button, sensor and audio zone carry context from one line to the next, so what a line means
 * depends on the record above it.
 */
namespace be.cyladex.nbtfile.doip
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using be.cyladex.nbtbase.classes;
    using be.cyladex.nbtbase.constants;
    using be.cyladex.nbtbase.interfaces;
    using be.cyladex.nbtfile.doip.interfaces;
    using be.cyladex.nbtfile.doip.interfaces.audio;
    using be.cyladex.nbtfile.doip.motors;
    using be.cyladex.nbtfile.exceptions;
    using be.cyladex.nbtfile.interfaces;
    using be.cyladex.irtable.irtable;
    using NBTTABLE;

    public partial class IniReader : IPassWordRequester, ILogProvider, IDisposable
    {
        /// <summary>
        /// Returns the filled table, or null in any of these cases: no TTHIF line is seen, a "+"
        /// line has no current interface, an output group is unknown, a sensor raises
        /// InvalidValueException, or anything outside the per-line handlers throws. The heating and
        /// cooling services are used only to turn the G line's numeric type values into type
        /// objects. Objects are added to the table's collections while they are read, so a null
        /// result can still leave earlier entries in the caller's table.
        /// </summary>
        public DoipTable ReadFileV2(DoipTable table,
                                    ICoolingSystemTypeService coolingSystemTypes,
                                    IHeatingSystemTypeService heatingSystemTypes)
        {
            // Starts as null so the outer catch can tell whether a stream was opened before it
            // tries to close it.
            var reader = (StreamReader)null;
            // Collects per-line failures from all three passes. It never stops the reading; it
            // only decides whether a message box is shown before the table is returned.
            var hasError = false;
            // lineCount is passed by reference to GetLocalStreamReader and incremented during the
            // first pass; fileExistsWaitCount limits the polling loop below.
            int fileExistsWaitCount, lineCount;
            lineCount = fileExistsWaitCount = 0;

            try
            {
                // Polls once per second, at most 30 times, so the wait is about 30 seconds at
                // most. After that the code goes on whether or not the file appeared; a missing
                // file is then left to GetLocalStreamReader and the outer catch.
                while (!File.Exists(mDirName + @"\local.ini") && fileExistsWaitCount < 30)
                {
                    fileExistsWaitCount++;

                    Thread.Sleep(1000);

                }

                // Each of the three passes obtains its stream from this same call, with lineCount
                // reset to 0 first in the later passes, so all passes read the same lines in the
                // same order.
                reader = GetLocalStreamReader(table, ref lineCount);
                var position = reader.BaseStream.Position;
                // Current interface from the latest "I" line. It is held as the base Interface
                // type and cast to InputInterface, OutputInterface or AVSoftInterface where a
                // record needs it. A cast that does not fit throws and is handled by the per-line
                // catch.
                Interface inputInterface = null;

                // ou, bt, Sens and audZone are the current output, button, sensor and audio zone.
                // Each record type clears the ones that no longer apply, so a following line is
                // not attached to an object from an earlier record.
                TTOutput ou = null;
                TTButton bt = null;
                // Current global-settings object. In the second pass a non-null value makes "-"
                // lines be skipped.
                TTGlobalVar gl = null;
                TTSensor Sens = null;
                TTAudioZone audZone = null;

                // Function object created or found for the latest "F" line. It is the target for
                // "-" lines in the second pass and for "o" lines in the third.
                object lFrObj = null;
                // Set when a TTHIF line is read. It is reset before the second pass, and only a
                // TTHIF line seen in that pass keeps the final result from being null.
                var aTHIF = false;
                // Position of the current "+" entry within its interface. It is the key for
                // motors, relays, dimmers, buttons and inputs.
                var index = 0;

                // First pass: creates every object and registers it in the table and in its
                // interface.
                while (!reader.EndOfStream)
                {
                    var line = reader.ReadLine();
                    lineCount++;
                    // An empty line gives one empty field, which matches no case and is skipped.
                    var splitted = line.Split(';');

                    // Any exception on this line drops the rest of the line and sets hasError, and
                    // reading continues with the next line. Causes include a number that does not
                    // parse, a missing field, a cast that does not fit, or a duplicate dictionary
                    // key.
                    try
                    {
                        switch (splitted[0])
                        {
                            case "TTHIF":
                                aTHIF = true;
                                break;

                            #region Inter

                            // Field layout: type, name, central unit, autobus, address, interface
                            // number, then the counts of buttons, others, lamps, sensors and dry
                            // contacts. Fields 1 to 11 must all parse for an interface to be
                            // created.
                            case "I":
                                {
                                    // Clears the previous context so the "+" lines below belong to
                                    // the new interface only.
                                    ou = null;
                                    bt = null;
                                    Sens = null;
                                    audZone = null;
                                    lFrObj = null;
                                    var typ = Int32.Parse(splitted[1]);
                                    var nam = splitted[2];
                                    var cse = Int32.Parse(splitted[3]);
                                    var bus = Int32.Parse(splitted[4]);
                                    var add = Int32.Parse(splitted[5]);
                                    int interfaceNr = 0, buttons = 0, lamps = 0, sensors = 0, others = 0, dryController = 0;
                                    // interfaceNr takes field 6. The value also written to buttons
                                    // here is replaced on the next line by field 7.
                                    interfaceNr = buttons = Int32.Parse(splitted[6]);
                                    buttons = Int32.Parse(splitted[7]);
                                    others = Int32.Parse(splitted[8]);
                                    lamps = Int32.Parse(splitted[9]);
                                    sensors = Int32.Parse(splitted[10]);
                                    dryController = Int32.Parse(splitted[11]);

                                    // The hash of this bus address is the key in both interface
                                    // dictionaries. The later passes rebuild the same BusAdres
                                    // from the same fields to find the interface again.
                                    var ba = new BusAdres(cse, bus, add);

                                    // GetIOType chooses which kind of interface is built and which
                                    // dictionary receives it. A type that is neither input nor
                                    // output creates nothing and leaves inputInterface as it was.
                                    if (Interface.GetIOType(typ) == Interface.INPUT)
                                    {

                                        inputInterface = InputInterface.CreateInputInterface(nam, typ, ba,
                                                                                             buttons, others, lamps,
                                                                                             sensors, dryController);

                                        // Add throws when a second interface has the same bus
                                        // address, and the per-line handler then records an error.
                                        table.InputInterfaces.Add(ba.GetHashCode(), (InputInterface)inputInterface);

                                    }
                                    else if (Interface.GetIOType(typ) == Interface.OUTPUT)
                                    {
                                        int relPr = 0, dimPr = 0, motPr = 0, senPr = 0;

                                        // Throwaway output interface with placeholder values. It
                                        // is built only so that GetGroup can report the group of
                                        // this type, because the group decides which start number
                                        // is derived.
                                        var tmp = new OutputInterface("temp", typ, new BusAdres(1, 1, 1), 1,
                                                                            1, 1, 1);

                                        var grp = tmp.GetGroup();

                                        // Only one of the four start numbers is derived from
                                        // interfaceNr; the others stay 0. With interfaceNr 3:
                                        // groups 2 and 3 give 3*8+1 = 25, group 4 gives 3*4+1 = 13
                                        // and group 5 gives 3*2+1 = 7. Any other group leaves all
                                        // four at 0.
                                        switch (grp)
                                        {
                                            case 2:
                                                dimPr = interfaceNr * 8 + 1;
                                                break;
                                            case 3:
                                                motPr = interfaceNr * 8 + 1;
                                                break;
                                            case 4:
                                                relPr = interfaceNr * 4 + 1;
                                                break;
                                            case 5:
                                                senPr = interfaceNr * 2 + 1;
                                                break;
                                        }

                                        // The new output interface becomes the current interface
                                        // for the "+" lines after it, just as an input interface
                                        // does.
                                        inputInterface = new OutputInterface(nam, typ, ba, dimPr, motPr,
                                                                                relPr, senPr);
                                        table.ointerfaces.Add(ba.GetHashCode(), (OutputInterface)inputInterface);

                                    }
                                    break;
                                }

                            #endregion Inter

                            #region outp

                            // Field layout: index, group kind, number, description, then fields
                            // that depend on the group. A "+" line before any "I" line, or after
                            // an "F" line (which clears the interface), abandons the whole read
                            // and returns null.
                            case "+":
                                {
                                    lFrObj = null;
                                    if (inputInterface == null)
                                    {
                                        // Closed here because the early return skips the Close at
                                        // the end of the pass.
                                        reader.Close();

                                        return null;
                                    }

                                    index = Int32.Parse(splitted[1]);
                                    var kind = Int32.Parse(splitted[2]);
                                    var nbtnr1 = Int32.Parse(splitted[3]);
                                    var descr = splitted[4];

                                    int cse, bus, add;

                                    // The kind is cast to Groups. A value without a case reaches
                                    // the default branch, which abandons the read.
                                    switch ((Groups)kind)
                                    {
                                        #region motor

                                        // Motor fields 5 to 9: up, down, central unit, bus and
                                        // address.
                                        case Groups.TTMOTOR:
                                            {
                                                var up = Int32.Parse(splitted[5]);
                                                var down = Int32.Parse(splitted[6]);
                                                cse = Int32.Parse(splitted[7]);
                                                bus = Int32.Parse(splitted[8]);
                                                add = Int32.Parse(splitted[9]);
                                                // The first motor line of an interface fixes
                                                // mMotStart as its number minus its index, and every
                                                // later motor number is derived from that base.
                                                // Example: a first motor at index 2 with number 18
                                                // sets the base to 16, so index 5 then gets 21
                                                // whatever its own field 3 holds. The -1 check keeps
                                                // the base from being set again.
                                                if (inputInterface.mMotStart == -1)
                                                    inputInterface.mMotStart = nbtnr1 - index;
                                                bt = null;
                                                audZone = null;
                                                Sens = null;
                                                // The derived number is cast to short and the
                                                // central unit to byte.
                                                ou = TTMotor.CreateMotor((Interfaces)inputInterface.GetKind(), descr, cse, bus,
                                                    (byte)inputInterface.Address.CentralUnit,
                                                    (short)(inputInterface.mMotStart + index), add, up, down);

                                                // Entries described as "<NOT USED>" are still built
                                                // and left in ou but never stored, so the later
                                                // passes find no motor at that index.
                                                if (!descr.Equals("<NOT USED>"))
                                                {
                                                    // A repeated index replaces the earlier motor
                                                    // instead of throwing.
                                                    if (inputInterface.mMotors.ContainsKey(index))
                                                        inputInterface.mMotors[index] = (TTMotor)ou;
                                                    else
                                                        inputInterface.mMotors.Add(index, (TTMotor)ou);
                                                }
                                            }
                                            break;

                                        #endregion motor

                                        #region relay

                                        // Relay fields 5 to 7 are central unit, bus and address.
                                        // The relay number follows the same base rule as motors,
                                        // through mRelStart.
                                        case Groups.TTRELAY:
                                            cse = Int32.Parse(splitted[5]);
                                            bus = Int32.Parse(splitted[6]);
                                            add = Int32.Parse(splitted[7]);
                                            if (inputInterface.mRelStart == -1)
                                                inputInterface.mRelStart = nbtnr1 - index;
                                            audZone = null;
                                            bt = null;
                                            Sens = null;

                                            ou = new TTRelay(descr, cse, bus, (byte)inputInterface.Address.CentralUnit,
                                                (short)(inputInterface.mRelStart + index), add);

                                            if (!descr.Equals("<NOT USED>"))
                                            {
                                                if (inputInterface.mRelays.ContainsKey(index))
                                                    inputInterface.mRelays[index] = (TTRelay)ou;
                                                else
                                                    inputInterface.mRelays.Add(index, (TTRelay)ou);
                                            }

                                            break;

                                        #endregion relay

                                        #region dimmer

                                        // Dimmer lines come in two lengths. Exactly 8 fields means
                                        // no minimum level, which stays 0. Longer lines carry the
                                        // minimum level in field 5 and move the three address
                                        // fields one place to the right.
                                        case Groups.TTDIMMER:
                                            {
                                                var minlvl = 0;
                                                if (splitted.Length == 8)
                                                {
                                                    cse = Int32.Parse(splitted[5]);
                                                    bus = Int32.Parse(splitted[6]);
                                                    add = Int32.Parse(splitted[7]);
                                                }
                                                else
                                                {
                                                    minlvl = Int32.Parse(splitted[5]);
                                                    cse = Int32.Parse(splitted[6]);
                                                    bus = Int32.Parse(splitted[7]);
                                                    add = Int32.Parse(splitted[8]);
                                                }
                                                // Same once-only base rule as motors, through
                                                // mDimStart.
                                                if (inputInterface.mDimStart == -1)
                                                    inputInterface.mDimStart = nbtnr1 - index;
                                                audZone = null;
                                                bt = null;
                                                Sens = null;

                                                ou = new TTDimmer(descr, cse, bus, (byte)inputInterface.Address.CentralUnit,
                                                    (short)(inputInterface.mDimStart + index), add)
                                                {
                                                    MinimumDimLevel = minlvl
                                                };

                                                if (!descr.Equals("<NOT USED>"))
                                                {
                                                    if (inputInterface.mDimmers.ContainsKey(index))
                                                        inputInterface.mDimmers[index] = (TTDimmer)ou;
                                                    else
                                                        inputInterface.mDimmers.Add(index, (TTDimmer)ou);
                                                }
                                            }
                                            break;

                                        #endregion dimmer

                                        #region button

                                        // Fields 5 to 8 are read with Boolean.Parse, which accepts
                                        // only true or false text, in any letter case. Any other
                                        // text drops the line before the button is touched. Fields
                                        // 9 and 10 are the top and bottom engravings.
                                        case Groups.TTBUTTON:
                                            var enablebutton = Boolean.Parse(splitted[5]);
                                            var enableremote = Boolean.Parse(splitted[6]);
                                            var bistable = Boolean.Parse(splitted[7]);
                                            var inverted = Boolean.Parse(splitted[8]);
                                            if (inputInterface.Kind == Interfaces.Aurus_RC44_v1)
                                            {
                                                // From NBt Soft : Always enable button is enabled for RC44. There are no checkboxxes anymore.
                                                enablebutton = true;
                                                enableremote = true;
                                            }
                                            var topeng = splitted[9];
                                            var botteng = splitted[10];

                                            ou = null;
                                            Sens = null;
                                            audZone = null;

                                            // Buttons are not created here; they are taken from
                                            // the interface by index. On an AURUS_OLED_Interface,
                                            // indexes 32 and above give no button, so the settings
                                            // on that line are dropped.
                                            bt = index < 32 || !(inputInterface is AURUS_OLED_Interface)
                                                ? ((InputInterface)inputInterface).GetButtonAtIndex(index)
                                                : null;
                                            // GetButtonAtIndex may also give null. In that case
                                            // nothing is set and bt stays null for the "-" lines
                                            // that follow.
                                            if (bt != null)
                                            {
                                                bt.Comment = descr;
                                                bt.EngravingBottom = botteng;
                                                bt.EngravingTop = topeng;
                                                bt.EnableRemote = enableremote;
                                                bt.EnableButton = enablebutton;
                                                bt.Invert = inverted;
                                                bt.IsBistable = bistable;
                                            }

                                            break;

                                        #endregion button

                                        #region zone

                                        // Fields 5 and 6 are the virtual and album values. The
                                        // interface must be an AVSoftInterface; otherwise the cast
                                        // throws and the line is dropped.
                                        case Groups.TTAUDIOZONE:
                                            ou = null;
                                            Sens = null;
                                            bt = null;
                                            var virt = Int32.Parse(splitted[5]);
                                            var album = Int32.Parse(splitted[6]);

                                            var oldNr = 0;

                                            // When the interface has an old zone start that is set
                                            // (not -1) and below 256, and the number is above 256,
                                            // the old number is kept and the number is cut to its
                                            // low byte: 300 becomes 44. Exactly 256 is left as is.
                                            // changedAudioZoneLoad is a class field and nothing
                                            // here sets it back to false; the third pass passes it
                                            // to ProcesLineFromNbt.
                                            if ((((AVSoftInterface)inputInterface).OldAudioZoneStart != -1) &&
                                                (((AVSoftInterface)inputInterface).OldAudioZoneStart < 256) &&
                                                (nbtnr1 > 256))
                                            {
                                                oldNr = nbtnr1;
                                                nbtnr1 &= 255;

                                                changedAudioZoneLoad = true;
                                            }

                                            audZone = new TTAudioZone(virt, album, descr, inputInterface.Address.CentralUnit,
                                                                      (short)nbtnr1);
                                            // Zones are keyed by their own hash. The later passes
                                            // look them up with
                                            // TTAudioZone.GenerateLookUpKey(central unit, number),
                                            // so they find this zone only where that key equals
                                            // this hash.
                                            table.audiozones.Add(audZone.GetHashCode(), audZone);

                                            // Rooms that pointed at the zone by its old number are
                                            // moved to the new zone's hash. This method never adds
                                            // rooms, so only rooms already in table.rooms before
                                            // the call are affected.
                                            if (oldNr > 0)
                                            {
                                                var foundrooms =
                                                    table.rooms.Select(x => x.Value)
                                                         .Where(room => room.GetAudioZone() == oldNr);

                                                foreach (var room in foundrooms)
                                                {
                                                    room.SetAudioZone(audZone.GetHashCode());
                                                }
                                            }

                                            // For T_Audio_avsoft_v1 the zone is also bound to a
                                            // serial device. Field 9 selects an output of the
                                            // interface's SerialTable, and fields 7 and 8 give the
                                            // device brand and type.
                                            if (((InputInterface)inputInterface).Kind == Interfaces.T_Audio_avsoft_v1)
                                            {
                                                var tmpAvSoftInterface = ((InputInterface)inputInterface);
                                                tmpAvSoftInterface.mAudZones.Add(audZone.GetHashCode(), index);

                                                // The SerialTable is created the first time it is
                                                // needed and then shared by the zones, sources and
                                                // other devices of the same interface.
                                                if (tmpAvSoftInterface.mIRtable == null)
                                                    tmpAvSoftInterface.mIRtable =
                                                        new SerialTable(tmpAvSoftInterface.GetKind());

                                                var avSoftIRTable = tmpAvSoftInterface.mIRtable;

                                                // An output index that is out of range or does not
                                                // parse throws here. By then the zone is already in
                                                // the table and in mAudZones.
                                                var seroutput = avSoftIRTable.mOutputs[Int32.Parse(splitted[9])];
                                                TTSerialDevice serialDevice = null;
                                                // A device matches on exact brand and type text, and
                                                // the first match is used. When nothing matches, a
                                                // new device is appended, so later zones with the
                                                // same brand and type on that output share it.
                                                foreach (var dev in seroutput.mDevices)
                                                {
                                                    if (dev.mBrand.Equals(splitted[7]) && dev.mType.Equals(splitted[8]))
                                                    {
                                                        serialDevice = dev;
                                                        break;
                                                    }
                                                }

                                                if (serialDevice == null)
                                                {
                                                    serialDevice = new TTSerialDevice
                                                    {
                                                        mBrand = splitted[7],
                                                        mType = splitted[8]
                                                    };
                                                    seroutput.mDevices.Add(serialDevice);
                                                }
                                                serialDevice.mZones.Add(audZone.GetHashCode());
                                            }
                                            else
                                            {
                                                ((InputInterface)inputInterface).mAudZones.Add(
                                                    audZone.GetHashCode(),
                                                    index);
                                            }

                                            break;

                                        #endregion zone

                                        #region Source

                                        // Fields 5 and 6 are brand and type, field 7 is the serial
                                        // output, fields 8 and 9 are booleans and field 10 is an
                                        // integer. The constructor takes them in a different
                                        // order.
                                        case Groups.TTAUDIOSOURCE:
                                            {
                                                ou = null;
                                                bt = null;
                                                Sens = null;
                                                audZone = null;

                                                var source = (AVSoftInterface)inputInterface;

                                                // Unlike zones, the number is cut to its low byte
                                                // whenever the old source start is set and below
                                                // 256, whatever the number is: 300 becomes 44 and 20
                                                // stays 20.
                                                if (source.OldAudioSourceStart != -1 && source.OldAudioSourceStart < 256)
                                                {
                                                    nbtnr1 &= 255;
                                                }

                                                var aud = new TTAudioSource(descr, nbtnr1, inputInterface.Address.CentralUnit,
                                                                            Boolean.Parse(splitted[8]),
                                                                            Boolean.Parse(splitted[9]),
                                                                            Int32.Parse(splitted[10])
                                                                            , splitted[5], splitted[6]);
                                                // The source is registered in the interface (hash to
                                                // index) and in the table. A duplicate hash makes
                                                // one of these Adds throw.
                                                source.mAudSources.Add(aud.GetHashCode(), index);
                                                table.Audsources.Add(aud.GetHashCode(), aud);
                                                if (source.mIRtable == null)
                                                    source.mIRtable = new SerialTable(source.GetKind());

                                                var nextIrTable = source.mIRtable;
                                                // Same serial device matching as for zones, but with
                                                // brand in field 5, type in field 6 and output index
                                                // in field 7. The source hash is appended to the
                                                // device's source list.
                                                var seroutput = nextIrTable.mOutputs[Int32.Parse(splitted[7])];
                                                TTSerialDevice serdev = null;

                                                foreach (var dev in seroutput.mDevices)
                                                {
                                                    if (dev.mBrand.Equals(splitted[5]) && dev.mType.Equals(splitted[6]))
                                                    {
                                                        serdev = dev;
                                                        break;
                                                    }
                                                }

                                                if (serdev == null)
                                                {
                                                    serdev = new TTSerialDevice
                                                    {
                                                        mBrand = splitted[5],
                                                        mType = splitted[6]
                                                    };
                                                    seroutput.mDevices.Add(serdev);
                                                }

                                                serdev.mSources.Add(aud.GetHashCode());
                                            }
                                            break;

                                        #endregion Source

                                        #region other

                                        // Field 7 is the serial output index. The device is
                                        // created only when that index is above 0; for zero or
                                        // less nothing is recorded. Convert.ToInt32 throws on text
                                        // that is not a number.
                                        case Groups.TTOTHERDEVICE:
                                            ou = null;
                                            bt = null;
                                            Sens = null;
                                            audZone = null;
                                            if (Convert.ToInt32(splitted[7]) > 0)
                                            {
                                                var source = (AVSoftInterface)inputInterface;

                                                // The number is cut here only from 256 up (256
                                                // becomes 0), while zones are cut only above 256.
                                                if (source.OldAudioOtherStart != -1 && source.OldAudioOtherStart < 256 &&
                                                    nbtnr1 >= 256)
                                                {
                                                    nbtnr1 &= 255;
                                                }

                                                var other = new TTOtherDevice(descr, nbtnr1, inputInterface.Address.CentralUnit);
                                                source.mOtherDevs.Add(other.GetHashCode(), index);
                                                table.otherdevices.Add(other.GetHashCode(), other);

                                                if (source.mIRtable == null)
                                                    source.mIRtable = new SerialTable(source.GetKind());

                                                var nextIrTable = source.mIRtable;
                                                var seroutput = nextIrTable.mOutputs[Int32.Parse(splitted[7])];
                                                TTSerialDevice serdriver = null;

                                                foreach (var dev in seroutput.mDevices)
                                                {
                                                    if (dev.mBrand.Equals(splitted[5]) && dev.mType.Equals(splitted[6]))
                                                    {
                                                        serdriver = dev;
                                                        break;
                                                    }
                                                }

                                                if (serdriver == null)
                                                {
                                                    serdriver = new TTSerialDevice
                                                    {
                                                        mBrand = splitted[5],
                                                        mType = splitted[6]
                                                    };
                                                    seroutput.mDevices.Add(serdriver);
                                                }

                                                // A device holds a single other device. A later one
                                                // with the same brand and type on the same output
                                                // overwrites it.
                                                serdriver.mOtherDevice = other.GetHashCode();
                                            }

                                            break;

                                        #endregion other

                                        #region sensor

                                        // The sensor type is in field 5, and the number keeps only
                                        // its low 12 bits: 4100 becomes 4. This case sets Sens but
                                        // leaves ou, bt and audZone as they were.
                                        case Groups.TTSENSOR:
                                            var sensorType = Int32.Parse(splitted[5]);
                                            Sens = new TTSensor(descr, inputInterface.Address.CentralUnit,
                                                (short)(nbtnr1 & 4095));
                                            Sens.SetType(sensorType);

                                            // The later passes find the sensor with the key
                                            // (CentralUnit << 12) | (number & 4095); central unit
                                            // 2 with number 5 gives 8197. Those lookups succeed
                                            // only where the sensor's hash has that value.
                                            var indexed = Sens.GetHashCode();
                                            
                                            table.Sensors.Add(indexed, Sens);
                                            ((InputInterface)inputInterface).AddSensorForIndex(Sens, index);
                                            break;

                                        #endregion sensor

                                        #region drycontroller

                                        // Field 5 is bistable and field 6 is inverted, the reverse
                                        // of the button order. Field 7 is a second number and
                                        // field 8 a security zone name. The inverted and bistable
                                        // variables are those declared in the button case, because
                                        // all cases share one switch block.
                                        case Groups.TTDRYCONTACT:
                                            {
                                                ou = null;
                                                Sens = null;
                                                audZone = null;
                                                inverted = Convert.ToBoolean(splitted[6]);
                                                bistable = Convert.ToBoolean(splitted[5]);
                                                var nbtnr2 = Convert.ToInt32(splitted[7]);
                                                var secZoneName = splitted[8];

                                                // Unlike plain buttons, the button is created here,
                                                // with four empty function sets, empty engravings
                                                // and fixed enable values, and AddInput then
                                                // registers it with the interface.
                                                bt =
                                                    ((InputInterface)inputInterface).CreateButtonForIndex(index, new TTFncSet(),
                                                                                                          new TTFncSet(),
                                                                                                          new TTFncSet(),
                                                                                                          new TTFncSet(), descr, "", "",
                                                                                                          false, true,
                                                                                                          inverted, bistable);

                                                // The second number chooses the long-press set.
                                                // Above 256 it builds function 189 with the low byte
                                                // (300 gives 44). From 1 to 256 it builds function
                                                // 61 with the number unchanged. Zero or less keeps
                                                // the empty set.
                                                if (nbtnr2 > 256)
                                                    bt.SetLFncSet(new TTFncSet(189, (short)(nbtnr2 & 255),
                                                                               (byte)inputInterface.Address.CentralUnit,
                                                                               0, 0, 0));
                                                else if (nbtnr2 > 0)
                                                    bt.SetLFncSet(new TTFncSet(61, (short)nbtnr2,
                                                                               (byte)inputInterface.Address.CentralUnit, 0,
                                                                               0, 0));

                                                // Security zones are keyed by the second number and
                                                // created only once, so the first name read wins. A
                                                // second number of 0 also gets an entry.
                                                if (!table.seczones.ContainsKey(nbtnr2))
                                                    table.seczones.Add(nbtnr2, new SecZone(secZoneName));

                                                inputInterface.AddInput(index, bt);
                                                break;
                                            }

                                        #endregion drycontroller

                                        // Recognised groups that carry no data in this format; the
                                        // line is accepted and ignored.
                                        case Groups.TTNONE:
                                        case Groups.TTLCD:
                                        case Groups.TTREADER:
                                        case Groups.TTOUTPUT:
                                            break;

                                        // An unknown group abandons the whole read. The reader is
                                        // closed first because the return skips the end of the
                                        // pass.
                                        default:
                                            reader.Close();
                                            return null;
                                    }
                                    break;
                                }

                            #endregion outp

                            #region Func

                            // Field layout: kind, number, description, then extras for some kinds.
                            // Clearing the interface means a "+" line after a function, without a
                            // new "I" line, abandons the read.
                            case "F":
                                {
                                    inputInterface = null;
                                    bt = null;
                                    ou = null;
                                    Sens = null;
                                    audZone = null;
                                    var kin = Int32.Parse(splitted[1]);
                                    var nbtn = Int32.Parse(splitted[2]);
                                    var descr = splitted[3];

                                    // Most kinds are keyed by their number. General moods (10) and
                                    // RGB dimmers (217), which also read a central unit from field
                                    // 4, are keyed by their hash. A kind without a case creates
                                    // nothing and leaves lFrObj as it was.
                                    switch (kin)
                                    {
                                        case 3:
                                            lFrObj = new TTProcesFnc(descr, (short)nbtn);
                                            table.procesfncs.Add(nbtn, (TTProcesFnc)lFrObj);
                                            break;

                                        case 4:
                                            lFrObj = new TTIfElseFnc(descr, (short)nbtn);
                                            table.ifelsefncs.Add(nbtn, (TTIfElseFnc)lFrObj);
                                            break;

                                        case 5:
                                            lFrObj = new TTTimedFnc(descr, (short)nbtn, 0, 0);
                                            table.timedfncs.Add(nbtn, (TTTimedFnc)lFrObj);
                                            break;

                                        case 6:
                                            // The number packs the central unit in bits 16 to 23
                                            // and the load in the low byte: 0x020105 gives central
                                            // unit 2 and load 5. The full number stays the key.
                                            lFrObj = new TTMotorFnc(descr, 0, 0, (byte)((nbtn & 0xFF0000) >> 16),
                                                                    (short)(nbtn & 255), 0, 0, 0);
                                            table.motorfncs.Add(nbtn, (TTMotorFnc)lFrObj);
                                            break;

                                        case 7:
                                            lFrObj = new TTFanFnc(descr, (short)nbtn);
                                            table.fanfncs.Add(nbtn, (TTFanFnc)lFrObj);
                                            break;

                                        // Kinds 8, 9 and 118 all build a TTLocalMood tagged with
                                        // the kind number and a toggle from field 4, but each goes
                                        // to its own collection.
                                        case 8:
                                            lFrObj = new TTLocalMood(descr, (short)nbtn, 8)
                                            {
                                                mToggle = Boolean.Parse(splitted[4])
                                            };
                                            table.localmoods.Add(nbtn, (TTLocalMood)lFrObj);
                                            break;

                                        case 9:
                                            lFrObj = new TTLocalMood(descr, (short)nbtn, 9)
                                            {
                                                mToggle = Boolean.Parse(splitted[4])
                                            };
                                            table.timedlmoods.Add(nbtn, (TTLocalMood)lFrObj);
                                            break;

                                        case 10:
                                            {
                                                var centrale = Int32.Parse(splitted[4]);
                                                var toggle = Boolean.Parse(splitted[5]);
                                                lFrObj = new TTGeneralMood(descr, (byte)centrale, (short)nbtn, toggle);
                                                table.generalmoods.Add(lFrObj.GetHashCode(), (TTGeneralMood)lFrObj);
                                            }
                                            break;

                                        case 11:
                                            lFrObj = new TTTransFnc(descr, (short)nbtn);
                                            table.transfncs.Add(nbtn, (TTTransFnc)lFrObj);
                                            break;

                                        case 15:
                                            lFrObj = new TTFlag(descr, (short)nbtn);
                                            table.flags.Add(nbtn, (TTFlag)lFrObj);
                                            break;

                                        case 54:
                                            lFrObj = new TTMessage(descr, (short)nbtn);
                                            // Field 4 is read first as a byte message type.
                                            // Failing that, it is read as a boolean: true gives
                                            // type 0 and false gives type 1. If it is neither,
                                            // Boolean.Parse throws out of the catch, and the line
                                            // is dropped without adding the message.
                                            try
                                            {
                                                ((TTMessage)lFrObj).mMessageType = Byte.Parse(splitted[4]);
                                            }
                                            catch (Exception)
                                            {
                                                if (Boolean.Parse(splitted[4]))
                                                    ((TTMessage)lFrObj).mMessageType = 0;
                                                else
                                                    ((TTMessage)lFrObj).mMessageType = 1;
                                            }
                                            table.messages.Add(nbtn, (TTMessage)lFrObj);
                                            break;

                                        case 60:
                                            lFrObj = new TTCondition(descr, (short)nbtn);
                                            table.conditions.Add(nbtn, (TTCondition)lFrObj);
                                            break;

                                        case 118:
                                            lFrObj = new TTLocalMood(descr, (short)nbtn, 118)
                                            {
                                                mToggle = Boolean.Parse(splitted[4])
                                            };
                                            table.stepfuncties.Add(nbtn, (TTLocalMood)lFrObj);
                                            break;

                                        case 217:
                                            {
                                                var centrale = Int32.Parse(splitted[4]);
                                                lFrObj = new TTRGBDimmer(descr, (short)nbtn, (byte)centrale);
                                                table.rgbDimmers.Add(lFrObj.GetHashCode(), (TTRGBDimmer)lFrObj);
                                            }
                                            break;
                                    }
                                    break;
                                }

                            #endregion Func

                            #region Glob

                            // Fields 1 to 30 are all read, fields 31 to 35 only when present. The
                            // object is assigned to table.GlbVar only at the end, so a failing
                            // field leaves table.GlbVar as it was.
                            case "G":
                                {
                                    gl = new TTGlobalVar();

                                    var heatingValue = 0;
                                    // A value that does not parse leaves 0, which is then matched
                                    // like any other value.
                                    Int32.TryParse(splitted[1], out heatingValue);
                                    // The first type whose Value matches is used; if none matches,
                                    // the first type marked default is used. It can still be null
                                    // when no type is default.
                                    gl.verwarming = heatingSystemTypes.GetHeatingSystemTypes()
                                                                      .FirstOrDefault(x => x.Value == heatingValue);
                                    if (gl.verwarming == null)
                                        gl.verwarming = heatingSystemTypes.GetHeatingSystemTypes()
                                                                          .FirstOrDefault(x => x.IsDefault);

                                    var coolingValue = 0;
                                    Int32.TryParse(splitted[2], out coolingValue);
                                    gl.koeling = coolingSystemTypes.GetCoolingSystemTypes()
                                                                   .FirstOrDefault(x => x.Value == coolingValue);
                                    if (gl.koeling == null)
                                        gl.koeling = coolingSystemTypes.GetCoolingSystemTypes()
                                                                       .FirstOrDefault(x => x.IsDefault);

                                    // These file values are divided by 2, and the third one has 80
                                    // subtracted first: 3 gives 1.5, and 120 gives (120 - 80) / 2
                                    // = 20.
                                    gl.SetAnalogDelta((float)(Single.Parse(splitted[3]) / 2.0));
                                    gl.SetDeltaTemp((float)(Single.Parse(splitted[4]) / 2.0));
                                    gl.SetVriesTemp((float)((Single.Parse(splitted[5]) - 80.0) / 2.0));
                                    gl.hysHum = Int32.Parse(splitted[6]);
                                    gl.hysLux = Int32.Parse(splitted[7]);
                                    gl.outpWait = Int32.Parse(splitted[8]);
                                    gl.dlaLong = Int32.Parse(splitted[9]);
                                    gl.fadeIn = Int32.Parse(splitted[10]);
                                    gl.fadeOut = Int32.Parse(splitted[11]);

                                    // Fields 12 to 18 fill workdays[0] to workdays[6], one per
                                    // day.
                                    for (var day = 12; day <= 18; day++)
                                        gl.workdays[day - 12] = Int32.Parse(splitted[day]);

                                    gl.autoZomertijd = Int32.Parse(splitted[19]);
                                    gl.nameKl = splitted[20];
                                    gl.nameIns = splitted[21];
                                    gl.adres1Kl = splitted[22];
                                    gl.adres2Kl = splitted[23];
                                    gl.adres1Ins = splitted[24];
                                    gl.adres2Ins = splitted[25];

                                    // Only the first six characters of field 26 are used, each
                                    // read as one digit. A shorter text or a character that is not
                                    // a digit throws and drops the whole G line.
                                    for (var digit = 0; digit < 6; digit++)
                                        gl.TeltoNummer[digit] = Int32.Parse(splitted[26].Substring(digit, 1));

                                    gl.service.mNoactiondla = Int32.Parse(splitted[27]);
                                    gl.PcTime = Boolean.Parse(splitted[28]);
                                    gl.setTimeZone(splitted[29]);
                                    gl.BlinkOnError = Boolean.Parse(splitted[30]);

                                    // Fields 31 to 34 are read only when at least 35 fields are
                                    // present, so a line that has an SMTP server but no sender
                                    // name keeps none of them.
                                    if (splitted.Length >= 35)
                                    {
                                        gl.SmtpServer = splitted[31];
                                        gl.SmtpPort = Int32.Parse(splitted[32]);
                                        gl.EmailSenderAdres = splitted[33];
                                        gl.EmailSenderName = splitted[34];
                                    }

                                    if (splitted.Length >= 36)
                                        gl.EnableLogging = Boolean.Parse(splitted[35]);

                                    // Peek returns the next character code without consuming it.
                                    // Lines starting with '-' right after the G line are therefore
                                    // consumed here and never reach the switch in this pass. A tag
                                    // of "s" in field 1 sets the alarm set and any other tag sets
                                    // the output start; the last line read wins for each.
                                    while (reader.Peek() == '-')
                                    {
                                        var fncLine = reader.ReadLine().Split(';');
                                        if (fncLine[1].Equals("s")) gl.service.mAlarm = ReadTTFncSet(fncLine, true);
                                        else gl.outpStart = ReadTTFncSet(fncLine, true);
                                    }

                                    table.GlbVar = gl;
                                    break;
                                }

                            #endregion Glob

                            #region Color

                            // Field 1 is the color position and fields 2 to 4 are red, green and
                            // blue. Position 0 clears the list first, so a list starting at 0
                            // replaces whatever it held. A G line must have set table.GlbVar
                            // earlier, and Color.FromArgb throws for values outside 0 to 255.
                            case "C":
                                {
                                    if (Int32.Parse(splitted[1]) == 0)
                                        table.GlbVar.mColors.Clear();

                                    var color = Color.FromArgb(Int32.Parse(splitted[2]),
                                                               Int32.Parse(splitted[3]),
                                                               Int32.Parse(splitted[4]));
                                    table.GlbVar.mColors.Add(color);
                                    break;
                                }

                            #endregion Color
                        }
                    }
                    catch (Exception)
                    {
                        // The failure is only recorded; the cause is not kept.
                        hasError = true;
                    }
                }

                reader.Close();

                // The trackers and the TTHIF flag are cleared so that nothing from the end of the
                // first pass leaks into the second.
                lineCount = 0;
                reader = GetLocalStreamReader(table, ref lineCount);
                position = reader.BaseStream.Position;
                inputInterface = null;
                gl = null;
                ou = null;
                bt = null;
                Sens = null;
                audZone = null;
                lFrObj = null;

                // The final TTHIF check relies on this flag being set again in the second pass,
                // because the third pass has no TTHIF case.
                aTHIF = false;
                index = 0;

                #region Second pass

                var secondPassLine = "";

                // Second pass: no new objects are made; existing ones are looked up and receive
                // the function sets from "-" lines.
                while (!reader.EndOfStream)
                {
                    secondPassLine = reader.ReadLine();
                    var splitted = secondPassLine.Split(';');

                    try
                    {
                        switch (splitted[0])
                        {
                            case "TTHIF":
                                aTHIF = true;
                                break;

                            #region glob

                            // A throwaway TTGlobalVar makes gl non-null so that the "-" lines
                            // after G, already read in the first pass, are skipped below. continue
                            // goes straight to the next line.
                            case "G":
                                gl = new TTGlobalVar();
                                continue;

                            #endregion glob

                            #region Inter

                            // Rebuilds the bus address from the same fields as the first pass and
                            // looks up the existing interface. Field 6 is parsed but not used.
                            case "I":
                                {
                                    ou = null;
                                    bt = null;
                                    Sens = null;
                                    audZone = null;
                                    gl = null;
                                    lFrObj = null;
                                    var typ = Int32.Parse(splitted[1]);
                                    var nam = splitted[2];
                                    var cse = Int32.Parse(splitted[3]);
                                    var bus = Int32.Parse(splitted[4]);
                                    var add = Int32.Parse(splitted[5]);
                                    var interfaceNr = Int32.Parse(splitted[6]);
                                    var ba = new BusAdres(cse, bus, add);

                                    if (Interface.GetIOType(typ) == Interface.INPUT)
                                    {
                                        inputInterface = table.InputInterfaces[ba.GetHashCode()];
                                    }
                                    else if (Interface.GetIOType(typ) == Interface.OUTPUT)
                                    {
                                        inputInterface = table.ointerfaces[ba.GetHashCode()];
                                    }

                                    break;
                                }

                            #endregion Inter

                            #region Func

                            // Finds the function created in the first pass, so the "-" lines that
                            // follow attach to it.
                            case "F":
                                inputInterface = null;
                                bt = null;
                                ou = null;
                                Sens = null;
                                audZone = null;
                                gl = null;
                                var kin = Int32.Parse(splitted[1]);
                                var nbtn = Int32.Parse(splitted[2]);
                                var descr = splitted[3];
                                lFrObj = table.GetFunctionWithNumber((Functions)kin, nbtn, true);
                                break;

                            #endregion Func

                            #region outp

                            // Resolves the object that the first pass created for this entry, by
                            // index or by number.
                            case "+":
                                lFrObj = null;
                                gl = null;
                                if (inputInterface == null)
                                {
                                    reader.Close();
                                    return null;
                                }

                                index = Int32.Parse(splitted[1]);
                                var type = Int32.Parse(splitted[2]);
                                var nbtOldVal = Int32.Parse(splitted[3]);
                                var secondDesc = splitted[4];

                                switch ((Groups)type)
                                {
                                    case Groups.TTMOTOR:
                                        bt = null;
                                        Sens = null;
                                        audZone = null;
                                        // Motors, relays and dimmers are keyed by index. A missing
                                        // entry, such as one marked "<NOT USED>", throws, and the
                                        // per-line handler records an error.
                                        ou = inputInterface.mMotors[index];
                                        break;

                                    case Groups.TTRELAY:
                                        bt = null;
                                        Sens = null;
                                        audZone = null;
                                        ou = inputInterface.mRelays[index];
                                        break;

                                    case Groups.TTDIMMER:
                                        bt = null;
                                        Sens = null;
                                        audZone = null;
                                        ou = inputInterface.mDimmers[index];
                                        break;

                                    case Groups.TTBUTTON:
                                        ou = null;
                                        Sens = null;
                                        audZone = null;
                                        bt = ((InputInterface)inputInterface).GetButtonAtIndex(index);
                                        break;

                                    // Applies the same low-byte rule as the first pass so that the
                                    // lookup key matches the number the zone was built with.
                                    case Groups.TTAUDIOZONE:
                                        if (((AVSoftInterface)inputInterface).OldAudioZoneStart != -1 &&
                                            (((AVSoftInterface)inputInterface).OldAudioZoneStart < 256) &&
                                            (nbtOldVal > 256))
                                            nbtOldVal &= 255;
                                        audZone =
                                            table.audiozones[TTAudioZone.GenerateLookUpKey((byte)inputInterface.Address.CentralUnit, nbtOldVal)];
                                        break;

                                    // No object is looked up for sources and other devices, and
                                    // the trackers stay as they were.
                                    case Groups.TTAUDIOSOURCE:
                                    case Groups.TTOTHERDEVICE:
                                        break;

                                    // Same key form that the first pass relies on for sensors:
                                    // central unit shifted left by 12, combined with the low 12
                                    // bits of the number.
                                    case Groups.TTSENSOR:
                                        Sens =
                                            table.Sensors[(inputInterface.Address.CentralUnit << 12) | (nbtOldVal & 4095)];
                                        break;

                                    case Groups.TTDRYCONTACT:
                                        {
                                            Sens = null;
                                            bt = ((InputInterface)inputInterface).GetButtonAtIndex(index);
                                            break;
                                        }

                                    case Groups.TTREADER:
                                    case Groups.TTOUTPUT:
                                    case Groups.TTNONE:
                                    case Groups.TTLCD:
                                        break;

                                    default:
                                        reader.Close();
                                        return null;
                                }
                                break;

                            #endregion outp

                            #region line

                            // Field 1 is a tag that chooses the slot, and ReadTTFncSet reads the
                            // rest of the line. Sensor sets are left for the third pass, and the
                            // lines after G were already read in the first pass.
                            case "-":
                                if (Sens != null || gl != null)
                                    break;

                                // For buttons and dry contacts, tag "k" sets the short-press set
                                // and any other tag the long-press set.
                                if (bt != null)
                                {
                                    var setting = ReadTTFncSet(splitted, true);
                                    if (splitted[1].Equals("k")) bt.SetSFncSet(setting);
                                    else bt.SetLFncSet(setting);
                                }
                                else if (lFrObj != null)
                                {
                                    var setting = ReadTTFncSet(splitted, true);
                                    // Exact type comparisons: a subclass of any of these types
                                    // matches no branch and ends in the error branch.
                                    if (lFrObj.GetType() == typeof(TTLocalMood))
                                    {
                                        // Fills the first of the ten slots whose function is 0.
                                        // When all ten are used, the set is silently dropped.
                                        for (var j = 0; j < 10; j++)
                                        {
                                            if (((TTLocalMood)lFrObj).mOutput[j].mFnc == 0)
                                            {
                                                ((TTLocalMood)lFrObj).mOutput[j] = setting;
                                                break;
                                            }
                                        }
                                    }
                                    else if (lFrObj.GetType() == typeof(TTGeneralMood))
                                    {
                                        var tempFnc = (TTGeneralMood)lFrObj;

                                        // Either the tag or the function number picks the slot:
                                        // "r" or function 1 gives the R level, "d" or function 2
                                        // the D level. Anything else fills the first free of five
                                        // extra slots and is dropped when all five are used.
                                        if (splitted[1].Equals("r") || (setting.mFnc == 1))
                                        {
                                            tempFnc.SetRlvl(setting.Load, setting.Lvl, setting.Centrale);
                                        }
                                        else if (splitted[1].Equals("d") || (setting.mFnc == 2))
                                        {
                                            tempFnc.SetDlvl(setting.Load, setting.Lvl, setting.Centrale);
                                        }
                                        else
                                        {
                                            for (var k = 0; k < 5; k++)
                                                if (tempFnc.GetExtFncs(k).mFnc == 0)
                                                {
                                                    tempFnc.SetExtFncs(k, setting);
                                                    break;
                                                }
                                        }
                                    }
                                    else if (lFrObj.GetType() == typeof(TTRGBDimmer))
                                    {
                                        var tempFnc = (TTRGBDimmer)lFrObj;

                                        // Tag "r" sets red and "g" green; any other tag sets blue.
                                        if (splitted[1].Equals("r")) tempFnc.Rood = setting;
                                        else if (splitted[1].Equals("g")) tempFnc.Groen = setting;
                                        else tempFnc.Blauw = setting;
                                    }
                                    else if (lFrObj.GetType() == typeof(TTTransFnc))
                                    {
                                        ((TTTransFnc)lFrObj).mOutput = setting;
                                    }
                                    else if (lFrObj.GetType() == typeof(TTTimedFnc))
                                    {
                                        ((TTTimedFnc)lFrObj).mOutput = setting;
                                    }
                                    else if (lFrObj.GetType() == typeof(TTIfElseFnc))
                                    {
                                        var tempFnc = (TTIfElseFnc)lFrObj;
                                        // Tag "i" sets the condition and "t" the true branch; any
                                        // other tag sets the false branch.
                                        if (splitted[1].Equals("i")) tempFnc.mCondition = setting;
                                        else if (splitted[1].Equals("t")) tempFnc.mContrue = setting;
                                        else tempFnc.mConfalse = setting;
                                    }
                                    else if (lFrObj.GetType() == typeof(TTCondition))
                                    {
                                        var tempFnc = (TTCondition)lFrObj;
                                        // Fills the first of five outputs whose function is 0; a
                                        // sixth set is dropped.
                                        for (var j = 0; j < 5; j++)
                                        {
                                            if (tempFnc.GetOutput(j).mFnc == 0)
                                            {
                                                tempFnc.SetOutput(j, setting);
                                                break;
                                            }
                                        }
                                    }
                                    else if (lFrObj.GetType() == typeof(TTProcesFnc))
                                    {
                                        var tempFnc = (TTProcesFnc)lFrObj;
                                        // Tag "c" sets the check set; any other tag sets the
                                        // output set.
                                        if (splitted[1].Equals("c")) tempFnc.mChk = setting;
                                        else tempFnc.mOutp = setting;
                                    }
                                    else if (lFrObj.GetType() == typeof(TTMotorFnc))
                                    {
                                        var tempFnc = (TTMotorFnc)lFrObj;
                                        // Tag "d" sets the direction, takes the central unit from
                                        // it, and copies room and icon from the relay found by its
                                        // load and central unit when one exists. Any other tag
                                        // sets the power set.
                                        if (splitted[1].Equals("d"))
                                        {
                                            tempFnc.Centrale = setting.Centrale;
                                            tempFnc.Direction = setting;
                                            var relay = table.GetRelay(setting.Load, setting.Centrale);
                                            if (relay != null)
                                            {
                                                tempFnc.Room = relay.Room;
                                                tempFnc.Icon = relay.Icon;
                                            }
                                        }
                                        else
                                        {
                                            tempFnc.Power = setting;
                                        }
                                    }
                                    else if (lFrObj.GetType() == typeof(TTFanFnc))
                                    {
                                        var tempFnc = (TTFanFnc)lFrObj;
                                        // Tag "l" sets the light output; any other tag sets the
                                        // fan output.
                                        if (splitted[1].Equals("l")) tempFnc.mOutplight = setting;
                                        else tempFnc.mOutpfan = setting;
                                    }
                                    else
                                    {
                                        // A function type with no branch above records an error.
                                        hasError = true;
                                    }
                                }
                                else
                                {
                                    // A "-" line with no current button or function records an
                                    // error.
                                    hasError = true;
                                }
                                break;

                                #endregion line
                        }
                    }
                    catch (Exception)
                    {
                        hasError = true;
                    }
                }

                reader.Close();

                #endregion Second pass

                #region Third pass

                // Third pass: applies "o" option lines and sensor function sets to the objects
                // found again by the same lookups.
                lineCount = 0;
                reader = GetLocalStreamReader(table, ref lineCount);

                while (!reader.EndOfStream)
                {
                    var thirdPassLine = reader.ReadLine();
                    var splitted = thirdPassLine.Split(';');

                    try
                    {
                        switch (splitted[0])
                        {
                            #region Inter

                            // Same interface lookup as the second pass. Here gl is not cleared,
                            // but nothing in this pass reads it.
                            case "I":
                                {
                                    ou = null;
                                    bt = null;
                                    Sens = null;
                                    audZone = null;
                                    lFrObj = null;
                                    var typ = Int32.Parse(splitted[1]);
                                    var nam = splitted[2];
                                    var cse = Int32.Parse(splitted[3]);
                                    var bus = Int32.Parse(splitted[4]);
                                    var add = Int32.Parse(splitted[5]);
                                    var interfaceNr = Int32.Parse(splitted[6]);

                                    var ba = new BusAdres(cse, bus, add);

                                    if (Interface.GetIOType(typ) == Interface.INPUT)
                                    {
                                        inputInterface = table.InputInterfaces[ba.GetHashCode()];
                                    }
                                    else if (Interface.GetIOType(typ) == Interface.OUTPUT)
                                    {
                                        inputInterface = table.ointerfaces[ba.GetHashCode()];
                                    }

                                    break;
                                }

                            #endregion Inter

                            #region Outp

                            // Same entry lookup as the second pass. The current function is
                            // cleared so that "o" lines go to the entry's object.
                            case "+":
                                lFrObj = null;
                                if (inputInterface == null)
                                {
                                    reader.Close();
                                    return null;
                                }

                                index = Int32.Parse(splitted[1]);
                                var type = Int32.Parse(splitted[2]);
                                var nbtOr = Int32.Parse(splitted[3]);
                                var descr = splitted[4];

                                switch ((Groups)type)
                                {
                                    case Groups.TTMOTOR:

                                        bt = null;
                                        Sens = null;
                                        audZone = null;
                                        ou = inputInterface.mMotors[index];
                                        break;

                                    case Groups.TTRELAY:
                                        bt = null;
                                        Sens = null;
                                        audZone = null;
                                        ou = inputInterface.mRelays[index];
                                        break;

                                    case Groups.TTDIMMER:
                                        bt = null;
                                        Sens = null;
                                        audZone = null;
                                        ou = inputInterface.mDimmers[index];
                                        break;

                                    case Groups.TTBUTTON:
                                        ou = null;
                                        Sens = null;
                                        audZone = null;
                                        bt = ((InputInterface)inputInterface).GetButtonAtIndex(index);
                                        break;

                                    // Same low-byte rule as the first pass, so the key matches the
                                    // number the zone was stored under.
                                    case Groups.TTAUDIOZONE:
                                        //Lookup the audiozone by nr37andnr50

                                        if ((((AVSoftInterface)inputInterface).OldAudioZoneStart != -1) &&
                                            (((AVSoftInterface)inputInterface).OldAudioZoneStart < 256) &&
                                            (nbtOr > 256))
                                            nbtOr &= 255;

                                        audZone =
                                            table.audiozones[TTAudioZone.GenerateLookUpKey((byte)inputInterface.Address.CentralUnit, nbtOr)];
                                        break;

                                    case Groups.TTAUDIOSOURCE:
                                    case Groups.TTOTHERDEVICE:
                                        break;

                                    case Groups.TTSENSOR:
                                        Sens =
                                            table.Sensors[(inputInterface.Address.CentralUnit << 12) | (nbtOr & 4095)];
                                        break;

                                    case Groups.TTDRYCONTACT:
                                        Sens = null;
                                        bt = ((InputInterface)inputInterface).GetButtonAtIndex(index);
                                        break;

                                    case Groups.TTREADER:
                                    case Groups.TTOUTPUT:
                                    case Groups.TTNONE:
                                    case Groups.TTLCD:
                                        break;

                                    default:
                                        reader.Close();
                                        return null;
                                }
                                break;

                            #endregion Outp

                            #region Func

                            case "F":
                                inputInterface = null;
                                bt = null;
                                ou = null;
                                Sens = null;
                                audZone = null;
                                var kind = Int32.Parse(splitted[1]);
                                var nbtn = Int32.Parse(splitted[2]);
                                // descr here is the variable declared in the "+" case, because all
                                // cases share one switch block.
                                descr = splitted[3];
                                lFrObj = table.GetFunctionWithNumber((Functions)kind, nbtn, true);
                                break;

                            #endregion Func

                            #region Line

                            // An option line goes to the first non-null target, in this order:
                            // current sensor, audio zone, function, then interface.
                            case "o":
                                if (Sens != null)
                                {
                                    // The field layout depends on the sensor type read in the
                                    // first pass. Types without a case ignore the line.
                                    switch (Sens.GetSensType())
                                    {
                                        case 1:
                                        case 12:
                                        case 105:
                                            // Fields 1 and 2 are two function codes. A slot whose
                                            // code is TEMP_INC or TEMP_DEC has its three loads set
                                            // to -1. Field 3 is cast to byte, so 300 becomes 44.
                                            // The maximum and minimum temperatures in fields 4 and
                                            // 5 are optional.
                                            Sens.SetFnc(0, Int32.Parse(splitted[1]));
                                            Sens.SetFnc(1, Int32.Parse(splitted[2]));
                                            for (var i = 0; i < 2; i++)
                                            {
                                                if (Sens.GetFnc(i) == (int)Groups.TEMP_INC || Sens.GetFnc(i) == (int)Groups.TEMP_DEC)
                                                {
                                                    Sens.SetLd1(i, -1);
                                                    Sens.SetLd2(i, -1);
                                                    Sens.SetLd3(i, -1);
                                                }
                                            }


                                            Sens.SetCompensationByte((byte)Int32.Parse(splitted[3]));
                                            if (splitted.Length > 4)
                                                Sens.SetSensMaxTemp(short.Parse(splitted[4]));
                                            if (splitted.Length > 5)
                                                Sens.SetSensMinTemp(short.Parse(splitted[5]));
                                            break;

                                        case 7:
                                        case 11:
                                        case 102:
                                        case 107:
                                            Sens.mSignalType = Int32.Parse(splitted[1]);
                                            Sens.mDecimals = Int32.Parse(splitted[2]);
                                            Sens.mUnit = splitted[3];
                                            // '.' is replaced by the current culture's decimal
                                            // separator, because Single.Parse uses the current
                                            // culture. "21.5" is then read as 21.5 on a system
                                            // that uses a comma.
                                            Sens.mMinimum = Single.Parse(splitted[4].Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));
                                            Sens.mMaximum = Single.Parse(splitted[5].Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));
                                            break;

                                        case 8:
                                        case 9:
                                            // Pulse count, decimals, unit, real-time unit, show
                                            // flag, real-time units per total unit and time base,
                                            // in fields 1 to 7.
                                            Sens.PulseCountPerTotalUnit = Int32.Parse(splitted[1]);
                                            Sens.mDecimals = Int32.Parse(splitted[2]);
                                            Sens.mUnit = splitted[3];
                                            Sens.mRTUnit = splitted[4];
                                            Sens.ShowRealTime = Boolean.Parse(splitted[5]);
                                            Sens.RTUnitsPerTotalUnit = Int32.Parse(splitted[6]);
                                            Sens.TimeBase = Int32.Parse(splitted[7]);
                                            break;

                                        case 6:
                                        case 104:
                                            // System number and external zone number.
                                            Sens.mSystemNr = Int32.Parse(splitted[1]);
                                            Sens.mExternalZoneNr = Int32.Parse(splitted[2]);
                                            break;

                                        case 101:
                                            // The speed count comes from field 2 when present.
                                            // Otherwise a T_Sense_Motion interface gets 2 and
                                            // other kinds keep their value.
                                            Sens.mExternalZoneNr = Int32.Parse(splitted[1]);

                                            if (splitted.Length > 2)
                                                Sens.SpeedCount = Int32.Parse(splitted[2]);
                                            else if (inputInterface.Kind == Interfaces.T_Sense_Motion)
                                            {
                                                Sens.SpeedCount = 2;
                                            }
                                            break;
                                    }
                                }
                                else if (audZone != null)
                                {
                                    //When source is a voicetable, we still need to calculate 37or50 nbt value without the offset
                                    //This is because NBT looks at 50 and then adds the 256 when it's > 256
                                    var srcCount = audZone.mInputs.Length;
                                    // With more than 3 × srcCount fields, inputs are read as
                                    // triples from field 1: number, flag, third value. Otherwise
                                    // they are read as pairs. With 4 inputs, 13 or more fields
                                    // means triples; 9 fields means pairs in fields 1-2, 3-4, 5-6
                                    // and 7-8.
                                    for (var j = 0; j < srcCount; j++)
                                    {
                                        //Als het een vierde waarde heeft gaat de reader er van uit dat het een ttaudiozone is
                                        //Van een voicetable of nieuwere versie van baseaudio.
                                        if (splitted.Length > (srcCount * 3))
                                            audZone.mInputs[j] =
                                                new TTAudZoneInput(Convert.ToInt32(splitted[1 + j * 3]),
                                                                   Boolean.Parse(splitted[2 + j * 3]),
                                                                   Convert.ToInt32(splitted[3 + j * 3]));
                                        else
                                        {
                                            // Pair form: the number comes first, then whether the
                                            // input is enabled.
                                            var nbn50 = int.Parse(splitted[1 + j * 2]);
                                            var bok = bool.Parse(splitted[1 + j * 2 + 1]);
                                            if (!bok)
                                            {
                                                // A disabled input gets number 0, flag false and -1
                                                // in place of a central unit.
                                                audZone.mInputs[j] = new TTAudZoneInput(0, false, -1);
                                            }
                                            else
                                            {
                                                //50 might be started at another offset
                                                if ((((AVSoftInterface)inputInterface).OldAudioSourceStart != -1) &&
                                                    (((AVSoftInterface)inputInterface).OldAudioSourceStart < 256) &&
                                                    (nbn50 >= 256))
                                                {
                                                    // Source numbers from 256 up are reduced to their low
                                                    // byte under the same old-start rule used for
                                                    // sources in pass one, so that they point at the
                                                    // stored sources.
                                                    nbn50 &= 255;
                                                }

                                                // An enabled input gets the number, possibly cut to
                                                // its low byte, and the interface's central unit.
                                                audZone.mInputs[j] =
                                                    new TTAudZoneInput(nbn50, true, inputInterface.Address.CentralUnit);
                                            }
                                        }
                                    }
                                }

                                else if (lFrObj != null)
                                {
                                    if (lFrObj.GetType() == typeof(TTLocalMood))
                                    {
                                        var tempMood = (TTLocalMood)lFrObj;
                                        tempMood.Room = Int32.Parse(splitted[1]);
                                        tempMood.Icon = Int32.Parse(splitted[2]);
                                        if (splitted.Length > 3)
                                        {
                                            // The delay array is replaced by a fresh one of ten
                                            // slots, filled from field 3 on. More than ten delay
                                            // values throws and leaves the slots already filled.
                                            tempMood.mDelay = new int[10];
                                            for (var j = 3; j < splitted.Length; j++)
                                            {
                                                tempMood.mDelay[j - 3] = Int32.Parse(splitted[j]);
                                            }
                                        }
                                    }
                                    else if (lFrObj.GetType() == typeof(TTGeneralMood))
                                    {
                                        var tempMood = (TTGeneralMood)lFrObj;
                                        tempMood.Room = Int32.Parse(splitted[1]);
                                        tempMood.Icon = Int32.Parse(splitted[2]);
                                    }
                                    else if (lFrObj.GetType() == typeof(TTTimedFnc))
                                    {
                                        ((TTTimedFnc)lFrObj).mDelay = Int32.Parse(splitted[1]);
                                    }
                                    else if (lFrObj.GetType() == typeof(TTCondition))
                                    {
                                        var tempFnc = (TTCondition)lFrObj;
                                        // The first half of the values after field 0 are logic
                                        // values and the second half are conditions. With 11
                                        // fields, count is 5: fields 1 to 5 are logic and 6 to 10
                                        // are conditions. With an even field count, the last field
                                        // is ignored.
                                        var count = (splitted.Length - 1) / 2;
                                        for (var j = 0; j < count; j++)
                                        {
                                            tempFnc.setLogic(j, Int32.Parse(splitted[j + 1]));
                                            tempFnc.SetCondition(j, Byte.Parse(splitted[j + 1 + count]));
                                        }
                                    }
                                    else if (lFrObj.GetType() == typeof(TTProcesFnc))
                                    {
                                        var tempFnc = (TTProcesFnc)lFrObj;
                                        tempFnc.SetSetting(0, Int32.Parse(splitted[1]));
                                        tempFnc.SetSetting(1, Int32.Parse(splitted[2]));
                                    }
                                    else if (lFrObj.GetType() == typeof(TTFlag))
                                    {
                                        var tempFnc = (TTFlag)lFrObj;
                                        tempFnc.Room = Int32.Parse(splitted[1]);
                                        tempFnc.Icon = Int32.Parse(splitted[2]);
                                    }
                                    else if (lFrObj.GetType() == typeof(TTMotorFnc))
                                    {
                                        ((TTMotorFnc)lFrObj).mRuntimeUp = Int32.Parse(splitted[1]);
                                        ((TTMotorFnc)lFrObj).mRuntimeDown = Int32.Parse(splitted[1]);
                                    }
                                    else if (lFrObj.GetType() == typeof(TTFanFnc))
                                    {
                                        var tempFnc = (TTFanFnc)lFrObj;
                                        // Field 1 is the setting and field 2 the delay.
                                        tempFnc.mSetting = Int32.Parse(splitted[1]);
                                        tempFnc.mDelay = Int32.Parse(splitted[2]);
                                    }
                                    else if (lFrObj.GetType() == typeof(TTMessage))
                                    {
                                        var tempFnc = (TTMessage)lFrObj;
                                        // Trailing spaces are removed from both texts.
                                        tempFnc.SetText1(splitted[1].TrimEnd(' '));
                                        // For types other than 2, fields 3 up to the
                                        // second-to-last are interface numbers, each added once,
                                        // and the last field is the beep count. With 7 fields,
                                        // fields 3, 4 and 5 are interfaces and field 6 gives the
                                        // beeps.
                                        if (tempFnc.mMessageType != 2)
                                        {
                                            tempFnc.SetText2(splitted[2].TrimEnd(' '));
                                            for (var fnc = 3; fnc < ((splitted.Length) - 1); fnc++)
                                            {
                                                if (!tempFnc.mInterfaces.ContainsKey(Int32.Parse(splitted[fnc])))
                                                    tempFnc.mInterfaces.Add(Int32.Parse(splitted[fnc]),
                                                                            new LcdInfo(Int32.Parse(splitted[fnc]), true));
                                            }
                                            tempFnc.SetBeeps(Int32.Parse(splitted[splitted.Length - 1]));
                                        }
                                        else
                                        {
                                            // For type 2, '#' in the second text becomes a line
                                            // break, and fields 3 onward are e-mail addresses;
                                            // empty fields are skipped.
                                            tempFnc.SetText2(splitted[2].TrimEnd(' ').Replace(@"#", "\r\n"));
                                            for (var fnc = 3; fnc < splitted.Length; fnc++)
                                                if (splitted[fnc] != "") tempFnc.mEMailAdressen.Add(splitted[fnc]);
                                        }
                                    }
                                }
                                else if (inputInterface != null)
                                {
                                    // An input interface parses its own option line, given the
                                    // whole raw line, the value 2 and the zone-number flag from
                                    // the first pass.
                                    if (Interface.GetIOType(inputInterface.GetKind()) == Interface.INPUT)
                                    {
                                        var newInterface = (InputInterface)inputInterface;
                                        newInterface.ProcesLineFromNbt(table, thirdPassLine, 2,
                                                                       changedAudioZoneLoad);
                                    }
                                    else if (inputInterface.Kind == Interfaces.BaseOuputDoubleLatch)
                                    {
                                        // Field 1 is a bit mask, with bit x setting the option of
                                        // dimmer x. 17 (binary 10001) turns on dimmers 0 and 4 and
                                        // turns off the rest.
                                        var logic = Int32.Parse(splitted[1]);
                                        for (var x = 0; x < 8; x++)
                                        {
                                            var result = false;
                                            if ((logic & (1 << x)) != 0)
                                                result = true;
                                            ((OutputInterface)inputInterface).mDimmers[x].Option = result;
                                        }

                                        // When dimmers 0 and 4 are both on, a companion output
                                        // interface of type 249 is created at the next autobus
                                        // address, with start indexes from GetNextOLatch. Each of
                                        // its eight relays takes the room, icon and name of the
                                        // dimmer at the same index. If an interface already exists
                                        // at that address, Add throws and an error is recorded.
                                        if (((OutputInterface)inputInterface).mDimmers[0].Option &&
                                            ((OutputInterface)inputInterface).mDimmers[4].Option)
                                        {
                                            var indexes = table.GetNextOLatch(249, inputInterface.Address.CentralUnit);
                                            var outbusadr = new BusAdres(inputInterface.Address.CentralUnit, inputInterface.Address.Autobus,
                                                                         inputInterface.Address.AutobusAddress + 1);

                                            var outinterface = new OutputInterface(inputInterface.Name, 249,
                                                                                     outbusadr,
                                                                                     indexes[0],
                                                                                     indexes[1],
                                                                                     indexes[2],
                                                                                     indexes[3]);
                                            table.ointerfaces.Add(outbusadr.GetHashCode(), outinterface);

                                            for (var x = 0; x < 8; x++)
                                            {
                                                var tmpSrc = inputInterface.mDimmers[x];
                                                var tmpRel = outinterface.mRelays[x];
                                                tmpRel.Room = tmpSrc.Room;
                                                tmpRel.Icon = tmpSrc.Icon;
                                                tmpRel.Name = tmpSrc.Name;
                                            }
                                        }
                                        else
                                        {
                                            // Otherwise the dimmer options are copied to the
                                            // relays of the interface already at the next address.
                                            // Any failure here, including no interface at that
                                            // address, is swallowed without recording an error.
                                            try
                                            {
                                                var outbusadr = new BusAdres(inputInterface.Address.CentralUnit, inputInterface.Address.Autobus,
                                                                         inputInterface.Address.AutobusAddress + 1);
                                                var outinterface =
                                                    table.ointerfaces[outbusadr.GetHashCode()];
                                                for (var x = 0; x < 8; x++)
                                                {
                                                    var tmpSrc = inputInterface.mDimmers[x];
                                                    var tmpRel = outinterface.mRelays[x];
                                                    tmpRel.Option = tmpSrc.Option;
                                                }
                                            }
                                            catch (Exception)
                                            { }
                                        }
                                    }
                                }
                                else
                                {
                                    // An option line with no current target records an error.
                                    hasError = true;
                                }
                                break;

                            #endregion Line

                            #region Sensor functions

                            // In this pass only sensor function sets are read; "-" lines for other
                            // targets were handled in the second pass.
                            case "-":
                                if (Sens != null)
                                {
                                    var fncSet = ReadTTFncSet(splitted, true);
                                    // ReadFncSet is given the table and its result is passed to
                                    // the sensor together with the tag in field 1.
                                    var sensorFncSet = ReadFncSet(splitted, false, table);
                                    try
                                    {
                                        Sens.ReadFncSetFromNbt(sensorFncSet, splitted[1], table);
                                    }
                                    catch (InvalidValueException)
                                    {
                                        // InvalidValueException from the sensor abandons the whole
                                        // read, while any other exception only records an error.
                                        reader.Close();
                                        return null;
                                    }
                                }
                                break;

                                #endregion Sensor functions
                        }
                    }
                    catch (Exception)
                    {
                        hasError = true;
                    }
                }

                reader.Close();

                // A file without a TTHIF line, as seen in the second pass, gives null even though
                // the table has been filled.
                if (!aTHIF)
                {
                    return null;
                }

                // Line errors do not fail the load: a modal message box built from resource text
                // is shown, and the table is still returned.
                if (hasError)
                    MessageBox.Show(
                        RsmText.GetString("msbText38"),
                        @"CYLADEX " + RsmPro.GetString("Domotic_System"));

                #endregion Third pass
            }
            catch (Exception)
            {
                // Exceptions outside the per-line handlers, such as opening or reading the file,
                // close any open reader and give null.
                if (reader != null) reader.Close();
                return null;
            }

            // Reached only after all three passes and the TTHIF check succeed.
            return table;
        }
    }
}
