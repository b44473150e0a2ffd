/*
 * Event data that carries one integer value to a handler.
 */
using System;

namespace NBTTABLE
{
    public class FncSelectorListener : EventArgs
    {
        public int mVal;

        public FncSelectorListener(int val)
        {
            this.mVal = val;
        }

    }
}
