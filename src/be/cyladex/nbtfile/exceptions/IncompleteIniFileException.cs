/*
 * Exception that can carry one object in mObject; the internal constructor sets it, and the public
 * constructor leaves it null.
 */
using System;

namespace be.cyladex.nbtfile.exceptions {

    public class IncompleteIniFileException : Exception {

        public object mObject = null;

        public IncompleteIniFileException() : base() {

        }

        internal IncompleteIniFileException(object o) {
            mObject = o;
        }

    }

}
