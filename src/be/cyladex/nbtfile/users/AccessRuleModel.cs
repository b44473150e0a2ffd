/*
 * Bindable wrapper around a single AccessRule, using a DoipTable to name its reader. Every
 * property reads or writes the wrapped rule directly, so there is no separate model state to
 * restore.
 */
using System;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;

namespace be.cyladex.nbtfile.users
{
    public class AccessRuleModel : ViewModelBase
    {
        private AccessRule mAccessRule;
        private DoipTable mTable;

        /// <summary>
        /// Asks the table for every key, including NONE and ALL, which AccessRule.GetReaderName
        /// resolves from resources instead.
        /// </summary>
        public string ReaderName
        {
            get
            {
                return mTable.GetInputInterfaceName(mAccessRule.ReaderKey);
            }
        }
        /// <summary>
        /// Setting false goes through AccessRule, which empties both sets. For NONE and ALL keys
        /// the value read back stays fixed whatever was set.
        /// </summary>
        public bool Access
        {
            get
            {
                return mAccessRule.UserHasAccess;
            }
            set
            {
                if (mAccessRule.UserHasAccess != value)
                {

                    mAccessRule.UserHasAccess = value;
                    OnPropertyChanged("Access");
                }
            }
        }

        /// <summary>
        /// The names used in change notifications for the two HasDevice properties.
        /// </summary>
        public static string HAS_CONDITION_PROPERTY = "HasCondition";
        public bool HasCondition
        {
            get
            {
                return mAccessRule.Condition.HasDevice();
            }
        }
        public static string HAS_USER_FUNCTION_PROPERTY = "HasUserFunction";
        public bool HasUserFunction
        {
            get
            {
                return mAccessRule.Function.HasDevice();
            }
        }

        public AccessRuleModel(AccessRule accessRule, DoipTable table)
            : base(accessRule)
        {
            mAccessRule = accessRule;
            mTable = table;
        }

        /// <summary>
        /// Assignment is skipped when TTFncSet.Equals reports the sets equal, but HasCondition is
        /// notified either way.
        /// </summary>
        public TTFncSet Condition
        {
            get
            {
                return mAccessRule.Condition;
            }
            set
            {
                if (!mAccessRule.Condition.Equals(value))
                    mAccessRule.Condition = value;
                OnPropertyChanged(HAS_CONDITION_PROPERTY);
            }
        }

        public TTFncSet Function
        {
            get
            {
                return mAccessRule.Function;
            }
            set
            {
                if (!mAccessRule.Function.Equals(value))
                    mAccessRule.Function = value;
                OnPropertyChanged(HAS_USER_FUNCTION_PROPERTY);
            }
        }

        public bool IsReaderSpecific
        {
            get
            {
                return mAccessRule.IsReaderSpecific;
            }
        }
        
        /// <summary>
        /// Writes the rule's key directly and raises no notification.
        /// </summary>
        public int ReaderKey
        {
            get 
            {
                return mAccessRule.ReaderKey;
            }
            set 
            {
                mAccessRule.ReaderKey = value;
            }
        }

        public override void RestoreModelState()
        {
        }
    }
}
