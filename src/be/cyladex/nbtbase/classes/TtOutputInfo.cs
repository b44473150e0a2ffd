/*
 * Clone returns a new TTOutputInfo; the class has no state to copy.
 */
using System.Windows.Forms;

namespace be.cyladex.nbtbase.classes
{
    public class TTOutputInfo
    {
        public TTOutputInfo Clone()
        {
            TTOutputInfo t = new TTOutputInfo();

            return t;
        }


    }

}
