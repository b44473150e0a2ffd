/*
 * Five presets numbered 1 to 5; default(Presets), which is 0, is none of them.
 */
using be.cyladex.resources.Resources;
using be.cyladex.nbtbase.interfaces;

namespace be.cyladex.nbtfile.doip
{
    public enum Presets { DAY = 1, NIGHT = 2, STANDY = 3, COOLNIGHT = 4, COMPENSATION = 5 };
}
