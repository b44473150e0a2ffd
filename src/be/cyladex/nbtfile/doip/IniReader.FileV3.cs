/*
 * Turns the local.ini text into a populated DoipTable by reading the file from top to bottom three
 * times, each time through a new reader from GetLocalStreamReader. The first read builds objects
 * and stores them in the table's dictionaries under keys made from bus addresses, hashes or
 * function numbers. The second and third reads rebuild the same keys to find those objects again
 * and attach sets and options to them. A set of local context variables (inter, output, button,
 * sensor, audZones, audSource, fnc, dev) records which object later lines belong to, so line order
 * within the file matters. Each line runs in its own try block that logs and moves on, and any
 * failure outside those blocks returns null.
 */
#region

using System;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection.Emit;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using be.cyladex.irtable.irtable;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.Extensions;
using be.cyladex.nbtfile.doip.groups;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.doip.interfaces.audio;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.nbtfile.energy;
using be.cyladex.nbtfile.interfaces;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip;
using NBTTABLE;
using static be.cyladex.nbtfile.doip.TTMessage;

#endregion

namespace be.cyladex.nbtfile.doip
{
   public partial class IniReader : IPassWordRequester, ILogProvider, IDisposable
   {
      /// <summary>
      /// Rebuilds the table from local.ini in three passes over the same file. Pass 1 creates every
      /// interface, device and function and registers it in the table. Pass 2 links function sets
      /// ("-" lines) to the objects created in pass 1. Pass 3 applies option ("o"), voice-name
      /// ("v") and sensor function-set lines. A line that fails is logged and skipped, and the user
      /// sees one warning at the end. Returns null if the file never held a "TTHIF" line, if a
      /// device line has no parent interface in pass 2 or 3, if it has an unknown kind there, or if
      /// an outer failure occurs.
      /// </summary>
      public DoipTable ReadFileV3(DoipTable table, ICoolingSystemTypeService coolingSystemTypes,
         IHeatingSystemTypeService heatingSystemTypes)
      {
         // Declared outside the try so the outer catch can close whichever of the three readers is
         // open when a failure escapes the per-line handlers.
         StreamReader file = null;
         // Passed by reference to GetLocalStreamReader, so the first line number used in log
         // messages is whatever that call leaves here. It is set back to zero before each pass.
         var linecount = 0;
         // Any of the three per-line catch blocks can set this. It is read only once, after all
         // passes, to decide whether to show the summary dialog.
         var warning = false;
         // Holds a text description of the last interface or function line that was started. It is
         // not the failing line itself. A failing device or set line therefore reports the
         // interface or function it belongs to.
         var err = "";
         // Copied from err each time a line fails, so the dialog reports the context of the last
         // failure across all three passes.
         var lastAction = "";
         try
         {
            // Counts the one-second waits. The loop stops after 30 tries or as soon as the file
            // exists, whichever comes first.
            var tryt = 0;
            // Waits up to 30 seconds, one second per try, for local.ini to appear. After that it
            // goes on and lets the reader fail into the outer catch.
            while (!File.Exists(mDirName + "\\local.ini") && tryt < 30)
            {
               tryt++;
               Thread.Sleep(1000);
            }

            // Opens the reader for pass 1. Passes 2 and 3 make the same call again instead of
            // rewinding, so each pass starts from the position GetLocalStreamReader chooses.
            file = GetLocalStreamReader(table, ref linecount);
            // startPos is recorded but not read again in this method.
            var startPos = file.BaseStream.Position;

            // These are the parse context shared by all three loops. inter is the last interface;
            // output, button, sensor, audZones and audSource are the last device on it; fnc and
            // dev are the last function. A set or option line goes to the first of these that is
            // non-null, in the order each pass checks them.
            Interface inter = null;
            TTOutput output = null;
            TTButton button = null;
            TTGlobalVar glblvar = null;
            TTSensor sensor = null;
            TTAudioZone audZones = null;
            TTAudioSource audSource = null;
            // Typed as object because it can hold any of the many function classes. Pass 2 mostly
            // compares fnc.GetType() with an exact type, so a subclass matches only the branches
            // that use "is".
            object fnc = null;
            // Holds objects that implement INbtWritable. These parse their own fields through
            // InitFromNbt and, in later passes, their own extra lines through ProcesLineFromNbt.
            INbtWritable dev = null;

            // Pass 2 resets this flag and sets it again, and pass 3 never touches it. The final
            // check therefore uses what pass 2 saw.
            var isHif = false;
            // The channel of the last device line. Each "+" line overwrites it before the device
            // is stored or looked up.
            var chnlNr = 0;
            // Lines that the "G" case consumes with Peek and ReadLine never reach the top of this
            // loop.
            while (!file.EndOfStream)
            {
               var buffer = file.ReadLine();
               // Counts only the lines read at the top of the loop. After a "G" line with function
               // sets, pass 1 line numbers in the log are lower than the matching numbers in
               // passes 2 and 3.
               linecount++;

               // Pass 1 drops empty fields, so pars indices here can differ from passes 2 and 3
               // when a line has ";;". Those passes split without RemoveEmptyEntries.
               var pars = buffer.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
               
               // The context variables keep whatever values they had when a line throws. A failed
               // device line therefore leaves output, dev and fnc cleared, but the interface stays
               // current for the lines that follow.
               try
               {
                  // An empty line gives an empty pars array. pars[0] then throws, and the line is
                  // logged as a parse failure.
                  switch (pars[0])
                  {
                     // The marker can appear anywhere in the file. It does not change how the
                     // other lines are parsed in this pass.
                     case "TTHIF":
                        isHif = true;
                        break;

                     #region global data

                     // Global line. Fields 1 to 34 are required. Fields 35 and up are optional and
                     // are read only when the line is long enough.
                     case "G":
                        // A fresh object per "G" line. table.GlbVar is replaced only when the
                        // whole line, including its trailing function sets, parses without
                        // throwing.
                        glblvar = new TTGlobalVar();

                        //heating
                        var heatingvalue = 0;
                        // An unparsable or unknown heating value falls back to the service's
                        // default heating type. The default can be null if none is flagged.
                        int.TryParse(pars[1], out heatingvalue);
                        // The lookup compares each type's Value with the parsed number. TryParse
                        // leaves 0 on failure, so a bad field is looked up as 0 before the default
                        // fallback applies.
                        glblvar.verwarming = heatingSystemTypes.GetHeatingSystemTypes()
                           .FirstOrDefault(x => x.Value == heatingvalue);
                        // The fallback calls GetHeatingSystemTypes a second time instead of
                        // reusing the first result.
                        if (glblvar.verwarming == null)
                           glblvar.verwarming =
                              heatingSystemTypes.GetHeatingSystemTypes().FirstOrDefault(x => x.IsDefault);

                        //cooling
                        var coolingvalue = 0;
                        // Same lookup and fallback as for heating, applied to the cooling type
                        // service.
                        int.TryParse(pars[2], out coolingvalue);
                        glblvar.koeling = coolingSystemTypes.GetCoolingSystemTypes()
                           .FirstOrDefault(x => x.Value == coolingvalue);
                        if (glblvar.koeling == null)
                           glblvar.koeling = coolingSystemTypes.GetCoolingSystemTypes().FirstOrDefault(x => x.IsDefault);

                        // Deltas are stored in half units. For example, a stored 3 becomes 1.5.
                        glblvar.SetAnalogDelta((float) (Single.Parse(pars[3])/2));
                        glblvar.SetDeltaTemp((float) (Single.Parse(pars[4])/2));
                        // The frost temperature is stored with an offset of 80 in half units. For
                        // example, 90 becomes (90 - 80) / 2 = 5.
                        glblvar.SetVriesTemp((float) ((Single.Parse(pars[5]) - 80)/2));
                        // From here on every required field uses Parse. One malformed value, or a
                        // line shorter than 35 fields, throws and leaves table.GlbVar as it was.
                        glblvar.hysHum = Int32.Parse(pars[6]);
                        glblvar.hysLux = Int32.Parse(pars[7]);
                        glblvar.outpWait = Int32.Parse(pars[8]);
                        glblvar.dlaLong = Int32.Parse(pars[9]);
                        glblvar.fadeIn = Int32.Parse(pars[10]);
                        glblvar.fadeOut = Int32.Parse(pars[11]);
                        // Fields 12 to 18 fill workdays[0] to workdays[6] in order. For example,
                        // field 15 goes to workdays[3].
                        for (var i = 12; i <= 18; i++)
                        {
                           glblvar.workdays[i - 12] = Int32.Parse(pars[i]);
                        }
                        // Parsed as an integer even though it reads like a flag. Any integer text
                        // is accepted.
                        glblvar.autoZomertijd = Int32.Parse(pars[19]);
                        // Fields 20 to 25 are copied as text with no trimming. Empty values cannot
                        // appear here because pass 1 removes empty fields before indexing.
                        glblvar.nameKl = pars[20];
                        glblvar.nameIns = pars[21];
                        glblvar.adres1Kl = pars[22];
                        glblvar.adres2Kl = pars[23];
                        glblvar.adres1Ins = pars[24];
                        glblvar.adres2Ins = pars[25];
                        // Field 26 must hold at least six characters, each a single digit. Any
                        // other character throws and drops the whole global line.
                        glblvar.TeltoNummer[0] = Int32.Parse(pars[26].Substring(0, 1));
                        glblvar.TeltoNummer[1] = Int32.Parse(pars[26].Substring(1, 1));
                        glblvar.TeltoNummer[2] = Int32.Parse(pars[26].Substring(2, 1));
                        glblvar.TeltoNummer[3] = Int32.Parse(pars[26].Substring(3, 1));
                        glblvar.TeltoNummer[4] = Int32.Parse(pars[26].Substring(4, 1));
                        glblvar.TeltoNummer[5] = Int32.Parse(pars[26].Substring(5, 1));

                        // Written into the nested service object, which TTGlobalVar is expected to
                        // create itself.
                        glblvar.service.mNoactiondla = Int32.Parse(pars[27]);
                        // bool.Parse accepts only "True" or "False", ignoring case and surrounding
                        // whitespace. Text such as "1" or "yes" throws.
                        glblvar.PcTime = bool.Parse(pars[28]);
                        // The time zone text is passed on unchanged. How it is interpreted is
                        // decided by setTimeZone.
                        glblvar.setTimeZone(pars[29]);
                        glblvar.BlinkOnError = bool.Parse(pars[30]);

                        // SMTP server, port and sender fields. Only the port is parsed. The rest
                        // stay raw text.
                        glblvar.SmtpServer = pars[31];
                        glblvar.SmtpPort = Int32.Parse(pars[32]);
                        glblvar.EmailSenderAdres = pars[33];
                        glblvar.EmailSenderName = pars[34];

                        // Length 36 is the first length that holds index 35, so older files with
                        // 35 fields keep the default logging setting.
                        if (pars.Length >= 36)
                           glblvar.EnableLogging = bool.Parse(pars[35]);

                        // Each of these optional fields is read only when the line holds it.
                        if (pars.Length >= 37)
                        {
                           // The password reset and sun overrule flags are checked only inside
                           // this block, so they are read only when the protect flag is present
                           // too.
                           glblvar.mPwdProtect = bool.Parse(pars[36]);
                           if (pars.Length >= 38)
                              glblvar.mEnablePwdReset = bool.Parse(pars[37]);
                           if (pars.Length >= 39)
                              glblvar.EnableSunFunctionOverrule = bool.Parse(pars[38]);
                        }

                        // Unlike the optional fields above, this one is reset to false when absent
                        // instead of keeping the TTGlobalVar default.
                        if (pars.Length >= 40)
                           glblvar.AutoTempZoneON = bool.Parse(pars[39]);
                        else
                           glblvar.AutoTempZoneON = false;

                        // Global function sets follow directly as "-" lines and are consumed here.
                        // Pass 1's main loop never sees them, and linecount does not count them.
                        while ((file.Peek()) == '-')
                        {
                           // Split without RemoveEmptyEntries, so fields in these sets keep their
                           // positions even when some are empty.
                           var pars1 = file.ReadLine().Split(';');
                           // An "s" set becomes the service alarm. Any other set becomes the
                           // output start set, and the last one wins.
                           if (pars1[1].Equals("s")) glblvar.service.mAlarm = ReadTTFncSet(pars1, true);
                           else
                           {
                              // Every set that is not tagged "s" overwrites outpStart, so with
                              // several such lines only the last one is kept.
                              glblvar.outpStart = ReadTTFncSet(pars1, true);
                           }
                        }
                        // Other record types read table.GlbVar. They fail until the "G" line has
                        // been processed.
                        table.GlbVar = glblvar;
                        // Assigned after the trailing sets are consumed, so a failure in one of
                        // those sets also keeps the new global data out of the table.
                        break;

                     #endregion

                     #region Sensors

                     // Sensor heating and cooling overrides. They apply only while a sensor line
                     // was the last device read.
                     case "c":
                        // Field 1 picks the override: "h" for heating and "k" for cooling. Any
                        // other tag is accepted and ignored.
                        var lineidentifier = pars[1];
                        // Without a current sensor the line is dropped silently. An interface,
                        // function or non-sensor device line in between resets the sensor to null.
                        if (sensor != null)
                        {
                           switch (lineidentifier)
                           {
                              //heating system type
                              case "h":
                                 // The flag is set before the type lookup. If the lookup throws,
                                 // the flag keeps the new value and the type keeps the old one.
                                 sensor.UseDefaultHeatingType = bool.Parse(pars[2]);
                                 var heatingTypeValue = int.Parse(pars[3]);
                                 // First throws when the stored type value is unknown. The
                                 // override line is then logged and skipped.
                                 sensor.HeatingSystemType = heatingSystemTypes.GetHeatingSystemTypes()
                                    .First(x => x.Value == heatingTypeValue);
                                 break;
                              //cooling system type
                              case "k":
                                 // Same layout as the heating line: field 2 is the default flag
                                 // and field 3 the type value.
                                 sensor.UseDeafultCoolingType = bool.Parse(pars[2]);
                                 var coolingTypeValue = int.Parse(pars[3]);
                                 sensor.CoolingSystemType = coolingSystemTypes.GetCoolingSystemTypes()
                                    .First(x => x.Value == coolingTypeValue);
                                 break;
                           }
                        }
                        // Both sub-cases and the no-sensor case end here. A "c" line never changes
                        // any other context.
                        break;

                     #endregion

                     #region mColors

                     // The switch is case-sensitive: "C" is a colour line, while "c" is a sensor
                     // override.
                     case "C":
                        // The colour with index 0 starts a new palette. Lines with other indices
                        // are appended in file order.
                        if (int.Parse(pars[1]) == 0) table.GlbVar.mColors.Clear();
                        // Color.FromArgb with three ints gives an opaque colour. Each part must be
                        // between 0 and 255, or the call throws and the colour is skipped.
                        var col = Color.FromArgb(int.Parse(pars[2]), int.Parse(pars[3]), int.Parse(pars[4]));
                        // Appended in file order, so the palette index of a colour is its position
                        // after the last index-0 line, not the number in field 1.
                        table.GlbVar.mColors.Add(col);
                        break;

                     #endregion

                     #region CtcTimes

                     // Writes straight into table.GlbVar, so a "D" line before the first good "G"
                     // line fails and is logged.
                     case "D":
                        // Both times are stored as seconds since midnight.
                        table.GlbVar.CtcStartTime = TimeSpan.FromSeconds(int.Parse(pars[1]));
                        table.GlbVar.CtcStopTime = TimeSpan.FromSeconds(int.Parse(pars[2]));
                        break;

                     #endregion

                     #region interface

                     // An interface line starts a new context. Every child reference is cleared so
                     // that following lines attach only to this interface.
                     case "I":
                        output = null;
                        button = null;
                        sensor = null;
                        audZones = null;
                        audSource = null;
                        dev = null;
                        fnc = null;

                        // The kind decides input or output through Interface.GetIOType and is
                        // passed to the constructors, which can pick the concrete subclass.
                        var kind = int.Parse(pars[1]);
                        var interFaceName = pars[2];
                        var autobusAddress = int.Parse(pars[3]);
                        var autobus = int.Parse(pars[4]);
                        var centralUnit = int.Parse(pars[5]);
                        // Set before any start field is parsed, so a failure in the start fields
                        // is reported under this interface's name.
                        err = "reading Interface " + interFaceName + " " + autobus + "/" +
                              centralUnit;

                        // Starts that are not present in the line stay at 0. Interfaces from short
                        // lines therefore begin their channel numbering at load 0.
                        var relStart = 0;
                        var dimStart = 0;
                        var otherStart = 0;
                        var inputStart = 0;
                        var latchStart = 0;
                        var butStart = 0;
                        var secStart = 0;
                        var senStart = 0;
                        var acStart = 0;
                        // -1 marks "not present" for counter, TC start and dim count, unlike the
                        // other starts, which default to 0.
                        var counterStart = -1;
                        // Used by pass 1 TW lines: a DALI TC dimmer fills in the start only while
                        // it is still -1.
                        var tcStart = -1;
                        // Stays -1 when field 17 is absent, and initDimCount is then not called.
                        var dimCount = -1;

                        // Files with more than 6 fields must carry all the start fields up to
                        // index 13.
                        if (pars.Length > 6)
                        {
                           // Index 6 to 13 are read together. A line with between 7 and 13 fields
                           // throws here and the interface is never created.
                           relStart = Int32.Parse(pars[6]);
                           dimStart = Int32.Parse(pars[7]);
                           otherStart = Int32.Parse(pars[8]);
                           inputStart = Int32.Parse(pars[9]);
                           butStart = Int32.Parse(pars[10]);
                           latchStart = Int32.Parse(pars[11]);
                           secStart = Int32.Parse(pars[12]);
                           acStart = Int32.Parse(pars[13]);
                        }

                        // With 15 or more fields, index 14 holds the sensor start of an output
                        // interface.
                        if (pars.Length >= 15)
                           senStart = Int32.Parse(pars[14]);
                        // The TC start at index 16 is read only when the line holds it.
                        if (pars.Length >= 16)
                        {
                           // Length 16 is the first that holds index 15. A 16-field line sets the
                           // counter start and leaves the TC start at -1.
                           counterStart = Int32.Parse(pars[15]);
                           if (pars.Length >= 17)
                              tcStart = Int32.Parse(pars[16]);
                        }

                        // The dim count is independent of the TC block above and is read whenever
                        // index 17 exists.
                        if (pars.Length >= 18)
                           dimCount = Int32.Parse(pars[17]);

                        // Constructed as (address, autobus, central). Passes 2 and 3 build it with
                        // the same argument order so that GetHashCode yields the same dictionary
                        // key.
                        var bus = new BusAdres(autobusAddress, autobus, centralUnit);

                        // A kind that is neither input nor output creates nothing. No interface is
                        // registered for it.
                        if (Interface.GetIOType(kind) == Interface.INPUT)
                        {
                           // Only input-side starts are given here. The relay, dim, other, sensor,
                           // counter and TC starts are used only for output interfaces.
                           inter = InputInterface.CreateInputInterface(interFaceName, kind, bus, inputStart, butStart,
                              latchStart, secStart, acStart);
                           // Interfaces are keyed by the bus address hash. A duplicate address
                           // throws, so the interface is not registered.
                           table.InputInterfaces.Add(bus.GetHashCode(), (InputInterface) inter);
                        }
                        else if (Interface.GetIOType(kind) == Interface.OUTPUT)
                        {
                           // Output interfaces receive the relay, dim, other, sensor, counter and
                           // TC starts, which later device lines add to their channel numbers.
                           inter = new OutputInterface(interFaceName, kind, bus, relStart, dimStart, otherStart,
                              senStart, counterStart, tcStart);
                           // Keyed like input interfaces, by the bus address hash, but in a
                           // separate dictionary, so an input and an output interface at the same
                           // address do not collide.
                           table.ointerfaces.Add(bus.GetHashCode(), (OutputInterface) inter);
                           // The "as" cast cannot fail here because inter was just created as an
                           // OutputInterface.
                           if (dimCount != -1) (inter as OutputInterface).initDimCount(dimCount);
                        }

                        // Per-interface state set up here (starts, dim count, dictionaries) is
                        // what the following "+" lines index into.
                        break;

                     #endregion

                     #region Device

                     // Device line. It belongs to the last interface line read. Without a current
                     // interface it fails.
                     case "+":
                        // Cleared before the interface check, so a rejected device line also ends
                        // the previous device's context.
                        fnc = null;
                        dev = null;
                        output = null;
                        // Reached when a "+" line follows an "F" line or comes before any "I"
                        // line. The plain exception is logged with an empty message.
                        if (inter == null)
                        {
                           throw new Exception();
                        }
                        // Fields 1 to 4 are common to every device kind: channel, kind, load
                        // number and name. Later fields depend on the kind.
                        chnlNr = int.Parse(pars[1]);
                        kind = int.Parse(pars[2]);
                        var loadNr = int.Parse(pars[3]);
                        interFaceName = pars[4];

                        // The kind in the device line, not the interface kind, decides which
                        // branch parses the remaining fields.
                        switch ((Interfaces) kind)
                        {
                           case Interfaces.INTERFACE_MOTOR:

                              // The motor class is chosen from the owning interface's kind. The
                              // device line's own kind only routes to this branch.
                              dev = TTMotor.CreateMotor((Interfaces) inter.GetKind());
                              // Motors parse their own fields from the raw line, starting at field
                              // 3.
                              dev.InitFromNbt(buffer, 3);
                              ((TTMotor) dev).Centrale = (byte) inter.Address.CentralUnit;
                              // Motors clear the other device contexts, but dev keeps the motor
                              // for this pass.
                              button = null;
                              audZones = null;
                              audSource = null;
                              sensor = null;
                              // A motor named "<NOT USED>" is parsed but not attached to the
                              // interface.
                              if (!interFaceName.Equals("<NOT USED>"))
                              {
                                 // A later motor on the same channel replaces an earlier one
                                 // rather than throwing a duplicate-key error.
                                 if (inter.mMotors.ContainsKey(chnlNr)) inter.mMotors[chnlNr] = (TTMotor) dev;
                                 else
                                    inter.mMotors.Add(chnlNr, (TTMotor) dev);
                              }
                              // A "<NOT USED>" motor is still left in dev, even though it is not
                              // stored on the interface.
                              break;

                           // Relay lines carry load high, load low and fixed load in fields 5 to
                           // 7, before the optional permanent-on flag.
                           case Interfaces.INTERFACE_RELAY:
                              // Relay load numbers are derived from the interface's relay start
                              // plus the channel. For example, start 16 and channel 3 give load
                              // 19.
                              var loadHi = int.Parse(pars[5]);
                              // loadHi and loadLo are passed straight to the relay. Only the
                              // channel-based load number is computed here.
                              var loadLo = int.Parse(pars[6]);
                              // The fixed load flag comes from field 7 as an int. The dimmer
                              // branch reads the same value from field 8.
                              var fixLoad = int.Parse(pars[7]);
                              audZones = null;
                              audSource = null;
                              button = null;
                              sensor = null;
                              // The permanent-on field at index 8 is read for the kinds whose
                              // relays carry the option (TDS13611, TDS13522, TDS13530).
                              if (inter.GetKind() == (int) Interfaces.INTERFACE_RELAY_ON_DIM_OUTPUT ||
                                  inter.Kind == Interfaces.TDS13522 || inter.Kind == Interfaces.TDS13530)
                              {
                                 // For these three interface kinds field 8 is required, and a
                                 // short line throws and leaves the channel unset.
                                 var isPermanentOn = bool.Parse(pars[8]);
                                 // The central unit is narrowed to a byte, and the load is relay
                                 // start plus channel narrowed to a short.
                                 output = new TTRelay(interFaceName, loadHi, loadLo, (byte) inter.Address.CentralUnit,
                                    (short) (inter.mRelStart + chnlNr), fixLoad, isPermanentOn);
                              }
                              else
                                 output = new TTRelay(interFaceName, loadHi, loadLo, (byte) inter.Address.CentralUnit,
                                    (short) (inter.mRelStart + chnlNr), fixLoad);
                              // The "<NOT USED>" placeholder is stored as an empty name.
                              if (output.Name.Equals("<NOT USED>")) output.Name = "";
                              // Overwrites whatever relay the interface already held for this
                              // channel. The field 3 load number is not used for relays.
                              inter.mRelays[chnlNr] = (TTRelay) output;
                              break;

                           // Dimmer lines have the dimmer type in field 5, so their load fields
                           // sit one position later than those of relays.
                           case Interfaces.INTERFACE_DIMMER:
                              // The dimmer type is passed as the last constructor argument in
                              // every branch below.
                              var dimmerType = int.Parse(pars[5]);
                              loadHi = int.Parse(pars[6]);
                              loadLo = int.Parse(pars[7]);
                              fixLoad = int.Parse(pars[8]);
                              audZones = null;
                              audSource = null;
                              button = null;
                              sensor = null;
                              // Temperature dimmer interfaces use the power FET dimmer class and
                              // need fields 9 to 12 (lamp, edge and curve) to be present.
                              if (inter.GetKind() == (int) Interfaces.INTERFACE_TEMP_DIMMER_INPUT ||
                                  inter.GetKind() == (int) Interfaces.INTERFACE_TEMP_DIMMER_OUTPUT)
                              {
                                 // All four fields are parsed before the curve check, so an
                                 // unparsable curve value fails the line even when the curve id is
                                 // 0.
                                 var lampTypeId = int.Parse(pars[9]);
                                 var edgeType = int.Parse(pars[10]);
                                 var curveTypeId = int.Parse(pars[11]);
                                 var curveTypeValue = int.Parse(pars[12]);
                                 // A curve type id of 0 or less means no curve, so CurveType stays
                                 // at its default.
                                 if (curveTypeId > 0)
                                 {
                                    // Both branches build the same dimmer. The only difference is
                                    // whether CurveType is assigned.
                                    var pfetDimmer =
                                       new TTPowerFetDimmer(interFaceName, loadHi, loadLo, (byte) inter.Address.CentralUnit,
                                          (short) (inter.mDimStart + chnlNr), fixLoad, true, dimmerType);
                                    pfetDimmer.LampTypeId = lampTypeId;
                                    pfetDimmer.EdgeType = (EdgeType) edgeType;
                                    pfetDimmer.CurveType = new CurveType
                                    {
                                       Id = curveTypeId,
                                       Value = curveTypeValue
                                    };
                                    output = pfetDimmer;
                                 }
                                 else
                                 {
                                    // Reached for a curve id of 0 or below. Lamp type and edge
                                    // type are still applied.
                                    var pfetDimmer =
                                       new TTPowerFetDimmer(interFaceName, loadHi, loadLo, (byte) inter.Address.CentralUnit,
                                          (short) (inter.mDimStart + chnlNr), fixLoad, true, dimmerType);
                                    pfetDimmer.LampTypeId = lampTypeId;
                                    pfetDimmer.EdgeType = (EdgeType) edgeType;
                                    output = pfetDimmer;
                                 }
                              }
                              else if (inter.GetKind() == (int) Interfaces.INTERFACE_RELAY_ON_DIM_OUTPUT)
                              {
                                 // Field 9 is required for this interface kind. The same flag sits
                                 // at field 8 in relay lines.
                                 var isPermanentOn = bool.Parse(pars[9]);
                                 output = new TTDimmer(interFaceName, loadHi, loadLo, (byte) inter.Address.CentralUnit,
                                    (short) (inter.mDimStart + chnlNr),
                                    fixLoad, isPermanentOn, dimmerType);
                              }
                              else if (inter.GetKind() == (int) Interfaces.INTERFACE_MONO_TC_INPUT)
                              {
                                 // Both colour flags default to false, so older lines without
                                 // fields 9 and 10 create a plain dimmer.
                                 var isRgb = false;
                                 var isTw = false;

                                 // pars.Length > 9 means index 9 exists, which keeps shorter lines
                                 // valid.
                                 if (pars.Length > 9)
                                    isRgb = bool.Parse(pars[9]);

                                 if (pars.Length > 10)
                                    isTw = bool.Parse(pars[10]);

                                 // The constructor's true argument is passed in every branch
                                 // except the permanent-on one, which passes the parsed flag
                                 // instead.
                                 var dimmer = new TTDimmer(interFaceName, loadHi, loadLo, (byte) inter.Address.CentralUnit,
                                    (short) (inter.mDimStart + chnlNr), fixLoad, true, dimmerType);
                                 dimmer.SupportRgb = isRgb;
                                 dimmer.SupportTunableWhite = isTw;

                                 output = dimmer;

                              }
                              else
                                 output = new TTDimmer(interFaceName, loadHi, loadLo, (byte) inter.Address.CentralUnit,
                                    (short) (inter.mDimStart + chnlNr), fixLoad, true, dimmerType);
                              // Same placeholder handling as relays: the name is cleared, but the
                              // dimmer is still stored on its channel.
                              if (output.Name.Equals("<NOT USED>")) output.Name = "";
                              // The cast requires every branch above to produce a TTDimmer or a
                              // subclass of it.
                              inter.mDimmers[chnlNr] = (TTDimmer) output;
                              break;

                           // Button lines update a button the interface already owns. They do not
                           // create one.
                           case Interfaces.INTERFACE_BUTTON:
#pragma warning disable 168
                              // All four flags must parse even when the Aurus override below
                              // ignores add and adr.
                              var add = bool.Parse(pars[5]);
                              var adr = bool.Parse(pars[6]);
                              // indial becomes IsBistable and invert becomes Invert on the button.
                              var indial = bool.Parse(pars[7]);
                              // All four flags are parsed before anything is changed, so one bad
                              // flag leaves the button untouched.
                              var invert = bool.Parse(pars[8]);
#pragma warning restore 168
                              // Aurus panel buttons are always enabled and remotely addressable,
                              // whatever the file says.
                              if (inter.Kind == Interfaces.INTERFACE_PANEL_AURUS)
                              {
                                 add = true;
                                 adr = true;
                              }

                              // Fields 9 and 10 hold the top and bottom engravings, in that order.
                              var eng1 = pars[9];
                              var eng2 = pars[10];
                              // Only the button context is kept after this line. A skipped or
                              // absent button leaves button null.
                              output = null;
                              sensor = null;
                              audZones = null;
                              audSource = null;
                              // On Aurus OLED interfaces, channels 32 and up are skipped.
                              if (chnlNr < 32 || !(inter is AURUS_OLED_Interface))
                              {
                                 // GetButtonAtIndex returns the button for this channel, or null,
                                 // in which case the line changes nothing.
                                 button = ((InputInterface) inter).GetButtonAtIndex(chnlNr);
                                 // The line's name field becomes the button's Comment, not its
                                 // name.
                                 if (button != null)
                                 {
                                    // Each property is copied from the parsed fields, including
                                    // the overridden add and adr values for the special panel
                                    // kind.
                                    button.Comment = interFaceName;
                                    button.EngravingBottom = eng2;
                                    button.EngravingTop = eng1;
                                    button.EnableRemote = adr;
                                    button.EnableButton = add;
                                    button.Invert = invert;
                                    button.IsBistable = indial;
                                 }
                              }
                              break;

                           // An audio zone line creates a TTAudioZone and registers it in the
                           // table, on the interface and, for serial kinds, on a serial device.
                           case Interfaces.INTERFACE_AUDIO_SOFT:

                              // Zone lines keep only the audZones context, and only for the serial
                              // kinds below.
                              output = null;
                              button = null;
                              sensor = null;

                              // Fields 5 and 6 are the zone's default preset and source. They are
                              // passed to the constructor unchanged.
                              var preset = int.Parse(pars[5]);
                              var source = int.Parse(pars[6]);
                              // Stays 0 unless the load is folded below. The room re-pointing step
                              // runs only when it is above 0.
                              var oldNr = 0;
                              // Both soft interface types apply the same folding rule, each
                              // reading its own OldAudioZoneStart.
                              if (inter is AVSoftInterface)
                              {
                                 // Zone loads above 256 from interfaces whose old zone start is
                                 // below 256 are folded into one byte. For example, 300 & 255 =
                                 // 44. Rooms that pointed at the old number are re-pointed below.
                                 if (((AVSoftInterface) inter).OldAudioZoneStart != -1 &&
                                     ((AVSoftInterface) inter).OldAudioZoneStart < 256 &&
                                     loadNr > 256)
                                 {
                                    // The unfolded number is kept so rooms that still refer to it
                                    // can be found.
                                    oldNr = loadNr;
                                    loadNr &= 255;
                                    // This flag is passed to input interfaces in pass 3 so they
                                    // can remap their own references.
                                    changedAudioZoneLoad = true;
                                 }
                              }
                              else if (inter is IRSoftInterface)
                              {
                                 // Same test and fold as for the AV interface, using the IR
                                 // interface's own old start.
                                 if (((IRSoftInterface) inter).OldAudioZoneStart != -1 &&
                                     ((IRSoftInterface) inter).OldAudioZoneStart < 256 &&
                                     loadNr > 256)
                                 {
                                    oldNr = loadNr;
                                    loadNr &= 255;
                                    changedAudioZoneLoad = true;
                                 }
                              }

                              // The zone's central unit comes from the interface, not from the
                              // line.
                              var audioZone = new TTAudioZone(preset, source, interFaceName, inter.Address.CentralUnit,
                                 (short) loadNr);
                              // Only rooms already present in table.rooms when this line is read
                              // are updated.
                              if (oldNr > 0)
                              {
                                 // Matches rooms whose stored zone equals the old number, for
                                 // example 300, before folding.
                                 var rooms =
                                    (from r in table.rooms select r.Value)
                                       .Where(x => x.GetAudioZone() == oldNr);
                                 // Those rooms get the new zone's hash, which from now on is the
                                 // key under which the zone is stored.
                                 foreach (var room in rooms) room.SetAudioZone(audioZone.GetHashCode());
                              }
                              // Zones are keyed by their hash. Pass 2 and 3 find them again with
                              // GenerateLookUpKey(central, load), so the two must agree.
                              table.audiozones.Add(audioZone.GetHashCode(), audioZone);
                              // Serial kinds also record the zone on a serial output device. Every
                              // other kind only maps the zone to its channel.
                              switch (inter.Kind)
                              {
                                 case Interfaces.INTERFACE_IRCONTROLLER_ANALOG:
                                 case Interfaces.INTERFACE_IRCONTROLLER:
                                 case Interfaces.INTERFACE_AUDIO_WIRELESS_RECEIVER:
                                 case Interfaces.TDS14041AV:
                                 case Interfaces.TDS15240IP:
                                 case Interfaces.IR_COOKIE_AV:
                                    // These kinds are cast to InputInterface without a check. A
                                    // different class throws and the zone stays registered only in
                                    // the table.
                                    var InterSender = (InputInterface) inter;
                                    // mAudZones maps the zone hash to its channel. A second zone
                                    // with the same hash on this interface throws.
                                    InterSender.mAudZones.Add(audioZone.GetHashCode(), chnlNr);
                                    // The serial table is created the first time it is needed and
                                    // built from the interface kind.
                                    if (InterSender.mIRtable == null)
                                       InterSender.mIRtable = new SerialTable(InterSender.GetKind());
                                    // Field 9 selects the serial output. A device with matching
                                    // brand and type (fields 7 and 8) is reused, otherwise one is
                                    // added.
                                    var serialOutput = InterSender.mIRtable.mOutputs[int.Parse(pars[9])];
                                    // A null result after the search means no device on that
                                    // output has the same brand and type.
                                    TTSerialDevice serialDevice = null;
                                    foreach (var d in serialOutput.mDevices)
                                    {
                                       if (d.mBrand.Equals(pars[7]) && d.mType.Equals(pars[8]))
                                       {
                                          serialDevice = d;
                                          break;
                                       }
                                    }
                                    // New devices are appended to the output's list, so later zone
                                    // lines with the same brand and type reuse them.
                                    if (serialDevice == null)
                                    {
                                       serialDevice = new TTSerialDevice();
                                       serialDevice.mBrand = pars[7];
                                       serialDevice.mType = pars[8];
                                       serialOutput.mDevices.Add(serialDevice);
                                    }
                                    // One serial device can collect several zones.
                                    serialDevice.mZones.Add(audioZone.GetHashCode());
                                    // Only this branch sets the zone context. For the default
                                    // kinds it stays null after the line.
                                    audZones = audioZone;
                                    break;

                                 // The default path casts to InputInterface too, so a zone on an
                                 // output interface throws after the zone has been added to
                                 // table.audiozones.
                                 default:
                                    ((InputInterface) inter).mAudZones.Add(audioZone.GetHashCode(),
                                       chnlNr);
                                    break;
                              }
                              break;

                           // Audio source lines require an AV soft interface and register the
                           // source in the table, on the interface and on a serial device.
                           case Interfaces.INTERFACE_AUDIO_SOFT_AUDIO_SOURCES:

                              output = null;
                              button = null;
                              sensor = null;
                              audZones = null;

                              {
                                 // Cast without a type check. A non-AV interface throws, and the
                                 // line is logged.
                                 var avInterface = (AVSoftInterface) inter;
                                 // Sources are folded whatever their number, as long as the old
                                 // start is set and below 256. A load of 300 becomes 44, while a
                                 // load of 100 stays 100.
                                 if (avInterface.OldAudioSourceStart != -1 &&
                                     avInterface.OldAudioSourceStart < 256)
                                    loadNr &= 255;
                                 // Fields 5 and 6 are brand and type, fields 8 and 9 two flags and
                                 // field 10 a number. Field 7 is read separately as the serial
                                 // output index.
                                 audSource = new TTAudioSource(interFaceName, loadNr, inter.Address.CentralUnit,
                                    bool.Parse(pars[8]),
                                    bool.Parse(pars[9]), int.Parse(pars[10]), pars[5], pars[6]);

                                 // Maps the source hash to its channel on the interface. A
                                 // duplicate hash throws.
                                 avInterface.mAudSources.Add(audSource.GetHashCode(), chnlNr);
                                 // Pass 2 and 3 find the source again through
                                 // TTAudioSource.GenerateLookUpKey with the folded load and the
                                 // central unit.
                                 table.Audsources.Add(audSource.GetHashCode(), audSource);
                                 // Created once per interface, like the zone serial table.
                                 if (avInterface.mIRtable == null) avInterface.mIRtable = new SerialTable(avInterface.GetKind());
                                 // The serial output index comes from field 7, so it sits before
                                 // the flag fields.
                                 var serialOutput = avInterface.mIRtable.mOutputs[int.Parse(pars[7])];
                                 // Stays null when no device on the output has the same brand and
                                 // type.
                                 TTSerialDevice serialDevice = null;
                                 foreach (var d in serialOutput.mDevices)
                                 {
                                    if (d.mBrand.Equals(pars[5]) && d.mType.Equals(pars[6]))
                                    {
                                       serialDevice = d;
                                       break;
                                    }
                                 }
                                 // A placeholder "uncontrolled source" device is never reused.
                                 // Each such source gets its own serial device entry.
                                 if (serialDevice == null || (serialDevice.mBrand == "CYLADEX" &&
                                                              serialDevice.mType == "Uncontrolled source"))
                                 {
                                    // New device entry for this source, which either has a new
                                    // brand and type or is the placeholder kind that is never
                                    // shared.
                                    serialDevice = new TTSerialDevice();
                                    serialDevice.mBrand = pars[5];
                                    serialDevice.mType = pars[6];
                                    serialOutput.mDevices.Add(serialDevice);
                                 }
                                 serialDevice.mSources.Add(audSource.GetHashCode());
                                 break;
                              }

                           // Other devices follow the same pattern as sources, but only one other
                           // device is stored per serial device.
                           case Interfaces.INTERFACE_AUDIO_SOFT_AUDIO_OTHER:

                              output = null;
                              button = null;
                              sensor = null;
                              audZones = null;
                              audSource = null;
                              // Any failure for an "other" device is swallowed without logging or
                              // a warning.
                              try
                              {
                                 // A non-AV interface throws here. The catch below drops the line
                                 // without any log entry.
                                 var avInterface = (AVSoftInterface) inter;
                                 // Unlike sources, other devices are folded only at 256 and above.
                                 if (avInterface.OldAudioOtherStart != -1 &&
                                     avInterface.OldAudioOtherStart < 256 &&
                                     loadNr >= 256)
                                 {
                                    loadNr &= 255;
                                 }

                                 // The other device is keyed by its hash in both the interface and
                                 // the table.
                                 var otherDevice = new TTOtherDevice(interFaceName, loadNr, inter.Address.CentralUnit);
                                 avInterface = (AVSoftInterface) inter;
                                 // An exception here leaves the device out of the table, and it is
                                 // not logged.
                                 avInterface.mOtherDevs.Add(otherDevice.GetHashCode(), chnlNr);
                                 // Registered in table.otherdevices after the interface map, so a
                                 // failure at this point leaves the interface entry in place.
                                 table.otherdevices.Add(otherDevice.GetHashCode(), otherDevice);
                                 if (avInterface.mIRtable == null) avInterface.mIRtable = new SerialTable(avInterface.GetKind());
                                 // Field 7 again picks the serial output.
                                 var serialOutput = avInterface.mIRtable.mOutputs[int.Parse(pars[7])];
                                 TTSerialDevice serialDevice = null;
                                 foreach (var d in serialOutput.mDevices)
                                 {
                                    if (d.mBrand.Equals(pars[5]) && d.mType.Equals(pars[6]))
                                    {
                                       serialDevice = d;
                                       break;
                                    }
                                 }
                                 if (serialDevice == null)
                                 {
                                    serialDevice = new TTSerialDevice();
                                    serialDevice.mBrand = pars[5];
                                    serialDevice.mType = pars[6];
                                    serialOutput.mDevices.Add(serialDevice);
                                 }
                                 // A later other device on the same serial device overwrites this
                                 // reference.
                                 serialDevice.mOtherDevice = otherDevice.GetHashCode();
                              }
                              catch (Exception)
                              {
                              }
                              break;

                           // Sensor lines create the sensor, seed its climate types from the
                           // global data and attach it to the interface channel.
                           case Interfaces.INTERFACE_SENSOR:
                              // The sensor type from field 5 decides how pass 3 reads the sensor's
                              // "o" lines.
                              var sensType = int.Parse(pars[5]);
                              // Only the low 12 bits of the load are kept. Passes 2 and 3 find the
                              // sensor with (central << 12) | (load & 0xFFF).
                              sensor = new TTSensor(interFaceName, inter.Address.CentralUnit, (short) (loadNr & 0xFFF));
                              // The type is set right after construction, before the hash key is
                              // taken.
                              sensor.SetType(sensType);
                              // New sensors start with the global heating and cooling types. A
                              // later "c" line can override them. glblvar is null if no "G" line
                              // came first.
                              sensor.CoolingSystemType = glblvar.koeling;
                              // Both default flags start true, so a sensor without "c" lines
                              // follows the global types.
                              sensor.UseDeafultCoolingType = true;
                              sensor.HeatingSystemType = glblvar.verwarming;
                              sensor.UseDefaultHeatingType = true;
                              // For example, central 3 and load 5 give the lookup key 3 << 12 | 5
                              // = 12293 in later passes.
                              var key = sensor.GetHashCode();
                              // A second sensor with the same central and low 12 load bits throws
                              // here and is left off the interface.
                              table.Sensors.Add(key, sensor);
                              // The chart index is optional and is read from field 6 only when
                              // present.
                              if (pars.Length > 6) sensor.ChartIndex = int.Parse(pars[6]);
                              ((InputInterface)inter).AddSensorForIndex(sensor, chnlNr);

                              break;

                           // Dialing button lines create their button instead of looking it up,
                           // with four empty function sets.
                           case Interfaces.INTERFACE_BUTTON_DIALING:

                              // These reuse the indial and invert variables declared in the button
                              // branch, reading them from fields 5 and 6.
                              indial = bool.Parse(pars[5]);
                              invert = bool.Parse(pars[6]);
                              // Field 7 is the security number that picks the long function below.
                              // Field 8 is the zone name.
                              var sec = int.Parse(pars[7]);
                              // The zone name is used only when this security number has no zone
                              // yet.
                              var zoneName = pars[8];
                              output = null;
                              sensor = null;
                              audZones = null;
                              audSource = null;
                              // The line's name becomes the button comment. The engravings are
                              // empty, and the flags come from the parsed values.
                              button = ((InputInterface) inter).CreateButtonForIndex(chnlNr, new TTFncSet(),
                                 new TTFncSet(), new TTFncSet(), new TTFncSet(),
                                 interFaceName, "", "", false, true, invert, indial);
                              // Values above 256 select a dimming-group zone with the low byte as
                              // its number. Values from 1 to 256 select a plain security zone. 0
                              // or less sets no long function.
                              if (sec > 256)
                                 button.SetLFncSet(new TTFncSet((byte) Functions.FUNCTION_SECURITY_ZONE_DIMMING_GROUP,
                                    (short) (sec & 0xFF), (byte) inter.Address.CentralUnit, 0, 0, 0));
                              else if (sec > 0)
                                 button.SetLFncSet(new TTFncSet((byte) Functions.FUNCTION_SECURITY_ZONE,
                                    (short) sec, (byte) inter.Address.CentralUnit, 0, 0, 0));
                              // One security zone is created per distinct number. The first name
                              // seen wins.
                              if (!table.seczones.ContainsKey(sec))
                                 table.seczones.Add(sec, new SecZone(zoneName));
                              // Registers the new button under its channel on the interface.
                              inter.AddInput(chnlNr, button);
                              break;
                           // These kinds carry nothing to build. Listing them keeps their lines
                           // out of the default, which throws.
                           case Interfaces.INTERFACE_ENERGY_EMETER:
                           case Interfaces.INTERFACE_ENERGY_ELECTRIC:
                           case Interfaces.INTERFACE_ENERGY_GAS:
                           case Interfaces.INTERFACE_TIMING_CLOCK:
                           case Interfaces.INTERFACE_INTERNAL:
                           case Interfaces.INTERFACE_DISPLAY:
                           case Interfaces.INTERFACE_LCD_DISPLAY:
                           case Interfaces.INTERFACE_BUZZER:
                           case Interfaces.INTERFACE_TP_TEXT_SCREEN:
                              break;

                           // The plain exception has an empty message, so the log entry shows only
                           // the line number and stack.
                           default:
                              throw new Exception();
                        }
                        break;

                     #endregion

                     #region Functions

                     // Function line. Interface context ends here, so later "+" lines need a new
                     // "I" line first.
                     case "F":
                        // Clearing inter here makes any "+" line after a function fail until
                        // another "I" line appears.
                        inter = null;
                        output = null;
                        button = null;
                        sensor = null;
                        audZones = null;
                        audSource = null;
                        dev = null;
                        fnc = null;
                        // Fields 1 to 3 are common to every function: type, number and name.
                        var type = int.Parse(pars[1]);
                        var fncNr = int.Parse(pars[2]);
                        var funcName = pars[3];
                        err = "reading Function " + funcName + " " + type + "/" +
                              fncNr;

                        // Used only by the local mood case. It starts false for every function
                        // line.
                        var isLine = false;

                        switch (type)
                        {
                           // Function types missing from this switch are read but create nothing.
                           case ((int) Functions.ENERGY):

                              // Only one energy object is kept. A second ENERGY line replaces the
                              // first.
                              dev = new EnergyManagement();
                              dev.InitFromNbt(buffer, 3);
                              // The cast cannot fail because dev was just created as
                              // EnergyManagement.
                              table.mEnergyManagement = (EnergyManagement) dev;
                              break;
                           // Local moods store the toggle flag in field 4 and an optional dimmable
                           // flag in field 5.
                           case (int) (Functions.LMD):
                              // state is reused by the timed mood and step cases below.
                              var state = bool.Parse(pars[4]);
                              bool isDimmable;
                              // isLine ends up true only when field 5 parses to true. A missing or
                              // unparsable field gives a non-dimmable mood.
                              if (pars.Length < 6) isDimmable = false;
                              else
                                 isLine = bool.TryParse(pars[5], out isDimmable);
                              // For example, field 5 "False" parses but leaves isLine false, and
                              // field 5 "maybe" fails to parse and leaves it false too.
                              if (!isDimmable) isLine = false;
                              // The numeric function type is passed in, so the same class serves
                              // LMD, TLM and STEP.
                              fnc = new TTLocalMood(funcName, (short) fncNr, (int) Functions.LMD);
                              ((TTLocalMood) fnc).mToggle = state;
                              ((TTLocalMood) fnc).Dimmable = isLine;
                              // Keyed by function number, so a second local mood with the same
                              // number throws.
                              table.localmoods.Add(fncNr, (TTLocalMood) fnc);
                              break;
                           // Field 4 is the input byte. Together with the number it makes up the
                           // hash key.
                           case (int) (Functions.GMD):
                              var input = int.Parse(pars[4]);
                              var recall = bool.Parse(pars[5]);
                              fnc = new TTGeneralMood(funcName, (byte) input, (short) fncNr, recall);
                              // Pass 2 rebuilds this key with
                              // TTGeneralMood.GenerateLookUpKey(field 4, field 2).
                              table.generalmoods.Add(fnc.GetHashCode(), (TTGeneralMood) fnc);
                              break;
                           // Timed local moods use the local mood class with type TLM and are kept
                           // in their own dictionary.
                           case (int) (Functions.TLM):
                              state = bool.Parse(pars[4]);
                              fnc = new TTLocalMood(funcName, (short) fncNr,
                                 (int) Functions.TLM);
                              ((TTLocalMood) fnc).mToggle = state;
                              // Separate dictionary from local moods, so equal numbers across the
                              // two do not collide.
                              table.timedlmoods.Add(fncNr, (TTLocalMood) fnc);
                              break;
                           // Step functions are local moods too, with type STEP.
                           case (int) (Functions.STEP):
                              state = bool.Parse(pars[4]);
                              fnc = new TTLocalMood(funcName, (short) fncNr,
                                 (int) Functions.STEP);
                              ((TTLocalMood) fnc).mToggle = state;
                              table.stepfuncties.Add(fncNr, (TTLocalMood) fnc);
                              break;

                           // Lines shorter than 6 fields always give a plain RGB dimmer.
                           case (int) (Functions.RGB):
                              // Field 4 is the input byte. Field 5, when present, picks the
                              // variant.
                              if (pars.Length < 6)
                              {
                                 input = int.Parse(pars[4]);
                                 fnc = new TTRGBDimmer(funcName, (short) fncNr, (byte) input);
                                 table.rgbDimmers.Add(fnc.GetHashCode(), (TTRGBDimmer) fnc);
                              }
                              else
                              {
                                 // Field 5 chooses the RGB variant: "1" gives a plain RGB dimmer
                                 // and "2" a DALI one. Other values leave fnc null.
                                 if (pars[5] == "1")
                                 {
                                    input = int.Parse(pars[4]);
                                    fnc = new TTRGBDimmer(funcName, (short)fncNr, (byte) input);
                                    table.rgbDimmers.Add(fnc.GetHashCode(), (TTRGBDimmer)fnc);
                                 }
                                 else if (pars[5] == "2")
                                 {
                                    input = int.Parse(pars[4]);
                                    fnc = new TTDaliRGBDimmer(funcName, (short)fncNr, (byte) input);
                                    table.rgbDimmers.Add(fnc.GetHashCode(), (TTDaliRGBDimmer)fnc);
                                 }
                              }
                              break;

                           // Field 5 is required for TW. A line shorter than 6 fields throws after
                           // field 4 is parsed.
                           case (int) (Functions.TW):
                              // The input byte is shared by both variants and by the hash key.
                              input = int.Parse(pars[4]);
                              if (pars[5] == "1")
                              {
                                 // short.Parse(pars[2]) parses the same number as fncNr.
                                 fnc = new TTDaliTcDimmer(funcName, short.Parse(pars[2]), (byte) input);
                                 var dimmer = (TTDaliTcDimmer) fnc;

                                 // Only output interfaces registered before this line can be
                                 // found.
                                 var ownerInter =
                                    table.GetOwnerInterfaceOfOutput(dimmer.DaliDimmer.Centrale, dimmer.DaliDimmer.mFnc,
                                       dimmer.DaliDimmer.Load);
                                 // The first DALI TC dimmer found for an output interface sets its
                                 // TC start, if none was stored.
                                 if (ownerInter != null && ownerInter.mTcStart == -1)
                                 {
                                    // The TC start becomes the load of the DALI output this dimmer
                                    // drives.
                                    ownerInter.mTcStart = dimmer.DaliDimmer.Load;
                                 }
                              }
                              else if (pars[5] == "2") fnc = new TTBasicTcDimmer(funcName, short.Parse(pars[2]), (byte) input);

                              // A field 5 other than "1" or "2" leaves fnc null, and the Add below
                              // then fails.
                              table.tcDimmers.Add(fnc.GetHashCode(), fnc as TTCDimmerBase);
                              break;

                           // Groups keep their members empty here. Pass 2 fills them from "m", "t"
                           // and "r" lines.
                           case (int) (Functions.MOTORGROUP):
                              input = int.Parse(pars[4]);
                              fnc = new TTMotorGroup(funcName, (byte) input, short.Parse(pars[2]));
                              // Keyed by the group's hash, which pass 2 rebuilds from the input
                              // byte and number.
                              table.motorGroups.Add(fnc.GetHashCode(), (TTMotorGroup) fnc);
                              break;
                           case (int) (Functions.TWGROUP):
                              input = int.Parse(pars[4]);
                              fnc = new TTTCDimmerGroup(funcName, (byte) input, short.Parse(pars[2]));
                              table.twGroups.Add(fnc.GetHashCode(), (TTTCDimmerGroup) fnc);
                              break;
                           case (int) (Functions.RGBGROUP):
                              input = int.Parse(pars[4]);
                              fnc = new TTRgbDimmerGroup(funcName, (byte) input, short.Parse(pars[2]));
                              table.rgbGroups.Add(fnc.GetHashCode(), (TTRgbDimmerGroup) fnc);
                              break;

                           // Astro clocks read timezone, latitude and longitude from fields 5 to
                           // 7.
                           case (int) (Functions.ASTRO_CLOCK):
                              input = int.Parse(pars[4]);
                              // Parsed with the current culture, unlike the coordinates below.
                              var timezone = int.Parse(pars[5]);
                              // Commas are turned into points so coordinates parse the same in any
                              // locale.
                              var latitude = double.Parse(pars[6].Replace(",", "."), TTAstroClock.CoordinatesFormatter);
                              var longitude = double.Parse(pars[7].Replace(",", "."), TTAstroClock.CoordinatesFormatter);
                              // The clock's address combines the input byte and the function
                              // number.
                              fnc = new TTAstroClock(funcName, new TTAdres((byte) input, 27, (short) fncNr),
                                 timezone, latitude, longitude);
                              table.AstroClocks.Add(fnc.GetHashCode(), (TTAstroClock) fnc);
                              break;

                           // CLC functions read the input and three numbers from fields 4 to 7.
                           case (int) (Functions.CLC):
                              input = int.Parse(pars[4]);
                              // Field 5 is parsed as a short and fields 6 and 7 as ints.
                              fnc = new TTCLCFunction(funcName, (byte) input, short.Parse(pars[5]), int.Parse(pars[6]),
                                 int.Parse(pars[7]));
                              table.clcFunctions.Add(fnc.GetHashCode(), fnc as TTCLCFunction);
                              break;

                           // Field 5 holds the function number for the curve, and field 6 the
                           // curve kind.
                           case (int) (Functions.CTC):
                              input = int.Parse(pars[4]);
                              // Only "sin" is accepted. Any other kind throws with a message and
                              // is logged.
                              var type2 = pars[6];
                              if (type2 == "sin")
                              {
                                 fnc = new TTDaylightSinusCurveFunction(funcName, (byte) input, short.Parse(pars[5]));
                                 table.daylightCurves.Add(fnc.GetHashCode(), fnc as TTDaylightSinusCurveFunction);
                              }
                              else
                                 throw new NotImplementedException(string.Format("Unknown Curve type {0}", type2));

                              break;

                           // From here on, plain functions are created by name and number and
                           // stored under their number. Their contents come from pass 2 and 3.
                           case (int) (Functions.TRANS):

                              fnc = new TTTransFnc(funcName, (short) fncNr);
                              // A duplicate number throws, leaving the first function in place.
                              table.transfncs.Add(fncNr, (TTTransFnc) fnc);
                              break;

                           // Both numeric constructor arguments are 0. The delay is read in pass 3
                           // from the "o" line.
                           case (int) (Functions.TIMED):

                              // The delay and output are filled in by later passes.
                              fnc = new TTTimedFnc(funcName, (short) fncNr, 0, 0);
                              table.timedfncs.Add(fncNr, (TTTimedFnc) fnc);
                              break;

                           // Output, light and extra conditions come from pass 2. Delay and
                           // interface come from pass 3.
                           case (int) (Functions.MOTION):

                              fnc = new TTMotionDetector(funcName, (short) fncNr);
                              table.motionDetectors.Add(fncNr, (TTMotionDetector) fnc);
                              break;

                           // Condition, true and false sets are attached in pass 2.
                           case (int) (Functions.IFELSE):

                              fnc = new TTIfElseFnc(funcName, (short) fncNr);
                              table.ifelsefncs.Add(fncNr, (TTIfElseFnc) fnc);
                              break;

                           // Conditions get up to five outputs in pass 2 and their options in pass
                           // 3.
                           case (int) (Functions.COND):

                              fnc = new TTCondition(funcName, (short) fncNr);
                              table.conditions.Add(fncNr, (TTCondition) fnc);
                              break;

                           // The check and output sets come in pass 2, and the two settings in
                           // pass 3.
                           case (int) (Functions.PROCES):

                              fnc = new TTProcesFnc(funcName, (short) fncNr);
                              table.procesfncs.Add(fncNr, (TTProcesFnc) fnc);
                              break;

                           // Flags get no further data in this method.
                           case (int) (Functions.FLAG):

                              fnc = new TTFlag(funcName, (short) fncNr);
                              table.flags.Add(fncNr, (TTFlag) fnc);
                              break;

                           // The motor function reads its own fields from field 3 onward through
                           // InitFromNbt.
                           case (int) (Functions.MOTOR):

                              // dev, not fnc, holds it, so later "-" lines go to
                              // ProcesLineFromNbt.
                              dev = new TTMotorFnc();
                              dev.InitFromNbt(buffer, 3);
                              var motorFnc = (TTMotorFnc) dev;
                              // Motor functions are keyed by (central << 16) | number. For
                              // example, central 2 and number 5 give 131077.
                              table.motorfncs.Add(motorFnc.mAdres.Centrale << 16 | motorFnc.mAdres.mNr, motorFnc);
                              break;

                           // Calculations also parse themselves, but unlike motor functions they
                           // are keyed by the line's number.
                           case (int) (Functions.CALCULATION):
                              dev = new TTCalculation();
                              dev.InitFromNbt(buffer, 3);
                              // A duplicate number throws after InitFromNbt has run.
                              table.calculations.Add(fncNr, (TTCalculation) dev);
                              break;

                           // Light and fan sets come in pass 2, and setting and delay in pass 3.
                           case (int) (Functions.FAN):

                              fnc = new TTFanFnc(funcName, (short) fncNr);
                              table.fanfncs.Add(fncNr, (TTFanFnc) fnc);
                              break;

                           // Ventilation takes an input byte from field 4 and is keyed by number.
                           // Pass 3 links it to its output interface.
                           case (int) (Functions.VENTILATION):
                              input = int.Parse(pars[4]);
                              fnc = new TTVentilation(funcName, (short)fncNr, (byte) input);
                              table.ventfncs.Add(fncNr, (TTVentilation)fnc);
                              break;

                           // Fan coils follow the ventilation pattern, with their own dictionary
                           // and a link in pass 3.
                           case (int)(Functions.FAN_COIL):
                              input = int.Parse(pars[4]);
                              fnc = new TTFanCoil(funcName, (short)fncNr, (byte) input);
                              table.fanCoilFunctions.Add(fncNr, (TTFanCoil)fnc);
                              break;

                           // Messages keep their type, text, interfaces and beep count. Only the
                           // type is read here.
                           case (int) (Functions.TPDISP):

                              // Created before the type is parsed, so the object exists even if
                              // both parses fail.
                              fnc = new TTMessage(funcName, (short) fncNr);
                              // Newer files store a numeric message type. Older ones store a bool:
                              // true for inbox and false for LCD.
                              try
                              {
                                 // "True" or "False" makes byte.Parse throw and leads to the bool
                                 // fallback. A number above 255 also ends there, where bool.Parse
                                 // throws and the line is logged.
                                 var messageType = byte.Parse(pars[4]);
                                 ((TTMessage) fnc).mMessageType = messageType;
                              }
                              catch (Exception)
                              {
                                 // state is reused from the mood cases.
                                 state = bool.Parse(pars[4]);
                                 if (state) ((TTMessage) fnc).mMessageType = (byte) MessageType.InBox;
                                 else ((TTMessage) fnc).mMessageType = (byte) MessageType.LCD;
                              }

                              // Added only after the type is settled.
                              table.messages.Add(fncNr, (TTMessage) fnc);
                              break;

                           // Dim groups get their dimmers and sub-groups in pass 2, and their room
                           // and icon in pass 3 through a local mood.
                           case ((int) Functions.DIM_GROUP):

                              // Both numeric arguments are 0, as for timed functions.
                              fnc = new TTDimGroup(funcName, (short) fncNr, 0, 0);
                              table.dimmerGroups.Add(fncNr, (TTDimGroup) fnc);
                              break;
                        }
                        break;

                        #endregion
                  }
               }
               catch (Exception ex)
               {
                  // The log reports the pass number and the counted line, plus the exception
                  // message.
                  _relayLogStream.OnNext(new LogEntry(Origin.File, "ReadFile", GetType().Name,
                     string.Format("Failed to parse line {0} in pass 1 with parser version 3. {1}", linecount, ex.Message),
                     ex.StackTrace, EventLogEntryType.Error));
                  // The context text at the time of failure, not the line text, is kept for the
                  // dialog.
                  lastAction = err;
                  warning = true;
               }
            }
            // The reader is closed before the next pass opens its own.
            file.Close();

            // Pass 2 reopens the file and clears every context, so links are resolved only against
            // objects built in pass 1.
            linecount = 0;
            // linecount was set back to zero just above, so pass 2 numbering starts the same way
            // as pass 1.
            file = GetLocalStreamReader(table, ref linecount);
            // Recorded as in pass 1. It is not read afterwards.
            startPos = file.BaseStream.Position;
            inter = null;
            // In this pass glblvar serves only to mark that the lines following a "G" belong to
            // the global data. Those sets were already read in pass 1.
            glblvar = null;
            output = null;
            button = null;
            sensor = null;
            fnc = null;
            dev = null;
            audZones = null;
            audSource = null;
            // Holds the number of the last dim group or local mood seen. Pass 3 uses it to find
            // the dimmer group of a dimmable local mood.
            var arraysize = -1;
            // Reset so that the final check depends on this pass alone.
            isHif = false;
            chnlNr = 0;
            // Unlike pass 1, the "G" case here does not consume the following "-" lines, so they
            // arrive through this loop.
            while (!file.EndOfStream)
            {
               var buffer = file.ReadLine();
               linecount++;

               // Empty fields keep their positions here. For example, "o;;1" gives "o", "", "1".
               var pars = buffer.Split(';');

               // The same log-and-continue rule as pass 1 applies. The exceptions to it are the
               // two early returns below.
               try
               {
                  switch (pars[0])
                  {
                     // isHif becomes true again only if the marker line is found in this pass.
                     case "TTHIF":
                        isHif = true;
                        break;
                     // Creates a throwaway object whose only job is to be non-null for the
                     // following "-" lines.
                     case "G":
                        glblvar = new TTGlobalVar();
                        break;
                     // The same fields as in pass 1 are parsed so that the bus key can be rebuilt.
                     // The start fields are ignored.
                     case "I":
                        output = null;
                        glblvar = null;
                        button = null;
                        sensor = null;
                        audZones = null;
                        audSource = null;
                        fnc = null;
                        dev = null;
                        // Only the kind, used to choose the dictionary, matters here.
                        var kind = int.Parse(pars[1]);
                        var interFaceName = pars[2];
                        var autobusAddress = int.Parse(pars[3]);
                        var autobus = int.Parse(pars[4]);
                        var centralUnit = int.Parse(pars[5]);
                        // The error text starts with "parsing", so a dialog message shows which
                        // pass was running.
                        err = "parsing Interface " + interFaceName + " " + autobus + "/" + centralUnit;
                        var loadNr = -1;
                        // Parsed with TryParse, so a bad field 6 does not stop the interface
                        // lookup.
                        if (pars.Length > 6)
                        {
                           int.TryParse(pars[6], out loadNr);
                        }
                        // Same constructor arguments as pass 1, so the hash matches the stored
                        // key.
                        var bus = new BusAdres(autobusAddress, autobus, centralUnit);
                        if (Interface.GetIOType(kind) == Interface.INPUT)
                        {
                           // The indexer throws if pass 1 failed to register this interface, so
                           // its child lines are then skipped one by one.
                           inter = table.InputInterfaces[bus.GetHashCode()];
                        }
                        else if (Interface.GetIOType(kind) == Interface.OUTPUT)
                        {
                           inter = table.ointerfaces[bus.GetHashCode()];
                        }
                        break;
                     // Each device kind sets exactly one context. The "-" lines that follow attach
                     // to it.
                     case "+":
                        fnc = null;
                        dev = null;
                        // glblvar is cleared so that global handling ends at the first device
                        // line.
                        glblvar = null;
                        // An absent interface ends the whole read here, because the reader is
                        // closed and null is returned without the dialog.
                        if (inter == null)
                        {
                           // Pass 2 gives up on the whole file here. Pass 1 only threw, logged and
                           // went on.
                           file.Close();
                           return null;
                        }
                        // Fields 1 to 4 are parsed the same way as in pass 1.
                        chnlNr = int.Parse(pars[1]);
                        kind = int.Parse(pars[2]);
                        loadNr = int.Parse(pars[3]);
                        interFaceName = pars[4];

                        // Only lookups happen here. Nothing is created.
                        switch ((Interfaces) kind)
                        {
                           // Motors become the dev context, so their "-" lines go to the motor's
                           // ProcesLineFromNbt.
                           case Interfaces.INTERFACE_MOTOR:
                              button = null;
                              sensor = null;
                              audZones = null;
                              audSource = null;
                              output = null;
                              // A "<NOT USED>" motor was never stored, so this throws and the line
                              // is logged.
                              dev = inter.mMotors[chnlNr];
                              break;
                           // Relays are only looked up here. Pass 2 attaches no sets to them, but
                           // pass 3 uses the context for "v" lines.
                           case Interfaces.INTERFACE_RELAY:
                              button = null;
                              sensor = null;
                              audZones = null;
                              audSource = null;
                              // Reads the relay object stored in pass 1 for this channel.
                              output = inter.mRelays[chnlNr];
                              break;
                           case Interfaces.INTERFACE_DIMMER:
                              button = null;
                              sensor = null;
                              audZones = null;
                              audSource = null;
                              // Dimmers are looked up the same way as relays.
                              output = inter.mDimmers[chnlNr];
                              break;
                           case Interfaces.INTERFACE_BUTTON:
                              output = null;
                              sensor = null;
                              audZones = null;
                              audSource = null;
                              // A null button leaves no context, so the following sets fall
                              // through to dev or fnc, which are null, and throw.
                              button = ((InputInterface) inter).GetButtonAtIndex(chnlNr);
                              break;
                           // The load is folded exactly as in pass 1 so that the zone key matches.
                           case Interfaces.INTERFACE_AUDIO_SOFT:
                              if ( inter is AVSoftInterface)
                              {
                                 // The same folding of loads above 256 as in pass 1. Keys must
                                 // match the ones registered there.
                                 if ( ((AVSoftInterface)inter).OldAudioZoneStart != -1 && ((AVSoftInterface)inter).OldAudioZoneStart < 256 &&
                                    loadNr > 256)
                                 {
                                    loadNr &= 255;
                                 }
                              }
                              else if ( inter is IRSoftInterface)
                              {
                                 if ( ((IRSoftInterface)inter).OldAudioZoneStart != -1 && ((IRSoftInterface)inter).OldAudioZoneStart < 256 &&
                                    loadNr > 256)
                                 {
                                    loadNr &= 255;
                                 }
                              }

                              // Throws when pass 1 could not register the zone. The following sets
                              // are then rejected one by one.
                              audZones =
                                 table.audiozones[
                                    TTAudioZone.GenerateLookUpKey((byte) inter.Address.CentralUnit,
                                       loadNr)];
                              break;
                           // Sources are looked up by the same folded load rule as pass 1.
                           case Interfaces.INTERFACE_AUDIO_SOFT_AUDIO_SOURCES:

                              // This condition matches pass 1's handling of sources, so a load
                              // of 256 or more is folded in both passes.
                              if ( ((AVSoftInterface)inter).OldAudioSourceStart != -1 && ((AVSoftInterface)inter).OldAudioSourceStart < 256 &&
                                 loadNr >= 256)
                              {
                                 loadNr &= 255;
                              }

                              // Source context is set, but pass 2 has no "-" handling for sources,
                              // so their sets throw and are logged.
                              audSource =
                                 table.Audsources[
                                    TTAudioSource.GenerateLookUpKey((byte)inter.Address.CentralUnit,
                                       loadNr)];
                              break;

                           // Other devices set no context in this pass.
                           case Interfaces.INTERFACE_AUDIO_SOFT_AUDIO_OTHER:
                              break;

                           // The key uses the same central and 12-bit load rule as pass 1.
                           case Interfaces.INTERFACE_SENSOR:
                              // A later "-" line with this sensor current is skipped until pass 3.
                              sensor =
                                 table.Sensors[
                                    inter.Address.CentralUnit << 12 |
                                    (loadNr&0xFFF)];
                              break;

                           // Dialing buttons become the button context, so their sets are handled
                           // like normal buttons.
                           case Interfaces.INTERFACE_BUTTON_DIALING:
                              button = ((InputInterface) inter).GetButtonAtIndex(chnlNr);
                              break;
                           // These kinds set no new context, but the contexts left by earlier
                           // lines stay as they were.
                           case Interfaces.INTERFACE_ENERGY_EMETER:
                           case Interfaces.INTERFACE_ENERGY_ELECTRIC:
                           case Interfaces.INTERFACE_ENERGY_GAS:
                           case Interfaces.INTERFACE_TIMING_CLOCK:
                           case Interfaces.INTERFACE_INTERNAL:
                           case Interfaces.INTERFACE_DISPLAY:
                           case Interfaces.INTERFACE_LCD_DISPLAY:
                           case Interfaces.INTERFACE_BUZZER:
                           case Interfaces.INTERFACE_TP_TEXT_SCREEN:
                              break;
                           default:
                              // An unknown device kind aborts the load in passes 2 and 3. Pass 1
                              // only logged it and skipped the line.
                              file.Close();
                              return null;
                        }
                        break;
                     // Function lines end interface and global context and look up the function
                     // built in pass 1.
                     case "F":
                        inter = null;
                        output = null;
                        button = null;
                        sensor = null;
                        audZones = null;
                        audSource = null;
                        glblvar = null;
                        dev = null;
                        fnc = null;
                        
                        // Fields 1 to 3 are parsed the same way as in pass 1.
                        var type = int.Parse(pars[1]);
                        var fncNr = int.Parse(pars[2]);
                        var funcName = pars[3];
                        err = "parsing Function " + funcName + " " + type + "/" +
                              fncNr;
                        // Hash-keyed functions rebuild their key from fields 4 and 2. Number-keyed
                        // functions go through GetFunctionWithNumber.
                        switch (type)
                        {
                           // byte.Parse on field 4 throws for values above 255, the same limit the
                           // (byte) input cast in pass 1 works within.
                           case (int) (Functions.GMD):
                              fnc = table.generalmoods[TTGeneralMood.GenerateLookUpKey(byte.Parse(pars[4]), int.Parse(pars[2]))];
                              // fncNr is replaced by the hash key here but is not used again in
                              // this pass.
                              fncNr = fnc.GetHashCode();
                              break;

                           case ((int) Functions.DIM_GROUP):
                              // Direct number lookup. A dim group that pass 1 failed to create
                              // throws here.
                              fnc = table.dimmerGroups[fncNr];
                              // Local moods are not handled in this switch, so this value is also
                              // the one pass 3 overwrites when an LMD line comes.
                              arraysize = fncNr;
                              break;

                           case ((int) Functions.ENERGY):
                              // The energy object is the dev context, so its "-" lines go to its
                              // own parser.
                              dev = table.mEnergyManagement;
                              break;

                           case (int) (Functions.RGB):
                              // Both the plain and the DALI variant are stored in rgbDimmers, so
                              // one lookup finds either.
                              fnc = table.rgbDimmers[TTRGBDimmer.GenerateLookUpKey(byte.Parse(pars[4]), int.Parse(pars[2]))];
                              fncNr = fnc.GetHashCode();
                              break;

                           // Both TC variants are stored in tcDimmers under the same key scheme.
                           case (int) (Functions.TW):
                              fnc = table.tcDimmers[TTCDimmerBase.GenerateLookUpKey(byte.Parse(pars[4]), int.Parse(pars[2]))];
                              fncNr = fnc.GetHashCode();
                              break;

                           // The three group kinds each use their own GenerateLookUpKey with the
                           // input byte and number.
                           case (int) (Functions.MOTORGROUP):
                              fnc = table.motorGroups[TTMotorGroup.GenerateLookUpKey(byte.Parse(pars[4]), int.Parse(pars[2]))];
                              fncNr = fnc.GetHashCode();
                              break;
                           case (int) (Functions.TWGROUP):
                              fnc = table.twGroups[TTTCDimmerGroup.GenerateLookUpKey(byte.Parse(pars[4]), int.Parse(pars[2]))];
                              fncNr = fnc.GetHashCode();
                              break;

                           case (int) (Functions.RGBGROUP):
                              fnc = table.rgbGroups[TTRgbDimmerGroup.GenerateLookUpKey(byte.Parse(pars[4]), int.Parse(pars[2]))];
                              fncNr = fnc.GetHashCode();
                              break;

                           case (int) (Functions.ASTRO_CLOCK):
                              fnc = table.AstroClocks[TTAstroClock.GenerateLookUpKey(byte.Parse(pars[4]), int.Parse(pars[2]))];
                              fncNr = fnc.GetHashCode();
                              break;

                           default:
                              // Every other type, including local moods, timed functions and motor
                              // functions, is found by type and number.
                              var device = table.GetFunctionWithNumber((Functions) type, fncNr, false);
                              // Objects that parse their own lines go to dev, and everything else
                              // goes to fnc. The "-" routing below depends on this split.
                              if (device is INbtWritable) dev = (INbtWritable) device;
                              else fnc = device;
                              break;
                        }
                        break;

                     // Function-set line. It is routed to the most specific current context:
                     // sensor (deferred to pass 3), global, button, device, then function.
                     case "-":
                        // Sensor sets are left for pass 3, where the table can resolve them.
                        if (sensor != null)
                           break;
                        // Global sets were consumed with Peek in pass 1, so here they are accepted
                        // and ignored.
                        if (glblvar != null)
                        {
                        }
                        else if (button != null)
                        {
                           // Tags: "k" is the short set, "e" extra short, "f" extra long and "s"
                           // star light. Anything else is the long set.
                           var set = ReadTTFncSet(pars, true);
                           // parseStarLight receives the raw fields, the interface and the parsed
                           // set.
                           if (pars[1].Equals("k"))
                           {
                              button.SetSFncSet(set);
                           }
                           else if (pars[1].Equals("e")) button.ExtraShort = set;
                           else if (pars[1].Equals("f")) button.ExtraLong = set;
                           else if (pars[1].Equals("s")) parseStarLight(pars, inter, set);
                           else
                           {
                              button.SetLFncSet(set);
                           }
                        }
                        else if (dev != null)
                        {
                           // Motors, energy and self-parsing functions read their own set lines,
                           // starting at field 3.
                           dev.ProcesLineFromNbt(table, buffer, 3, false);
                        }
                        else if (fnc != null)
                        {
                           // Exact type checks are used in most branches, so a subclass matches
                           // only where "is" is used.
                           if (fnc.GetType() == typeof (TTDimGroup))
                           {
                              // "f" lines add a dimmer set to the group, in file order.
                              if (pars[1].Equals("f"))
                              {
                                 var set = ReadTTFncSet(pars, true);
                                 ((TTDimGroup) fnc).Dimmers.Add(set);
                              }
                              // A non-short-circuit & is used, so pars[2] is read even when
                              // pars[1] is not "d".
                              if ((pars[1].Equals("d")) &
                                  pars[2].Equals(((int) Functions.DIM_GROUP).ToString()))
                              {
                                 // Field 4 is the number of the sub-group.
                                 var chanid = int.Parse(pars[4]);
                                 // The sub-group must already exist. Dim groups are all created in
                                 // pass 1, so order in the file does not matter.
                                 var dg = table.dimmerGroups[chanid];
                                 ((TTDimGroup) fnc).SubDimGroups.Add(chanid, dg);
                              }
                           }
                           else if (fnc.GetType() == typeof (TTLocalMood))
                           {
                              // continue moves straight to the next file line, skipping the break
                              // below.
                              if ((pars[1].Equals("d")) &&
                                  pars[2].Equals(((int) Functions.DIM_GROUP).ToString()))
                                 continue;
                              // Every other line tag is treated as an output set of the mood.
                              var set = ReadTTFncSet(pars, true);
                              // Sets fill the first empty slot, one with mFnc 0. An eleventh set
                              // is silently dropped.
                              for (var i = 0; i < 10; i++)
                              {
                                 // An empty slot is one whose set has function 0. Sets are placed
                                 // in file order.
                                 if (((TTLocalMood) fnc).mOutput[i].mFnc == 0)
                                 {
                                    ((TTLocalMood) fnc).mOutput[i] = set;
                                    break;
                                 }
                              }
                           }
                           else if (fnc.GetType() == typeof (TTGeneralMood))
                           {
                              // General mood sets are read with the second argument true, like
                              // most function sets.
                              var set = ReadTTFncSet(pars, true);
                              var genmood = (TTGeneralMood) fnc;
                              // A set is treated as relay or dimmer level by its tag or by its
                              // function code 1 or 2. Others fill up to 5 extension slots.
                              if (pars[1].Equals("r") || set.mFnc == 1)
                              {
                                 // Only the load, level and central are kept from the set.
                                 genmood.SetRlvl(set.Load, set.Lvl, set.Centrale);
                              }
                              else if (pars[1].Equals("d") || set.mFnc == 2)
                              {
                                 genmood.SetDlvl(set.Load, set.Lvl, set.Centrale);
                              }
                              else
                              {
                                 // Five extension slots at most. A sixth extension set is dropped.
                                 for (var i = 0; i < 5; i++)
                                    if (genmood.GetExtFncs(i).mFnc == 0)
                                    {
                                       genmood.SetExtFncs(i, set);
                                       break;
                                    }
                              }
                           }

                           else if (fnc.GetType() == typeof (TTRGBDimmer))
                           {
                              // RGB tags: "r" red and "g" green. Any other tag, including an
                              // absent one, goes to blue.
                              var set = ReadTTFncSet(pars, true);

                              var led = ((TTRGBDimmer) fnc);
                              // A repeated tag overwrites the earlier set.
                              if (pars[1].Equals("r")) led.Rood = set;
                              else if (pars[1].Equals("g")) led.Groen = set;
                              else led.Blauw = set;
                           }
                           else if (fnc.GetType() == typeof (TTDaliRGBDimmer))
                           {
                              // One DALI set per dimmer. A later line replaces it.
                              var set = ReadTTFncSet(pars, true);

                              ((TTDaliRGBDimmer) fnc).DaliDimmer = set;
                           }
                           else if (fnc.GetType() == typeof (TTDaliTcDimmer))
                           {
                              // Same single-set rule for DALI TC dimmers.
                              var set = ReadTTFncSet(pars, true);

                              ((TTDaliTcDimmer) fnc).DaliDimmer =set;
                           }
                           else if (fnc.GetType() == typeof(TTCLCFunction))
                           {
                              // The cast cannot fail here because the exact type was just checked.
                              var clcfunction = fnc as TTCLCFunction;
                              // Called with false here, unlike most branches above.
                              var set = ReadTTFncSet(pars, false);
                              // Tags "l", "a", "b" and "c". Any other tag is parsed and ignored.
                              if (pars[1].Equals("l")) clcfunction.LightSensor = set;
                              else if (pars[1].Equals("a")) clcfunction.LightSourceArea1 = set;
                              else if (pars[1].Equals("b")) clcfunction.LightSourceArea2 = set;
                              else if (pars[1].Equals("c")) clcfunction.LightSourceArea3 = set;
                           }
                           else if (fnc.GetType() == typeof(TTDaylightSinusCurveFunction))
                           {
                              // Curve functions accept only "t" lines. Other tags are parsed and
                              // dropped.
                              var curvefunction = fnc as TTDaylightSinusCurveFunction;
                              var set = ReadTTFncSet(pars, false);
                              // The "t" tag is stored on the set as its NbtType.
                              if (pars[1].Equals("t"))
                              {
                                 set.NbtType = 't';
                                 curvefunction.TunableWhiteFunctions.Add(set);
                              }
                           }

                           else if (fnc.GetType() == typeof(TTMotorGroup))
                           {
                              // Group member lines resolve to existing devices by address. The
                              // order of members follows the file.
                              var motorGroup = fnc as TTMotorGroup;
                              var set = ReadTTFncSet(pars, false);
                              if (pars[1] == "m")
                              {
                                 // Group members are found by address, with the function code
                                 // taken from field 2. A missing device adds null.
                                 set.mFnc = byte.Parse(pars[2]);
                                 motorGroup.Motors.Add(table.GetDevice(set.GetTTAdres()) as TTMotorBase);
                              }
                           }

                           else if (fnc.GetType() == typeof(TTTCDimmerGroup))
                           {
                              // TC dimmer groups follow the motor group pattern, with the "t" tag.
                              var twGroup = fnc as TTTCDimmerGroup;
                              var set = ReadTTFncSet(pars, false);
                              if (pars[1] == "t")
                              {
                                 set.mFnc = byte.Parse(pars[2]);
                                 twGroup.TcDimmers.Add(table.GetDevice(set.GetTTAdres()) as TTCDimmerBase);
                              }
                           }
                           else if (fnc.GetType() == typeof(TTRgbDimmerGroup))
                           {
                              // RGB groups follow the same pattern, with the "r" tag.
                              var colGroup = fnc as TTRgbDimmerGroup;
                              var set = ReadTTFncSet(pars, false);
                              if (pars[1] == "r")
                              {
                                 set.mFnc = byte.Parse(pars[2]);
                                 colGroup.RgbDimmers.Add(table.GetDevice(set.GetTTAdres()) as TTRGBDimmerBase);
                              }
                           }

                           else if (fnc.GetType() == typeof (TTBasicTcDimmer))
                           {
                              // "w" is warm white and "c" cold white. Other tags are ignored.
                              var lamp = fnc as TTBasicTcDimmer;
                              var set = ReadTTFncSet(pars, false);
                              if (pars[1].Equals("w")) lamp.WarmWhite = set;
                              else if (pars[1].Equals("c")) lamp.ColdWhite = set;
                           }
                           else if (fnc.GetType() == typeof (TTTransFnc))
                           {
                              // Each set line overwrites mOutput, so only the last one remains.
                              var trans = fnc as TTTransFnc;
                              var set = ReadTTFncSet(pars, true);
                              trans.mOutput = set;
                           }
                           else if (fnc.GetType() == typeof (TTTimedFnc))
                           {
                              // The single output is replaced by each set line, as for
                              // transitions.
                              var timedfnc = fnc as TTTimedFnc;
                              var set = ReadTTFncSet(pars, true);
                              timedfnc.mOutput = set;
                           }
                           else if (fnc is TTMotionDetector)
                           {
                              // "c" is the extra condition and "l" the light condition. Any other
                              // tag sets the output.
                              var motion = fnc as TTMotionDetector;
                              var set = ReadTTFncSet(pars, true);
                              if (pars[1].Equals("c")) motion.ExtraCondition = set;
                              else if (pars[1].Equals("l")) motion.LightCondition = set;
                              else motion.Output = set;
                           }
                           else if (fnc.GetType() == typeof (TTIfElseFnc))
                           {
                              // "i" is the condition and "t" the true branch. Anything else
                              // becomes the false branch.
                              var set = ReadTTFncSet(pars, true);
                              var ifElseFnc = (TTIfElseFnc) fnc;
                              if (pars[1].Equals("i")) ifElseFnc.mCondition = set;
                              else if (pars[1].Equals("t")) ifElseFnc.mContrue = set;
                              else ifElseFnc.mConfalse = set;
                           }
                           else if (fnc.GetType() == typeof (TTCondition))
                           {
                              // Up to five outputs fill empty slots in order. Further sets are
                              // dropped.
                              var set = ReadTTFncSet(pars, true);
                              var cndVent = (TTCondition) fnc;
                              // A slot counts as empty while its function is 0.
                              for (var i = 0; i < 5; i++)
                              {
                                 if (cndVent.GetOutput(i).mFnc == 0)
                                 {
                                    cndVent.SetOutput(i, set);
                                    break;
                                 }
                              }
                           }

                           else if (fnc.GetType() == typeof (TTProcesFnc))
                           {
                              // "c" is the check set. Every other tag overwrites the output set.
                              var set = ReadTTFncSet(pars, true);
                              var procesFnc = (TTProcesFnc) fnc;
                              if (pars[1].Equals("c")) procesFnc.mChk = set;
                              else procesFnc.mOutp = set;
                           }
                           else if (fnc.GetType() == typeof (TTFanFnc))
                           {
                              // "l" is the light output. Every other tag overwrites the fan
                              // output.
                              var fanFnc = fnc as TTFanFnc;
                              var set = ReadTTFncSet(pars, true);
                              if (pars[1].Equals("l")) fanFnc.mOutplight = set;
                              else fanFnc.mOutpfan = set;
                           }
                           else if (fnc is TTAstroClock)
                           {
                              // Astro clock sets store the event kind and action now. Their
                              // offsets stay 0 until pass 3.
                              var clock = (TTAstroClock) fnc;
                              var fncset = ReadTTFncSet(pars, true);
                              var offset1 = pars[1];
                              // char.Parse requires field 1 to be exactly one character, or the
                              // line throws.
                              var c = char.Parse(offset1);
                              // Uppercase tags index sunrise events and lowercase tags index
                              // sunset events. For example, 'C' is sunrise slot 2. Offsets are
                              // filled in pass 3.
                              if (c >= 'A' && c < 'a')
                              {
                                 // The index goes straight into EventAction, so a tag beyond its
                                 // size throws.
                                 var index = c - 'A';
                                 clock.EventAction[index] =
                                    new Tuple<TTAstroClock.Events, double, TTFncSet>(TTAstroClock.Events.SUNRISE, 0d, fncset);
                              }
                              else
                              {
                                 // Lowercase 'a' is sunset slot 0, 'b' slot 1, and so on.
                                 var index = c - 'a';
                                 clock.EventAction[index] = new Tuple<TTAstroClock.Events, double, TTFncSet>(TTAstroClock.Events.SUNSET,
                                    0d, fncset);
                              }
                           }
                           else if (fnc is TTMultiSpeedFanBase)
                           {
                              // Multi-speed fans key their sets by the number in field 1. Pass 3
                              // reads the first of them through Values[0].
                              var fncset = ReadTTFncSet(pars, true);
                              var multiSpeedFunction = (TTMultiSpeedFanBase) fnc;
                              // A non-numeric tag throws and the set is logged as a failure.
                              var key1 = int.Parse(pars[1]);
                              multiSpeedFunction.FunctionSetList.Add(key1, fncset);
                           }
                           else
                           {
                              // Any function class not listed above rejects set lines with a
                              // logged message.
                              throw new NotImplementedException(
                                 String.Format(
                                    "Parsing of function sets for function of type {0} is not implemented",
                                    fnc.GetType().Name));
                           }
                        }
                        else
                        {
                            // Reached when no context is set, for example for sets after an absent
                            // button or an other device.
                            throw new Exception("Unknow parent device to parse functionset");
                        }
                        break;
                  }
               }
               catch (Exception ex)
               {
                  // Same log format as pass 1, with the pass number changed.
                  _relayLogStream.OnNext(new LogEntry(Origin.File, "ReadFile", GetType().Name,
                     string.Format("Failed to parse line {0} in pass 2 with parser version 3. {1}", linecount, ex.Message),
                     ex.StackTrace, EventLogEntryType.Error));
                  lastAction = err;
                  warning = true;
               }
            }

            // Closes the pass 2 reader before pass 3 opens a new one.
            file.Close();

            #region pass 3

            // Pass 3 keeps the contexts left by pass 2 until the first "I" or "F" line resets
            // them.
            linecount = 0;
            // Pass 3 has no "TTHIF", "G", "c", "C" or "D" cases. Those lines fall to the default.
            file = GetLocalStreamReader(table, ref linecount);
            while (!file.EndOfStream)
            {
               // Every line is counted, as in pass 2, so line numbers agree between these two
               // passes.
               var buffer = file.ReadLine();
               linecount++;
               // Split without removing empties, as in pass 2.
               var pars = buffer.Split(';');

               try
               {
                  // Only interface, device, function, option, voice and sensor set lines do
                  // anything here.
                  switch (pars[0])
                  {
                     // Interface lines rebuild the bus key to find the interface again.
                     case "I":
                        output = null;
                        button = null;
                        sensor = null;
                        audZones = null;
                        audSource = null;
                        fnc = null;
                        dev = null;
                        var kind = int.Parse(pars[1]);
                        var interFaceName = pars[2];
                        var autobusAddress = int.Parse(pars[3]);
                        var autobus = int.Parse(pars[4]);
                        var centralUnit = int.Parse(pars[5]);
                        var loadNr = -1;
                        err = "loading Interface " + interFaceName + " " + autobus + "/" + centralUnit;
                        // The load is parsed but not used by the interface branch.
                        if (pars.Length > 6) int.TryParse(pars[6], out loadNr);
                        var bus = new BusAdres(autobusAddress, autobus, centralUnit);
                        if (Interface.GetIOType(kind) == Interface.INPUT)
                        {
                           inter = table.InputInterfaces[bus.GetHashCode()];
                        }
                        else if (Interface.GetIOType(kind) == Interface.OUTPUT)
                        {
                           inter = table.ointerfaces[bus.GetHashCode()];
                        }
                        break;
                     // All device contexts are cleared before the switch, unlike in pass 2.
                     case "+":
                        fnc = null;
                        dev = null;
                        // As in pass 2, an absent interface returns null at once.
                        if (inter == null)
                        {
                           file.Close();
                           return null;
                        }
                        chnlNr = int.Parse(pars[1]);
                        kind = int.Parse(pars[2]);
                        loadNr = int.Parse(pars[3]);
                        interFaceName = pars[4];
                        // Each case below sets only its own context.
                        button = null;
                        sensor = null;
                        audZones = null;
                        audSource = null;
                        output = null;
                        switch ((Interfaces) kind)
                        {
                           // A motor becomes dev, so its "o" lines go to ProcesLineFromNbt.
                           case Interfaces.INTERFACE_MOTOR:
                              dev = inter.mMotors[chnlNr];
                              break;
                           case Interfaces.INTERFACE_RELAY:
                              output = inter.mRelays[chnlNr];
                              break;
                           case Interfaces.INTERFACE_DIMMER:
                              output = inter.mDimmers[chnlNr];
                              break;
                           case Interfaces.INTERFACE_BUTTON:
                              button = ((InputInterface) inter).GetButtonAtIndex(chnlNr);
                              break;
                           // Zone folding repeats the pass 1 rule so that the key matches.
                           case Interfaces.INTERFACE_AUDIO_SOFT:
                              if (inter is AVSoftInterface)
                              {
                                 if (((AVSoftInterface) inter).OldAudioZoneStart != -1 &&
                                     ((AVSoftInterface) inter).OldAudioZoneStart < 256 && loadNr > 256)
                                 {
                                    loadNr &= 255;
                                 }
                              }
                              else if (inter is IRSoftInterface)
                              {
                                 if (((IRSoftInterface) inter).OldAudioZoneStart != -1 &&
                                     ((IRSoftInterface) inter).OldAudioZoneStart < 256 && loadNr > 256)
                                 {
                                    loadNr &= 255;
                                 }
                              }
                              // The zone context receives the input list from the "o" line that
                              // follows.
                              audZones = table.audiozones[
                                 TTAudioZone.GenerateLookUpKey((byte) inter.Address.CentralUnit, loadNr)];
                              break;
                           // Source context receives preset names from the "o" line.
                           case Interfaces.INTERFACE_AUDIO_SOFT_AUDIO_SOURCES:
                              if (((AVSoftInterface) inter).OldAudioSourceStart != -1 &&
                                  ((AVSoftInterface) inter).OldAudioSourceStart < 256 && loadNr >= 256)
                              {
                                 loadNr &= 255;
                              }
                              audSource = table.Audsources[
                                 TTAudioSource.GenerateLookUpKey((byte) inter.Address.CentralUnit, loadNr)];
                              break;
                           case Interfaces.INTERFACE_AUDIO_SOFT_AUDIO_OTHER:
                              break;
                           // Sensor context receives type-specific options and, in this pass, the
                           // deferred sets.
                           case Interfaces.INTERFACE_SENSOR:
                              // Same key as passes 1 and 2.
                              sensor = table.Sensors[inter.Address.CentralUnit << 12 | (loadNr & 0xFFF)];
                              break;
                           case Interfaces.INTERFACE_BUTTON_DIALING:
                              button = ((InputInterface) inter).GetButtonAtIndex(chnlNr);
                              break;
                           case Interfaces.INTERFACE_ENERGY_EMETER:
                           case Interfaces.INTERFACE_ENERGY_ELECTRIC:
                           case Interfaces.INTERFACE_ENERGY_GAS:
                           case Interfaces.INTERFACE_TIMING_CLOCK:
                           case Interfaces.INTERFACE_INTERNAL:
                           case Interfaces.INTERFACE_DISPLAY:
                           case Interfaces.INTERFACE_LCD_DISPLAY:
                           case Interfaces.INTERFACE_BUZZER:
                           case Interfaces.INTERFACE_TP_TEXT_SCREEN:
                              break;
                           default:
                              file.Close();
                              return null;
                        }
                        break;
                     // Function lines set fnc or dev for the "o" lines that follow.
                     case "F":
                        inter = null;
                        output = null;
                        button = null;
                        sensor = null;
                        audZones = null;
                        audSource = null;
                        dev = null;
                        fnc = null;
                        // Same fields as the earlier passes.
                        var type = int.Parse(pars[1]);
                        var fncNr = int.Parse(pars[2]);
                        var funcName = pars[3];
                        err = "loading Function " + funcName + " " + type + "/" +
                              fncNr;
                        // Only the functions that need extra work or hash keys have their own
                        // case.
                        switch (type)
                        {
                           // The mood's number is kept so its dimmer group can be found by the
                           // same number.
                           case (int) (Functions.LMD):
                              arraysize = fncNr;
                              // Looked up as FUNCTION_LOCAL_MOOD, whatever the raw type value was.
                              fnc = table.GetFunctionWithNumber(Functions.FUNCTION_LOCAL_MOOD, fncNr, false);
                              break;

                           // Same lookup as in pass 2.
                           case (int) (Functions.GMD):
                              fnc = table.generalmoods[TTGeneralMood.GenerateLookUpKey(byte.Parse(pars[4]), int.Parse(pars[2]))];
                              fncNr = fnc.GetHashCode();
                              break;

                           // Ventilation is linked to the output interface of its first set's
                           // relay.
                           case (int) (Functions.VENTILATION):
                              // Values[0] requires at least one set from pass 2, or the line
                              // throws.
                              fnc = table.ventfncs[fncNr];
                              //add multi speed fan to its automatic speed fan array
                              var fnset = ((TTVentilation) fnc).FunctionSetList.Values[0];
                              // The relay's load and central identify the owning output interface.
                              var ownerInter = table.GetInterfaceFromRelay(fnset.Load,
                                 fnset.Centrale);
                              // Only ventilation output interfaces receive the fan. A duplicate
                              // number throws.
                              if (ownerInter != null &&
                                  ownerInter.Kind == Interfaces.INTERFACE_VENTILATION_OUTPUT)
                                 ownerInter.mFans.Add(fncNr, (TTVentilation) fnc);
                              break;

                           // Fan coils link to fan coil output interfaces in the same way.
                           case (int)(Functions.FAN_COIL):
                              // Reads from fanCoilFunctions, which pass 1 filled by number.
                              fnc = table.fanCoilFunctions[fncNr];
                              //add multi speed fan to its automatic speed fan array
                              fnset = ((TTFanCoil)fnc).FunctionSetList.Values[0];
                              ownerInter = table.GetInterfaceFromRelay(fnset.Load,
                                 fnset.Centrale);

                              ownerInter = table.GetInterfaceFromRelay(fnset.Load,
                                 fnset.Centrale);
                              // The fan is added only to an interface of the fan coil output kind.
                              if (ownerInter != null &&
                                  ownerInter.Kind == Interfaces.INTERFACE_FAN_COIL_OUTPUT)
                                 ownerInter.mFans.Add(fncNr, (TTFanCoil)fnc);
                              break;

                           // Energy becomes dev, so its option lines go to its own parser.
                           case ((int) Functions.ENERGY):

                              dev = table.mEnergyManagement;
                              break;

                           // The remaining hash-keyed functions are found as in pass 2.
                           case (int) (Functions.TW):
                              fnc = table.tcDimmers[TTCDimmerBase.GenerateLookUpKey(byte.Parse(pars[4]), int.Parse(pars[2]))];
                              fncNr = fnc.GetHashCode();
                              break;

                           case (int) (Functions.RGB):
                              fnc =
                                 table.rgbDimmers[TTRGBDimmer.GenerateLookUpKey(byte.Parse(pars[4]), int.Parse(pars[2]))];
                              fncNr = fnc.GetHashCode();
                              break;

                           case (int) (Functions.ASTRO_CLOCK):
                              fnc =
                                 table.AstroClocks[
                                    TTAstroClock.GenerateLookUpKey(byte.Parse(pars[4]), int.Parse(pars[2]))];
                              fncNr = fnc.GetHashCode();
                              break;

                           case (int) (Functions.MOTORGROUP):
                              fnc =
                                 table.motorGroups[TTMotorGroup.GenerateLookUpKey(byte.Parse(pars[4]), int.Parse(pars[2]))];
                              fncNr = fnc.GetHashCode();
                              break;

                           case (int) (Functions.RGBGROUP):
                              fnc =
                                 table.rgbGroups[
                                    TTRgbDimmerGroup.GenerateLookUpKey(byte.Parse(pars[4]), int.Parse(pars[2]))];
                              fncNr = fnc.GetHashCode();
                              break;

                           case (int) (Functions.TWGROUP):
                              fnc =
                                 table.twGroups[TTTCDimmerGroup.GenerateLookUpKey(byte.Parse(pars[4]), int.Parse(pars[2]))];
                              fncNr = fnc.GetHashCode();
                              break;

                           // Other functions are routed to dev or fnc by the same INbtWritable
                           // rule as pass 2.
                           default:
                              var device = table.GetFunctionWithNumber((Functions) type, fncNr, false);
                              if (device is INbtWritable) dev = (INbtWritable) device;
                              else fnc = device;
                              break;
                        }
                        break;

                     // Option lines go to sensor, audio zone, audio source, dev, fnc and
                     // interface, in that order.
                     case "o":
                        // Sensors come first, so the device context wins over any function
                        // context.
                        if (sensor != null)
                        {
                           // Sensor types are grouped by the option layout they use. Types not
                           // listed ignore the line.
                           switch (sensor.GetSensType())
                           {
                              case 1:
                              case 12:
                              case 105:
                                 // Field 1 is the first function, field 2 the second and field 3
                                 // the compensation.
                                 var firstFnc = int.Parse(pars[1]);
                                 // A first function value of 20 is replaced by the second field,
                                 // so both slots get the same function.
                                 if (firstFnc == 20) sensor.SetFnc(0, int.Parse(pars[2]));
                                 else sensor.SetFnc(0, int.Parse(pars[1]));
                                 // The second slot always takes field 2.
                                 sensor.SetFnc(1, int.Parse(pars[2]));
                                 // The load check runs after both functions are set, so it also
                                 // covers the replaced first value.
                                 for (var i = 0; i < 2; i++)
                                 {
                                    // Functions 56 and 57 take no loads, so all three loads for
                                    // that slot are cleared to -1.
                                    if (sensor.GetFnc(i) == 56 || sensor.GetFnc(i) == 57)
                                    {
                                       sensor.SetLd1(i, -1);
                                       sensor.SetLd2(i, -1);
                                       sensor.SetLd3(i, -1);
                                    }
                                 }
                                 // The compensation value is narrowed to a byte before it is
                                 // stored.
                                 sensor.SetCompensationByte((byte) int.Parse(pars[3]));
                                 // Maximum and minimum temperatures are optional, at fields 4 and
                                 // 5.
                                 if (pars.Length > 4) sensor.SetSensMaxTemp(short.Parse(pars[4]));
                                 if (pars.Length > 5) sensor.SetSensMinTemp(short.Parse(pars[5]));
                                 break;

                              // These types store signal type, decimals, unit and a float range.
                              case 7:
                              case 11:
                              case 102:
                              case 107:
                                 // Min and max are parsed with the invariant culture, so the
                                 // decimal separator must be a point.
                                 sensor.mSignalType = int.Parse(pars[1]);
                                 sensor.mDecimals = int.Parse(pars[2]);
                                 sensor.mUnit = pars[3];
                                 // A comma decimal would throw here and drop the rest of the line.
                                 sensor.mMinimum = float.Parse(pars[4], CultureInfo.InvariantCulture);
                                 sensor.mMaximum = float.Parse(pars[5], CultureInfo.InvariantCulture);
                                 break;

                              // These types store pulse counting and real-time display settings in
                              // fields 1 to 7.
                              case 8:
                              case 9:
                                 // All seven fields are required.
                                 sensor.PulseCountPerTotalUnit = int.Parse(pars[1]);
                                 sensor.mDecimals = int.Parse(pars[2]);
                                 sensor.mUnit = pars[3];
                                 sensor.mRTUnit = pars[4];
                                 sensor.ShowRealTime = bool.Parse(pars[5]);
                                 sensor.RTUnitsPerTotalUnit = int.Parse(pars[6]);
                                 // The time base is the last field and is read as an int.
                                 sensor.TimeBase = int.Parse(pars[7]);
                                 break;

                              // System and zone numbers, with optional maximum and minimum
                              // temperatures at fields 3 and 4.
                              case 6:
                                 sensor.mSystemNr = int.Parse(pars[1]);
                                 sensor.mExternalZoneNr = int.Parse(pars[2]);
                                 // When field 3 exists, field 4 must exist as well.
                                 if (pars.Length > 3)
                                 {
                                    sensor.SetSensMaxTemp(short.Parse(pars[3]));
                                    sensor.SetSensMinTemp(short.Parse(pars[4]));
                                 }
                                 break;

                              // Fields 1 to 8 are required. Auto mode, step size and the
                              // temperature range are optional.
                              case 104:
                                 sensor.mSystemNr = int.Parse(pars[1]);
                                 sensor.mExternalZoneNr = int.Parse(pars[2]);
                                 // The speed count comes from field 3, as a plain int.
                                 sensor.SpeedCount = int.Parse(pars[3]);
                                 sensor.mExternalAutoSpeed = bool.Parse(pars[4]);
                                 sensor.AllowHeating = bool.Parse(pars[5]);
                                 sensor.AllowCooling = bool.Parse(pars[6]);
                                 sensor.AllowVentilation = bool.Parse(pars[7]);
                                 sensor.AllowDry = bool.Parse(pars[8]);
                                 // When field 9 exists, field 10 must exist as well.
                                 if (pars.Length > 9)
                                 {
                                    sensor.mExternalAutoMode = bool.Parse(pars[9]);
                                    sensor.StepSize = byte.Parse(pars[10]);
                                 }
                                 // The temperature range sits at 11 and 12 for this type.
                                 if (pars.Length > 11)
                                 {
                                    sensor.SetSensMaxTemp(short.Parse(pars[11]));
                                    sensor.SetSensMinTemp(short.Parse(pars[12]));
                                 }
                                 break;

                              // These types read their fields one position earlier than type 104,
                              // and the system number comes from field 11.
                              case 101:
                              case 106:
                                 // The zone comes first, from field 1.
                                 sensor.mExternalZoneNr = int.Parse(pars[1]);
                                 // The system number is read out of order, from near the end of
                                 // the line.
                                 if (pars.Length > 11) sensor.mSystemNr = int.Parse(pars[11]);
                                 // A line holding only the zone gives a speed count of 3.
                                 if (pars.Length > 2)
                                 {
                                    sensor.SpeedCount = int.Parse(pars[2]);
                                    if (pars.Length > 3)
                                    {
                                       sensor.mExternalAutoSpeed = bool.Parse(pars[3]);
                                       sensor.AllowHeating = bool.Parse(pars[4]);
                                       sensor.AllowCooling = bool.Parse(pars[5]);
                                       sensor.AllowVentilation = bool.Parse(pars[6]);
                                       sensor.AllowDry = bool.Parse(pars[7]);
                                       if (pars.Length > 8)
                                       {
                                          sensor.mExternalAutoMode = bool.Parse(pars[8]);
                                          sensor.StepSize = byte.Parse(pars[9]);
                                       }
                                       // Swing is read only when field 10 exists.
                                       if (pars.Length > 10) sensor.HasSwing = bool.Parse(pars[10]);
                                       if (pars.Length > 12)
                                       {
                                          sensor.SetSensMaxTemp(short.Parse(pars[12]));
                                          sensor.SetSensMinTemp(short.Parse(pars[13]));
                                       }
                                    }
                                 }
                                 else sensor.SpeedCount = 3;
                                 break;
                           }
                        }
                        else if (audZones != null)
                        {
                           // The number of inputs the zone object holds sets how many fields are
                           // read.
                           var inputCount = audZones.mInputs.Length;
                           // Each input reads its own fields. The format test inside gives the
                           // same answer on every iteration.
                           for (var i = 0; i < inputCount; i++)
                           {
                              // parsed is a scratch value. Only the success of TryParse matters.
                              var parsed = false;
                              var isNewFormat = false;
                              // A new-format line is recognised by bools at fields 2 and 5, with 3
                              // fields per input. Old lines use 2 fields per input.
                              if (bool.TryParse(pars[2], out parsed) && bool.TryParse(pars[5], out parsed))
                                 isNewFormat = true;
                              // In an old line field 5 is the source of input 2, a number, so the
                              // bool test fails and the old layout is used.
                              if (isNewFormat)
                              {
                                 try
                                 {
                                    // An empty source or flag marks an unused input. A bad triple
                                    // is skipped and keeps its previous value.
                                    if (pars[1 + i * 3] == "" || pars[2 + i * 3] == "")
                                       audZones.mInputs[i] = new TTAudZoneInput(-1, false, 0);
                                    else
                                       audZones.mInputs[i] = new TTAudZoneInput(int.Parse(pars[1 + i * 3]),
                                          bool.Parse(pars[2 + i * 3]), int.Parse(pars[3 + i * 3]));
                                 }
                                 catch (Exception)
                                 {
                                 }
                              }
                              else
                              {
                                 // For example, input 2 reads source from field 5 and the enabled
                                 // flag from field 6.
                                 var sourceNr = int.Parse(pars[1 + i * 2]);
                                 var enabled = bool.Parse(pars[2 + i * 2]);
                                 // Disabled inputs get source 0, false and -1.
                                 if (!enabled) audZones.mInputs[i] = new TTAudZoneInput(0, false, -1);
                                 else
                                 {
                                    // Old-format zones assume an AV interface. For an IR interface
                                    // the cast throws, and the rest of the line is logged.
                                    if (((AVSoftInterface) inter).OldAudioSourceStart != -1 &&
                                        ((AVSoftInterface) inter).OldAudioSourceStart < 256 && sourceNr >= 256)
                                    {
                                       sourceNr &= 255;
                                    }
                                    // Enabled inputs take the zone's central as their third value.
                                    audZones.mInputs[i] = new TTAudZoneInput(sourceNr, true, audZones.Centrale);
                                 }
                              }
                           }
                        }
                        else if (audSource != null)
                        {
                           // Ten preset names from fields 1 to 10. A shorter line throws after the
                           // earlier names are set.
                           for (var i = 0; i < 10; i++) audSource.SetPresetName(i, pars[i + 1]);
                        }
                        else if (dev != null)
                        {
                           // Self-parsing objects read their own options from field 3.
                           dev.ProcesLineFromNbt(table, buffer, 3, false);
                        }
                        else if (fnc != null)
                        {
                           // Local moods: room in field 1, icon in field 2 and delays after that.
                           if (fnc.GetType() == typeof (TTLocalMood))
                           {
                              var localmood = (TTLocalMood) fnc;
                              // Room and icon are parsed before the dimmable check, so they can be
                              // copied to the dimmer group.
                              localmood.Room = int.Parse(pars[1]);
                              localmood.Icon = int.Parse(pars[2]);
                              // Only moods flagged dimmable in pass 1 touch a dimmer group.
                              if (localmood.Dimmable)
                              {
                                 // arraysize still holds this mood's number from its "F" line. Its
                                 // dimmer group must share that number.
                                 var dimgroup = table.dimmerGroups[arraysize];
                                 dimgroup.Room = localmood.Room;
                                 dimgroup.Icon = localmood.Icon;
                              }
                              // Without delay fields the existing mDelay is kept.
                              if ((pars.Length > 3))
                              {
                                 // Delays go into a fixed array of 10. More than 10 delay fields
                                 // throw after the first 10 are stored.
                                 localmood.mDelay = new int[10];
                                 // For example, "o;4;12;0;5" gives room 4, icon 12, and delays 0
                                 // and 5 in the first two slots.
                                 for (var i = 3; i < pars.Length; i++)
                                 {
                                    localmood.mDelay[i - 3] = int.Parse(pars[i]);
                                 }
                              }
                           }

                           else if (fnc.GetType() == typeof (TTTimedFnc))
                           {
                              // For example, "o;5" gives delay 5, while "o;2;7;30" gives room 2,
                              // icon 7 and delay 30.
                              var offset = 1;
                              // More than two fields means the room and icon come first.
                              if ((pars.Length > 2))
                              {
                                 ((TTTimedFnc) fnc).Room = int.Parse(pars[1]);
                                 ((TTTimedFnc) fnc).Icon = int.Parse(pars[2]);
                                 offset = 3;
                              }
                              ((TTTimedFnc) fnc).mDelay = int.Parse(pars[offset]);
                           }
                           else if (fnc is TTMotionDetector)
                           {
                              ((TTMotionDetector) fnc).Delay = int.Parse(pars[1]);
                              // The interface address is built from the fields starting at index
                              // 2.
                              if (pars.Length > 2) ((TTMotionDetector) fnc).InterfaceAddress = new BusAdres(pars, 2);
                           }
                           else if (fnc.GetType() == typeof (TTCondition))
                           {
                              // Condition options are handed over as the whole field array.
                              var cnd = (TTCondition) fnc;
                              cnd.SetOptions(pars);
                           }
                           else if (fnc.GetType() == typeof (TTProcesFnc))
                           {
                              // Settings 0 and 1 come from fields 1 and 2.
                              var prc = (TTProcesFnc) fnc;
                              prc.SetSetting(0, int.Parse(pars[1]));
                              prc.SetSetting(1, int.Parse(pars[2]));
                           }

                           else if (fnc.GetType() == typeof (TTFanFnc))
                           {
                              // Setting and delay come from fields 1 and 2.
                              var fanfnc = (TTFanFnc) fnc;
                              fanfnc.mSetting = int.Parse(pars[1]);
                              fanfnc.mDelay = int.Parse(pars[2]);
                           }

                           else if (fnc.GetType() == typeof (TTVentilation))
                           {
                              // Control type and speeds come from fields 3 and 4, then room and
                              // icon from fields 1 and 2.
                              var ventFnc = (TTVentilation) fnc;
                              ventFnc.VentilationControlType = (FanControlType) (byte) int.Parse(pars[3]);
                              ventFnc.SupportedFanSpeeds = (FanSupportedSpeeds) (byte) int.Parse(pars[4]);
                              ventFnc.Room = int.Parse(pars[1]);
                              ventFnc.Icon = int.Parse(pars[2]);
                           }

                           else if (fnc is TTFanCoil)
                           {
                              // Fan coil options are fields 1 to 8, with two optional flags at 9
                              // and 10.
                              var fanCoil = fnc as TTFanCoil;
                              fanCoil.VentilationControlType = (FanControlType) (byte) int.Parse(pars[1]);
                              fanCoil.SupportedFanSpeeds = (FanSupportedSpeeds) (byte) int.Parse(pars[2]);
                              fanCoil.mSwitchOnDelay = int.Parse(pars[3]);
                              fanCoil.mSwitchOffDelay = int.Parse(pars[4]);
                              fanCoil.mValveProtection = bool.Parse(pars[5]);
                              fanCoil.mAllowHeating = bool.Parse(pars[6]);
                              fanCoil.mAllowCooling = bool.Parse(pars[7]);
                              fanCoil.mAllowVentilation = bool.Parse(pars[8]);
                              // Both flags are read only when index 10 exists.
                              if (pars.Length > 10)
                              {
                                 bool result = false;
                                 // TryParse leaves false on bad text, while the next flag uses
                                 // Parse and throws.
                                 bool.TryParse(pars[9], out result);
                                 fanCoil.FanHeatingAlwaysOn = result;
                                 // The cooling flag is strict, unlike the heating flag.
                                 fanCoil.FanCoolingAlwaysOn = bool.Parse(pars[10]);
                              }
                           }
                           else if (fnc.GetType() == typeof (TTMessage))
                           {
                              // Messages have text 1, then either LCD interfaces and beeps, or
                              // text lines and addresses.
                              var msgFnc = (TTMessage) fnc;
                              // Only trailing spaces are trimmed.
                              msgFnc.SetText1(pars[1].TrimEnd(' '));
                              // The type was set in pass 1 from field 4 of the "F" line.
                              if (msgFnc.mMessageType != (byte) MessageType.WhatsApp)
                              {
                                 msgFnc.SetText2(pars[2].TrimEnd(' '));
                                 // The last field is the beep count. Fields in between are LCD
                                 // interface numbers, with duplicates ignored.
                                 for (var i = 3; i < (pars.Length - 1); i++)
                                 {
                                    if (!msgFnc.mInterfaces.ContainsKey(int.Parse(pars[i])))
                                       msgFnc.mInterfaces.Add(int.Parse(pars[i]),
                                          new LcdInfo(int.Parse(pars[i]), true));
                                 }
                                 // For example, "o;Hi;There;3;5;3;2" adds interfaces 3 and 5 once
                                 // each and sets 2 beeps.
                                 msgFnc.SetBeeps(int.Parse(pars[pars.Length - 1]));
                              }

                              else
                              {
                                 // For this message type, "#" in the stored text stands for a line
                                 // break.
                                 msgFnc.SetText2(pars[2].TrimEnd(' ').Replace("#", "\r\n"));
                                 // Fields from 3 on are addresses. Empty fields are skipped.
                                 for (var i = 3; i < pars.Length; i++)
                                    if (pars[i] != "")
                                       msgFnc.mEMailAdressen.Add(pars[i]);
                              }
                           }
                           else if (fnc is TTAstroClock)
                           {
                              // Offsets are applied in field order to the event slots from pass 2.
                              var clock = (TTAstroClock) fnc;
                              // The slot index starts at 0 for field 1.
                              var eventindex = 0;
                              // Offsets are applied in file order to the events created in pass 2.
                              foreach (var d in pars.Skip(1))
                              {
                                 // The offset is parsed with the current culture.
                                 var dd = double.Parse(d);
                                 clock.EventAction[eventindex] =
                                    new Tuple<TTAstroClock.Events, double, TTFncSet>(clock.EventAction[eventindex].Item1, dd,
                                       clock.EventAction[eventindex].Item3);
                                 eventindex++;
                              }
                           }
                           else if (fnc is INbtOptionsSerializable)
                           {
                              ((INbtOptionsSerializable) fnc).DeserializeNbtOptions(table, buffer.Replace("o;", ""));
                           }
                           else if (fnc is TTScreenDevice)
                           {
                              // Screen devices store room and icon from fields 1 and 2.
                              var screen = (TTScreenDevice) fnc;
                              screen.Room = int.Parse(pars[1]);
                              screen.Icon = int.Parse(pars[2]);
                           }
                        }
                        else if (inter != null)
                        {
                           // Reached when no device or function is current, so the line belongs to
                           // the interface itself.
                           if (Interface.GetIOType(inter.GetKind()) == Interface.INPUT)
                           {
                              // Input interfaces either deserialise the whole line or parse it
                              // from field 3.
                              var inputInterface = (InputInterface) inter;
                              // The flag set in pass 1 lets input interfaces remap zone references
                              // that were folded.
                              if (inputInterface is INbtOptionsSerializable)
                                 ((INbtOptionsSerializable) inputInterface).DeserializeNbtOptions(table, buffer);
                              else
                                 inputInterface.ProcesLineFromNbt(table, buffer, 3, changedAudioZoneLoad);
                           }
                           else if (inter.Kind == Interfaces.INTERFACE_DIMMER_LATCH_OUTPUT)
                           {
                              // Latch dimmer interfaces read an 8-bit option mask from field 1.
                              var outputInterface = (OutputInterface) inter;
                              // Field 1 is parsed as an int. Only its low 8 bits are tested below.
                              var options = int.Parse(pars[1]);
                              // The loop covers dimmers 0 to 7, so the interface must hold at
                              // least eight dimmers.
                              for (var i = 0; i < 8; i++)
                              {
                                 var option = false;
                                 // Bit i of the options value sets the option of dimmer i. For
                                 // example, 17 sets dimmers 0 and 4.
                                 if ((options & 1 << i) != 0) option = true;
                                 outputInterface.mDimmers[i].Option = option;
                              }
                              // When dimmers 0 and 4 are both optioned, a relay latch interface is
                              // created at the next bus address and takes the dimmers' names.
                              if (outputInterface.mDimmers[0].Option && outputInterface.mDimmers[4].Option)
                              {
                                 // Returns four start values, which are used as the relay, dim,
                                 // other and sensor starts of the new interface.
                                 var latch = table.GetNextOLatch((int) Interfaces.INTERFACE_RELAY_LATCH_OUTPUT,
                                    inter.Address.CentralUnit);
                                 // The relay interface sits at the next autobus address on the
                                 // same bus.
                                 var relayBus = new BusAdres(inter.Address.CentralUnit, inter.Address.Autobus,
                                    inter.Address.AutobusAddress + 1);
                                 // It takes the latch interface's name.
                                 var relayInterface = new OutputInterface(inter.Name,
                                    (int) Interfaces.INTERFACE_RELAY_LATCH_OUTPUT, relayBus, latch[0], latch[1], latch[2],
                                    latch[3]);
                                 // An interface already at that address throws here and is logged.
                                 table.ointerfaces.Add(relayBus.GetHashCode(), relayInterface);
                                 // Each relay takes the name of the dimmer with the same index.
                                 for (var i = 0; i < 8; i++)
                                 {
                                    var dimmer = inter.mDimmers[i];
                                    var relay = relayInterface.mRelays[i];
                                    relay.Name = dimmer.Name;
                                 }
                              }
                              else
                              {
                                 // The lookup throws when no interface exists at the next address,
                                 // and the catch ignores that.
                                 try
                                 {
                                    // Otherwise an existing relay interface at the next address
                                    // copies the options. If there is none, it is ignored.
                                    var relayInterface = table.ointerfaces[new BusAdres(inter.Address.CentralUnit,
                                       inter.Address.Autobus, inter.Address.AutobusAddress + 1).GetHashCode()];
                                    for (var i = 0; i < 8; i++)
                                    {
                                       var dimmer = inter.mDimmers[i];
                                       var relay = relayInterface.mRelays[i];
                                       relay.Option = dimmer.Option;
                                    }
                                 }
                                 catch (Exception)
                                 {
                                 }
                              }
                           }
                        }
                        else
                        {
                           // Reached when no context of any kind is current.
                           throw new Exception(
                              "Could not parse option line due to missing parent interface,device or function");
                        }
                        break;

                     // Voice names go to a screen function when one is current, otherwise to a
                     // relay or dimmer output.
                     case "v":

                        // Screens take priority over the output context.
                        bool isScreen;
                        if (fnc != null)
                        {
                            isScreen = fnc is TTScreenDevice;
                        }
                        else
                        {
                            isScreen = false;
                        }

                        if (isScreen)
                        {
                            ((TTScreenDevice)fnc).VoiceFriendlyName = pars[1];
                        }
                        else if (output != null)
                        {
                            // Any other context ignores the line.
                            output.VoiceFriendlyName = pars[1];
                        }
                        break;
                     // Only sensor sets are handled here. Other set lines were handled in pass 2.
                     case "-":
                        if (sensor != null)
                        {
                           // The result of this first read is discarded. Only the table-aware
                           // ReadFncSet result is applied.
                           ReadTTFncSet(pars, true);
                           // This read gets the table, so it can resolve references to objects
                           // built earlier.
                           var sensorFncSet = ReadFncSet(pars, false, table);
                           // The sensor decides from the tag in field 1 where the set goes.
                           sensor.ReadFncSetFromNbt(sensorFncSet, pars[1], table);
                        }
                        break;
                     // Lines that passes 1 and 2 already handled are skipped.
                     default:
                        break;
                  }
               }
               catch (Exception ex)
               {
                  _relayLogStream.OnNext(new LogEntry(Origin.File, "ReadFile", GetType().Name,
                     string.Format("Failed to parse line {0} in pass 3 with parser version 3. {1}", linecount, ex.Message),
                     ex.StackTrace, EventLogEntryType.Error));
                  lastAction = err;
                  warning = true;
               }
            }
            // All readers are closed before the result is decided.
            file.Close();

            // The "TTHIF" marker is checked only after all passes have run, so a file without it
            // is parsed in full and then discarded.
            if (isHif == false)
            {
               // The table passed in has been filled anyway. Only the return value tells the
               // caller the file is not accepted.
               return null;
            }

            #endregion

            // Runs only after all three passes, so local moods already have their dimmer groups,
            // rooms and icons.
            removeDimmerLocalMoods(table);
            // The dialog blocks until the user closes it, and only then is the table returned.
            if (warning)
                System.Windows.Forms.MessageBox.Show(
                           RsmText.GetString("msbText38") + "\n\rLast action: " + lastAction,
                           "CYLADEX " + RsmPro.GetString("Domotic_System"));
         }
         catch (Exception ex)
         {
            // Reached for faults outside the per-line handlers, such as a missing or unreadable
            // file.
            _relayLogStream.OnNext(new LogEntry(Origin.File, "ReadFile", GetType().Name,
               string.Format("Failed to parse local.ini with version 3. {0}", ex.Message),
               ex.StackTrace, EventLogEntryType.Error));
            
            // Closes whichever pass's reader was open.
            if (file != null) { file.Close(); }
            // The caller gets null even though the table may be partly filled.
            return null;
         }
         // Returns the same table object that was passed in.
         return table;
      }
   }
}
