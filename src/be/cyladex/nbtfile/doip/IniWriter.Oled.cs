/*
 * Writes the configuration output for OLED touch-panel input interfaces, plus helpers that emit
 * one XML ITEM element per input button or device. WriteOLEDS is the entry point. When any panel
 * is present it rebuilds the aurus folder. For each panel it writes a text .ini through WriteOLED.
 * When not writing to file (tofile false), it also writes binary page files through
 * WriteOLEDToMicros. Those calls share one growing icon list, extraIcons and allIcons, so icon
 * numbers stay consistent across panels. It then writes the shared text image and icon bitmaps.
 * Finally it patches each panel's aurus.cfg with a combined checksum line, using
 * TTHash.CalcFletcher sums written as four little-endian bytes in front of each binary blob.
 */
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip.groups;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.oledtable.oledtable;
using be.cyladex.resources.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text;
using System.Xml;

namespace be.cyladex.nbtfile.doip
{
    public partial class IniWriter : ILogProvider, IDisposable
    {
        /// <summary>
        /// Emits one read-only ITEM for each button from 1-based position p up to and including
        /// mInpCount, using GetButtonAtIndex(j - 1). For example, with InpStart 10 and j 3, ld
        /// becomes 12 and the name starts with "12 (address/3): ".
        /// </summary>
        private void WriteButtonsToDiagnostics(InputInterface ii, int p, XmlTextWriter writer)
        {
            // Reassigned on every iteration, so no name carries over from a previous button.
            String name = "";

            for (int j = p; j <= ii.mInpCount; j++)
            {
                TTButton button = ii.GetButtonAtIndex(j - 1);

                // A missing button produces no ITEM, so the item count can be lower than the
                // number of positions scanned.
                if (button == null)
                    continue;

                String inputPrefix = (ii.InpStart + j - 1).ToString() + " (" + ii.Address.ToString() + "/" + j.ToString() + ")";

                // Blank or whitespace-only info falls back to the localized "DIG_INP_NUMBER" text
                // followed by the absolute input number.
                if (button.GetInfo().Trim().Equals(""))
                    name = inputPrefix + ": " + Rsm.GetString("DIG_INP_NUMBER") + " " + (ii.InpStart + j - 1).ToString();
                else
                    name = inputPrefix + ": " + button.GetInfo().Trim();

                //            <ITEM cen="11" fnc="5" ld="1" lvl="0" opt="0" icon="0" name="x">
                writer.WriteStartElement("ITEM");
                // Unlike the other writers, cen comes from the interface address's central unit
                // rather than from a device.
                writer.WriteAttributeString("cen", ii.Address.CentralUnit.ToString());
                writer.WriteAttributeString("fnc", 52.ToString());

                int load = ii.InpStart + j - 1;
                writer.WriteAttributeString("ld", load.ToString());
                writer.WriteAttributeString("lvl", "0");
                writer.WriteAttributeString("opt", "0");
                writer.WriteAttributeString("icon", "0");
                // These diagnostic items are marked read-only; the WriteFunction variants write
                // "false".
                writer.WriteAttributeString("readonly", "true");
                writer.WriteAttributeString("name", name);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes one ITEM per key of an ObjectList, walking Keys by index. cen is always "0" and
        /// ld is the key. The name comes from tabel.MakeString with the given fnc and that key.
        /// </summary>
        private void WriteFunction<T>(NBTTABLE.ObjectList<int, T> lijst, int fnc, XmlTextWriter writer, DoipTable tabel) where T : NBTTABLE.TTObject
        {
            for (int i = 0; i < lijst.Count; i++)
            {
                //            <ITEM cen="11" fnc="5" ld="1" lvl="0" opt="0" icon="0" name="x">
                writer.WriteStartElement("ITEM");
                writer.WriteAttributeString("cen", "0");
                writer.WriteAttributeString("fnc", fnc.ToString());

                writer.WriteAttributeString("ld", lijst.Keys[i].ToString());
                writer.WriteAttributeString("lvl", "0");
                writer.WriteAttributeString("opt", "0");
                writer.WriteAttributeString("icon", "0");
                String name = tabel.MakeString(fnc, lijst.Keys[i], true, 0);
                writer.WriteAttributeString("name", name);
                writer.WriteAttributeString("readonly", "false");
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Enumerates device pairs and takes ld and cen from each device rather than from the
        /// dictionary key. With nameStyle 1, the name is "(mAdres/Load): " plus GetDisplayString,
        /// which uses the device's own Fnc instead of the fnc argument. Any other nameStyle uses
        /// MakeString.
        /// </summary>
        private void WriteFunction<T>(TTDeviceList<int, T> lijst, int fnc, XmlTextWriter writer, DoipTable tabel, int nameStyle = 0) where T : TTDevice
        {
            foreach (KeyValuePair<int, T> px in lijst)
            {
                //            <ITEM cen="11" fnc="5" ld="1" lvl="0" opt="0" icon="0" name="x">
                writer.WriteStartElement("ITEM");
                writer.WriteAttributeString("cen", px.Value.Centrale.ToString());
                writer.WriteAttributeString("fnc", fnc.ToString());
                writer.WriteAttributeString("ld", px.Value.Load.ToString());
                writer.WriteAttributeString("lvl", "0");
                writer.WriteAttributeString("opt", "0");
                writer.WriteAttributeString("icon", "0");
                string name;
                if (nameStyle == 1)
                    name = "(" + px.Value.mAdres + "/" + px.Value.Load + "): " +
                    tabel.GetDisplayString(px.Value.Centrale, px.Value.Fnc, px.Value.Load);
                else
                    name = tabel.MakeString(fnc, px.Value.Load, true, 0);
                writer.WriteAttributeString("name", name);
                writer.WriteAttributeString("readonly", "false");
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Walks Keys and Values in parallel by index: ld comes from the key and cen from the value
        /// at the same position.
        /// </summary>
        private void WriteFunctionWithCentrale<T>(TTDeviceList<int, T> lijst, int fnc, XmlTextWriter writer, DoipTable tabel) where T : TTDevice
        {
            for (int i = 0; i < lijst.Count; i++)
            {
                //            <ITEM cen="11" fnc="5" ld="1" lvl="0" opt="0" icon="0" name="x">
                writer.WriteStartElement("ITEM");
                writer.WriteAttributeString("cen", lijst.Values[i].Centrale.ToString());
                writer.WriteAttributeString("fnc", fnc.ToString());

                writer.WriteAttributeString("ld", lijst.Keys[i].ToString());
                writer.WriteAttributeString("lvl", "0");
                writer.WriteAttributeString("opt", "0");
                writer.WriteAttributeString("icon", "0");
                String name = tabel.MakeString(fnc, lijst.Keys[i], true, 0);
                writer.WriteAttributeString("name", name);
                writer.WriteAttributeString("readonly", "false");
                writer.WriteEndElement();
            }
        }

        //AURUS

        private bool WriteOLEDS(DoipTable tabel, bool tofile)
        {
            // Any exception is rethrown when tofile is true. Otherwise the method reports failure
            // by returning false.
            try
            {
                // Without a panel the method returns true and leaves the aurus folder untouched.
                bool hasOledPanel = false;
                foreach (InputInterface ii in tabel.InputInterfaces.Values)
                {
                    if (ii is AURUS_OLED_Interface)
                    {
                        hasOledPanel = true;
                        break;
                    }
                }
                if (!hasOledPanel)
                    return true;

                // In transmit mode a temporary alarm icon is registered under the first free name:
                // "Mess_Alarm_icon", then "Mess_Alarm_icon0", "Mess_Alarm_icon1" and so on. It is
                // built from the on images of two existing library icons and is removed again near
                // the end.
                string alarmiconname = "Mess_Alarm_icon";
                if (!tofile)
                {
                    int suffix = 0;
                    while (OLEDLibrary.mOledIcons.ContainsKey(alarmiconname))
                    {
                        alarmiconname = "Mess_Alarm_icon" + suffix;
                        suffix++;
                    }
                    OLEDIcon icon = new OLEDIcon(alarmiconname, OLEDLibrary.mOledIcons["exclimationMark01"].mOnImage,
                        OLEDLibrary.mOledIcons["visit03"].mOnImage, true, 10);
                    OLEDLibrary.mOledIcons.Add(alarmiconname, icon);
                }

                // The whole aurus folder is deleted first, so the later scan of its subfolders
                // only sees panels written in this run.
                if (Directory.Exists(DirName + "\\aurus"))
                    Directory.Delete(DirName + "\\aurus", true);

                bool present = false;
                // devices
                bool ok = true;
                // extraIcons collects icon names from the .ini pass. allIcons is the ordered set
                // of icon files shared by every panel in the binary pass; WriteOLEDToMicros
                // records position + 1 as a file number.
                List<string> extraIcons = new List<string>();
                List<OLEDIconFile> allIcons = new List<OLEDIconFile>();
                foreach (InputInterface ii in tabel.InputInterfaces.Values)
                {
                    if (ii is AURUS_OLED_Interface)
                    {
                        present = true;
                        if (!Directory.Exists(DirName + "\\aurus"))
                            Directory.CreateDirectory(DirName + "\\aurus");

                        if (!WriteOLED((AURUS_OLED_Interface)ii, extraIcons))
                            ok = false;
                        if (!tofile)
                        {
                            try
                            {
                                // An AggregateException from one panel marks the result as failed
                                // but lets the remaining panels be written. Other exception types
                                // reach the outer catch.
                                bool written = WriteOLEDToMicros((AURUS_OLED_Interface)ii, allIcons, alarmiconname, tabel, tofile);
                                if (!written)
                                    ok = false;
                            }
                            catch (AggregateException)
                            {
                                ok = false;

                            }
                        }
                    }
                }

                // icons
                if (present)
                {
                    // Only icons whose mIcon is 0 are exported as PNG on/off pairs. A failure on
                    // one icon is swallowed so the others are still saved.
                    foreach (string s in extraIcons)
                    {
                        try
                        {
                            OLEDIcon ico = OLEDLibrary.mOledIcons[s];
                            string dir = DirName + "\\OLED Icons";
                            switch (ico.mIcon)
                            {
                                case 0:
                                    if (!Directory.Exists(dir))
                                        Directory.CreateDirectory(dir);
                                    if (ico.mOnImage != null)
                                        ico.mOnImage.Save(dir + "\\" + ico.mName + "-on.png", ImageFormat.Png);
                                    if (ico.mOffImage != null)
                                        ico.mOffImage.Save(dir + "\\" + ico.mName + "-off.png", ImageFormat.Png);
                                    break;
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }

                    if (!tofile)
                    {
                        if (!Directory.Exists(DirName + "\\aurus\\aurus_bmp"))
                            Directory.CreateDirectory(DirName + "\\aurus\\aurus_bmp");

                        ResourceManager resMan = new ResourceManager("be.cyladex.resources.Resources.Servus",
                                                                        typeof(ProsoftNames).Assembly);
                        ResourceManager bestResour = new ResourceManager("be.cyladex.resources.Resources.InputDefForm",
                                                                        typeof(ProsoftNames).Assembly);

                        // The text image starts with forty zero bytes (five runs of eight) before
                        // the texts. Empty entries are still added so every later entry keeps its
                        // position in the sequence.
                        List<byte> strings = new List<byte>();
                        for (int i = 0; i < 8; i++) strings.Add((byte)0);
                        for (int i = 0; i < 8; i++) strings.Add((byte)0);
                        for (int i = 0; i < 8; i++) strings.Add((byte)0);
                        for (int i = 0; i < 8; i++) strings.Add((byte)0);
                        for (int i = 0; i < 8; i++) strings.Add((byte)0);

                        AddText(strings, resMan.GetString("AUTO"));
                        AddText(strings, resMan.GetString("COOL"));
                        AddText(strings, resMan.GetString("HEAT"));
                        AddText(strings, resMan.GetString("HEATP"));
                        AddText(strings, resMan.GetString("VENT"));
                        AddText(strings, resMan.GetString("STOP"));
                        AddText(strings, resMan.GetString("DRY"));
                        AddText(strings, "");
                        AddText(strings, resMan.GetString("DAY"));
                        AddText(strings, resMan.GetString("STANDBY"));
                        AddText(strings, resMan.GetString("NIGHT"));
                        AddText(strings, resMan.GetString("FrostProtoction"));
                        AddText(strings, resMan.GetString("Manual"));
                        AddText(strings, resMan.GetString("Window"));
                        AddText(strings, resMan.GetString("FrostProtoction"));
                        AddText(strings, resMan.GetString("OFF"));
                        AddText(strings, resMan.GetString("AUTOMATIC_OLED"));
                        AddText(strings, resMan.GetString("WORKDAY_OLED"));
                        AddText(strings, resMan.GetString("WEEKEND_OLED"));
                        AddText(strings, resMan.GetString("PRES_SIMULATION_OLED"));
                        AddText(strings, resMan.GetString("NONE_OLED"));
                        AddText(strings, resMan.GetString("CUSTOM_OLED"));
                        AddText(strings, "");
                        AddText(strings, "");
                        AddText(strings, "");
                        AddText(strings, bestResour.GetString("SP1"));
                        AddText(strings, bestResour.GetString("SP2"));
                        AddText(strings, bestResour.GetString("SP2.5"));
                        AddText(strings, bestResour.GetString("SP3"));
                        AddText(strings, "");
                        AddText(strings, "");
                        AddText(strings, bestResour.GetString("SPA"));

                        // The checksum covers the body only and is then put in front as four
                        // bytes, lowest byte first. For example, a sum of 0x12345678 is written as
                        // 78 56 34 12.
                        int sum = TTHash.CalcFletcher(strings);
                        strings.Insert(0, (byte)(sum & 0xff));
                        strings.Insert(1, (byte)((sum >> 8) & 0xff));
                        strings.Insert(2, (byte)((sum >> 16) & 0xff));
                        strings.Insert(3, (byte)((sum >> 24) & 0xff));
                        File.WriteAllBytes(DirName + "\\aurus\\aurus_bmp\\txt.img", strings.ToArray());

                        List<int> sums = new List<int>();
                        // Icons are converted in allIcons order. Each written image takes the next
                        // bmpN.img number and appends its checksum to sums, so sums[n - 1] belongs
                        // to bmpn.img.
                        for (int i = 0; i < allIcons.Count; i++)
                        {
                            OLEDIconFile icon = allIcons[i];
                            Image img = null;
                            // Arrow images come from OLEDLibrary.getArrow. A lookup failure leaves
                            // img null and no bitmap is written for that entry.
                            if (icon.mArrow)
                            {
                                try
                                {
                                    OLEDArrow arrow = OLEDLibrary.getArrow(icon.mName, icon.mVert);
                                    img = arrow.mImage;
                                }
                                catch (Exception)
                                {

                                }
                            }
                            else
                            {
                                OLEDIcon ico = OLEDLibrary.mOledIcons[icon.mName];
                                if (icon.mOn)
                                    img = ico.mOnImage;
                                else
                                    img = ico.mOffImage;
                            }

                            if (img != null)
                            {
                                // A new Bitmap copy is rotated, so the library image itself is not
                                // turned. Vertical pages get a 270° rotation.
                                Bitmap bimg = new Bitmap(img);
                                if (icon.mVert)
                                    bimg.RotateFlip(RotateFlipType.Rotate270FlipNone);
                                WriteOledIcon(bimg, sums);
                            }
                        }

                        // Rewrites each panel's aurus.cfg and skips the shared aurus_bmp folder.
                        // It keeps the p, t and i lines and drops the "s" placeholder. The p line
                        // adds its fields from the third one on (the page sums). The t line adds
                        // its string-file sums. The i line adds the bitmap sums for the listed
                        // file numbers. For example, "p;2;100;200", "t;50" and "i;1" with sums[0]
                        // = 7 give panelSum 357. With a strings sum of 1000 the new line is
                        // "s;1357;1000".
                        var dirs = Directory.GetDirectories(DirName + "\\aurus");
                        for (int i = 0; i < dirs.Length; i++)
                        {
                            DirectoryInfo info = new DirectoryInfo(dirs[i]);
                            if (info.Name.Equals("aurus_bmp"))
                                continue;
                            StreamReader rd = new StreamReader(info.FullName + "\\aurus.cfg");
                            List<string> lines = new List<string>();
                            string cfgLine;
                            int panelSum = 0;
                            while ((cfgLine = rd.ReadLine()) != null)
                            {
                                // With RemoveEmptyEntries, a line such as "t" with no values
                                // yields a single part, so its loop adds nothing.
                                string[] parts = cfgLine.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                                switch (parts[0])
                                {
                                    case "p":
                                        lines.Add(cfgLine);
                                        for (int j = 2; j < parts.Length; j++)
                                            panelSum += int.Parse(parts[j]);
                                        break;
                                    case "s":
                                        break;
                                    case "t":
                                        lines.Add(cfgLine);
                                        for (int j = 1; j < parts.Length; j++)
                                            panelSum += int.Parse(parts[j]);
                                        break;
                                    case "i":
                                        lines.Add(cfgLine);
                                        for (int j = 1; j < parts.Length; j++)
                                            panelSum += sums[int.Parse(parts[j]) - 1];
                                        break;
                                }
                            }

                            Console.WriteLine("strings cheksum = " + sum);
                            lines.Add("s;" + (panelSum + sum) + ";" + sum);

                            // The reader is closed before the same file is reopened for writing
                            // with overwrite.
                            rd.Close();
                            StreamWriter wt = new StreamWriter(info.FullName + "\\aurus.cfg", false, Encoding.ASCII);
                            foreach (var line in lines)
                                wt.WriteLine(line);
                            wt.Flush();
                            wt.Close();
                        }

                        // write bmp.cfg
                        StreamWriter w = new StreamWriter(DirName + "\\aurus\\aurus_bmp\\bmp.cfg", false, Encoding.ASCII);
                        // bmp.cfg holds one line: "s" followed by every bitmap checksum in
                        // file-number order.
                        string sumsLine = "s";
                        for (int i = 0; i < sums.Count; i++)
                            sumsLine += ";" + sums[i];
                        w.WriteLine(sumsLine);
                        w.Flush();
                        w.Close();
                    }
                }

                if (!tofile)
                {
                    // Drops the temporary alarm icon so the shared library is left as it was
                    // before the transmit run.
                    OLEDLibrary.mOledIcons.Remove(alarmiconname);
                }

                return ok;
            }
            catch (Exception ex)
            {
                if (tofile)
                    throw ex;
                return false;
            }
        }

        /// <summary>
        /// Encodes a bitmap as a header and 4-bit grey pixels, writes it as the next bmpN.img, and
        /// records its checksum. The header is 1, 1, 0, 0, then width and height as 16-bit
        /// little-endian values.
        /// </summary>
        private void WriteOledIcon(Bitmap img, List<int> sums)
        {
            List<byte> dt = new List<byte>();
            dt.Add((byte)1);
            dt.Add((byte)1);
            dt.Add((byte)0);
            dt.Add((byte)0);
            dt.Add((byte)(img.Width & 0xff));
            dt.Add((byte)((img.Width >> 8) & 0xff));
            dt.Add((byte)(img.Height & 0xff));
            dt.Add((byte)((img.Height >> 8) & 0xff));

            // Rows run bottom to top and columns right to left, two pixels per byte. The pixel at
            // i goes in the high nibble and the pixel at i - 1 in the low nibble. For a width of
            // 3, i = 2 packs pixels 2 and 1, and i = 0 packs pixel 0 with a zero low nibble.
            for (int j = img.Height - 1; j >= 0; j--)
            {
                for (int i = img.Width - 1; i >= 0; i -= 2)
                {
                    // Only the red channel is used, scaled by /17 from 0–255 to 0–15. For example,
                    // 255 gives 15 and 128 gives 7.
                    int highNibble = img.GetPixel(i, j).R / 17;
                    int lowNibble = 0;
                    if (i > 0)
                        lowNibble = img.GetPixel(i - 1, j).R / 17;
                    dt.Add((byte)(((highNibble & 0xf) << 4) | (lowNibble & 0xf)));
                }
            }

            // The checksum covers header and pixels and is then prefixed as four little-endian
            // bytes, the same way as txt.img.
            int sum = TTHash.CalcFletcher(dt);
            dt.Insert(0, (byte)(sum & 0xff));
            dt.Insert(1, (byte)((sum >> 8) & 0xff));
            dt.Insert(2, (byte)((sum >> 16) & 0xff));
            dt.Insert(3, (byte)((sum >> 24) & 0xff));
            sums.Add(sum);
            // The file number is the count after adding, so the first icon is bmp1.img, matching
            // sums[0].
            File.WriteAllBytes(DirName + "\\aurus\\aurus_bmp\\bmp" + sums.Count + ".img", dt.ToArray());
        }

        /// <summary>
        /// Writes the human-readable .ini for one panel as "aurus" plus the address hash code in
        /// DirName, beside the aurus folder. It writes a TTHIF header, the version, the
        /// orientation, and then a "p" line per page followed by a "b" record per button. Image
        /// names are added to icons only once. Any failure finishes the writer and returns false.
        /// </summary>
        private bool WriteOLED(AURUS_OLED_Interface ii, List<string> icons)
        {
            NbtStreamWriter writer = null;
            try
            {
                OLEDTable tabel = ii.mOledTable;
                // A panel without a table is written as a fresh OLEDTable.
                if (tabel == null)
                    tabel = new OLEDTable();

                tabel.CheckTable();
                writer = new NbtStreamWriter(DirName + "\\aurus" + ii.Address.GetHashCode() + ".ini");

                writer.WriteLine("TTHIF");
                writer.WriteLine("v;1");
                writer.WriteLine("o;" + tabel.getVertical());

                for (int j = 0; j < tabel.mPages.Length; j++)
                {
                    OLEDPage page = tabel.mPages[j];
                    writer.WriteLine("p;" + j + ";" + page.mName);
                    for (int k = 0; k < page.mButtons.Length; k++)
                    {
                        OLEDButton button = page.mButtons[k];
                        // Missing image, text or arrow values are written as a single space rather
                        // than an empty field.
                        String bestand = " ";
                        String tekst = " ";
                        String tekst2 = " ";
                        String arrow = " ";
                        if (button.mImageName != null && button.mImageName != "")
                        {
                            bestand = button.mImageName;
                            if (!icons.Contains(bestand))
                                icons.Add(bestand);
                        }

                        // mText may hold fewer than two entries; each is read only when present
                        // and non-empty.
                        if (button.mText.Count > 0 && button.mText[0] != "")
                            tekst = button.mText[0];

                        if (button.mText.Count > 1 && button.mText[1] != "")
                            tekst2 = button.mText[1];
                        if (button.ArrowName != null && button.ArrowName != "")
                            arrow = button.ArrowName;
                        writer.WriteData(new object[] { "b", k, button.IsCoupled, bestand, tekst, tekst2, arrow });
                    }
                }
                writer.Finish();
            }
            catch (Exception)
            {
                if (writer != null)
                    writer.Finish();
                return false;
            }
            finally { }

            return true;
        }

        /// <summary>
        /// Builds the binary page files, string files and aurus.cfg for one panel from its transmit
        /// copy. Each page file holds the page number, four checksum bytes, a fixed-layout block
        /// per button, the bistable mask, seven zero bytes and the formatted title. Errors are
        /// gathered in exceptions, and anything thrown, including the ones rethrown when
        /// breakOnException is set, lands in the outer catch. All of them surface as one
        /// AggregateException, so a call that returns gives true.
        /// </summary>
        private bool WriteOLEDToMicros(AURUS_OLED_Interface ii, List<OLEDIconFile> icons, string alarmiconname, DoipTable doipt, bool breakOnException = true)
        {
            List<Exception> exceptions = new List<Exception>();

            try
            {
                // From here on, button lookups and the address hash come from the transmit copy
                // rather than the interface passed in.
                ii = ii.getOledForTransmit();
                OLEDTable tabel = ii.mOledTable.getTableForTransmit(alarmiconname);
                // icons2 is this panel's own icon table. It stores global file numbers (allIcons
                // position + 1), and buttons refer to it by 1-based position, with 0 meaning no
                // icon.
                List<int> icons2 = new List<int>();

                List<String> extraStrings = new List<string>();

                tabel.CheckTable();
                if (tabel == null)
                    tabel = new OLEDTable();

                // numberofpages becomes one past the highest of the first four pages that is page
                // 0 or has a button with a short or long function. For example, if only page 2 has
                // such a button, the value is 3. Pages from index 4 on always count as used.
                int numberofpages = 0;
                if (!Directory.Exists(DirName + "\\aurus\\aurus" + ii.Address.GetHashCode()))
                    Directory.CreateDirectory(DirName + "\\aurus\\aurus" + ii.Address.GetHashCode());

                int[] sums = new int[tabel.mPages.Length];
                for (int j = 0; j < tabel.mPages.Length; j++)
                {
                    var content = new List<byte>();
                    OLEDPage page = tabel.mPages[j];
                    content.Add((byte)(j + 1));
                    bool has = false;
                    byte bistables = 0;
                    for (int k = 0; k < page.mButtons.Length; k++)
                    {
                        OLEDButton button = page.mButtons[k];

                        // Buttons are addressed as page * 8 + position, so page 2 button 3 is key
                        // 19. Its bistable flag sets bit k of the page mask.
                        TTButton kkort = ii.GetButtonForKey((j * 8) + k);
                        int bistableBit = 0;
                        if (kkort.IsBistable)
                            bistableBit = 1;
                        bistables |= (byte)(bistableBit << k);

                        if (numberofpages < (j + 1) && j < 4)
                        {
                            if (j == 0 || (kkort.getSFnc() != 0 || kkort.getLFnc() != 0))
                            {
                                numberofpages = j + 1;
                                has = true;
                            }
                        }
                        else if (j >= 4)
                            has = true;

                        byte[] text1 = GetOLEDButtonText(0, button);
                        content.AddRange(text1);

                        byte[] text2 = GetOLEDButtonText(1, button);
                        content.AddRange(text2);

                        if (button.mImageName != null && button.mImageName != "")
                        {
                            int file = 0;

                            // Icon files are matched with Contains and IndexOf. For example, if
                            // the on image is at allIcons position 4, file is 5. If icons2 is
                            // already [2, 5], byte 2 is written.
                            OLEDIconFile oic = new OLEDIconFile(button.mImageName, true, page.getVertical());
                            if (!icons.Contains(oic))
                                icons.Add(oic);

                            file = icons.IndexOf(oic) + 1;
                            if (icons2.Contains(file))
                                content.Add((byte)(1 + icons2.IndexOf(file)));
                            else
                            {
                                icons2.Add(file);
                                content.Add((byte)(1 + icons2.IndexOf(file)));
                            }

                            OLEDIcon icon = OLEDLibrary.mOledIcons[button.mImageName];
                            // A button with an image always gets two icon bytes: on and off.
                            // Without an off image the second byte is 0.
                            if (icon.mOffImage != null)
                            {
                                file = 0;
                                oic = new OLEDIconFile(button.mImageName, false, page.getVertical());
                                if (!icons.Contains(oic))
                                    icons.Add(oic);

                                file = icons.IndexOf(oic) + 1;
                                if (icons2.Contains(file))
                                    content.Add((byte)(1 + icons2.IndexOf(file)));
                                else
                                {
                                    icons2.Add(file);
                                    content.Add((byte)(1 + icons2.IndexOf(file)));
                                }
                            }
                            else
                                content.Add(0);
                        }
                        else
                        {
                            content.Add(0);
                            content.Add(0);
                        }

                        if (button.ArrowName != null && button.ArrowName != "")
                        {
                            int file = 0;

                            OLEDIconFile oic = new OLEDIconFile(button.ArrowName, page.getVertical());
                            if (!icons.Contains(oic))
                                icons.Add(oic);

                            file = icons.IndexOf(oic) + 1;
                            if (icons2.Contains(file))
                                content.Add((byte)(1 + icons2.IndexOf(file)));
                            else
                            {
                                icons2.Add(file);
                                content.Add((byte)(1 + icons2.IndexOf(file)));
                            }
                        }
                        else
                        {
                            content.Add((byte)0);
                        }

                        // getSlaveIndex(k) is written as a single byte after the icon and arrow
                        // bytes.
                        content.Add((byte)button.getSlaveIndex(k));

                        byte dev = 0, odev = 0, cen = 0, act = 0, ldev = 0, oldev = 0, lcen = 0, lact = 0;
                        short nr = 0, lnr = 0;
                        // Fills the main target from the short function when set, otherwise from
                        // the long one, and applies the code remapping described at
                        // getDevNrCenAct.
                        getDevNrCenAct(ref dev, ref odev, ref nr, ref cen, ref act, ref ldev, ref oldev, ref lnr, ref lcen, ref lact, ii, j, k);

                        content.Add(act);
                        content.Add(dev);
                        // Only the low byte of nr is written here. The high part is written after
                        // the device-specific adjustments below.
                        content.Add((byte)(nr & 0xff));
                        byte b1 = 0, b2 = 0, b3 = 0, b4 = 0;

                        if (dev == 31)
                        {
                            nr &= 0xff;
                        }

                        // For these device codes nr is cleared, so the later high byte carries
                        // only cen.
                        if (dev == 129 || dev == 119)
                        {
                            nr = 0;
                        }
                        else if (odev == 40)
                        {
                            TTMotorGroup mg = null;
                            try
                            {
                                mg = (TTMotorGroup)doipt.GetDevice(cen, odev, nr);
                            }
                            catch (Exception ex)
                            {
                                if (breakOnException)
                                    throw ex;
                                else
                                    exceptions.Add(ex);
                            }
                            if (mg != null)
                            {
                                if (mg.GetAllFunctionSets().Any())
                                {
                                    TTMotorBase b = (TTMotorBase)doipt.GetDevice(mg.GetAllFunctionSets().First().GetTTAdres());
                                    b1 = GetIndexFromStringInList(b.mMotorType.ZeroText, extraStrings);
                                    b2 = GetIndexFromStringInList(b.mMotorType.HundredText, extraStrings);
                                    b3 = (byte)b.mPositionUp;
                                    b4 = (byte)b.mPositionDown;
                                }
                            }
                        }
                        else if (dev == 103)
                        {
                            TTMotorBase b = null;
                            try
                            {
                                b = (TTMotorBase)doipt.GetDevice(cen, dev, nr);
                            }
                            catch (Exception ex)
                            {
                                if (breakOnException)
                                    throw ex;
                                else
                                    exceptions.Add(ex);
                            }
                            if (b != null)
                            {
                                b1 = GetIndexFromStringInList(b.mMotorType.ZeroText, extraStrings);
                                b2 = GetIndexFromStringInList(b.mMotorType.HundredText, extraStrings);
                                b3 = (byte)b.mPositionUp;
                                b4 = (byte)b.mPositionDown;
                            }
                        }
                        else if (dev == 20)
                        {
                            // The sensor's screen option is kept to seven bits, and nr is kept to
                            // twelve bits before its high part is written.
                            if (doipt.Sensors.ContainsKey(nr))
                            {
                                TTSensor sensor = (TTSensor)doipt.Sensors[nr];
                                b1 = (byte)(sensor.GetScreenOptionShort(doipt.GetDemo()) & 0x7f);
                            }
                            nr &= 0xfff;
                        }
                        else if (dev == 14)
                        {
                            nr &= 0xff;
                        }

                        // The high bits of nr share this byte with cen in the upper nibble. For
                        // example, nr 0x234 and cen 3 give 0x02 | 0x30 = 0x32.
                        content.Add((byte)(((nr >> 8) & 0xff) | (cen << 4)));
                        content.Add(b1);
                        content.Add(b2);
                        content.Add(b3);
                        content.Add(b4);
                        content.Add((byte)0);
                        content.Add((byte)0);

                        // Two parameter bytes close each button block, derived from both the main
                        // and long targets and the coupled flag.
                        byte[] data = getParamBytes(cen, dev, odev, nr, act, lcen, ldev, lnr, lact, button.IsCoupled, button, doipt);
                        content.Add(data[0]);
                        content.Add(data[1]);
                    }
                    content.Add(bistables);
                    for (int i = 0; i < 7; i++)
                        content.Add((byte)0);

                    byte[] title = FormatOLEDText(page.mName);
                    for (int i = 0; i < title.Length; i++)
                        content.Add(title[i]);

                    // The checksum is taken before it is inserted, over the page number byte and
                    // everything after it. It is then placed right after that first byte, lowest
                    // byte first.
                    int sum = TTHash.CalcFletcher(content);

                    // Pages that are not counted report 0 in aurus.cfg, and WriteOLEDS then adds
                    // nothing for them.
                    if (has)
                        sums[j] = sum;
                    else
                        sums[j] = 0;

                    content.Insert(1, (byte)(sum & 0xff));
                    content.Insert(2, (byte)((sum >> 8) & 0xff));
                    content.Insert(3, (byte)((sum >> 16) & 0xff));
                    content.Insert(4, (byte)((sum >> 24) & 0xff));

                    File.WriteAllBytes(DirName + "\\aurus\\aurus" + ii.Address.GetHashCode() + "\\page" + j + ".cfg", content.ToArray());
                }

                // The string files are written first so that their checksums are known for the "t"
                // line.
                var sll = WriteOledExtraStrings(ii, extraStrings);

                // aurus.cfg holds "p;pagecount;sum per page", an "s;0" placeholder that WriteOLEDS
                // replaces, "i" with the global file numbers in panel order, and "t" with the
                // string-file checksums.
                StreamWriter w = new StreamWriter(DirName + "\\aurus\\aurus" + ii.Address.GetHashCode() + "\\aurus.cfg", false, Encoding.ASCII);
                String pageSums = "";
                int sumPlaceholder = 0;
                for (int i = 0; i < sums.Length; i++)
                    pageSums += ";" + sums[i];
                w.WriteLine("p;" + numberofpages + pageSums);
                w.WriteLine("s;" + sumPlaceholder);
                String iconLine = "i";
                for (int i = 0; i < icons2.Count; i++)
                    iconLine += ";" + icons2[i];
                w.WriteLine(iconLine);
                String textLine = "t";
                foreach (var t in sll)
                    textLine += ";" + t;
                w.WriteLine(textLine);
                w.Flush();
                w.Close();
            }
            catch (Exception ex)
            {
                exceptions.Add(ex);
            }

            // Collected errors are rethrown together, so the caller's AggregateException handler
            // sees every problem from this panel.
            if (exceptions.Count > 0)
                throw new AggregateException(exceptions);

            return true;
        }

        /// <summary>
        /// Splits extraStrings into groups of 28 and writes them to strings0.cfg, strings1.cfg and
        /// so on. For example, 60 strings give files of 28, 28 and 4. It returns their checksums in
        /// file order and an empty array when there are no strings.
        /// </summary>
        private int[] WriteOledExtraStrings(AURUS_OLED_Interface ii, List<string> extraStrings)
        {
            List<int> sums = new List<int>();

            for (int i = 0; i < extraStrings.Count; i += 28)
            {
                int length = 28;
                if (i + length > extraStrings.Count)
                    length = extraStrings.Count - i;
                sums.Add(WriteOledExtraStrings(DirName + "\\aurus\\aurus" + ii.Address.GetHashCode() + "\\strings" + (i / 28) + ".cfg", extraStrings.GetRange(i, length)));
            }
            return sums.ToArray();
        }

        /// <summary>
        /// The checksum goes in front of the encoded texts through NumberHelper.IntToByteArray and
        /// is also returned to the caller.
        /// </summary>
        private int WriteOledExtraStrings(string fileName, List<String> extraStrings)
        {
            List<byte> content = new List<byte>();

            foreach (var extraString in extraStrings)
                AddText(content, extraString);

            int sum = TTHash.CalcFletcher(content);
            content.InsertRange(0, NumberHelper.IntToByteArray(sum));
            File.WriteAllBytes(fileName, content.ToArray());
            return sum;
        }

        /// <summary>
        /// Returns the 1-based position of text, adding it at the end when absent, so 0 is never
        /// returned. For example, with [a, b], "b" gives 2 and "c" is added and gives 3. Values
        /// above 255 are capped to fit a byte.
        /// </summary>
        private byte GetIndexFromStringInList(string text, List<string> list)
        {
            int index = list.IndexOf(text);
            if (index == -1)
            {
                list.Add(text);
                index = list.Count;
            }
            else
            {
                index++;
            }
            if (index > 255)
                index = 255;
            return (byte)index;
        }

        /// <summary>
        /// Reads the button at page * 8 + btn. If its short part has a function, the short part
        /// fills dev, nr, cen and act and the long part fills the l fields. Otherwise the long part
        /// fills the main fields and the l fields keep the caller's values. Codes are then remapped
        /// the same way for both. 42 becomes 220 and 40 becomes 103, each recording the old code in
        /// odev/oldev. 6 becomes 103 and 12 becomes 5. For 14 and 30, the load moves into act.
        /// </summary>
        private void getDevNrCenAct(ref byte dev, ref byte odev, ref short nr, ref byte cen, ref byte act, ref byte ldev,
                        ref byte oldev, ref short lnr, ref byte lcen, ref byte lact, InputInterface ii, int page, int btn)
        {
            TTButton kkort = ii.GetButtonForKey((page * 8) + btn);

            if (kkort.kort.mFnc != 0)
            {
                dev = kkort.kort.mFnc;
                nr = kkort.kort.Load;
                cen = kkort.kort.Centrale;
                act = kkort.kort.Act;
                ldev = kkort.lang.mFnc;
                lnr = kkort.lang.Load;
                lcen = kkort.lang.Centrale;
                lact = kkort.lang.Act;
            }
            else
            {
                dev = kkort.lang.mFnc;
                nr = kkort.lang.Load;
                cen = kkort.lang.Centrale;
                act = kkort.lang.Act;
            }

            if (dev == 42)
            {
                dev = 220;
                odev = 42;
            }
            if (ldev == 42)
            {
                ldev = 220;
                oldev = 42;
            }

            // The 40 remap runs before the 6 check, so both end as 103; only the 40 case leaves a
            // trace in odev.
            if (dev == 40)
            {
                dev = 103;
                odev = 40;
            }
            if (ldev == 40)
            {
                ldev = 103;
                oldev = 40;
            }

            if (dev == 6)
                dev = 103;
            if (ldev == 6)
                ldev = 103;

            // For code 14 the load becomes the action, and nr becomes 1 only when that action is
            // 5, otherwise 0. cen is cleared. For example, a load of 5 gives act 5 and nr 1.
            if (dev == 14)
            {
                act = (byte)nr;
                if (act == 5)
                    nr = 1;
                else
                    nr = 0;
                cen = 0;
            }
            if (ldev == 14)
            {
                lact = (byte)lnr;
                if (lact == 5)
                    lnr = 1;
                else
                    lnr = 0;
                lcen = 0;
            }

            if (dev == 12)
                dev = 5;
            if (ldev == 12)
                ldev = 5;

            // For code 30 the load becomes the action and nr is replaced by the interface
            // address's GetHashCodeNC, cast to short.
            if (dev == 30)
            {
                act = (byte)nr;
                nr = (short)ii.Address.GetHashCodeNC();
            }
            if (ldev == 30)
            {
                lact = (byte)lnr;
                lnr = (short)ii.Address.GetHashCodeNC();
            }
        }
    }
}
