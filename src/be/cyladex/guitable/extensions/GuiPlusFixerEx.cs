/*
 * Extension methods walk every page of a table, group each page's items by mIcon, and hand each
 * group, with its icon key, to a per-category step.
 */
namespace be.cyladex.guitable.extensions {
    using System.Linq;
    using guitable;
    using be.cyladex.nbtbase.constants;

    public static class GuiPlusFixerEx {
        public static DoipGuiTable FixGuiButtonPositionsForGuiPlus(this DoipGuiTable table) {
            foreach (var page in table.mPages) FixGuiButtonPage(page);
            return table;
        }
        private static void FixGuiButtonOnCategory(
int categorie, 
System.Collections.Generic.IEnumerable<GuiButton> buttonsToFix) {
        }
        public static void FixGuiButtonPage(this GuiPage page) {
            // Icon 0 items join only when their function is Sequence; items with a negative icon
            // are excluded.
            foreach (var g in page.mItems.Where(x => x.mIcon > 0 || (x.mIcon == 0 && x.mFncSet.mFnc == (int)Functions.Sequence)).GroupBy(x=>x.mIcon))
                FixGuiButtonOnCategory(g.Key, g.ToList());
        }
    }
}
