/*
 * Exception with no data, signalling that an icon room isn't needed.
 */
using System;

namespace be.cyladex.nbtfile.exceptions
{
    public class IconRoomNotNeededException : Exception
    {

        public IconRoomNotNeededException()
            : base()
        {
        }

    }
}
