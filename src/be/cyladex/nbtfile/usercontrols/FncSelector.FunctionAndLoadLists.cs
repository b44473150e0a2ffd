/*
 * Builds the two pick lists of the function selector: the functions a user may choose and the
 * loads they may target. fillcmbFunction chooses an allowed set of Functions values from
 * mParentFnc, refined by mParentOpt, mParentIndex or the stored function. It rebuilds cmbFunction
 * through FillFunctionsCombobox_Include only when the item list differs, then reselects the stored
 * function. fillcmbLoad fills cmbLoad from a sort list, may put a no-function placeholder first
 * and an extra item last, and calls SelectLoad to match the stored centrale, function and load.
 * Both read state from mFncset, the parent fields and tabel, so these must be set before either
 * fill runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;
using System.Linq;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;

namespace be.cyladex.nbtfile.usercontrols
{
    public partial class FncSelector : UserControl
    {
        /// <summary>
        /// Rebuilds the function combo for the current parent context and selects the stored
        /// function. A parent value that no case matches leaves the set empty, and the combo is
        /// then rebuilt empty if it differs. Example: parent 7 gives six functions, while parents
        /// 19 and 22 give FOn alone.
        /// </summary>
        private void fillcmbFunction()
        {
            var actualselectedfunction = this.mFncset.GetFunctionSelectorFunction();
            // When the stored function is already the selected key, the method returns at once
            // without rebuilding or reselecting anything.
            if (actualselectedfunction == this.cmbFunction.SelectedKey)
            {
                // do nothing
                return;
            }

            // Only membership matters here. FillFunctionsCombobox_Include takes the display order
            // from mCmbFunctionsItemCollection, and a value listed twice still yields one item.
            var functionsToInclude = new List<Functions>();

            switch (this.mParentFnc)
            {
                case 1000:
                    // With option 4 the set depends on the stored function itself: 103 gives
                    // FUpcomingTimGlobal, 6 gives FUpDimmer, and any other stored function leaves
                    // the set empty.
                    if (this.mParentOpt == 4)
                    {
                        if (this.mFncset.mFnc == 103)
                            functionsToInclude.Add(Functions.FUpcomingTimGlobal);

                        if (this.mFncset.mFnc == 6)
                            functionsToInclude.Add(Functions.FUpDimmer);
                    }
                    else if (this.mParentOpt == 1010)
                    {
                        functionsToInclude.AddRange(new List<Functions>()
                        {
                            Functions.FOn, Functions.FNextFnc, Functions.FUpDimmer, Functions.FPrevFncContinuous, Functions.FOnOffLevel
                        });
                    }
                    else
                    {
                        // Every option other than 4 and 1010 falls through to this broader list.
                        functionsToInclude.AddRange(new List<Functions>()
                        {
                            Functions.FOn, Functions.FNextFnc, Functions.FRandomFnc, Functions.FIncrStepFnc, Functions.FDecrStepFnc, Functions.FDec, Functions.FNextFncContinuous, Functions.FPrevFncContinuous, Functions.FOnOffLevel, Functions.FDIO_Down,
                            Functions.FDIO_Fade, Functions.FUpcoming_Tim, Functions.FNextFncContinuous, Functions.FPrevFnc
                        });
                    }

                    break;

                case 202:
                    // Index 1 gets a fixed action list; every other index gets the shared
                    // condition set from GetConditionFunctions.
                    if (this.mParentIndex == 1)
                    {
                        functionsToInclude.AddRange(new List<Functions>()
                        {
                            Functions.FOff, Functions.FOn, Functions.FNextFnc, Functions.FPrevFnc, Functions.FUpDimmer, Functions.FDownDimmer, Functions.FUpcoming_Tim,
                            Functions.FRandomFnc, Functions.FIncrStepFnc, Functions.FDecrStepFnc, Functions.FNextFncContinuous, Functions.FPrevFncContinuous, Functions.FOnOffLevel, Functions.FIncrStepSpeedFnc, Functions.FDecrStepSpeedFnc,
                            Functions.FToggleLevel, Functions.FOnAlways, Functions.FOnExtern
                        });
                    }
                    else
                    {
                        functionsToInclude.AddRange(GetConditionFunctions());
                    }

                    break;

                case 20:
                    functionsToInclude.AddRange(new List<Functions>()
                    {
                        Functions.FOff, Functions.FOn, Functions.FNextFnc, Functions.FRandomFnc, Functions.FIncrStepFnc, Functions.FOnOffLevel
                    });
                    break;

                case 5:
                case 11:
                    // Parents 5 and 11 share one list, which is the same list parents 12 and 25
                    // use for their non-zero indexes.
                    functionsToInclude.AddRange(new List<Functions>()
                    {
                        Functions.FOff, Functions.FOn, Functions.FNextFnc, Functions.FRandomFnc, Functions.FDownDimmer, Functions.FUpcoming_Tim, Functions.FOnOffLevel, Functions.FToggleLevel, Functions.FOnAlways
                    });
                    break;

                case 12:
                {
                    // Index 0 takes the shared condition set; any other index takes the fixed list
                    // below. Parents 25 and 4 follow the same split with their own lists.
                    if (this.mParentIndex == 0)
                    {
                        functionsToInclude.AddRange(this.GetConditionFunctions());
                    }
                    else
                    {
                        functionsToInclude.AddRange(new List<Functions>()
                        {
                            Functions.FOff, Functions.FOn, Functions.FNextFnc, Functions.FRandomFnc, Functions.FDownDimmer, Functions.FUpcoming_Tim, Functions.FOnOffLevel, Functions.FToggleLevel, Functions.FOnAlways
                        });
                    }
                }
                    break;

                case 25:
                {
                    if (this.mParentIndex == 0)
                    {
                        functionsToInclude.AddRange(this.GetConditionFunctions());
                    }
                    else
                    {
                        functionsToInclude.AddRange(new List<Functions>()
                        {
                            Functions.FOff, Functions.FOn, Functions.FNextFnc, Functions.FRandomFnc, Functions.FDownDimmer, Functions.FUpcoming_Tim, Functions.FOnOffLevel, Functions.FToggleLevel, Functions.FOnAlways
                        });
                    }
                }
                    break;


                case 27:
                {
                        // Index 0 uses the astro condition set, which differs from the plain
                        // condition set only by also holding FToggleLevel.
                        if (this.mParentIndex == 0)
                        {
                            functionsToInclude.AddRange(this.GetConditionFunctionsForAstro());
                        }
                        else
                        {
                            functionsToInclude.AddRange(new List<Functions>()
                            {
                                Functions.FOff, Functions.FOn, Functions.FNextFnc, Functions.FRandomFnc, Functions.FOnOffLevel, Functions.FToggleLevel, Functions.FOnAlways
                            });
                        }
                    }
                    break;


                case 7:
                    functionsToInclude.AddRange(new List<Functions>()
                    {
                        Functions.FOff, Functions.FOn, Functions.FToggleLevel, Functions.FNextFnc, Functions.FRandomFnc, Functions.FOnOffLevel
                    });
                    break;

                case 19:
                case 22:
                    // Parents 19 and 22 allow FOn and nothing else.
                    functionsToInclude.Add(Functions.FOn);
                    break;

                case 103:
                    // Indexes 0 and 1 get the toggle list; index 2 and above get only FOff and
                    // FHeatCool.
                    if (this.mParentIndex < 2)
                    {
                        functionsToInclude.AddRange(new List<Functions>()
                        {
                            Functions.FOff, Functions.FOnOffLevel, Functions.FToggle, Functions.FPrevFncContinuous
                        });
                    }
                    else
                    {
                        functionsToInclude.AddRange(new List<Functions>()
                        {
                            Functions.FOff, Functions.FHeatCool
                        });
                    }
                    break;

                case 6:
                    functionsToInclude.Add(Functions.FOff);
                    functionsToInclude.Add(Functions.FOn);
                    break;

                case 4:
                {
                    if (this.mParentIndex == 0)
                    {
                        functionsToInclude.AddRange(this.GetConditionFunctions());
                    }
                    else
                    {
                        functionsToInclude.AddRange(new List<Functions>()
                        {
                            Functions.FOff, Functions.FOn, Functions.FNextFnc, Functions.FPrevFnc, Functions.FUpDimmer, Functions.FDownDimmer, Functions.FUpcoming_Tim,
                            Functions.FRandomFnc, Functions.FIncrStepFnc, Functions.FDecrStepFnc, Functions.FDecrStepSpeedFnc, Functions.FMonMax, Functions.FOnOffLevel, Functions.FNextFncContinuous, Functions.FPrevFncContinuous,
                            Functions.FToggleLevel, Functions.FOnAlways
                        });
                    }
                }
                    break;

                case 3:
                {
                    // Index 0 takes the condition set and index 1 a fixed list; any other index
                    // leaves the set empty.
                    if (this.mParentIndex == 0)
                    {
                        functionsToInclude.AddRange(this.GetConditionFunctions());
                    }
                    else if (this.mParentIndex == 1)
                    {
                        functionsToInclude.AddRange(new List<Functions>()
                        {
                            Functions.FOff, Functions.FOn, Functions.FNextFnc, Functions.FPrevFnc, Functions.FUpDimmer, Functions.FDownDimmer, Functions.FUpcoming_Tim,
                            Functions.FRandomFnc, Functions.FIncrStepFnc, Functions.FDecrStepFnc, Functions.FNextFncContinuous, Functions.FPrevFncContinuous, Functions.FOnOffLevel, Functions.FIncrStepSpeedFnc,
                            Functions.FOnAlways
                        });
                    }
                }
                    break;

                case 23:
                    functionsToInclude.AddRange(new List<Functions>()
                    {
                        Functions.FOff, Functions.FPrevFncContinuous
                    });
                    break;

                case 8:
                case 9:
                {
                    functionsToInclude.AddRange(new List<Functions>()
                    {
                        Functions.FOff, Functions.FOn, Functions.FUpDimmer, Functions.FPrevFncContinuous, Functions.FNextFncContinuous, Functions.FNextFnc, Functions.FOnOffLevel,
                        Functions.FRandomFnc, Functions.FIncrStepFnc, Functions.FDecrStepFnc, Functions.FPrevFnc, Functions.FDIO_Down, Functions.FDIO_Fade, Functions.FInc, Functions.FDecrStepSpeedFnc,
                        Functions.FMonMax, Functions.FVariableMode, Functions.FDownDimmer, Functions.FUpcoming_Tim, Functions.FIncrStepSpeedFnc, Functions.FToggleLevel, Functions.FOnAlways, Functions.FOnExtern
                    });
                    // Parents 8 and 9 share the list. Only parent 8 also gets FPIR, and both may
                    // then get FPassAsciiString from AddRS232Function.
                    if (this.mParentFnc == 8)
                        functionsToInclude.Add(Functions.FPIR);

                    // TTLD_02135 Add additional functions if connected to a RS232 interface
                    this.AddRS232Function(functionsToInclude);
                }
                    break;

                case 118:
                    functionsToInclude.AddRange(new List<Functions>()
                    {
                        Functions.FOff, Functions.FOn, Functions.FNextFnc, Functions.FPrevFnc, Functions.FUpDimmer, Functions.FDownDimmer, Functions.FUpcoming_Tim,
                        Functions.FRandomFnc, Functions.FIncrStepFnc, Functions.FDecrStepFnc, Functions.FDecrStepSpeedFnc, Functions.FMonMax, Functions.FNextFncContinuous, Functions.FPrevFncContinuous, Functions.FOnOffLevel,
                        Functions.FIncrStepSpeedFnc, Functions.FToggleLevel, Functions.FDIO_Down, Functions.FDIO_Fade
                    });
                    break;

                case 10:
                    functionsToInclude.AddRange(new List<Functions>()
                    {
                        Functions.FOff, Functions.FPrevFnc, Functions.FUpDimmer, Functions.FOnAlways, Functions.FOnExtern, Functions.FRandomFnc, Functions.FIncrStepFnc,
                        Functions.FDecrStepSpeedFnc, Functions.FMonMax, Functions.FNextFncContinuous, Functions.FPrevFncContinuous, Functions.FOnOffLevel, Functions.FIncrStepSpeedFnc, Functions.FToggleLevel
                    });
                    break;

                case 60:
                    // Parent 60 takes the condition set regardless of option or index.
                    functionsToInclude.AddRange(this.GetConditionFunctions());
                    break;

                case 100:

                    functionsToInclude.AddRange(new List<Functions>()
                    {
                        Functions.FOff, Functions.FOn, Functions.FNextFnc, Functions.FPrevFnc, Functions.FUpDimmer, Functions.FDownDimmer, Functions.FOnOffLevel,
                        Functions.FUpcoming_Tim, Functions.FRandomFnc, Functions.FIncrStepFnc, Functions.FDecrStepFnc, Functions.FNextFncContinuous, Functions.FPrevFncContinuous,
                        Functions.FIncrStepSpeedFnc, Functions.FDecrStepSpeedFnc, Functions.FToggleLevel, Functions.FOnAlways, Functions.FOnExtern, Functions.FDIO_Down, Functions.FDIO_Fade,
                        Functions.FInc, Functions.FVariableMode
                    });

                    // Even indexes get FOnDay, FOnNight and FPIR unless the option is 29, 32 or
                    // 33. For example, index 2 with option 5 adds all three, and index 3 adds
                    // none.
                    if (this.mParentIndex % 2 == 0)
                    {
                        if (this.mParentOpt != 29 && this.mParentOpt != 32 && this.mParentOpt != 33)
                        {
                            functionsToInclude.Add(Functions.FOnDay);
                            functionsToInclude.Add(Functions.FOnNight);
                            functionsToInclude.Add(Functions.FPIR);
                        }
                    }

                    // FMainMenu depends only on InputInterface.IsLCDInterface accepting the parent
                    // option, not on the index.
                    if (InputInterface.IsLCDInterface(this.mParentOpt))
                    {
                        functionsToInclude.Add(Functions.FMainMenu);
                    }

                    // TTLD_02135 Add additional functions if connected to a RS232 interface
                    this.AddRS232Function(functionsToInclude);

                    break;

                case 53:
                    functionsToInclude.AddRange(new List<Functions>()
                    {
                        Functions.FOff, Functions.FOn, Functions.FRandomFnc, Functions.FIncrStepFnc, Functions.FDecrStepFnc, Functions.FOnAlways
                    });
                    break;

                case 14:
                    // Only option 1 allows a function here; any other option leaves the set empty.
                    if (this.mParentOpt == 1)
                        functionsToInclude.Add(Functions.FPrevFncContinuous);
                    break;

                case 69:
                    // Option 1 gives FPrevFncContinuous alone; every other option gets the long
                    // list, which includes FPIR.
                    if (this.mParentOpt == 1)
                    {
                        functionsToInclude.Add(Functions.FPrevFncContinuous);
                    }
                    else
                    {
                        functionsToInclude.AddRange(new List<Functions>()
                        {
                            Functions.FOff, Functions.FOn, Functions.FNextFnc, Functions.FPrevFnc, Functions.FUpDimmer, Functions.FRandomFnc, Functions.FIncrStepFnc,
                            Functions.FDecrStepFnc, Functions.FDecrStepSpeedFnc, Functions.FMonMax, Functions.FNextFncContinuous, Functions.FPrevFncContinuous, Functions.FOnOffLevel,
                            Functions.FIncrStepSpeedFnc, Functions.FToggleLevel, Functions.FDIO_Down, Functions.FDIO_Fade, Functions.FPIR, Functions.FOnAlways, Functions.FOnExtern
                        });
                    }
                    break;

                case 155:
                    functionsToInclude.AddRange(new List<Functions>()
                    {
                        Functions.FOff, Functions.FPrevFnc, Functions.FRandomFnc, Functions.FIncrStepFnc
                    });
                    break;

                case 101:
                    // Parent 101 allows exactly FOff and FNextFncContinuous.
                    functionsToInclude.Add(Functions.FOff);
                    functionsToInclude.Add(Functions.FNextFncContinuous);
                    break;

            }

            // ItemListNeedsUpdate compares the wanted set with the combo's current items. The list
            // is cleared, re-enabled and refilled only on a difference, so an unchanged set keeps
            // its existing items.
            var needsUpdate = this.cmbFunction.ItemListNeedsUpdate(functionsToInclude);
            if (needsUpdate)
            {
                // When the list is rebuilt, the stored function is selected with the same mapping.
                this.cmbFunction.ClearItems();
                cmbFunction.Enabled = true;

                this.FillFunctionsCombobox_Include(functionsToInclude);
            }
            // None of the lists above contains the three FDimmerIO variants. A stored variant is
            // therefore shown by selecting its counterpart entry instead: FUpDimmer, FDIO_Down or
            // FDIO_Fade.
            if (actualselectedfunction == (int) Functions.FDimmerIO_Up)
                this.cmbFunction.SelectKey((int) Functions.FUpDimmer);
            else if (actualselectedfunction == (int) Functions.FDimmerIO_Down)
                this.cmbFunction.SelectKey((int) Functions.FDIO_Down);
            else if (actualselectedfunction == (int) Functions.FDimmerIO_Fade)
                this.cmbFunction.SelectKey((int) Functions.FDIO_Fade);
            else
                this.cmbFunction.SelectKey(actualselectedfunction);
        }

        /// <summary>
        /// Builds the shared condition set that parents 202, 12, 25, 4, 3 and 60 use for their
        /// condition index. A fresh list of eighteen functions is built on every call.
        /// </summary>
        private IEnumerable<Functions> GetConditionFunctions()
        {
            return new List<Functions>()
            {
                Functions.FOff, Functions.FOn, Functions.FNextFnc, Functions.FPrevFnc, Functions.FUpDimmer, Functions.FDownDimmer, Functions.FUpcoming_Tim,
                Functions.FRandomFnc, Functions.FIncrStepFnc, Functions.FDecrStepFnc, Functions.FNextFncContinuous, Functions.FPrevFncContinuous, Functions.FOnOffLevel, Functions.FToggle, Functions.FIncrStepSpeedFnc,
                Functions.FOnAlways, Functions.FOnOff, Functions.FDecrStepSpeedFnc
            };
        }

        /// <summary>
        /// Builds the astro condition set that only parent 27 uses at index 0. It holds the same
        /// eighteen functions as GetConditionFunctions plus FToggleLevel.
        /// </summary>
        private IEnumerable<Functions> GetConditionFunctionsForAstro()
        {
            return new List<Functions>()
            {
                Functions.FOff, Functions.FOn, Functions.FNextFnc, Functions.FPrevFnc, Functions.FUpDimmer, Functions.FDownDimmer, Functions.FUpcoming_Tim,
                Functions.FRandomFnc, Functions.FIncrStepFnc, Functions.FDecrStepFnc, Functions.FToggleLevel, Functions.FNextFncContinuous, Functions.FPrevFncContinuous, Functions.FOnOffLevel, Functions.FToggle, Functions.FIncrStepSpeedFnc,
                Functions.FOnAlways, Functions.FOnOff, Functions.FDecrStepSpeedFnc
            };
        }

        /// <summary>
        /// Fill the combobox, including only specified functions
        /// </summary>
        /// <param name="functionsToInclude">The functions to include. If NULL, nothing is added</param>
        private void FillFunctionsCombobox_Include(List<Functions> functionsToInclude)
        {
            if (functionsToInclude == null)
                return;

            var itemToAdd = new List<CmbObject>();
            // Walks the master groups in their stored order, so the combo order follows
            // mCmbFunctionsItemCollection and not the include list.
            foreach (var listFunctions in mCmbFunctionsItemCollection)
            {
                // Before each new group, the last item added so far is flagged to draw a
                // separator. A group that adds nothing flags the same item again, and no separator
                // comes before the first item. Example: groups giving 2, 0 and 1 items yield one
                // separator, after the second item.
                if (itemToAdd.Count > 0)
                    itemToAdd[itemToAdd.Count - 1].AddingSeparator = true;

                foreach (var itemObject in listFunctions)
                {
                    // Only entries whose key is in the include set become items, with the key
                    // stored as an int and the entry's value as the text.
                    if (functionsToInclude.Contains(itemObject.Key))
                        itemToAdd.Add(new CmbObject((int) itemObject.Key, itemObject.Value));
                }
            }

            // Clears the flag on the final item so the list never ends with a separator. This also
            // covers the case where trailing groups added nothing.
            if (itemToAdd.Count > 0)
                itemToAdd[itemToAdd.Count - 1].AddingSeparator = false;

            // All collected items are handed to the combo in a single call.
            cmbFunction.AddItems(itemToAdd);
        }

        /// <summary>
        /// TTLD_02135 Add additional functions if connected to a RS232 interface
        /// </summary>
        private void AddRS232Function(List<Functions> functionsToInclude)
        {
            // Scans every input interface in tabel. The first one for which IsAVSoftInterface is
            // true adds FPassAsciiString and stops the scan, so the function is added at most once
            // per call.
            foreach (var inputInterface in this.tabel.InputInterfaces.Values)
            {
                if (inputInterface.IsAVSoftInterface())
                {
                    functionsToInclude.Add(Functions.FPassAsciiString);
                    break;
                }
            }
        }


        /// <summary>
        /// fillcmbLoad
        /// </summary>
        public void fillcmbLoad(int centrale, Views view)
        {
            // Rebuilds the load combo from scratch. MakeSortList supplies the candidates and also
            // returns whether an extra item may be appended at the end. A placeholder may be
            // inserted first, the candidates are added with display names, and then the stored
            // load is reselected.
            cmbLoad.Items.Clear();
            cmbLoad.Enabled = true;
            var add_all = false;
            var sortlist = new List<SortItem>();
            // MakeSortList fills sortlist through the reference and returns the add_all flag,
            // which replaces the initial false.
            add_all = this.MakeSortList(ref sortlist, centrale, view);
            var amount = sortlist.Count;
            bool NoFncSelected = false;
            // The first matching rule wins, so at most one placeholder is inserted, always at
            // index 0, which the later SelectedIndex = 0 relies on. Parent 20 with stored FOn and
            // an option other than 1 uses function 1 and load 0. Parents 12 and 25 at index 3 use
            // 20 and -1. A stored FHeatCool uses FHeatCool and 0.
            if (mParentFnc == 20 && mFncset.mFnc == (int) Functions.FOn && mParentOpt != 1)
            {
                cmbLoad.Items.Add(new SortItem(1, 0, RsmPSTxt.GetString("IDS_NoFnc"), centrale));
                NoFncSelected = true;
            }
            else if (mParentFnc == 12 && mParentIndex == 3)
            {
                cmbLoad.Items.Add(new SortItem(20, -1, RsmPSTxt.GetString("IDS_NoFnc"), centrale));
                NoFncSelected = true;
            }
            else if (mParentFnc == 25 && mParentIndex == 3)
            {
                cmbLoad.Items.Add(new SortItem(20, -1, RsmPSTxt.GetString("IDS_NoFnc"), centrale));
                NoFncSelected = true;
            }
            else if (mFncset.mFnc == (int) Functions.FHeatCool)
            {
                cmbLoad.Items.Add(new SortItem((int)Functions.FHeatCool, 0, RsmPSTxt.GetString("IDS_NoFnc"), centrale));
                NoFncSelected = true;
            }

            // With no candidates and no placeholder, the combo stays empty and its text is
            // blanked. A placeholder alone still takes the else path, whose loop then runs zero
            // times.
            if (amount == 0 && !NoFncSelected)
            {
                cmbLoad.Text = "";
            }
            else
            {
                for (var teller = 0; teller < amount; teller++)
                {
                    // Each candidate's display name comes from tabel.GetDisplayString, built from
                    // its centrale, function and load, and is set before the item is added.
                    sortlist[teller].SetNaam(this.tabel.GetDisplayString(sortlist[teller].mCen, sortlist[teller].GetFnc(), sortlist[teller].GetLd()));
                    cmbLoad.Items.Add(sortlist[teller]);
                }


                // A stored load of -1 skips matching entirely. The selection then stays empty
                // unless a placeholder is present to be chosen below.
                if (mFncset.Load != -1)
                {
                    this.SelectLoad();
                }

                // The placeholder is chosen only when nothing matched. Otherwise, when nothing is
                // selected, the text is blanked.
                if (NoFncSelected && (cmbLoad.SelectedIndex == -1))
                    cmbLoad.SelectedIndex = 0;
                else if (cmbLoad.SelectedIndex == -1)
                    cmbLoad.Text = "";
            }

            // These parent functions never get the extra item, whatever MakeSortList returned.
            if ((mParentFnc == 6) || (mParentFnc == 10) || (mParentFnc == 20) || (mParentFnc == 217) || (mParentFnc == 220) || (mParentFnc == 69) || (mParentFnc == 19) || (mParentFnc == 22))
            {
                add_all = false;
            }

            // The extra SortItem(-1, -1, -1) goes last, and only when tabel holds more than one
            // centrale; with a single centrale it is never added.
            if (add_all && (tabel.Centrales.Count > 1))
                cmbLoad.Items.Add(new SortItem(-1, -1, -1));
        }

        /// <summary>
        /// Selects the cmbLoad item that matches the stored load in up to three passes. The exact
        /// pass always runs. A second pass runs for FUpDimmer or FNSPreset, and a third for
        /// FMemory, each only while nothing is selected yet. Every pass stops at its first match.
        /// </summary>
        private void SelectLoad()
        {
            // loop over combo
            foreach (SortItem item in cmbLoad.Items)
            {
                // This test does not depend on the item, so every item goes through the same
                // branch. For FPassAsciiString the raw function, load and centrale fields are
                // compared directly; other functions compare TTAdres values.
                if (mFncset.GetFunctionSelectorFunction() == (int) Functions.FPassAsciiString )
                {
                    if (item.GetFnc() == mFncset.mFnc && item.GetLd() == mFncset.Load && item.mCen == mFncset.Centrale)
                    {
                        cmbLoad.SelectedItem = item;
                        break;
                    }
                }
                else if ((mFncset.mFnc == (int)Functions.FVariableMode ) && (mFncset.Act == (int)VariableActions.VVreg))
                {
                    // For FVariableMode with action VVreg, the item is compared with the extra
                    // function set's TTAdres instead of mFncset's own.
                    if (mFncset.GetExtraFncSet().GetTTAdres().Equals(new TTAdres((byte)item.mCen, (byte)item.GetFnc(), (short)item.GetLd())))
                    {
                        cmbLoad.SelectedItem = item;
                        break;
                    }
                }
                else if (mFncset.GetTTAdres().Equals(new TTAdres((byte) item.mCen, (byte) item.GetFnc(), (short) item.GetLd())))
                {
                    cmbLoad.SelectedItem = item;
                    break;
                }
            }

            if ((cmbLoad.SelectedIndex == -1) && ((mFncset.mFnc == (int) Functions.FUpDimmer) || (mFncset.mFnc == (int) Functions.FNSPreset)))
            {
                // select all addresses
                foreach (SortItem item in cmbLoad.Items)
                {
                    // The stored load is cast to ushort and bit 0x10000 is set before comparing.
                    // For example, stored load 5 on centrale 1 matches an item with load 0x10005
                    // (65541) on centrale 1, whatever the item's function.
                    if ((item.GetLd() == ((ushort) mFncset.Load | 0x10000)) && (item.mCen == mFncset.Centrale))
                    {
                        cmbLoad.SelectedItem = item;
                        break;
                    }
                }
            }
            // The FMemory fallback matches on load and centrale alone and ignores the item's
            // function.
            if ((cmbLoad.SelectedIndex == -1) && (mFncset.mFnc == (int) Functions.FMemory))
            {
                foreach (SortItem item in cmbLoad.Items)
                {
                    if ((item.GetLd() == mFncset.Load ) && (item.mCen == mFncset.Centrale))
                    {
                        cmbLoad.SelectedItem = item;
                        break;
                    }
                }

            }
        }
    }
}
