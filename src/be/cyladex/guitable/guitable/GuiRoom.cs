using System;
using System.Drawing;
using System.Collections;

namespace be.cyladex.guitable.guitable
{
    /// <summary>
    /// standardklasse voor een kamer
    /// </summary>
    [Serializable]
    public class GuiRoom
    {
        public string Name;
        public Color kleur;
        public ArrayList Items;

        /// <summary>
        /// Aanmaken van een kamer
        /// </summary>
        /// <param name="naam">Kamernaam</param>
        public GuiRoom(string naam)
        {
            // kleur stays Color.Empty until it is set.
            Name = naam;
            Items = new ArrayList();
        }
        public override string ToString()
        {
            return Name;
        }
        
    }
}
