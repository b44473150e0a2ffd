/*
 * Reads a directory's exported GUI into a DoipGuiTable and adds it to a DoipTable, and also loads
 * OLED page layouts, OLED icons and IR database files, and parses function-set token arrays.
 * ReadGuiV2 gets bit-inverted bytes from DecodeGuiFile, parses them as XML, builds pages of
 * buttons from ITEM, URL and GOTO elements, and passes each element's function code through
 * RecallGuiButtonItemFnc. Only after every page exists does RecallGotoIndexToPage turn numeric
 * targets into page references. Progress goes out through the shared _relayLogStream subject,
 * which Dispose completes. Duplicate images, OLED icons and IR entries are not resolved here; they
 * are handed on through the class's events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reactive.Subjects;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using be.cyladex.guitable;
using be.cyladex.guitable.guitable;
using be.cyladex.irtable.irtable;
using be.cyladex.nbtbase;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.oledtable.oledtable;
using ICSharpCode.SharpZipLib.Zip;

namespace be.cyladex.nbtfile.doip
{
    public partial class IniReader : IPassWordRequester, ILogProvider, IDisposable
    {
        /// <summary>
        /// Returns the same doipTable it receives on every path. If output.gui can't be decoded,
        /// nothing is added. Any exception while parsing shows a message box and skips AddGUI.
        /// Licenses and RGB dimmers already added to doipTable before the exception stay there.
        /// </summary>
        public DoipTable ReadGuiV2(DoipTable doipTable, DirectoryInfo dirinf)
        {
            // Declared outside the try so the catch block can close whichever stream is current.
            MemoryStream _zipMemoryStream = null; ;

            try
            {
                XmlTextReader xtr = null;
                XmlDocument xmldoc = null;



                this._relayLogStream.OnNext(new LogEntry(Origin.File, "Read GUI", GetType().Name, "File:" + dirinf.Name, "",System.Diagnostics.EventLogEntryType.Information));
                // A null result means output.gui was missing or unreadable, so the directory
                // yields no GUI.
                _zipMemoryStream = this.DecodeGuiFile(dirinf);
                if (_zipMemoryStream == null) return doipTable;
                DoipGuiTable guitable = new DoipGuiTable();
                //WRITE FILE
                string filepath = Path.GetFullPath(this.mDirName + "\\input.gui");

                // The decoded bytes are written to input.gui under mDirName, overwriting any
                // existing file, and then read back into a new memory stream. The XML is parsed
                // from that copy.
                FileStream fs = new FileStream(filepath, FileMode.Create);
                byte[] bts = _zipMemoryStream.ToArray();
                fs.Write(bts, 0, bts.Length);
                fs.Close();
                FileStream gfs = new FileStream(filepath, FileMode.Open);
                byte[] gbts = new byte[gfs.Length];
                gfs.Read(gbts, 0, gbts.Length);
                gfs.Close();
                _zipMemoryStream = new MemoryStream();
                _zipMemoryStream.Write(gbts, 0, gbts.Length);
                // Write leaves the position at the end; without rewinding, the XML reader would
                // see no content.
                _zipMemoryStream.Position = 0;
                xtr = new XmlTextReader(_zipMemoryStream);
                // With no resolver, the reader does not fetch external resources such as DTDs
                // referenced by the document.
                xtr.XmlResolver = null;
                xmldoc = new XmlDocument();
                xmldoc.Load(xtr);
                this._relayLogStream.OnNext(new LogEntry(Origin.File, "Read GUI XML", GetType().Name, "File:" + dirinf.Name, "", System.Diagnostics.EventLogEntryType.Information));

                // Only the first HUIS element is used. If there is none, Item(0) is null and the
                // next line throws, which the outer catch turns into a failed load.
                XmlNodeList xnl = xmldoc.GetElementsByTagName("HUIS");
                XmlNode xn = xnl.Item(0);
                XmlNamedNodeMap xnm = xn.Attributes;
                // Attributes read through ReadNamedItemFromNodeMap are optional and get the given
                // default. Attributes read with GetNamedItem(...).Value are required; a missing
                // one throws and aborts the whole GUI.
                guitable.TDS = int.Parse(ReadNamedItemFromNodeMap(xnm, "guitype", "15100"));
                guitable.mPath = ReadNamedItemFromNodeMap(xnm, "exportpath", "");
                guitable.mSavePath = dirinf.Name;
                guitable.mUseLocationIP = bool.Parse(ReadNamedItemFromNodeMap(xnm, "useLocationIP", "false"));
                guitable.mIPAddress = ReadNamedItemFromNodeMap(xnm, "ipaddress", null);
                guitable.mSkin = int.Parse(ReadNamedItemFromNodeMap(xnm, "skin", 1 + ""));
                guitable.mKey = int.Parse(ReadNamedItemFromNodeMap(xnm, "key", "0"));
                guitable.mPortNr = int.Parse(xnm.GetNamedItem("portnr").Value);
                guitable.mFullscreen = bool.Parse(xnm.GetNamedItem("fullscreen").Value);
                guitable.mGuiDescription.mWidth = int.Parse(xnm.GetNamedItem("width").Value);
                guitable.mGuiDescription.mHeight = int.Parse(xnm.GetNamedItem("height").Value);

                // The type is chosen by fallback. First a numeric MAIOR is tried; if it is absent
                // or not an int, a true MAIOR-10 is tried, then a true divus. Either flag gives
                // type 10. Example: MAIOR missing and MAIOR-10="true" gives SetMaiorType(10). If
                // every attempt fails, the type keeps its default.
                try
                {
                   
                    guitable.mGuiDescription.SetMaiorType(int.Parse(xnm.GetNamedItem("MAIOR").Value));
                }
                catch (Exception) {
                    try
                    {
                        if (bool.Parse(xnm.GetNamedItem("MAIOR-10").Value)) guitable.mGuiDescription.SetMaiorType(10);
                    }
                    catch (Exception ) {
                        try{
                            if(bool.Parse(xnm.GetNamedItem("divus").Value)) guitable.mGuiDescription.SetMaiorType(10);
                        }
                        catch (Exception ) { }
                    }
                }

                try
                {
                    guitable.SetProtectionID( int.Parse(xnm.GetNamedItem("password").Value));
                    guitable.mRegimeSettings.SetProtectionID(int.Parse(xnm.GetNamedItem("regimespwd").Value));
                    guitable.AutoGenerated = bool.Parse(xnm.GetNamedItem("AutoGenerated").Value);
                }
                catch (Exception) { }

                // audiofb and name are required, unlike the protection attributes above.
                guitable.mAudio = bool.Parse(xnm.GetNamedItem("audiofb").Value);
                guitable.SetName(xnm.GetNamedItem("name").Value);

                //read lics
                xnl = xmldoc.GetElementsByTagName("LICENSE");
                // Licenses go into doipTable itself, not the GUI table. Contains skips a license
                // already present by GuiLicense equality, including one added by an earlier GUI
                // read into the same doipTable.
                for (int k = 0; k < xnl.Count; k++)
                {
                    xnm = xnl[k].Attributes;
                    string lic = xnm.GetNamedItem("lic").Value;
                    string pc = xnm.GetNamedItem("pc").Value;
                    string act = xnm.GetNamedItem("act").Value;
                    string licname = xnm.GetNamedItem("licname").Value;

                    GuiLicense licen = new GuiLicense(lic, pc, act, licname);
                    //check if license not already exist
                    if (!doipTable.guilics.Contains(licen)) doipTable.guilics.Add(licen);

                }


               
                //read pages
                xnl = xmldoc.GetElementsByTagName("PAGE");
                // Each PAGE becomes one GuiPage. A page without an index attribute gets its
                // 1-based position, so the third PAGE gets index 3.
                for (int i = 0; i < xnl.Count; i++)
                {


                  
                    
                    xnm = xnl[i].Attributes;
                    string name = xnm.GetNamedItem("naam").Value;
                    this._relayLogStream.OnNext(new LogEntry(Origin.File, "Read GUI Page", GetType().Name, "Name:"+guitable.GetName(), "Page:"+name, System.Diagnostics.EventLogEntryType.Information));
                    int index =int.Parse(ReadNamedItemFromNodeMap(xnm, "index", (i+1).ToString()));
                    GuiPage gp = new GuiPage(name,index);
                    int r = int.Parse(xnm.GetNamedItem("red").Value);
                    int g = int.Parse(xnm.GetNamedItem("green").Value);
                    int b = int.Parse(xnm.GetNamedItem("blue").Value);
                    gp.mBackColor = Color.FromArgb(r, g, b);
                    string link = xnm.GetNamedItem("src").Value;
                    // The file name is the segment after the first '/'. For example,
                    // "img/back.png" loads dirinf\back.png. A src without '/' makes namepic[1]
                    // throw.
                    string[] namepic = link.Split(new char[] { '/' });



                    gp.SetImage(dirinf.FullName + "\\" + namepic[1]);
                    // If visible is absent, the page is treated as visible.
                    gp.mVisible = bool.Parse(ReadNamedItemFromNodeMap(xnm, "visible", "true"));//this attribute is optonal for multiplatform GUIs
                    guitable.mPages.Add(gp);

                    //read items
                    XmlNodeList nl = ((XmlElement)xnl[i]).GetElementsByTagName("ITEM");
                    // GetElementsByTagName on the page element returns all descendant ITEMs, not
                    // only direct children.
                    for (int y = 0; y < nl.Count; y++)
                    {
                        XmlNamedNodeMap xnmk = nl[y].Attributes;
                        // itemfnc is the item function code later given to RecallGuiButtonItemFnc;
                        // it defaults to 1001. cen defaults to 0.
                        int itemfnc = int.Parse(ReadNamedItemFromNodeMap(xnmk, "itemfnc", "1001"));
                        int centrale = int.Parse(ReadNamedItemFromNodeMap(xnmk, "cen", "0"));
                        int fnc = int.Parse(xnmk.GetNamedItem("fnc").Value);
                        int load = int.Parse(xnmk.GetNamedItem("ld").Value);
                        //HACK FIXING LOAD 10CHAN ON SENSOR!!!!

                        switch (fnc)
                        {
                            // Codes 21 and 20 both become 20, and 20, 21 and 31 raise a centrale
                            // of zero or below to 1. Example: fnc=21 with no cen gives fnc 20 and
                            // centrale 1.
                            case 20:
                            case 21:
                                fnc = 20;
                                if (centrale <= 0)
                                    centrale = 1;
                                break;
                            case 31:
                                fnc = 31;
                                if (centrale <= 0)
                                    centrale = 1;
                                break;
                            // For 1004, only an exact 0 becomes 1; a negative centrale is kept.
                            case 1004:
                                if (centrale == 0)
                                    centrale = 1;
                                break;
                        }

                        //END OF HACK
                        int lvl = int.Parse(xnmk.GetNamedItem("lvl").Value);
                        int opt = int.Parse(xnmk.GetNamedItem("opt").Value);
                        // act stays -1 when the attribute is absent, because the exception skips
                        // the data loop and leaves datas empty.
                        int act = -1;
                        List<byte> datas = new List<byte>();
                        try
                        {
                            act = int.Parse(xnmk.GetNamedItem("act").Value);
                            int y2 = 0;
                            // Reads data0, data1, … until the first missing index. Example:
                            // data0="5" and data1="7" with no data2 give [5, 7]. A non-byte value
                            // stops the loop through the catch, keeping the bytes read so far.
                            while (true)
                            {

                                XmlNode xn1 = xnmk.GetNamedItem("data" + y2);
                                if (xn1 == null)
                                {
                                    break;
                                }
                                else
                                {
                                    datas.Add(byte.Parse(xn1.Value));
                                }
                                y2++;
                            }

                        }
                        catch (Exception){ }
                        int icon = int.Parse(xnmk.GetNamedItem("icon").Value);
                        GuiButton gb = null;
                        // For floor-plan GUIs, the pic name after '/' is split at its last '-'.
                        // The part before is the image name, and the rest is checked for "opened".
                        // Example: "img/lamp-opened.png" gives "lamp" and the open variant. A name
                        // without '-' makes Substring throw.
                        if (guitable.IsFloorPlanBased())
                        {


                            //TDMotion and TDCCTV
                            string picture = xnmk.GetNamedItem("pic").Value;
                            string[] nofolder = picture.Split(new char[] { '/' });
                            string nofolder2 = nofolder[1];
                            string nofolder3 = nofolder2.Substring(0, nofolder2.LastIndexOf('-'));
                            string motorname = nofolder2.Substring(nofolder2.LastIndexOf('-'));
                            if (motorname.Contains("opened"))
                            {
                                // The open variant always uses act 0. The other branch casts act
                                // to byte, so an absent act (-1) becomes 255.
                                gb = new GuiButton(new TTFncSet((byte)fnc, (short)load, (byte)centrale, 0, (byte)lvl, (byte)opt), icon, true, nofolder3);
                                gb.mFncSet.CheckTTFncSet(true);
                                this.CheckGuiButtonImage(gb, dirinf);
                            }
                            else
                            {
                                gb = new GuiButton(new TTFncSet((byte)fnc, (short)load, (byte)centrale, (byte)act, (byte)lvl, (byte)opt), icon, false, nofolder3);
                                gb.mFncSet.CheckTTFncSet(true);
                                this.CheckGuiButtonImage(gb, dirinf);
                            }
                        }
                        else
                        {
                            // Non-floor-plan GUIs use the shared "item" image. act is fixed to 0,
                            // and the category defaults to 0 when absent.
                            var category = xnmk.GetNamedItem("category");
                            gb = new GuiButton((Image)RsmPic.GetObject("item"), icon);
                            gb.mFncSet = new TTFncSet((byte)fnc, (short)load, (byte)centrale, 0, (byte)lvl, (byte)opt);
                            gb.mFncSet.CheckTTFncSet(true);
                            gb.Category = category != null? int.Parse(category.Value) : 0;
                        }


                        //translate oldgui gui items so they are compatible with the new gui       
                        RecallGuiButtonItemFnc(gb, itemfnc, act, datas, doipTable);

                        gb.mShowImage = bool.Parse(xnmk.GetNamedItem("showpic").Value);
                        gb.mScaleImage = bool.Parse(xnmk.GetNamedItem("scalepic").Value);
                        int w = int.Parse(xnmk.GetNamedItem("imgwidth").Value);
                        int h = int.Parse(xnmk.GetNamedItem("imgheight").Value);
                        // Applied after showpic and scalepic are set.
                        gb.SetImage(w, h);
                        gb.Left = int.Parse(xnmk.GetNamedItem("xpos").Value);
                        gb.Top = int.Parse(xnmk.GetNamedItem("ypos").Value);
                        gb.Width = int.Parse(xnmk.GetNamedItem("width").Value);
                        gb.Height = int.Parse(xnmk.GetNamedItem("height").Value);
                        gb.ButtonText = xnmk.GetNamedItem("name").Value;
                        gb.mTextLoc = int.Parse(xnmk.GetNamedItem("text").Value);
                        gb.mDefaultOpen = bool.Parse(xnmk.GetNamedItem("defopen").Value);
                        gb.mAllDefaultOpen = bool.Parse(ReadNamedItemFromNodeMap(xnmk, "alldefopen", "false"));

                        gb.SetDisplayRectWidth(int.Parse(xnmk.GetNamedItem("dispwidth").Value));
                        gb.SetDisplayRectHeight(int.Parse(xnmk.GetNamedItem("dispheight").Value));
                        gb.SetDisplayRectX(int.Parse(xnmk.GetNamedItem("dispx").Value));
                        gb.SetDisplayRectY(int.Parse(xnmk.GetNamedItem("dispy").Value));
                        gb.mReadOnly = bool.Parse(xnmk.GetNamedItem("readonly").Value);

                        gb.SetProtectionID(ReadNamedItemFromNodeMap(xnmk, "pwdprotect", "0"));
                        
                        gb.SetVisible(bool.Parse(ReadNamedItemFromNodeMap(xnmk, "visible", "true")));
                        gb.mAngle = 0;
                        gb.mScale = 1;
                        //HACK RGB DIMMER: FROM DIALOG3 REMOVE HSV
                        if (fnc == 1004)
                        {
                            this.mRGB_GUI_RECALL = true;
                            int rgdaddress = doipTable.GetNextFunctionAdress(217);

                            TTRGBDimmer rgb = new TTRGBDimmer("RGB FUNCTION " + rgdaddress, (short)rgdaddress, (byte)1);
                            rgb.Rood = new TTFncSet((byte)2, (short)load, (byte)1, (byte)2, (byte)100, (byte)49);
                            rgb.Groen = new TTFncSet((byte)2, (short)opt, (byte)1, (byte)2, (byte)100, (byte)49);
                            rgb.Blauw = new TTFncSet((byte)2, (short)lvl, (byte)1, (byte)2, (byte)100, (byte)49);
                            doipTable.rgbDimmers.Add(rgdaddress, rgb);
                            gb.mFncSet = new TTFncSet((byte)217,(short)rgdaddress, (byte)1, (byte) 2, (byte)255, (byte)0);
                        }


                        //end of hack

                        gp.mItems.Add(gb);
                    }


                    //READ URLS
                    nl = ((XmlElement)xnl[i]).GetElementsByTagName("URL");
                    // URL elements pass their fnc attribute as the item function code, with no
                    // data. Centrale is forced to 0.
                    for (int y = 0; y < nl.Count; y++)
                    {
                        XmlNamedNodeMap xnmk = nl[y].Attributes;
                        int fnc = int.Parse(xnmk.GetNamedItem("fnc").Value);
                        int act = int.Parse(ReadNamedItemFromNodeMap(xnmk, "act", "-1"));
                        string target = xnmk.GetNamedItem("target").Value;
                        int icon = int.Parse(xnmk.GetNamedItem("icon").Value);
                        //check version
                        GuiButton gb = null;
                        if (guitable.IsFloorPlanBased())
                        {
                            string picture = xnmk.GetNamedItem("pic").Value;
                            string[] nofolder = picture.Split(new char[] { '/' });
                            string nofolder2 = nofolder[1];
                            string nofolder3 = nofolder2.Substring(0, nofolder2.LastIndexOf('-'));
                            gb = new GuiButton(icon, nofolder3);
                            this.CheckGuiButtonImage(gb, dirinf);
                        }
                        else
                        {

                            gb = new GuiButton((Image)RsmPic.GetObject("item"), icon);

                        }
                        gb.mFncSet.Centrale = 0;
                        // If ld is absent, Load is -1.
                        gb.mFncSet.Load = short.Parse(ReadNamedItemFromNodeMap(xnmk, "ld", "-1"));
                        // mTarget must be set before RecallGuiButtonItemFnc, because code 1003
                        // looks up a camera from it when Load is 0 or less.
                        gb.mTarget = target;
                        //translate oldgui gui items so they are compatible with the new gui
                        RecallGuiButtonItemFnc(gb, fnc, act, null, doipTable);
                        gb.mShowImage = bool.Parse(xnmk.GetNamedItem("showpic").Value);
                        gb.mScaleImage = bool.Parse(xnmk.GetNamedItem("scalepic").Value);
                        int w = int.Parse(xnmk.GetNamedItem("imgwidth").Value);
                        int h = int.Parse(xnmk.GetNamedItem("imgheight").Value);
                        gb.SetImage(w, h);
                        gb.Left = int.Parse(xnmk.GetNamedItem("xpos").Value);
                        gb.Top = int.Parse(xnmk.GetNamedItem("ypos").Value);
                        gb.Width = int.Parse(xnmk.GetNamedItem("width").Value);
                        gb.Height = int.Parse(xnmk.GetNamedItem("height").Value);
                        gb.ButtonText = xnmk.GetNamedItem("name").Value;
                        gb.mTextLoc = int.Parse(xnmk.GetNamedItem("text").Value);
                        gb.mDefaultOpen = bool.Parse(xnmk.GetNamedItem("defopen").Value);
                        gb.mAllDefaultOpen = bool.Parse(ReadNamedItemFromNodeMap(xnmk, "alldefopen", "false"));

                        gb.SetDisplayRectWidth(int.Parse(xnmk.GetNamedItem("dispwidth").Value));
                        gb.SetDisplayRectHeight(int.Parse(xnmk.GetNamedItem("dispheight").Value));
                        gb.SetDisplayRectX(int.Parse(xnmk.GetNamedItem("dispx").Value));
                        gb.SetDisplayRectY(int.Parse(xnmk.GetNamedItem("dispy").Value));
                        gb.mReadOnly = bool.Parse(xnmk.GetNamedItem("readonly").Value);

                        gb.SetProtectionID(ReadNamedItemFromNodeMap(xnmk, "pwdprotect", "0"));
                        gb.SetVisible(bool.Parse(ReadNamedItemFromNodeMap(xnmk, "visible", "true")));
                        gb.mAngle = 0;
                        gb.mScale = 1;
                        gp.mItems.Add(gb);
                    }
                    //READ GotoIndex
                    nl = ((XmlElement)xnl[i]).GetElementsByTagName("GOTO");
                    // Every GOTO is mapped as code 1002, which RecallGuiButtonItemFnc turns into
                    // function 216 with act 101, the pair RecallGotoIndexToPage resolves. pic is
                    // required here whatever the GUI type.
                    for (int y = 0; y < nl.Count; y++)
                    {
                        XmlNamedNodeMap xnmk = nl[y].Attributes;
                        //let's change the goto command to normal url go to ...                        
                        int fnc = 1002;
                        int act = int.Parse(ReadNamedItemFromNodeMap(xnmk, "act", "-1"));
                        int target;
                        try
                        {
                            // index holds the target page index directly.
                            target = int.Parse(xnmk.GetNamedItem("index").Value);
                        }
                        catch (Exception)
                        {//old exported file, has no index parameter so translate in index parameter
                            // Files without index carry a 0-based target, shifted to the 1-based
                            // page index: target="0" becomes 1.
                            target = int.Parse(xnmk.GetNamedItem("target").Value) + 1; ;
                        }
                        int icon = int.Parse(xnmk.GetNamedItem("icon").Value);
                        string picture = xnmk.GetNamedItem("pic").Value;
                        string[] nofolder = picture.Split(new char[] { '/' });
                        string nofolder2 = nofolder[1];
                        string nofolder3 = nofolder2.Substring(0, nofolder2.LastIndexOf('-'));
                        GuiButton gb = new GuiButton(icon, nofolder3);
                        this.CheckGuiButtonImage(gb, dirinf);
                        //translate oldgui gui items so they are compatible with the new gui
                        RecallGuiButtonItemFnc(gb, fnc, act, null, doipTable);
                        // Stored as text; RecallGotoIndexToPage parses it back to an int.
                        gb.mTarget = target.ToString();
                        gb.mShowImage = bool.Parse(xnmk.GetNamedItem("showpic").Value);
                        gb.mScaleImage = bool.Parse(xnmk.GetNamedItem("scalepic").Value);
                        int w = int.Parse(xnmk.GetNamedItem("imgwidth").Value);
                        int h = int.Parse(xnmk.GetNamedItem("imgheight").Value);
                        gb.SetImage(w, h);
                        gb.Left = int.Parse(xnmk.GetNamedItem("xpos").Value);
                        gb.Top = int.Parse(xnmk.GetNamedItem("ypos").Value);
                        gb.Width = int.Parse(xnmk.GetNamedItem("width").Value);
                        gb.Height = int.Parse(xnmk.GetNamedItem("height").Value);
                        gb.ButtonText = xnmk.GetNamedItem("name").Value;
                        gb.mTextLoc = int.Parse(xnmk.GetNamedItem("text").Value);
                        gb.mAngle = 0;
                        gb.mScale = 1;
                        gp.mItems.Add(gb);
                    }

                  


                }
                // Runs only after all pages are read, so a button can target a page that appears
                // later in the file.
                RecallGotoIndexToPage(guitable);
                guitable.CheckPageIndexen();
                doipTable.AddGUI(guitable);
            }
            catch (Exception h9)
            {
                // The message names the directory. The catch returns without AddGUI, so the
                // partial table is dropped.
                MessageBox.Show("Uanble to load GUI " + dirinf.Name + " " + h9.Message, "CYLADEX " + RsmPro.GetString("Domotic_System"));
                if (_zipMemoryStream != null) _zipMemoryStream.Close();
                return doipTable;
            }
    
            return doipTable;
        }

        /// <summary>
        /// For every button with function 216 and act 101, this finds the first page whose GetIndex
        /// equals the parsed mTarget, stores that page and clears mTarget. With duplicate page
        /// indices, the earliest page wins. With no match, mTarget is kept. mTarget must parse as
        /// an int for each such button; otherwise the exception reaches ReadGuiV2's catch.
        /// </summary>
        private void RecallGotoIndexToPage(DoipGuiTable gt)
        {
            foreach (GuiPage page in gt.mPages)
            {
                foreach (GuiButton button in page.mItems)
                {
                    if (button.mFncSet.mFnc == 216 && button.mFncSet.Act == 101)
                    { //goto
                        foreach (GuiPage p in gt.mPages)
                        {
                            if (p.GetIndex() == int.Parse(button.mTarget))
                            {
                                button.mPageTarget = p;
                                button.mTarget = "";
                                break;
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Returns defaultVal when the attribute is absent or nnm is null, so defaultVal itself may
        /// be null, as for ipaddress. The value is returned as text; callers parse it.
        /// </summary>
        private string ReadNamedItemFromNodeMap(XmlNamedNodeMap nnm, string value, string defaultVal)
        {
            try
            {
                XmlNode xn = nnm.GetNamedItem(value);
                if (xn == null)
                    return defaultVal;
                else
                    return xn.Value;
            }
            catch (Exception)
            {

                return defaultVal;
            }
        }

        /// <summary>
        /// Opens dirinf\output.gui and reads all but its last three bytes. Each byte is XORed with
        /// 255, which flips every bit: 0x00 becomes 0xFF and 0x3C becomes 0xC3. The result comes
        /// back as a rewound memory stream. Any exception, including a missing file or a file
        /// shorter than three bytes (negative array size), closes what was opened and returns null.
        /// </summary>
        private MemoryStream DecodeGuiFile(DirectoryInfo dirinf)
        {
            FileStream fs = null;
            MemoryStream zipMemoryStream = null;
            try
            {
                fs = new FileStream(dirinf.FullName + "\\output.gui", FileMode.Open, FileAccess.Read);
                zipMemoryStream = new MemoryStream();
                byte[] bts = new byte[fs.Length - 3];
                fs.Read(bts, 0, bts.Length);
                for (int i = 0; i < bts.Length; i++)
                {
                    bts[i] ^= 255;
                }
                zipMemoryStream.Write(bts, 0, bts.Length);
                zipMemoryStream.Position = 0;
                fs.Close();
                return zipMemoryStream;
                
            }

            catch (Exception ) {

                if (fs != null) fs.Close();
                if (zipMemoryStream != null) zipMemoryStream.Close();
                return null;
            }

           
        }

        /// <summary>
        /// Maps an item function code onto mFncSet. Codes 1005, 1009, 1002, 218 and 1011 always set
        /// function 216 with a fixed act. 1001 does this only when act is 112. 1004, 1006 to 1008
        /// and unlisted codes leave mFncSet as built. A non-empty data list then replaces Data in
        /// every case.
        /// </summary>
        private void RecallGuiButtonItemFnc(GuiButton gb, int ifnc, int act, List<byte> data, DoipTable doipTable)
        {

            switch (ifnc)
            {
                case 1001:
                     if(act == 112) {
                        gb.mFncSet.mFnc = 216;
                        gb.mFncSet.Act = 112;
                     }
                     break;

                    
                case 1005: 
                    gb.mFncSet.mFnc = 216;
                    gb.mFncSet.Act = 110;
                     break;

                case 1009:
                     gb.mFncSet.mFnc = 216 ;
                    gb.mFncSet.Act = 111;
                  break;

                // Centrale moves to Lvl and the old function to mOpt. Load is packed into two
                // bytes from its low 12 bits: Load 0x0234 gives [0x02, 0x34], and 0x1234 gives the
                // same. Centrale and Load are then zeroed.
                case 1010: gb.mFncSet.Lvl = gb.mFncSet.Centrale ;  gb.mFncSet.mOpt = gb.mFncSet.mFnc ;  gb.mFncSet.Data = new byte[] { (byte)((gb.mFncSet.Load & 0x0F00)>>8), (byte)(gb.mFncSet.Load & 0x00FF) };  gb.mFncSet.mFnc = 216  ;  gb.mFncSet.Act = 112  ;  gb.mFncSet.Centrale = 0  ;  gb.mFncSet.Load = 0  ;  break ;

                case 1003:

                    // When no load was given, the load comes from the IP camera matched to
                    // mTarget, which callers must therefore set first.
                    gb.mFncSet.mFnc = 218 ;
                    gb.mFncSet.Act = 113  ;
                    if (gb.mFncSet.Load <= 0)
                    {
                        gb.mFncSet.Load = doipTable.GetIPCameraForUrl(gb.mTarget);

                    }

                    break ;
                
                case 218:case 1011:
                   gb.mFncSet.mFnc = 216;
                   gb.mFncSet.Act = 218 ;
                   break ;

                // An absent act (-1) becomes 101, so the button is later resolved by
                // RecallGotoIndexToPage. Otherwise the given act is cast to byte.
                case 216: if(act == -1) act = 101;
                                        gb.mFncSet.mFnc=216;
                                        gb.mFncSet.Act=(byte)act;
                 break;

                case 1002: gb.mFncSet.mFnc = 216;
                       
                    gb.mFncSet.Act = 101;
                    break;

                case 1004: break;

                case 1006: break; //funcs don't exist anymore
                                                
                case 1007:  break;
                                     
                case 1008: break;

            }
            //END OF READ PART


            if (data != null) if(data.Count>0) gb.mFncSet.Data = data.ToArray();
        }

        /// <summary>
        /// The handler is attached only for the duration of CheckImageInLibrary, so only duplicate
        /// reports raised during that call are forwarded. Removal works with a new delegate
        /// instance because delegates with the same target and method are equal.
        /// </summary>
        private void CheckGuiButtonImage(GuiButton gb, DirectoryInfo dirinf)
        {
            gb.GUI_Duplicate_Image_Read += new GUI_Duplicate_Image_Read_Handler(gb_GUI_Duplicate_Image_Read);
            gb.CheckImageInLibrary(dirinf.FullName);
            gb.GUI_Duplicate_Image_Read -= new GUI_Duplicate_Image_Read_Handler(gb_GUI_Duplicate_Image_Read);

        }

        /// <summary>
        /// Re-raises the button's report through this class's own GUI_Duplicate_Image_Read event,
        /// when it has subscribers.
        /// </summary>
        void gb_GUI_Duplicate_Image_Read(GuiButton sender, string dir, string name, bool motor, string ImageIcon)
        {
            if (GUI_Duplicate_Image_Read != null) GUI_Duplicate_Image_Read(sender, dir, name, motor, ImageIcon);
        }



      
  


        /// <summary>
        /// Returns true when the file can't be used: its first line isn't "TTHIF", no later "TTHIF"
        /// line ends it, or any exception occurs, including an empty file whose first line is null.
        /// Returns false after storing the table on the matching interface. The file is deleted on
        /// every path except the first-line mismatch, which returns before the delete.
        /// </summary>
        public bool ReadOLEDV1(DoipTable tabel, string filename)
        {
            StreamReader leesstream = null;
            bool fileIsUnreadable = false;
            try
            {
                OLEDTable readtable = new OLEDTable();

                leesstream = new StreamReader(filename, Encoding.Unicode);
                string firstline = leesstream.ReadLine();
                if (!firstline.Equals("TTHIF"))
                {
                    leesstream.Close();
                    return true;
                }
                bool hasEndMarker = false;
               
                // "b" lines apply to the last "p" page seen, or to page 0 before any "p" line.
                int pagenummer = 0;
               
               
                while (!leesstream.EndOfStream)
                {
                    string file = leesstream.ReadLine();
                    String[] tokens = file.Split(';');
                    // Each line is semicolon-separated, with a record type first. "v" and unknown
                    // types are ignored.
                    switch (tokens[0])
                    {

                        case "v":
                            break;
                        case "o":
                            readtable.setVertical(bool.Parse(tokens[1]));
                            break;
                        case "p":
                            // Example: "p;2;Living" sets page 2's name to Living and its Key to 2.
                            // A page number outside mPages throws and marks the file unreadable.
                            pagenummer = int.Parse(tokens[1]);
                            if (tokens.Length > 2) readtable.mPages[pagenummer].mName = tokens[2];
                            readtable.mPages[pagenummer].Key = pagenummer;

                            break;
                        case "b":
                            // Tokens 1 to 5 are required, so a shorter line throws. The second
                            // text is added only when non-blank, and token 6, the arrow name, is
                            // optional.
                            int buttonnr = int.Parse(tokens[1]);
                            OLEDButton embutton = readtable.mPages[pagenummer].mButtons[buttonnr];
                            embutton.IsCoupled = int.Parse(tokens[2]);
                            if (tokens[3].Trim() != "") embutton.mImageName = tokens[3];
                            string buttontext = tokens[4].Trim();
                            string buttontext2 = tokens[5].Trim();
                            embutton.mText.Add(buttontext);
                            if (buttontext2 != "") embutton.mText.Add(buttontext2);
                            if (tokens.Length > 6)
                            {
                                if (tokens[6].Trim() != "") embutton.ArrowName = tokens[6].Trim();//new
                            }
                            break;
                        case "TTHIF": hasEndMarker = true; break;
                        default:
                            break;
                    }






                }
                leesstream.Close();
                if (!hasEndMarker)
                {
                    return true;
                }
                FileInfo fileinfo = new FileInfo(filename);
                // The interface index is the file name from position 5 up to the first '.'.
                // Example: "abcde7.txt" gives Substring(5, 1) = "7". A shorter name, or an entry
                // that isn't an AURUS_OLED_Interface, throws and makes the result true.
                int oledstring = int.Parse(fileinfo.Name.Substring(5, fileinfo.Name.IndexOf('.') - 5));
                ((AURUS_OLED_Interface)tabel.InputInterfaces[oledstring]).mOledTable = readtable;

            }
            catch (Exception) {
                fileIsUnreadable = true;
                if (leesstream != null) leesstream.Close();

            }
            try
            {
                File.Delete(filename);
            }
            catch (Exception) {
                
            }
            if(fileIsUnreadable)
            {
                return true;
            }	return false;
        }

        public void ReadOledIcons(string dirname, DoipTable table)
        {
            // The icons are read into memory before the directory is deleted; a failed delete is
            // ignored.
            SortedList<string, OLEDIcon> diff = new OLEDLibrary().readOLEDIcons(dirname, false);
            
                try
                {
                 Directory.Delete(dirname, true);

                }
                catch (Exception ) { }

            // Icons with a new key go into the global OLEDLibrary.mOledIcons, are saved and are
            // dropped from diff. Icons equal to the existing entry are dropped too. Decrementing i
            // after RemoveAt keeps the index on the entry that shifted into place. Only
            // conflicting icons remain in diff.
            for (int i = 0; i < diff.Count; i++)
            {
                if (!OLEDLibrary.mOledIcons.ContainsKey(diff.Keys[i]))
                {
                    OLEDLibrary.mOledIcons.Add(diff.Keys[i], diff.Values[i]);
                    diff.Values[i].Save();
                    diff.RemoveAt(i--);
                    continue;
                }
                if (OLEDLibrary.mOledIcons[diff.Keys[i]].Equals(diff.Values[i]))
                {
                    diff.RemoveAt(i--);
                    continue;
                }

            }
            if (diff.Count > 0)
            {
                if (OLED_Duplicates_Read != null) OLED_Duplicates_Read(diff, table);
            }
        }

        public void ReadIrdb(string filename, DoipTable table)
        {

            // Nothing happens when the file is absent.
            if (File.Exists(filename))
            {
                StreamReader leesstream = new StreamReader(filename);
                // Entries returned in diff are passed to IRDB_Duplicates_Read when there are any.
                // SaveIRDB is then called on a new SerialLibrary, and its exceptions are ignored.
                SortedList<string, SerialBrand> diff = new SerialLibrary().ReadIrdbFile(leesstream, false);
                if (diff.Count > 0)
                {
                    if (IRDB_Duplicates_Read != null) IRDB_Duplicates_Read(diff, table);
                }
              try
              {
                  new SerialLibrary().SaveIRDB("", false);
              }
              catch (Exception ) {}

            }

        }

        public TTFncSet ReadTTFncSet(string[] pars, bool hackLoadOfSensor = true)
        {
            return new TTFncSet(pars, hackLoadOfSensor);
        }
        /// <summary>
        /// Returns null unless pars[0] is "-". "k" in pars[1] marks analog output. Tokens 2 to 7
        /// are function, centrale, load, act, lvl and opt, token 8 is the auto-filled flag, and any
        /// further tokens are data bytes. Example: "-;x;2;1;10;2;100;49;false;5" has 10 tokens and
        /// data [5]. Fewer than 9 tokens throws.
        /// </summary>
        public FncSet ReadFncSet(string[] pars, bool button, DoipTable tabel)
        {
            if (!pars[0].Equals("-")) return null;
            bool analogOutput = false;
            if (pars[1].Equals("k")) analogOutput = true;

            if (pars.Length == 9)
            {
              FncSet fncw_ = GConvertor.ConvertToFncSet(new TTFncSet(byte.Parse(pars[2]), short.Parse(pars[4]), byte.Parse(pars[3]), byte.Parse(pars[5]), byte.Parse(pars[6]), byte.Parse(pars[7])), button, analogOutput, tabel);
              fncw_.mAutoFilled = bool.Parse(pars[8]);
              return fncw_;
            }
            else
            {
                byte[] newdt = new byte[pars.Length - 9];
                for (int i = 0; i < newdt.Length; i++) newdt[i] = byte.Parse(pars[9 + i]);
                FncSet fncw_d = GConvertor.ConvertToFncSet(new TTFncSet(byte.Parse(pars[2]), short.Parse(pars[4]), byte.Parse(pars[3]), byte.Parse(pars[5]), byte.Parse(pars[6]), byte.Parse(pars[7]), newdt), button, analogOutput, tabel);
                fncw_d.mAutoFilled = bool.Parse(pars[8]);
                return fncw_d;
            }



        }

        void IPassWordRequester.CancelProtectedAction()
        {
            // Records the cancellation in mCancelSecureAction.
            this.mCancelSecureAction = true;
        }

        void IPassWordRequester.Resume(bool b)
        {
           
        }

        void IPassWordRequester.SetPwd(string pwd)
        {
            // The password text is stored in Hash as given.
            this.Hash = pwd;
        }

        public void Dispose()
        {
           // Completes the relay log subject, which ends the stream for its subscribers.
           this._relayLogStream.OnCompleted();
        }
    }
}
