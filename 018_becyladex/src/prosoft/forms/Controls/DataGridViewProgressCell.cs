using System;
using System.Drawing;
using System.Windows.Forms;

namespace be.cyladex.prosoft.forms.Controls
{
    /// <summary>
    /// A grid cell showing progress: an int value (0 to 100) is drawn as a bar with its
    /// percentage, any other value (a state such as "Waiting") as plain text.
    /// </summary>
    public class DataGridViewProgressCell : DataGridViewImageCell
    {
        public DataGridViewProgressCell()
        {
            ValueType = typeof(object);
        }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            System.ComponentModel.TypeConverter valueTypeConverter, System.ComponentModel.TypeConverter formattedValueTypeConverter,
            DataGridViewDataErrorContexts context)
        {
            // The bar is painted here, so the image cell's own picture is left empty.
            return null;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText,
                cellStyle, advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);
            if ((paintParts & DataGridViewPaintParts.ContentForeground) == 0 || value == null) return;

            Rectangle inner = new Rectangle(cellBounds.X + 2, cellBounds.Y + 2, cellBounds.Width - 5, cellBounds.Height - 5);
            string text;
            if (value is int)
            {
                int percent = Math.Max(0, Math.Min(100, (int) value));
                graphics.FillRectangle(Brushes.LightGreen, inner.X, inner.Y, inner.Width * percent / 100, inner.Height);
                graphics.DrawRectangle(Pens.Gray, inner);
                text = percent + " %";
            }
            else
                text = value.ToString();
            TextRenderer.DrawText(graphics, text, cellStyle.Font, inner, cellStyle.ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
