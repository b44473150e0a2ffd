/*
 * Holds five start offsets, for inputs, sensors, audio zones, audio sources and others. They can
 * be built from separate values or from an array.
 */
namespace be.cyladex.nbtfile.classes
{
    public class InputStartOffsets
    {
        public int InpStart { get; set; }
        public int SensorStart { get; set; }
        public int AudZoneStart { get; set; }
        public int AudSourceStart { get; set; }
        public int OtherStart { get; set; }

        /// <summary>
        /// The array must have at least five elements, read in the fixed order inputs, sensors,
        /// audio zones, audio sources, others. A shorter array throws, and extra elements are
        /// ignored.
        /// </summary>
        public InputStartOffsets(int[] offsets)
        {
            InpStart = offsets[0];
            SensorStart = offsets[1];
            AudZoneStart = offsets[2];
            AudSourceStart = offsets[3];
            OtherStart = offsets[4];
        }

        public InputStartOffsets(int inpStart, int senStart, int audZoneStart, int audSourceStart, int otherstart)
        {
            InpStart = inpStart;
            SensorStart = senStart;
            AudZoneStart = audZoneStart;
            AudSourceStart = audSourceStart;
            OtherStart = otherstart;
        }
    }
}
