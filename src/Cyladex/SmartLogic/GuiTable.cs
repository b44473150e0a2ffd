using System.Collections.Generic;
using be.cyladex.nbtbase.classes;

namespace Cyladex.SmartLogic
{
    /// <summary>
    /// The panel's runtime table, as XMLReader fills it from output.gui: the installations, the
    /// pages with their items, and the window's size and skin.
    /// </summary>
    public class GuiTable
    {
        public bool mDemo;
        public List<Installation> mInstallations = new List<Installation>();
        public List<TTPage> mPages = new List<TTPage>();
        public bool mFullscreen;
        public int mBreedte;
        public int mHoogte;
        public bool mAudioFB;
        public int mSkin;
        public string mGuiName;
        public string mProsoftVersion;
        public int MaiorType;
        /// <summary>The items that show each image, by image name.</summary>
        public SortedList<string, List<Item>> mIconReferences = new SortedList<string, List<Item>>();

        public GuiTable(bool demo)
        {
            mDemo = demo;
        }

        public bool HasItems()
        {
            foreach (TTPage page in mPages)
                if (page.mItems.Count > 0)
                    return true;
            return false;
        }

        /// <summary>
        /// Lists, per installation, the items that show each device, so that a report on a device
        /// reaches every item that shows it, and marks each device (not the panel's own function
        /// 216) invalid so the update loop asks its starting state, a group per unit and function.
        /// </summary>
        public void BuildReferenceList()
        {
            foreach (Installation inst in mInstallations)
                inst.mDeviceRefs.Clear();
            foreach (TTPage page in mPages)
                foreach (Item item in page.mItems)
                {
                    if (item.mInstallation == null)
                        continue;
                    TTAdres adr = item.GetTTAdres();
                    List<Item> items;
                    if (!item.mInstallation.mDeviceRefs.TryGetValue(adr, out items))
                    {
                        item.mInstallation.mDeviceRefs.Add(adr, items = new List<Item>());
                        if (adr.mFnc != 216)
                        {
                            List<int> numbers;
                            int group = adr.Centrale * 65536 | adr.mFnc;
                            if (!item.mInstallation.mGroupInvalid.TryGetValue(group, out numbers))
                                item.mInstallation.mGroupInvalid.Add(group, numbers = new List<int>());
                            numbers.Add(adr.mNr);
                        }
                    }
                    items.Add(item);
                }
        }

        public void BuildIconReferenceList()
        {
            mIconReferences.Clear();
            foreach (TTPage page in mPages)
                foreach (Item item in page.mItems)
                {
                    if (string.IsNullOrEmpty(item.mImageName))
                        continue;
                    List<Item> items;
                    if (!mIconReferences.TryGetValue(item.mImageName, out items))
                        mIconReferences.Add(item.mImageName, items = new List<Item>());
                    items.Add(item);
                }
        }
    }

    /// <summary>
    /// The control tower reads the same layout file as a panel, without a location address.
    /// </summary>
    public class CTXmlReader
    {
        public GuiTable Read()
        {
            return new XMLReader("GUI Data\\output.gui").Read(null);
        }
    }

    public class AudioSource
    {
        public int mNr;
        public string mName;
        public SortedList<int, string> mPresets;

        public AudioSource(int nr, string name, SortedList<int, string> presets)
        {
            mNr = nr;
            mName = name;
            mPresets = presets;
        }
    }

    public class AudioZone
    {
        public string mName;
        public SortedList<int, AudioSource> mAudioSources = new SortedList<int, AudioSource>();

        public AudioZone(string name)
        {
            mName = name;
        }
    }

    public class Alarm
    {
        public string mText1;
        public string mText2;
        public Installation mInstallation;
        public TTAdres mAdres;
        public int mBeeps;

        public Alarm(string text1, string text2, Installation installation, TTAdres adres)
        {
            mText1 = text1;
            mText2 = text2;
            mInstallation = installation;
            mAdres = adres;
        }
    }

    public class Dimmer
    {
    }

    public class ConnectionItem
    {
    }

    public class Camera
    {
    }
}
