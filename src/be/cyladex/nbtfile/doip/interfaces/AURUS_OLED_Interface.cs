/*
 * Models a panel with 64 inputs and a four-page OLED display of eight buttons per page. The
 * buttons live in mButtons under keys 0 to 31, where key = page × 8 + slot, next to the display
 * layout held in mOledTable. FillDefaultFunctionSets builds a fresh table and has
 * FillOledAudSensPages fill page 1 as the sensor page and page 2 as the audio page. Setting
 * Orientation to a new value reorders the slots of every page through ChangeOrientation, then
 * refills the pages named as sensor and audio pages. MovePage moves pages and their buttons
 * together. WriteDigInputs writes a clone that carries sixteen extra inputs at keys 32 to 47,
 * followed by three extra input lines.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Text;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip.buttons;
using be.cyladex.oledtable.oledtable;
using be.cyladex.print.print;
using System;
using System.Collections;

namespace be.cyladex.nbtfile.doip.interfaces
{
    public class AURUS_OLED_Interface : AURUS_OLED_BASE
    {
        /// <summary>
        /// Setting a new value reorders the button slots and refills the display pages. Setting the
        /// current value again does nothing. Use SetOrientationWithoutUpdatingFunctionSets to
        /// change the value without touching the buttons.
        /// </summary>
        public override int Orientation
        {
            get
            {
                return base.Orientation;
            }
            set
            {
                // The equality check keeps ChangeOrientation from running on a repeated
                // assignment. Each run permutes the slots, so a second run would scramble a layout
                // that is already correct.
                if (! (Orientation == value) )
                {
                    base.Orientation = value;
                    // base.Orientation must already hold the new value here, because
                    // ChangeOrientation picks its permutation and the page layouts by reading
                    // Orientation.
                    ChangeOrientation();
                }
            }
        }
        /// <summary>
        /// Stores the rotation in the base only. The order of mButtons and the content of
        /// mOledTable stay as they are, so the caller must already have them in the layout that
        /// matches this rotation.
        /// </summary>
        protected void SetOrientationWithoutUpdatingFunctionSets(int rotation) {
            base.Orientation = rotation;
        }
        /// <summary>
        /// This field initializer runs before the base constructor, so the table is already
        /// non-null while the base constructor runs. FillDefaultFunctionSets and Clone each replace
        /// it with another instance.
        /// </summary>
        public be.cyladex.oledtable.oledtable.OLEDTable mOledTable = new be.cyladex.oledtable.oledtable.OLEDTable();

        /// <summary>
        /// Forwards kind and fillDefaults to the base constructor, then fixes the rotation at
        /// portrait and starts with an empty audio display list.
        /// </summary>
        internal AURUS_OLED_Interface(int kind, bool fillDefaults) : base(kind, fillDefaults)
        {

            // This assigns through the base setter, so ChangeOrientation does not run and no slots
            // are shuffled during construction.
            base.Orientation = 0;
            mAudioDisplayInfo = new System.Collections.Generic.List<LcdInfo>();
        }
        protected override void InitializeCounts()
        {
            // The input count of 64 covers the 32 display buttons plus the keys 32 to 47 that
            // getOledForTransmit adds, with room for the inputs InpStart + 48 to 50 that
            // WriteDigInputs writes.
            this.mInpCount = 64;
            this.mSensCount = 1;
        }
        protected override void CreateButtons()
        {
            // Fills keys 0 to 31 (four pages of eight) and skips keys already present, so running
            // it again neither throws on a duplicate key nor replaces existing buttons.
            for (int index = 0; index < 32; ++index)
            {
                if (!this.mButtons.ContainsKey(index))
                    this.mButtons.Add(index, this.CreateButtonForIndex(index));
            }
        }
        internal override TTButton CreateButtonForIndex(int i)
        {
            return (TTButton)new CoupleButton();
        }
        public override void FillDefaultFunctionSets()
        {
            // The brightness resets to zero, and the old table is dropped entirely, so page names
            // and layouts start over before the sensor and audio pages are filled in.
            this.mLedBrightness = 0;
            this.mOledTable = new be.cyladex.oledtable.oledtable.OLEDTable();
            // The table is told whether it is vertical before the pages are filled, so the page
            // layout matches Orientation. Zero means portrait, and that gives true.
            this.mOledTable.setVertical(this.Orientation == 0);
            // This uses page 1 (keys 8 to 15) for the sensor page and page 2 (keys 16 to 23) for
            // the audio page. Those keys must already exist in mButtons.
            this.FillOledAudSensPages(1, 2);
        }
        public override TTButton GetButtonAtIndex(int index)
        {
            TTButton obj = base.GetButtonAtIndex(index);
            // Keys 32 and up are not created by CreateButtons. For those keys a missing entry is
            // returned as a new empty CoupleButton rather than null. Below 32, a null from the
            // base is passed through unchanged.
            if (index >= 32 && obj == null)
                return (TTButton)new CoupleButton();
            else
                return obj;
        }
        /// <summary>
        /// Overwrites the function sets and the display layout of two pages. sens and aud are page
        /// indices from 0 to 3, or -1 to leave that page alone. Each page's buttons are at mButtons
        /// keys index × 8 to index × 8 + 7, and its layout is at mOledTable.mPages[index]. Every
        /// assigned function set has 30 and CentralUnit as its fixed arguments, and only the action
        /// code varies.
        /// </summary>
        public void FillOledAudSensPages(int sens, int aud)
        {
            // Button captions are looked up by key from the InputDefForm resources. This is the
            // same source ChangeOrientation uses to find the sensor and audio pages by name.
            System.Resources.ResourceManager rs = new System.Resources.ResourceManager("be.cyladex.resources.Resources.InputDefForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);

            // Portrait (0) and landscape place the same kinds of controls in different slots, so
            // each orientation has its own complete layout. Anything else than 0 counts as
            // landscape.
            if (this.Orientation == 0)
            {
                if (sens != -1)
                {
                    int i;
                    be.cyladex.oledtable.oledtable.OLEDPage sensPage;

                    // default sens page
                    //removing 
                    for (i = 0; i < 8; ++i)
                    {
                        // Both the short and the long sets of all eight slots are emptied first. A
                        // slot that gets no new set below, such as the long set of slot 7,
                        // therefore ends up empty instead of keeping an older assignment.
                        mButtons[sens * 8 + i].SetSFncSet(new TTFncSet());
                        mButtons[sens * 8 + i].SetLFncSet(new TTFncSet());
                    }
                    //setting new functionsets
                    mButtons[sens * 8].SetSFncSet(
                         new TTFncSet(30, 22,
                         (byte)Address.CentralUnit, 0, (byte)0xff, 0));
                    mButtons[sens * 8 + 1].SetSFncSet(
                         new TTFncSet(30, 21,
                         (byte)Address.CentralUnit, 0, (byte)0xff, 0));

                    mButtons[sens * 8 + 2].SetSFncSet(
                         new TTFncSet(30, 50,
                         (byte)Address.CentralUnit, 0, (byte)0xff, 0));
                    mButtons[sens * 8 + 3].SetSFncSet(
                         new TTFncSet(30, 64,
                         (byte)Address.CentralUnit, 0, (byte)0xff, 0));

                    mButtons[sens * 8 + 4].SetSFncSet(
                         new TTFncSet(30, 52,
                         (byte)Address.CentralUnit, 0, (byte)0xff, 0));
                    // Slots 4, 5 and 6 also get a long-press set with a different action code from
                    // their short-press one.
                    mButtons[sens * 8 + 4].SetLFncSet(
                         new TTFncSet(30, 55,
                         (byte)Address.CentralUnit, 0, (byte)0xff, 0));

                    mButtons[sens * 8 + 5].SetSFncSet(
                         new TTFncSet(30, 30,
                         (byte)Address.CentralUnit, 0, (byte)0xff, 0));
                    mButtons[sens * 8 + 5].SetLFncSet(
                        new TTFncSet(30, 31,
                        (byte)Address.CentralUnit, 0, (byte)0xff, 0));

                    mButtons[sens * 8 + 6].SetSFncSet(
                         new TTFncSet(30, 53,
                         (byte)Address.CentralUnit, 0, (byte)0xff, 0));

                    mButtons[sens * 8 + 6].SetLFncSet(
                       new TTFncSet(30, 120,
                       (byte)Address.CentralUnit, 0, (byte)0xff, 0));

                    mButtons[sens * 8 + 7].SetSFncSet(
                         new TTFncSet(30, 104,
                         (byte)Address.CentralUnit, 0, (byte)0xff, 0));


                    // The page layout is reset separately from the function sets, but over the
                    // page's own button array length rather than a fixed eight.
                    sensPage = mOledTable.mPages[sens];
                    // Image, text, arrow and coupling are all cleared, so the assignments below
                    // start from a blank page. Slots not mentioned below keep those blank values.
                    for (i = 0; i < sensPage.mButtons.Length; ++i)
                    {
                        sensPage.mButtons[i].mImageName = null;
                        sensPage.mButtons[i].mText.Clear();
                        sensPage.mButtons[i].ArrowName = null;
                        sensPage.mButtons[i].IsCoupled = OLEDButton.COUPLE_NONE;
                    }

                    // COUPLE_RIGHT marks the first button of a side-by-side pair and COUPLE_SLAVE
                    // the second. COUPLE_NONE, set in the loop above, means not coupled.
                    sensPage.mButtons[0].IsCoupled = OLEDButton.COUPLE_RIGHT;
                    sensPage.mButtons[0].ArrowName = "UpDown-down";

                    sensPage.mButtons[1].IsCoupled = OLEDButton.COUPLE_SLAVE;
                    sensPage.mButtons[1].ArrowName = "UpDown-up";

                    sensPage.mButtons[2].IsCoupled = OLEDButton.COUPLE_RIGHT;
                    sensPage.mButtons[2].ArrowName = "LeftRight-left";
                    sensPage.mButtons[2].mText.Add(rs.GetString("Preset"));

                    sensPage.mButtons[3].IsCoupled = OLEDButton.COUPLE_SLAVE;
                    sensPage.mButtons[3].ArrowName = "LeftRight-right";

                    sensPage.mButtons[4].IsCoupled = OLEDButton.COUPLE_RIGHT;
                    sensPage.mButtons[4].ArrowName = "LeftRight-left";
                    sensPage.mButtons[4].mText.Add(rs.GetString("Mode"));

                    sensPage.mButtons[5].IsCoupled = OLEDButton.COUPLE_SLAVE;
                    sensPage.mButtons[5].ArrowName = "LeftRight-right";

                    // Slots 6 and 7 stand alone and show an image with text. Slot 6 gets a second
                    // text line taken from the resource key MenuLong.
                    sensPage.mButtons[6].mImageName = "RoomSelection";
                    sensPage.mButtons[6].mText.Add(rs.GetString("Zone"));
                    sensPage.mButtons[6].mText.Add(rs.GetString("MenuLong"));

                    sensPage.mButtons[7].mImageName = "onOff01";
                    sensPage.mButtons[7].mText.Add(rs.GetString("OnOff"));
                }

                if (aud != -1)
                {
                    int j;
                    be.cyladex.oledtable.oledtable.OLEDPage audPage;

                    //removing 
                    for (j = 0; j < 8; ++j)
                    {
                        mButtons[aud * 8 + j].SetSFncSet(new TTFncSet());
                        mButtons[aud * 8 + j].SetLFncSet(new TTFncSet());
                    }

                    //functions
                    mButtons[aud * 8].SetSFncSet(
                            new TTFncSet(30, 13,
                            (byte)Address.CentralUnit, 0, (byte)0xff, 0));
                    // The audio page pairs its actions in slot order: 13 and 12 on slots 0 and 1,
                    // 33 and 32 on slots 2 and 3. The arrows assigned further down follow the same
                    // pairs.
                    mButtons[aud * 8 + 1].SetSFncSet(
                           new TTFncSet(30, 12,
                           (byte)Address.CentralUnit, 0, (byte)0xff, 0));

                    mButtons[aud * 8 + 2].SetSFncSet(
                           new TTFncSet(30, 33,
                           (byte)Address.CentralUnit, 0, (byte)0xff, 0));
                    mButtons[aud * 8 + 3].SetSFncSet(
                           new TTFncSet(30, 32,
                           (byte)Address.CentralUnit, 0, (byte)0xff, 0));

                    // Slots 2 and 3 get the same action code for a long press as for a short
                    // press.
                    mButtons[aud * 8 + 2].SetLFncSet(
                       new TTFncSet(30, 33,
                       (byte)Address.CentralUnit, 0, (byte)0xff, 0));
                    mButtons[aud * 8 + 3].SetLFncSet(
                           new TTFncSet(30, 32,
                           (byte)Address.CentralUnit, 0, (byte)0xff, 0));


                    mButtons[aud * 8 + 4].SetSFncSet(
                           new TTFncSet(30, 89,
                           (byte)Address.CentralUnit, 0, (byte)0xff, 0));
                    mButtons[aud * 8 + 4].SetLFncSet(
                          new TTFncSet(30, 79,
                          (byte)Address.CentralUnit, 0, (byte)0xff, 0));

                    mButtons[aud * 8 + 5].SetSFncSet(
                           new TTFncSet(30, 88,
                           (byte)Address.CentralUnit, 0, (byte)0xff, 0));
                    mButtons[aud * 8 + 5].SetLFncSet(
                           new TTFncSet(30, 80,
                           (byte)Address.CentralUnit, 0, (byte)0xff, 0));


                    mButtons[aud * 8 + 6].SetSFncSet(
                           new TTFncSet(30, 16,
                           (byte)Address.CentralUnit, 0, (byte)0xff, 0));
                    mButtons[aud * 8 + 6].SetLFncSet(
                           new TTFncSet(30, 17,
                           (byte)Address.CentralUnit, 0, (byte)0xff, 0));

                    mButtons[aud * 8 + 7].SetSFncSet(
                           new TTFncSet(30, 34,
                           (byte)Address.CentralUnit, 0, (byte)0xff, 0));

                    audPage = mOledTable.mPages[aud];
                    for (j = 0; j < audPage.mButtons.Length; ++j)
                    {
                        audPage.mButtons[j].mImageName = null;
                        audPage.mButtons[j].mText.Clear();
                        audPage.mButtons[j].ArrowName = null;
                        audPage.mButtons[j].IsCoupled = OLEDButton.COUPLE_NONE;
                    }

                    // The coupled pairs here are slots 0–1, 2–3 and 4–5, each with a left/right,
                    // volume or track arrow on either half. The texts go only on the first button
                    // of each pair.
                    audPage.mButtons[0].IsCoupled = OLEDButton.COUPLE_RIGHT;
                    audPage.mButtons[0].ArrowName = "LeftRight-left";

                    audPage.mButtons[1].IsCoupled = OLEDButton.COUPLE_SLAVE;
                    audPage.mButtons[1].ArrowName = "LeftRight-right";

                    audPage.mButtons[2].IsCoupled = OLEDButton.COUPLE_RIGHT;
                    audPage.mButtons[2].ArrowName = "Volume-down";
                    audPage.mButtons[2].mText.Add(rs.GetString("AudVolume"));

                    audPage.mButtons[3].IsCoupled = OLEDButton.COUPLE_SLAVE;
                    audPage.mButtons[3].ArrowName = "Volume-up";

                    audPage.mButtons[4].IsCoupled = OLEDButton.COUPLE_RIGHT;
                    audPage.mButtons[4].ArrowName = "Track-up";
                    audPage.mButtons[4].mText.Add(rs.GetString("PrevTrack"));

                    audPage.mButtons[5].IsCoupled = OLEDButton.COUPLE_SLAVE;
                    audPage.mButtons[5].ArrowName = "Track-down";
                    audPage.mButtons[5].mText.Add(rs.GetString("NextTrack"));

                    audPage.mButtons[6].mImageName = "RoomSelection";
                    audPage.mButtons[6].mText.Add(rs.GetString("Zone"));

                    audPage.mButtons[7].mImageName = "onOff01";
                    audPage.mButtons[7].mText.Add(rs.GetString("OnOff"));
                }
            }
            //landscape
            else
            {
                // Landscape reuses the portrait action codes at other slots, paired with the same
                // arrows. For example, 22 sits on slot 4 with UpDown-down and 21 on slot 0 with
                // UpDown-up, where portrait has them on slots 0 and 1.
                if (sens != -1)
                {
                    int i;
                    be.cyladex.oledtable.oledtable.OLEDPage sensPage;

                    // default sens page
                    //removing 
                    for (i = 0; i < 8; ++i)
                    {
                        mButtons[sens * 8 + i].SetSFncSet(new TTFncSet());
                        mButtons[sens * 8 + i].SetLFncSet(new TTFncSet());
                    }
                    //setting new functionsets
                    mButtons[sens * 8].SetSFncSet(
                         new TTFncSet(30, 21,
                         (byte)Address.CentralUnit, 0, (byte)0xff, 0));
                    mButtons[sens * 8 + 1].SetSFncSet(
                         new TTFncSet(30, 64,
                         (byte)Address.CentralUnit, 0, (byte)0xff, 0));

                    // The slots are assigned out of numeric order. Only the slot index decides
                    // where a set goes, so the order of these statements does not matter.
                    mButtons[sens * 8 + 5].SetSFncSet(
                         new TTFncSet(30, 50,
                         (byte)Address.CentralUnit, 0, (byte)0xff, 0));
                    mButtons[sens * 8 + 3].SetSFncSet(
                         new TTFncSet(30, 104,
                         (byte)Address.CentralUnit, 0, (byte)0xff, 0));

                    mButtons[sens * 8 + 4].SetSFncSet(
                         new TTFncSet(30, 22,
                         (byte)Address.CentralUnit, 0, (byte)0xff, 0));
                    mButtons[sens * 8 + 6].SetSFncSet(
                         new TTFncSet(30, 52,
                         (byte)Address.CentralUnit, 0, (byte)0xff, 0));
                    mButtons[sens * 8 + 6].SetLFncSet(
                         new TTFncSet(30, 55,
                         (byte)Address.CentralUnit, 0, (byte)0xff, 0));


                    mButtons[sens * 8 + 2].SetSFncSet(
                         new TTFncSet(30, 30,
                         (byte)Address.CentralUnit, 0, (byte)0xff, 0));
                    mButtons[sens * 8 + 2].SetLFncSet(
                        new TTFncSet(30, 31,
                        (byte)Address.CentralUnit, 0, (byte)0xff, 0));
                    mButtons[sens * 8 + 7].SetSFncSet(
                         new TTFncSet(30, 53,
                         (byte)Address.CentralUnit, 0, (byte)0xff, 0));
                    mButtons[sens * 8 + 7].SetLFncSet(
                       new TTFncSet(30, 120,
                       (byte)Address.CentralUnit, 0, (byte)0xff, 0));



                    sensPage = mOledTable.mPages[sens];
                    for (i = 0; i < sensPage.mButtons.Length; ++i)
                    {
                        sensPage.mButtons[i].mImageName = null;
                        sensPage.mButtons[i].mText.Clear();
                        sensPage.mButtons[i].ArrowName = null;
                        sensPage.mButtons[i].IsCoupled = OLEDButton.COUPLE_NONE;
                    }

                    // In landscape, a slot marked COUPLE_BELOW has its COUPLE_SLAVE partner four
                    // slots later: 0 with 4, 1 with 5, 2 with 6. Slots 3 and 7 stand alone.
                    sensPage.mButtons[0].IsCoupled = OLEDButton.COUPLE_BELOW;
                    sensPage.mButtons[0].ArrowName = "UpDown-up";

                    sensPage.mButtons[1].IsCoupled = OLEDButton.COUPLE_BELOW;
                    sensPage.mButtons[1].ArrowName = "UpDown-up";
                    sensPage.mButtons[1].mText.Add(rs.GetString("Preset"));

                    sensPage.mButtons[5].IsCoupled = OLEDButton.COUPLE_SLAVE;
                    sensPage.mButtons[5].ArrowName = "UpDown-down";

                    sensPage.mButtons[3].mImageName = "onOff01";
                    sensPage.mButtons[3].mText.Add(rs.GetString("OnOff"));

                    // Slot 4 is marked as the partner of slot 0. Its down arrow completes the
                    // up/down pair that starts on slot 0.
                    sensPage.mButtons[4].IsCoupled = OLEDButton.COUPLE_SLAVE;
                    sensPage.mButtons[4].ArrowName = "UpDown-down";

                    sensPage.mButtons[2].IsCoupled = OLEDButton.COUPLE_BELOW;
                    sensPage.mButtons[2].ArrowName = "UpDown-up";
                    sensPage.mButtons[2].mText.Add(rs.GetString("Mode"));

                    sensPage.mButtons[6].IsCoupled = OLEDButton.COUPLE_SLAVE;
                    sensPage.mButtons[6].ArrowName = "UpDown-down";

                    sensPage.mButtons[7].mImageName = "RoomSelection";
                    sensPage.mButtons[7].mText.Add(rs.GetString("Zone"));
                    sensPage.mButtons[7].mText.Add(rs.GetString("MenuLong"));

                }

                if (aud != -1)
                {
                    int j;
                    be.cyladex.oledtable.oledtable.OLEDPage audPage;

                    //removing 
                    for (j = 0; j < 8; ++j)
                    {
                        mButtons[aud * 8 + j].SetSFncSet(new TTFncSet());
                        mButtons[aud * 8 + j].SetLFncSet(new TTFncSet());
                    }

                    //functions
                    mButtons[aud * 8].SetSFncSet(
                            new TTFncSet(30, 32,
                            (byte)Address.CentralUnit, 0, (byte)0xff, 0));
                    // Slot 0 (action 32) and slot 4 (action 33) get the same code for a long press
                    // as for a short press.
                    mButtons[aud * 8].SetLFncSet(
                           new TTFncSet(30, 32,
                           (byte)Address.CentralUnit, 0, (byte)0xff, 0));

                    mButtons[aud * 8 + 1].SetSFncSet(
                           new TTFncSet(30, 13,
                           (byte)Address.CentralUnit, 0, (byte)0xff, 0));
                    mButtons[aud * 8 + 2].SetSFncSet(
                           new TTFncSet(30, 12,
                           (byte)Address.CentralUnit, 0, (byte)0xff, 0));


                    mButtons[aud * 8 + 3].SetSFncSet(
                           new TTFncSet(30, 34,
                           (byte)Address.CentralUnit, 0, (byte)0xff, 0));

                    mButtons[aud * 8 + 4].SetSFncSet(
                           new TTFncSet(30, 33,
                           (byte)Address.CentralUnit, 0, (byte)0xff, 0));
                    mButtons[aud * 8 + 4].SetLFncSet(
                       new TTFncSet(30, 33,
                       (byte)Address.CentralUnit, 0, (byte)0xff, 0));


                    mButtons[aud * 8 + 5].SetSFncSet(
                           new TTFncSet(30, 89,
                           (byte)Address.CentralUnit, 0, (byte)0xff, 0));
                    mButtons[aud * 8 + 5].SetLFncSet(
                          new TTFncSet(30, 79,
                          (byte)Address.CentralUnit, 0, (byte)0xff, 0));

                    mButtons[aud * 8 + 6].SetSFncSet(
                           new TTFncSet(30, 88,
                           (byte)Address.CentralUnit, 0, (byte)0xff, 0));
                    mButtons[aud * 8 + 6].SetLFncSet(
                           new TTFncSet(30, 80,
                           (byte)Address.CentralUnit, 0, (byte)0xff, 0));


                    mButtons[aud * 8 + 7].SetSFncSet(
                           new TTFncSet(30, 16,
                           (byte)Address.CentralUnit, 0, (byte)0xff, 0));
                    mButtons[aud * 8 + 7].SetLFncSet(
                           new TTFncSet(30, 17,
                           (byte)Address.CentralUnit, 0, (byte)0xff, 0));



                    audPage = mOledTable.mPages[aud];
                    for (j = 0; j < audPage.mButtons.Length; ++j)
                    {
                        audPage.mButtons[j].mImageName = null;
                        audPage.mButtons[j].mText.Clear();
                        audPage.mButtons[j].ArrowName = null;
                        audPage.mButtons[j].IsCoupled = OLEDButton.COUPLE_NONE; //not coupled
                    }

                    // Slot 0 is the only button here with an image, a text and an arrow together.
                    // It is paired below with slot 4.
                    audPage.mButtons[0].mText.Add(rs.GetString("AudVolume"));
                    audPage.mButtons[0].IsCoupled = OLEDButton.COUPLE_BELOW;
                    audPage.mButtons[0].ArrowName = "UpDown-up";
                    audPage.mButtons[0].mImageName = "volume01";

                    // Slots 1–2 and 5–6 are side-by-side pairs, while 0–4 is a vertical pair.
                    // Slots 3 and 7 stand alone, as on the landscape sensor page.
                    audPage.mButtons[1].IsCoupled = OLEDButton.COUPLE_RIGHT;
                    audPage.mButtons[1].ArrowName = "LeftRight-left";

                    audPage.mButtons[2].IsCoupled = OLEDButton.COUPLE_SLAVE;
                    audPage.mButtons[2].ArrowName = "LeftRight-right";

                    audPage.mButtons[3].mImageName = "onOff01";
                    audPage.mButtons[3].mText.Add(rs.GetString("OnOff"));

                    audPage.mButtons[4].IsCoupled = OLEDButton.COUPLE_SLAVE;
                    audPage.mButtons[4].ArrowName = "UpDown-down";

                    audPage.mButtons[5].ArrowName = "TrackSmall-down";
                    audPage.mButtons[5].IsCoupled = OLEDButton.COUPLE_RIGHT;

                    audPage.mButtons[6].ArrowName = "TrackSmall-up";
                    audPage.mButtons[6].IsCoupled = OLEDButton.COUPLE_SLAVE;

                    audPage.mButtons[7].mImageName = "RoomSelection";
                    audPage.mButtons[7].mText.Add(rs.GetString("Zone"));
                }
            }
        }

        /// <summary>
        /// Every button index reports feedback, whatever value i has.
        /// </summary>
        internal override bool ButtonHasFeedBack(int i)
        {
            return true;
        }
        /// <summary>
        /// Returns a copy extended with sixteen extra inputs at keys 32 to 47, and this instance
        /// gets none of them directly. Adding to a SortedList throws on an existing key, so the
        /// clone must have no keys in 32 to 47. CreateButtons only makes keys 0 to 31.
        /// </summary>
        internal AURUS_OLED_Interface getOledForTransmit()
        {
            AURUS_OLED_Interface target = (AURUS_OLED_Interface)this.Clone();
            // This is the same fixed first argument, 30, that FillOledAudSensPages uses. It is
            // kept as a byte because it is passed into each TTFncSet below.
            byte i = 30; // interface versturen
            // The address is read from the clone, so every extra set targets the same central unit
            // as the copied buttons.
            byte centralUnit = (byte)target.Address.CentralUnit;

            // The two orientations give keys 32 to 47 different action codes from the range 110 to
            // 119, and both lists reuse some codes. Portrait, for example, gives 112 to both key
            // 34 and key 40.
            if (this.Orientation == 0)
            {
                // Led brightness
                target.mButtons.Add(32, new CoupleButton(new TTFncSet(i, 115, centralUnit, 0, 0xff, 0)));
                // The empty CoupleButton entries keep the keys from 32 to 47 contiguous while
                // leaving those inputs without a function.
                target.mButtons.Add(33, new CoupleButton());
                target.mButtons.Add(34, new CoupleButton(new TTFncSet(i, 112, centralUnit, 0, 0xff, 0)));
                target.mButtons.Add(35, new CoupleButton(new TTFncSet(i, 113, centralUnit, 0, 0xff, 0)));
                target.mButtons.Add(36, new CoupleButton(new TTFncSet(i, 111, centralUnit, 0, 0xff, 0)));
                target.mButtons.Add(37, new CoupleButton(new TTFncSet(i, 110, centralUnit, 0, 0xff, 0)));
                target.mButtons.Add(38, new CoupleButton());
                target.mButtons.Add(39, new CoupleButton());
                target.mButtons.Add(40, new CoupleButton(new TTFncSet(i, 112, centralUnit, 0, 0xff, 0)));
                target.mButtons.Add(41, new CoupleButton(new TTFncSet(i, 113, centralUnit, 0, 0xff, 0)));
                target.mButtons.Add(42, new CoupleButton(new TTFncSet(i, 114, centralUnit, 0, 0xff, 0)));
                target.mButtons.Add(43, new CoupleButton(new TTFncSet(i, 115, centralUnit, 0, 0xff, 0)));
                target.mButtons.Add(44, new CoupleButton(new TTFncSet(i, 116, centralUnit, 0, 0xff, 0)));
                target.mButtons.Add(45, new CoupleButton(new TTFncSet(i, 117, centralUnit, 0, 0xff, 0)));
                target.mButtons.Add(46, new CoupleButton(new TTFncSet(i, 118, centralUnit, 0, 0xff, 0)));
                target.mButtons.Add(47, new CoupleButton(new TTFncSet(i, 119, centralUnit, 0, 0xff, 0)));
            }
            else
            {
                // Led brightness
                target.mButtons.Add(32, new CoupleButton(new TTFncSet(i, 115, centralUnit, 0, 0xff, 0)));
                // In landscape only key 36 is left empty, and code 115 is used for keys 32 and 41.
                target.mButtons.Add(33, new CoupleButton(new TTFncSet(i, 112, centralUnit, 0, 0xff, 0)));
                target.mButtons.Add(34, new CoupleButton(new TTFncSet(i, 113, centralUnit, 0, 0xff, 0)));
                target.mButtons.Add(35, new CoupleButton(new TTFncSet(i, 111, centralUnit, 0, 0xff, 0)));
                target.mButtons.Add(36, new CoupleButton());
                target.mButtons.Add(37, new CoupleButton(new TTFncSet(i, 112, centralUnit, 0, 0xff, 0)));
                target.mButtons.Add(38, new CoupleButton(new TTFncSet(i, 113, centralUnit, 0, 0xff, 0)));
                target.mButtons.Add(39, new CoupleButton(new TTFncSet(i, 110, centralUnit, 0, 0xff, 0)));
                target.mButtons.Add(40, new CoupleButton(new TTFncSet(i, 113, centralUnit, 0, 0xff, 0)));
                target.mButtons.Add(41, new CoupleButton(new TTFncSet(i, 115, centralUnit, 0, 0xff, 0)));
                target.mButtons.Add(42, new CoupleButton(new TTFncSet(i, 117, centralUnit, 0, 0xff, 0)));
                target.mButtons.Add(43, new CoupleButton(new TTFncSet(i, 119, centralUnit, 0, 0xff, 0)));
                target.mButtons.Add(44, new CoupleButton(new TTFncSet(i, 112, centralUnit, 0, 0xff, 0)));
                target.mButtons.Add(45, new CoupleButton(new TTFncSet(i, 114, centralUnit, 0, 0xff, 0)));
                target.mButtons.Add(46, new CoupleButton(new TTFncSet(i, 116, centralUnit, 0, 0xff, 0)));
                target.mButtons.Add(47, new CoupleButton(new TTFncSet(i, 118, centralUnit, 0, 0xff, 0)));
            }
            return target;
        }
        /// <summary>
        /// The picture's resource name is the GetTDS number plus D for portrait or R for any other
        /// rotation. ResourceManager.GetObject returns null when that name is absent, so a null
        /// result is possible.
        /// </summary>
        public override Image GetImage(System.Resources.ResourceManager RsmPic)
        {
            Image msMacro = null;
            if (this.Orientation == 0)
                msMacro = ((System.Drawing.Image)(RsmPic.GetObject("TDS12022D")));
            else
                msMacro = ((System.Drawing.Image)(RsmPic.GetObject("TDS12022R")));

            return msMacro;
        }
        /// <summary>
        /// kort and lang are not used. The base writer always gets true for both through
        /// WriteDigInputsBase. The extra inputs come from the transmit clone, not from this
        /// instance.
        /// </summary>
        internal override void WriteDigInputs(NbtStreamWriter stwr, bool kort, bool lang, DoipTable table)
        {
            AURUS_OLED_Interface oled = getOledForTransmit();
            // WriteDigInputsBase is private, but calling it on oled is allowed inside the class.
            // The base writer then runs on the clone with keys 32 to 47 present.
            oled.WriteDigInputsBase(stwr, table);

            if (this.Orientation == 0)
            {
                // Three extra inputs, InpStart + 48 to InpStart + 50, are written with ids 100 to
                // 102. With InpStart = 0, the first line reads "+;100;52;48;
                // ;true;true;false;false; ; ;false", and a short-press set with action 124 follows
                // it.
                stwr.WriteLine("+;100;" +
                 52.ToString() + ";" +
                 (InpStart + 48).ToString() + "; ;true;true;false;false; ; ;false");
                // This calls this.WriteFncSet, so any page lookup uses this instance's mOledTable
                // and not the clone's. The codes 124, 125 and 126 go to ids 100, 101 and 102.
                WriteFncSet(new TTFncSet(30, 124, 0), stwr, 'k');

                stwr.WriteLine("+;101;" +
                 52.ToString() + ";" +
                 (InpStart + 49).ToString() + "; ;true;true;false;false; ; ;false");
                WriteFncSet(new TTFncSet(30, 125, 0), stwr, 'k');

                stwr.WriteLine("+;102;" +
                 52.ToString() + ";" +
                 (InpStart + 50).ToString() + "; ;true;true;false;false; ; ;false");
                WriteFncSet(new TTFncSet(30, 126, 0), stwr, 'k');
            }
            else
            {
                stwr.WriteLine("+;100;" +
                 52.ToString() + ";" +
                 (InpStart + 48).ToString() + "; ;true;true;false;false; ; ;false");
                // Landscape writes the same three codes in reverse order: 126, 125 and 124 for ids
                // 100, 101 and 102.
                WriteFncSet(new TTFncSet(30, 126, 0), stwr, 'k');

                stwr.WriteLine("+;101;" +
                 52.ToString() + ";" +
                 (InpStart + 49).ToString() + "; ;true;true;false;false; ; ;false");
                WriteFncSet(new TTFncSet(30, 125, 0), stwr, 'k');

                stwr.WriteLine("+;102;" +
                 52.ToString() + ";" +
                 (InpStart + 50).ToString() + "; ;true;true;false;false; ; ;false");
                WriteFncSet(new TTFncSet(30, 124, 0), stwr, 'k');
            }
        }
        /// <summary>
        /// Rewrites only sets with mFnc 216 and Act 125, whose Lvl holds a key that is turned into
        /// a page index through mOledTable. All other sets go to the base unchanged.
        /// </summary>
        protected override void WriteFncSet(
                  be.cyladex.nbtbase.classes.TTFncSet fs, NbtStreamWriter stwr, char type)
        {
            if (fs.mFnc == 216)
            {
                if (fs.Act == 125)
                {
                    // Lvl is changed on the object returned by Clone, not on the fs passed in by
                    // the caller.
                    fs = fs.Clone();
                    fs.Lvl = mOledTable.GetPageIndexForKey(fs.Lvl);
                }
            }
            base.WriteFncSet(fs, stwr, type);
        }
        /// <summary>
        /// Lets WriteDigInputs run the base writer on another instance with both flags forced to
        /// true.
        /// </summary>
        private void WriteDigInputsBase(NbtStreamWriter stwr, DoipTable table)
        {
            base.WriteDigInputs(stwr, true, true, table);
        }
        /// <summary>
        /// Permutes the eight slots of each of the four pages for the new rotation, then rebuilds
        /// the layout and refills the sensor and audio pages. It reads from mButtons while building
        /// a separate list, so every key from 0 to 31 must exist or the SortedList indexer throws.
        /// </summary>
        private void ChangeOrientation()
        {
            System.Collections.Generic.SortedList<int, TTButton> newButtons = new System.Collections.Generic.SortedList<int, TTButton>(); //temp list for shuffeling
            ResourceManager rs;
            int oldSensIndex;
            int oldAudIndex;

            // Orientation already holds the new value, so this branch converts from landscape to
            // portrait. New slot s takes old slot [0,4,1,5,2,6,3,7][s]. The landscape map
            // [0,2,4,6,1,3,5,7] is its inverse, so two switches restore the original order.
            if (this.Orientation == 0) //portrait
            {
                foreach (int key in this.mButtons.Keys)
                {
                    // Only keys 0 to 31 belong to display pages and are permuted. Higher keys are
                    // copied under the same key.
                    if (key < 32)
                    {
                        switch (key % 8)
                        {
                            case 0:
                                // Worked example with a page at key 8: new 8 ← old 8, 9 ← 12, 10 ←
                                // 9, 11 ← 13, 12 ← 10, 13 ← 14, 14 ← 11, 15 ← 15.
                                newButtons.Add(key, mButtons[key]);
                                break;
                            case 1:
                                newButtons.Add(key, mButtons[key + 3]);
                                break;
                            case 2:
                                newButtons.Add(key, mButtons[key - 1]);
                                break;
                            case 3:
                                newButtons.Add(key, mButtons[key + 2]);
                                break;
                            case 4:
                                newButtons.Add(key, mButtons[key - 2]);
                                break;
                            case 5:
                                newButtons.Add(key, mButtons[key + 1]);
                                break;
                            case 6:
                                newButtons.Add(key, mButtons[key - 3]);
                                break;
                            case 7:
                                newButtons.Add(key, mButtons[key]);
                                break;
                            default:
                                break;
                        }
                    }
                    else
                        newButtons.Add(key, mButtons[key]);
                }
            }
            else //landscape
            {
                foreach (int key in mButtons.Keys)
                {
                    if (key < 32)
                    {
                        switch (key % 8)
                        {
                            case 0:
                                // Worked example with a page at key 8 going to landscape: new 9 ←
                                // old 10, 10 ← 12, 11 ← 14, 12 ← 9, 13 ← 11, 14 ← 13.
                                newButtons.Add(key, mButtons[key]);
                                break;
                            case 1:
                                newButtons.Add(key, mButtons[key + 1]);
                                break;
                            case 2:
                                newButtons.Add(key, mButtons[key + 2]);
                                break;
                            case 3:
                                newButtons.Add(key, mButtons[key + 3]);
                                break;
                            case 4:
                                newButtons.Add(key, mButtons[key - 3]);
                                break;
                            case 5:
                                newButtons.Add(key, mButtons[key - 2]);
                                break;
                            case 6:
                                newButtons.Add(key, mButtons[key - 1]);
                                break;
                            case 7:
                                newButtons.Add(key, mButtons[key]);
                                break;
                            default:
                                break;
                        }
                    }
                    else
                        newButtons.Add(key, mButtons[key]);
                }
            }

            // The whole list is swapped in at once. Because the dictionary being read from was not
            // changed during the loop, each mapping used the old positions.
            this.mButtons = newButtons;
            this.mOledTable.setVertical((this.Orientation == 0) ? true : false);
            rs = new System.Resources.ResourceManager("be.cyladex.resources.Resources.InputDefForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            oldSensIndex = oldAudIndex = -1;

            // The sensor and audio pages are found by their localized names among pages 0 to 3. A
            // missing name leaves its index at -1, which FillOledAudSensPages skips. If two pages
            // share a name, the later one wins.
            for (int i = 0; i < 4; i++)
            {
                if (this.mOledTable.mPages[i].mName.Equals(rs.GetString("SensorPage")))
                    oldSensIndex = i;
                if (this.mOledTable.mPages[i].mName.Equals(rs.GetString("AudioPage")))
                    oldAudIndex = i;
            }
            // Rewrites the function sets and layout of those two pages for the new rotation. This
            // replaces what the permutation just moved there for those pages only.
            this.FillOledAudSensPages(oldSensIndex, oldAudIndex);
        }

        /// <summary>
        /// Walks mButtons by position i and starts a new page header every eight entries. For
        /// example, i = 17 falls on page 17 / 8 = 2 and is labelled 17 % 8 + 1 = 2. The sensor
        /// section then prints sensor button 0.
        /// </summary>
        protected override void PrintButtons(PrintElement element, DoipTable tabel, int page)
        {
            for (int i = 0; i < mButtons.Count; i++)
            {
                if (i % 8 == 0)
                {
                    PrintPage(element, (i / 8));
                }
                PrintButton(element, i, (((i % 8) + 1).ToString() ?? ""), true, true, true, true, false, false, tabel, page);
            }
            element.AddBlankLine();

            element.AddData("Sensor:", "", 2, 1);
            element.AddBlankLine(6);

            PrintSensButton(element, 0, tabel);
        }

        /// <summary>
        /// Every page except the first begins with a page break, so each page's buttons start on a
        /// new printed page.
        /// </summary>
        protected void PrintPage(PrintElement element, int index)
        {
            if (index > 0) element.AddPageBreak();
            element.AddData("Page:", this.mOledTable.mPages[index].mName, 2, 1);
            element.AddBlankLine();

        }

        /// <summary>
        /// The base clone is completed with its own copy of the display table. The clone can then
        /// be reordered or extended without changing this instance's pages.
        /// </summary>
        public override object Clone()
        {
            AURUS_OLED_Interface ret = (AURUS_OLED_Interface)base.Clone();
            if (mOledTable != null)
                ret.mOledTable = (be.cyladex.oledtable.oledtable.OLEDTable)this.mOledTable.Clone();
            return ret;
        }

        /// <summary>
        /// Moves the page at oldIndex to newIndex and shifts the pages between them by one. The
        /// display pages and the buttons are moved in the same way. Both indices must lie between 0
        /// and 3. Returns a map from each old key 0 to 31 to its new key, so references to keys can
        /// be translated.
        /// </summary>
        public System.Collections.Generic.SortedList<int, int> MovePage(int oldIndex, int newIndex)
        {
            System.Collections.Generic.SortedList<int, TTButton> newButtons = new System.Collections.Generic.SortedList<int, TTButton>(); //temp list for shuffeling

            //oledtable sortedlist
            be.cyladex.oledtable.oledtable.OLEDPage[] newPages = new be.cyladex.oledtable.oledtable.OLEDPage[4];

            // Forward example with old 0 and new 2: page 0 goes to 2, pages 1 and 2 go to 0 and 1,
            // and page 3 stays put. Equal indices take the backward branch, and there every page
            // keeps its place.
            if (oldIndex < newIndex) //forwards
            {
                for (int i = 0; i < 4; i++)
                {
                    if (i == oldIndex) //old item
                    {
                        newPages[newIndex] = this.mOledTable.mPages[i];
                    }
                    else if (i < oldIndex || i > newIndex) //not changed item
                    {
                        newPages[i] = this.mOledTable.mPages[i];
                    }
                    else //items that are moved back
                    {
                        newPages[i - 1] = this.mOledTable.mPages[i];
                    }
                }
            }
            else //backwards
            {
                // Backward example with old 3 and new 1: page 3 goes to 1, pages 1 and 2 go to 2
                // and 3, and page 0 stays put.
                for (int i = 0; i < 4; i++)
                {
                    if (i == oldIndex) //old item
                    {
                        newPages[newIndex] = this.mOledTable.mPages[i];
                    }
                    else if (i > oldIndex || i < newIndex) //not changed item
                    {
                        newPages[i] = this.mOledTable.mPages[i];
                    }
                    else //item that are moved forward
                    {
                        newPages[i + 1] = this.mOledTable.mPages[i];
                    }
                }
            }

            // newPages always has four entries, so only the pages at indices 0 to 3 are carried
            // over.
            this.mOledTable.mPages = newPages;

            System.Collections.Generic.SortedList<int, int> oldToNewKeys = new System.Collections.Generic.SortedList<int, int>();

            //buttons sortedlist
            if (oldIndex < newIndex) //forwards
            {
                for (int i = 0; i < 4; i++) //4 pages x 8 buttons
                {
                    if (i == oldIndex) //old item
                    {
                        for (int j = 0; j < 8; j++)
                        {
                            // A moved page keeps its slot order: old key oldIndex × 8 + j becomes
                            // newIndex × 8 + j. With old 0 and new 2, keys 0 to 7 become 16 to 23.
                            newButtons.Add(newIndex * 8 + j, mButtons[oldIndex * 8 + j]);
                            oldToNewKeys.Add(oldIndex * 8 + j, newIndex * 8 + j);
                        }
                    }
                    else if (i < oldIndex || i > newIndex) //not changed item
                    {
                        for (int j = 0; j < 8; j++)
                        {
                            // An unchanged entry is stored under the key at position i × 8 + j in
                            // the sorted list. With keys 0 to 31 all present, that position equals
                            // the key itself.
                            newButtons.Add(mButtons.Keys[i * 8 + j], mButtons[i * 8 + j]);
                            oldToNewKeys.Add(i * 8 + j, i * 8 + j);
                        }
                    }
                    else if (i > oldIndex && i <= newIndex)//items that are moved back
                    {
                        for (int j = 0; j < 8; j++)
                        {
                            newButtons.Add((i - 1) * 8 + j, mButtons[i * 8 + j]);
                            oldToNewKeys.Add(i * 8 + j, (i - 1) * 8 + j);
                        }
                    }
                }
                // The new list holds only the keys of the four pages. Any key at 32 or above is
                // not copied into it.
                this.mButtons = newButtons;
            }
            else//backwards
            {
                for (int i = 0; i < 4; i++) //4 pages x 8 buttons
                {
                    if (i == oldIndex) //old item
                    {
                        for (int j = 0; j < 8; j++)
                        {
                            newButtons.Add(newIndex * 8 + j, mButtons[oldIndex * 8 + j]);
                            oldToNewKeys.Add(oldIndex * 8 + j, newIndex * 8 + j);
                        }
                    }
                    else if (i > oldIndex || i < newIndex) //not changed item
                    {
                        for (int j = 0; j < 8; j++)
                        {
                            newButtons.Add(mButtons.Keys[i * 8 + j], mButtons[i * 8 + j]);
                            oldToNewKeys.Add(i * 8 + j, i * 8 + j);
                        }
                    }
                    else if (i < oldIndex && i >= newIndex) //items that are moved forward
                    {
                        for (int j = 0; j < 8; j++)
                        {
                            newButtons.Add((i + 1) * 8 + j, mButtons[i * 8 + j]);
                            oldToNewKeys.Add(i * 8 + j, (i + 1) * 8 + j);
                        }
                    }
                }
                this.mButtons = newButtons;
            }

            // The mapping covers all 32 page keys, including the ones that keep their place.
            return oldToNewKeys;
        }

        /// <summary>
        /// The same number names the pictures that GetImage loads, with the suffix D or R.
        /// </summary>
        public override int GetTDS()
        {
            return 12022;
        }
        public override bool HasRotation()
        {
            return true;
        }
        /// <summary>
        /// Adds this panel's action codes to the base list. Many of them, such as 12, 13, 32, 33,
        /// 88 and 89, are the codes assigned by FillOledAudSensPages. List.Add does not check for
        /// duplicates, so codes already in the base list appear twice.
        /// </summary>
        protected override List<int> GetDisplayActions()
        {
            List<int> ints = base.GetDisplayActions();
            ints.Add(53);
            ints.Add(54);
            ints.Add(104);
            ints.Add(120);
            ints.Add(12);
            ints.Add(13);
            ints.Add(32);
            ints.Add(33);
            ints.Add(88);
            ints.Add(89);
            ints.Add(16);
            ints.Add(17);
            ints.Add(77);
            ints.Add(34);
            ints.Add(79);
            ints.Add(80);
            ints.Add(81);
            ints.Add(82);
            ints.Add(83);
            ints.Add(84);
            ints.Add(85);
            ints.Add(86);
            ints.Add(87);
            ints.Add(78);
            return ints;
        }
    }
}
