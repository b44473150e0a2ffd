/*
 * Holds one audio input slot of a zone: its number, whether it is available, and its central unit
 * number.
 */
namespace be.cyladex.nbtfile.doip
{
    public class TTAudZoneInput
    {
        public TTAudZoneInput(int nr, bool a, int centralNr)
        {
            this.Nr = nr;
            this.Available = a;
            this.CentralNr = centralNr;
        }


        public int Nr { get; set; }
        public bool Available { get; set; }
        public int CentralNr { get; set; }
    }

}
