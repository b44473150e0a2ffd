/*
 * Passes table fixing to the GuiPlusFixerEx extension and offers it through a shared static
 * instance, so callers need not construct one.
 */
using be.cyladex.guitable.guitable;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.guitable
{
    public class GuiPlusFixer
    {
        public static GuiPlusFixer Instance = new GuiPlusFixer();

        public DoipGuiTable FixGuiTable(DoipGuiTable table)
        {
            return extensions.GuiPlusFixerEx.FixGuiButtonPositionsForGuiPlus(table);
        }
    }
}
