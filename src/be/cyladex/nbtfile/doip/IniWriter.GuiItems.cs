/*
 * Serializes GUI buttons into ITEMS, URLS and GOTOS XML elements, each entry carrying its function
 * address, visibility, picture, position and pop-up rectangle attributes. WriteItems and WriteUrls
 * filter buttons through GuiButtonMustBeWritten, then share WriteGuiButtonImageProperties (and
 * WriteGuiButtonPopUpProperties) with WriteGoTos. While writing items, the device behind each
 * button is recorded into caller-owned sensor, motor and audio-zone key lists, which therefore
 * accumulate across calls. WriteIrdbCodes exports the serial device code lists of all input
 * interfaces, and ZoekCentrale walks the device table, recursing through intermediate functions,
 * to find the central unit that drives a given function and load.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Subjects;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml;
using be.cyladex.guitable.guitable;
using be.cyladex.irtable.irtable;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip.Definitions;
using be.cyladex.nbtfile.doip.groups;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.nbtfile.interfaces;


namespace be.cyladex.nbtfile.doip
{
    public partial class IniWriter : ILogProvider, IDisposable
    {
        /// <summary>
        /// Icon descriptor whose equality and CompareTo both look at mName, mOn and mVert only;
        /// mArrow takes no part, so an arrow icon matches a non-arrow icon with the same name,
        /// vertical flag and mOn false.
        /// </summary>
        private class OLEDIconFile : IComparable
        {
            public string mName = "";
            public bool mOn;
            public bool mVert;
            public bool mArrow;

            /// <summary>
            /// Builds a non-arrow icon, setting mArrow false explicitly.
            /// </summary>
            public OLEDIconFile(string name, bool on, bool vert)
            {
                mName = name;
                mOn = on;
                mVert = vert;
                mArrow = false;
            }

            /// <summary>
            /// Builds an arrow icon; mOn is not assigned here, so it keeps its default of false.
            /// </summary>
            public OLEDIconFile(string name, bool vert)
            {
                mName = name;
                mVert = vert;
                mArrow = true;
            }

            /// <summary>
            /// Accepts only objects of exactly this type, so instances of a derived type never
            /// compare equal. The name comparison is the default ordinal, case-sensitive string
            /// equality.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;
                if (obj.GetType() != typeof(OLEDIconFile)) return false;
                OLEDIconFile f = (OLEDIconFile)obj;
                if (f.mName.Equals(mName) && f.mOn == mOn && f.mVert == mVert) return true;
                else return false;
            }
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// Typed overload with the same three-field rule; a null argument gives false instead
            /// of an exception.
            /// </summary>
            public bool Equals(OLEDIconFile oif)
            {
                if (oif == null) return false;
                if (oif.mName.Equals(mName) && oif.mOn == mOn && oif.mVert == mVert) return true;
                else return false;
            }

            /// <summary>
            /// Returns 0 when the three fields match, 1 when they differ, and -1 when the argument
            /// is not exactly this type.
            /// </summary>
            public int CompareTo(object obj)
            {
                if (obj.GetType() != typeof(OLEDIconFile)) return -1;
                OLEDIconFile f = (OLEDIconFile)obj;
                if (f.mName.Equals(mName) && f.mOn == mOn && f.mVert == mVert) return 0;
                else return 1;
            }
        }

        internal static Byte[] b_array = { 0x00, 0x00, 0x00, 0x00 };

        /// <summary>
        /// Writes one ITEM per button that passes the visibility filter. Most attributes come from
        /// the set returned by CheckTTFncSetForWrite, while the filter, the zone-scenes test, the
        /// mood test and the room visibility lookup use the button's own mFncSet. Each written item
        /// also adds its device key to SensZones, Motors or AudZones.
        /// </summary>
        private void WriteItems(XmlTextWriter writer, List<GuiButton> items, int WriteAction, GuiPage pg, DoipGuiTable gt, DoipTable tabel, List<int> SensZones, List<int> AudZones, List<int> Motors, IIconConfigurationsRepository configurationsRepository)
        {
            writer.WriteStartElement("ITEMS");
            foreach (GuiButton it in items)
            {
                if (GuiButtonMustBeWritten(it.mFncSet.GetTTAdres(), pg.GetIndex(), gt, WriteAction))
                {
                    TTFncSet ttfnc = it.mFncSet.CheckTTFncSetForWrite();
                    writer.WriteStartElement("ITEM");
                    int function = ttfnc.mFnc;
                    int load = ttfnc.Load;

                    // Registration happens before the motor remapping below, so a ZONE or
                    // DOUBLE_CURTAINS item is still recorded under its own function, which
                    // AddDeviceKeyToGuiList files with the motors anyway.
                    AddDeviceKeyToGuiList(ttfnc, SensZones, Motors, AudZones);

                    // The parent link is only emitted for positive IDs; 0 or negative means no
                    // attribute at all.
                    if (it.ParentDeviceID > 0)
                        writer.WriteAttributeString("parentItemID", it.ParentDeviceID.ToString());

                    // MOTOR, ZONE and DOUBLE_CURTAINS are all written as MOTOR. A load above
                    // 0x10000 keeps only its low 16 bits, e.g. 0x10005 becomes 5; exactly 0x10000
                    // is not above the limit and is written unchanged.
                    switch (function)
                    {
                        case (int)TTFnc.Fnc.MOTOR:
                        case (int)TTFnc.Fnc.ZONE:
                        case (int)TTFnc.Fnc.DOUBLE_CURTAINS:
                            function = (int)TTFnc.Fnc.MOTOR;
                            if (load > 0x10000) load = load & 0xFFFF;
                            break;
                    }

                    // For the zone-scenes action the extra function set names the target zone: its
                    // device is registered too and its table name becomes the target attribute.
                    if (it.mFncSet.Act == (byte)TTFnc.Action.ZONESCENES)
                    {
                        TTFncSet ttfs = ttfnc.GetExtraFncSet();
                        AddDeviceKeyToGuiList(ttfs, SensZones, Motors, AudZones);
                        writer.WriteAttributeString("target", tabel.GetName(ttfs.GetTTAdres()));
                    }
                    // A MOOD whose button action is 2 is written with the CHANNEL function code;
                    // the act attribute below still comes from the write set.
                    if (function == (int)TTFnc.Fnc.MOOD && it.mFncSet.Act == 2) function = (int)TTFnc.Fnc.CHANNEL;

                    writer.WriteAttributeString("cen", ttfnc.Centrale.ToString() ?? "");
                    writer.WriteAttributeString("fnc", function.ToString() ?? "");
                    writer.WriteAttributeString("ld", load.ToString() ?? "");
                    writer.WriteAttributeString("act", ttfnc.Act.ToString() ?? "");
                    writer.WriteAttributeString("lvl", ttfnc.Lvl.ToString() ?? "");
                    writer.WriteAttributeString("opt", ttfnc.mOpt.ToString() ?? "");
                    // Emits data0, data1, … one attribute per element of Data; no data attributes
                    // appear when Data is null.
                    if (ttfnc.Data != null)
                    {
                        for (int i = 0; i < ttfnc.Data.Length; i++)
                            writer.WriteAttributeString("data" + i, ttfnc.Data[i].ToString() ?? "");
                    }
                    // Visibility is looked up for this button's address in the current page's room
                    // index.
                    writer.WriteAttributeString("visible", gt.GetItemVisibleOnRoom(it.mFncSet.GetTTAdres(), pg.GetIndex()).ToString() ?? "");
                    WriteGuiButtonImageProperties(writer, it, gt.IsFloorPlanBased(), configurationsRepository, tabel);
                    WriteGuiButtonPopUpProperties(writer, it);
                    writer.WriteAttributeString("readonly", it.mReadOnly.ToString() ?? "");

                    // Write action 2 forces pwdprotect to False; every other action writes the
                    // button's protection ID.
                    if (WriteAction == 2)
                        writer.WriteAttributeString("pwdprotect", false.ToString() ?? "");
                    else writer.WriteAttributeString("pwdprotect", it.GetProtectionID().ToString());
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Builds a lookup key from centrale and load and adds it once per list. Sensors use load
        /// (cut to 16 bits) OR centrale shifted by 12, e.g. centrale 2, load 5 gives 0x2005.
        /// Motors, motor groups, double curtains and zones shift centrale by 16, e.g. centrale 2,
        /// load 0x10005 gives 0x20005. LCS122_CMD uses the audio-zone key; other functions add
        /// nothing.
        /// </summary>
        private void AddDeviceKeyToGuiList(TTFncSet ttfs, List<int> SensZones, List<int> Motors, List<int> AudZones)
        {
            switch (ttfs.mFnc)
            {
                case (int)TTFnc.Fnc.SENSOR:
                    // The cast applies to Load only, before the OR, so a load of 0x1000 or more
                    // overlaps the shifted centrale bits in the sensor key.
                    if (!SensZones.Contains((ushort)ttfs.Load | (ttfs.Centrale << 12)))
                        SensZones.Add((ushort)ttfs.Load | (ttfs.Centrale << 12));
                    break;
                case (int)TTFnc.Fnc.MOTOR:
                case (int)TTFnc.Fnc.MOTOR_GROUP:
                case (int)TTFnc.Fnc.DOUBLE_CURTAINS:
                case (int)TTFnc.Fnc.ZONE:
                    if (!Motors.Contains((ushort)ttfs.Load | (ttfs.Centrale << 16)))
                        Motors.Add((ushort)ttfs.Load | (ttfs.Centrale << 16));
                    break;
                case (int)TTFnc.Fnc.LCS122_CMD:
                    int zoneKey = TTAudioZone.GenerateLookUpKey(ttfs.Centrale, ttfs.Load);
                    if (!AudZones.Contains(zoneKey)) AudZones.Add(zoneKey);
                    break;
            }
        }

        /// <summary>
        /// Writes one URL element per button that passes the visibility filter. Unlike WriteItems
        /// it registers no device keys and writes no cen, lvl, opt or data attributes.
        /// </summary>
        private void WriteUrls(XmlTextWriter writer, List<GuiButton> urls, int WriteAction, GuiPage pg, DoipGuiTable gt, DoipTable tabel, IIconConfigurationsRepository configurationsRepository)
        {
            writer.WriteStartElement("URLS");
            foreach (GuiButton it in urls)
            {
                if (GuiButtonMustBeWritten(it.mFncSet.GetTTAdres(), pg.GetIndex(), gt, WriteAction))
                {
                    writer.WriteStartElement("URL");
                    string url = it.mTarget;
                    // A video doorphone with a positive load is written as URL_DOORPHONE, and its
                    // URL is taken from the table's doorphone entry for that load when one exists,
                    // otherwise from the button's target.
                    if (it.mFncSet.mFnc == (int)TTFnc.Fnc.VIDEO_DOORPHONE && it.mFncSet.Load > 0)
                    {
                        writer.WriteAttributeString("fnc", ((int)TTFnc.Fnc.URL_DOORPHONE).ToString() ?? "");
                        if (tabel.videoDoorPhones.ContainsKey((int)it.mFncSet.Load)) url = tabel.videoDoorPhones[(int)it.mFncSet.Load].Url;
                        // Assigning SHOW_URL changes the button's own function set, not only the
                        // output, and it happens before the act attribute is written, so the file
                        // shows SHOW_URL rather than 0.
                        if (it.mFncSet.Act == 0) it.mFncSet.Act = (byte)TTFnc.Action.SHOW_URL;
                    }
                    else
                    {
                        // Other URL buttons map their action to a function code: SHOW_URL to
                        // URL_DOORPHONE, SHOW_AUDIO to URL_AUDIOFILE, anything else keeps the
                        // button's own function.
                        switch (it.mFncSet.Act)
                        {
                            case (byte)TTFnc.Action.SHOW_URL:
                                writer.WriteAttributeString("fnc", ((int)TTFnc.Fnc.URL_DOORPHONE).ToString() ?? "");
                                break;
                            case (byte)TTFnc.Action.SHOW_AUDIO:
                                writer.WriteAttributeString("fnc", ((int)TTFnc.Fnc.URL_AUDIOFILE).ToString() ?? "");
                                break;
                            default:
                                writer.WriteAttributeString("fnc", it.mFncSet.mFnc.ToString() ?? "");
                                break;
                        }
                    }
                    writer.WriteAttributeString("act", it.mFncSet.Act.ToString() ?? "");
                    writer.WriteAttributeString("ld", it.mFncSet.Load.ToString() ?? "");
                    writer.WriteAttributeString("target", url);
                    writer.WriteAttributeString("visible", gt.GetItemVisibleOnRoom(it.mFncSet.GetTTAdres(), pg.GetIndex()).ToString() ?? "");
                    WriteGuiButtonImageProperties(writer, it, gt.IsFloorPlanBased(), configurationsRepository, tabel);
                    WriteGuiButtonPopUpProperties(writer, it);
                    writer.WriteAttributeString("readonly", it.mReadOnly.ToString() ?? "");

                    if (WriteAction == 2)
                        writer.WriteAttributeString("pwdprotect", false.ToString() ?? "");
                    else writer.WriteAttributeString("pwdprotect", it.GetProtectionID().ToString());
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes one GOTO per button that targets a page, storing that page's index. Buttons
        /// without a target page are skipped; there is no visibility filter and no pop-up
        /// attributes here.
        /// </summary>
        private void WriteGoTos(XmlTextWriter writer, List<GuiButton> go, bool isFloorplanbased, IIconConfigurationsRepository configurationsRepository, DoipTable tabel)
        {
            writer.WriteStartElement("GOTOS");
            foreach (GuiButton it in go)
            {
                GuiPage pg = it.mPageTarget;
                if (pg != null)
                {
                    int prIndex = it.mPageTarget.GetIndex();
                    writer.WriteStartElement("GOTO");
                    writer.WriteAttributeString("index", prIndex.ToString() ?? "");
                    WriteGuiButtonImageProperties(writer, it, isFloorplanbased, configurationsRepository, tabel);
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes icon, category, picture and geometry attributes shared by items, URLs and GOTOs.
        /// Floor-plan GUIs point pic at the button's image under "GUI Data/"; otherwise pic starts
        /// as the default icon of the first icon configuration with the button's category, or empty
        /// when there is none.
        /// </summary>
        private void WriteGuiButtonImageProperties(XmlTextWriter writer, GuiButton it, bool isFloorplanBased, IIconConfigurationsRepository configurationsRepository, DoipTable tabel)
        {
            var cat = it.Category;
            var icon = it.mIcon;
            writer.WriteAttributeString("icon", icon.ToString() ?? "");
            writer.WriteAttributeString("category", cat.ToString() ?? "");
            if (isFloorplanBased)
                writer.WriteAttributeString("pic", "GUI Data/" + it.GetImageNameForNbt());
            else
            {
                var iconSelectionFunction = configurationsRepository.GetIconConfigurations().Where(x => x.CategorieId == it.Category).FirstOrDefault();
                string pic = "";
                if (iconSelectionFunction != null)
                    pic = iconSelectionFunction.DefaultIcon;
                if (it.mFncSet != null)
                {
                    // For motor, double-curtain and motor-group buttons the picture is chosen from
                    // the motor type instead of the category default.
                    if ((it.mFncSet.mFnc == (int)TTFnc.Fnc.MOTOR || it.mFncSet.mFnc == (int)TTFnc.Fnc.DOUBLE_CURTAINS) || it.mFncSet.mFnc == (int)TTFnc.Fnc.MOTOR_GROUP)
                    {
                        // ROLLER_BLINDS is the fallback, so a motor button matching no device
                        // still gets "blind01".
                        MotorType.MotorTypes mt = MotorType.MotorTypes.ROLLER_BLINDS;
                        // The three searches run in order and each match overwrites mt, so a
                        // motor-group match beats an output-interface motor, which beats a motor
                        // function.
                        foreach (TTMotorFnc tmf in tabel.motorfncs.Values)
                        {
                            if (tmf.mAdres.Equals(it.mFncSet.GetTTAdres()))
                            {
                                mt = tmf.mMotorType.TypeOfMotor;
                            }
                        }
                        foreach (var outputInterface in tabel.ointerfaces.Values)
                        {
                            foreach (var motorEntry in outputInterface.mMotors)
                            {
                                // An output-interface motor is addressed by the interface's
                                // central unit, the MOTOR function and load mMotStart plus the
                                // motor's key, e.g. mMotStart 8 and key 2 give load 10.
                                if (it.mFncSet.AddresEquals(outputInterface.Address.CentralUnit, (int)TTFnc.Fnc.MOTOR, outputInterface.mMotStart + motorEntry.Key))
                                {
                                    mt = motorEntry.Value.mMotorType.TypeOfMotor;
                                }
                            }
                        }
                        foreach (TTMotorGroup tmg in tabel.motorGroups.Values)
                        {
                            if (tmg.mAdres.Equals(it.mFncSet.GetTTAdres()))
                            {
                                // A motor group takes the type of its first motor.
                                mt = tmg.Motors[0].mMotorType.TypeOfMotor;
                            }
                        }
                        // Motor types not listed below leave pic at the category default chosen
                        // earlier.
                        switch (mt)
                        {
                            case MotorType.MotorTypes.ROLLER_BLINDS:
                                pic = "blind01";
                                break;
                            case MotorType.MotorTypes.AMERICAN_STORES:
                                pic = "blind03";
                                break;
                            case MotorType.MotorTypes.CURTAINS_LEFT:
                                pic = "blind12";
                                break;
                            case MotorType.MotorTypes.CURTAINS_RIGHT:
                                pic = "blind13";
                                break;
                            case MotorType.MotorTypes.DOUBLE_CURTAINS:
                                pic = "blind11";
                                break;
                            case MotorType.MotorTypes.SLATTED_BLINDS_HORIZONTAL:
                                pic = "blind05";
                                break;
                            case MotorType.MotorTypes.SLATTED_BLINDS_VERTICAL_LEFT:
                                pic = "blind09";
                                break;
                            case MotorType.MotorTypes.SLATTED_BLINDS_VERTICAL_RIGHT:
                                pic = "blind10";
                                break;
                            case MotorType.MotorTypes.SLATTED_BLINDS_VERTICAL_DOUBLE:
                                pic = "blinds02";
                                break;
                            case MotorType.MotorTypes.ROLLER_SHUTTER:
                                pic = "blind01";
                                break;
                            case MotorType.MotorTypes.DOUBLE_SHUTTERS:
                                pic = "blind04";
                                break;
                            case MotorType.MotorTypes.GARAGE_DOOR:
                                pic = "gate02";
                                break;
                            case MotorType.MotorTypes.SLIDING_GATE_LEFT:
                                pic = "gate03";
                                break;
                            case MotorType.MotorTypes.SLIDING_GATE_RIGHT:
                                pic = "gate04";
                                break;
                            case MotorType.MotorTypes.DOUBLE_GATE:
                                pic = "gate01";
                                break;
                            case MotorType.MotorTypes.SINGLE_GATE:
                                pic = "door01";
                                break;
                            case MotorType.MotorTypes.AWNING:
                                pic = "blind06";
                                break;
                            case MotorType.MotorTypes.FIXED_SLATS_HORIZONTAL:
                                pic = "blind07";
                                break;
                            case MotorType.MotorTypes.FIXED_SLATS_VERTICAL:
                                pic = "blind08";
                                break;
                            case MotorType.MotorTypes.ROOF_WINDOW:
                                pic = "window01";
                                break;
                        }
                    }
                }
                writer.WriteAttributeString("pic", pic);
            }
            writer.WriteAttributeString("showpic", it.mShowImage.ToString() ?? "");
            writer.WriteAttributeString("scalepic", it.mScaleImage.ToString() ?? "");
            // A button without an image raises NullReferenceException here, and both sizes are
            // then written as 0.
            try
            {
                writer.WriteAttributeString("imgwidth", it.Image.Width.ToString() ?? "");
                writer.WriteAttributeString("imgheight", it.Image.Height.ToString() ?? "");
            }
            catch (NullReferenceException)
            {
                writer.WriteAttributeString("imgwidth", "0");
                writer.WriteAttributeString("imgheight", "0");
            }
            // Position and size are the button's own Left, Top, Width and Height.
            writer.WriteAttributeString("xpos", it.Left.ToString() ?? "");
            writer.WriteAttributeString("ypos", it.Top.ToString() ?? "");
            writer.WriteAttributeString("width", it.Width.ToString() ?? "");
            writer.WriteAttributeString("height", it.Height.ToString() ?? "");
            writer.WriteAttributeString("name", it.ButtonText);
            writer.WriteAttributeString("text", it.mTextLoc.ToString() ?? "");
            writer.WriteAttributeString("angle", it.mAngle.ToString() ?? "");
            writer.WriteAttributeString("scale", it.mScale.ToString() ?? "");
        }

        /// <summary>
        /// Writes the pop-up open flags and the four coordinates of the button's display rectangle.
        /// </summary>
        private void WriteGuiButtonPopUpProperties(XmlTextWriter writer, GuiButton it)
        {
            writer.WriteAttributeString("defopen", it.mDefaultOpen.ToString() ?? "");
            writer.WriteAttributeString("alldefopen", it.mAllDefaultOpen.ToString() ?? "");
            writer.WriteAttributeString("dispx", it.GetDisplayRect().X.ToString() ?? "");
            writer.WriteAttributeString("dispy", it.GetDisplayRect().Y.ToString() ?? "");
            writer.WriteAttributeString("dispwidth", it.GetDisplayRect().Width.ToString() ?? "");
            writer.WriteAttributeString("dispheight", it.GetDisplayRect().Height.ToString() ?? "");
        }

        /// <summary>
        /// Pages are filtered only when the GUI table's TDS is 15101; then write action 1 keeps
        /// every page and other actions keep only visible pages.
        /// </summary>
        private bool GuiPageMustBeWritten(GuiPage gp, DoipGuiTable gt, int WriteAction)
        {
            if (gt.TDS != 15101) return true;
            else if (WriteAction == 1) return true;
            else if (gp.mVisible) return true;
            else return false;
        }

        /// <summary>
        /// Same rule as for pages, but visibility is the button's visibility in the given room.
        /// </summary>
        private bool GuiButtonMustBeWritten(TTAdres adr, int roomNr, DoipGuiTable gt, int WriteAction)
        {
            if (gt.TDS != 15101) return true;
            else if (WriteAction == 1) return true;
            else if (gt.GetItemVisibleOnRoom(adr, roomNr)) return true;
            else return false;
        }

        /// <summary>
        /// Each input interface adds its serial device codes to the standard and the custom list.
        /// irdb.ini is always written under DirName; custom.irdb only when writeAction is 3.
        /// </summary>
        private void WriteIrdbCodes(DoipTable tabel, int writeAction)
        {
            SortedList<string, List<string>> sl = new SortedList<string, List<string>>();
            SortedList<string, List<string>> custom = new SortedList<string, List<string>>();

            foreach (InputInterface ii in tabel.InputInterfaces.Values)
            {
                ii.AddSerialDevicesToList(sl, custom);
            }

            SerialLibrary slIRDB = new SerialLibrary();
            slIRDB.SaveIRDB(DirName + "\\irdb.ini", false, sl, false);
            if (writeAction == 3)
                slIRDB.SaveIRDB(DirName + "\\custom.irdb", false, custom, true);
        }

        /// <summary>
        /// Searches the table for something driving function fnc with load ld and returns that
        /// thing's central unit. Direct sources (sensors, buttons, clock lines) return their
        /// centrale at once; intermediate functions (transmissions, delays, motion detectors,
        /// moods, step, fan, if-else and process functions) recurse with their own function and
        /// key, e.g. a load switched by a delay function that a button triggers resolves to that
        /// button's interface.
        /// </summary>
        public int ZoekCentrale(int fnc, int ld, DoipTable tabel, int count)
        {
            // Depth limit: after 20 nested calls the search stops and reports central unit 1.
            if (count >= 20) return 1;
            count++;
            int slotFnc;
            int c = 1;
            for (int i = 0; i < tabel.Sensors.Count; i++)
            {
                TTDeviceList<int, TTSensor> sensors = tabel.Sensors;
                for (int j = 0; j < sensors.Count; j++)
                {
                    TTSensor sensor = sensors.Values[j];
                    // Temperature sensors have two slots, checked in turn. A HEATING request
                    // matches a HEATING or HVRESET slot on ld1, or a HEATING_NIGHT or
                    // HEATING_RELAY slot on any of ld1 to ld3; HVRESET matches ld2 of an HVRESET
                    // slot; MOOD and HUMIDITY_SETTER need the same slot function on ld1.
                    if (sensor.IsCyladexTemperatureSensor())
                    {
                        List<TreeNode> tnl = new List<TreeNode>();
                        for (int l = 0; l < 2; l++)
                        {
                            switch (fnc)
                            {
                                case (int)TTFnc.Fnc.HEATING:
                                    slotFnc = sensor.GetFnc(l);
                                    switch (slotFnc)
                                    {
                                        case (int)TTFnc.Fnc.HEATING:
                                        case (int)TTFnc.Fnc.HVRESET:
                                            if (sensor.GetLd1(l) == ld) return sensor.Centrale;
                                            break;
                                        case (int)TTFnc.Fnc.HEATING_NIGHT:
                                        case (int)TTFnc.Fnc.HEATING_RELAY:
                                            if (sensor.GetLd1(l) == ld || sensor.GetLd2(l) == ld || sensor.GetLd3(l) == ld) return sensor.Centrale;
                                            break;
                                    }
                                    break;
                                case (int)TTFnc.Fnc.HVRESET:
                                    if (sensor.GetFnc(l) == (int)TTFnc.Fnc.HVRESET && sensor.GetLd2(l) == ld) return sensor.Centrale;
                                    break;
                                case (int)TTFnc.Fnc.MOOD:
                                case (int)TTFnc.Fnc.HUMIDITY_SETTER:
                                    if (sensor.GetFnc(l) == fnc && sensor.GetLd1(l) == ld) return sensor.Centrale;
                                    break;
                            }
                        }
                    }
                    else if (sensor.GetSensType() != (int)TTSensor.SensorType.ENERGY && sensor.GetSensType() != (int)TTSensor.SensorType.ELEGRO)
                    {
                        if (sensor.GetFnc(0) == fnc && sensor.GetLd1(0) == ld)
                        {
                            return sensor.Centrale;
                        }
                    }
                }
            }
            // A transmission function whose output matches is traced further, using the
            // transmission function code and its key as the new load.
            TTDeviceList<int, TTTransFnc> transfncs = tabel.transfncs;
            for (int i = 0; i < transfncs.Count; i++)
            {
                if (transfncs.Values[i].mOutput.mFnc == fnc && transfncs.Values[i].mOutput.Load == ld)
                {
                    // A nonzero result ends the search; a 0 result is treated as not found and the
                    // search continues, so if nothing later matches, that 0 is what the method
                    // returns instead of 1.
                    c = ZoekCentrale((int)TTFnc.Fnc.TRANSMISSION_FUNC, transfncs.Keys[i], tabel, count);
                    if (c != 0) return c;
                }
            }
            // A button's short or long press set matching the target returns its interface's
            // central unit directly, without recursion; null buttons are skipped.
            foreach (InputInterface ii in tabel.InputInterfaces.Values)
            {
                foreach (TTButton tmp in ii.GetButtons().Values)
                {
                    if (tmp != null)
                    {
                        if (tmp.getSFncSet().mFnc == fnc && tmp.getSFncSet().Load == ld || tmp.getLFncSet().mFnc == fnc && tmp.getLFncSet().Load == ld)
                        {
                            return ii.Address.CentralUnit;
                        }
                    }
                }
            }
            TTDeviceList<int, TTTimedFnc> timedfncs = tabel.timedfncs;
            for (int i = 0; i < timedfncs.Count; i++)
            {
                if (timedfncs.Values[i].mOutput.mFnc == fnc && timedfncs.Values[i].mOutput.Load == ld)
                {
                    c = ZoekCentrale((int)TTFnc.Fnc.DELAY_FUNC, timedfncs.Keys[i], tabel, count);
                    if (c != 0) return c;
                }
            }
            foreach (KeyValuePair<int, TTMotionDetector> kvp in tabel.motionDetectors)
            {
                // A motion detector matches through its output, its light condition or its extra
                // condition.
                if (kvp.Value.Output.mFnc == fnc && kvp.Value.Output.Load == ld || kvp.Value.LightCondition.mFnc == fnc && kvp.Value.LightCondition.Load == ld || kvp.Value.ExtraCondition.mFnc == fnc && kvp.Value.ExtraCondition.Load == ld)
                {
                    c = ZoekCentrale((int)TTFnc.Fnc.MOTION_DETECTOR, kvp.Key, tabel, count);
                    if (c != 0) return c;
                }
            }
            // Each local mood has ten outputs; the first matching output is enough to trace that
            // mood further.
            TTDeviceList<int, TTLocalMood> localmoods = tabel.localmoods;
            for (int i = 0; i < localmoods.Count; i++)
            {
                bool found = false;
                for (int j = 0; j < 10; j++)
                {
                    if (localmoods.Values[i].mOutput[j].mFnc == fnc && localmoods.Values[i].mOutput[j].Load == ld)
                    {
                        found = true;
                        break;
                    }
                }
                if (found)
                {
                    c = ZoekCentrale((int)TTFnc.Fnc.MOOD, localmoods.Keys[i], tabel, count);
                    if (c != 0) return c;
                }
            }
            // General moods are checked on their five extended functions and traced as
            // EXTENDED_ADVANCED_MOD.
            TTDeviceList<int, TTGeneralMood> generalmoods = tabel.generalmoods;
            for (int i = 0; i < generalmoods.Count; i++)
            {
                bool found = false;
                for (int j = 0; j < 5; j++)
                    if (generalmoods.Values[i].GetExtFncs(j).mFnc == fnc && generalmoods.Values[i].GetExtFncs(j).Load == ld)
                    {
                        found = true;
                        break;
                    }
                if (found)
                {
                    c = ZoekCentrale((int)TTFnc.Fnc.EXTENDED_ADVANCED_MOD, generalmoods.Keys[i], tabel, count);
                    if (c != 0) return c;
                }
            }
            // Timed local moods use the same ten-output check and are traced as TIMEDMOOD.
            TTDeviceList<int, TTLocalMood> timedlmoods = tabel.timedlmoods;
            for (int i = 0; i < timedlmoods.Count; i++)
            {
                bool found = false;
                for (int j = 0; j < 10; j++)
                {
                    if (timedlmoods.Values[i].mOutput[j].mFnc == fnc && timedlmoods.Values[i].mOutput[j].Load == ld)
                    {
                        found = true;
                        break;
                    }
                }
                if (found)
                {
                    c = ZoekCentrale((int)TTFnc.Fnc.TIMEDMOOD, timedlmoods.Keys[i], tabel, count);
                    if (c != 0) return c;
                }
            }
            // Step functions use the same ten-output check and are traced as STEP_FUNC.
            TTDeviceList<int, TTLocalMood> stepfuncties = tabel.stepfuncties;
            for (int i = 0; i < stepfuncties.Count; i++)
            {
                bool found = false;
                for (int j = 0; j < 10; j++)
                {
                    if (stepfuncties.Values[i].mOutput[j].mFnc == fnc && stepfuncties.Values[i].mOutput[j].Load == ld)
                    {
                        found = true;
                        break;
                    }
                }
                if (found)
                {
                    c = ZoekCentrale((int)TTFnc.Fnc.STEP_FUNC, stepfuncties.Keys[i], tabel, count);
                    if (c != 0) return c;
                }
            }
            // A fan function matches through either its light output or its fan output.
            TTDeviceList<int, TTFanFnc> fanfncs = tabel.fanfncs;
            for (int i = 0; i < fanfncs.Count; i++)
            {
                if (fanfncs.Values[i].mOutplight.mFnc == fnc && fanfncs.Values[i].mOutplight.Load == ld || fanfncs.Values[i].mOutpfan.mFnc == fnc && fanfncs.Values[i].mOutpfan.Load == ld)
                {
                    c = ZoekCentrale((int)TTFnc.Fnc.FANFUNC, fanfncs.Keys[i], tabel, count);
                    if (c != 0) return c;
                }
            }
            // An if-else function matches through either its false or its true consequence.
            TTDeviceList<int, TTIfElseFnc> ifelsefncs = tabel.ifelsefncs;
            for (int i = 0; i < ifelsefncs.Count; i++)
            {
                if (ifelsefncs.Values[i].mConfalse.mFnc == fnc && ifelsefncs.Values[i].mConfalse.Load == ld || ifelsefncs.Values[i].mContrue.mFnc == fnc && ifelsefncs.Values[i].mContrue.Load == ld)
                {
                    c = ZoekCentrale((int)TTFnc.Fnc.IFELSEFUNC, ifelsefncs.Keys[i], tabel, count);
                    if (c != 0) return c;
                }
            }
            TTDeviceList<int, TTProcesFnc> procesfncs = tabel.procesfncs;
            for (int i = 0; i < procesfncs.Count; i++)
            {
                if (procesfncs.Values[i].mOutp.mFnc == fnc && procesfncs.Values[i].mOutp.Load == ld)
                {
                    c = ZoekCentrale((int)TTFnc.Fnc.PROCESFUNC, procesfncs.Keys[i], tabel, count);
                    if (c != 0) return c;
                }
            }
            TTDeviceList<int, TTMessage> messages = tabel.messages;
            // A clock line driving the target is a direct source and returns the centrale of its
            // own address.
            foreach (TTClockLine ttc in tabel.clocks.Values)
            {
                if (ttc.mOutput.mFnc == fnc && ttc.mOutput.Load == ld)
                {
                    return ttc.mAdres.Centrale;
                }
            }
            // Reached when nothing matched: 1, or the last recursive result if that result was 0.
            return c;
        }

        /// <summary>
        /// Completes the relay log stream so its subscribers receive the end-of-sequence signal.
        /// </summary>
        public void Dispose()
        {
            _relayLogStream.OnCompleted();
        }
    }
}
