/*
 * Builds tree views of where one function address (function type, load, centrale) is referenced in
 * the device table held by WorkspaceContext.Current.DoipTableManager.DoipTable, and of which
 * functions are left unreferenced. Each finder walks one kind of collection (searchable functions,
 * user groups, motors, multi-speed fans, touch screens and GUIs) and adds a child TreeNode for
 * every match. Most finders then recurse through ZoekFunctie from the new node. Three collections
 * are threaded through every call and shared by all finders: noOutputs, cachedNodes, and notUsed.
 * FillNoOutpustList seeds noOutputs with every key, finders remove keys they meet, and
 * AddToNotUsed records hits whose recursion found nothing. AddFncToNotUsedNode later renders a
 * function type and its loads as grouped nodes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using be.cyladex.guitable.guitable;
using be.cyladex.irtable;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.groups;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.nbtfile.users;
using Renci.SshNet;
using Directory = System.IO.Directory;
using File = System.IO.File;
using Clipboard = System.Windows.Forms.Clipboard;
using Timer = System.Timers.Timer;
using System.Device.Location;

namespace be.cyladex.prosoft.forms
{
    public partial class FormMain : Form, INotifyPropertyChanged
    {
        /// <summary>
        /// Fetches all functions of one type with GetFunctionList and tests each for a reference to
        /// (cen, fnc, ld). For each hit it removes the hit from noOutputs, adds a tagged node, and
        /// recurses from the hit's own type and key. The hit goes into notUsed when that recursion
        /// adds no children.
        /// </summary>
        private void ZoekFunctieInISearchables(Functions searchableType, int fnc, int ld, int steps,
            TreeNode treenode,
            int cen, SortedList<int, List<int>> notUsed, SortedList<int, List<int>> noOutputs,
            Dictionary<TTAdres, TreeNode> cachedNodes)
        {
            var searchables = WorkspaceContext.Current.DoipTableManager.DoipTable.GetFunctionList((byte) searchableType);
            foreach (var kvSearchable in searchables)
            {
                // An exception for one entry skips only that entry. Any node already added for it
                // stays in the tree, and the loop continues with the next entry.
                try
                {
                    if (kvSearchable.Value.SearchDeviceInFunctionSets(cen, fnc, ld))
                    {
                        // The SortedList indexer throws KeyNotFoundException when the type has no
                        // list, so noOutputs must already hold a list for every type that can
                        // match. List.Remove just returns false for a key already removed.
                        noOutputs[kvSearchable.Value.Fnc].Remove(kvSearchable.Key);
                        var trnode = new TreeNode(
                            ShortNames.FncShort[(int) kvSearchable.Value.Fnc] + " " +
                            WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString(kvSearchable.Value));
                        trnode.ImageIndex = 2;
                        trnode.SelectedImageIndex = 2;
                        // The Tag layout {function type, key} is the same for every tagged node in
                        // this file.
                        trnode.Tag = new int[] {(int) searchableType, kvSearchable.Key};
                        treenode.Nodes.Add(trnode);

                        // Entries that are not TTScreenDevice recurse with icon 0 and room 0.
                        int icon = 0, room = 0;
                        if (kvSearchable.Value is TTScreenDevice)
                        {
                            icon = ((TTScreenDevice) kvSearchable.Value).Icon;
                            room = ((TTScreenDevice) kvSearchable.Value).Room;
                        }

                        // The centrale is passed as -1. In the matchers of this file (GUI buttons,
                        // SearchInServus), a centrale of -1 matches any centrale.
                        ZoekFunctie((int) searchableType, kvSearchable.Key,
                            steps, icon, room, trnode, -1, notUsed, noOutputs, cachedNodes);
                        // For example, a hit of type 7 with key 5 whose recursion added no nodes
                        // leaves 5 in notUsed[7].
                        if (trnode.Nodes.Count == 0)
                            AddToNotUsed((int) searchableType, kvSearchable.Key, notUsed);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Asks the users collection for every group that references the address and adds one leaf
        /// per group labelled with its Name. These nodes get no Tag and no recursion, so they end
        /// the branch.
        /// </summary>
        private void ZoekFunctieInUsersAndGroups(int fnc, int ld, int steps,
            int icon, int room, TreeNode trnode,
            int cen, SortedList<int, List<int>> notUsed, SortedList<int, List<int>> noOutputs)
        {
            var users2 = WorkspaceContext.Current.DoipTableManager.DoipTable.users.SearchDeviceInFunctionSets(cen, fnc, ld);
            foreach (UserGroupBase ug in users2)
            {
                TreeNode trnode2 = new TreeNode("CARDSOFT: " + ug.Name);
                trnode2.ImageIndex = 2;
                trnode2.SelectedImageIndex = 2;
                trnode.Nodes.Add(trnode2);
            }
        }

        /// <summary>
        /// Works in two passes. Motor functions in motorfncs are handled like searchables:
        /// noOutputs removal, a tagged node, recursion, sun and wind nodes, and the notUsed check.
        /// Motors that hang off output interfaces only get untagged leaf nodes.
        /// </summary>
        private void ZoekFunctieInMotors(int fnc, int ld, int steps,
            int icon, int room, TreeNode trnode,
            int cen, SortedList<int, List<int>> notUsed, SortedList<int, List<int>> noOutputs,
            Dictionary<TTAdres, TreeNode> cachedNodes)
        {
            TTDeviceList<int, TTMotorFnc> motors =
                WorkspaceContext.Current.DoipTableManager.DoipTable.motorfncs;
            // Indexing by jj keeps Keys[jj] and Values[jj] paired to the same entry.
            for (int jj = 0; jj < motors.Count; jj++)
            {
                if (motors.Values[jj].SearchDeviceInFunctionSets(cen, fnc, ld))
                {
                    // Reads the key from motorfncs again. That is the same list as motors, so it
                    // equals motors.Keys[jj].
                    noOutputs[(int) Functions.Motor].Remove(
                        WorkspaceContext.Current.DoipTableManager.DoipTable.motorfncs.Keys[jj]);
                    TreeNode trnodeMotor = new TreeNode(ShortNames.FncShort[(int) Functions.Motor] + " " +
                                                        WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(
                                                            (int) Functions.Motor, motors.Keys[jj],
                                                            motors.Values[jj].Centrale));
                    trnodeMotor.ImageIndex = 2;
                    trnodeMotor.SelectedImageIndex = 2;
                    trnodeMotor.Tag = new int[] {(int) Functions.Motor, motors.Keys[jj]};
                    trnode.Nodes.Add(trnodeMotor);
                    // Only the low 16 bits of the key go into the recursion, while the Tag and the
                    // notUsed entry keep the full key. For example, key 0x00030012 recurses as
                    // 0x0012. The motor's own Centrale is passed here, not -1.
                    ZoekFunctie((int) Functions.Motor, motors.Keys[jj] & 0xFFFF,
                        steps, motors.Values[jj].Icon, motors.Values[jj].Room, trnodeMotor, motors.Values[jj].Centrale,
                        notUsed, noOutputs, cachedNodes);
                    // Sun and wind nodes are added before the child count check. A motor that has
                    // a sun or wind function is therefore never put in notUsed, even when the
                    // recursion found nothing.
                    AddSunAndWindNode(motors.Values[jj], trnodeMotor, notUsed, noOutputs);
                    if (trnodeMotor.Nodes.Count == 0) AddToNotUsed((int) Functions.Motor, motors.Keys[jj], notUsed);
                }
            }

            // Matches in this second pass touch neither noOutputs nor notUsed.
            foreach (OutputInterface outputInterface in WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces.Values)
            {
                foreach (TTMotor motor in outputInterface.mMotors.Values)
                {
                    if (motor.SearchDeviceInFunctionSets(cen, fnc, ld))
                    {
                        TreeNode trnodemotor =
                            new TreeNode(
                                WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString(motor, true, true));
                        trnodemotor.ImageIndex = 2;
                        trnodemotor.SelectedImageIndex = 2;
                        trnode.Nodes.Add(trnodemotor);
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the motor's sun and wind function-set addresses to devices. Each device found
        /// gets a leaf tagged {Fnc, Load}. A null from GetDevice means no node is added for that
        /// side.
        /// </summary>
        private void AddSunAndWindNode(TTMotorBase motor, TreeNode trnode,
            SortedList<int, List<int>> notUsed, SortedList<int, List<int>> noOutputs)
        {
            TTDevice sunFunction = WorkspaceContext.Current.DoipTableManager.DoipTable.GetDevice(motor.FunctionSetSun.GetTTAdres());
            if (sunFunction != null)
            {
                TreeNode trnodeMotor = new TreeNode("SUN:  " + WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString(sunFunction, true, true));
                trnodeMotor.ImageIndex = 2;
                trnodeMotor.SelectedImageIndex = 2;
                trnodeMotor.Tag = new int[] {sunFunction.Fnc, sunFunction.Load};
                trnode.Nodes.Add(trnodeMotor);
            }

            TTDevice windFunction = WorkspaceContext.Current.DoipTableManager.DoipTable.GetDevice(motor.FunctionSetWind.GetTTAdres());
            if (windFunction != null)
            {
                TreeNode trnodeMotor = new TreeNode("WIND:  " + WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString(windFunction, true, true));
                trnodeMotor.ImageIndex = 2;
                trnodeMotor.SelectedImageIndex = 2;
                trnodeMotor.Tag = new int[] {windFunction.Fnc, windFunction.Load};
                trnode.Nodes.Add(trnodeMotor);
            }
        }

        /// <summary>
        /// Forwards a device's Fnc, Load and Centrale to the matching ZoekFunctie overload. The two
        /// screen device types also pass their Icon and Room, and every other type uses the
        /// overload without them. A null device adds nothing.
        /// </summary>
        private void ZoekFunctie(TTDevice dev, int steps,
            TreeNode node, SortedList<int, List<int>> notUsed, SortedList<int, List<int>> noOutputs,
            Dictionary<TTAdres, TreeNode> cachedNodes)
        {
            if (dev == null) return;

            if (dev is TTMultiRoomScreenDevice)
                ZoekFunctie((int) dev.Fnc, (int) dev.Load, steps,
                    (int) ((TTMultiRoomScreenDevice) dev).Icon, ((TTMultiRoomScreenDevice) dev).Room, node,
                    dev.Centrale, notUsed, noOutputs, cachedNodes);
            else if (dev is TTScreenDevice)
                ZoekFunctie((int) dev.Fnc, (int) dev.Load, steps, (int) ((TTScreenDevice) dev).Icon,
                    ((TTScreenDevice) dev).Room,
                    node, dev.Centrale, notUsed, noOutputs, cachedNodes);
            else
                ZoekFunctie((int) dev.Fnc, (int) dev.Load, steps, node, dev.Centrale, notUsed, noOutputs,
                    cachedNodes);
        }

        /// <summary>
        /// Adds a node for every function set of a fan on centrale cen whose Load equals ld. Only
        /// Load and the fan's Centrale are compared, not the set's function type. A fan with two
        /// sets on that load gets two nodes and two recursions. Centrale is compared exactly here,
        /// so -1 matches only a fan whose Centrale is -1.
        /// </summary>
        private void SearchRelayInMultiSpeedFans<T>(TTDeviceList<int, T> fans, int ld, int steps, TreeNode trnode,
            int cen, SortedList<int, List<int>> notUsed, SortedList<int, List<int>> noOutputs,
            Dictionary<TTAdres, TreeNode> cachedNodes) where T : TTMultiSpeedFanBase
        {
            foreach (KeyValuePair<int, T> fan in fans)
            {
                if (fan.Value.Centrale != cen) continue;
                foreach (TTFncSet fncSet in fan.Value.FunctionSetList.Values)
                {
                    if (fncSet.Load != ld) continue;
                    noOutputs[(int) fan.Value.Fnc].Remove(fan.Key);
                    TreeNode trnodeMultiSpeedFan = new TreeNode(
                        WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString(fan.Value, true, true));
                    trnodeMultiSpeedFan.ImageIndex = 2;
                    trnodeMultiSpeedFan.SelectedImageIndex = 2;
                    trnodeMultiSpeedFan.Tag = new int[] {fan.Value.Fnc, fan.Key};
                    trnode.Nodes.Add(trnodeMultiSpeedFan);
                    // Recurses from the fan itself with centrale -1.
                    ZoekFunctie((int) fan.Value.Fnc, fan.Key, steps, trnodeMultiSpeedFan, -1, notUsed, noOutputs,
                        cachedNodes);
                    // AddToNotUsed ignores duplicates, so a fan matched through several sets is
                    // recorded once.
                    if (trnodeMultiSpeedFan.Nodes.Count == 0) AddToNotUsed(fan.Value.Fnc, fan.Key, notUsed);
                }
            }
        }

        /// <summary>
        /// Searches three sources. The first is AURUS_TFT_Interface screen tables, which add at
        /// most one node per interface. The second is GUI tables: one node per GUI when they are
        /// searched by room, otherwise one node per matching page. The third is input interfaces
        /// implementing IDummyOpusInterface&lt;ISearchable&gt;, which add one node each when their
        /// table holds the address. None of these nodes recurse or touch notUsed or noOutputs.
        /// </summary>
        private void ZoekFunctieInTouchScreens(int fnc, int ld, int steps, int icon,
            List<int> rooms, TreeNode trnode, int cen, SortedList<int, List<int>> notUsed,
            SortedList<int, List<int>> noOutputs)
        {
            foreach (var interf in WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Values)
            {
                // The exact type is compared, so subclasses of AURUS_TFT_Interface are not
                // searched here.
                if (interf.GetType() != typeof(AURUS_TFT_Interface)) continue;
                if (((AURUS_TFT_Interface) interf).GetScreenTable() == null) continue;
                foreach (var room in rooms)
                {
                    if (!SearchInScreenTable(((AURUS_TFT_Interface) interf).GetScreenTable(), fnc, ld, cen, room))
                        continue;
                    // The interface Address hash code is used as the load argument for MakeString.
                    string text = ShortNames.FncShort[(int) Functions.TOUCHSCREEN] + " " +
                                  WorkspaceContext.Current.DoipTableManager.DoipTable?.MakeString((int) Functions.TOUCHSCREEN,
                                      interf.Address.GetHashCode(), interf.Address.CentralUnit);

                    TreeNode trnode2 = new TreeNode(text);
                    trnode2.ImageIndex = 1;
                    trnode2.SelectedImageIndex = 1;
                    trnode.Nodes.Add(trnode2);
                    // Stops after the first matching room, so an interface shows once even when
                    // several rooms match.
                    break;
                }
            }

            // Replaces a null guis with an empty list on the shared table, so the loop below and
            // later readers always see a non-null list.
            if (WorkspaceContext.Current.DoipTableManager.DoipTable.guis == null)
                WorkspaceContext.Current.DoipTableManager.DoipTable.guis = new SortedList<int, DoipGuiTable>();
            foreach (var gui in WorkspaceContext.Current.DoipTableManager.DoipTable.guis.Values)
            {
                if (gui.TDS == 15101 && gui.AutoGenerated)
                {
                    foreach (var room in rooms)
                    {
                        if (!SearchInScreenTable(gui, fnc, ld, cen, room))
                            continue;
                        string text = "GUI: " + gui.GetName();

                        TreeNode trnode2 = new TreeNode(text);
                        trnode2.ImageIndex = 2;
                        trnode2.SelectedImageIndex = 2;
                        trnode2.Tag = null;
                        trnode.Nodes.Add(trnode2);
                        break;
                    }
                }
                else
                {
                    foreach (var guiPage in gui.mPages)
                    {
                        foreach (var guiButton in guiPage.mItems)
                        {
                            // && binds tighter than ||, so the centrale test applies only when cen
                            // is not -1. With cen = -1, a button with any Centrale matches; with
                            // cen = 3, the button needs Centrale 3.
                            if (guiButton.mFncSet.mFnc != fnc || guiButton.mFncSet.Load != ld ||
                                guiButton.mFncSet.Centrale != cen && cen != -1) continue;
                            string text =
                                "GUI: " + gui.GetName() + ", PAGE: " + guiPage.mName;
                            TreeNode trnode2 = new TreeNode(text);
                            trnode2.ImageIndex = 2;
                            trnode2.SelectedImageIndex = 2;
                            trnode2.Tag = null;
                            trnode.Nodes.Add(trnode2);
                            // This break leaves only the button loop. Each matching page of a GUI
                            // adds its own node.
                            break;
                        }
                    }
                }
            }

            foreach (InputInterface input in WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Values)
            {
                // The as cast gives null for interfaces that do not implement the interface, and
                // those interfaces are skipped.
                IDummyOpusInterface<ISearchable> dummy = input as IDummyOpusInterface<ISearchable>;
                if (dummy == null) continue;
                // In the default unchecked context the casts wrap values. A cen of -1 becomes 255,
                // and an ld above 32767 turns negative.
                if (dummy.GetTable().HasItem(new TTAdres((byte) cen, (byte) fnc, (short) ld)))
                {
                    string text = ShortNames.FncShort[(int) Functions.TOUCHSCREEN] + " " +
                                  WorkspaceContext.Current.DoipTableManager.DoipTable?.MakeString(
                                      (int) Functions.TOUCHSCREEN,
                                      input.Address.GetHashCode(), input.Address.CentralUnit);

                    TreeNode trnode2 = new TreeNode(text);
                    trnode2.ImageIndex = 1;
                    trnode2.SelectedImageIndex = 1;
                    trnode.Nodes.Add(trnode2);
                }
            }
        }

        /// <summary>
        /// Creates the list for fnc on first use and adds key only if it is absent. For example,
        /// adding fnc 7 and key 3 twice leaves notUsed[7] holding just 3.
        /// </summary>
        public void AddToNotUsed(int fnc, int key, SortedList<int, List<int>> notUsed)
        {
            if (!notUsed.ContainsKey(fnc))
                notUsed.Add(fnc, new List<int>());
            if (!notUsed[fnc].Contains(key))
                notUsed[fnc].Add(key);
        }

        /// <summary>
        /// Builds one group node for a function type, with a child per load, and attaches it to
        /// nuNode. GMd uses each mood's own Centrale. The other listed types go through
        /// AddFncLdToNotUsedNode with centrale -1. Types without a case return without adding
        /// anything. With searchChilds set, each load searches with a fresh noOutputs and a fresh,
        /// discarded notUsed, so the caller's lists are not changed.
        /// </summary>
        private void AddFncToNotUsedNode(int fnc, List<int> loads, TreeNode nuNode, bool searchChilds,
            Dictionary<TTAdres, TreeNode> cachedNodes)
        {
            TreeNode tn = null;
            switch (fnc)
            {
                case (int) Functions.GMd:

                    tn = new TreeNode(RsmPS.GetString("IDS_GMD"));
                    foreach (var ld in loads)
                    {
                        // First throws InvalidOperationException when no general mood has that
                        // Load, so every load passed for GMd must exist in generalmoods.
                        var mood = WorkspaceContext.Current.DoipTableManager.DoipTable.generalmoods.Values
                            .First(x => x.Load == ld);
                        TreeNode tn2 =
                            new TreeNode(ShortNames.FncShort[fnc] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(fnc, ld,
                                mood.Centrale));
                        tn2.Tag = new int[] {fnc, ld};
                        tn.Nodes.Add(tn2);
                        if (searchChilds)
                        {
                            var noOutputs = new SortedList<int, List<int>>();
                            FillNoOutpustList(noOutputs);
                            // Starts the child search with steps 0.
                            ZoekFunctie(fnc, ld, 0, tn2,
                                WorkspaceContext.Current.DoipTableManager.DoipTable.generalmoods[ld].Centrale, new SortedList<int, List<int>>(),
                                noOutputs, cachedNodes);
                        }
                    }

                    nuNode.Nodes.Add(tn);
                    // Returns here because the GMd node is already attached. Falling through would
                    // add the loads a second time through AddFncLdToNotUsedNode.
                    return;
                case (int) Functions.TLMd:

                    tn = new TreeNode(RsmPS.GetString("IDS_TLM"));
                    break;
                case (int) Functions.Step:

                    tn = new TreeNode(RsmPS.GetString("IDS_STEP"));
                    break;
                case (int) Functions.LMd:

                    tn = new TreeNode(RsmPS.GetString("IDS_LMD"));
                    break;
                // 217 is the same literal key that FillNoOutpustList uses for rgbDimmers.
                case 217:

                    tn = new TreeNode(RsmPS.GetString("IDS_RGB"));
                    break;
                case (int) Functions.Motor:

                    tn = new TreeNode(RsmPS.GetString("IDS_Motor"));
                    break;
                case (int) Functions.Fan:

                    tn = new TreeNode(RsmPS.GetString("IDS_FanFnc"));
                    break;
                case (int) Functions.Ventilation:

                    tn = new TreeNode(RsmPS.GetString("IDS_VENTILATION"));
                    break;
                case (int) Functions.FanCoil:

                    tn = new TreeNode(RsmPS.GetString("IDS_FANCOIL"));
                    break;
                case (int) Functions.Condition:

                    tn = new TreeNode(RsmPS.GetString("IDS_Cond"));
                    break;
                case (int) Functions.IfElse:

                    tn = new TreeNode(RsmPS.GetString("IDS_IfElseFnc"));
                    break;
                case (int) Functions.Proces:

                    tn = new TreeNode(RsmPS.GetString("IDS_ProcesFnc"));
                    break;
                case (int) Functions.Calculation:

                    tn = new TreeNode(RsmPS.GetString("Calculation"));
                    break;
                case (int) Functions.Thermostat:

                    tn = new TreeNode(RsmPS.GetString("IDS_TpDisp"));
                    break;
                case (int) Functions.Timer:

                    tn = new TreeNode(RsmPS.GetString("IDS_Timer"));
                    break;
                case (int) Functions.MotionDetector:

                    tn = new TreeNode(RsmPS.GetString("IDS_Motion"));
                    break;
                case (int) Functions.Transition:

                    tn = new TreeNode(RsmPS.GetString("IDS_Trans"));
                    break;
                // Types with no case, such as MotorGroup, DaylightCurve or the literal 220 seeded
                // by FillNoOutpustList, produce no group node.
                default:
                    return;
            }

            // The load children are added before the group node is attached to nuNode.
            AddFncLdToNotUsedNode(fnc, loads, tn, searchChilds, cachedNodes);
            nuNode.Nodes.Add(tn);
        }

        /// <summary>
        /// Adds one tagged child per load, labelled by MakeString with centrale -1. With
        /// searchChilds set, a child search runs from each child.
        /// </summary>
        private void AddFncLdToNotUsedNode(int fnc, List<int> loads, TreeNode fncNode, bool searchChilds,
            Dictionary<TTAdres, TreeNode> cachedNodes)
        {
            foreach (var ld in loads)
            {
                TreeNode tn2 = new TreeNode(ShortNames.FncShort[fnc] + " " +
                                            WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString(fnc, ld, -1));
                tn2.Tag = new int[] {fnc, ld};
                fncNode.Nodes.Add(tn2);
                if (searchChilds)
                {
                    // A new list is needed for each load because FillNoOutpustList uses Add, which
                    // throws ArgumentException on a key already present.
                    var noOutputs = new SortedList<int, List<int>>();
                    FillNoOutpustList(noOutputs);
                    ZoekFunctie(fnc, ld, 0, tn2, -1, new SortedList<int, List<int>>(), noOutputs,
                        cachedNodes);
                }
            }
        }

        /// <summary>
        /// Seeds noOutputs with every key of each function collection. The keys are copied into new
        /// lists, so Remove calls by the finders leave the table untouched. The target must not
        /// already contain these function keys. Ventilation and fan coils are seeded by a different
        /// rule, below.
        /// </summary>
        private void FillNoOutpustList(SortedList<int, List<int>> noOutputs)
        {
            noOutputs.Add((int) Functions.LMd,
                new List<int>(WorkspaceContext.Current.DoipTableManager.DoipTable.localmoods.Keys));
            noOutputs.Add((int) Functions.TLMd,
                new List<int>(WorkspaceContext.Current.DoipTableManager.DoipTable.timedlmoods.Keys));
            noOutputs.Add((int) Functions.GMd,
                new List<int>(WorkspaceContext.Current.DoipTableManager.DoipTable.generalmoods.Keys));
            noOutputs.Add((int) Functions.Timer,
                new List<int>(WorkspaceContext.Current.DoipTableManager.DoipTable.timedfncs.Keys));
            noOutputs.Add((int) Functions.MotionDetector,
                new List<int>(WorkspaceContext.Current.DoipTableManager.DoipTable.motionDetectors.Keys));
            noOutputs.Add((int) Functions.Step,
                new List<int>(WorkspaceContext.Current.DoipTableManager.DoipTable.stepfuncties.Keys));
            noOutputs.Add((int) Functions.Condition,
                new List<int>(WorkspaceContext.Current.DoipTableManager.DoipTable.conditions.Keys));
            noOutputs.Add((int) Functions.Fan,
                new List<int>(WorkspaceContext.Current.DoipTableManager.DoipTable.fanfncs.Keys));
            noOutputs.Add((int) Functions.IfElse,
                new List<int>(WorkspaceContext.Current.DoipTableManager.DoipTable.ifelsefncs.Keys));
            noOutputs.Add((int) Functions.Motor,
                new List<int>(WorkspaceContext.Current.DoipTableManager.DoipTable.motorfncs.Keys));
            noOutputs.Add((int) Functions.MotorGroup,
                new List<int>(WorkspaceContext.Current.DoipTableManager.DoipTable.motorGroups.Keys));
            noOutputs.Add((int) Functions.RGBDimmerGroup,
                new List<int>(WorkspaceContext.Current.DoipTableManager.DoipTable.rgbGroups.Keys));
            noOutputs.Add((int) Functions.TCDimmerGroup,
                new List<int>(WorkspaceContext.Current.DoipTableManager.DoipTable.twGroups.Keys));
            noOutputs.Add((int) Functions.Proces,
                new List<int>(WorkspaceContext.Current.DoipTableManager.DoipTable.procesfncs.Keys));
            noOutputs.Add((int) Functions.Calculation,
                new List<int>(WorkspaceContext.Current.DoipTableManager.DoipTable.calculations.Keys));
            noOutputs.Add(220,
                new List<int>(WorkspaceContext.Current.DoipTableManager.DoipTable.tcDimmers.Keys));
            noOutputs.Add(217,
                new List<int>(WorkspaceContext.Current.DoipTableManager.DoipTable.rgbDimmers.Keys));
            noOutputs.Add((int) Functions.Transition,
                new List<int>(WorkspaceContext.Current.DoipTableManager.DoipTable.transfncs.Keys));
            noOutputs.Add((int) Functions.DaylightCurve,
                new List<int>(WorkspaceContext.Current.DoipTableManager.DoipTable.daylightCurves.Keys));

            FillNoOutputMultiSpeedFansList<TTVentilation>(Functions.Ventilation, noOutputs,
                WorkspaceContext.Current.DoipTableManager.DoipTable.ventfncs);
            FillNoOutputMultiSpeedFansList<TTFanCoil>(Functions.FanCoil, noOutputs,
                WorkspaceContext.Current.DoipTableManager.DoipTable.fanCoilFunctions);
        }

        /// <summary>
        /// Seeds only the fans for which GetInterfaceFromMultiSpeedFan returns null. For example,
        /// fans 1, 2 and 3, where only fan 2 has an interface, give [1, 3]. The list is added even
        /// when empty, so later indexer lookups by fnc still find it.
        /// </summary>
        private void FillNoOutputMultiSpeedFansList<T>(Functions fnc,
            SortedList<int, List<int>> noOutputs, TTDeviceList<int, T> functions) where T : TTMultiSpeedFanBase
        {
            List<int> notUsedMultiSpeedFans = new List<int>();
            foreach (KeyValuePair<int, T> fanCoil in functions)
                if (WorkspaceContext.Current.DoipTableManager.DoipTable.GetInterfaceFromMultiSpeedFan(fanCoil.Key, fnc) == null)
                    notUsedMultiSpeedFans.Add(fanCoil.Key);
            noOutputs.Add((int) fnc, notUsedMultiSpeedFans);
        }

        /// <summary>
        /// Finds the first room entry with load equal to room and fnc 101. When bit 0 of that
        /// entry's options is clear, it scans icons[iconNr, room - 1] for the first entry matching
        /// fnc, ld and cen, with -1 as any centrale. It reports found only if bit 0 of that icon
        /// entry's options is clear. Because of the breaks, only the first matching room entry and
        /// the first matching icon are checked. room is 1-based: room 2 with iconNr 4 reads
        /// icons[4, 1].
        /// </summary>
        private bool SearchInServus(NBTTABLE.Servus serv, int fnc, int ld, int cen, int iconNr, int room)
        {
            bool found = false;
            for (int kk = 0; kk < serv.rooms.count; kk++)
            {
                if (serv.rooms.load[kk] == room && serv.rooms.fnc[kk] == 101)
                {
                    if ((serv.rooms.options[kk] & 1) == 0)
                    {
                        for (int jj = 0; jj < serv.icons[iconNr, room - 1].count; jj++)
                        {
                            if (serv.icons[iconNr, room - 1].fnc[jj] != fnc ||
                                serv.icons[iconNr, room - 1].load[jj] != ld ||
                                serv.icons[iconNr, room - 1].mCen[jj] != cen && cen != -1) continue;
                            if ((serv.icons[iconNr, room - 1].options[jj] & 1) == 0)
                            {
                                found = true;
                            }

                            break;
                        }
                    }

                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// Returns true at the first room that matches in the single-room overload. An empty rooms
        /// list returns false.
        /// </summary>
        private bool SearchInScreenTable(IScreenTable screen, int fnc, int ld, int cen, List<int> rooms)
        {
            foreach (int room in rooms)
                if (SearchInScreenTable(screen, fnc, ld, cen, room))
                    return true;
            return false;
        }
    }
}
