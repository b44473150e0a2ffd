/*
 * Represents an if/else function made of three function sets: a condition, a set to run when it is
 * true, and one to run when it is false. The constructors either take the three sets or build
 * defaults. Clone duplicates all three sets. Print writes each set under a localized heading.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using be.cyladex.print.print;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.resources.Resources;

namespace be.cyladex.nbtfile.doip
{
    public class TTIfElseFnc : TTDevice, ICloneable, IPrintable
    {
        public int RequiredPages
        {
            get
            {
                return 1;
            }
        }
        #region Local Variables
        /// <summary>
        /// function set that must be executed once
        /// to form the condition as a whole.
        /// </summary>
        public TTFncSet mCondition;
        /// <summary>
        /// function set to be executed if the condition is true.
        /// </summary>
        public TTFncSet mContrue;
        /// <summary>
        /// function set to be executed if the condition is not true.
        /// </summary>
        public TTFncSet mConfalse;
        #endregion

        #region Constructor

        /// <summary>
        /// Address uses central unit 0 and the conditional-function type. The three sets are stored
        /// by reference, not copied.
        /// </summary>
        public TTIfElseFnc(String name, Int16 nr, TTFncSet condition, TTFncSet contrue, TTFncSet confalse):
            base(name, new TTAdres((byte)0, ClsGlb.TYPE_CONDITIONAL_FUNCTION, nr))   
        {
            mCondition = condition;
            mContrue = contrue;
            mConfalse = confalse;
        }
        public TTIfElseFnc(String name, Int16 nr):
            base(name, new TTAdres((byte)0, ClsGlb.TYPE_CONDITIONAL_FUNCTION, nr))    
        {
            // The condition gets a preset function set from these constructor arguments. Both
            // branches start as empty default sets.
            mCondition = new TTFncSet((byte)60, (short)-1, (byte)0, (byte)0, (byte)255, (byte)0);
            mConfalse = new TTFncSet();
            mContrue = new TTFncSet();
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Clones each of the three sets, so edits to the copy do not reach the original.
        /// </summary>
        public override Object Clone()
        {
            return new TTIfElseFnc(
                    string.Copy(Name), 
                    mAdres.mNr, 
                    (TTFncSet)mCondition.Clone(), 
                    (TTFncSet)mContrue.Clone(), 
                    (TTFncSet)mConfalse.Clone());
        }

        #endregion

        #region IPrintable Members
       
        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
            ShortNames rSN = new ShortNames();

            string madress = GetDisplayString(true, true, tabel);
            element.AddText(madress, 4, 1);
            element.AddBlankLine(6);

            //ifcondition
            FncSelector rFncSel = new FncSelector();
            rFncSel.setTables(tabel);
            rFncSel.setFncSet(mCondition, -1);
            // Only the condition selector is told its parent is a conditional function at index 0.
            // The branch selectors are left without a parent, which can affect the level text they
            // produce.
            rFncSel.setParentFnc(ClsGlb.TYPE_CONDITIONAL_FUNCTION);
            rFncSel.setParentIndex(0);

            ResourceManager resmgr = new ResourceManager(
                "be.cyladex.resources.Resources.TwoFunctionForm", typeof(ProsoftNames).Assembly);
            element.AddText(resmgr.GetString("FNC_IFELSE1"), 3, 10);
            element.AddText(new String[] { 
                rFncSel.GetLevelString(), 
                rSN.FncShort[(int)mCondition.mFnc],
                tabel.MakeString(mCondition.mFnc, mCondition.Load, mCondition.Centrale)}, 
                new int[] { 20, 90, 130 }, 3);

            //if true
            rFncSel = new FncSelector();
            rFncSel.setTables(tabel);
            rFncSel.setFncSet(mContrue, -1);
            element.AddText(resmgr.GetString("FNC_IFELSE4"), 3, 10);
            element.AddText(new String[] { 
                rFncSel.GetLevelString(), 
                rSN.FncShort[(int)mContrue.mFnc],
                tabel.MakeString(mContrue.mFnc,mContrue.Load, mContrue.Centrale)}, 
                new int[] { 20, 90, 130 }, 3);

            //if false
            rFncSel = new FncSelector();
            rFncSel.setTables(tabel);
            rFncSel.setFncSet(mConfalse, -1);
            element.AddText(resmgr.GetString("FNC_IFELSE5"), 3, 10);
            element.AddText(new String[] { 
                rFncSel.GetLevelString(), 
                rSN.FncShort[(int)mConfalse.mFnc],
                tabel.MakeString(mConfalse.mFnc, mConfalse.Load, mConfalse.Centrale)}, 
                new int[] { 20, 90, 130 }, 3);
            element.AddBlankLine();
        }
        #endregion

        /// <summary>
        /// Returns a new list in the fixed order condition, true branch, false branch. Changing
        /// that list does not change the fields.
        /// </summary>
        public override IEnumerable<TTFncSet> GetAllFunctionSets()
        {
            return new List<TTFncSet>() { mCondition, mContrue, mConfalse };
        }
    }

}
