using System;

namespace be.cyladex.nbtbase.csv.annotations
{
    /// <summary>The column of a property in a CSV row.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class Position : Attribute
    {
        public Position(int position)
        {
            PositionValue = position;
        }

        public int PositionValue { get; private set; }
    }
}
