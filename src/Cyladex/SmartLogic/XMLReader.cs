/*
 * Turns a byte-inverted XML configuration file into a GuiTable with one Installation, its pages
 * and its device tables. The constructor reads the file, XORs all but its last three bytes with
 * 0xFF to recover the XML, and compares those three bytes with a digest of the payload to set
 * mDemo. Read then fills the installation from HUIS, VIDEO_DOOR_PHONE and CENTRALE, and afterwards
 * builds pages and the sensor, audio, motor, ventilation and alarm tables.
 * ReadNamedItemFromNodeMap supplies defaults for optional attributes; a missing required one
 * outside a per-entry catch makes Read return null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Xml;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;

namespace Cyladex.SmartLogic
{
    /// <summary>
    /// Holds the parsed XmlDocument between the constructor and Read; the document is only read
    /// afterwards, so each Read call builds a fresh GuiTable from the same content.
    /// </summary>
    public class XMLReader
    {
        /// <summary>
        /// Stays null when the file could not be read, decoded or parsed; Read then throws on its
        /// first lookup and returns null.
        /// </summary>
        XmlDocument doc;
        /// <summary>
        /// Set only when the three trailing file bytes match the digest computed in getDecodedBuf;
        /// passed to the GuiTable constructor in Read.
        /// </summary>
        bool mDemo = false;

        public XMLReader(String fileName)
        {
            // Every failure is swallowed here, so construction itself never throws and the outcome
            // only shows as a null doc.
            try
            {
                List<int> fileList = new List<int>();
                // When the file is absent, fileList stays empty and getDecodedBuf then asks for an
                // array of length -4, which throws and leaves doc null.
                if (File.Exists(fileName))
                    fileList = getFileStreamList(fileName);
                // getDecodedBuf both returns the XML bytes and sets mDemo, so mDemo is decided
                // before Read is ever called.
                byte[] buf = getDecodedBuf(fileList);

                MemoryStream xmlStream = new MemoryStream(buf);
                doc = new XmlDocument();
                doc.Load(xmlStream);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Returns each byte of the file as an int followed by the -1 that ReadByte gives at end of
        /// file, so a 100-byte file yields 101 entries. Returns null on any I/O error, which makes
        /// getDecodedBuf throw in the constructor.
        /// </summary>
        private List<int> getFileStreamList(String fileName)
        {
            List<int> fileList = null;
            try
            {
                using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    fileList = new List<int>();
                    int b = 0;
                    // The condition is tested only after the add, so the terminating -1 is kept as
                    // the last entry; getDecodedBuf counts it among the four entries it sets
                    // aside.
                    while (b >= 0)
                    {
                        b = file.ReadByte();
                        fileList.Add(b);
                    }
                }
                return fileList;
            }
            catch (Exception) { return null; }
        }


        /// <summary>
        /// The last four list entries are the file's final three bytes plus the -1 marker, so for a
        /// 100-byte file ret gets 97 decoded bytes and file bytes 97 to 99 are the check values.
        /// </summary>
        private byte[] getDecodedBuf(List<int> list)
        {
            byte h1 = 0;
            byte h2 = 0;
            byte h3 = 0;
            long sum = 0;

            byte[] ret = new byte[list.Count - 4];

            int i = 0;
            for (i = 0; i < list.Count - 4; i++)
            {
                // XOR with 0xFF flips every bit, so 0x3C on disk becomes 0xC3.
                ret[i] = (byte)(list[i] ^ 0xFF);
                // Bytes at positions 0, 7, 14 and so on are subtracted, all others added. For ret
                // = {10, 20, 30}: 0 - 10 is clamped to 0, then 20, then 50.
                if (i % 7 == 0)
                    sum -= ret[i];
                else
                    sum += ret[i];
                // The floor keeps the sum non-negative, and a sum beyond ten billion is reset to
                // one million rather than held at the limit.
                if (sum < 0) sum = 0;
                if (sum > 10000000000L) sum = 1000000L;
            }
            // Scales a positive sum up to at least one million by repeated factors of 27; 50
            // becomes 1350, 36450, 984150 and finally 26572050.
            while (sum < 1000000)
                sum *= 27;
            // Each cast keeps only the low 8 bits. Continuing with ret.Length 3: 26572050 / 3 =
            // 8857350, whose low byte is 6; the remainder is 0; h3 = (10 * 6 + 7 * 0) / 2 = 30.
            h1 = (byte)(sum / ret.Length);
            h2 = (byte)(sum % ret.Length);
            h3 = (byte)((10 * h1 + 7 * h2) / 2);
            // After the loop i equals list.Count - 4, so the three trailer bytes are compared,
            // each inverted with 0xFF like the payload; list[i + 3] is the -1 marker and is not
            // read. All three must match for mDemo to be set.
            if (h1 == ((byte)(list[i] ^ 0xFF)) && h2 == ((byte)(list[i + 1] ^ 0xFF)) && h3 == ((byte)(list[i + 2] ^ 0xFF)))
                mDemo = true;
            return ret;
        }

        /// <summary>
        /// readXMLGUITable must run first: it creates mInstallations[0] and fills the door phones
        /// that readPages looks up for URL entries. Any exception escaping either call, including
        /// one caused by a null doc, makes Read return null instead of a partial table.
        /// </summary>
        public GuiTable Read(String locationurl)
        {
            try
            {
                GuiTable table = new GuiTable(mDemo);
                readXMLGUITable(table, locationurl);
                // Only one Installation is ever added by this class, so every page item and device
                // is bound to index 0.
                readPages(table, table.mInstallations[0]);
                return table;
            }
            catch (Exception) { return null; }
        }

        /// <summary>
        /// Reads the root HUIS attributes into the table and its installation, then every
        /// VIDEO_DOOR_PHONE and CENTRALE element in the document. Attributes read with
        /// GetNamedItem(...).Value outside a try are required: if absent, GetNamedItem returns
        /// null, .Value throws and Read returns null.
        /// </summary>
        private void readXMLGUITable(GuiTable tabel, String locationurl)
        {
            XmlNodeList gui = doc.GetElementsByTagName("HUIS");
            // Only the first HUIS element is used; without any, tableNode is null and Read fails.
            XmlNode tableNode = gui[0];
            XmlNamedNodeMap attributes = tableNode.Attributes;

            String centrales = attributes.GetNamedItem("centrales").Value;
            tabel.mInstallations.Add(new Installation("installation", centrales));

            // The flag defaults to false when absent, but a present value other than true or false
            // makes bool.Parse throw. The URL branch is taken only when the flag is true and a
            // locationurl was given.
            if (bool.Parse(ReadNamedItemFromNodeMap(attributes, "useLocationIP", "false")) && locationurl != null)
            {
                // A malformed locationurl makes the Uri constructor throw, which ends Read with
                // null.
                Uri uri = new Uri(locationurl);
                tabel.mInstallations[0].mServerName = uri.Host;
                // The stored port is the URL's port minus 3, so a URL on port 8083 gives 8080.
                tabel.mInstallations[0].mPortNr = uri.Port - 3;
            }
            else
            {
                tabel.mInstallations[0].mServerName = attributes.GetNamedItem("ipaddress").Value;
                tabel.mInstallations[0].mPortNr = int.Parse(attributes.GetNamedItem("portnr").Value);
            }
            tabel.mFullscreen = bool.Parse(attributes.GetNamedItem("fullscreen").Value);
            tabel.mBreedte = int.Parse(attributes.GetNamedItem("width").Value);
            tabel.mHoogte = int.Parse(attributes.GetNamedItem("height").Value);

            int dag = int.Parse(attributes.GetNamedItem("dag").Value);
            int maand = int.Parse(attributes.GetNamedItem("maand").Value);
            int jaar = int.Parse(attributes.GetNamedItem("jaar").Value);
            // An impossible date such as day 31 of month 2 makes the DateTime constructor throw,
            // which ends Read with null.
            tabel.mInstallations[0].mCreationDate = new DateTime(jaar, maand, dag);
            
            // A missing or unparsable audiofb falls back to true.
            try
            {
                tabel.mAudioFB = bool.Parse(attributes.GetNamedItem("audiofb").Value);
            }
            catch (Exception)
            {
                tabel.mAudioFB = true;
            }
            // skin and key share one try, so a failure in either resets both: skin 3 with no key
            // still ends as skin 1 and key 0.
            try
            {
                tabel.mSkin = int.Parse(attributes.GetNamedItem("skin").Value);
                tabel.mInstallations[0].mKey = int.Parse(attributes.GetNamedItem("key").Value);
            }
            catch (Exception)
            {
                tabel.mSkin = 1;
                tabel.mInstallations[0].mKey = 0;
            }
            // name is optional; when absent mGuiName keeps whatever value GuiTable already holds.
            try
            {
                tabel.mGuiName = attributes.GetNamedItem("name").Value;
            }
            catch (Exception)
            { }
            // prosoftversion is required, while MAIOR defaults to 0 when absent.
            tabel.mProsoftVersion = attributes.GetNamedItem("prosoftversion").Value;
            tabel.MaiorType = int.Parse(ReadNamedItemFromNodeMap(attributes, "MAIOR", "0"));

            // #################### VIDEODOORPHONE ####################
            XmlNodeList videoDoorPhones = doc.GetElementsByTagName("VIDEO_DOOR_PHONE");
            // Each door phone is stored under its key attribute; readPages later finds it by a URL
            // entry's ld value. key, url, cen, fnc, ld and name are required here.
            for (int i = 0; i < videoDoorPhones.Count; i++)
            {
                XmlNode function = videoDoorPhones.Item(i);
                XmlNamedNodeMap variables = function.Attributes;

                int key = int.Parse(variables.GetNamedItem("key").Value);
                String callId = ReadNamedItemFromNodeMap(variables, "call_id", null);
                String url = variables.GetNamedItem("url").Value;
                int centrale = int.Parse(variables.GetNamedItem("cen").Value);
                int functie = int.Parse(variables.GetNamedItem("fnc").Value);
                int loaddress = int.Parse(variables.GetNamedItem("ld").Value);
                String name = variables.GetNamedItem("name").Value;
                String dtmfSequence = "";
                String dtmfTalkSequence = "";
                String username = "";
                String password = "";
                String dtmfStop = "";
                int videocodec = -1;
                // dtmf is read with GetNamedItem inside this try, so when it is missing the later
                // reads are skipped: username and password stay empty and videocodec stays -1,
                // whereas a present dtmf with no videocodec attribute gives 0.
                try
                {
                    dtmfSequence = variables.GetNamedItem("dtmf").Value;
                    dtmfTalkSequence = ReadNamedItemFromNodeMap(variables, "dtmfTalk", "");
                    username = ReadNamedItemFromNodeMap(variables, "username", "");
                    password = ReadNamedItemFromNodeMap(variables, "password", "");
                    videocodec = int.Parse(ReadNamedItemFromNodeMap(variables, "videocodec", "0"));
                    dtmfStop = ReadNamedItemFromNodeMap(variables, "dtmfStop", "");
                }
                catch (Exception) { }
                if (username.Equals("") && password.Equals("") && url == null)
                { 
                    tabel.mInstallations[0].mVideoDoorPhones.Add(key,new TTVideoDoorPhone(callId, url, centrale, functie, loaddress, name, dtmfSequence, dtmfTalkSequence, dtmfStop));
                }
                else
                {
                    tabel.mInstallations[0].mVideoDoorPhones.Add(key, new TTVideoDoorPhone(callId, url, centrale, functie, loaddress, name, dtmfSequence, dtmfTalkSequence, dtmfStop, username, password, videocodec));
                }
            }
            //################ CENTRALES ####################
            try
            {
                // The whole loop shares one try, so a bad CENTRALE stops the loop but keeps the
                // centrales added before it.
                XmlNodeList centraleList = doc.GetElementsByTagName("CENTRALE");
                for (int i = 0; i < centraleList.Count; i++)
                {
                    XmlNode function = centraleList.Item(i);
                    XmlNamedNodeMap variables = function.Attributes;

                    String ipaddress = variables.GetNamedItem("ipaddress").Value;
                    // The stored port is one above the configured value: portnr 5000 gives 5001.
                    int portnr = int.Parse(variables.GetNamedItem("portnr").Value)+1;
                    int key = int.Parse(variables.GetNamedItem("key").Value);

                    tabel.mInstallations[0].mCentrales.Add(key, new TTCentrale(ipaddress, portnr));
                }
            }
            catch (Exception) { }	
        }

        /// <summary>
        /// Builds each page with its ITEM, URL and GOTO entries, then fills the installation's
        /// sensor, audio, motor, ventilation and alarm tables. Within a page each entry has its own
        /// catch, so a malformed entry is skipped alone; page attributes and the device sections
        /// have no such catch.
        /// </summary>
        private void readPages(GuiTable tabel, Installation inst)
        {
            XmlNodeList pages = doc.GetElementsByTagName("PAGE");
            // Entries are attached through mPages[i], which is the page added in this iteration
            // only while mPages starts empty; the index attribute is stored in the page and plays
            // no part in placement.
            for (int i = 0; i < pages.Count; i++)
            {
                XmlNode function = pages[i];
                XmlNamedNodeMap variables = function.Attributes;

                String naam = variables.GetNamedItem("naam").Value;
                String src = variables.GetNamedItem("src").Value;
                // Each colour channel must lie in 0 to 255 or Color.FromArgb throws, which ends
                // Read with null.
                int red = int.Parse(variables.GetNamedItem("red").Value);
                int green = int.Parse(variables.GetNamedItem("green").Value);
                int blue = int.Parse(variables.GetNamedItem("blue").Value);
                int index = int.Parse(variables.GetNamedItem("index").Value);

                tabel.mPages.Add(new TTPage(naam, src, Color.FromArgb(red, green, blue), index));
                // GetElementsByTagName on the page element matches ITEM descendants at any depth,
                // not only direct children.
                XmlNodeList itemList = ((XmlElement)function).GetElementsByTagName("ITEM");
                for (int j = 0; j < itemList.Count; j++)
                {
                    XmlNode itemNode = itemList[j];
                    XmlNamedNodeMap itemVariables = itemNode.Attributes;
                    try
                    {
                        // cen is parsed as int and cast, keeping its low 8 bits (300 becomes 44),
                        // whereas fnc, opt, lvl and act must fit in a byte or the entry is
                        // skipped.
                        byte centrale = (byte)(int.Parse(itemVariables.GetNamedItem("cen").Value));
                        byte functie = byte.Parse(itemVariables.GetNamedItem("fnc").Value);
                        byte option = byte.Parse(itemVariables.GetNamedItem("opt").Value);
                        byte level = byte.Parse(itemVariables.GetNamedItem("lvl").Value);
                        byte action = byte.Parse(ReadNamedItemFromNodeMap(itemVariables, "act", "0"));

                        List<byte> data = new List<byte>();
                        // Collects data0, data1 and onward until the first absent or non-byte
                        // attribute, whose exception ends the loop through the catch; data0 and
                        // data2 without data1 yield a single byte.
                        try
                        {
                            int k = 0;
                            while (true)
                            {
                                data.Add(byte.Parse(itemVariables.GetNamedItem("data" + k).Value));
                                k++;
                            }
                        }
                        catch (Exception) { }

                        String target = ReadNamedItemFromNodeMap(itemVariables, "target", "");
                        // ld is parsed as a short, so it must lie in -32768 to 32767 or the entry
                        // is skipped.
                        int address = short.Parse(itemVariables.GetNamedItem("ld").Value);
                        //is it a room address?
                        short loadaddress = (short)address;
                        if (functie == 6)
                        {
                            if (address > 65536)
                                loadaddress = (short)(loadaddress & 0xFFFF); // filter load to low byte
                        }
                        int icon = int.Parse(itemVariables.GetNamedItem("icon").Value);
                        String pic = itemVariables.GetNamedItem("pic").Value;
                        bool showpic = bool.Parse(itemVariables.GetNamedItem("showpic").Value);
                        bool scalepic = bool.Parse(itemVariables.GetNamedItem("scalepic").Value);
                        int imgwidth = int.Parse(itemVariables.GetNamedItem("imgwidth").Value);
                        // A width or height of 0 means 32 pixels; URL and GOTO entries do not
                        // apply this default.
                        if (imgwidth == 0) imgwidth = 32;
                        int imgheight = int.Parse(itemVariables.GetNamedItem("imgheight").Value);
                        if (imgheight == 0) imgheight = 32;
                        int xpos = int.Parse(itemVariables.GetNamedItem("xpos").Value);
                        int ypos = int.Parse(itemVariables.GetNamedItem("ypos").Value);
                        int width = int.Parse(itemVariables.GetNamedItem("width").Value);
                        int height = int.Parse(itemVariables.GetNamedItem("height").Value);
                        String name = itemVariables.GetNamedItem("name").Value;
                        int text = int.Parse(itemVariables.GetNamedItem("text").Value);
                        Boolean defopen = bool.Parse(itemVariables.GetNamedItem("defopen").Value);
                        int dispx = int.Parse(itemVariables.GetNamedItem("dispx").Value);
                        int dispy = int.Parse(itemVariables.GetNamedItem("dispy").Value);
                        int dispwidth = int.Parse(itemVariables.GetNamedItem("dispwidth").Value);
                        int dispheight = int.Parse(itemVariables.GetNamedItem("dispheight").Value);
                        bool readonlyy = bool.Parse(itemVariables.GetNamedItem("readonly").Value);
                        // pwdprotect and alldefopen are optional and default to false; every other
                        // attribute read for an ITEM is required for it to be kept.
                        bool pwdprotect = false;
                        try
                        {
                            pwdprotect = bool.Parse(itemVariables.GetNamedItem("pwdprotect").Value);
                        }
                        catch (Exception) { }
                        // The disp attributes form the rectangle handed to Item, separate from the
                        // xpos, ypos, width and height placement.
                        Rectangle rect = new Rectangle(dispx, dispy, dispwidth, dispheight);
                        bool alldefopen = false;
                        try
                        {
                            alldefopen = bool.Parse(itemVariables.GetNamedItem("alldefopen").Value);
                        }
                        catch (Exception) { }
                        // Entries whose fnc is 0 are parsed and validated but never added to the
                        // page.
                        if (functie == 0)
                        {
                        }
                        else
                            tabel.mPages[i].mItems.Add(new Item(centrale, functie, loadaddress, level, option, action, data.ToArray(), icon, pic, showpic, scalepic, imgwidth, imgheight, xpos, ypos, width, height, name, text, defopen, rect, readonlyy, pwdprotect, target, -1,alldefopen,inst));
                    }
                    catch (Exception e) {string nmm = e.Message;}
                }
                // URL entries carry no cen or fnc attributes; their ld is used only for the door
                // phone lookup and is not passed to Item, which receives 0 for load address, level
                // and option and null for data.
                itemList = ((XmlElement)function).GetElementsByTagName("URL");
                for (int j = 0; j < itemList.Count; j++)
                {
                    XmlNode itemNode = itemList[j];
                    XmlNamedNodeMap itemVariables = itemNode.Attributes;
                    try
                    {
                        // Although named centrale, this value fills the second Item slot, where
                        // ITEM entries pass their fnc value, while 1 fills the first slot.
                        byte centrale = 216;
                        byte action = byte.Parse(ReadNamedItemFromNodeMap(itemVariables, "act", "0"));
                        // ld defaults to 0 when absent.
                        short loadaddress = short.Parse(ReadNamedItemFromNodeMap(itemVariables, "ld", "0"));
                        String username = "";
                        String password = "";
                        String target = "";
                        int vcodec = 0;

                        //ACTION = 218 => Videodoorphone page
                        if (action==218)
                        {
                            // Only flags the page; target stays empty, so this entry needs no
                            // target attribute.
                            tabel.mPages[i].mIsVideoDoorPhonePage = true;
                        }
                        else
                            //ACTION = 113 => call videodoorphone
                            if (action == 113 && tabel.mInstallations[0].mVideoDoorPhones.ContainsKey(loadaddress))
                            {            
                                // The door phone's credentials, codec and url are used instead of
                                // any target attribute, so action 113 entries that match a door
                                // phone need no target.
                                TTVideoDoorPhone vdp = tabel.mInstallations[0].mVideoDoorPhones[loadaddress];
                                username = vdp.mUsername;
                                password = vdp.mPasswoord;
                                vcodec = vdp.mVideocodec;
                                target = vdp.mUrl;
                            }
                            else
                            {
                                // Any other action, or 113 with no door phone under that ld,
                                // requires a target attribute; without one the entry is skipped.
                                target = itemVariables.GetNamedItem("target").Value;
                            }




                        int icon = int.Parse(itemVariables.GetNamedItem("icon").Value);
                        String pic = itemVariables.GetNamedItem("pic").Value;
                        bool showpic = bool.Parse(itemVariables.GetNamedItem("showpic").Value);
                        bool scalepic = bool.Parse(itemVariables.GetNamedItem("scalepic").Value);
                        // Unlike ITEM entries, a zero imgwidth or imgheight is passed on
                        // unchanged.
                        int imgwidth = int.Parse(itemVariables.GetNamedItem("imgwidth").Value);
                        int imgheight = int.Parse(itemVariables.GetNamedItem("imgheight").Value);
                        int xpos = int.Parse(itemVariables.GetNamedItem("xpos").Value);
                        int ypos = int.Parse(itemVariables.GetNamedItem("ypos").Value);
                        int width = int.Parse(itemVariables.GetNamedItem("width").Value);
                        int height = int.Parse(itemVariables.GetNamedItem("height").Value);
                        String name = itemVariables.GetNamedItem("name").Value;
                        int text = int.Parse(itemVariables.GetNamedItem("text").Value);
                        Boolean defopen = bool.Parse(itemVariables.GetNamedItem("defopen").Value);
                        int dispx = int.Parse(itemVariables.GetNamedItem("dispx").Value);
                        int dispy = int.Parse(itemVariables.GetNamedItem("dispy").Value);
                        int dispwidth = int.Parse(itemVariables.GetNamedItem("dispwidth").Value);
                        int dispheight = int.Parse(itemVariables.GetNamedItem("dispheight").Value);
                        bool readonlyy = bool.Parse(itemVariables.GetNamedItem("readonly").Value);
                        bool pwdprotect = false;
                        try
                        {
                            pwdprotect = bool.Parse(itemVariables.GetNamedItem("pwdprotect").Value);
                        }
                        catch (Exception) { }
                        Rectangle rect = new Rectangle(dispx, dispy, dispwidth, dispheight);
                        bool alldefopen = false;

                        try
                        {
                            alldefopen = bool.Parse(itemVariables.GetNamedItem("alldefopen").Value);
                        }
                        catch (Exception) { }

                        Item item = new Item(1, centrale, 0, 0, 0, action, null, icon, pic, showpic, scalepic, imgwidth, imgheight, xpos, ypos, width, height, name, text, defopen, rect, readonlyy, pwdprotect, target, -1, alldefopen, inst);
                        // Credentials and codec are set after construction; outside a matched
                        // action 113 they stay empty and 0.
                        item.mUsername = username;
                        item.mPasswoord = password;
                        item.mVideoCodec = vcodec;
                        tabel.mPages[i].mItems.Add(item);
                    }
                    catch (Exception e) {
                        string er = e.Message;
                    }
                }
                // GOTO entries always get action 101 in the same 1 and 216 slots as URL entries,
                // pass their index attribute where ITEM and URL pass -1, and take fixed values for
                // the display rectangle, flags and target.
                itemList = ((XmlElement)function).GetElementsByTagName("GOTO");
                for (int j = 0; j < itemList.Count; j++)
                {
                    XmlNode itemNode = itemList[j];
                    XmlNamedNodeMap itemVariables = itemNode.Attributes;
                    try
                    {
                        int gotoIndex = int.Parse(itemVariables.GetNamedItem("index").Value);
                        int icon = int.Parse(itemVariables.GetNamedItem("icon").Value);
                        String pic = itemVariables.GetNamedItem("pic").Value;
                        bool showpic = bool.Parse(itemVariables.GetNamedItem("showpic").Value);
                        bool scalepic = bool.Parse(itemVariables.GetNamedItem("scalepic").Value);
                        int imgwidth = int.Parse(itemVariables.GetNamedItem("imgwidth").Value);
                        int imgheight = int.Parse(itemVariables.GetNamedItem("imgheight").Value);
                        int xpos = int.Parse(itemVariables.GetNamedItem("xpos").Value);
                        int ypos = int.Parse(itemVariables.GetNamedItem("ypos").Value);
                        int width = int.Parse(itemVariables.GetNamedItem("width").Value);
                        int height = int.Parse(itemVariables.GetNamedItem("height").Value);
                        String name = itemVariables.GetNamedItem("name").Value;
                        int text = int.Parse(itemVariables.GetNamedItem("text").Value);

                        tabel.mPages[i].mItems.Add(new Item(1, 216, 0, 0, 0, 101, null, icon, pic, showpic, scalepic, imgwidth, imgheight, xpos, ypos, width, height, name, text, false, new Rectangle(0, 0, 0, 0), false,false, "", gotoIndex,false,inst));
                    }
                    catch (Exception e) {
                        string er = e.Message;
                    }
                }
            }
        
            // #######################################################SENSORS
            XmlNodeList sensors = doc.GetElementsByTagName("SENSORZONE");
            // Sensors are keyed by a TTAdres of the cen value, function 20 and ld. A missing
            // required attribute here is not caught and ends Read with null.
            for (int i = 0; i < sensors.Count; i++)
            {
                XmlNode function = sensors[i];
                XmlNamedNodeMap variables = function.Attributes;
                string name = variables.GetNamedItem("name").Value;
                int[] fnc = new int[2];
                int[] ld1 = new int[2];
                int[] ld2 = new int[2];
                int[] ld3 = new int[2];
                int type = int.Parse(variables.GetNamedItem("type").Value);
                byte centrale = byte.Parse(variables.GetNamedItem("cen").Value);
                fnc[0] = int.Parse(variables.GetNamedItem("fnc0").Value);
                fnc[1] = int.Parse(variables.GetNamedItem("fnc1").Value);
                ld1[0] = int.Parse(variables.GetNamedItem("ld10").Value);
                ld1[1] = int.Parse(variables.GetNamedItem("ld11").Value);
                ld2[0] = int.Parse(variables.GetNamedItem("ld20").Value);
                ld2[1] = int.Parse(variables.GetNamedItem("ld21").Value);
                ld3[0] = int.Parse(variables.GetNamedItem("ld30").Value);
                ld3[1] = int.Parse(variables.GetNamedItem("ld31").Value);
                int speedCount = 0;
                // speedcount is optional and only reaches the Sensor constructor used for types
                // other than 7, 102, 8 and 9.
                if (variables.GetNamedItem("speedcount") != null)
                    speedCount = int.Parse(variables.GetNamedItem("speedcount").Value);

                short loadaddress = short.Parse(variables.GetNamedItem("ld").Value);

                // Types 7 and 102 take a min and max range, unit, decimals and sign; types 8 and 9
                // take pulse and real-time settings; any other type uses the constructor with
                // speedCount.
                if (type == 7 || type == 102)
                {
                    //analog temp sensors
                    System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("");
                    // A copy of the invariant culture with '.' as decimal separator makes min and
                    // max parse the same under every machine locale, so 21.5 reads as twenty-one
                    // and a half.
                    culture.NumberFormat.NumberDecimalSeparator = ".";
                    float minValue = float.Parse(variables.GetNamedItem("min").Value, culture);
                    float maxValue = float.Parse(variables.GetNamedItem("max").Value, culture);
                    string unit = variables.GetNamedItem("unit").Value;
                    int decimals = int.Parse(variables.GetNamedItem("dec").Value);
                    int sign = int.Parse(variables.GetNamedItem("sign").Value);

                    tabel.mInstallations[0].mSensors.Add(new TTAdres(centrale, 20, loadaddress), new Sensor(name, type, fnc, ld1, ld2, ld3, minValue, maxValue, unit, decimals, sign));
                }
                else if (type == 9 || type == 8)
                {
                    int pulsperunit = int.Parse(variables.GetNamedItem("pulsperunit").Value);
                    string unit = variables.GetNamedItem("unit").Value;
                    string rtunit = variables.GetNamedItem("rtunit").Value;
                    int decimals = int.Parse(variables.GetNamedItem("dec").Value);
                    bool showRealTime = bool.Parse(variables.GetNamedItem("showRealTime").Value);
                    int rtunitsperunit = int.Parse(variables.GetNamedItem("rtunitsperunit").Value);
                    int timebase = int.Parse(variables.GetNamedItem("timebase").Value);

                    tabel.mInstallations[0].mSensors.Add(new TTAdres(centrale, 20, loadaddress), new Sensor(name, type, fnc, ld1, ld2, ld3, pulsperunit, unit, rtunit, decimals, showRealTime, rtunitsperunit, timebase));
                }
                else
                    tabel.mInstallations[0].mSensors.Add(new TTAdres(centrale, 20, loadaddress), new Sensor(name, type, fnc, ld1, ld2, ld3, speedCount));
            }


            // #######################################################AUDIOSOURCE
            sensors = doc.GetElementsByTagName("AUDIOSOURCE");
            // Audio sources must be read before audio zones, which resolve their sources from
            // mAudioSources by number.
            foreach (XmlNode function in sensors)
            {
                XmlNamedNodeMap variables = function.Attributes;
                int nr = int.Parse(variables.GetNamedItem("nr").Value);
                string name = variables.GetNamedItem("name").Value;
                SortedList<int, string> presets = new SortedList<int, string>();
                // The ten presets come from attributes preset78 to preset87 and are stored under
                // keys 0 to 9, so preset80 lands at key 2; all ten are required.
                for (int i = 0; i < 10; i++)
                {
                    string preset = variables.GetNamedItem("preset" + (78 + i)).Value;
                    presets.Add(i, preset);
                }
                tabel.mInstallations[0].mAudioSources.Add(nr,new AudioSource(nr,name,presets));
            }

            // #######################################################AUDIO
            sensors = doc.GetElementsByTagName("AUDIOZONE");
            for (int i = 0; i < sensors.Count; i++)
            {
                XmlNode function = sensors[i];
                XmlNamedNodeMap variables = function.Attributes;
                string name = variables.GetNamedItem("name").Value;
                byte centrale = byte.Parse(variables.GetNamedItem("cen").Value);

                //is it an audio zone?

                short loadaddress = short.Parse(variables.GetNamedItem("ld").Value);
                AudioZone az = new AudioZone(name);
                // Zones are keyed by cen, function 31 and ld, and the zone is stored before its
                // sources are attached.
                tabel.mInstallations[0].mAudio.Add(new TTAdres(centrale, 31, loadaddress),az);

                try
                {
                    // Up to eight slots, source0 to source7, each with its own catch, so an absent
                    // or unparsable attribute leaves only that slot out; the slot key is j, so
                    // source0 and source3 give keys 0 and 3.
                    for (int j = 0; j < 8; j++)
                    {
                        try
                        {
                            string sourcenr = variables.GetNamedItem("source" + j).Value;
                            int nr = int.Parse(sourcenr);
                            az.mAudioSources.Add(j,tabel.mInstallations[0].mAudioSources[nr]);
                        }
                        catch(Exception ) { }
                    }
                }
                catch (Exception ) { }
            }

            // #######################################################MOTORS
            sensors = doc.GetElementsByTagName("MOTOR");
            for (int i = 0; i < sensors.Count; i++)
            {
                XmlNode function = sensors[i];
                XmlNamedNodeMap variables = function.Attributes;
                string name = variables.GetNamedItem("name").Value;
                byte centrale = byte.Parse(variables.GetNamedItem("cen").Value);
                
                //is it a motor?
                int lld = int.Parse(variables.GetNamedItem("ld").Value);
                // Casting to short keeps the low 16 bits of ld, so 70000 becomes 4464.
                short loadaddress = (short)lld;
                if (lld > 65536)
                    loadaddress = (short)(loadaddress & 0xFFFF); // filter load to low byte

                // Labels default to Open and Closed, and the positions read below default to 0 and
                // 100.
                String zeroText = ReadNamedItemFromNodeMap(variables, "zeroText", "Open");
                String hundredText = ReadNamedItemFromNodeMap(variables, "hundredText", "Closed");
                // The int-to-enum cast does not validate, so a number outside MotorArrows is kept
                // as an unnamed value.
                MotorArrows zeroArrow = (MotorArrows)int.Parse(ReadNamedItemFromNodeMap(variables, "zeroArrow", "" + (int)MotorArrows.ARROW_UP));
                MotorArrows hundredArrow = (MotorArrows)int.Parse(ReadNamedItemFromNodeMap(variables, "hundredArrow", "" + (int)MotorArrows.ARROW_DOWN));

                int upPosition = int.Parse(ReadNamedItemFromNodeMap(variables, "upPosition", "" + 0));
                int downPosition = int.Parse(ReadNamedItemFromNodeMap(variables, "downPosition", "" + 100));

                // Motors are keyed by cen, function 6 and the truncated ld.
                tabel.mInstallations[0].mMotors.Add(new TTAdres(centrale, 6, loadaddress), new Motor(name,zeroText,hundredText,zeroArrow,hundredArrow,upPosition,downPosition));
            }

            // #######################################################VENTILATION           
            XmlNodeList ventilationZone = doc.GetElementsByTagName("VENTILATIONFUNCTION");
            for (int i = 0; i < ventilationZone.Count; i++)
            {
                XmlNode function = ventilationZone[i];
                XmlNamedNodeMap variables = function.Attributes;
                string name = variables.GetNamedItem("name").Value;
                byte centrale = byte.Parse(variables.GetNamedItem("cen").Value);     
                //is it a vent?
                int lld = int.Parse(variables.GetNamedItem("ld").Value);
                // Same 16-bit truncation as for motors.
                short loadaddress = (short)lld;
                if (lld > 65536)
                    loadaddress = (short)(loadaddress & 0xFFFF); // filter load to low byte

                int ventilationSpeed = int.Parse(variables.GetNamedItem("speedmode").Value);

                // speedmode passes through byte, keeping its low 8 bits before the
                // FanSupportedSpeeds conversion; vents are keyed by cen, function 19 and ld.
                tabel.mInstallations[0].mVents.Add(new TTAdres(centrale, 19, loadaddress), new Ventilation(name, (FanSupportedSpeeds)((byte)ventilationSpeed)));
            }

            // #######################################################ALARM          
            XmlNodeList alarm = doc.GetElementsByTagName("ALARM");
            for (int i = 0; i < alarm.Count; i++)
            {
                XmlNode function = alarm[i];
                XmlNamedNodeMap variables = function.Attributes;
                // beeps is optional and defaults to 0; cen, ld, text1 and text2 are required.
                int beeps = int.Parse(ReadNamedItemFromNodeMap(variables, "beeps", "0"));
                byte centrale = byte.Parse(variables.GetNamedItem("cen").Value);
                short loadaddress =  short.Parse(variables.GetNamedItem("ld").Value);
                String text1 = variables.GetNamedItem("text1").Value;
                String text2 = variables.GetNamedItem("text2").Value;

                // The Alarm keeps an address with the real cen, but the dictionary key below uses
                // centrale 0, so in the table alarms are told apart by ld alone.
                Alarm alarmObject = new Alarm(text1, text2, tabel.mInstallations[0],new TTAdres(centrale,NbtConstants.FNCALARM,loadaddress));
                alarmObject.mBeeps = beeps;
                tabel.mInstallations[0].mAlarms.Add(new TTAdres((byte)0, NbtConstants.FNCALARM, loadaddress),alarmObject);
            }            
        }

        /// <summary>
        /// Returns the attribute's text, or defaultVal when the attribute is absent, because
        /// GetNamedItem then gives null and .Value throws. A present but empty attribute returns
        /// the empty string, not the default.
        /// </summary>
        private String ReadNamedItemFromNodeMap(XmlNamedNodeMap nnm, String value, String defaultVal)
        {
            try
            {
                return nnm.GetNamedItem(value).Value;
            }
            catch (Exception)
            {
                return defaultVal;
            }
        }
    }
}
