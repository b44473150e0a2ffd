/*
 * Paints progress in a grid cell. The image cell draws the background and border, and then this
 * code draws its own bar or text inside the cell, shrunk by 3 pixels on each side.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace be.cyladex.prosoft.forms.Controls
{
    /// <summary>
    /// A cell that shows progress: an int value (0 to 100) as a bar with the percentage, any other
    /// value (a state such as "Waiting") as plain text. No image is formatted for it.
    /// </summary>
    public class DataGridViewProgressCell : DataGridViewImageCell
    {
        public DataGridViewProgressCell()
        {
            // An object value type lets one column hold both int percentages and text states.
            ValueType = typeof(object);
        }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            // Returning null leaves the base no formatted image to draw.
            return null;
        }

        protected override void Paint(Graphics g, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // ContentForeground is removed from the parts so the base draws no image, and the bar
            // and text go over the plain background.
            base.Paint(g, clipBounds, cellBounds, rowIndex, cellState, value, null, errorText, cellStyle,
                advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);
            // A null value leaves only the background and the border.
            if (value == null) return;

            Rectangle inner = Rectangle.Inflate(cellBounds, -3, -3);
            string text;
            if (value is int)
            {
                // Clamped to 0..100: 150 draws a full bar and "100 %", and -5 draws an empty bar
                // and "0 %". With an inner width of 94, a value of 40 gives 94*40/100 = 37 pixels
                // after integer division.
                int percent = Math.Max(0, Math.Min(100, (int)value));
                using (var bar = new SolidBrush(Color.FromArgb(120, 200, 120)))
                    g.FillRectangle(bar, inner.X, inner.Y, inner.Width * percent / 100, inner.Height);
                text = percent + " %";
            }
            else
                text = value.ToString();
            // The text is drawn over the bar in the cell style's font and fore colour, centred
            // both ways.
            TextRenderer.DrawText(g, text, cellStyle.Font, inner, cellStyle.ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
