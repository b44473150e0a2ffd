/*
 * Internal exception with no data, signalling a failed screen file creation.
 */
using System;

namespace be.cyladex.nbtfile.exceptions {

    class ScreenFileCreateException : Exception {

        public ScreenFileCreateException() : base() {

        }

    }

}
