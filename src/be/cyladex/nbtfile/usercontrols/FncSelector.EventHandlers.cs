/*
 * Handles the user's choices in the function selector: a function, a load, a level, fade times, an
 * action and a delay time, plus ordering the load list. Each control handler first checks
 * mEventStarted. If the flag is clear, the handler calls InvokeEvent, which sets the flag, applies
 * the change to mFncset through the matching Invoke method or inline code, and raises Changed
 * through OnEvent. While the flag is set, handlers only write the new selection into mFncset,
 * without calling setFncSet or notifying. The New and Edit buttons raise their own events and
 * TableChanged, then restore or reselect a load, and CheckBtnEdit_Enabled recomputes the Edit
 * button. Sort and MakeSortList turn a device list into SortItems ordered by the mode in
 * ClsGlb.sortorder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.exceptions;
using System.Drawing;
using be.cyladex.nbtfile.doip;
using System.Reactive.Linq;
using be.cyladex.nbtfile.Properties;

namespace be.cyladex.nbtfile.usercontrols
{
    // class, responsible for selecting a function in the function-selector.

    public partial class FncSelector : UserControl
    {
        /// <summary>
        /// Reorders sortlist in place and returns the same list object. Any nonzero mode first
        /// sorts by display name, and mode 3 stops there. Mode 1 then regroups by room and icon,
        /// and mode 2 by icon and room. Other nonzero modes keep the name order. Mode 0 groups by
        /// centrale, then load, but only for a few function codes.
        /// </summary>
        private List<SortItem> Sort(List<SortItem> sortlist)
        {
            // Despite its name, this local holds the sort mode number. It stays 0 when reading
            // ClsGlb.sortorder raises a NullReferenceException.
            int SORT_ORDER_ALPHABETICAL = 0;

            try
            {
                SORT_ORDER_ALPHABETICAL = ClsGlb.sortorder;
            }
            catch (System.NullReferenceException)
            {

            }

            SortedList<string, SortItem> temp;
            string tempstring;

            if (SORT_ORDER_ALPHABETICAL != 0)
            {
                temp = new SortedList<string, SortItem>();

                foreach (SortItem item in sortlist)
                {
                    tempstring = tabel.GetName(item.GetFnc(), item.GetLd(), item.mCen);
                    // Names need not be unique, so a space is appended until the key is free. For
                    // example, three items named "Hall" get the keys "Hall", "Hall " and "Hall  ",
                    // so no item is lost to a duplicate-key exception.
                    while (temp.ContainsKey(tempstring)) { tempstring += " "; }
                    temp.Add(tempstring, item);
                }
                // The list is emptied and refilled in key order, so callers holding the same list
                // instance see the new order.
                sortlist.Clear();
                foreach (KeyValuePair<string, SortItem> item in temp)
                    sortlist.Add(item.Value);
            }

            // Mode 0 only reorders for the listed function codes. For any other code the list
            // comes back as given.
            if (SORT_ORDER_ALPHABETICAL == 0)
                switch (mFncset.mFnc)
                {
                    case 1:
                    case 2:
                    case 6:
                    case 55:
                    case 103:
                        // The outer key is the centrale and the inner key the load, both
                        // ascending. For example, (cen 2, ld 5), (cen 1, ld 9) and (cen 1, ld 3)
                        // become (1,3), (1,9), (2,5).
                        SortedList<int, SortedList<int, SortItem>> tempsorteddictionary = new SortedList<int, SortedList<int, SortItem>>();
                        try
                        {

                            foreach (var item in sortlist)
                            {
                                int i = item.mCen;
                                if (!tempsorteddictionary.ContainsKey(i))
                                    tempsorteddictionary.Add(i, new SortedList<int, SortItem>());
                                int j = item.GetLd();
                                // Two items with the same centrale and load make Add throw. That
                                // happens before the Clear below, so the catch leaves sortlist in
                                // its original order.
                                tempsorteddictionary[i].Add(j, item);

                            }

                            sortlist.Clear();

                            foreach (KeyValuePair<int, SortedList<int, SortItem>> dictionarycentrale in tempsorteddictionary)
                            {
                                foreach (KeyValuePair<int, SortItem> dictionarything in dictionarycentrale.Value)
                                    sortlist.Add(dictionarything.Value);
                            }
                        }
                        catch (System.Exception) { }
                        break;
                }


            // Mode 3 keeps the pure name order built above.
            if (SORT_ORDER_ALPHABETICAL == 3) return sortlist;

            if (SORT_ORDER_ALPHABETICAL == 1)
            {
                // There is one bucket per key of tabel.rooms. The rooms are later joined in the
                // order tabel.rooms.Keys yields.
                SortedList<int, List<SortItem>> templist = new SortedList<int, List<SortItem>>(tabel.rooms.Count);
                foreach (int index in tabel.rooms.Keys)
                    templist.Add(index, new List<SortItem>());

                int i = 0;
                while (i < sortlist.Count)
                {
                    try
                    {
                        // An item whose room is not a key of tabel.rooms raises here and goes into
                        // the room 0 bucket instead. This needs 0 to be a room key; otherwise the
                        // second lookup throws out of Sort.
                        templist[sortlist[i].GetRoom()].Add(sortlist[i]);
                    }
                    catch (System.Exception)
                    {
                        templist[0].Add(sortlist[i]);
                    }
                    i++;
                }

                foreach (int index in tabel.rooms.Keys)
                {
                    try
                    {
                        // Within a room, items are bucketed by icon number 0 to 9 and rejoined in
                        // icon order. Because items are appended in sequence, each bucket keeps
                        // its name order.
                        List<SortItem>[] list = new List<SortItem>[10];
                        for (var j = 0; j < 10; j++) list[j] = new List<SortItem>();

                        // An icon of 10 or more throws before the Clear below. The catch then
                        // skips that room, which keeps its name order.
                        for (int j = 0; j < templist[index].Count; j++)
                            list[templist[index][j].GetIcon()].Add(templist[index][j]);

                        templist[index].Clear();
                        for (int j = 0; j < list.Length; j++)
                            for (int k = 0; k < list[j].Count; k++)
                                templist[index].Add(list[j][k]);

                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
                sortlist.Clear();
                try
                {
                    // Rooms are joined in tabel.rooms.Keys order, giving the order room, then
                    // icon, then name.
                    foreach (int index in tabel.rooms.Keys)
                        for (int j = 0; j < templist[index].Count; j++)
                            sortlist.Add(templist[index][j]);
                }
                catch (Exception)
                {
                }
            }

            if (SORT_ORDER_ALPHABETICAL == 2)
            {
                // The bucket array is sized from the largest byte value in the Icons enum, so
                // every GetIcon result must lie between 0 and that value.
                byte hoogste = Enum.GetValues(typeof(Icons))
                        .OfType<Icons>()
                        .Select(x => (byte)x)
                        .Max();

                List<SortItem>[] iconlistarray = new List<SortItem>[hoogste + 1];
                for (var j = 0; j < iconlistarray.Length; j++)
                    iconlistarray[j] = new List<SortItem>();
                for (int i = 0; i < sortlist.Count; i++)
                {
                    iconlistarray[sortlist[i].GetIcon()].Add(sortlist[i]);
                }
                // Each icon bucket is split by room, with the same room 0 fallback as mode 1, and
                // rejoined in tabel.rooms.Keys order.
                for (int a = 0; a < iconlistarray.Length; a++)
                {
                    SortedList<int, List<SortItem>> templist = new SortedList<int, List<SortItem>>(tabel.rooms.Count);
                    foreach (int index in tabel.rooms.Keys)
                        templist.Add(index, new List<SortItem>());

                    int i = 0;
                    while (i < iconlistarray[a].Count)
                    {
                        try
                        {
                            templist[iconlistarray[a][i].GetRoom()].Add(iconlistarray[a][i]);
                        }
                        catch (System.Exception)
                        {
                            templist[0].Add(iconlistarray[a][i]);
                        }
                        i++;
                    }

                    iconlistarray[a].Clear();
                    foreach (int index in tabel.rooms.Keys)
                        for (var j = 0; j < templist[index].Count; j++)
                            iconlistarray[a].Add(templist[index][j]);
                }
                sortlist.Clear();
                // Icons are joined in ascending order, giving icon, then room, then name. For
                // example, A (icon 1, room 5), B (icon 0, room 7) and C (icon 1, room 2) yield B
                // first, then C and A in the order rooms 2 and 5 appear among the room keys.
                for (int i = 0; i < iconlistarray.Length; i++)
                    for (int j = 0; j < iconlistarray[i].Count; j++)
                        sortlist.Add(iconlistarray[i][j]);
            }
            return sortlist;
        }

        /// <summary>
        /// Builds one SortItem per device, passing the dictionary key and the device's Centrale.
        /// Devices whose name is empty or only whitespace are left out.
        /// </summary>
        private List<SortItem> MakeSortList<T>(TTDeviceList<int, T> devicelist) where T : TTDevice
        {
            List<SortItem> list = new List<SortItem>();
            foreach (KeyValuePair<int, T> item in devicelist)
            {
                if (item.Value.Name.Trim() == "") { continue; }
                 list.Add(item.Value.GetSortItem(item.Key, item.Value.Centrale));
            }

            return list;
        }

        /// <summary>
        /// On the first event, InvokeEvent(1) applies the new function, so the switch below reads
        /// mFncset after that call has run. The first group of codes allows New but not Edit, the
        /// second allows Edit only, and every other code disables both.
        /// </summary>
        private void cmbFunction_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            
            if (!mEventStarted)
                this.InvokeEvent(1);

            switch(mFncset.mFnc)
            {
                case 3:
                case 4:
                case 5:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 15:
                case 19:
                case 23:
                case 25:
                case 41:
                case 42:
                case 54:
                case 60:
                case 118:
                case 217:
                case 220:

                    btnNew.Enabled = true;
                    btnEdit.Enabled = false;
                    break;
                case 6:
                case 40:
                case 55:
                    btnNew.Enabled = false;
                    btnEdit.Enabled = true;
                    break;
                default:
                    btnNew.Enabled = false;
                    btnEdit.Enabled = false;
                    break;
            }
        }

        private void cmbLoad_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            // SelectionChangeCommitted fires only for changes made by the user, so only a user
            // pick clears this flag, not a selection set in code.
            LastActionWasSort = false;
        }

        private void cmbLoad_SelectedIndexChanged(object sender, System.EventArgs e)
        {


            // mMoreClicked is raised while the list is refilled below, so selection changes caused
            // by that refill return here instead of recursing.
            if (cmbLoad.SelectedItem == null || mMoreClicked)
            {
                Console.WriteLine("cmbload index changed: RETURN");
                return;

            }
            // The entry with function and load both -1 makes the handler set mMoreClicked and
            // mMoreActive, refill the list for centrale 0 with the current view, and drop it open.
            // The handler then returns without writing to mFncset.
            if (((SortItem)cmbLoad.SelectedItem).GetFnc() == -1 &&
                ((SortItem)cmbLoad.SelectedItem).GetLd() == -1)
            {
                Views tempview = GetView();
                mMoreClicked = true;
                mMoreActive = true;
                int tempitems = cmbLoad.Items.Count;
                fillcmbLoad(0, tempview);
                mMoreClicked = false;
                cmbLoad.DroppedDown = true;

                return;
            }
            // On the first event the selection goes through InvokeEvent(2). Before that, function
            // 20 with an option of 0 gets option 104, and functions 119 and 129 take their
            // function code from the chosen item.
            if (!mEventStarted)
            {
                if (mFncset.mFnc == 20)
                {
                    if (mFncset.mOpt == 0) 
                    {
                        mFncset.mOpt = 104;
                    }
                }

                if(mFncset.mFnc == 119 || mFncset.mFnc == 129)
                {
                    mFncset.mFnc=(byte)(((SortItem)cmbLoad.SelectedItem).GetFnc());
                }

                InvokeEvent(2);
            }
            else
            {
                // With an event already under way, the selection is only written into mFncset.
                // Function 216 with action 112 stores centrale, function and load as the extra
                // function set; every other case updates load and centrale.
                if (mFncset.mFnc == 216 && mFncset.Act == 112)
                {
                    SortItem si = (SortItem)cmbLoad.SelectedItem;
                    mFncset.SetExtraFunctionSet((byte)si.mCen, (byte)si.GetFnc(), (short)si.GetLd());
                }
                else
                {
                    mFncset.Load = (short)((SortItem)cmbLoad.SelectedItem).GetLd();
                    mFncset.Centrale = (byte)((SortItem)cmbLoad.SelectedItem).mCen;
                }
            }
            CheckBtnEdit_Enabled();
        }

        /// <summary>
        /// Edit is enabled only when three things hold: a load is selected, its load is not -1, and
        /// either New is enabled or the function is 1, 2, 6, 40 or 55. For example, function 40
        /// with load 12 selected enables Edit, but function 40 with the -1 entry selected does not.
        /// </summary>
        void CheckBtnEdit_Enabled()
        {
            bool newenabled = false;
            if (this.cmbLoad.SelectedItem != null)
            {

                if (btnNew.Enabled) { newenabled = true; }
                else
                    switch (mFncset.mFnc)
                    {
                        case 1:
                        case 2:
                        case 6:
                        case 40:
                        case 55:
                            newenabled = true;
                            break;
                        default:
                            break;
                    }
            }
            if (this.cmbLoad.SelectedItem == null) this.btnEdit.Enabled = false;
            else if (newenabled && ((SortItem) cmbLoad.SelectedItem).GetLd() != -1)
                btnEdit.Enabled = true;
            else
                btnEdit.Enabled = false;
        }

        private void cmbFadeIn_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Before an event has started, this goes through InvokeEvent(4), which makes the same
            // update and also calls setFncSet and notifies. Otherwise only the option byte
            // changes.
            if (!mEventStarted)
                InvokeEvent(4);
            else
            {
                int Opt = ((CmbObject)cmbFadeIn.SelectedItem).Index;
                // Replaces the low nibble of mOpt with the chosen fade-in index and keeps the high
                // nibble. For example, mOpt 0x35 and index 2 give Opt 0xF2 and mask 0x3F, and 0x3F
                // & 0xF2 = 0x32.
                Opt |= 0xF0;
                int mask = 0x0F;
                mask |= mFncset.mOpt;
                mask &= Opt;
                mFncset.mOpt = (byte)mask;
            }
        }

        private void cmbFadeOut_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!mEventStarted)
                InvokeEvent(5);
            else
            {
                int Opt = ((CmbObject)cmbFadeOut.SelectedItem).Index;
                // Fade-out lives in the high nibble: the index is shifted up four bits and the low
                // nibble of mOpt is kept. For example, mOpt 0x35 and index 4 give Opt 0x4F and
                // mask 0xF5, so the result is 0x45.
                Opt *= 0x10; Opt |= 0x0F;

                int mask = 0xF0;
                mask |= mFncset.mOpt;
                mask &= Opt;

                mFncset.mOpt = (byte)mask;
            }
        }

        private void cmbLevel_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!mEventStarted)
                InvokeEvent(3);
            else
            {
                // For function 20 with action 28, 111 or 87, the item's index carries two bytes:
                // the low byte becomes Lvl and the high byte becomes mOpt. For example, index
                // 0x0203 gives Lvl 3 and mOpt 2.
                if (mFncset.mFnc == 20 && (mFncset.Act == 28 || mFncset.Act == 111 || mFncset.Act == 87)) 
                {
                    // The exact type is compared, so any item that is not exactly a CmbObject is
                    // read as a DudObject.
                    if (cmbLevel.SelectedItem.GetType()==typeof(CmbObject))
                    {
                        mFncset.Lvl = (byte)((CmbObject)cmbLevel.SelectedItem).Index;
                        mFncset.mOpt = (byte)(((CmbObject)cmbLevel.SelectedItem).Index>>8);
                    }
                    else
                    {
                        int temp = ((DudObject)cmbLevel.SelectedItem).GetIndex();
                        mFncset.Lvl = (byte)temp;
                        mFncset.mOpt = (byte)(temp>>8);
                    }
                }
                else if (mFncset.mFnc == 31 && mFncset.Act == 60)
                {
                    // Function 31 with action 60 takes its data bytes from the selected audio zone
                    // instead of a level number.
                    TTAudioZone temp = ((CmbObjectIdT<int, TTAudioZone>)cmbLevel.SelectedItem).DataObject;
                    mFncset.Data = temp.GetFunctionSelectorLevelValue();
                }
                else
                {
                    // Other functions keep only the low byte of the index as Lvl.
                    if (cmbLevel.SelectedItem.GetType() == typeof(CmbObject))
                        mFncset.Lvl = (byte)((CmbObject)cmbLevel.SelectedItem).Index;
                    else
                        mFncset.Lvl = (byte)((DudObject)cmbLevel.SelectedItem).GetIndex();
                }
                
            }
        }

        private void dateTimePicker1_Leave(object sender, System.EventArgs e)
        {
            if (!mEventStarted)
                InvokeEvent(6);
            else
            {
                if (mFncset != null)
                {
                    // Only the time of day counts. For example, 01:02:03 gives a delay of 3723
                    // seconds.
                    int secs = dateTimePicker1.Value.Hour * 3600
                        + dateTimePicker1.Value.Minute * 60
                        + dateTimePicker1.Value.Second;
                    SetDelay(secs);
                }
            }
        }

        private void cmbAction_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!mEventStarted)
                InvokeEvent(7);
            else
            {
                // String items are skipped, since only CmbObject items are read for an action
                // index.
                if (cmbAction.SelectedItem.GetType() == typeof(string)) return;
                mFncset.Act = (byte)((CmbObject)cmbAction.SelectedItem).Index;
            }
        }

        private void dateTimePicker1_ValueChanged(object sender, EventArgs e)
        {
            System.DateTime dtTime = this.dateTimePicker1.Value;
            // Starts the time event only when none is running. Otherwise the value is applied when
            // the picker loses focus.
            if (!mEventStarted)
                InvokeEvent(6);
        }

        /// <summary>
        /// Stores the delay on the edited function according to its exact runtime type. A local
        /// mood keeps one delay per parent slot, at mParentIndex. A null function or any other type
        /// is left unchanged.
        /// </summary>
        private void SetDelay(int seconds)
        {
            if (mFunction != null)
            {
                if (mFunction.GetType() == typeof(TTLocalMood))
                    ((TTLocalMood)mFunction).mDelay[mParentIndex] = seconds;

                else if (mFunction.GetType() == typeof(TTTimedFnc))
                    ((TTTimedFnc)mFunction).mDelay = seconds;

                else if (mFunction.GetType() == typeof(TTMotionDetector))
                    ((TTMotionDetector)mFunction).Delay = seconds;

                else if (mFunction.GetType() == typeof(TTFanFnc))
                    ((TTFanFnc)mFunction).mDelay = seconds;
            }
        }

        /// <summary>
        /// mEventStarted is set before any work, so control handlers fired while mFncset is applied
        /// take their else branches and start no second event. Cases 4, 5 and 6 update mFncset
        /// inline and then call setFncSet. Every index, including 10 and unknown ones, ends by
        /// raising Changed through OnEvent.
        /// </summary>
        private void InvokeEvent(int index)
        {
            mEventStarted = true;
            switch (index)
            {
                #region FunctionSelectionChanged
                case 1:
                    InvokeFunctionEvent();
                    break;
                #endregion
                #region LoadSelectionChanged
                case 2:
                    InvokeLoadEvent();
                    break;
                #endregion
                #region LevelSelectionChanged
                case 3:
                    InvokeLevelEvent();   
                    break;
                #endregion
                #region ActionSelectionChanged
                case 7:
                    InvokeActionEvent(); 
                    break;
                #endregion
                #region FadeInChanged
                case 4:
                    {
                        int Act = ((CmbObject)cmbFadeIn.SelectedItem).Index;
                        Act |= 0xF0;
                        int mask = 0x0F;
                        mask |= mFncset.mOpt;
                        mask &= Act;
                        mFncset.mOpt = (byte)mask;
                        setFncSet(mFncset, -1);
                    }
                    break;
                #endregion
                #region FadeOutChanged
                case 5:
                    {
                    int Act = ((CmbObject)cmbFadeOut.SelectedItem).Index;
                    Act *= 0x10; Act |= 0x0F;
                    
                    int mask = 0xF0;
                    mask |= mFncset.mOpt;
                    mask &= Act;
                    
                    mFncset.mOpt = (byte)mask;
                    setFncSet(mFncset, -1);
                    }
                    
                    break;
                #endregion
                #region TimeSelectionChanged
                case 6:
                    // With no function set, no delay is written, but Changed is still raised after
                    // the switch.
                    if (mFncset != null)
                    {
                        int secs = dateTimePicker1.Value.Hour * 3600
                            + dateTimePicker1.Value.Minute * 60
                            + dateTimePicker1.Value.Second;
                        SetDelay(secs);
                        setFncSet(mFncset, -1);
                    }
                    break;
                #endregion
                case 10:
                    break;
            }// End switch
            
            OnEvent();// NOTIFY PARENT

        }

        private void InvokeActionEvent()
        {
             // For functions 66, 65, 31 and 20, a new action sets mNewFncSet. setFncSet receives
             // 7, the action event number, where the other paths pass -1.
             if (mFncset.mFnc == 66 || mFncset.mFnc == 65 || mFncset.mFnc == 31 || mFncset.mFnc == 20) mNewFncSet = true;

            mFncset.Act = (byte)((CmbObject)this.cmbAction.SelectedItem).Index;
            setFncSet(mFncset, 7);
        }

        private void InvokeLevelEvent()
        {
            // This uses the same two-byte split as the level handler. Unlike that handler, it
            // recognises audio zone items by their type here, whatever the function and action.
            if (mFncset.mFnc == 20 && (mFncset.Act == 28 || mFncset.Act == 111 || mFncset.Act == 87))
            {
                if (cmbLevel.SelectedItem.GetType() == typeof(CmbObject))
                {
                    mFncset.Lvl = (byte)((CmbObject)cmbLevel.SelectedItem).Index;
                    mFncset.mOpt = (byte)(((CmbObject)cmbLevel.SelectedItem).Index >> 8);
                }
                else
                {
                    int temp = ((DudObject)cmbLevel.SelectedItem).GetIndex();
                    mFncset.Lvl = (byte)temp;
                    mFncset.mOpt = (byte)(temp >> 8);
                }
            }
            else
            {
                if (cmbLevel.SelectedItem.GetType() == typeof(CmbObject))
                    mFncset.Lvl = (byte)((CmbObject)cmbLevel.SelectedItem).Index;
                else if(cmbLevel.SelectedItem is CmbObjectIdT<int, TTAudioZone>)
                {
                    TTAudioZone temp = ((CmbObjectIdT<int, TTAudioZone>)cmbLevel.SelectedItem).DataObject;
                    
                    mFncset.Data = temp.GetFunctionSelectorLevelValue();

                }else
                    mFncset.Lvl = (byte)((DudObject)cmbLevel.SelectedItem).GetIndex();
            }
            // lvlbusy is true only for the duration of this setFncSet call, so code reached from
            // it can tell that a level change is being applied.
            lvlbusy = true;
            setFncSet(mFncset, -1);
            lvlbusy = false;

        }

        private void InvokeLoadEvent()
        {
            // mNewFncSet is set even when no load is selected; in that case setFncSet below
            // receives mFncset unchanged.
            mNewFncSet = true;
            if (cmbLoad.SelectedItem != null)
            {
                // Under parent function 1000 with option 1010, the load goes into Data as two
                // bytes, high byte first, and the centrale goes into Lvl. For example, load 300
                // gives {1, 44}. This path returns without calling setFncSet.
                if (mParentFnc == 1000 && mParentOpt == 1010 )
                {
                    short load = (short)((SortItem)cmbLoad.SelectedItem).GetLd();
                    byte[]data = new byte[] { (byte)( (load & 0xFF00) >>8), (byte)(load & 0x00FF)};
                    mFncset.Data = data;
                    mFncset.Lvl = (byte)((SortItem)cmbLoad.SelectedItem).mCen;
                    return;
                }

                // Function, load and centrale all come from the item. Some functions then get a
                // fixed action: function 2 under parent 100 gets action 2, 19 gets 3, and 216 on a
                // nonzero centrale gets action 102 with level 255.
                mFncset.Load = (short)((SortItem)cmbLoad.SelectedItem).GetLd();
                mFncset.mFnc = (byte)((SortItem)cmbLoad.SelectedItem).GetFnc();
                mFncset.Centrale = (byte) ((SortItem)cmbLoad.SelectedItem).mCen;
                if (mFncset.mFnc == 2 && mParentFnc == 100)
                {
                    mFncset.Act = (byte)2;
                }
                if (mFncset.mFnc == 19) mFncset.Act = (byte)3;

                if (mFncset.mFnc == 216 && mFncset.Centrale != 0)
                {
                    mFncset.Act = (byte)102;
                    mFncset.Lvl = (byte)255;
                }
            }
            setFncSet(mFncset, -1);
        }

        private void InvokeFunctionEvent()
        {
            // Builds a fresh TTFncSet with default values for the chosen function and passes it to
            // setFncSet. Under parent function 100, a per-code table supplies the defaults. Under
            // parent 1000 with option 1010, every choice becomes a function 216 set with funcNr as
            // its sixth argument. Otherwise a shorter list of special cases applies.
            mNewFncSet = true;
            bool def = true;

            // The item's index is the function number, truncated to a byte.
            byte funcNr = (byte)((TTComboBox)this.cmbFunction).SelectedItem.Index;
            if (mParentFnc == 100)
            {
                switch (funcNr)
                {
                    case 1:
                    case 4:
                    case 8:
                    case 9:
                    case 15:
                        setFncSet(new TTFncSet(funcNr, -1, 0, 3, 255, 0), -1);
                        break;
                    case 5:
                        setFncSet(new TTFncSet(funcNr, -1, 0, 0xFF, 0xFF, 0), -1);
                        break;
                    case 6:
                        setFncSet(new TTFncSet(funcNr, -1, 0, 6, 255, 0), -1);
                        break;
                    case 2:
                        setFncSet(new TTFncSet(funcNr, -1, 0, 2, 100, 0), -1);
                        break;
                    
                    case 220:
                        setFncSet(new TTFncSet(funcNr, -1, 0, 2, 0, 0, (byte[])null), -1);
                        break;
                    case 216:
                        setFncSet(new TTFncSet(funcNr, -1, 0, 0, 0, 0), -1);
                        break;
                    case 19:
                        setFncSet(new TTFncSet(funcNr, -1,(byte)mCentrale, 0, 255, 0), -1);
                        break;
                    default:
                        setFncSet(new TTFncSet(funcNr, -1, 0, 0, 0xFF, 0), -1);
                        break;

                } //END CASE EXTRA
            }
            else
            {
                if (mParentFnc == 1000 && mParentOpt == 1010) {
                    setFncSet(new TTFncSet(216, 0, 0, 112, 0, funcNr, null), -1);
                    }

                else if (funcNr == 2)
                {
                    // def records that special case 2, 6 or 216 was used, so the level override
                    // below skips it. Under parent 100, def stays true.
                    def = false;
                    setFncSet(new TTFncSet(funcNr, -1, 0, 2, 100, 0), -1);
                }
                else if (funcNr == 6)
                {
                    def = false;
                    setFncSet(new TTFncSet(funcNr, -1, 0, 11, 100, 0), -1);
                }
                else if (funcNr == 216)
                {
                    def = false;
                    setFncSet(new TTFncSet(funcNr, -1, 0, 0, 0, 0), -1);
                }
                else if (funcNr == 19)
                    setFncSet(new TTFncSet(funcNr, -1, (byte)mCentrale, 0, 255, 0), -1);
                else
                    setFncSet(new TTFncSet(funcNr, -1, 0, 0, 0xFF, 0), -1);
            }

            // Under parent function 8 with option 1, the level is forced to 3 for every function
            // except 217 and the special cases. This writes to mFncset after setFncSet has run.
            if (mParentFnc == 8 && mParentOpt == 1 && funcNr != 217 && def)
            {
                mFncset.Lvl = (byte)3;
            }

            if (funcNr == 217)
            {
                // Function 217 starts with three data bytes of 127 and action 233, and the preview
                // swatch is painted from those bytes, giving mid grey.
                mFncset.Data = new byte[] { 127, 127, 127 };
                mFncset.Act = (byte)233;
                picColorPrev.BackColor = System.Drawing.Color.FromArgb(255, mFncset.Data[0], mFncset.Data[1], mFncset.Data[2]);
            }
        }

        /// <summary>
        /// Raises Changed with this control as the argument. Nothing happens when no handler is
        /// attached.
        /// </summary>
        protected virtual void OnEvent()
        {
            if (Changed != null) Changed(this);
        }
        /// <summary>
        /// Same pattern for TableChanged, which is raised after a load has been added and when Edit
        /// is pressed.
        /// </summary>
        protected virtual void OnTableEvent()
        {
            if (TableChanged != null) TableChanged(this);
        }
        
        private void btnNew_Click(object sender, EventArgs e)
        {
            int current=cmbLoad.SelectedIndex;
            int tempcoun = cmbLoad.Items.Count;
            // The address is taken from tabel before New_Button_Clicked is raised, so it reflects
            // the table before any handler adds to it.
            int newadress = tabel.GetNextFunctionAdress(mFncset.mFnc);
            if (New_Button_Clicked != null) New_Button_Clicked(this);
            try {
                fillcmbLoad(mCentrale, GetView()); 
                // A longer list after the refill is taken as a sign that a load was added.
                // TableChanged is then raised and Load is set to the new address. Function 10
                // takes this control's centrale, and function 217 takes the centrale stored in
                // tabel.rgbDimmers for that address. The list is filled again before
                // InvokeEvent(2) reads back the selected item. Without growth, the old selection
                // index is restored. Any exception is swallowed.
                if (cmbLoad.Items.Count > tempcoun)
                {
	                OnTableEvent();
                    mFncset.Load = (short)newadress;

					switch (mFncset.mFnc) {
						case 10:
							mFncset.Centrale = (byte)mCentrale;
							break;
						case 217:
							mFncset.Centrale = tabel.rgbDimmers[newadress].Centrale;
							break; 
					}

                    fillcmbLoad(mCentrale,GetView());

                    InvokeEvent(2);
                }
                else cmbLoad.SelectedIndex = current;


            } catch(Exception){}

        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            // The selection is captured before Edit_Button_Clicked is raised, so the item to
            // reselect is known even if handlers change the list.
            SortItem itemtoedit = (SortItem)this.cmbLoad.SelectedItem;
            if (itemtoedit == null) return;

            if (Edit_Button_Clicked != null) Edit_Button_Clicked(this); // for notifying to write back value immediately
            OnTableEvent();
            if (itemtoedit != null)
            {
                // The original item object is reselected only if some list entry still has the
                // same load.
                foreach (SortItem item in cmbLoad.Items)
                {
                    
                    if(item.GetLd()==itemtoedit.GetLd())
                    {
                        cmbLoad.SelectedItem = itemtoedit;
                        break;
                    }
                }
            }
            else
                cmbLoad.SelectedIndex = -1;

            CheckBtnEdit_Enabled();
        }

        private void cmbLevel_TextChanged(object sender, EventArgs e)
        {
            // Handles only typed text, not picks from the list. The text is parsed, rounded and
            // checked against the range for the current function. A list entry with that value is
            // selected; otherwise the level list is refilled.
            if (cmbLevel.SelectedIndex != -1) return;
            Views view = GetView();
            int value = 0;
            float valuedouble = 0;
            bool valid;
            try
            {
                string text = ((ComboBox)sender).Text.Trim();
                valuedouble = (float)NumberHelper.GetDoubleFromText(text);
                // Math.Round rounds halves to even here, so 50.5 becomes 50 and 51.5 becomes 52.
                value = (int)Math.Round(valuedouble, 0);
            }

            catch (Exception)
            {
                // not valid-> reset dropdown
                fillcmbLvl(view);
                return;

            }
            valid = true;
            switch (mFncset.mFnc)
            {
                case 2:
                    if (value < 0 || value > 100)
                        valid = false;
                    break;
                case 6:
                    if (value < 0 || value > 100) valid = false;
                    else value = tabel.PrcTo256[value];
                    break;
                case 51:
                    if (value < 0 || value > 255)
                        valid = false;
                    break;
                case 20:

                    // Function 20 converts only for actions 28 and 87, using the unrounded value
                    // and the sensor at the current load. Other actions keep the rounded number,
                    // and an InvalidValueException from the conversion rejects the input.
                    if (mFncset.Act != 28 && mFncset.Act != 87) break;

                    try
                    {
                        value=tabel.Sensors[mFncset.Load].GetTDSValueFromLevel(valuedouble, mFncset.Act);
                    }
                    catch (InvalidValueException )
                    {
                        valid = false;
                    }
                    break;


                default:
                    // Every other function rejects typed levels, so the list is refilled.
                    valid = false;
                    break;
            }
            if (valid)
            {
                // valid is reused here to track whether a matching entry was found. The type of
                // the first item decides how every entry is read, so the list must be non-empty
                // and hold one item type.
                valid = false;
                //level exists in dropdown -> select right value
                if (cmbLevel.Items[0].GetType() == typeof(CmbObject))
                {
                    
                    for (int i = 0; i < cmbLevel.Items.Count; i++)
                        if (((CmbObject)cmbLevel.Items[i]).Index == value)
                        {
                            ((ComboBox)sender).SelectedIndex = i;
                            valid = true;
                            break;
                        }
                }
                else
                {
                    ComboBox temp = (ComboBox)sender;
                    for (int i = 0; i < temp.Items.Count; i++)
                    {
                        if (((DudObject)temp.Items[i]).GetIndex() == value)
                        {
                            ((ComboBox)sender).SelectedIndex = i;
                            valid = true;
                            break;
                        }
                    }
                }
            }

            if (!valid)
            {
                fillcmbLvl(view);
            }

        }

    }
}
