/*
 * A holder for a service subscription's name, set at construction and changeable afterwards.
 */
using System;

namespace be.cyladex.nbtfile.doip
{
    public class TTServiceSubScription
    {
        public String Name { get; set; }

        public TTServiceSubScription(String name)
        {
            this.Name = name;
        }
    }
}
