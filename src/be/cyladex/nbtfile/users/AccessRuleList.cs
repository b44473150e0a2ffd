/*
 * Keeps the ordered access rules of one owner and never shows them as empty. Reading AccessRules
 * inserts a placeholder rule with key NONE and no access. Add and AddRange remove that placeholder
 * first, and AccessRulesChanged fires after Add, AddRange, Clear and any pruning in
 * CheckAccessRules. For NBT, every rule is written in turn, and each line read is handed to the
 * last rule.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;

namespace be.cyladex.nbtfile.users
{
    public class AccessRuleList : ICloneable, INbtWritable, IEnumerable<AccessRule>
    {
        public event AccesRuleListChangedHandler AccessRulesChanged;

        List<AccessRule> mAccessRules = new List<AccessRule>();

        /// <summary>
        /// This getter changes the list, so Count is at least 1 and index 0 always exists.
        /// </summary>
        public ReadOnlyCollection<AccessRule> AccessRules
        {
            get
            {
                if (mAccessRules == null)
                    mAccessRules = new List<AccessRule>();
                if (mAccessRules.Count == 0)
                    mAccessRules.Add(new AccessRule(AccessRule.READER_NONE, false, null, null));
                return mAccessRules.AsReadOnly();
            }
        }

        public int Count
        {
            get 
            {
                return AccessRules.Count;
            }
        }
        /// <summary>
        /// The getter reads through AccessRules, so the placeholder can be returned. The setter
        /// writes to the raw list and raises no event.
        /// </summary>
        public AccessRule this[int index]
        {
            get
            {
                return AccessRules[index];
            }
            set
            {
                mAccessRules[index] = value;
            }
        }

        /// <summary>
        /// Deep-copies each rule through Add. A list holding only the placeholder therefore clones
        /// to a single NONE rule.
        /// </summary>
        public object Clone()
        {
            AccessRuleList list = new AccessRuleList();
            foreach (AccessRule rule in AccessRules)
            {
                list.Add((AccessRule)rule.Clone());
            }
            return list;
        }

        public void Add(AccessRule ar)
        {
            DeleteDefaultItemFromList();
            mAccessRules.Add(ar);
            OnAccessRulesChanged();
        }
        private void OnAccessRulesChanged() 
        {
            if (AccessRulesChanged != null) AccessRulesChanged();
        }

        internal void AddRange(IEnumerable<AccessRule> list)
        {
            DeleteDefaultItemFromList();
            mAccessRules.AddRange(list);
            OnAccessRulesChanged();
        }

        /// <summary>
        /// Clears the list whenever the first rule has key NONE, not only when it is the
        /// placeholder. Reading AccessRules inside HasAccessRules first inserts the placeholder if
        /// the list is empty.
        /// </summary>
        private void DeleteDefaultItemFromList()
        {
            if (!HasAccessRules())
                mAccessRules.Clear();
        }

        public void WriteToNbt(NbtStreamWriter stwr, DoipTable table)
        {
            foreach (AccessRule rule in AccessRules)
                rule.WriteToNbt(stwr, table);
        }

        public void InitFromNbt(string line, int version)
        {
        }

        /// <summary>
        /// Each line goes to the last rule, so a rule must be added before its "-" lines arrive. If
        /// none has been added, the lines go to the placeholder.
        /// </summary>
        public void ProcesLineFromNbt(DoipTable table, string line, int version, bool fixAudioZoneLoad = false)
        {
            AccessRules[AccessRules.Count - 1].ProcesLineFromNbt(table, line, version, fixAudioZoneLoad);
        }

        internal void Clear()
        {
            mAccessRules.Clear();
            OnAccessRulesChanged();
        }

        public bool HasAccessRules()
        {
            if (AccessRules[0].ReaderKey == AccessRule.READER_NONE)
                return false;
            return true;
        }

        /// <summary>
        /// Drops reader-specific rules whose key matches no reader address hash, then gives each
        /// reader without a rule a new rule without access. For example, with rules for readers A,
        /// B and C, where C has been removed and D added, A and B remain and D is appended. If only
        /// one rule survives, no readers are added.
        /// </summary>
        internal void CheckAccessRules(List<CardInputInterface> list)
        {
            // A single NONE or ALL rule is valid whatever the readers, so it is left untouched.
            if (Count == 1) 
            {
                if (!AccessRules[0].IsReaderSpecific) return;
            }
            bool changed = false;
            for (int i = 0; i < Count; i++) 
            {
                if (AccessRules[i].IsReaderSpecific && !CheckReaderKey(AccessRules[i].ReaderKey, list))
                {
                    this.mAccessRules.RemoveAt(i);
                    // Steps back so the element shifted into index i is not skipped. If the list
                    // empties, Count reads 1 through the placeholder, which is not
                    // reader-specific.
                    i--;
                    changed = true;
                }
            }
            if (changed) OnAccessRulesChanged();
            if (Count > 1) 
            {
                foreach (CardInputInterface input in list)
                {
                    // Each Add here raises AccessRulesChanged again.
                    if (GetAccessRule(input.Address.GetHashCode()) == null)
                        Add(new AccessRule(input.Address, false, null, null));
                }
            }
        }

        private AccessRule GetAccessRule(int key) 
        {
            foreach (AccessRule r in AccessRules)
                if (r.ReaderKey == key) return r;
            return null;
        }

        private bool CheckReaderKey(int key, List<CardInputInterface> list) 
        {
            foreach (CardInputInterface input in list)
            {
                if (input.Address.GetHashCode() == key) return true;
            }
            return false;
        }



        public IEnumerator<AccessRule> GetEnumerator()
        {
            return AccessRules.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return AccessRules.GetEnumerator();
        }
    }
}
