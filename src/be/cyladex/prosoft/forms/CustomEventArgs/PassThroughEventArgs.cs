/*
 * Event arguments carrying one arbitrary object, set at construction and read-only to handlers.
 */
using System;

namespace be.cyladex.prosoft.forms.CustomEventArgs
{
    public class PassThroughEventArgs : EventArgs
    {
        public object DataObject { get; private set; }

        public PassThroughEventArgs(object dataObject)
        {
            DataObject = dataObject;
        }
    }
}
