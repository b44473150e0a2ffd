/*
 * Base for users and groups: holds the numeric id and the access-rule list, and reads and writes
 * them in the Nbt line format. InitFromNbt takes the id and name from fields 1 and 2 of the header
 * line. Later lines go through ProcesLineFromNbt, which sends option lines to the subclass hook,
 * turns '+' lines into new access rules and passes every other line to the rule list. Subclasses
 * call CopyStateTo to copy the name and rules when cloning or restoring.
 */
using System;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.print.print;

namespace be.cyladex.nbtfile.users
{
    public abstract class UserGroupBase : NbtObject, IDeviceSearchable
    {
        public int mId;
        public AccessRuleList AccessRules = new AccessRuleList();

        #region Nbt

        internal virtual void CopyStateTo(UserGroupBase ugb)
        {
            // A null name leaves the target's name unchanged rather than clearing it.
            if (Name != null)
                ugb.Name = string.Copy(Name);
            // Target rules are cleared and refilled with clones, so both objects end up with equal
            // but independent rule lists.
            ugb.AccessRules.Clear();
            foreach (var ac in AccessRules)
                ugb.AccessRules.Add((AccessRule)ac.Clone());
        }

        public override void WriteToNbt(NbtStreamWriter stwr, DoipTable table)
        {
            AccessRules.WriteToNbt(stwr, table);
        }

        public override void InitFromNbt(string line, Int32 version)
        {
            var arrayLine = line.Split(';');
            mId = Int32.Parse(arrayLine[1].Trim());
            Name = arrayLine[2].Trim();
        }

        public override void ProcesLineFromNbt(DoipTable table, string line, int version, bool fixAudioZoneLoad = false)
        {
            if (line.StartsWith("o"))
            {
                ProcessOptionLineFromNbt(line, version);
            }
            else if (line.StartsWith("+"))
            {
                // The new rule is added only when no existing rule is Equal to it, so repeated '+'
                // lines do not duplicate rules.
                AccessRule r = new AccessRule();
                r.InitFromNbt(line, version);
                bool exists = false;
                foreach (var a in AccessRules)
                    if (a.Equals(r))
                    { exists = true; break; }
                if (!exists)
                    AccessRules.Add(r);
            }
            else
            {
                AccessRules.ProcesLineFromNbt(table, line, version, false);
            }
        }

        /// <summary>
        /// Empty by default; User overrides it to read its option fields.
        /// </summary>
        protected virtual void ProcessOptionLineFromNbt(string line, int version)
        {

        }

        internal void ClearAccessRules()
        {
            AccessRules.Clear();
        }

        internal void PrintAccessRules(PrintElement element, DoipTable table)
        {
            foreach (var a in AccessRules.AccessRules)
                a.Print(element, table);
        }

        #endregion


        /// <summary>
        /// True as soon as any access rule references the device. An empty rule list gives false.
        /// </summary>
        public bool SearchDeviceInFunctionSets(int cen, int fnc, int ld)
        {
            foreach (var r in AccessRules)
            {
                if (r.SearchDeviceInFunctionSets(cen, fnc, ld)) return true;
            }
            return false;
        }
    }
}
