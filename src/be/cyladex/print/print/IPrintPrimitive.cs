using System.Drawing;

namespace be.cyladex.print.print
{
    /// <summary>
    /// A printable block that can be measured first, then drawn.
    /// </summary>
    public interface IPrintPrimitive
    {
        /// <summary>
        /// Calculates the heith this primitive would take if it would be printed
        /// </summary>
        /// <param name="graphics">Graphics to Calculate the given heith</param>
        /// <returns>The calculated heigth</returns>
        float CalculateHeight(PrintEngine engine, Graphics graphics);

        /// <summary>
        /// Draw this primitive to the given graphics element
        /// </summary>
        /// <param name="yPos">The Y coordinaat where this primitive should be printed</param>
        /// <param name="graphics">The graphics place where this element should be printed</param>
        /// <param name="elementBounds">The area where the element has to be printed</param>
        void Draw(PrintEngine engine, float yPos, Graphics graphics, Rectangle elementBounds);
    }
}
