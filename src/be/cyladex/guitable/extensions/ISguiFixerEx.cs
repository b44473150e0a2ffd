/*
 * Extension methods reposition icon buttons on each page of a table into one left-aligned column
 * per icon value. Buttons are grouped by mIcon. Within a group, buttons already placed (Top not
 * negative) come first in Top order, followed by the unplaced ones. Each button then gets Left 15
 * and a Top computed from its index.
 */
namespace be.cyladex.guitable.extensions {
    using System.Linq;
    using guitable;

    public static class ISguiFixerEx {
        public static DoipGuiTable FixGuiButtonPositionsForIsgui(this DoipGuiTable table) {
            foreach (var page in table.mPages) FixGuiButtonPage(page);
            return table;
        }
        private static GuiButton realignLef(this GuiButton button) {
            button.Left = 15;
            return button;
        }
        private static GuiButton realignTop(this GuiButton button, int index) {
            // Example: with Height 20, index 2 gives Top 65; index 0 always sits at 25.
            button.Top = (button.Height * index) + 25;
            return button;
        }
        private static void FixGuiButtonOnCategory(System.Collections.Generic.IEnumerable<GuiButton> buttonsToFix) {
            var index = 0;
            // The key is true for buttons with a negative Top, so the false group holds the placed
            // buttons that must keep their relative order.
            var availablePositions = buttonsToFix.GroupBy(x => x.Top < 0);
            var buttonsToReselect = new System.Collections.Generic.List<GuiButton>();
            if (availablePositions.Any(x => x.Key == false))
                buttonsToReselect = availablePositions.First(x => x.Key == false).OrderBy(x => x.Top).ToArray().ToList();
            if (availablePositions.Any(x => x.Key))
                buttonsToReselect = buttonsToReselect.Union(availablePositions.First(x => x.Key).OrderBy(x => x.Top).ToArray()).ToList();
            foreach (var button in buttonsToReselect) { button.realignLef().realignTop(index); index++; }
        }

        public static void FixGuiButtonPage(this GuiPage page) {
            // Items with icon 0 or below are left untouched.
            foreach (var g in page.mItems.Where(x => x.mIcon > 0).GroupBy(x=>x.mIcon))
                FixGuiButtonOnCategory(g.ToList());
        }
    }
}
