/*
 * Read-only report of four bytes in positions 0 to 3. The second byte packs several flags, which
 * the Get methods decode.
 */
using be.cyladex.communication.MessageConverters.Attributes;

namespace be.cyladex.communication.Messages {
    public class ClcReportMessage {
        [PropertyOrder(0)]
        public byte State { get; private set; }
        [PropertyOrder(1)]
        public byte SafetyAndClcMotionState { get; private set; }
        [PropertyOrder(2)]
        public byte TargetInLux { get; private set; }
        [PropertyOrder(3)]
        public byte Error { get; private set; }


        /// <summary>
        /// The low nibble is the motion state, bit 7 means safety mode is enabled and bit 6 means
        /// it is active. For example, 0xC3 gives 3, true, true.
        /// </summary>
        public byte GetCLCMotionState() {
            return (byte)(SafetyAndClcMotionState & 0x0F);
        }

        public bool GetIsSafetyModeEnabled() {
            return (SafetyAndClcMotionState & 0x80) != 0;
        }

        public bool GetIsSafetyModeActive() {
            return (SafetyAndClcMotionState & 0x40) != 0;
        }
    }
}
