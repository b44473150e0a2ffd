/*
 * Loads icon and arrow images into three static sorted lists, which OLEDButton reads through
 * mOledIcons and getArrow. OLEDInit fills them: it clears and refills the icon list from category
 * subfolders under appPath, reads arrow pairs from the Arrows folder, and then adds user icons
 * from the common application data folder. On first run it first moves those user icons there from
 * a User folder. Icons are matched by a name-on/name-off file pair and arrows by opposite suffixes
 * such as -down and -up. Files that cannot be parsed or loaded are skipped without error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using be.cyladex.nbtbase.classes;


namespace be.cyladex.oledtable.oledtable
{
    public class OLEDLibrary
    { 
        /// <summary>
        /// Keyed by icon base name; the first icon loaded for a name wins.
        /// </summary>
        public static SortedList<String, OLEDIcon> mOledIcons = new SortedList<String, OLEDIcon>();
        /// <summary>
        /// Arrow lists for vertical and horizontal pages. Each pair is stored as two entries whose
        /// mCounterPart names each other. OLEDInit clears only the icon list, not these.
        /// </summary>
        private static SortedList<String, OLEDArrow> mOledArrowsV = new SortedList<String, OLEDArrow>();
        private static SortedList<String, OLEDArrow> mOledArrowsH = new SortedList<String, OLEDArrow>();

        public void OLEDInit(Object appPath)
        {
            mOledIcons.Clear();
            String path ="";
            // appPath is used as a directory: its full name holds the OLED Icons tree, and its
            // parent directory is used further down for the User folder.
            FileInfo fi = new FileInfo(appPath.ToString());
            if (Directory.Exists(fi.FullName + @"\OLED Icons"))
            {
                path = fi.FullName + @"\OLED Icons\Cyladex";
                if (Directory.Exists(path))
                {
                    String[] subpaths = Directory.GetDirectories(path); // Lights/Audio/Sensors/Motors/Miscellaneous/Devices
                    for (int i = 0; i < subpaths.Length; i++)
                    {
                        if (subpaths[i] != "Arrows")
                        {
                        SortedList < String, OLEDIcon > list = readOLEDIcons(subpaths[i],true);
                        // Each category folder's icons are merged; a name already taken by an
                        // earlier folder is skipped.
                        foreach (KeyValuePair < String, OLEDIcon > icon in list)
                            if (!mOledIcons.ContainsKey(icon.Key))
                                mOledIcons.Add(icon.Key, icon.Value);
                        }
                    }
                    readOLEDArrows(path+@"\Arrows");
                }
                else
                {
                    // When the folder is missing, the empty category folders are created and
                    // nothing is loaded from it on this run; a failure to create them is ignored.
                    try
                    {
                        Directory.CreateDirectory(path);
                        Directory.CreateDirectory(path + @"\Lights");
                        Directory.CreateDirectory(path + @"\Devices");
                        Directory.CreateDirectory(path + @"\Moods");
                        Directory.CreateDirectory(path + @"\Motors");
                        Directory.CreateDirectory(path + @"\Sensors");
                        Directory.CreateDirectory(path + @"\Audio");
                    }
                    catch (Exception) { }
                }
            }
            // Icon names share one key space; a user icon named like a shipped one is skipped
            // and the rest of the load goes on.
            if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CYLADEX\PROSOFT\OLED Icons")) //OLED Icons folder in Program Data
            {
                path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CYLADEX\PROSOFT\OLED Icons";
                SortedList<String, OLEDIcon> list = readOLEDIcons(path,false);
                foreach (KeyValuePair<String, OLEDIcon> icon in list)
                    if (!mOledIcons.ContainsKey(icon.Key))
                        mOledIcons.Add(icon.Key, icon.Value);
            }
            else
            { // first time use
                // First run: user icons are read from the User folder in the directory containing
                // appPath. Each file is then moved into the common folder and given permissions
                // through ClsGlb.SetFilePermission. A file that fails to move stays where it is
                // and is skipped.
                path = fi.DirectoryName+@"\OLED Icons\User";
                String d = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CYLADEX\PROSOFT\OLED Icons\"; 
                try
                {
                    Directory.CreateDirectory(d);
                    if (Directory.Exists(path))
                    {
                        SortedList<String, OLEDIcon> list = readOLEDIcons(path, false);
                        foreach (KeyValuePair<String, OLEDIcon> icon in list)
                            if (!mOledIcons.ContainsKey(icon.Key))
                                mOledIcons.Add(icon.Key, icon.Value);
                        String[] files = Directory.GetFiles(path);
                        FileInfo f = null;
                        try
                        {
                            for (int i = 0; i < files.Length; i++ )
                            {
                                try
                                {
                                    f = new FileInfo(files[i]);
                                    File.Move(files[i], d + f.Name);
                                    ClsGlb.SetFilePermission(d + f.Name);
                                }
                                catch (Exception) { }
                            }

                            // The User folder is removed only once every file has left it.
                            if(Directory.GetFiles(path).Length ==0 )
                                Directory.Delete(path);
                        }
                        catch (Exception) { }
                        
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Builds icons from files named base-on.ext and pairs each with base-off.ext when that
        /// file exists; off files and .db files are not read on their own. The extension is the 4
        /// characters from the last dot, such as .png. A path without a hyphen or dot makes
        /// Substring throw, so that file is skipped by the catch, and so is a duplicate name. A
        /// missing folder is created, which yields an empty list.
        /// </summary>
        public SortedList < String, OLEDIcon > readOLEDIcons(String folder,bool cyladex)
        {
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);
            SortedList<String, OLEDIcon> res = new SortedList<String, OLEDIcon>();
            String[] files = Directory.GetFiles(folder);
            for (int i = 0; i < files.Length; i++)
            {
                try
                {
                    if (!files[i].EndsWith(".db"))
                    {
                        String basefile = files[i].Substring(0, files[i].LastIndexOf('-'));
                        String groupstring = files[i].Substring(files[i].LastIndexOf('-'), files[i].LastIndexOf('.') - files[i].LastIndexOf('-'));
                        String extension = files[i].Substring(files[i].LastIndexOf('.'), 4);
                        if (groupstring.Equals("-on"))
                        {
                            Image onimg;
                            Image ofimg = null;

                            onimg = GetImageFromFile(basefile + "-on" + extension);
                            if (File.Exists(basefile + "-off" + extension))
                            { 
                                ofimg = GetImageFromFile(basefile + "-off" + extension);
                            }
                            if (onimg != null) // avoid error messages if file could not be loaded
                            {
                                FileInfo fi = new FileInfo(basefile);
                                int icon = 0;
                                // With cyladex set, the category comes from the containing
                                // folder's name; user icons and unknown folders keep 0.
                                // OLEDButton's FillDefaults and GetDefaultImageName compare
                                // against these numbers.
                                if (cyladex) switch (fi.Directory.Name)
                                    {
                                        case "Lights": icon = 2; break;
                                        case "Devices": icon = 1; break;
                                        case "Sensors": icon = 3; break;
                                        case "Moods": icon = 7; break;
                                        case "Motors": icon = 6; break;
                                        case "Audio": icon = 9; break;
                                        case "Miscellaneous": icon = 10; break;
                                    }
                                OLEDIcon oi = new OLEDIcon(fi.Name, onimg, ofimg, cyladex,icon);
                                res.Add(fi.Name, oi);
                            }
                        }
                    }
                }
                catch (Exception) { }
            }
            return res;
        }

        /// <summary>
        /// Returns arrows as adjacent pairs for the requested orientation. Each pair is the -up,
        /// -open, -right, -cw or -minus member that is narrower than 22 pixels, followed by its
        /// counterpart.
        /// </summary>
        public static List<OLEDArrow> GetPairedArrows(bool vertical)
        {
            if (vertical) 
                return GetPairedArrows(mOledArrowsV);
            else 
                return GetPairedArrows(mOledArrowsH);
        }

        private static List<OLEDArrow> GetPairedArrows(SortedList<String, OLEDArrow> arrows)
        {
            List<OLEDArrow> res = new List<OLEDArrow>();
            for (int i = 0; i < arrows.Count; i++)
            {
                try
                {
                    OLEDArrow arrow = arrows.Values[i];
                    if ((arrow.mName.EndsWith("-up") || arrow.mName.EndsWith("-open") || arrow.mName.EndsWith("-right") || arrow.mName.EndsWith("-cw") || arrow.mName.EndsWith("-minus")) && arrow.mImage.Width < 22)
                    {
                        res.Add(arrow);
                        res.Add(arrows[arrow.mCounterPart]);
                    }
                }
                catch (Exception) { }
            }
            return res;
        }

        /// <summary>
        /// The Vertical and Horizontal subfolders fill the two lists separately.
        /// </summary>
        private void readOLEDArrows(String baseFolder)
        {
            readOLEDArrows(baseFolder + @"\Vertical", mOledArrowsV);
            readOLEDArrows(baseFolder + @"\Horizontal", mOledArrowsH);
        }

        /// <summary>
        /// Only files ending in -left, -down, -close, -cw or -plus start a pair, and only when the
        /// file with the opposite suffix (-right, -up, -open, -ccw or -minus) exists. Both images
        /// are then loaded and stored under base-plus-suffix names that point to each other. For
        /// example, UpDown-down.png together with UpDown-up.png yields the keys UpDown-down and
        /// UpDown-up.
        /// </summary>
        private void readOLEDArrows(String folder, SortedList<String, OLEDArrow> arrowsList)
        {
            if (!Directory.Exists(folder))
                return;
            String[] files = Directory.GetFiles(folder);
            for (int i = 0; i < files.Length; i++)
            {
                try
                {
                    if (!files[i].EndsWith(".db"))
                    {
                        String basefile = files[i].Substring(0, files[i].LastIndexOf('-'));
                        String groupstring = files[i].Substring(files[i].LastIndexOf('-'), files[i].LastIndexOf('.') - files[i].LastIndexOf('-'));
                        String extension = files[i].Substring(files[i].LastIndexOf('.'), 4);
                        if (groupstring.Equals("-left") || groupstring.Equals("-down") || groupstring.Equals("-close") || groupstring.Equals("-cw") || groupstring.Equals("-plus"))
                        {
                            String scounterpart = "";
                            switch (groupstring)
                            {
                                case "-left": scounterpart = "-right"; break;
                                case "-down": scounterpart = "-up"; break;
                                case "-close": scounterpart = "-open"; break;
                                case "-cw": scounterpart = "-ccw"; break;
                                case "-plus": scounterpart = "-minus"; break;
                            }
                            if (File.Exists(files[i].Replace(groupstring, scounterpart)))
                            {
                                Image first = GetImageFromFile(basefile + groupstring + extension);
                                Image second = GetImageFromFile(basefile + scounterpart + extension);
                                FileInfo fi = new FileInfo(basefile);
                                OLEDArrow oi1 = new OLEDArrow(fi.Name + groupstring, first, fi.Name + scounterpart);
                                OLEDArrow oi2 = new OLEDArrow(fi.Name + scounterpart, second, fi.Name + groupstring);
                                arrowsList.Add(oi1.mName, oi1);
                                arrowsList.Add(oi2.mName, oi2);

                            }
                        }
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Reads the whole file into memory so the Image does not keep the file open; OLEDInit
        /// moves user files right after loading them.
        /// </summary>
        private Image GetImageFromFile(String path)
        {
            return Image.FromStream(new MemoryStream(File.ReadAllBytes(path)));
        }

        /// <summary>
        /// When defaultRotation is true, the vertical list is used. An unknown name throws
        /// KeyNotFoundException from the SortedList indexer; OLEDButton.getArrows catches it.
        /// </summary>
        public static OLEDArrow getArrow(String name, bool defaultRotation)
        {
            if(defaultRotation)
                return OLEDLibrary.getArrow(name, OLEDLibrary.mOledArrowsV);
            else
                return OLEDLibrary.getArrow(name, OLEDLibrary.mOledArrowsH);
        }

        private static OLEDArrow getArrow(String name, SortedList<String, OLEDArrow> arrows)
        {
            return arrows[name];
        }

    }
}
