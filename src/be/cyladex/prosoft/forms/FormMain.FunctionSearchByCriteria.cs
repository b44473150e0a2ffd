/*
 * Builds a usage tree for one function address. ZoekFunctieInFunctions scans the tables of the
 * current workspace's doip table for function sets that match a function number, a load and a
 * central and that pass a caller predicate. For each match it adds a child TreeNode under trnode,
 * and for most match types it recurses through the ZoekFunctie overloads, so the tree follows
 * chains of functions that feed one another. The recursion shares form state: mZoekFuncties
 * records each visited address and how often it repeats, mMainNodeText holds the root label, and
 * mOverFlowError and mSearchError flag searches that go too deep. notUsed and noOutputs are shared
 * by the whole search and updated as matches are found, while cachedNodes is only passed down. The
 * outermost call must pass steps 0 and a node that has a parent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.Extensions;


namespace be.cyladex.prosoft.forms
{
  public partial class FormMain : Form, INotifyPropertyChanged
  {
    #region fncsearch

    /// <summary>
    /// Adds to trnode one child for each table entry that uses the address (fnc, ld, cen) in a
    /// function set for which searchCriteria returns true, then searches again from each child with
    /// steps as the current depth. The matching rule differs per section: most sections accept cen
    /// == -1 as any central, the group, dimmer, CLC and daylight sections compare the central
    /// exactly, and general moods ignore it. A child that still has no children after its recursive
    /// search is passed to AddToNotUsed.
    /// </summary>
    public void ZoekFunctieInFunctions(Func<be.cyladex.nbtbase.classes.TTFncSet, bool> searchCriteria, int fnc, int ld, int steps, int icon, int room, TreeNode trnode, int cen, SortedList<int, List<int>> notUsed, SortedList<int, List<int>> noOutputs, Dictionary<be.cyladex.nbtbase.classes.TTAdres, TreeNode> cachedNodes)
    {
      #region Repeat search terms check

      // steps is 0 only on the outermost call, so the visited-address record is reset once per
      // search and the root label is built from the start node and its parent; trnode.Parent must
      // not be null at that point.
      if (steps == 0)
      {
        mZoekFuncties.Clear();
        mMainNodeText = trnode.Parent.Text + ", " + trnode.Text;
      }

      // Packs function and load into one key; for example fnc 2 and ld 5 give 2 * 65535 + 5 =
      // 131075. The third array slot counts repeat visits: it stays 0 after the first visit,
      // becomes 1 on the second, and so on.
      int searchterm = fnc * 65535 + ld;
      if (!mZoekFuncties.ContainsKey(searchterm))
        mZoekFuncties.Add((fnc * 65535 + ld), new int[] { fnc, ld, 0 });
      else
        mZoekFuncties[searchterm][2]++;

      #endregion Repeat search terms check

      #region STEPS COUNTING

      // steps now holds this call's depth, and this value is passed to every recursive call below,
      // so each level of the tree adds one.
      steps++;
      //error if overflow step
      if (steps > 20)
      {
        // Past depth 20 the search keeps going, but it sets the overflow flag, colours the current
        // node red and scrolls it into view.
        mOverFlowError = true;
        #region Overflow detres to long so we have to quit
        // Past depth 30 the call returns before adding any children, which ends this branch.
        // mSearchError toggles: when it is clear, the call sets it and shows the report; when it
        // is set, the call clears it and returns without a message, so consecutive deep hits
        // alternate between reporting and silence.
        if (steps > 30)
        {
          if (mSearchError)
          {
            mSearchError = false;
            return;
          }
          else
          {
            mSearchError = true;

            be.cyladex.nbtbase.classes.ShortNames namesList = new be.cyladex.nbtbase.classes.ShortNames();
            string repText = mMainNodeText + "\n";
            // Only addresses with a repeat count above 0 are listed, which are the ones visited
            // more than once during this search. Each one is formatted by MakeString with its
            // short function name and the current central.
            for (int i = 0; i < mZoekFuncties.Count; i++)
            {
              int[] items = mZoekFuncties.Values[i];

              if (items[2] > 0)
              {
                repText += WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(items[0], items[1], namesList.FncShort[items[0]], cen);
                repText += "\n";
              }
            }
            MessageBox.Show(RsmText.GetString("msbText1") + "\n" + RsmText.GetString("msbText23") + " \n\n" + repText, "CYLADEX " + RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return;
          }
        }
        #endregion Overflow detres to long so we have to quit

        trnode.ForeColor = Color.Red;
        trnode.EnsureVisible();
      }

      #endregion STEPS COUNTING

      #region motorGroups

      // Selects the motor groups that hold the searched address in one of their function sets,
      // with exactly this central, and that pass the predicate.
      IEnumerable<be.cyladex.nbtfile.doip.groups.TTMotorGroup> doipGroupMot = ((be.cyladex.nbtbase.classes.TTSortedList<int, be.cyladex.nbtfile.doip.groups.TTMotorGroup>)WorkspaceContext.Current.DoipTableManager.DoipTable.motorGroups).Values
              .Where(x => x.GetAllFunctionSets().Any(y => y.Load == ld && y.mFnc == fnc && y.Centrale == cen && searchCriteria(y)));

      foreach (be.cyladex.nbtfile.doip.groups.TTMotorGroup mot in doipGroupMot)
      {
        // A motor group's hash code serves as its key in several places here: it is removed from
        // noOutputs[40], stored in the Tag and passed as the load to the recursive search.
        noOutputs[40].Remove(mot.GetHashCode());
        // Image index 2 is used for both the normal and the selected image of function nodes. The
        // Tag pair {function type, key} identifies the entry that stands behind the node.
        TreeNode nodemot = new TreeNode(ShortNames.FncShort[40] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(40, mot.Load, mot.Centrale), 2, 2);
        nodemot.Tag = new int[] { 40, mot.GetHashCode() };
        trnode.Nodes.Add(nodemot);
        ZoekFunctie(40, mot.GetHashCode(), steps, mot.Icon, mot.Room, nodemot, mot.Centrale, notUsed, noOutputs, cachedNodes);
        // This check runs after the recursion, so the group is recorded as not used only when the
        // recursive search added nothing under its node.
        if (nodemot.Nodes.Count == 0)
          AddToNotUsed(40, mot.Load, notUsed);
      }

      #endregion motorGroups

      #region TCDimmerGroup

      // TC dimmer groups follow the motor group pattern with type 42. Here the recursive search
      // takes the group's Load, while noOutputs, the Tag and AddToNotUsed use its hash code.
      IEnumerable<be.cyladex.nbtfile.doip.groups.TTTCDimmerGroup> doipGroupDimm = ((be.cyladex.nbtbase.classes.TTSortedList<int, be.cyladex.nbtfile.doip.groups.TTTCDimmerGroup>)WorkspaceContext.Current.DoipTableManager.DoipTable.twGroups).Values
              .Where(x => x.GetAllFunctionSets().Any(y => y.Load == ld && y.mFnc == fnc && y.Centrale == cen && searchCriteria(y)));

      foreach (be.cyladex.nbtfile.doip.groups.TTTCDimmerGroup dim in doipGroupDimm)
      {
        noOutputs[42].Remove(dim.GetHashCode());
        TreeNode nodedim = new TreeNode(ShortNames.FncShort[42] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(42, dim.Load, dim.Centrale), 2, 2);
        nodedim.Tag = new int[] { 42, dim.GetHashCode() };
        trnode.Nodes.Add(nodedim);
        ZoekFunctie(42, dim.Load, steps, dim.Icon, dim.Room, nodedim, dim.Centrale, notUsed, noOutputs, cachedNodes);
        if (nodedim.Nodes.Count == 0)
          AddToNotUsed(42, dim.GetHashCode(), notUsed);
      }

      #endregion TCDimmerGroup

      #region rgbDimmerGroup

      // RGB dimmer groups follow the same pattern with type 41, with the same split between Load
      // and hash code.
      IEnumerable<be.cyladex.nbtfile.doip.groups.TTRgbDimmerGroup> doipGroupRgb = ((be.cyladex.nbtbase.classes.TTSortedList<int, be.cyladex.nbtfile.doip.groups.TTRgbDimmerGroup>)WorkspaceContext.Current.DoipTableManager.DoipTable.rgbGroups).Values
              .Where(x => x.GetAllFunctionSets().Any(y => y.Load == ld && y.mFnc == fnc && y.Centrale == cen && searchCriteria(y)));

      foreach (be.cyladex.nbtfile.doip.groups.TTRgbDimmerGroup dim in doipGroupRgb)
      {
        noOutputs[41].Remove(dim.GetHashCode());
        TreeNode nodedim = new TreeNode(ShortNames.FncShort[41] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(41, dim.Load, dim.Centrale), 2, 2);
        nodedim.Tag = new int[] { 41, dim.GetHashCode() };
        trnode.Nodes.Add(nodedim);
        ZoekFunctie(41, dim.Load, steps, dim.Icon, dim.Room, nodedim, dim.Centrale, notUsed, noOutputs, cachedNodes);
        if (nodedim.Nodes.Count == 0)
          AddToNotUsed(41, dim.GetHashCode(), notUsed);
      }

      #endregion rgbDimmerGroup

      #region startstart

      // The global start output is a single function set. When it matches, a leaf node of type 53
      // with key 0 is added and no recursion follows. In this check cen == -1 matches any central.
      if (WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.outpStart.mFnc == fnc && WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.outpStart.Load == ld && (WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.outpStart.Centrale == cen || cen == -1) && searchCriteria(WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.outpStart))
      {
        TreeNode nodestart = new TreeNode(ShortNames.FncShort[53] + " " + RsmText.GetString("START_FNC"));
        nodestart.Tag = new int[] { 53, 0 };
        trnode.Nodes.Add(nodestart);
      }

      #endregion startstart

      #region alarmstart

      // Same check for the service alarm function set, which is tagged 53 with key 1 so it can be
      // told apart from the start node.
      if (WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.service.mAlarm.mFnc == fnc && WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.service.mAlarm.Load == ld && (WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.service.mAlarm.Centrale == cen || cen == -1) && searchCriteria(WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.service.mAlarm))
      {
        TreeNode nodestart = new TreeNode(ShortNames.FncShort[53] + " " + RsmText.GetString("ALARM_FNC"));
        nodestart.Tag = new int[] { 53, 1 };
        trnode.Nodes.Add(nodestart);
      }

      #endregion alarmstart

      #region clocks

      foreach (KeyValuePair<int, be.cyladex.nbtfile.doip.TTClockLine> item in WorkspaceContext.Current.DoipTableManager.DoipTable.clocks)
      {
        // AddresEquals does the address comparison for the clock's output. Clock lines become leaf
        // nodes of type 69 keyed by the clock's key, with image 4, and they cause no recursion and
        // no noOutputs update.
        if (item.Value.mOutput.AddresEquals(cen, fnc, ld) && searchCriteria(item.Value.mOutput))
        {
          TreeNode nodeClock = new TreeNode(ShortNames.FncShort[69] + " " + item.Value.MakeNodeText(WorkspaceContext.Current.DoipTableManager.DoipTable), 4, 4);
          nodeClock.Tag = new int[2] { 69, item.Key };
          trnode.Nodes.Add(nodeClock);
        }
      }

      #endregion clocks

      #region generalmood

      // Each general mood has five extended function sets, indices 0 to 4, and the first match
      // ends the inner loop. Only function and load are compared here, not the central.
      TTDeviceList<int, be.cyladex.nbtfile.doip.TTGeneralMood> generalmoodssorted = WorkspaceContext.Current.DoipTableManager.DoipTable.generalmoods;
      for (int i = 0; i < generalmoodssorted.Count; i++)
      {
        bool found = false;
        for (int ii = 0; ii < 5; ii++)
        {
          if (generalmoodssorted.Values[i].GetExtFncs(ii).mFnc == fnc && generalmoodssorted.Values[i].GetExtFncs(ii).Load == ld && searchCriteria(generalmoodssorted.Values[i].GetExtFncs(ii)))
          {
            found = true;
            break;
          }
        }
        if (found)
        {
          noOutputs[10].Remove(WorkspaceContext.Current.DoipTableManager.DoipTable.generalmoods.Keys[i]);
          TreeNode node = new TreeNode(ShortNames.FncShort[10] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(10, generalmoodssorted.Keys[i], generalmoodssorted.Values[i].Centrale), 2, 2);
          node.Tag = new int[] { 10, generalmoodssorted.Keys[i] };
          trnode.Nodes.Add(node);
          // The recursion for general moods passes the mood's own central, whereas most other
          // sections pass -1.
          ZoekFunctie(10, generalmoodssorted.Keys[i], steps, WorkspaceContext.Current.DoipTableManager.DoipTable.generalmoods.Values[i].Icon, WorkspaceContext.Current.DoipTableManager.DoipTable.generalmoods.Values[i].Room, node, generalmoodssorted.Values[i].Centrale, notUsed, noOutputs, cachedNodes);

          if (node.Nodes.Count == 0)
            AddToNotUsed(10, generalmoodssorted.Keys[i], notUsed);
        }
      }

      #endregion generalmood

      #region localmood

      // The moods in timedlmoods (type 9) are checked across their ten outputs, mOutput[0] to
      // mOutput[9], and the first match ends the inner loop.
      TTDeviceList<int, be.cyladex.nbtfile.doip.TTLocalMood> functiessorted = WorkspaceContext.Current.DoipTableManager.DoipTable.timedlmoods;
      for (int i = 0; i < functiessorted.Count; i++)
      {
        bool found = false;
        for (int j = 0; j < 10; j++)
        {
          if (functiessorted.Values[i].mOutput[j].mFnc == fnc && functiessorted.Values[i].mOutput[j].Load == ld && (functiessorted.Values[i].mOutput[j].Centrale == cen || cen == -1) && searchCriteria(functiessorted.Values[i].mOutput[j]))
          {
            found = true;
            break;
          }
        }
        if (found)
        {
          // FunctionIsParent guards against cycles. When this mood already appears on the path
          // above trnode, it gets an orange leaf node and is not searched again, and noOutputs is
          // left unchanged.
          if (!FunctionIsParent(trnode, 9, functiessorted.Keys[i]))
          {
            noOutputs[9].Remove(WorkspaceContext.Current.DoipTableManager.DoipTable.timedlmoods.Keys[i]);
            TreeNode node = new TreeNode(ShortNames.FncShort[9] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(9, functiessorted.Keys[i], -1), 2, 2);
            node.Tag = new int[] { 9, functiessorted.Keys[i] };
            trnode.Nodes.Add(node);
            ZoekFunctie(9, functiessorted.Keys[i], steps, WorkspaceContext.Current.DoipTableManager.DoipTable.timedlmoods.Values[i].Icon, WorkspaceContext.Current.DoipTableManager.DoipTable.timedlmoods.Values[i].Room, node, -1, notUsed, noOutputs, cachedNodes);
            if (node.Nodes.Count == 0)
              AddToNotUsed(9, functiessorted.Keys[i], notUsed);
          }
          else
          {
            TreeNode node = new TreeNode(ShortNames.FncShort[9] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(9, functiessorted.Keys[i], -1), 2, 2);
            node.ForeColor = Color.Orange;
            node.Tag = new int[] { 9, functiessorted.Keys[i] };
            trnode.Nodes.Add(node);
          }
        }
      }

      #endregion localmood

      #region stepfunctions

      // The same TTLocalMood-typed variable is reused for the step functions (type 118) and then
      // for the local moods list (type 8). Both are checked across the same ten outputs, but
      // without the ancestor check that type 9 uses.
      functiessorted = WorkspaceContext.Current.DoipTableManager.DoipTable.stepfuncties;
      for (int i = 0; i < functiessorted.Count; i++)
      {
        bool found = false;
        for (int j = 0; j < 10; j++)
        {
          if (functiessorted.Values[i].mOutput[j].mFnc == fnc && functiessorted.Values[i].mOutput[j].Load == ld && (functiessorted.Values[i].mOutput[j].Centrale == cen || cen == -1) && searchCriteria(functiessorted.Values[i].mOutput[j]))
          {
            found = true;
            break;
          }
        }
        if (found)
        {
          noOutputs[118].Remove(WorkspaceContext.Current.DoipTableManager.DoipTable.stepfuncties.Keys[i]);
          TreeNode node = new TreeNode(ShortNames.FncShort[118] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(118, functiessorted.Keys[i], -1), 2, 2);
          node.Tag = new int[] { 118, functiessorted.Keys[i] };
          trnode.Nodes.Add(node);
          ZoekFunctie(118, functiessorted.Keys[i], steps, WorkspaceContext.Current.DoipTableManager.DoipTable.stepfuncties.Values[i].Icon, WorkspaceContext.Current.DoipTableManager.DoipTable.stepfuncties.Values[i].Room, node, -1, notUsed, noOutputs, cachedNodes);

          if (node.Nodes.Count == 0)
            AddToNotUsed(118, functiessorted.Keys[i], notUsed);
        }
      }

      // Type 8 entries go the same way as step functions: remove from noOutputs, add the node,
      // recurse with central -1, then record as not used if the node gets no children.
      functiessorted = WorkspaceContext.Current.DoipTableManager.DoipTable.localmoods;
      for (int i = 0; i < functiessorted.Count; i++)
      {
        bool found = false;
        for (int j = 0; j < 10; j++)
        {
          if (functiessorted.Values[i].mOutput[j].mFnc == fnc && functiessorted.Values[i].mOutput[j].Load == ld && (functiessorted.Values[i].mOutput[j].Centrale == cen || cen == -1) && searchCriteria(functiessorted.Values[i].mOutput[j]))
          {
            found = true;
            break;
          }
        }
        if (found)
        {
          noOutputs[8].Remove(WorkspaceContext.Current.DoipTableManager.DoipTable.localmoods.Keys[i]);
          TreeNode node = new TreeNode(ShortNames.FncShort[8] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(8, functiessorted.Keys[i], -1), 2, 2);
          node.Tag = new int[] { 8, functiessorted.Keys[i] };
          trnode.Nodes.Add(node);
          ZoekFunctie(8, functiessorted.Keys[i], steps, WorkspaceContext.Current.DoipTableManager.DoipTable.localmoods.Values[i].Icon, WorkspaceContext.Current.DoipTableManager.DoipTable.localmoods.Values[i].Room, node, -1, notUsed, noOutputs, cachedNodes);

          if (node.Nodes.Count == 0)
            AddToNotUsed(8, functiessorted.Keys[i], notUsed);
        }
      }

      #endregion stepfunctions

      #region rgbDimmer

      TTDeviceList<int, be.cyladex.nbtfile.doip.TTRGBDimmerBase> valuesRgbDimmer = WorkspaceContext.Current.DoipTableManager.DoipTable.rgbDimmers;
      foreach (KeyValuePair<int, be.cyladex.nbtfile.doip.TTRGBDimmerBase> keyValue in valuesRgbDimmer)
      {
        // RGB dimmers are matched only when the searched function is 2; for any other function the
        // loop still runs but adds nothing.
        if (fnc == 2)
        {
          bool isValid = false;
          isValid = keyValue.Value.GetAllFunctionSets().Any(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld && searchCriteria(x));
          if (isValid)
          {
            noOutputs[217].Remove(keyValue.Key);
            // RGB dimmer nodes are labelled through GetDisplayString from the dimmer's central and
            // load. The recursive search is keyed on its Load, while noOutputs, the Tag and
            // AddToNotUsed use the dictionary key.
            TreeNode node = new TreeNode(ShortNames.FncShort[217] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString(keyValue.Value.Centrale, 217, keyValue.Value.Load), 2, 2);
            node.Tag = new int[] { 217, keyValue.Key };
            trnode.Nodes.Add(node);
            ZoekFunctie(217, keyValue.Value.Load, steps, keyValue.Value.Icon, keyValue.Value.Room, node, -1, notUsed, noOutputs, cachedNodes);
            if (node.Nodes.Count == 0)
              AddToNotUsed(217, keyValue.Key, notUsed);
          }
        }
      }

      #endregion rgbDimmer

      #region tcDimmer

      // TC dimmers mirror the RGB dimmer section with type 220 and also match only when the
      // function is 2.
      TTDeviceList<int, be.cyladex.nbtfile.doip.TTCDimmerBase> dictCdimMood = WorkspaceContext.Current.DoipTableManager.DoipTable.tcDimmers;
      foreach (KeyValuePair<int, be.cyladex.nbtfile.doip.TTCDimmerBase> keyValue in dictCdimMood)
      {
        if (fnc == 2)
        {
          bool isValid = false;
          isValid = keyValue.Value.GetAllFunctionSets().Any(x => x.mFnc == fnc && x.Centrale == cen && x.Load == ld && searchCriteria(x));
          if (isValid)
          {
            noOutputs[220].Remove(keyValue.Key);
            TreeNode node = new TreeNode(ShortNames.FncShort[220] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString(keyValue.Value.Centrale, 220, keyValue.Value.Load), 2, 2);
            node.Tag = new int[] { 220, keyValue.Key };
            trnode.Nodes.Add(node);
            ZoekFunctie(220, keyValue.Value.Load, steps, keyValue.Value.Icon, keyValue.Value.Room, node, -1, notUsed, noOutputs, cachedNodes);
            if (node.Nodes.Count == 0)
              AddToNotUsed(220, keyValue.Key, notUsed);
          }
        }
      }

      #endregion tcDimmer

      #region clcfn

      TTDeviceList<int, be.cyladex.nbtfile.doip.TTCLCFunction> clcfunctiessorted = WorkspaceContext.Current.DoipTableManager.DoipTable.clcFunctions;
      foreach (KeyValuePair<int, be.cyladex.nbtfile.doip.TTCLCFunction> item in clcfunctiessorted)
      {
        bool found = false;
        // When the searched function is 20, ld is a key into Sensors, and the CLC functions are
        // searched for that sensor's own central and load instead of cen and ld. Otherwise cen and
        // ld are narrowed to byte and short for the comparison.
        byte centralToSearch = (byte)cen;
        short loadToSearch = (short)ld;
        if (fnc == 20)
        {
          be.cyladex.nbtfile.doip.TTSensor x = WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors[ld];
          centralToSearch = x.Centrale;
          loadToSearch = x.Load;
        }

        found = item.Value.GetAllFunctionSets().Any(x => x.mFnc == fnc && x.Centrale == centralToSearch && x.Load == loadToSearch && searchCriteria(x));
        if (found)
        {
          // CLC matches (type 25) get a node and a recursive search, but they neither update
          // noOutputs nor call AddToNotUsed.
          TreeNode node = new TreeNode(ShortNames.FncShort[25] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString(item.Value.Centrale, 25, item.Value.Load), 2, 2);
          node.Tag = new int[] { 25, item.Key };
          trnode.Nodes.Add(node);
          ZoekFunctie(25, item.Value.Load, steps, item.Value.Icon, item.Value.Room, node, -1, notUsed, noOutputs, cachedNodes);
        }
      }

      #endregion clcfn

      #region daylightcurves

      // Selects the daylight curves whose function sets hold the searched address with exactly
      // this central and pass the predicate.
      IEnumerable<be.cyladex.nbtfile.doip.TTDaylightSinusCurveFunction> daylightcurves = ((be.cyladex.nbtbase.classes.TTSortedList<int, be.cyladex.nbtfile.doip.TTDaylightSinusCurveFunction>)WorkspaceContext.Current.DoipTableManager.DoipTable.daylightCurves).Values
            .Where(x => x.GetAllFunctionSets().Any(y => y.Load == ld && y.mFnc == fnc && y.Centrale == cen && searchCriteria(y)));

      foreach (be.cyladex.nbtfile.doip.TTDaylightSinusCurveFunction curvs in daylightcurves)
      {
        TreeNode node = new TreeNode(ShortNames.FncShort[26] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString(curvs.Centrale, 26, curvs.Load), 2, 2);
        node.Tag = new int[] { 26, curvs.Load };
        trnode.Nodes.Add(node);

        // This search does not recurse on the curve's own address. It reruns for the same fnc and
        // ld with a predicate that keeps only function sets whose daylight curve address equals
        // this curve's (Centrale, Fnc, Load), with central -1 and depth unchanged. The curve node
        // keeps curvs.Load as its Tag key.
        ZoekFunctie(delegate (be.cyladex.nbtbase.classes.TTFncSet x) { return x.getDayLightCurveAdress() != null && x.getDayLightCurveAdress() == new be.cyladex.nbtbase.classes.TTAdres(curvs.Centrale, curvs.Fnc, curvs.Load); }, fnc, ld, steps, 0, node, -1, notUsed, noOutputs, cachedNodes);
      }

      #endregion daylightcurves

      #region fans

      TTDeviceList<int, be.cyladex.nbtfile.doip.TTFanFnc> fanfuncsorted = WorkspaceContext.Current.DoipTableManager.DoipTable.fanfncs;
      for (int i = 0; i < fanfuncsorted.Count; i++)
      {
        // A fan function matches on either its light output or its fan output; either one is
        // enough.
        if (((fanfuncsorted.Values[i].mOutplight.mFnc == fnc && fanfuncsorted.Values[i].mOutplight.Load == ld && (fanfuncsorted.Values[i].mOutplight.Centrale == cen || cen == -1) && searchCriteria(fanfuncsorted.Values[i].mOutplight))
         || (fanfuncsorted.Values[i].mOutpfan.mFnc == fnc && fanfuncsorted.Values[i].mOutpfan.Load == ld && (fanfuncsorted.Values[i].mOutpfan.Centrale == cen || cen == -1) && searchCriteria(fanfuncsorted.Values[i].mOutpfan))))
        {
          noOutputs[7].Remove(WorkspaceContext.Current.DoipTableManager.DoipTable.fanfncs.Keys[i]);
          TreeNode node = new TreeNode(ShortNames.FncShort[7] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(7, fanfuncsorted.Keys[i], -1), 2, 2);
          node.Tag = new int[] { 7, fanfuncsorted.Keys[i] };
          trnode.Nodes.Add(node);
          // Fans, if-else, process, timed, motion-detector and trans functions recurse through the
          // ZoekFunctie overload that takes no icon and no room.
          ZoekFunctie(7, fanfuncsorted.Keys[i], steps, node, -1, notUsed, noOutputs, cachedNodes);
          if (node.Nodes.Count == 0)
            AddToNotUsed(7, fanfuncsorted.Keys[i], notUsed);
        }
      }

      #endregion fans

      #region ifelse

      TTDeviceList<int, be.cyladex.nbtfile.doip.TTIfElseFnc> ifelsefuncsorted = WorkspaceContext.Current.DoipTableManager.DoipTable.ifelsefncs;
      for (int i = 0; i < ifelsefuncsorted.Count; i++)
      {
        // An if-else function matches on its condition, its false branch or its true branch.
        if ((ifelsefuncsorted.Values[i].mCondition.mFnc == fnc && ifelsefuncsorted.Values[i].mCondition.Load == ld && (ifelsefuncsorted.Values[i].mCondition.Centrale == cen || cen == -1) && searchCriteria(ifelsefuncsorted.Values[i].mCondition)
         || (ifelsefuncsorted.Values[i].mConfalse.mFnc == fnc && ifelsefuncsorted.Values[i].mConfalse.Load == ld && (ifelsefuncsorted.Values[i].mConfalse.Centrale == cen || cen == -1) && searchCriteria(ifelsefuncsorted.Values[i].mConfalse))
          || (ifelsefuncsorted.Values[i].mContrue.mFnc == fnc && ifelsefuncsorted.Values[i].mContrue.Load == ld && (ifelsefuncsorted.Values[i].mContrue.Centrale == cen || cen == -1) && searchCriteria(ifelsefuncsorted.Values[i].mContrue))))
        {
          noOutputs[4].Remove(WorkspaceContext.Current.DoipTableManager.DoipTable.ifelsefncs.Keys[i]);
          TreeNode node = new TreeNode(ShortNames.FncShort[4] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(4, ifelsefuncsorted.Keys[i], -1), 2, 2);
          node.Tag = new int[] { 4, ifelsefuncsorted.Keys[i] };
          trnode.Nodes.Add(node);
          ZoekFunctie(4, ifelsefuncsorted.Keys[i], steps, node, -1, notUsed, noOutputs, cachedNodes);
          if (node.Nodes.Count == 0)
            AddToNotUsed(4, ifelsefuncsorted.Keys[i], notUsed);
        }
      }

      #endregion ifelse

      #region procesfcn

      TTDeviceList<int, be.cyladex.nbtfile.doip.TTProcesFnc> ProcesFnctiessorted = WorkspaceContext.Current.DoipTableManager.DoipTable.procesfncs;
      for (int i = 0; i < ProcesFnctiessorted.Count; i++)
      {
        bool Chk = false;
        bool outp = false;
        // mChk is tested first, so an entry that matches on both its check and its output is
        // treated as a check match.
        if (ProcesFnctiessorted.Values[i].mChk.mFnc == fnc && ProcesFnctiessorted.Values[i].mChk.Load == ld && (ProcesFnctiessorted.Values[i].mChk.Centrale == cen || cen == -1) && searchCriteria(ProcesFnctiessorted.Values[i].mChk))
          Chk = true;
        else
          if (ProcesFnctiessorted.Values[i].mOutp.mFnc == fnc && ProcesFnctiessorted.Values[i].mOutp.Load == ld && (ProcesFnctiessorted.Values[i].mOutp.Centrale == cen || cen == -1) && searchCriteria(ProcesFnctiessorted.Values[i].mOutp))
          outp = true;

        if (Chk || outp)
        {
          // FunctionIsParent cuts the search short only for output matches. An entry that is
          // already above in the tree and matched through its output gets an orange leaf, while a
          // check match is always added and searched again.
          if (!Chk && FunctionIsParent(trnode, 3, ProcesFnctiessorted.Keys[i]))
          {
            TreeNode node = new TreeNode(ShortNames.FncShort[3] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(3, ProcesFnctiessorted.Keys[i], -1), 2, 2);
            node.ForeColor = System.Drawing.Color.Orange;
            node.Tag = new int[] { 3, ProcesFnctiessorted.Keys[i] };
            trnode.Nodes.Add(node);
          }
          else
          {
            noOutputs[3].Remove(WorkspaceContext.Current.DoipTableManager.DoipTable.procesfncs.Keys[i]);
            TreeNode node = new TreeNode(ShortNames.FncShort[3] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(3, ProcesFnctiessorted.Keys[i], -1), 2, 2);
            node.Tag = new int[] { 3, ProcesFnctiessorted.Keys[i] };
            trnode.Nodes.Add(node);
            ZoekFunctie(3, ProcesFnctiessorted.Keys[i], steps, node, -1, notUsed, noOutputs, cachedNodes);

            if (node.Nodes.Count == 0)
              AddToNotUsed(3, ProcesFnctiessorted.Keys[i], notUsed);
          }
        }
      }

      #endregion procesfcn

      #region timedfncs

      TTDeviceList<int, be.cyladex.nbtfile.doip.TTTimedFnc> TimedFnctiessorted = WorkspaceContext.Current.DoipTableManager.DoipTable.timedfncs;
      for (int i = 0; i < TimedFnctiessorted.Count; i++)
      {
        // A timed function has a single output, and only that output is compared.
        if (TimedFnctiessorted.Values[i].mOutput.mFnc == fnc && TimedFnctiessorted.Values[i].mOutput.Load == ld && (TimedFnctiessorted.Values[i].mOutput.Centrale == cen || cen == -1) && searchCriteria(TimedFnctiessorted.Values[i].mOutput))
        {
          noOutputs[5].Remove(WorkspaceContext.Current.DoipTableManager.DoipTable.timedfncs.Keys[i]);
          TreeNode node = new TreeNode(ShortNames.FncShort[5] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(5, TimedFnctiessorted.Keys[i], -1), 2, 2);
          node.Tag = new int[] { 5, TimedFnctiessorted.Keys[i] };
          trnode.Nodes.Add(node);
          ZoekFunctie(5, TimedFnctiessorted.Keys[i], steps, node, -1, notUsed, noOutputs, cachedNodes);

          if (node.Nodes.Count == 0)
            AddToNotUsed(5, TimedFnctiessorted.Keys[i], notUsed);
        }
      }

      #endregion timedfncs

      #region motiondetector

      foreach (KeyValuePair<int, be.cyladex.nbtfile.doip.TTMotionDetector> item in WorkspaceContext.Current.DoipTableManager.DoipTable.motionDetectors)
      {
        // A motion detector matches on its output, its light condition or its extra condition.
        // Because && binds tighter than ||, each of the three lines is one complete test.
        if (item.Value.Output.mFnc == fnc && item.Value.Output.Load == ld && (item.Value.Output.Centrale == cen || cen == -1) && searchCriteria(item.Value.Output) ||
             item.Value.LightCondition.mFnc == fnc && item.Value.LightCondition.Load == ld && (item.Value.LightCondition.Centrale == cen || cen == -1) && searchCriteria(item.Value.LightCondition) ||
              item.Value.ExtraCondition.mFnc == fnc && item.Value.ExtraCondition.Load == ld && (item.Value.ExtraCondition.Centrale == cen || cen == -1) && searchCriteria(item.Value.ExtraCondition))
        {
          noOutputs[12].Remove(item.Key);
          TreeNode node = new TreeNode(ShortNames.FncShort[12] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(12, item.Key, -1), 2, 2);
          node.Tag = new int[] { 12, item.Key };
          trnode.Nodes.Add(node);
          ZoekFunctie(12, item.Key, steps, node, -1, notUsed, noOutputs, cachedNodes);
          if (node.Nodes.Count == 0)
            AddToNotUsed(12, item.Key, notUsed);
        }
      }

      #endregion motiondetector

      #region transcalclocks

      // Trans functions (type 11) are matched on their single output and handled like timed
      // functions.
      TTDeviceList<int, be.cyladex.nbtfile.doip.TTTransFnc> transfcsorted = WorkspaceContext.Current.DoipTableManager.DoipTable.transfncs;
      for (int i = 0; i < transfcsorted.Count; i++)
      {
        if (transfcsorted.Values[i].mOutput.mFnc == fnc && transfcsorted.Values[i].mOutput.Load == ld && (transfcsorted.Values[i].mOutput.Centrale == cen || cen == -1) && searchCriteria(transfcsorted.Values[i].mOutput))
        {
          noOutputs[11].Remove(WorkspaceContext.Current.DoipTableManager.DoipTable.transfncs.Keys[i]);
          TreeNode node = new TreeNode(ShortNames.FncShort[11] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(11, transfcsorted.Keys[i], -1), 2, 2);
          node.Tag = new int[] { 11, transfcsorted.Keys[i] };
          trnode.Nodes.Add(node);
          ZoekFunctie(11, transfcsorted.Keys[i], steps, node, -1, notUsed, noOutputs, cachedNodes);
          if (node.Nodes.Count == 0)
            AddToNotUsed(11, transfcsorted.Keys[i], notUsed);
        }
      }

      #endregion transcalclocks

      #region interfaces

      be.cyladex.nbtbase.classes.TTSortedList<int, be.cyladex.nbtfile.doip.InputInterface> interfacesdictionary = WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces;
      for (int i = 0; i < interfacesdictionary.Count; i++)
      {
        be.cyladex.nbtfile.doip.InputInterface intface = interfacesdictionary.Values[i];
        // Every button of every input interface is tested on four function sets: short, long,
        // extra short and extra long. Null buttons are skipped.
        for (int ii = 0; ii < intface.GetButtonCount(); ii++)
        {
          be.cyladex.nbtfile.doip.TTButton knop = intface.GetButtonAtIndex(ii);
          if (knop != null)
            if (knop.getSFncSet().mFnc == fnc && knop.getSFncSet().Load == ld && (knop.getSFncSet().Centrale == cen || cen == -1) && searchCriteria(knop.getSFncSet()) ||
                knop.getLFncSet().mFnc == fnc && knop.getLFncSet().Load == ld && (knop.getLFncSet().Centrale == cen || cen == -1) && searchCriteria(knop.getLFncSet()) ||
                knop.ExtraShort.mFnc == fnc && knop.ExtraShort.Load == ld && (knop.ExtraShort.Centrale == cen || cen == -1) && searchCriteria(knop.ExtraShort) ||
                knop.ExtraLong.mFnc == fnc && knop.ExtraLong.Load == ld && (knop.ExtraLong.Centrale == cen || cen == -1) && searchCriteria(knop.ExtraLong))
            {
              // GetText(i, ii) supplies the button label, which is appended to the interface's
              // MakeString text.
              string knopnaam = GetText(i, ii);
              TreeNode node = new TreeNode(ShortNames.FncShort[100] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(100, interfacesdictionary.Keys[i], interfacesdictionary.Values[i].Address.CentralUnit) + knopnaam, 1, 1);
              // Button nodes carry three values: type 100, the interface's InpStart plus the
              // button index, and the interface's central unit. They are leaves, with no
              // recursion, no noOutputs change and no AddToNotUsed.
              node.Tag = new int[] { 100, intface.InpStart + ii, intface.Address.CentralUnit };
              trnode.Nodes.Add(node);
            }
        }
        // For function 20 an interface is listed once when its Sensors map contains ld, and once
        // more when its sensor zone equals ld. Only the zone node gets a Tag, holding the
        // interface key times 8.
        if (fnc == 20)
        {
          if (intface.Sensors.ContainsKey(ld))
          {
            string sensnaam = GetText(i, 254);
            TreeNode node = new TreeNode(ShortNames.FncShort[100] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(100, interfacesdictionary.Keys[i], interfacesdictionary.Values[i].Address.CentralUnit) + sensnaam, 1, 1);
            trnode.Nodes.Add(node);
          }
          if (interfacesdictionary.Values[i].mSensorzone == ld)
          {
            string zonenaam = GetText(i, 253);
            TreeNode node = new TreeNode(ShortNames.FncShort[100] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(100, interfacesdictionary.Keys[i], interfacesdictionary.Values[i].Address.CentralUnit) + zonenaam, 1, 1);
            node.Tag = new int[] { 100, interfacesdictionary.Keys[i] * 8 };
            trnode.Nodes.Add(node);
          }
        }

        // Function 31 applies the same two checks to audio zones through mAudZones and mAudiozone;
        // again only the second node gets a Tag.
        if (fnc == 31)
        {
          if (intface.mAudZones.ContainsKey(ld))
          {
            string zonenaam = GetText(i, 254);
            TreeNode node = new TreeNode(ShortNames.FncShort[100] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(100, interfacesdictionary.Keys[i], interfacesdictionary.Values[i].Address.CentralUnit) + zonenaam, 1, 1);
            trnode.Nodes.Add(node);
          }
          if (interfacesdictionary.Values[i].mAudiozone == ld)
          {
            string zonenaam = GetText(i, 255);
            TreeNode node = new TreeNode(ShortNames.FncShort[100] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(100, interfacesdictionary.Keys[i], interfacesdictionary.Values[i].Address.CentralUnit) + zonenaam, 1, 1);
            node.Tag = new int[] { 100, interfacesdictionary.Keys[i] * 8 };
            trnode.Nodes.Add(node);
          }
        }
        // For function 217 an interface is listed when its RGB zone equals ld.
        if (fnc == 217)
          if (interfacesdictionary.Values[i].mRgbZone == ld)
          {
            string zonenaam = GetText(i, 252);
            TreeNode node = new TreeNode(ShortNames.FncShort[100] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(100, interfacesdictionary.Keys[i], interfacesdictionary.Values[i].Address.CentralUnit) + zonenaam, 1, 1);
            node.Tag = new int[] { 100, interfacesdictionary.Keys[i] * 8 };
            trnode.Nodes.Add(node);
          }
      }

      #endregion interfaces

      #region rooms

      // Rooms are searched only for functions 20 and 31. For 31 a room matches on its audio zone
      // and becomes a type 101 node keyed by the room key.
      if (fnc == 20 || fnc == 31)
        for (int i = 0; i < WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.Count; i++)
        {
          if (fnc == 31)
            if (WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.Values[i].GetAudioZone() == ld)
            {
              string zonenaam = GetText(i, 255);
              TreeNode node = new TreeNode(ShortNames.FncShort[101] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(101, WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.Keys[i], -1) + zonenaam, 1, 1);
              node.Tag = new int[] { 101, WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.Keys[i] };
              trnode.Nodes.Add(node);
            }
          // For function 20 each of a room's five sensor zone slots is tested separately, so a
          // room with ld in several slots gets one node per slot. GetText is called here with the
          // room's index i.
          if (fnc == 20)
            for (int iii = 0; iii < 5; iii++)
              if (WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.Values[i].GetSensorZone(iii) == ld)
              {
                string zonenaam = GetText(i, 253);
                TreeNode node = new TreeNode(ShortNames.FncShort[101] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(101, WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.Keys[i], -1) + zonenaam, 1, 1);
                node.Tag = new int[] { 101, WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.Keys[i] };
                trnode.Nodes.Add(node);
              }
        }

      #endregion rooms
    }
    #endregion fncsearch
  }
}
