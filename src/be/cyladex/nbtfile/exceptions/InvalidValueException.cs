/*
 * Exception with no data, signalling an invalid value.
 */
using System;

namespace be.cyladex.nbtfile.exceptions {

    public class InvalidValueException : Exception {

        public InvalidValueException() : base() {

        }

    }
}
