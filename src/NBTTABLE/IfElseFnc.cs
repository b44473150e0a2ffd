/*
 * Stores a conditional function made of three function sets: the condition, the set used when it
 * is true and the set used when it is false. It can clear a deleted function set from all three,
 * copy itself deeply by binary serialization and convert itself to a TTIfElseFnc through
 * GConvertor.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Resources;
using System.IO;
using be.cyladex.print.print;

using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;

namespace NBTTABLE
{
    #region IfElseFnc
    [Serializable()]
    public class IfElseFnc : TTObject, System.ICloneable, IPrintable
    {
        private FncSet mCondition;
        private FncSet mContrue;
        private FncSet mConfalse;

        #region IPrintable Members

        public int RequiredPages
        {
            get { return 1; }
        }

        #endregion
        public IfElseFnc(String name, FncSet condition, FncSet contrue, FncSet confalse)
            : base(name)
        {
            this.mCondition = condition;
            this.mContrue = contrue;
            this.mConfalse = confalse;
        }
        /// <summary>
        /// The name-only constructor starts with a FncSet(60, -1) condition and two empty branch
        /// sets.
        /// </summary>
        public IfElseFnc(String name)
            : base(name)
        {
            mCondition = new FncSet(60, -1);
            mConfalse = new FncSet();
            mContrue = new FncSet();
        }

        /// <summary>
        /// Calls ClearIfEqual on all three sets, so a function set used in more than one place is
        /// cleared from each of them.
        /// </summary>
        public void DeleteFncSet(FncSet f)
        {
            this.mCondition.ClearIfEqual(f);
            this.mContrue.ClearIfEqual(f);
            this.mConfalse.ClearIfEqual(f);
        }
        public FncSet GetCondition() { return mCondition; }
        public FncSet GetConTrue() { return mContrue; }
        public FncSet GetConFalse() { return mConfalse; }

        public IfElseFnc Clone()
        {
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            formatter.Serialize(stream,this);

            stream.Position = 0;

            return (IfElseFnc)formatter.Deserialize(stream);
        }

        /// <summary>
        /// The setters keep the caller's reference without copying it, so later changes to that
        /// FncSet show up here.
        /// </summary>
        public void SetConFalse(FncSet fncSet)
        {
            this.mConfalse = fncSet;
        }
        public void SetConTrue(FncSet fncSet)
        {
            this.mContrue = fncSet;
        }

        public void SetCondition(FncSet fncSet)
        {
            mCondition = fncSet;
        }
        #region IPrintable Members


		public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
		{
		}


		#endregion



		/// <summary>
		/// The caller supplies the number; each of the three sets is converted separately against
		/// the same table.
		/// </summary>
		internal TTIfElseFnc ConvertToTTIfElseFnc(DoipTable doipt, Int16 nr)
		{
			return new TTIfElseFnc(this.Name, nr, GConvertor.ConvertFncSet(mCondition, doipt), GConvertor.ConvertFncSet(mContrue, doipt), GConvertor.ConvertFncSet(mConfalse, doipt));
		}
    }
    #endregion
}
