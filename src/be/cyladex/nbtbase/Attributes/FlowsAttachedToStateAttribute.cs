/*
 * Attribute allowed once per field, inherited by derived types, that keeps the list of flow names
 * given to its constructor.
 */
using System;

namespace be.cyladex.nbtbase.Attributes
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class FlowsAttachedToStateAttribute : Attribute
    {
        /// <summary> ctor </summary>
        public FlowsAttachedToStateAttribute(params String[] flowAttachedToState)
        {
            // With no arguments the params array is empty rather than null.
            FlowAttachedToState = flowAttachedToState;
        }

        public String[] FlowAttachedToState { get; private set; }
    }
}
