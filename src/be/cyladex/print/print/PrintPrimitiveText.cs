/*
 * Prints one line of text as a print primitive. The constructor picks an Arial font from a style
 * code and stores an alignment code. CalculateHeight reports the font's line height for the given
 * Graphics. Draw replaces tokens through the engine, turns the alignment code into an x position
 * inside the element bounds, and draws the text at the given y.
 */
using System;
using System.Drawing;

namespace be.cyladex.print.print
{
   class PrintPrimitiveText : IPrintPrimitive
   {
      public String Text;
      private Font mFont;
      private int mAlign;

      public PrintPrimitiveText(string buf, int opt, int align)
      {
         Text = buf;
         mAlign = align;

         // Style codes 1 and 5 give 8pt regular, 2 gives 14pt bold underlined, 3 gives 12pt
         // regular, 4 gives 12pt underlined and 6 gives 4pt regular; any other code falls back to
         // 12pt regular.
         switch (opt)
         {
            case 1:
               mFont = new Font("Arial", 8, FontStyle.Regular);
               break;
            case 3:
               mFont = new Font("Arial", 12, FontStyle.Regular);
               break;
            case 2:
               mFont = new Font("Arial", 14, FontStyle.Underline | FontStyle.Bold);
               break;
            case 4:
               mFont = new Font("Arial", 12, FontStyle.Underline);
               break;
            case 5:
               mFont = new Font("Arial", 8, FontStyle.Regular);
               break;
            case 6:
               mFont = new Font("Arial", 4, FontStyle.Regular);
               break;
            default:
               mFont = new Font("Arial", 12, FontStyle.Regular);
               break;              
         }
      }

      public float CalculateHeight(PrintEngine engine, Graphics graphics)
      {
         float height = mFont.GetHeight(graphics);

         return height;
      }

      public void Draw(PrintEngine engine, float yPos, Graphics graphics, Rectangle elementBounds)
      {
         String drawStr = engine.ReplaceTokens(Text);
         float align;

         // Codes 1 and 3 align the text to the left or right edge, and code 2 centres the measured
         // text. The other listed codes only place the text's left edge at a fraction of the
         // width, without measuring the text.
         switch (mAlign)
         {
               #region switch
            case 1:
               {
                  // left
                  align = elementBounds.Left;
                  break;
               }
            case 3:
               {
                  // right
                  align = elementBounds.Right - graphics.MeasureString(drawStr, mFont).Width;
                  break;
               }
            case 4:
               {
                  // middle
                  align = elementBounds.Width / 2f + elementBounds.Left;
                  break;
               }
            case 2:
               {
                  // centered
                  align = elementBounds.Width / 2f - graphics.MeasureString(drawStr, mFont).Width / 2 + elementBounds.Left;
                  break;
               }
            case 5:
               {
                  // 75%
                  align = elementBounds.Width * 0.75f + elementBounds.Left;
                  break;
               }
            case 6:
               {
                  // 66.7%
                  align = elementBounds.Width * 2f / 3f + elementBounds.Left;
                  break;
               }
            case 7:
               {
                  // 25%
                  align = elementBounds.Width * 0.25f + elementBounds.Left;
                  break;
               }
            case 8:
               {
                  // 33%
                  align = elementBounds.Width / 3f + elementBounds.Left;
                  break;
               }
            case 9:
               {
                  // 80%
                  align = elementBounds.Width * 0.8f + elementBounds.Left;
                  break;
               }
            case 11:
               {
                  // 60%
                  align = elementBounds.Width * 0.6f + elementBounds.Left;
                  break;
               }
            default:
               {
                  // Any other code is used as an offset from the left edge. For example, code 40
                  // with Left 100 starts the text at 140; codes 0 and 10 also land here.
                  align = elementBounds.Left + mAlign;
                  break;
               }
               #endregion
         }

         graphics.DrawString(drawStr, mFont, engine.PrintBrush, align, yPos, new StringFormat());
      }
   }
}
