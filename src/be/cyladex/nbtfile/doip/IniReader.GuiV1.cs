/*
 * Builds an on-screen control layout from a directory's GUI description and attaches it to an
 * existing DoipTable. DecodeGuiFile turns the directory into an XML stream. The root HUIS element
 * supplies the layout-wide settings. LICENSE elements are merged into the table's license list,
 * and each PAGE element becomes a GuiPage whose ITEM, URL and GOTO children become GuiButtons.
 * Along the way the table gains licenses and RGB dimmers, mRGB_GUI_RECALL may be set, and
 * GUI_Button_V1_Read is raised for some buttons. Goto targets and page indices are settled only
 * after every page is read, and only then is the GUI added to the table.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using System.Xml;
using System.IO;
using be.cyladex.nbtbase.classes;
using System.Resources;
using be.cyladex.guitable.guitable;
using be.cyladex.nbtbase.interfaces;
namespace be.cyladex.nbtfile.doip
{
    public partial class IniReader : IPassWordRequester, ILogProvider, IDisposable
    {
        /// <summary>
        /// Returns the same table it was given, now holding the new GUI. If DecodeGuiFile yields no
        /// stream, the table comes back untouched. Any exception during parsing returns null
        /// instead, but licenses, RGB dimmers and the mRGB_GUI_RECALL flag already added stay in
        /// place.
        /// </summary>
        public DoipTable ReadGuiV1(DoipTable tabel, DirectoryInfo dirinf)
        {
            // Declared outside the try so the catch block can close the stream when parsing fails.
            MemoryStream msXml = null;
            try
            {
                XmlTextReader reader = null;
                XmlDocument tXmlDoc = null;

                msXml = DecodeGuiFile(dirinf);
                if (msXml == null)
                {
                    // With nothing to decode the table is handed back unchanged, so callers can't
                    // tell this apart from a successful read by the return value alone.
                    return tabel;
                }

                DoipGuiTable nwGuiTab = new DoipGuiTable();
                reader = new XmlTextReader(msXml);
                // With no resolver, external entities and DTDs named in the XML are not fetched
                // while the document loads.
                reader.XmlResolver = null;
                tXmlDoc = new XmlDocument();
                tXmlDoc.Load(reader);
                XmlNodeList xNodes = tXmlDoc.GetElementsByTagName("HUIS");
                // Only the first HUIS element is used. If there is none, nod is null, the next
                // line throws, and the outer catch returns null.
                XmlNode nod = xNodes.Item(0);

                XmlNamedNodeMap atts = nod.Attributes;
                try
                {
                    // For an absent attribute GetNamedItem returns null and .Value throws. Each
                    // optional setting therefore sits in its own try, so a missing value keeps the
                    // DoipGuiTable default instead of aborting the read.
                    nwGuiTab.TDS = int.Parse(atts.GetNamedItem("guitype").Value);
                }
                catch (Exception)
                {
                }
                try
                {
                    nwGuiTab.mPath = atts.GetNamedItem("exportpath").Value;
                }
                catch (Exception)
                {
                }
                // The save path is the directory's own name, not its full path.
                nwGuiTab.mSavePath = dirinf.Name;
                try
                {
                    // A missing or non-boolean useLocationIP is forced to false rather than left
                    // at the object's default.
                    nwGuiTab.mUseLocationIP = bool.Parse(atts.GetNamedItem("useLocationIP").Value);
                }
                catch (Exception)
                {
                    nwGuiTab.mUseLocationIP = false;
                }
                try
                {
                    nwGuiTab.mIPAddress = atts.GetNamedItem("ipaddress").Value;
                }
                catch (Exception)
                {
                }
                try
                {
                    // Skin and key share one try, so a failure on either resets both. For example,
                    // skin="3" with no key attribute ends with mSkin 1 and mKey 0, not 3.
                    nwGuiTab.mSkin = int.Parse(atts.GetNamedItem("skin").Value);
                    nwGuiTab.mKey = int.Parse(atts.GetNamedItem("key").Value);
                }
                catch (Exception)
                {
                    nwGuiTab.mSkin = 1;
                    nwGuiTab.mKey = 0;
                }
                // From here the HUIS attributes are required. A missing or malformed portnr,
                // fullscreen, width, height, audiofb or name makes the whole method return null.
                nwGuiTab.mPortNr = int.Parse(atts.GetNamedItem("portnr").Value);
                nwGuiTab.mFullscreen = bool.Parse(atts.GetNamedItem("fullscreen").Value);
                nwGuiTab.mGuiDescription.mWidth = int.Parse(atts.GetNamedItem("width").Value);
                nwGuiTab.mGuiDescription.mHeight = int.Parse(atts.GetNamedItem("height").Value);
                nwGuiTab.mAudio = bool.Parse(atts.GetNamedItem("audiofb").Value);
                nwGuiTab.SetName(atts.GetNamedItem("name").Value);
                xNodes = tXmlDoc.GetElementsByTagName("LICENSE");
                // Licenses from every LICENSE element in the document, wherever it sits, are
                // collected into the table's shared list.
                for (int i = 0; i < xNodes.Count; i++)
                {
                    atts = xNodes[i].Attributes;
                    string tGid = atts.GetNamedItem("lic").Value;
                    string tPc = atts.GetNamedItem("pc").Value;
                    string tActive = atts.GetNamedItem("act").Value;
                    string tName = atts.GetNamedItem("licname").Value;
                    GuiLicense tGuiLicense = new GuiLicense(tGid, tPc, tActive, tName);
                    // Duplicates are skipped using the list's own equality check for GuiLicense,
                    // so reading the same GUI twice does not grow the list.
                    if (!tabel.guilics.Contains(tGuiLicense))
                    {
                        tabel.guilics.Add(tGuiLicense);
                    }
                }
                xNodes = tXmlDoc.GetElementsByTagName("PAGE");
                for (int i = 0; i < xNodes.Count; i++)
                {
                    atts = xNodes[i].Attributes;
                    string tname = atts.GetNamedItem("naam").Value;
                    GuiPage tGuiPage = null;
                    try
                    {
                        // The page index comes from the index attribute when it parses. Otherwise
                        // the page's position is used, one-based: the third PAGE gets 3.
                        int ind = int.Parse(atts.GetNamedItem("index").Value);
                        tGuiPage = new GuiPage(tname, ind);
                    }
                    catch (Exception)
                    {
                        tGuiPage = new GuiPage(tname, i + 1);
                    }
                    int r, g, b;
                    r = int.Parse(atts.GetNamedItem("red").Value);
                    g = int.Parse(atts.GetNamedItem("green").Value);
                    b = int.Parse(atts.GetNamedItem("blue").Value);
                    tGuiPage.mBackColor = Color.FromArgb(r, g, b);
                    // The image name is the second segment of src. For example, src
                    // "img/page1.png" gives "page1.png", loaded from the GUI directory. A src
                    // without a '/' throws and fails the whole read.
                    string temp = atts.GetNamedItem("src").Value.Split('/')[1];
                    tGuiPage.SetImage(dirinf.FullName + "\\" + temp);
                    nwGuiTab.mPages.Add(tGuiPage);
                    // The element-scoped GetElementsByTagName returns ITEM descendants of this
                    // page only, at any depth, so items of other pages are not picked up.
                    XmlNodeList items = ((XmlElement)xNodes[i]).GetElementsByTagName("ITEM");
                    for (int j = 0; j < items.Count; j++)
                    {
                        XmlNamedNodeMap ds = items[j].Attributes;
                        int itemfnc = int.Parse(ds.GetNamedItem("itemfnc").Value);
                        // cen is optional and stays 0 when absent. The switch below can raise it
                        // to 1.
                        int cen = 0;
                        try
                        {
                            //guiprog machine fnc
                            cen = int.Parse(ds.GetNamedItem("cen").Value);
                        }
                        catch (Exception)
                        {
                        }
                        int fnc = int.Parse(ds.GetNamedItem("fnc").Value);
                        int ld = int.Parse(ds.GetNamedItem("ld").Value);
                        // Normalises the function before the TTFncSet is built: 21 is folded into
                        // 20, and for 20, 21 and 31 a cen of zero or less becomes 1.
                        switch (fnc)
                        {
                            case 20:
                            case 21:
                                {
                                    fnc = 20;
                                    if (cen <= 0)
                                    {
                                        //old guis
                                        cen = 1;
                                    }
                                    break;
                                }
                            case 31:
                                {
                                    fnc = 31;
                                    if (cen <= 0)
                                    {
                                        //old guis
                                        cen = 1;
                                    }
                                    //from 3.2.5969 AUDIO ZONE SELECTIES 1-16
                                    if (changedAudioZoneLoad)
                                        ld = (cen << 8) | ld;
                                    break;
                                }
                            case 1004:
                                {
                                    if (cen == 0)
                                        cen = 1;
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                        int lvl = int.Parse(ds.GetNamedItem("lvl").Value);
                        int opt = int.Parse(ds.GetNamedItem("opt").Value);
                        int icon = int.Parse(ds.GetNamedItem("icon").Value);

                        GuiButton tempbutton = null;

                        // Floor-plan layouts take the button's symbol from the pic attribute.
                        // Other layouts use the generic "item" picture from RsmPic and read an
                        // optional category.
                        if (nwGuiTab.IsFloorPlanBased())
                        {
                            string[] max = ds.GetNamedItem("pic").Value.Split('/');
                            string tss = max[1];
                            // For pic "icons/lamp-opened.png", tss is "lamp-opened.png", sym is
                            // "lamp" and tt is "-opened.png". A name without '-' makes Substring
                            // throw and fails the read.
                            string sym = tss.Substring(0, tss.LastIndexOf('-'));
                            string tt = tss.Substring(tss.LastIndexOf('-'));
                            // A suffix containing "opened" is passed to GuiButton as true. Any
                            // other suffix passes false.
                            if (tt.Contains("opened"))
                            {
                                tempbutton = new GuiButton(new TTFncSet((byte)fnc, (short)ld, (byte)cen, 0, (byte)lvl, (byte)opt), icon, true, sym);
                                tempbutton.mFncSet.CheckTTFncSet(true);
                                CheckGuiButtonImage(tempbutton, dirinf);
                                tss = tss.Replace("opened", "opening");
                            }
                            else
                            {

                                tempbutton = new GuiButton(new TTFncSet((byte)fnc, (short)ld, (byte)cen, 0, (byte)lvl, (byte)opt), icon, false, sym);
                                tempbutton.mFncSet.CheckTTFncSet(true);
                                CheckGuiButtonImage(tempbutton, dirinf);
                            }
                        }
                        else
                        {
                            XmlNode xNodeCatg= ds.GetNamedItem("category");
                            tempbutton = new GuiButton(RsmPic.GetObject("item") as System.Drawing.Image, icon);
                            // A missing category defaults to 0. A present but non-numeric one
                            // throws.
                            tempbutton.Category = (xNodeCatg != null) ? int.Parse(xNodeCatg.Value) : 0;
                            tempbutton.mFncSet = new TTFncSet((byte)fnc, (short)ld, (byte)cen, 0, (byte)lvl, (byte)opt);
                            tempbutton.mFncSet.CheckTTFncSet(true);
                        }
                        // Called after the button and its function set exist, passing the raw
                        // itemfnc attribute, -1 and null together with the table.
                        RecallGuiButtonItemFnc(tempbutton, itemfnc, -1, null, tabel);
                        tempbutton.mShowImage = bool.Parse(ds.GetNamedItem("showpic").Value);
                        tempbutton.mScaleImage = bool.Parse(ds.GetNamedItem("scalepic").Value);
                        int wi = int.Parse(ds.GetNamedItem("imgwidth").Value);
                        int he = int.Parse(ds.GetNamedItem("imgheight").Value);
                        tempbutton.SetImage(wi, he);
                        // Stored coordinates are offset by 10 and then clamped at zero. For
                        // example, xpos 4 gives 4 - 10 = -6, stored as 0.
                        tempbutton.Left = int.Parse(ds.GetNamedItem("xpos").Value) - 10;
                        tempbutton.Top = int.Parse(ds.GetNamedItem("ypos").Value) - 10;
                        if (tempbutton.Left < 0) tempbutton.Left = 0;
                        if (tempbutton.Top < 0) tempbutton.Top = 0;
                        tempbutton.Width = int.Parse(ds.GetNamedItem("width").Value);
                        tempbutton.Height = int.Parse(ds.GetNamedItem("height").Value);
                        tempbutton.ButtonText = ds.GetNamedItem("name").Value;
                        tempbutton.mTextLoc = int.Parse(ds.GetNamedItem("text").Value);
                        tempbutton.mDefaultOpen = bool.Parse(ds.GetNamedItem("defopen").Value);
                        try
                        {
                            // alldefopen is optional. When it is absent, mAllDefaultOpen keeps
                            // whatever value GuiButton starts with.
                            tempbutton.mAllDefaultOpen = bool.Parse(ds.GetNamedItem("alldefopen").Value);
                        }
                        catch (Exception) { }
                        tempbutton.SetDisplayRectWidth(int.Parse(ds.GetNamedItem("dispwidth").Value));
                        tempbutton.SetDisplayRectHeight(int.Parse(ds.GetNamedItem("dispheight").Value));
                        // The display rectangle uses the same 10-pixel offset as the button
                        // position.
                        tempbutton.SetDisplayRectX(int.Parse(ds.GetNamedItem("dispx").Value) - 10);
                        tempbutton.SetDisplayRectY(int.Parse(ds.GetNamedItem("dispy").Value) - 10);
                        if (!tempbutton.mDefaultOpen)
                        {
                            //hide question 
                            tempbutton.SetDisplayRectX(-1);
                            tempbutton.SetDisplayRectY(-1);
                        }
                        else
                        {
                            if (tempbutton.GetDisplayRect().X < 0) tempbutton.SetDisplayRectX(0);
                            if (tempbutton.GetDisplayRect().Y < 0) tempbutton.SetDisplayRectY(0);
                        }
                        tempbutton.mReadOnly = bool.Parse(ds.GetNamedItem("readonly").Value);

                        // For function 1004, ld, opt and lvl are reused as the red, green and blue
                        // channel addresses of a new RGB dimmer. The dimmer gets the next free
                        // function-217 address from the table.
                        if (fnc == 1004)
                        {
                            mRGB_GUI_RECALL = true;

                            //PROGRAMING RGB ITEM FUNCTIONS
                            int tDimmerAdres = tabel.GetNextFunctionAdress(217);
                            TTRGBDimmer tDimmer = new TTRGBDimmer("RGB FUNCTION " + tDimmerAdres, (short)tDimmerAdres, 1);
                            tDimmer.Rood = new TTFncSet(2, (short)ld, 1, 2, 100, 49);
                            tDimmer.Groen = new TTFncSet(2, (short)opt, 1, 2, 100, 49);
                            tDimmer.Blauw = new TTFncSet(2, (short)lvl, 1, 2, 100, 49);
                            // The dimmer is keyed by its own hash code in the table's rgbDimmers
                            // collection.
                            tabel.rgbDimmers.Add(tDimmer.GetHashCode(), tDimmer);
                            // The button's function set is replaced so it points at the new
                            // dimmer. That is why the switch below sees 217 rather than 1004.
                            tempbutton.mFncSet = new TTFncSet(217, (short)tDimmerAdres, 1, 2, 255, 0);
                        }

                        // The switch tests the button's final function, after any 1004
                        // replacement. Only 2, 20, 31 and 217 raise the event, and the
                        // null-conditional call means no subscriber is needed.
                        switch (tempbutton.mFncSet.mFnc)
                        {
                            case 2:
                            case 20:
                            case 31:
                            case 217:
                                {
                                    // Subscribers receive the layout skin, the finished button and
                                    // the table. The button is not yet on its page at this point.
                                    GUI_Button_V1_Read?.Invoke(nwGuiTab.mSkin, tempbutton, tabel);

                                    break;
                                }
                            default:
                                break;
                        }
                        tGuiPage.mItems.Add(tempbutton);
                    }
                    // URL children become link buttons. Their fnc goes straight to
                    // RecallGuiButtonItemFnc with none of the ITEM normalisation, and the target
                    // string is kept as is.
                    items = ((XmlElement)xNodes[i]).GetElementsByTagName("URL");
                    for (int j = 0; j < items.Count; j++)
                    {
                        XmlNamedNodeMap ds = items[j].Attributes;
                        int fnc = int.Parse(ds.GetNamedItem("fnc").Value);
                        string target = ds.GetNamedItem("target").Value;
                        int icon = int.Parse(ds.GetNamedItem("icon").Value);
                        // pic is parsed even for layouts that are not floor-plan based, so URL
                        // elements there still need a '/' and a '-' in pic or the read fails.
                        string[] max = ds.GetNamedItem("pic").Value.Split('/');
                        string tss = max[1];
                        string sym = tss.Substring(0, tss.LastIndexOf('-'));

                        GuiButton tempbutton = null;
                        if (nwGuiTab.IsFloorPlanBased())
                        {
                            tempbutton = new GuiButton(icon, sym);
                            CheckGuiButtonImage(tempbutton, dirinf);
                        }
                        else
                        {
                            tempbutton = new GuiButton(RsmPic.GetObject("item") as System.Drawing.Image, icon);
                        }
                        RecallGuiButtonItemFnc(tempbutton, fnc, -1, null, tabel);
                        tempbutton.mTarget = target;
                        tempbutton.mShowImage = bool.Parse(ds.GetNamedItem("showpic").Value);
                        tempbutton.mScaleImage = bool.Parse(ds.GetNamedItem("scalepic").Value);
                        int wi = int.Parse(ds.GetNamedItem("imgwidth").Value);
                        int he = int.Parse(ds.GetNamedItem("imgheight").Value);
                        tempbutton.SetImage(wi, he);
                        tempbutton.Left = int.Parse(ds.GetNamedItem("xpos").Value) - 10;
                        tempbutton.Top = int.Parse(ds.GetNamedItem("ypos").Value) - 10;
                        if (tempbutton.Left < 0) tempbutton.Left = 0;
                        if (tempbutton.Top < 0) tempbutton.Top = 0;
                        tempbutton.Width = int.Parse(ds.GetNamedItem("width").Value);
                        tempbutton.Height = int.Parse(ds.GetNamedItem("height").Value);
                        tempbutton.ButtonText = ds.GetNamedItem("name").Value;
                        tempbutton.mTextLoc = int.Parse(ds.GetNamedItem("text").Value);
                        tempbutton.mDefaultOpen = bool.Parse(ds.GetNamedItem("defopen").Value);
                        try
                        {
                            tempbutton.mAllDefaultOpen = bool.Parse(ds.GetNamedItem("alldefopen").Value);
                        }
                        catch (Exception) { }
                        tempbutton.SetDisplayRectWidth(int.Parse(ds.GetNamedItem("dispwidth").Value));
                        tempbutton.SetDisplayRectHeight(int.Parse(ds.GetNamedItem("dispheight").Value));
                        tempbutton.SetDisplayRectX(int.Parse(ds.GetNamedItem("dispx").Value) - 10);
                        tempbutton.SetDisplayRectY(int.Parse(ds.GetNamedItem("dispy").Value) - 10);
                        if (!tempbutton.mDefaultOpen)
                        {
                            //hide question 
                            tempbutton.SetDisplayRectX(-1);
                            tempbutton.SetDisplayRectY(-1);
                        }
                        else
                        {
                            if (tempbutton.GetDisplayRect().X < 0) tempbutton.SetDisplayRectX(0);
                            if (tempbutton.GetDisplayRect().Y < 0) tempbutton.SetDisplayRectY(0);
                        }
                        tempbutton.mReadOnly = bool.Parse(ds.GetNamedItem("readonly").Value);
                        tGuiPage.mItems.Add(tempbutton);
                    }
                    // GOTO children always use the symbol from pic, whatever the layout type.
                    // Unlike ITEM and URL, they read no display rectangle, default-open or
                    // read-only attributes.
                    items = ((XmlElement)xNodes[i]).GetElementsByTagName("GOTO");
                    for (int j = 0; j < items.Count; j++)
                    {
                        XmlNamedNodeMap ds = items[j].Attributes;
                        int fnc = 1002;//goto page
                        int target;
                        try
                        {
                            // index is taken as-is. Otherwise the old zero-based target attribute
                            // is shifted by one, so target "2" becomes 3, matching the one-based
                            // page numbering used above.
                            target = int.Parse(ds.GetNamedItem("index").Value);
                        }
                        catch (Exception)
                        {
                            target = int.Parse(ds.GetNamedItem("target").Value) + 1;
                        }
                        int icon = int.Parse(ds.GetNamedItem("icon").Value);
                        string[] max = ds.GetNamedItem("pic").Value.Split('/');
                        string tss = max[1];
                        string sym = tss.Substring(0, tss.LastIndexOf('-'));

                        GuiButton tempbutton = new GuiButton(icon, sym);
                        CheckGuiButtonImage(tempbutton, dirinf);
                        RecallGuiButtonItemFnc(tempbutton, fnc, -1, null, tabel);
                        tempbutton.mTarget = target.ToString();
                        tempbutton.mShowImage = bool.Parse(ds.GetNamedItem("showpic").Value);
                        tempbutton.mScaleImage = bool.Parse(ds.GetNamedItem("scalepic").Value);
                        int wi = int.Parse(ds.GetNamedItem("imgwidth").Value);
                        int he = int.Parse(ds.GetNamedItem("imgheight").Value);
                        tempbutton.SetImage(wi, he);
                        tempbutton.Left = int.Parse(ds.GetNamedItem("xpos").Value) - 10;
                        tempbutton.Top = int.Parse(ds.GetNamedItem("ypos").Value) - 10;
                        if (tempbutton.Left < 0) tempbutton.Left = 0;
                        if (tempbutton.Top < 0) tempbutton.Top = 0;
                        tempbutton.Width = int.Parse(ds.GetNamedItem("width").Value);
                        tempbutton.Height = int.Parse(ds.GetNamedItem("height").Value);
                        tempbutton.ButtonText = ds.GetNamedItem("name").Value;
                        tempbutton.mTextLoc = int.Parse(ds.GetNamedItem("text").Value);
                        tGuiPage.mItems.Add(tempbutton);
                    }
                }
                // Runs only after every page exists, so goto buttons can refer to pages that
                // appear later in the file.
                RecallGotoIndexToPage(nwGuiTab);
                nwGuiTab.CheckPageIndexen();
                // The GUI is attached to the table only after every page and button parsed without
                // error. A failure earlier never adds a half-built GUI.
                tabel.AddGUI(nwGuiTab);
            }
            catch (Exception)
            {
                // On failure the decoded stream is closed before null is returned.
                if (msXml != null)
                    msXml.Close();
                return null;
            }
            return tabel;
        }




    }
}
