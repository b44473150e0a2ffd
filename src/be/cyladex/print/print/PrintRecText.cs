/*
 * Prints a text centred horizontally inside a black rectangular frame as wide as the element
 * bounds.
 */
using System;
using System.Drawing;

namespace be.cyladex.print.print
{
   class PrintRecText : IPrintPrimitive
   {
      private String mText;
      private Font mFont = new Font("Arial", 14, FontStyle.Bold);

      public PrintRecText(String text)
      {
         mText = text;
      }


      public float CalculateHeight(PrintEngine engine, Graphics graphics)
      {
         // The height is the font height plus 8 units of padding above and below. Draw recomputes
         // the same value, so the frame matches the space reserved here.
         float height = mFont.GetHeight() + 2 * 8;

         return height;
      }

      public void Draw(PrintEngine engine, float yPos, Graphics graphics, Rectangle elementBounds)
      {
         float height = mFont.GetHeight() + 2 * 8;
         Pen pen = new Pen(Color.Black);
         graphics.DrawRectangle(pen, elementBounds.Left, yPos, elementBounds.Width, height);
         String drawStr = engine.ReplaceTokens(mText);
         float align = elementBounds.Width / 2f - graphics.MeasureString(drawStr, mFont).Width / 2 + elementBounds.Left;

         // The text starts 8 units below the top of the frame, inside the top padding.
         float newYPos = yPos + 8;

         graphics.DrawString(drawStr, mFont, engine.PrintBrush, align, newYPos, new StringFormat());
      }
   }
}
