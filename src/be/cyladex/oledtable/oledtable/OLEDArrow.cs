/*
 * Holds one named arrow image and the name of its opposite arrow, so one lookup can reach both
 * halves of a pair.
 */
using System;
using System.Drawing;

namespace be.cyladex.oledtable.oledtable
{
    public class OLEDArrow
    {
        public String mName;
        public String mCounterPart;
        public Image mImage;
      
        public OLEDArrow(String name, Image img, string counterpart)
        {
            mName = name;
            mCounterPart = counterpart;
            mImage = img;
        }
    }
}
