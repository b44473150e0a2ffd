/*
 * View model that edits an AccessRuleList against the readers of a DoipTable. Construction first
 * prunes and completes the rules against the table's card readers. ReaderKey sums up the list as
 * NONE, ALL, MULTIPLE or one reader key. Setting ReaderKey reshapes the list through the
 * transition method for the current and new state. RestoreModelState refills the list from the
 * saved state, and GetAccessRulesModel wraps each rule for binding.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;

namespace be.cyladex.nbtfile.users
{
    public class AccessRuleListModel : ViewModelBase
    {
        private DoipTable mDoipTable;
        private AccessRuleList mList;

        public AccessRuleListModel(DoipTable table, AccessRuleList list)
            : base(list)
        {
            mDoipTable = table;
            mList = list;
            mList.CheckAccessRules(mDoipTable.GetCardReaders());
        }

        public ReadOnlyCollection<AccessRule> GetAccesRules()
        {
            return mList.AccessRules;
        }

        public const string READERKEY_PROPERTY = "ReaderKey";
        /// <summary>
        /// More than one rule reads as READER_MULTIPLE. Otherwise the first rule's key is returned,
        /// and the placeholder gives NONE.
        /// </summary>
        public int ReaderKey
        {
            get 
            {
                if (mList.Count > 1)
                    return AccessRule.READER_MULTIPLE;
                if (mList.Count == 0)
                    return AccessRule.READER_NONE;
                return mList[0].ReaderKey;
            }
            // A value equal to the current one does nothing. NONE always clears the list. Any
            // other value dispatches on the current state, and any exception falls back to
            // clearing. The change notification is raised in every case except the no-op.
            set
            {
                if (ReaderKey == value)
                    return;
                try 
                {
                    if (value == AccessRule.READER_NONE)
                    {
                        ChangeKeyToNone();
                    }
                    else
                    {
                        switch (ReaderKey)
                        {
                            case AccessRule.READER_NONE:// none
                                if (value == AccessRule.READER_ALL)
                                    ChangeKeyFromNoneToAll();
                                else if (value == AccessRule.READER_MULTIPLE)
                                    ChangeKeyFromNoneToMultiple();
                                else
                                    ChangeKeyFromNoneToSingle(value);
                                break;
                            case AccessRule.READER_MULTIPLE:// multiple
                                if (value == AccessRule.READER_ALL)
                                    ChangeKeyFromMultipleToAll();
                                else
                                    ChangeKeyFromMultipleToSingle(value);
                                break;
                            case AccessRule.READER_ALL:// all
                                if (value == AccessRule.READER_MULTIPLE)
                                    ChangeKeyFromAllToMultiple();
                                else
                                    ChangeKeyFromAllToSingle(value);
                                break;
                            default:// single reader
                                if (value == AccessRule.READER_ALL)
                                    ChangeKeyFromSingleToAll();
                                else if (value == AccessRule.READER_MULTIPLE)
                                    ChangeKeyFromSingleToMultiple();
                                else
                                    ChangeKeyFromSingleToSingle(value);
                                break;
                        }
                    }
                }
                catch (Exception) 
                {
                    ChangeKeyToNone();
                }
                OnPropertyChanged(READERKEY_PROPERTY);
            }
        }

        /// <summary>
        /// After clearing, the list shows its NONE placeholder again.
        /// </summary>
        private void ChangeKeyToNone() 
        {
            mList.Clear();
        }

        /// <summary>
        /// Add removes the placeholder, and the new rule grants access.
        /// </summary>
        private void ChangeKeyFromNoneToSingle(int key) 
        {
            mList.Add(new AccessRule(key, true, null, null));
        }

        /// <summary>
        /// Adds one no-access rule per reader. With no readers the list stays at the placeholder,
        /// so ReaderKey reads back NONE.
        /// </summary>
        private void ChangeKeyFromNoneToMultiple() 
        {
            foreach (CardInputInterface reader in GetReaders())
            {
                mList.Add(new AccessRule(reader.Address.GetHashCode(), false, null, null));
            }
        }

        private void ChangeKeyFromNoneToAll() 
        {
            ChangeKeyFromNoneToSingle(AccessRule.READER_ALL);
        }

        /// <summary>
        /// The key is changed in place, so the access flag and sets are kept and no list event is
        /// raised.
        /// </summary>
        private void ChangeKeyFromSingleToAll() 
        {
            AccessRule rule = mList[0];
            rule.ReaderKey = AccessRule.READER_ALL;
        }

        /// <summary>
        /// The rule is read before Clear. It is kept only if its key still matches a reader's
        /// address hash, and every other reader gets a new rule without access.
        /// </summary>
        private void ChangeKeyFromSingleToMultiple() 
        {
            AccessRule rule = mList[0];
            mList.Clear();
            foreach (CardInputInterface reader in GetReaders())
            {
                if (reader.Address.GetHashCode() == rule.ReaderKey)
                    mList.Add(rule);
                else
                    mList.Add(new AccessRule(reader.Address, false, null, null));
            }
        }

        private void ChangeKeyFromSingleToSingle(int key) 
        {
            AccessRule rule = mList[0];
            rule.ReaderKey = key;
        }

        /// <summary>
        /// The stored flag that ALL hid behind a forced true becomes visible again.
        /// </summary>
        private void ChangeKeyFromAllToSingle(int key) 
        {
            AccessRule rule = mList[0];
            rule.ReaderKey = key;
        }

        private void ChangeKeyFromAllToMultiple() 
        {
            AccessRule rule = mList[0];
            mList.Clear();
            foreach (CardInputInterface reader in GetReaders())
            {
                // UserHasAccess is read while the key is ALL, so it is always true. Every reader
                // therefore gets access plus its own copy of the condition and function.
                mList.Add(new AccessRule(reader.Address, rule.UserHasAccess, rule.Condition.Clone(), rule.Function.Clone()));
            }
        }

        /// <summary>
        /// Keeps the existing rule for the chosen key if one exists, otherwise creates a new rule
        /// with access. All other rules are discarded.
        /// </summary>
        private void ChangeKeyFromMultipleToSingle(int key) 
        {
            AccessRule rule = null;
            foreach (AccessRule r in mList.AccessRules)
            {
                if (r.ReaderKey == key) 
                {
                    rule = r;
                    break;
                }
            }
            mList.Clear();
            if (rule != null)
                mList.Add(rule);
            else
                mList.Add(new AccessRule(key, true, null, null));
        }

        /// <summary>
        /// Clearing first drops every reader-specific rule and its sets, so the ALL rule starts
        /// with access and empty sets.
        /// </summary>
        private void ChangeKeyFromMultipleToAll() 
        {
            ChangeKeyToNone();
            ChangeKeyFromNoneToAll();
        }

        /// <summary>
        /// The rule objects stored in ModelState are re-added themselves, not copies, and each Add
        /// raises AccessRulesChanged.
        /// </summary>
        public override void RestoreModelState()
        {
            mList.Clear();
            AccessRuleList list = (AccessRuleList)ModelState;
            foreach (AccessRule a in list.AccessRules)
            {
                mList.Add(a);
            }
        }

        /// <summary>
        /// Keeps only the table's input interfaces that are CardInputInterface, in the dictionary's
        /// enumeration order.
        /// </summary>
        public List<CardInputInterface> GetReaders() 
        {
            List<CardInputInterface> list = new List<CardInputInterface>();
            foreach (KeyValuePair<int, InputInterface> item in mDoipTable.InputInterfaces)
            {
                if (item.Value is CardInputInterface)
                    list.Add(item.Value as CardInputInterface);
            }
            return list;
        }

        /// <summary>
        /// Builds new wrappers on each call. They wrap the live rules, so edits made through them
        /// change this list's rules directly.
        /// </summary>
        public BindingList<AccessRuleModel> GetAccessRulesModel() 
        {
            BindingList<AccessRuleModel> list = new BindingList<AccessRuleModel>();
            foreach (AccessRule a in mList.AccessRules)
                list.Add(new AccessRuleModel(a, mDoipTable));
            return list;
        }
    }
}
