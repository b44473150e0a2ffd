/*
 * Represents a named, indexed group of code descriptions. Code outside the assembly can read it,
 * but only the assembly can change its properties or add entries.
 */
using System;
using System.Collections.Generic;

namespace be.cyladex.irtable.irtable
{
    public class CodeCollection
    {
        public CodeCollection(string name, int nr)
        {
            this.Name = name;
            this.Index = nr;

            this.CodeDescriptions = new List<CodeDescription>();
        }


        public string Name { get; internal set; }

        public int Index { get; internal set; }

        public List<CodeDescription> CodeDescriptions { get; internal set; }

        /// <summary>
        /// Wraps the two strings in a new CodeDescription and appends it to the list the
        /// constructor created, so the list is never null here.
        /// </summary>
        internal void AddCodeDescription(String name, string deviceType)
        {
            this.CodeDescriptions.Add(new CodeDescription(name, deviceType));
        }


    }

}
