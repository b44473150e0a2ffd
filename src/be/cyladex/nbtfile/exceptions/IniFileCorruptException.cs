/*
 * Internal exception with no data, signalling a corrupt ini file.
 */
using System;

namespace be.cyladex.nbtfile.exceptions {

    class IniFileCorruptException : Exception {

        public IniFileCorruptException() : base() {

        }

    }

}
