/*
 * Abstract base for objects read from and written to a line-based file format. It holds a name
 * that calls OnNameChanged only when the value really changes, and offers a helper that turns free
 * text into a single clean line before it is written. The two parsing methods throw
 * NotImplementedException unless a subclass overrides them. Every subclass must supply Clone and
 * WriteToNbt.
 */
using be.cyladex.nbtbase.csv.annotations;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.interfaces;
using System;

namespace be.cyladex.nbtfile.doip
{
    public abstract class NbtObject : ICloneable, INbtWritable
    {
        public const string NAME_PROPERTY = "Name";

        private string mName;

        [Position(0)]
        public virtual string Name
        {
            get
            {
                return mName;
            }
            set
            {
                // Compares by string value, so assigning the current name again does not call
                // OnNameChanged.
                if (!(mName == value))
                {
                    mName = value;
                    OnNameChanged();
                }
            }
        }

        /// <summary>
        /// Blank or whitespace-only input gives a single space. Otherwise line breaks are removed,
        /// semicolons become commas and the result is trimmed; for example " a;b\n " becomes "a,b".
        /// A null argument throws NullReferenceException at the Trim call.
        /// </summary>
        public string CheckStringForNbt(string s)
        {
            if (s.Trim().Equals(""))
            {
                return " ";
            }
            if (s.Contains("\r\n"))
            {
                s = s.Replace("\r\n", "");
            }
            if (s.Contains("\n"))
            {
                s = s.Replace("\n", "");
            }
            if (s.Contains(";"))
            {
                s = s.Replace(';', ',');
            }
            return s.Trim();
        }

        protected virtual void OnNameChanged()
        {
        }

        /// <summary>
        /// Subclasses that are loaded through this method must override it, because the base
        /// version always throws.
        /// </summary>
        public virtual void InitFromNbt(string line, int version)
        {
            throw new NotImplementedException();
        }

        public virtual void ProcesLineFromNbt(DoipTable doipTabel, string line, int version, bool fixAudioZone = false)
        {
            throw new NotImplementedException();
        }

        public abstract object Clone();

        public abstract void WriteToNbt(NbtStreamWriter stwr, DoipTable table);
    }
}
