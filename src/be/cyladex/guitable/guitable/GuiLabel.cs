/*
 * Caption label for a GuiButton that WinForms never paints on its own; RasteredImagePanel draws it
 * onto its cached bitmap through PaintToBitmap, after all other controls.
 */
using System.Windows.Forms;
using System.Drawing;

namespace be.cyladex.guitable.guitable
{
    public class GuiLabel : Label, IRenderedControl
    {
        /// <summary>
        /// Caption position of a GuiButton (mTextLoc), in the order of the item form's list.
        /// </summary>
        public static class Loc
        {
            public const int None = 0;
            public const int Top = 1;
            public const int Right = 2;
            public const int Bottom = 3;
            public const int Left = 4;
            public const int Center = 5;
        }

        public GuiLabel()
        {
        }

        /// <summary>
        /// Left empty so the label appears only in the parent's rendered bitmap.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
        }

        public void PaintToBitmap(Graphics g, IRenderedControl activeControl)
        {
            // Tag holds the owning control; when that control is the active one its caption is
            // drawn only while it is rotating, and Tag must then be a GuiButton.
            if (Tag != activeControl)
                g.DrawString(Text, Font, new SolidBrush(ForeColor), new Point(Location.X, Location.Y));
            else
            {
                if (((GuiButton)Tag).mRotating)
                    g.DrawString(Text, Font, new SolidBrush(ForeColor), new Point(Location.X, Location.Y));
            }
        }

        /// <summary>
        /// Labels never take clicks.
        /// </summary>
        public bool CheckPerformClickAtPoint(Point Screenpoint)
        {
            return false;
        }
    }
}
