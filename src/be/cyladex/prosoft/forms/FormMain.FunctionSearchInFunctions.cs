/*
 * Builds the "where is this used" tree for one function/load/central triple (fnc, ld, cen). It
 * scans every configured collection in the shared DoipTable for items whose outputs, conditions or
 * function sets point at that triple, and adds a child node under trnode for each hit. Many hits
 * then call ZoekFunctie on their own child node, passing the depth counter on, so the tree grows
 * by mutual recursion. Shared state flows through four channels: the mZoekFuncties visit table and
 * the mMainNodeText, mOverFlowError and mSearchError fields on the form, plus the notUsed,
 * noOutputs and cachedResults collections passed down unchanged. A cen of -1 acts as a wildcard
 * central in most of the checks.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtbase.classes;
using NBTTABLE;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile;
using System.ComponentModel;
using System.Runtime.CompilerServices;

#endregion

namespace be.cyladex.prosoft.forms
{
    public partial class FormMain : INotifyPropertyChanged
    {
        /// <summary>
        /// fnc, ld and cen form the address being searched for, and steps is the current depth (0
        /// on the outermost call). icon and room are only read in the servus section at the end.
        /// notUsed, noOutputs and cachedResults are shared by the whole search: matched items are
        /// removed from noOutputs, items whose node ends up with no children go to notUsed, and
        /// cachedResults maps an item address to the node built for it the first time.
        /// </summary>
        public void ZoekFunctieInFunctions(int fnc, int ld, int steps, int icon, int room, TreeNode trnode, int cen,
            SortedList<int, List<int>> notUsed, SortedList<int, List<int>> noOutputs,
            System.Collections.Generic.Dictionary<TTAdres, TreeNode> cachedResults)
        {

            // Any exception thrown in the body is caught and discarded at the bottom. Nodes added
            // before the throw stay in the tree, and the categories after the throwing point are
            // not searched for this call.
            try
            {
                // Depth 0 marks a new top-level search. The visit table is reset and the heading
                // for a possible overflow message is taken from the parent's text and this node's
                // text. trnode.Parent must exist here; otherwise the throw ends the call through
                // the outer catch with nothing added.
                if (steps == 0)
                {
                    mZoekFuncties.Clear();
                    mMainNodeText = trnode.Parent.Text + ", " + trnode.Text;
                }
                // Packs the pair into one int key. For example, fnc 6 and ld 3 give 6 * 65535 + 3
                // = 393213. Keys stay distinct per pair as long as ld is between 0 and 65534.
                var dupKey = fnc * 65535 + ld;
                // The first visit stores {fnc, ld, 0}. Each later visit to the same pair
                // increments element 2, so a nonzero count means the pair was reached more than
                // once during this top-level search. Only those pairs are listed in the overflow
                // message.
                if (!mZoekFuncties.ContainsKey(dupKey))
                    mZoekFuncties.Add(fnc * 65535 + ld, new[] { fnc, ld, 0 });
                else
                    mZoekFuncties[dupKey][2]++;
                // steps is incremented before the depth checks, so the top-level call already runs
                // at depth 1. Every recursive call below receives this incremented value.
                steps++;
                // At depths 21 to 30 the search marks the node and carries on. Above 30 it stops
                // this branch. For example, an incoming steps of 25 becomes 26 and takes the
                // red-node path, while an incoming 30 becomes 31 and takes the message path.
                if (steps > 20)
                {
                    // mOverFlowError is only set here and never cleared in this method, so it
                    // stays true once any branch has gone deeper than 20.
                    mOverFlowError = true;
                    // Past depth 30, mSearchError toggles on each such call. The first call sets
                    // it and shows the message. The next call finds it set, clears it and returns
                    // silently. The one after that shows the message again, and so on.
                    if (steps > 30)
                    {
                        if (mSearchError)
                        {
                            mSearchError = false;
                            return;
                        }
                        mSearchError = true;
                        // ShortNames is instantiated here and read through the instance field
                        // FncShort. Everywhere else in the method it is read through the
                        // ShortNames.FncShort form, with no instance.
                        var shortNames = new ShortNames();
                        var errMsg = mMainNodeText + "\n";
                        // Builds one line per repeated pair, using the stored function and load
                        // together with the current cen. The list starts with the heading saved at
                        // depth 0.
                        for (var index = 0; index < mZoekFuncties.Count; index++)
                        {
                            var rec = mZoekFuncties.Values[index];
                            if (rec[2] > 0)
                            {
                                errMsg += WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(rec[0], rec[1], shortNames.FncShort[rec[0]], cen);
                                errMsg += "\n";
                            }
                        }
                        // MessageBox.Show is modal, so the whole search blocks until the user
                        // closes it. The return that follows leaves this node without children.
                        MessageBox.Show(RsmText.GetString("msbText1") + "\n" +
                            RsmText.GetString("msbText23") + " \n\n" + errMsg,
                            "CYLADEX " + RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    else
                    {
                        // At depths 21 to 30 the node is coloured red and EnsureVisible expands
                        // its ancestors so the user sees where the chain got deep. The search then
                        // continues normally below.
                        trnode.ForeColor = System.Drawing.Color.Red;
                        trnode.EnsureVisible();
                    }
                }
                // A motor group matches only when the searched function is 6 and one of its
                // function sets has the searched load and the exact central. cen -1 matches
                // nothing here. Where returns a lazy query that is evaluated while the foreach
                // runs.
                var motorgroup = WorkspaceContext.Current.DoipTableManager.DoipTable.motorGroups.Values.Where(x => x.GetAllFunctionSets().Any(y => y.Load == ld && fnc == 6 && y.Centrale == cen));
                foreach (var motorGroup in motorgroup)
                {
                    // If the group's address was expanded earlier, TreeNode.Clone copies that node
                    // together with its subtree and adds the copy. noOutputs and notUsed are left
                    // untouched on this path.
                    if (cachedResults.ContainsKey(motorGroup.mAdres)) trnode.Nodes.Add((TreeNode)cachedResults[motorGroup.mAdres].Clone());
                    else
                    {
                        // SortedList's indexer throws when key 40 is absent, and that throw ends
                        // the call through the outer catch. List.Remove simply returns false when
                        // the hash code is not in the list.
                        noOutputs[40].Remove(motorGroup.GetHashCode());
                        // Every Tag in this method is an int array that starts with a function
                        // code. For groups the second element is GetHashCode of the group object
                        // rather than a table key. Image index 2 is used for both the normal and
                        // the selected state.
                        var trChild = new TreeNode(ShortNames.FncShort[40] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(40, motorGroup.Load, motorGroup.Centrale), 2, 2)
                        {
                            Tag = new[] { 40, motorGroup.GetHashCode() }
                        };
                        trnode.Nodes.Add(trChild);
                        // The node is cached before recursing. A later hit on the same address,
                        // even one reached from inside the recursive call, then takes the clone
                        // path instead of searching again. Dictionary.Add would throw on a
                        // duplicate, which the ContainsKey check above prevents.
                        cachedResults.Add(motorGroup.mAdres, trChild);
                        // Recurses with code 40 and the group's own load, icon, room and central.
                        // Whatever it finds is attached under trChild.
                        ZoekFunctie(40, motorGroup.Load, steps, motorGroup.Icon, motorGroup.Room, trChild, motorGroup.Centrale, notUsed, noOutputs, cachedResults);
                        // An empty child after the recursive call means nothing references this
                        // group. The group is then recorded under code 40, keyed by its Load.
                        if (trChild.Nodes.Count == 0)
                            AddToNotUsed(40, motorGroup.Load, notUsed);
                    }
                }
                // TW groups compare each function set's mFnc, load and central to the target.
                // There is no cache lookup here, so a TW group reached along several paths is
                // rebuilt and searched again each time.
                var twgroup = WorkspaceContext.Current.DoipTableManager.DoipTable.twGroups.Values.Where(x => x.GetAllFunctionSets().Any(y => y.Load == ld && y.mFnc == fnc && y.Centrale == cen));
                foreach (var twGroup in twgroup)
                {
                    noOutputs[42].Remove(twGroup.GetHashCode());
                    var trChild = new TreeNode(ShortNames.FncShort[42] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(42, twGroup.Load, twGroup.Centrale), 2, 2)
                    {
                        Tag = new[] { 42, twGroup.GetHashCode() }
                    };
                    trnode.Nodes.Add(trChild);
                    ZoekFunctie(42, twGroup.Load, steps, twGroup.Icon, twGroup.Room, trChild, twGroup.Centrale, notUsed, noOutputs, cachedResults);
                    if (trChild.Nodes.Count == 0)
                        AddToNotUsed(42, twGroup.GetHashCode(), notUsed);
                }
                // RGB groups follow the same pattern under code 41: no cache, with noOutputs and
                // notUsed keyed by the group's hash code.
                var rgbGroup = WorkspaceContext.Current.DoipTableManager.DoipTable.rgbGroups.Values.Where(x => x.GetAllFunctionSets().Any(y => y.Load == ld && y.mFnc == fnc && y.Centrale == cen));
                foreach (var group in rgbGroup)
                {
                    noOutputs[41].Remove(group.GetHashCode());
                    var trChild = new TreeNode(ShortNames.FncShort[41] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(41, group.Load, group.Centrale), 2, 2)
                    {
                        Tag = new[] { 41, group.GetHashCode() }
                    };
                    trnode.Nodes.Add(trChild);
                    ZoekFunctie(41, group.Load, steps, group.Icon, group.Room, trChild, group.Centrale, notUsed, noOutputs, cachedResults);
                    if (trChild.Nodes.Count == 0)
                        AddToNotUsed(41, group.GetHashCode(), notUsed);
                }
                // The start output is a single global setting. A match adds a leaf tagged {53, 0}
                // and does not recurse. cen -1 accepts any central.
                if (WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.outpStart.mFnc == fnc && WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.outpStart.Load == ld && (WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.outpStart.Centrale == cen || cen == -1))
                {
                    var trChild = new TreeNode(ShortNames.FncShort[53] + " " +
                        RsmText.GetString("START_FNC"))
                    {
                        Tag = new[] { 53, 0 }
                    };
                    trnode.Nodes.Add(trChild);
                }
                // Same check against the alarm output of the service settings. A match adds a leaf
                // tagged {53, 1}.
                if (WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.service.mAlarm.mFnc == fnc && WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.service.mAlarm.Load == ld && (WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.service.mAlarm.Centrale == cen || cen == -1))
                {
                    var trChild = new TreeNode(ShortNames.FncShort[53] + " " +
                        RsmText.GetString("ALARM_FNC"))
                    {
                        Tag = new[] { 53, 1 }
                    };
                    trnode.Nodes.Add(trChild);
                }
                // Clocks are matched through AddresEquals on their output set. A match adds a leaf
                // with image index 4, tagged with the clock's key, and does not recurse.
                foreach (var clock in WorkspaceContext.Current.DoipTableManager.DoipTable.clocks)
                {
                    if (clock.Value.mOutput.AddresEquals(cen, fnc, ld))
                    {
                        var trChild = new TreeNode(
                            ShortNames.FncShort[69] + " " + clock.Value.MakeNodeText(WorkspaceContext.Current.DoipTableManager.DoipTable), 4, 4)
                        {
                            Tag = new[] { 69, clock.Key }
                        };
                        trnode.Nodes.Add(trChild);
                    }
                }
                // Users and groups are searched by a separate method that receives the same
                // arguments except cachedResults. It sits between the global outputs and the
                // sensor section.
                ZoekFunctieInUsersAndGroups(fnc, ld, steps, icon, room, trnode, cen, notUsed, noOutputs);
                // Sensors is indexed by position below, through Keys[i] and Values[i]. The key is
                // what goes into the Tag and the recursive calls.
                var sensors = WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors;

                for (var i = 0; i < sensors.Count; i++)
                {
                    var a = sensors.Values[i];
                    // Temperature sensors can hold two output slots (j = 0 and 1), and each slot
                    // is checked with rules that depend on the searched function. Other sensor
                    // types are handled in the else branch.
                    if (a.IsCyladexTemperatureSensor())
                    {
                        var nodesToAdd = new List<TreeNode>();
                        // For REL, a REL or DIM slot matches on Ld1, and a slot with function 56
                        // or 57 matches if any of Ld1, Ld2 or Ld3 equals ld. For DIM, only a DIM
                        // slot matches, and it is compared on Ld2. For LMD and 15, the slot's
                        // function must equal fnc and Ld1 must equal ld. Any other fnc adds
                        // nothing. When both slots match, the sensor appears twice.
                        for (var j = 0; j < 2; j++)
                            switch (fnc)
                            {
                                case (int)Functions.REL:
                                    switch (a.GetFnc(j))
                                    {
                                        case (int)Functions.REL:
                                        case (int)Functions.DIM:
                                            if (a.GetLd1(j) == ld && (a.Centrale == cen || cen == -1)) nodesToAdd.Add(new TreeNode(ShortNames.FncShort[20] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(20, sensors.Keys[i], sensors.Values[i].Centrale), 2, 2));
                                            break;
                                        case 56:
                                        case 57:
                                            if (((a.GetLd1(j) == ld) || (a.GetLd2(j) == ld) || (a.GetLd3(j) == ld)) && (a.Centrale == cen || cen == -1)) nodesToAdd.Add(new TreeNode(ShortNames.FncShort[20] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(20, sensors.Keys[i], sensors.Values[i].Centrale), 2, 2));
                                            break;
                                    }
                                    break;
                                case (int)Functions.DIM:
                                    if (a.GetFnc(j) == (int)Functions.DIM && a.GetLd2(j) == ld && ((a.Centrale == cen) || cen == -1)) nodesToAdd.Add(new TreeNode(ShortNames.FncShort[20] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(20, sensors.Keys[i], sensors.Values[i].Centrale), 2, 2));
                                    break;
                                case (int)Functions.LMD:
                                case 15:
                                    if (a.GetFnc(j) == fnc && a.GetLd1(j) == ld && (a.Centrale == cen || cen == -1)) nodesToAdd.Add(new TreeNode(ShortNames.FncShort[20] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(20, sensors.Keys[i], sensors.Values[i].Centrale), 2, 2));
                                    break;
                            }
                        // Each collected node gets its Tag here, after construction. Each then
                        // gets six searches for codes 21 to 26 with the sensor's key and central,
                        // using the overload without icon and room.
                        foreach (var trChild in nodesToAdd)
                        {
                            trChild.Tag = new[] { 20, sensors.Keys[i] };
                            trnode.Nodes.Add(trChild);
                            ZoekFunctie(21, sensors.Keys[i], steps, trChild, sensors.Values[i].Centrale, notUsed, noOutputs, cachedResults);
                            ZoekFunctie(22, sensors.Keys[i], steps, trChild, sensors.Values[i].Centrale, notUsed, noOutputs, cachedResults);
                            ZoekFunctie(23, sensors.Keys[i], steps, trChild, sensors.Values[i].Centrale, notUsed, noOutputs, cachedResults);
                            ZoekFunctie(24, sensors.Keys[i], steps, trChild, sensors.Values[i].Centrale, notUsed, noOutputs, cachedResults);
                            ZoekFunctie(25, sensors.Keys[i], steps, trChild, sensors.Values[i].Centrale, notUsed, noOutputs, cachedResults);
                            ZoekFunctie(26, sensors.Keys[i], steps, trChild, sensors.Values[i].Centrale, notUsed, noOutputs, cachedResults);
                        }
                    }
                    else if (a.GetSensType() != (int)TTSensor.SensorType.ST_Generic
                        && a.GetSensType() != (int)TTSensor.SensorType.ST_NO
                        && a.GetSensType() != (int)TTSensor.SensorType.ST_STD
                        && a.GetSensType() != (int)TTSensor.SensorType.ST_ELAPSED_1_SECOND)
                    {
                        if (a.GetFnc(0) == fnc && a.GetLd1(0) == ld && (a.Centrale == cen || cen == -1))
                        {
                            var trChild = new TreeNode(ShortNames.FncShort[20] + " " +
                                WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(20, sensors.Keys[i], sensors.Values[i].Centrale), 2, 2)
                            {
                                Tag = new[] { 20, sensors.Keys[i] }
                            };
                            trnode.Nodes.Add(trChild);
                            // The same six searches for codes 21 to 26 as in the temperature
                            // branch hang under this sensor's node.
                            ZoekFunctie(21, sensors.Keys[i], steps, trChild, sensors.Values[i].Centrale, notUsed, noOutputs, cachedResults);
                            ZoekFunctie(22, sensors.Keys[i], steps, trChild, sensors.Values[i].Centrale, notUsed, noOutputs, cachedResults);
                            ZoekFunctie(23, sensors.Keys[i], steps, trChild, sensors.Values[i].Centrale, notUsed, noOutputs, cachedResults);
                            ZoekFunctie(24, sensors.Keys[i], steps, trChild, sensors.Values[i].Centrale, notUsed, noOutputs, cachedResults);
                            ZoekFunctie(25, sensors.Keys[i], steps, trChild, sensors.Values[i].Centrale, notUsed, noOutputs, cachedResults);
                            ZoekFunctie(26, sensors.Keys[i], steps, trChild, sensors.Values[i].Centrale, notUsed, noOutputs, cachedResults);
                        }
                    }
                }

                var generalmoods = WorkspaceContext.Current.DoipTableManager.DoipTable.generalmoods;

                // A general mood matches REL or DIM when its relay or dim level for (ld, cen) is
                // anything other than ACTION_NOCHANGE. Any other function is matched against its
                // five extended functions by function and load only.
                for (var i = 0; i < generalmoods.Count; i++)
                {
                    var found = false;
                    if (fnc == (int)Functions.REL)
                    {
                        if (generalmoods.Values[i].GetRlvl(ld, cen) != (int)GeneralMood.ACTION_NOCHANGE) found = true;
                    }
                    else if (fnc == (int)Functions.DIM)
                    {
                        if (generalmoods.Values[i].GetDlvl(ld, cen) != (int)GeneralMood.ACTION_NOCHANGE) found = true;
                    }
                    else
                    {
                        // The loop stops at the first of the five extended functions that matches.
                        for (var k = 0; k < 5; k++)
                            if (generalmoods.Values[i].GetExtFncs(k).mFnc == fnc && generalmoods.Values[i].GetExtFncs(k).Load == ld)
                            {
                                found = true;
                                break;
                            }
                    }
                    if (found)
                    {
                        // The cache is keyed by the mood's address. A repeat inserts a clone of
                        // the first node instead of searching again.
                        if (cachedResults.ContainsKey(generalmoods.Values[i].mAdres)) trnode.Nodes.Add((TreeNode)cachedResults[generalmoods.Values[i].mAdres].Clone());
                        else
                        {
                            // noOutputs[10] is keyed by the table key at position i, while the
                            // recursion and notUsed below use the mood's Load.
                            noOutputs[10].Remove(WorkspaceContext.Current.DoipTableManager.DoipTable.generalmoods.Keys[i]);
                            var trChild = new TreeNode(ShortNames.FncShort[10] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(10, generalmoods.Values[i].Load, generalmoods.Values[i].Centrale), 2, 2)
                            {
                                Tag = new[] { 10, generalmoods.Keys[i] }
                            };
                            trnode.Nodes.Add(trChild);
                            cachedResults.Add(generalmoods.Values[i].mAdres, trChild);
                            ZoekFunctie(10, generalmoods.Values[i].Load, steps, WorkspaceContext.Current.DoipTableManager.DoipTable.generalmoods.Values[i].Icon, WorkspaceContext.Current.DoipTableManager.DoipTable.generalmoods.Values[i].Room, trChild, generalmoods.Values[i].Centrale, notUsed, noOutputs, cachedResults);
                            if (trChild.Nodes.Count == 0)
                                AddToNotUsed(10, generalmoods.Values[i].Load, notUsed);
                        }
                    }
                }

                // Each astro clock is scanned through its event actions, where Item3 holds the
                // target function set. The break after the first match adds each clock at most
                // once. No recursion and no cache are involved.
                var astroclocks = WorkspaceContext.Current.DoipTableManager.DoipTable.AstroClocks;

                foreach (var clock in astroclocks)
                    foreach (var act in clock.Value.EventAction)
                        if (act.Item3.mFnc == fnc && act.Item3.Load == ld && (act.Item3.Centrale == cen || cen == -1))
                        {
                            // GetDisplayString takes its arguments in the order central, code,
                            // load, which differs from MakeString's order of code, load, central.
                            var trChild = new TreeNode(ShortNames.FncShort[27] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString(clock.Value.Centrale,27, clock.Value.Load), 2, 2)
                            {
                                Tag = new[] { 27, clock.Key }
                            };
                            trnode.Nodes.Add(trChild);
                            break;
                        }

                var timedlmoods = WorkspaceContext.Current.DoipTableManager.DoipTable.timedlmoods;

                // Timed moods have ten outputs. The scan stops at the first output that matches
                // function, load and central, with cen -1 as a wildcard.
                for (var i = 0; i < timedlmoods.Count; i++)
                {
                    var found = false;
                    for (var j = 0; j < 10; j++)
                    {
                        if (timedlmoods.Values[i].mOutput[j].mFnc == fnc && timedlmoods.Values[i].mOutput[j].Load == ld && (timedlmoods.Values[i].mOutput[j].Centrale == cen || cen == -1))
                        {
                            found = true;
                            break;
                        }
                    }
                    if (found)
                    {
                        // When FunctionIsParent returns false, the mood is expanded as usual
                        // through the cache check and recursion. When it returns true, the else
                        // branch adds only an orange leaf, so this branch does not recurse into
                        // the mood again.
                        if (FunctionIsParent(trnode, (int)Functions.TLM, timedlmoods.Keys[i]) == false)
                        {
                            if (cachedResults.ContainsKey(timedlmoods.Values[i].mAdres)) trnode.Nodes.Add((TreeNode)cachedResults[timedlmoods.Values[i].mAdres].Clone());
                            else
                            {
                                noOutputs[(int)Functions.TLM].Remove(WorkspaceContext.Current.DoipTableManager.DoipTable.timedlmoods.Keys[i]);
                                var trChild = new TreeNode(ShortNames.FncShort[(int)Functions.TLM] + " " +
                                    WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString((int)Functions.TLM, timedlmoods.Keys[i], -1), 2, 2)
                                {
                                    Tag = new[] { (int)Functions.TLM, timedlmoods.Keys[i] }
                                };
                                trnode.Nodes.Add(trChild);
                                cachedResults.Add(timedlmoods.Values[i].mAdres, trChild);
                                // The recursive call passes -1 as the central, so the mood's own
                                // outputs are searched for on any central.
                                ZoekFunctie((int)Functions.TLM, timedlmoods.Keys[i], steps, WorkspaceContext.Current.DoipTableManager.DoipTable.timedlmoods.Values[i].Icon, WorkspaceContext.Current.DoipTableManager.DoipTable.timedlmoods.Values[i].Room, trChild, -1, notUsed: notUsed, noOutputs: noOutputs, cachedNodes: cachedResults);
                                if (trChild.Nodes.Count == 0)
                                    AddToNotUsed((int)Functions.TLM, timedlmoods.Keys[i], notUsed);
                            }
                        }
                        else
                        {
                            // The orange leaf is built with code 9 in both its text and its Tag,
                            // and it gets no children.
                            var trChild = new TreeNode(ShortNames.FncShort[(int)Functions.TLM] + " " +
                                WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(9, timedlmoods.Keys[i], -1), 2, 2)
                            {
                                ForeColor = System.Drawing.Color.Orange,
                                Tag = new[] { 9, timedlmoods.Keys[i] }
                            };
                            trnode.Nodes.Add(trChild);
                        }
                    }
                }

                var stepfuncties = WorkspaceContext.Current.DoipTableManager.DoipTable.stepfuncties;

                // Step functions use the same ten-output scan as timed moods, but without the
                // FunctionIsParent check. Loops are limited only by the cache and the depth
                // counter.
                for (var i = 0; i < stepfuncties.Count; i++)
                {
                    var found = false;
                    for (var j = 0; j < 10; j++)
                    {
                        if (stepfuncties.Values[i].mOutput[j].mFnc == fnc && stepfuncties.Values[i].mOutput[j].Load == ld && (stepfuncties.Values[i].mOutput[j].Centrale == cen || cen == -1))
                        {
                            found = true;
                            break;
                        }
                    }
                    if (found)
                    {
                        if (cachedResults.ContainsKey(stepfuncties.Values[i].mAdres)) trnode.Nodes.Add((TreeNode)cachedResults[stepfuncties.Values[i].mAdres].Clone());
                        else
                        {
                            noOutputs[(int)Functions.STEP].Remove(WorkspaceContext.Current.DoipTableManager.DoipTable.stepfuncties.Keys[i]);
                            var trChild = new TreeNode(ShortNames.FncShort[(int)Functions.STEP] + " " +
                                WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString((int)Functions.STEP, stepfuncties.Keys[i], -1), 2, 2)
                            {
                                // The Tag uses the literal code 118, while the node text and the
                                // noOutputs entry use Functions.STEP.
                                Tag = new[] { 118, stepfuncties.Keys[i] }
                            };
                            trnode.Nodes.Add(trChild);
                            cachedResults.Add(stepfuncties.Values[i].mAdres, trChild);
                            ZoekFunctie((int)Functions.STEP, stepfuncties.Keys[i], steps,
                                WorkspaceContext.Current.DoipTableManager.DoipTable.stepfuncties.Values[i].Icon,
                                WorkspaceContext.Current.DoipTableManager.DoipTable.stepfuncties.Values[i].Room, trChild, -1, notUsed: notUsed, noOutputs: noOutputs, cachedNodes: cachedResults);
                            if (trChild.Nodes.Count == 0)
                                AddToNotUsed((int)Functions.STEP, stepfuncties.Keys[i], notUsed);
                        }
                    }
                }

                var localmoods = WorkspaceContext.Current.DoipTableManager.DoipTable.localmoods;

                // Local moods follow the same ten-output pattern, with cache, noOutputs removal,
                // recursion with central -1 and a notUsed entry when the node stays empty.
                for (var i = 0; i < localmoods.Count; i++)
                {
                    var found = false;
                    for (var j = 0; j < 10; j++)
                    {
                        if (localmoods.Values[i].mOutput[j].mFnc == fnc && localmoods.Values[i].mOutput[j].Load == ld && (localmoods.Values[i].mOutput[j].Centrale == cen || cen == -1))
                        {
                            found = true;
                            break;
                        }
                    }
                    if (found)
                    {
                        if (cachedResults.ContainsKey(localmoods.Values[i].mAdres)) trnode.Nodes.Add((TreeNode)cachedResults[localmoods.Values[i].mAdres].Clone());
                        else
                        {
                            noOutputs[(int)Functions.LMD].Remove(WorkspaceContext.Current.DoipTableManager.DoipTable.localmoods.Keys[i]);
                            var trChild = new TreeNode(ShortNames.FncShort[(int)Functions.LMD] + " " +
                                WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString((int)Functions.LMD, localmoods.Keys[i], -1), 2, 2) { Tag = new[] { (int)Functions.LMD, localmoods.Keys[i] } };
                            trnode.Nodes.Add(trChild);
                            cachedResults.Add(localmoods.Values[i].mAdres, trChild);
                            ZoekFunctie((int)Functions.LMD, localmoods.Keys[i], steps, WorkspaceContext.Current.DoipTableManager.DoipTable.localmoods.Values[i].Icon, WorkspaceContext.Current.DoipTableManager.DoipTable.localmoods.Values[i].Room, trChild, -1, notUsed: notUsed, noOutputs: noOutputs, cachedNodes: cachedResults);
                            if (trChild.Nodes.Count == 0)
                                AddToNotUsed((int)Functions.LMD, localmoods.Keys[i], notUsed);
                        }
                    }
                }

                var rgbDimmers = WorkspaceContext.Current.DoipTableManager.DoipTable.rgbDimmers;

                // RGB dimmers are considered only when searching for DIM. A dimmer matches if any
                // of its function sets has DIM, the exact central and the load. cen -1 therefore
                // matches no dimmer here.
                foreach (var rgbdimmer in rgbDimmers)
                {
                    if (fnc == (int)Functions.DIM)
                    {
                        var found = false;
                        found = rgbdimmer.Value.GetAllFunctionSets().Any(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld);
                        if (found)
                        {
                            if (cachedResults.ContainsKey(rgbdimmer.Value.mAdres)) trnode.Nodes.Add((TreeNode)cachedResults[rgbdimmer.Value.mAdres].Clone());
                            else
                            {
                                noOutputs[(int)Functions.RGB].Remove(rgbdimmer.Key);
                                var trChild = new TreeNode(ShortNames.FncShort[(int)Functions.RGB] + " " +
                                    WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString(rgbdimmer.Value.Centrale, (int)Functions.RGB, rgbdimmer.Value.Load), 2, 2)
                                {
                                    Tag = new[] { (int)Functions.RGB, rgbdimmer.Key }
                                };
                                trnode.Nodes.Add(trChild);
                                cachedResults.Add(rgbdimmer.Value.mAdres, trChild);
                                // The icon and room are read back through the dictionary by key.
                                // They belong to the same dimmer as rgbdimmer.Value.
                                ZoekFunctie((int)Functions.RGB, rgbdimmer.Value.Load, steps, WorkspaceContext.Current.DoipTableManager.DoipTable.rgbDimmers[rgbdimmer.Key].Icon, WorkspaceContext.Current.DoipTableManager.DoipTable.rgbDimmers[rgbdimmer.Key].Room, trChild, rgbdimmer.Value.Centrale, notUsed, noOutputs, cachedResults);
                                if (trChild.Nodes.Count == 0)
                                    AddToNotUsed((int)Functions.RGB, rgbdimmer.Key, notUsed);
                            }
                        }
                    }
                }

                var tcDimmers = WorkspaceContext.Current.DoipTableManager.DoipTable.tcDimmers;
                // Tunable dimmers mirror the RGB dimmer block: DIM only, an exact central, and
                // entries filed under Functions.TW.
                foreach (var TcDimmer in tcDimmers)
                {
                    if (fnc == (int)Functions.DIM)
                    {
                        var found = false;
                        found = TcDimmer.Value.GetAllFunctionSets().Any(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld);
                        if (found)
                        {
                            if (cachedResults.ContainsKey(TcDimmer.Value.mAdres)) trnode.Nodes.Add((TreeNode)cachedResults[TcDimmer.Value.mAdres].Clone());
                            else
                            {
                                noOutputs[(int)Functions.TW].Remove(TcDimmer.Key);
                                var trChild = new TreeNode(ShortNames.FncShort[(int)Functions.TW] + " " +
                                    WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString(TcDimmer.Value.Centrale, (int)Functions.TW, TcDimmer.Value.Load), 2, 2)
                                {
                                    Tag = new[] { (int)Functions.TW, TcDimmer.Key }
                                };
                                trnode.Nodes.Add(trChild);
                                cachedResults.Add(TcDimmer.Value.mAdres, trChild);
                                ZoekFunctie((int)Functions.TW, TcDimmer.Value.Load,
                                    steps,
                                    WorkspaceContext.Current.DoipTableManager.DoipTable.tcDimmers[TcDimmer.Key].Icon,
                                    WorkspaceContext.Current.DoipTableManager.DoipTable.tcDimmers[TcDimmer.Key].Room,
                                    trChild, TcDimmer.Value.Centrale, notUsed, noOutputs, cachedResults);
                                if (trChild.Nodes.Count == 0)
                                    AddToNotUsed((int)Functions.TW, TcDimmer.Key, notUsed);
                            }
                        }
                    }
                }

                var clcFunctions = WorkspaceContext.Current.DoipTableManager.DoipTable.clcFunctions;
                foreach (var clcFunction in clcFunctions)
                {
                    bool found = false;

                    // The central is cast to byte and the load to short to match the function set
                    // fields. In the default unchecked context a cen of -1 becomes 255, so the
                    // wildcard does not apply here.
                    var centralToSearch = (byte)cen;
                    var loadToSearch = (short)ld;
                    // With fnc 20, ld is a sensor key rather than a load. The sensor's own central
                    // and load are used for the comparison instead. The Sensors indexer throws if
                    // the key is missing, and the outer catch ends the call.
                    if (fnc == 20)
                    {
                        var sensor = WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors[ld];
                        centralToSearch = sensor.Centrale;
                        loadToSearch = sensor.Load;
                    }

                    // Calc functions never touch noOutputs or notUsed. A match is only cached and
                    // recursed with code 25 and central -1.
                    found = clcFunction.Value.GetAllFunctionSets().Any(x => x.mFnc == fnc && x.Centrale == centralToSearch && x.Load == loadToSearch);

                    if (found)
                    {
                        if (cachedResults.ContainsKey(clcFunction.Value.mAdres)) trnode.Nodes.Add((TreeNode)cachedResults[clcFunction.Value.mAdres].Clone());
                        else
                        {
                            var trChild = new TreeNode(ShortNames.FncShort[25] + " " +
                                WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString(clcFunction.Value.Centrale, 25, clcFunction.Value.Load), 2, 2)
                            {
                                Tag = new[] { 25, clcFunction.Key }
                            };
                            trnode.Nodes.Add(trChild);
                            cachedResults.Add(clcFunction.Value.mAdres, trChild);
                            ZoekFunctie(25, clcFunction.Value.Load, steps, WorkspaceContext.Current.DoipTableManager.DoipTable.clcFunctions[clcFunction.Key].Icon, WorkspaceContext.Current.DoipTableManager.DoipTable.clcFunctions[clcFunction.Key].Room, trChild, -1, notUsed: notUsed, noOutputs: noOutputs, cachedNodes: cachedResults);
                        }
                    }
                }

                // Motors are searched by a separate method that receives every argument, including
                // the cache.
                ZoekFunctieInMotors(fnc, ld, steps, icon, room, trnode, cen, notUsed, noOutputs, cachedResults);

                var fanfncs = WorkspaceContext.Current.DoipTableManager.DoipTable.fanfncs;
                for (var i = 0; i < fanfncs.Count; i++)
                {
                    // A fan function matches when either its light output or its fan output points
                    // at the target. Tag code 7 is used, and there is no cache, so repeats are
                    // searched again.
                    if ((fanfncs.Values[i].mOutplight.mFnc == fnc && fanfncs.Values[i].mOutplight.Load == ld && ((fanfncs.Values[i].mOutplight.Centrale == cen) || cen == -1)) || fanfncs.Values[i].mOutpfan.mFnc == fnc && fanfncs.Values[i].mOutpfan.Load == ld && (fanfncs.Values[i].mOutpfan.Centrale == cen || cen == -1))
                    {
                        noOutputs[(int)Functions.FAN].Remove(WorkspaceContext.Current.DoipTableManager.DoipTable.fanfncs.Keys[i]);
                        var tr = new TreeNode(ShortNames.FncShort[(int)Functions.FAN] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString((int)Functions.FAN, fanfncs.Keys[i], -1), 2, 2)
                        {
                            Tag = new[] { 7, fanfncs.Keys[i] }
                        };
                        trnode.Nodes.Add(tr);
                        ZoekFunctie((int)Functions.FAN, fanfncs.Keys[i], steps, tr, -1, notUsed: notUsed, noOutputs: noOutputs, cachedNodes: cachedResults);
                        if (tr.Nodes.Count == 0)
                            AddToNotUsed((int)Functions.FAN, fanfncs.Keys[i], notUsed);
                    }
                }

                // Multi-speed fan tables are searched only for relay targets, once for the vent
                // functions and once for the fan coil functions.
                if (fnc == (int)Functions.REL)
                {
                    SearchRelayInMultiSpeedFans(WorkspaceContext.Current.DoipTableManager.DoipTable.ventfncs, ld, steps, trnode, cen, notUsed, noOutputs, cachedResults);
                    SearchRelayInMultiSpeedFans(WorkspaceContext.Current.DoipTableManager.DoipTable.fanCoilFunctions, ld, steps, trnode, cen, notUsed, noOutputs, cachedResults);
                }

                var conditions = WorkspaceContext.Current.DoipTableManager.DoipTable.conditions;

                for (var i = 0; i < conditions.Count; i++)
                {
                    // A condition matches when any of its five outputs (0 to 4) points at the
                    // target. GetOutput is called again for each field compared.
                    if ((conditions.Values[i].GetOutput(0).mFnc == fnc && conditions.Values[i].GetOutput(0).Load == ld && (conditions.Values[i].GetOutput(0).Centrale == cen || cen == -1))
                        || (conditions.Values[i].GetOutput(1).mFnc == fnc && conditions.Values[i].GetOutput(1).Load == ld && (conditions.Values[i].GetOutput(1).Centrale == cen || cen == -1))
                        || (conditions.Values[i].GetOutput(2).mFnc == fnc && conditions.Values[i].GetOutput(2).Load == ld && (conditions.Values[i].GetOutput(2).Centrale == cen || cen == -1))
                        || (conditions.Values[i].GetOutput(3).mFnc == fnc && conditions.Values[i].GetOutput(3).Load == ld && (conditions.Values[i].GetOutput(3).Centrale == cen || cen == -1))
                        || (conditions.Values[i].GetOutput(4).mFnc == fnc && conditions.Values[i].GetOutput(4).Load == ld && (conditions.Values[i].GetOutput(4).Centrale == cen || cen == -1))
                        )
                    {
                        noOutputs[60].Remove(WorkspaceContext.Current.DoipTableManager.DoipTable.conditions.Keys[i]);
                        // Conditions use code 60 with the table key in the Tag. There is no cache,
                        // so a condition reached along several paths is expanded each time.
                        var tr = new TreeNode(ShortNames.FncShort[60] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(60, conditions.Keys[i], -1), 2, 2) { Tag = new[] { 60, conditions.Keys[i] } };
                        trnode.Nodes.Add(tr);
                        ZoekFunctie(60, conditions.Keys[i], steps, tr, -1, notUsed: notUsed, noOutputs: noOutputs, cachedNodes: cachedResults);
                        if (tr.Nodes.Count == 0)
                            AddToNotUsed(60, conditions.Keys[i], notUsed);
                    }
                }

                var ifelsefncs = WorkspaceContext.Current.DoipTableManager.DoipTable.ifelsefncs;
                for (var i = 0; i < ifelsefncs.Count; i++)
                {
                    // An if/else function matches through its condition, false or true set.
                    if ((ifelsefncs.Values[i].mCondition.mFnc == fnc && ifelsefncs.Values[i].mCondition.Load == ld && (ifelsefncs.Values[i].mCondition.Centrale == cen || cen == -1)) || (ifelsefncs.Values[i].mConfalse.mFnc == fnc && ifelsefncs.Values[i].mConfalse.Load == ld && (ifelsefncs.Values[i].mConfalse.Centrale == cen || cen == -1)) || (ifelsefncs.Values[i].mContrue.mFnc == fnc && ifelsefncs.Values[i].mContrue.Load == ld && (ifelsefncs.Values[i].mContrue.Centrale == cen || cen == -1)))
                    {
                        if (cachedResults.ContainsKey(ifelsefncs.Values[i].mAdres)) trnode.Nodes.Add((TreeNode)cachedResults[ifelsefncs.Values[i].mAdres].Clone());
                        else
                        {
                            noOutputs[4].Remove(WorkspaceContext.Current.DoipTableManager.DoipTable.ifelsefncs.Keys[i]);
                            var tr = new TreeNode(ShortNames.FncShort[4] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(4, ifelsefncs.Keys[i], -1), 2, 2)
                            {
                                Tag = new[] { 4, ifelsefncs.Keys[i] }
                            };
                            trnode.Nodes.Add(tr);
                            // The cache is written through the indexer here rather than with Add,
                            // so an existing entry would be overwritten instead of throwing.
                            cachedResults[ifelsefncs.Values[i].mAdres] = tr;
                            ZoekFunctie(4, ifelsefncs.Keys[i], steps, tr, -1, notUsed: notUsed, noOutputs: noOutputs, cachedNodes: cachedResults);
                            if (tr.Nodes.Count == 0)
                                AddToNotUsed(4, ifelsefncs.Keys[i], notUsed);
                        }
                    }
                }



                // This search is delegated with the literal code 23 cast to Functions and the full
                // argument set, between the if/else block and the process functions.
                ZoekFunctieInISearchables((Functions)23, fnc, ld, steps, trnode, cen, notUsed, noOutputs, cachedResults);

                var procesfncs = WorkspaceContext.Current.DoipTableManager.DoipTable.procesfncs;
                for (var i = 0; i < procesfncs.Count; i++)
                {
                    var procplus = false;
                    var procmin = false;
                    // Only one flag can be set, because the output is checked only when the check
                    // set does not match. A process function found through its check set is marked
                    // procplus.
                    if (procesfncs.Values[i].mChk.mFnc == fnc && procesfncs.Values[i].mChk.Load == ld && (procesfncs.Values[i].mChk.Centrale == cen || cen == -1)) procplus = true;
                    else
                    if (procesfncs.Values[i].mOutp.mFnc == fnc && procesfncs.Values[i].mOutp.Load == ld && (procesfncs.Values[i].mOutp.Centrale == cen || cen == -1)) procmin = true;
                    if (procplus || procmin)
                    {
                        // A procplus hit is expanded every time. A match on the output set
                        // (procmin) is expanded only when FunctionIsParent returns false;
                        // otherwise the else branch adds an orange leaf without recursion.
                        if (procplus || FunctionIsParent(trnode, 3, procesfncs.Keys[i]) == false)
                        {
                            if (cachedResults.ContainsKey(procesfncs.Values[i].mAdres)) trnode.Nodes.Add((TreeNode)cachedResults[procesfncs.Values[i].mAdres].Clone());
                            else
                            {
                                noOutputs[3].Remove(WorkspaceContext.Current.DoipTableManager.DoipTable.procesfncs.Keys[i]);
                                var tr = new TreeNode(ShortNames.FncShort[3] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(3, procesfncs.Keys[i], -1), 2, 2)
                                {
                                    Tag = new[] { 3, procesfncs.Keys[i] }
                                };
                                trnode.Nodes.Add(tr);
                                cachedResults[procesfncs.Values[i].mAdres] = tr;
                                ZoekFunctie(3, procesfncs.Keys[i], steps, tr, -1, notUsed: notUsed, noOutputs: noOutputs, cachedNodes: cachedResults);
                                if (tr.Nodes.Count == 0)
                                    AddToNotUsed(3, procesfncs.Keys[i], notUsed);
                            }
                        }
                        else
                        {
                            var tr = new TreeNode(ShortNames.FncShort[3] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(3, procesfncs.Keys[i], -1), 2, 2)
                            {
                                ForeColor = System.Drawing.Color.Orange,
                                Tag = new[] { 3, procesfncs.Keys[i] }
                            };
                            trnode.Nodes.Add(tr);
                        }
                    }
                }

                var messages = WorkspaceContext.Current.DoipTableManager.DoipTable.messages;
                // Messages are searched only when fnc is 100, where ld is an input interface key.
                // A message is listed when it is visible on that interface and the interface is
                // either a message-capable InputInterface or a gui that supports messages.
                if (fnc == 100)
                    for (var i = 0; i < messages.Count; i++)
                        if (messages.Values[i].mInterfaces.ContainsKey(ld) && messages.Values[i].mInterfaces[ld].mVisible)
                            if (WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.ContainsKey(ld) && WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[ld].IsMessageTP() ||
                                WorkspaceContext.Current.DoipTableManager.DoipTable.guis.ContainsKey(ld) && WorkspaceContext.Current.DoipTableManager.DoipTable.guis[ld].SupportsMessages())
                            {
                                // The node text is built with code 54, while the Tag, the
                                // recursion and notUsed use Functions.TPDISP.
                                var tr = new TreeNode(ShortNames.FncShort[(int)Functions.TPDISP] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(54, messages.Keys[i], -1), 2, 2)
                                {
                                    Tag = new[] { (int)Functions.TPDISP, messages.Keys[i] }
                                };
                                trnode.Nodes.Add(tr);
                                ZoekFunctie((int)Functions.TPDISP, messages.Keys[i], steps, tr, -1, notUsed: notUsed, noOutputs: noOutputs, cachedNodes: cachedResults);
                                if (tr.Nodes.Count == 0)
                                    AddToNotUsed((int)Functions.TPDISP, messages.Keys[i], notUsed);
                            }

                var timedfncs = WorkspaceContext.Current.DoipTableManager.DoipTable.timedfncs;
                for (var i = 0; i < timedfncs.Count; i++)
                {
                    // Timed functions have a single output. The block follows the cached pattern
                    // with code 5 and indexer assignment into the cache.
                    if (timedfncs.Values[i].mOutput.mFnc == fnc && timedfncs.Values[i].mOutput.Load == ld && ((timedfncs.Values[i].mOutput.Centrale == cen) || cen == -1))
                    {
                        if (cachedResults.ContainsKey(timedfncs.Values[i].mAdres)) trnode.Nodes.Add((TreeNode)cachedResults[timedfncs.Values[i].mAdres].Clone());
                        else
                        {
                            noOutputs[5].Remove(WorkspaceContext.Current.DoipTableManager.DoipTable.timedfncs.Keys[i]);
                            var tr = new TreeNode(ShortNames.FncShort[5] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(5, timedfncs.Keys[i], -1), 2, 2)
                            {
                                Tag = new[] { 5, timedfncs.Keys[i] }
                            };
                            trnode.Nodes.Add(tr);
                            cachedResults[timedfncs.Values[i].mAdres] = tr;
                            ZoekFunctie(5, timedfncs.Keys[i], steps, tr, -1, notUsed: notUsed, noOutputs: noOutputs, cachedNodes: cachedResults);
                            if (tr.Nodes.Count == 0)
                                AddToNotUsed(5, timedfncs.Keys[i], notUsed);
                        }
                    }
                }

                var motiondetectors = WorkspaceContext.Current.DoipTableManager.DoipTable.motionDetectors;

                foreach (var motiondetector in motiondetectors)
                {
                    // A motion detector matches through its output, its light condition or its
                    // extra condition. The key doubles as the identifier in the Tag, noOutputs,
                    // the recursion and notUsed.
                    if ((motiondetector.Value.Output.mFnc == fnc && motiondetector.Value.Output.Load == ld && (motiondetector.Value.Output.Centrale == cen || cen == -1)) || (motiondetector.Value.LightCondition.mFnc == fnc && motiondetector.Value.LightCondition.Load == ld && (motiondetector.Value.LightCondition.Centrale == cen || cen == -1)) || (motiondetector.Value.ExtraCondition.mFnc == fnc && motiondetector.Value.ExtraCondition.Load == ld && (motiondetector.Value.ExtraCondition.Centrale == cen || cen == -1)))
                    {
                        if (cachedResults.ContainsKey(motiondetector.Value.mAdres)) trnode.Nodes.Add((TreeNode)cachedResults[motiondetector.Value.mAdres].Clone());
                        else
                        {
                            noOutputs[12].Remove(motiondetector.Key);
                            var tr = new TreeNode(ShortNames.FncShort[12] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(12, motiondetector.Key, -1), 2, 2) { Tag = new[] { 12, motiondetector.Key } };
                            trnode.Nodes.Add(tr);
                            cachedResults[motiondetector.Value.mAdres] = tr;
                            ZoekFunctie(12, motiondetector.Key, steps, tr, -1, notUsed: notUsed, noOutputs: noOutputs, cachedNodes: cachedResults);
                            if (tr.Nodes.Count == 0)
                                AddToNotUsed(12, motiondetector.Key, notUsed);
                        }
                    }
                }

                var transfncs = WorkspaceContext.Current.DoipTableManager.DoipTable.transfncs;
                for (var i = 0; i < transfncs.Count; i++)
                {
                    // Transition functions have a single output and follow the cached pattern with
                    // code 11.
                    if (transfncs.Values[i].mOutput.mFnc == fnc && transfncs.Values[i].mOutput.Load == ld && ((transfncs.Values[i].mOutput.Centrale == cen) || cen == -1))
                    {
                        if (cachedResults.ContainsKey(transfncs.Values[i].mAdres)) trnode.Nodes.Add((TreeNode)cachedResults[transfncs.Values[i].mAdres].Clone());
                        else
                        {
                            noOutputs[11].Remove(WorkspaceContext.Current.DoipTableManager.DoipTable.transfncs.Keys[i]);
                            var tr = new TreeNode(ShortNames.FncShort[11] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(11, transfncs.Keys[i], -1), 2, 2)
                            {
                                Tag = new[] { 11, transfncs.Keys[i] }
                            };

                            trnode.Nodes.Add(tr);
                            cachedResults[transfncs.Values[i].mAdres] = tr;
                            ZoekFunctie(11, transfncs.Keys[i], steps, tr, -1, notUsed: notUsed, noOutputs: noOutputs, cachedNodes: cachedResults);
                            if (tr.Nodes.Count == 0)
                                AddToNotUsed(11, transfncs.Keys[i], notUsed);
                        }
                    }
                }

                foreach (var devicekvp in WorkspaceContext.Current.DoipTableManager.DoipTable.videoDoorPhones)
                {
                    // A video door phone matches through AddresEquals on its function set. The
                    // node text comes from GetDisplayString, and the Tag comes from the device's
                    // own address fields.
                    if (devicekvp.Value.mFncSet.AddresEquals(cen, fnc, ld))
                    {
                        var tr = new TreeNode(WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString(devicekvp.Value, true, true), 2, 2) { Tag = new[] { devicekvp.Value.mAdres.mFnc, devicekvp.Value.mAdres.mNr } }; trnode.Nodes.Add(tr);
                        // Passes a fixed icon of 12.
                        ZoekFunctie(devicekvp.Value.mAdres.mFnc, devicekvp.Value.mAdres.mNr, steps,
                            12,
                            devicekvp.Value.Room, tr, cen: devicekvp.Value.mAdres.Centrale, notUsed: notUsed, noOutputs: noOutputs, cachedNodes: cachedResults);
                        // notUsed is keyed by the dictionary key, while the Tag and the recursion
                        // use the address number mNr.
                        if (tr.Nodes.Count == 0)
                            AddToNotUsed(devicekvp.Value.mAdres.mFnc, devicekvp.Key, notUsed);
                    }
                }

                var InputInterfaces = WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces;
                for (var i = 0; i < InputInterfaces.Count; i++)
                {
                    var pko = InputInterfaces.Values[i];
                    // Each button position from 0 to GetButtonCount() - 1 is read. Positions that
                    // return null are skipped.
                    for (var j = 0; j < pko.GetButtonCount(); j++)
                    {
                        var ptko = pko.GetButtonAtIndex(j);
                        if (ptko == null)
                            continue;
                        // A button matches if any of its short, long, extra-short or extra-long
                        // sets points at the target. A match adds a leaf and does not recurse.
                        if ((ptko.getSFncSet().mFnc == fnc && ptko.getSFncSet().Load == ld && (ptko.getSFncSet().Centrale == cen || cen == -1)) || (ptko.getLFncSet().mFnc == fnc && ptko.getLFncSet().Load == ld && (ptko.getLFncSet().Centrale == cen || cen == -1)) || (ptko.ExtraShort.mFnc == fnc && ptko.ExtraShort.Load == ld && (ptko.ExtraShort.Centrale == cen || cen == -1)) || (ptko.ExtraLong.mFnc == fnc && ptko.ExtraLong.Load == ld && (ptko.ExtraLong.Centrale == cen || cen == -1)))
                        {
                            var caption = GetText(i, j);
                            // The Tag for a button has three elements: code 100, the interface's
                            // InpStart plus the button index, and the interface's central unit.
                            // Image index 1 is used for interface nodes.
                            var tr = new TreeNode(ShortNames.FncShort[100] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(100, InputInterfaces.Keys[i], InputInterfaces.Values[i].Address.CentralUnit) + caption, 1, 1) { Tag = new[] { 100, pko.InpStart + j, InputInterfaces.Values[i].Address.CentralUnit } };
                            trnode.Nodes.Add(tr);
                        }
                    }
                    // For sensor searches, an interface can also hold the sensor in its own
                    // Sensors dictionary, which gives a leaf tagged {20, ld}. It can also have ld
                    // as its sensor zone, which gives a leaf tagged {100, key * 8}. Both can
                    // apply, adding two leaves.
                    if (fnc == (int)Functions.SENSOR)
                    {
                        if (pko.Sensors.ContainsKey(ld))
                        {
                            var caption = GetText(i, 254);
                            var tr = new TreeNode(ShortNames.FncShort[100] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(100, InputInterfaces.Keys[i], InputInterfaces.Values[i].Address.CentralUnit) + caption, 1, 1) { Tag = new[] { 20, ld } };
                            trnode.Nodes.Add(tr);
                        }
                        if (InputInterfaces.Values[i].mSensorzone == ld)
                        {
                            var caption = GetText(i, 253);
                            var tr = new TreeNode(ShortNames.FncShort[100] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(100, InputInterfaces.Keys[i], InputInterfaces.Values[i].Address.CentralUnit) + caption, 1, 1) { Tag = new[] { 100, InputInterfaces.Keys[i] * 8 } };
                            trnode.Nodes.Add(tr);
                        }
                    }
                    // Audio zone searches do the same through mAudZones, tagged {31, ld}, and
                    // through the interface's mAudiozone, tagged {100, key * 8}.
                    if (fnc == (int)Functions.AUDZONE)
                    {
                        if (pko.mAudZones.ContainsKey(ld))
                        {
                            var caption = GetText(i, 254);
                            var tr = new TreeNode(ShortNames.FncShort[100] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(100, InputInterfaces.Keys[i], InputInterfaces.Values[i].Address.CentralUnit) + caption, 1, 1) { Tag = new[] { 31, ld } };
                            trnode.Nodes.Add(tr);
                        }
                        if (InputInterfaces.Values[i].mAudiozone == ld)
                        {
                            var caption = GetText(i, 255);
                            var tr = new TreeNode(ShortNames.FncShort[100] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(100, InputInterfaces.Keys[i], InputInterfaces.Values[i].Address.CentralUnit) + caption, 1, 1) { Tag = new[] { 100, InputInterfaces.Keys[i] * 8 } };
                            trnode.Nodes.Add(tr);
                        }
                    }
                    // RGB searches check only the interface's mRgbZone. A match gives a leaf
                    // tagged {100, key * 8}.
                    if (fnc == (int)Functions.RGB)
                    {
                        if (InputInterfaces.Values[i].mRgbZone == ld)
                        {
                            var caption = GetText(i, 252);
                            var tr = new TreeNode(ShortNames.FncShort[100] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(100, InputInterfaces.Keys[i], InputInterfaces.Values[i].Address.CentralUnit) + caption, 1, 1) { Tag = new[] { 100, InputInterfaces.Keys[i] * 8 } };
                            trnode.Nodes.Add(tr);
                        }
                    }
                }

                if (fnc == (int)Functions.SENSOR || fnc == (int)Functions.AUDZONE)
                {
                    for (var i = 0; i < WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.Count; i++)
                    {
                        // Rooms with audio zone 0 are skipped. For the others, the zone's device
                        // is looked up twice to get its load and central, which must equal ld and
                        // cen exactly, so cen -1 finds nothing here.
                        if (fnc == (int)Functions.AUDZONE && WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.Values[i].GetAudioZone() > 0)
                        {
                            var audioLoad = WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.GetDeviceWithKey(WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.Values[i].GetAudioZone()).Load;
                            var audioCentral = WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.GetDeviceWithKey(WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.Values[i].GetAudioZone()).Centrale;
                            if (audioLoad == ld && audioCentral == cen)
                            {
                                // In this block i is the room index, and it is what GetText
                                // receives here.
                                var caption = GetText(i, 255);
                                var tr = new TreeNode(ShortNames.FncShort[101] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(101, WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.Keys[i], -1) + caption, 1, 1) { Tag = new[] { 101, WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.Keys[i] } };
                                trnode.Nodes.Add(tr);
                            }
                        }
                        if (fnc == (int)Functions.SENSOR)
                        {
                            // A room has five sensor zone slots, and each slot equal to ld adds
                            // its own leaf. A room that lists the same zone twice appears twice.
                            for (int j = 0; j < 5; j++)
                            {
                                if (WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.Values[i].GetSensorZone(j) == ld)
                                {
                                    var caption = GetText(i, 253);
                                    var tr = new TreeNode(ShortNames.FncShort[101] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(101, WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.Keys[i], -1) + caption, 1, 1) { Tag = new[] { 101, WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.Keys[i] } };
                                    trnode.Nodes.Add(tr);
                                }
                            }
                        }
                    }

                }
                // Each servus is checked against the rooms. Sensor searches look for rooms
                // containing ld in their sensor zones, and audio searches look for rooms whose
                // audio zone is ld. Any other function depends on the icon and room arguments. A
                // hit adds one untagged interface leaf. InputInterfaces must contain the servus
                // key, or the lookup throws into the outer catch.
                foreach (var kvp in WorkspaceContext.Current.DoipTableManager.DoipTable.servussen)
                {
                    Servus servus = kvp.Value;
                    switch (fnc)
                    {
                        case (int)Functions.SENSOR:

                            var found = false;
                            for (var i = 0; i < WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.Count; i++)
                            {
                                var sensorzones = WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.Values[i].GetSensorZones();
                                for (var j = 0; j < sensorzones.Length; j++)
                                    if (sensorzones[j] == ld)
                                    {
                                        // SearchInServus receives the literal 2 and the room key
                                        // for sensor zones. The first true result ends both the
                                        // slot loop and the room loop, so each servus is listed at
                                        // most once.
                                        if (SearchInServus(servus, fnc, ld, cen, 2, WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.Keys[i]))
                                            found = true;
                                        if (found)
                                            break;
                                    }
                                if (found)
                                    break;
                            }
                            if (found)
                            {
                                var trNode = new TreeNode(ShortNames.FncShort[100] + " " +
                                    WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(100, kvp.Key, WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[kvp.Key].Address.CentralUnit), 1,
                                    1);
                                trnode.Nodes.Add(trNode);
                            }
                            break;
                        case (int)Functions.AUDZONE:
                            found = false;
                            for (var i = 0; i < WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.Count; i++)
                            {
                                // For audio zones, SearchInServus receives the literal 7 with the
                                // key of the first room whose audio zone equals ld and that
                                // returns true.
                                if (WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.Values[i].GetAudioZone() == ld)
                                    if (SearchInServus(servus, fnc, ld, cen, 7, WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.Keys[i]))
                                        found = true;
                                if (found)
                                    break;
                            }
                            if (found)
                            {
                                var trNode = new TreeNode(ShortNames.FncShort[100] + " " +
                                    WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(100, kvp.Key, WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[kvp.Key].Address.CentralUnit), 1,
                                    1);
                                trnode.Nodes.Add(trNode);
                            }
                            break;
                        default:
                            // Both icon and room must be nonzero. The icon is translated before
                            // the call: 2 gives 0, 1 gives 4, 7 gives 5, and 8 or 6 give 1. Any
                            // other icon hits the break in the final else, which leaves the switch
                            // and skips this servus.
                            if (icon != 0 && room != 0)
                            {
                                int icon_;
                                if (icon == 2)
                                    icon_ = 0;
                                else if (icon == 1)
                                    icon_ = 4;
                                else if (icon == 7)
                                    icon_ = 5;
                                else if (icon == 8)
                                    icon_ = 1;
                                else if (icon == 6)
                                    icon_ = 1;
                                else
                                    break;
                                // With icon 7 and room 3, for example, the call becomes
                                // SearchInServus(servus, fnc, ld, cen, 5, 3). A true result adds
                                // the servus's interface leaf.
                                if (SearchInServus(servus, fnc, ld, cen, icon_, room))
                                {
                                    var trNode = new TreeNode(ShortNames.FncShort[100] + " " +
                                        WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(100, kvp.Key, WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[kvp.Key].Address.CentralUnit), 1,
                                        1);
                                    trnode.Nodes.Add(trNode);
                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception) { }
        }
    }
}
