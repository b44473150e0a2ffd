/*
 * Models a grid of OLED buttons as four named pages of eight buttons each, which callers address
 * either by a flat number or by page and index. The table holds the orientation and pushes it down
 * to every page. The orientation decides which index a below-coupled button pairs with. Clone
 * copies the table through each page's own Clone. getTableForTransmit builds on such a copy,
 * appending an alarm page and a sensor settings page laid out for the current orientation.
 * CheckTable blanks icon names that the icon library does not hold.
 */
using be.cyladex.resources.Resources;
using System;

namespace be.cyladex.oledtable.oledtable
{
    public class OLEDTable : ICloneable
    {
        /// <summary>
        /// True means portrait, and getCoupledButton then treats a row as two buttons wide instead
        /// of four.
        /// </summary>
        bool mVertical = true;
        /// <summary>
        /// Public, and replaced by getTableForTransmit on its copy, which grows it to six pages;
        /// the constructor, setVertical and Clone work on the first four only.
        /// </summary>
        public OLEDPage[] mPages = new OLEDPage[4];
        
        public OLEDTable()
        {
            for (int i = 0; i < 4; i++) mPages[i] = new OLEDPage(i);
            // Page names come from the InputDefForm resources in the assembly that holds
            // ProsoftNames, looked up per page by key.
            System.Resources.ResourceManager RM = new System.Resources.ResourceManager("be.cyladex.resources.Resources.InputDefForm", typeof(ProsoftNames).Assembly);
            mPages[0].mName = RM.GetString("FirstPage");
            mPages[1].mName = RM.GetString("SensorPage");
            mPages[2].mName = RM.GetString("AudioPage");
            mPages[3].mName = RM.GetString("ExtraPage");
        }

        #region Get   -   Set

        public Boolean getVertical()
        {
            return mVertical;
        }

        public void setVertical(Boolean vert)
        {
            // Returning early skips the per-page calls when nothing changes; pages are switched
            // before the flag, so on return all of them share one orientation.
            if (vert == mVertical) return;

            for (int i = 0; i < 4; i++) mPages[i].setVertical(vert);
            mVertical = vert;
        }

        public OLEDButton getButton(int nr)
        {
            // Flat numbering runs eight buttons per page, so nr 13 gives page 1, button 5; only 0
            // to 31 reach a button on the four pages.
            return mPages[nr / 8].mButtons[nr % 8];
        }

        public OLEDButton getCoupledButton(int page, int index)
        {
            int nieuweIndex = index;
            // Any exception here, such as a bad page or index, is swallowed and gives null; for
            // index 7 coupled right, the partner index 8 falls past an eight-button page and ends
            // there.
            try
            {
                // COUPLE_RIGHT pairs the button with the next index, and COUPLE_BELOW with the one
                // directly below: +2 in portrait, +4 in landscape. COUPLE_NONE and COUPLE_SLAVE give
                // no partner, COUPLE_SLAVE being the second half of a pair. Example: landscape,
                // index 1 coupled below returns button 5.
                switch (mPages[page].mButtons[index].IsCoupled) // Zet index om naar dit van dit huidige scherm
                {
                    case OLEDButton.COUPLE_NONE:
                    case OLEDButton.COUPLE_SLAVE:
                        {
                            return null;
                        }
                    case OLEDButton.COUPLE_RIGHT:
                        {
                            nieuweIndex = index + 1;
                        }
                        break;
                    case OLEDButton.COUPLE_BELOW:
                        {
                            if (mVertical) nieuweIndex = index + 2;
                            else nieuweIndex = index + 4;
                        }
                        break;
                }
                // A coupling value that no case matches leaves the index unchanged, so it also
                // ends in null.
                if (nieuweIndex != index) return mPages[page].mButtons[nieuweIndex];
            }
            catch (Exception) { }
            return null;
        }

        #endregion Get   -   Set

        #region clone

        public object Clone()
        {
            // The new table's constructor loads page names, but each page is then replaced by a
            // clone of this table's page, so names and buttons follow the source.
            OLEDTable nieuw = new OLEDTable();
            nieuw.mVertical = mVertical;
            for (int i = 0; i < 4; i++)  nieuw.mPages[i] =  (OLEDPage) mPages[i].Clone();
            return nieuw;
        }

        #endregion clone

        /// <summary>
        /// Walks every page and button; null or empty names are left as they are, and any other
        /// name that is not a key of OLEDLibrary.mOledIcons is set to empty.
        /// </summary>
        public void CheckTable()
        {
            //Clear alle iconnamen die niet bestaan.
            for (int pageindex = 0; pageindex < mPages.Length; pageindex++)
            {
                OLEDPage page = mPages[pageindex];
                for (int buttonindex = 0; buttonindex < page.mButtons.Length; buttonindex++)
                {
                    OLEDButton oledbutton = page.mButtons[buttonindex];
                    if (oledbutton.mImageName != null && oledbutton.mImageName != "") // ingevuld
                    {
                        if (!OLEDLibrary.mOledIcons.ContainsKey(oledbutton.mImageName))
                            oledbutton.mImageName = "";
                    }
                }
            }
        }

        /// <summary>
        /// Works on a clone, so this table keeps its four pages; the copy gets a six-entry page
        /// array whose slots 4 and 5 are filled below with the alarm page and the sensor settings
        /// page, and in both layouts the alarm icon goes to button 0 of the alarm page.
        /// </summary>
        public OLEDTable getTableForTransmit(String alarmiconname)
        {
            System.Resources.ResourceManager RM = new System.Resources.ResourceManager("be.cyladex.resources.Resources.InputDefForm", typeof(ProsoftNames).Assembly);
            OLEDTable nieuw = (OLEDTable)Clone();
            OLEDPage[] newpages = new OLEDPage[nieuw.mPages.Length + 2];
            for (int index = 0; index < nieuw.mPages.Length; index++)
                newpages[index] = nieuw.mPages[index];
            nieuw.mPages = newpages;

            if (nieuw.mVertical)
            {
                // Portrait: pairs sit side by side, so each COUPLE_RIGHT button is followed by its
                // COUPLE_SLAVE partner.
                OLEDPage alarmpage = new OLEDPage(4);
                // With two buttons per row, buttons 0 and 1 make the wide alarm button and 2 and 3
                // a second wide pair; snooze and clear take 4 and 5 on the third row.
                alarmpage.mName = RM.GetString("AlarmPage");

                // alarm knop
                alarmpage.mButtons[0].mImageName = alarmiconname;
                alarmpage.mButtons[0].IsCoupled = OLEDButton.COUPLE_RIGHT;
                alarmpage.mButtons[1].IsCoupled = OLEDButton.COUPLE_SLAVE;
                alarmpage.mButtons[2].IsCoupled = OLEDButton.COUPLE_RIGHT;
                alarmpage.mButtons[3].IsCoupled = OLEDButton.COUPLE_SLAVE;

                // Sleep knop
                alarmpage.mButtons[4].mImageName = "sleep01";
                alarmpage.mButtons[4].mText.Add(RM.GetString("Snooze"));

                // OK
                alarmpage.mButtons[5].mImageName = "ok01";
                alarmpage.mButtons[5].mText.Add(RM.GetString("Clear"));

                nieuw.mPages[4] = alarmpage;

                // OLED Page
                OLEDPage sensPage = new OLEDPage(5);
                sensPage.mName = RM.GetString("SensSettingPage");
                nieuw.mPages[5] = sensPage;

                // Each arrow pair, left/right and then down/up twice, fills one row as a
                // right-coupled pair, and zone and OK fill the last row at buttons 6 and 7.
                sensPage.mButtons[0].ArrowName = "LeftRight-left";
                sensPage.mButtons[1].ArrowName = "LeftRight-right";
                sensPage.mButtons[2].ArrowName = "UpDown-down";
                sensPage.mButtons[3].ArrowName = "UpDown-up";
                sensPage.mButtons[4].ArrowName = "UpDown-down";
                sensPage.mButtons[5].ArrowName = "UpDown-up";

                sensPage.mButtons[0].IsCoupled = OLEDButton.COUPLE_RIGHT;
                sensPage.mButtons[1].IsCoupled = OLEDButton.COUPLE_SLAVE;
                sensPage.mButtons[2].IsCoupled = OLEDButton.COUPLE_RIGHT;
                sensPage.mButtons[3].IsCoupled = OLEDButton.COUPLE_SLAVE;
                sensPage.mButtons[4].IsCoupled = OLEDButton.COUPLE_RIGHT;
                sensPage.mButtons[5].IsCoupled = OLEDButton.COUPLE_SLAVE;

                sensPage.mButtons[6].mImageName = "RoomSelection";
                sensPage.mButtons[6].mText.Add(RM.GetString("Zone"));
                sensPage.mButtons[7].mImageName = "ok01";
                sensPage.mButtons[7].mText.Add(RM.GetString("OK"));
            }
            else
            {
                OLEDPage alarmpage = new OLEDPage(4);
                alarmpage.mName = RM.GetString("AlarmPage");
                // Set to landscape to match this table, since the below couplings set here pair an
                // index with the one four further on.
                alarmpage.setVertical(false);

                // alarm knop
                alarmpage.mButtons[0].IsCoupled = OLEDButton.COUPLE_BELOW;
                alarmpage.mButtons[0].mImageName = alarmiconname;
                // With rows four wide, alarm button 0 spans down onto 4, the snooze pair 1-2 and
                // the clear pair 5-6 carry their step values in mParam1, and the single buttons 3
                // and 7 show the snooze and clear icons and labels.
                alarmpage.mButtons[4].IsCoupled = OLEDButton.COUPLE_SLAVE;

                // Sleep knop
                alarmpage.mButtons[1].IsCoupled = OLEDButton.COUPLE_RIGHT;
                alarmpage.mButtons[1].mParam1 = 113; // Callstep
                alarmpage.mButtons[2].IsCoupled = OLEDButton.COUPLE_SLAVE;

                // OK
                alarmpage.mButtons[5].IsCoupled = OLEDButton.COUPLE_RIGHT;
                alarmpage.mButtons[5].mParam1 = 112; // Callstep
                alarmpage.mButtons[6].IsCoupled = OLEDButton.COUPLE_SLAVE;

                alarmpage.mButtons[3].mImageName = "sleep01";
                alarmpage.mButtons[3].mText.Add(RM.GetString("Snooze"));
                alarmpage.mButtons[7].mImageName = "ok01";
                alarmpage.mButtons[7].mText.Add(RM.GetString("Clear"));

                nieuw.mPages[4] = alarmpage;

                // OLED Page
                OLEDPage sensPage = new OLEDPage(5);
                sensPage.mName = RM.GetString("SensSettingPage");
                sensPage.setVertical(false);
                nieuw.mPages[5] = sensPage;

                // Columns 0 to 2 each couple down with 4 to 6, putting an up arrow over a down
                // arrow, while OK and zone sit in the last column at 3 and 7.
                sensPage.mButtons[0].ArrowName = "UpDown-up";
                sensPage.mButtons[1].ArrowName = "UpDown-up";
                sensPage.mButtons[2].ArrowName = "UpDown-up";
                sensPage.mButtons[4].ArrowName = "UpDown-down";
                sensPage.mButtons[5].ArrowName = "UpDown-down";
                sensPage.mButtons[6].ArrowName = "UpDown-down";

                sensPage.mButtons[0].IsCoupled = OLEDButton.COUPLE_BELOW;
                sensPage.mButtons[1].IsCoupled = OLEDButton.COUPLE_BELOW;
                sensPage.mButtons[2].IsCoupled = OLEDButton.COUPLE_BELOW;
                sensPage.mButtons[4].IsCoupled = OLEDButton.COUPLE_SLAVE;
                sensPage.mButtons[5].IsCoupled = OLEDButton.COUPLE_SLAVE;
                sensPage.mButtons[6].IsCoupled = OLEDButton.COUPLE_SLAVE;

                sensPage.mButtons[3].mImageName = "ok01";
                sensPage.mButtons[3].mText.Add(RM.GetString("OK"));
                sensPage.mButtons[7].mImageName = "RoomSelection";
                sensPage.mButtons[7].mText.Add(RM.GetString("Zone"));
            }

            return nieuw; 
        }

        /// <summary>
        /// Searches the pages in order and returns the first one whose Key matches. A miss also
        /// returns 0, the same as a match on the first page. On a table from getTableForTransmit
        /// the search covers all six pages.
        /// </summary>
        public byte GetPageIndexForKey(byte key)
        {
            for (byte pageindex = 0; pageindex < mPages.Length; pageindex++)
            {
                if (mPages[pageindex].Key == key)
                {
                    return pageindex;
                }
            }
            return 0;
        }
    }
}
