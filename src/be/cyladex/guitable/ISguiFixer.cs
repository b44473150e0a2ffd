/*
 * Passes table fixing to the ISguiFixerEx extension and offers it through a shared static
 * instance, so callers need not construct one.
 */
using be.cyladex.guitable.guitable;
using be.cyladex.nbtbase.classes;


namespace be.cyladex.guitable
{
    public class ISguiFixer
    {
        public static ISguiFixer Instance = new ISguiFixer();

        public DoipGuiTable FixGuiTable(DoipGuiTable table)
        {
            return extensions.ISguiFixerEx.FixGuiButtonPositionsForIsgui(table);
        }
    }
}
