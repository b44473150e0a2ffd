using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace be.cyladex.nbtbase.usercontrols
{
    /// <summary>
    /// A check box column drawn as radio buttons, for a choice of one row. The cells hold a bool
    /// like check box cells; the grid's owner clears the other rows when one is checked.
    /// </summary>
    public class DataGridViewRadioButtonColumn : DataGridViewCheckBoxColumn
    {
        public DataGridViewRadioButtonColumn()
        {
            CellTemplate = new DataGridViewRadioButtonCell();
        }
    }

    public class DataGridViewRadioButtonCell : DataGridViewCheckBoxCell
    {
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText,
                cellStyle, advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);
            if ((paintParts & DataGridViewPaintParts.ContentForeground) == 0) return;

            bool on = formattedValue is CheckState ? (CheckState) formattedValue == CheckState.Checked
                : formattedValue is bool && (bool) formattedValue;
            Size glyph = RadioButtonRenderer.GetGlyphSize(graphics, RadioButtonState.CheckedNormal);
            Point at = new Point(cellBounds.X + (cellBounds.Width - glyph.Width) / 2,
                cellBounds.Y + (cellBounds.Height - glyph.Height) / 2);
            RadioButtonRenderer.DrawRadioButton(graphics, at,
                on ? RadioButtonState.CheckedNormal : RadioButtonState.UncheckedNormal);
        }
    }
}
