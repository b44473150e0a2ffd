/*
 * Adds a variant of AURUS_OLED_Interface that reports TDS 12032 and the picture resource of the
 * same name, and reports no rotation. When defaults are requested, it sets Orientation to 1 after
 * the base constructor has run, and it takes its default function sets unchanged from the base
 * class.
 */
using be.cyladex.resources.Resources;
using System.Resources;
using System.Drawing;
using be.cyladex.nbtfile;

namespace be.cyladex.nbtfile.doip.interfaces
{
    class AURUS_OLED_PLUS_Interface : AURUS_OLED_Interface
    {
        internal AURUS_OLED_PLUS_Interface(int kind, bool fillDefaults)
            : base(kind, fillDefaults)
        {
            if (fillDefaults) Orientation = 1;
        }

        public override Image GetImage(ResourceManager RsmPic)
        {
            return ((Image)RsmPic.GetObject("TDS12032"));
        }

        public override int GetTDS()
        {
            return 12032;
        }

        public override bool HasRotation()
        {
            return false;
        }

        public override void FillDefaultFunctionSets()
        {
            base.FillDefaultFunctionSets();
        }
        
    }
}
