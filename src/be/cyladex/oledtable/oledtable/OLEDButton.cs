/*
 * Describes one OLED button: an icon name from the shared icon library, text lines, an arrow pair
 * name and how the button is coupled to a neighbour. FillDefaults derives these from a device's
 * two function sets: GetDefaultImageName picks the image, GetDefaultName picks the label and, when
 * the image changes, SetDefaultArrows picks the arrows. getImage and getArrows resolve the stored
 * names against the static lists in OLEDLibrary, which OLEDInit fills. A name that is not found
 * gives null rather than an exception. The coupling value selects the partner slot in
 * getSlaveIndex and the arrow direction in several arrow branches.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.resources.Resources;

namespace be.cyladex.oledtable.oledtable
{
    public class OLEDButton : ICloneable
    {
        /// <summary>
        /// Coupling states. COUPLE_SLAVE buttons get no label from FillDefaults and no partner
        /// index from getSlaveIndex, and OLEDPage refuses to couple them further.
        /// </summary>
        public const int COUPLE_NONE = 0;
        public const int COUPLE_RIGHT = 1; 
        public const int COUPLE_BELOW = 2;
        public const int COUPLE_SLAVE = 3;

        /// <summary>
        /// Key into OLEDLibrary.mOledIcons; null or empty means no image.
        /// </summary>
        public string mImageName;
        /// <summary>
        /// Label lines; FillDefaults writes at most one entry, cut to 8 characters.
        /// </summary>
        public List<String> mText = new List<string>();
        /// <summary>
        /// Key into the vertical or horizontal arrow list, chosen by mVertical; the counterpart
        /// arrow is reached through the found arrow's mCounterPart.
        /// </summary>
        public string ArrowName;
        /// <summary>
        /// Follows the page orientation; OLEDPage.setVertical updates it on every button when the
        /// page turns.
        /// </summary>
        public bool mVertical = true;
        public byte mParam1 = 0;
        public byte mParam2 = 0;
        /// <summary>
        /// Holds one of the COUPLE_ constants; OLEDPage.setVertical swaps RIGHT and BELOW when the
        /// grid is transposed.
        /// </summary>
        public int _isCoupled = COUPLE_NONE;

        public OLEDButton()
        {}

        public int IsCoupled
        {
            get
            {
                return this._isCoupled;
            }
            set
            {
                this._isCoupled = value;
            }
        }

        /// <summary>
        /// Returns the on-state image of the named library icon. The SortedList indexer throws for
        /// an unknown key, and the catch turns that into null.
        /// </summary>
        public Image getImage()
        {
            if (mImageName == null || mImageName == "")
                return null;
            try
            {
                return OLEDLibrary.mOledIcons[mImageName].mOnImage;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public void setImage(String name)
        {
            this.mImageName = name;
        }

        /// <summary>
        /// Returns two images, the named arrow first and its counterpart second, both from the list
        /// matching mVertical. If either name is missing from that list, the lookup throws and null
        /// is returned instead of a half-filled pair.
        /// </summary>
        public Image[] getArrows()
        {
            if (ArrowName == null || ArrowName == "")
                return null;
            try
            {
                OLEDArrow first = OLEDLibrary.getArrow(ArrowName, this.mVertical);
                return new Image[] { first.mImage, OLEDLibrary.getArrow(first.mCounterPart, this.mVertical).mImage };
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Copies the orientation, coupling, image name, arrow name and every text line into a new
        /// button, with each string passed through String.Copy.
        /// </summary>
        public object Clone()
        {
            OLEDButton clone = new OLEDButton();
            
            clone.mVertical = this.mVertical;
            clone.IsCoupled = this.IsCoupled;
            if (this.mImageName != null)
                clone.mImageName = String.Copy(this.mImageName);
            if (this.ArrowName != null)
                clone.ArrowName = String.Copy(this.ArrowName);
            if (this.mText != null && this.mText.Count > 0)
            {
                foreach (String s in this.mText)
                    clone.mText.Add(String.Copy(s));
            }
            return clone;
            
        }

        /// <summary>
        /// Fills the image, label and arrows from a device's two function sets. The kort set is
        /// chosen when its mFnc is non-zero and nameShort is not empty, but then the method does
        /// nothing unless fromkort is true. Otherwise the lang set is chosen when it is set and
        /// named. If neither qualifies, the image, arrow and text are cleared. iconShort or
        /// iconLong is the expected library icon category and is compared with OLEDIcon.mIcon.
        /// </summary>
        public void FillDefaults(TTFncSet kort, TTFncSet lang, String nameShort, String nameLong, int iconShort, int iconLong, Boolean fromkort, IOledDevice device)
        {
            TTFncSet fs;
            String name;
            int icon;
            if (kort.mFnc != 0 && nameShort != "")
            {
                if (!fromkort)
                    return;
                fs = kort;
                // GetDefaultName can return null here for a coupled button; the text step below
                // then adds no line.
                name = GetDefaultName(fs,nameShort);
                icon = iconShort;
            }
            else if (lang.mFnc != 0 && nameLong != "")
            {
                fs = lang;
                name = GetDefaultName(fs,nameLong);
                // Unlike the kort branch, a null default name falls back to the given nameLong.
                if (name == null)
                    name = nameLong;
                icon = iconLong;
            }
            else
            {
                this.mImageName = "";
                this.ArrowName = "";
                if (mText != null) mText.Clear();
                return;
            }
            // The current image is kept only if it is still in the library with the wanted icon
            // category. A missing key throws and lands in the catch, which also picks a default.
            // newimage records any change so that the arrows are recomputed only then.
            Boolean newimage = false;
            if (this.mImageName != null && this.mImageName != "")
            {
                try
                {
                    if (OLEDLibrary.mOledIcons[this.mImageName].mIcon != icon)
                    { 
                        this.mImageName = GetDefaultImageName(icon, fs);
                        newimage = true;
                    }
                }
                catch (Exception)
                {
                    this.mImageName = GetDefaultImageName(icon, fs);
                    newimage = true;
                }
            }
            else
            {
                this.mImageName = GetDefaultImageName(icon, fs);
                newimage = true;
            }
            // Text is rewritten when the call is for kort, or when kort has no function so that
            // lang alone describes the button. Slave buttons end up with no text. A longer name
            // keeps its first 8 characters; for example, Living room (11 characters) becomes
            // Living r.
            if (fromkort || kort.mFnc == 0)
            {
                mText.Clear();
                if (this.IsCoupled != OLEDButton.COUPLE_SLAVE && name!=null)
                {
                    if (name.Length > 8)
                        mText.Add(name.Substring(0, 8));
                    else
                        mText.Add(name);
                }
            }
            // A kept image also keeps its current arrow name.
            if (newimage)
                SetDefaultArrows(kort, lang,device);
        }

        /// <summary>
        /// Picks ArrowName from the function code of kort, or of lang when kort has none, and an
        /// uncoupled button gets no arrow. Each recognised code returns early and leaves ArrowName
        /// untouched when its action or load value is not listed. Codes that are not listed reach
        /// the last line and clear the arrow. Several branches also set mImageName to null, so only
        /// the arrow is left on that button.
        /// </summary>
        private void SetDefaultArrows(TTFncSet kort,TTFncSet lang, IOledDevice device)
        {
            if(this.IsCoupled == OLEDButton.COUPLE_NONE)
            {
                this.ArrowName = "";
                return;
            }
            TTFncSet fs = new TTFncSet();
            if (kort.mFnc != 0)
                fs = kort;
            else if (lang.mFnc != 0)
                fs = lang;
            // Taken from lang even when fs is kort; only the function 8 branch reads it.
            Actions a = (Actions)lang.Act;
            switch (fs.mFnc)
            {
                // With a device, its own GetArrow decides; without one, action 7 or 9 gives up, 8
                // or 10 gives down, and any other action leaves the arrow as it was.
                case 6:
                case 40:
                    if(device!=null)
                        this.ArrowName = device.GetArrow((Actions)fs.Act);
                    else
                    {
                        switch (fs.Act)
                        {
                            case 7:
                            case 9:
                                this.ArrowName = "UpDown-up"; break;
                            case 8:
                            case 10:
                                this.ArrowName = "UpDown-down"; break;
                        }
                    }
                    return;
                
                    
                case 2:
                case 42:
                case 220:
                    switch (fs.Act)
                    {
                        case 19: this.ArrowName = "UpDown-down"; break;
                        case 18: this.ArrowName = "UpDown-up"; break;
                        // For any other kort action, the lang action is tried with the same two
                        // codes, so a kort set without a direction can take the one from lang.
                        default:
                            if(fs==kort)
                            {
                                switch(lang.Act)
                                {
                                    case 19: this.ArrowName = "UpDown-down"; break;
                                    case 18: this.ArrowName = "UpDown-up"; break;
                                }
                            }
                        break;
                    }
                    return;
                 
                    
                // This branch switches on lang's action through the Actions enum, not on fs.Act.
                case 8: switch (a)
                    {
                        case Actions.TOGGLE_BLIND_UP: this.ArrowName = "UpDown-up"; break;
                        case Actions.TOGGLE_BLIND_DOWN: this.ArrowName = "UpDown-down"; break;
                    }
                    return;
                
                
                case 19: switch (fs.Act)
                    {
                        case 10: this.ArrowName = "UpDown-up"; break;
                        case 11: this.ArrowName = "UpDown-down"; break;
                    }
                    return;
                
                
                // The direction follows the layout. On a vertical page a right-coupled master
                // shows LeftRight-left and any other coupled state shows LeftRight-right; on a
                // horizontal page a below-coupled master shows UpDown-up and any other shows
                // UpDown-down.
                case 14:
                    this.mImageName = null;
                    if (this.mVertical)
                    {
                        if (this.IsCoupled == OLEDButton.COUPLE_RIGHT)
                            this.ArrowName = "LeftRight-left";
                        else
                            this.ArrowName = "LeftRight-right";
                    }
                    else
                    {
                        if (this.IsCoupled == OLEDButton.COUPLE_BELOW)
                            this.ArrowName = "UpDown-up";
                        else
                            this.ArrowName = "UpDown-down";
                    }
                    return;
               
                
                // Actions 21, 22 and 51 drop the image; 51 also clears the arrow.
                case 20: switch (fs.Act)
                    {
                        case 22:
                            this.mImageName = null;
                            this.ArrowName = "UpDown-down"; break;
                        case 21:
                            this.mImageName = null;
                            this.ArrowName = "UpDown-up"; break;
                        case 51:
                            this.mImageName = null;
                            this.ArrowName = ""; break;

                    }
                    return;

               
                // Volume and track actions drop the image and show only the arrow.
                case 31: 
                    switch (fs.Act)
                    {
                        case 33: this.mImageName = null;
                            this.ArrowName = "Volume-down"; break;
                        case 32: this.mImageName = null;
                            this.ArrowName = "Volume-up"; break;
                        case 88: this.mImageName = null;
                            this.ArrowName = "Track-up"; break;
                        case 89: this.mImageName = null;
                            this.ArrowName = "Track-down"; break;
                    }
                    return;

                
                // Function 30 is decided by fs.Load rather than fs.Act. Loads 16, 17, 53 and 54
                // keep the image and take the layout-based direction, while 12, 13, 30, 50, 52 and
                // 64 drop the image and take the same direction.
                case 30: 
                    switch (fs.Load)
                    {
                        case 16:
                        case 17:
                        case 53:
                        case 54:
                            if (this.mVertical)
                            {
                                if (this.IsCoupled == OLEDButton.COUPLE_RIGHT)
                                    this.ArrowName = "LeftRight-left";
                                else
                                    this.ArrowName = "LeftRight-right";
                            }
                            else
                            {
                                if (this.IsCoupled == OLEDButton.COUPLE_BELOW)
                                    this.ArrowName = "UpDown-up";
                                else
                                    this.ArrowName = "UpDown-down";
                            }
                            break;
                        case 12:
                        case 13:
                        case 30:
                        case 50:
                        case 52:
                        case 64:
                            this.mImageName = null;
                            if (this.mVertical)
                            {
                                if (this.IsCoupled == OLEDButton.COUPLE_RIGHT)
                                    this.ArrowName = "LeftRight-left";
                                else
                                    this.ArrowName = "LeftRight-right";
                            }
                            else
                            {
                                if (this.IsCoupled == OLEDButton.COUPLE_BELOW)
                                    this.ArrowName = "UpDown-up";
                                else
                                    this.ArrowName = "UpDown-down";
                            }
                            break;
                        case 33:
                            this.mImageName = null;
                            this.ArrowName = "Volume-down";
                            break;
                        case 32:
                            this.mImageName = null;
                            this.ArrowName = "Volume-up";
                            break;
                        case 88:
                            this.mImageName = null;
                            this.ArrowName = "Track-up";
                            break;
                        case 89:
                            this.mImageName = null;
                            this.ArrowName = "Track-down";
                            break;
                        case 31:
                            this.ArrowName = "UpDown-up";
                            break;
                        case 55:
                            this.ArrowName = "UpDown-down";
                            break;
                        case 22:
                            this.ArrowName = "UpDown-down";
                            break;
                        case 21:
                            this.ArrowName = "UpDown-up";
                            break;
                    }
                    return;
            }
            this.ArrowName = "";
        }

        /// <summary>
        /// A known icon category wins. The numbers match those that readOLEDIcons gives to folders;
        /// for example, 2 for Lights gives light03 and 6 for Motors gives blind01. Any other
        /// category, including 0 and 10, falls back to the function code. For several codes a
        /// coupled button gets null, meaning no image. Anything unmatched ends at onOff01.
        /// </summary>
        private String GetDefaultImageName(int icon, TTFncSet fs)
        {
            switch (icon)
            {
                case 9: return "audio01";
                case 1: return "socket01";
                case 2: return "light03";
                case 7: return "mood01";
                case 3: return "Temp01";
                case 6: return "blind01";
                default:
                    switch (fs.mFnc)
                    {
                        case 6:
                        case 40: return "blind01";

                        case 8:
                        case 9:
                        case 10: return "mood01";

                        case 19: return "Fan_03";

                        // Function 31 always returns from this inner switch; only its default,
                        // volume-down and volume-up cases depend on coupling.
                        case 31: switch (fs.Act)
                            {

                                case 16:
                                case 17: return "RoomSelection";
                                case 89: return "prevTrack01";
                                case 88: return "nextTrack01";
                                case 33: if (this.IsCoupled != OLEDButton.COUPLE_NONE)
                                        return null;
                                    return "volDown01";
                                case 32: if (this.IsCoupled != OLEDButton.COUPLE_NONE)
                                        return null;
                                    return "volUp01";
                                default: if (this.IsCoupled != OLEDButton.COUPLE_NONE)
                                        return null;
                                    return "audio01";
                            }
                        case 20: switch (fs.Act)
                            {
                                case 23:
                                case 90:
                                case 26: return "sun01";
                                case 24: return "Freeze01";
                                case 25: return "Night01";
                                case 91:
                                case 93: return "Standby01";
                                case 105:
                                case 108: return "Fan01";
                                case 95:
                                case 107: return "heatSP1";
                                case 96: return "coolSP1";
                                case 53:
                                case 54: return "RoomSelection";
                                default: if (this.IsCoupled != OLEDButton.COUPLE_NONE)
                                        return null;
                                    return "Temp01";
                            }
                        // Only loads 16, 17, 53 and 54 return here. Any other load gives null when
                        // coupled; otherwise it breaks out to onOff01.
                        case 30:  switch (fs.Load)
                            {
                                case 16:
                                case 17:
                                case 53:
                                case 54: return "RoomSelection";

                            }
                            if (this.IsCoupled != OLEDButton.COUPLE_NONE)
                                return null;
                    break;
                    }
                return "onOff01";
            }
        }

        /// <summary>
        /// Builds the label from localized strings in the InputDefForm resources of the assembly
        /// holding ProsoftNames; a resource key that is not found gives null from GetString.
        /// Function 30 is keyed on Load, 31 and 20 on Act, and 14 always yields Regime. A null
        /// result means no label: it is returned outright for some loads and actions, and for zone
        /// or track keys on coupled buttons. Codes that are not matched fall through to devName.
        /// </summary>
        private String GetDefaultName(TTFncSet fs,String devName)
        {
            System.Resources.ResourceManager rm = new System.Resources.ResourceManager("be.cyladex.resources.Resources.InputDefForm", typeof(ProsoftNames).Assembly);
 	        switch (fs.mFnc)
            {
                
                case 30: switch (fs.Load)
                    {
                        case 16:
                        case 17:
                        case 53:
                        case 54: if (this.IsCoupled == OLEDButton.COUPLE_NONE)
                                return rm.GetString("Zone");
                            return null;
                        case 32:
                        case 33: return rm.GetString("AudVolume");

                        case 89: if (this.IsCoupled == OLEDButton.COUPLE_NONE)
                                return rm.GetString("PrevTrack");
                            return null;
                        case 88: if (this.IsCoupled == OLEDButton.COUPLE_NONE)
                                return rm.GetString("NextTrack");
                            return null;

                        case 12:
                        case 13:
                        case 21:
                        case 22: return null;
                        case 30:
                        case 52: return rm.GetString("Mode");
                        case 50:
                        case 64: return rm.GetString("Preset");
                        case 31:
                        case 55: return rm.GetString("Speed");
                    }
                    break;
                
                case 31: switch (fs.Act)
                    {
                        case 16:
                        case 17: return rm.GetString("Zone");
                        case 32:
                        case 33: return rm.GetString("AudVolume");

                        case 89: if (this.IsCoupled == OLEDButton.COUPLE_NONE)
                                return rm.GetString("PrevTrack");
                            return null;
                        case 88: if (this.IsCoupled == OLEDButton.COUPLE_NONE)
                                return rm.GetString("NextTrack");
                            return null;

                        case 12:
                        case 13: return null;

                    }
                break;
                
                case 20: switch (fs.Act)
                    {
                        case 53:
                        case 54: return rm.GetString("Zone");

                        case 21:
                        case 22: return null;
                        case 30:
                        case 52: return rm.GetString("Mode");
                        case 50:
                        case 64: return rm.GetString("Preset");
                        case 31:
                        case 55: return rm.GetString("Speed");
                    }
                break;
                case 14: return rm.GetString("Regime");
            }
            return devName;
        }

        /// <summary>
        /// Returns the slot of the partner joined to slot nr: one to the right, or one row down,
        /// which is 2 slots ahead on a vertical page and 4 on a horizontal one. For example, slot 1
        /// coupled below gives 3 when vertical and 5 when horizontal. Uncoupled and slave buttons
        /// return 0.
        /// </summary>
        public byte getSlaveIndex(int nr)
        {
            switch (this.IsCoupled)
            {
                case OLEDButton.COUPLE_SLAVE:
                case OLEDButton.COUPLE_NONE:
                    return 0;
                case OLEDButton.COUPLE_RIGHT:
                    return (byte)(nr + 1);
                case OLEDButton.COUPLE_BELOW:
                    if (this.mVertical)
                        return (byte)(nr + 2);
                    return (byte)(nr + 4);
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Overload without a master button: only the arrows are recomputed.
        /// </summary>
        public void SetCoupledLayout(TTFncSet cfs, TTFncSet cfl, String devname, int icon, IOledDevice device)
        { SetCoupledLayout(cfs, cfl, devname, icon, null, device); }
        /// <summary>
        /// With a master button, its image name and text lines are copied onto this button and then
        /// cleared on the master, so the content moves to this button. The arrows are then set from
        /// cfs and lfs through SetDefaultArrows.
        /// </summary>
        public void SetCoupledLayout(TTFncSet cfs, TTFncSet lfs, String devname, int icon, OLEDButton masterButton, IOledDevice device)
        {
            if (masterButton != null)
            {
                if (masterButton.mImageName != null)
                    this.mImageName = String.Copy(masterButton.mImageName); 
                this.mText = new List<string>();
                if (masterButton.mText != null && masterButton.mText.Count > 0)
                    this.mText = new List<string>(); 
                for (int i = 0; i < masterButton.mText.Count; i++)
                    this.mText.Add(String.Copy(masterButton.mText[i])); 
                masterButton.mText = new List<string>(); 
                masterButton.mImageName = null;
            }
            this.SetDefaultArrows(cfs, lfs,device);
            
        }
    }
}
