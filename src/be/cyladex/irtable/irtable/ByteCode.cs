/*
 * Holds a raw code buffer as a byte array and can build a 256-byte frame from a payload. The frame
 * is a marker byte, then a length byte capped at 254, then the payload. Equality compares the
 * buffers element by element rather than by reference.
 */
using System;

namespace be.cyladex.irtable.irtable
{
    [Serializable]
    public class ByteCode
    {

        public byte[] Code;

        public ByteCode(byte[] co)
        {
            Code = co;
        }

        /// <summary>
        /// contrstucot waarbij de byte[] verwerkt wordt 
        /// </summary>
        public ByteCode(byte[] bytes, string direction)
        {

            // If bytes or direction is null, the catch below swallows the exception and Code keeps
            // whatever was written up to that point.
            try
            {

                this.Code = new byte[256];

                if (direction.Equals("WAIT"))
                    this.Code[0] = 0x30;
                else
                    this.Code[0] = 16;

                // Capping at 254 keeps the payload inside the 256-byte array. A 3-byte payload
                // gives Code[1] = 3 and fills indices 2 to 4. A 300-byte payload is cut to 254 and
                // fills indices 2 to 255 exactly.
                if (bytes.Length > 254)
                    this.Code[1] = 254;
                else
                    this.Code[1] = (byte)bytes.Length;

                for (int i = 2; i < this.Code[1] + 2; i++)
                    this.Code[i] = bytes[i - 2];
            }
            catch (Exception) { }
        }

        public ByteCode()
        {
            Code = new byte[256];
        }

        public override bool Equals(object obj)
        {
            if (obj != null && obj.GetType() == this.GetType())
            {
                ByteCode byt = (ByteCode)obj;

                for (int i = 0; i < this.Code.Length; i++)
                {
                    if (byt.Code[i] != this.Code[i])
                        return false;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
