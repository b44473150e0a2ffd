/*
 * A bordered panel hatched with diagonal lines to mark an area as unavailable, optionally with a
 * bold message from the GuiRes resource table centred on it. SetPageColor builds the hatch brush
 * that OnPaint fills with, so it is expected to run before the panel first paints.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Reflection;
using be.cyladex.resources.Resources;

namespace be.cyladex.prosoft.forms.gui
{
    public class InAccessiblePanel : System.Windows.Forms.Panel
    {
        // to draw the panel
        private HatchBrush mBrush;

        // panel lies on the GUI panel
        public bool mOnPanelGUI = false;

        // Display message "Reserved for Gui Layout"
        public bool mShowText = false;

        // to draw "Reserved for Gui Layout"
        private SolidBrush mTextBrush = null;
        private String mText = "";
        private Point mTextLoc = new Point(0, 0);

        //=========================================================================
        //	Constructor
        //
        public InAccessiblePanel(bool showText, bool onPnlGui, Rectangle bounds)
            : base()
        {
            this.Bounds = bounds;

            mShowText = showText;

            // The message, its brush and the 13-point bold font are set up only when text is
            // shown; otherwise OnPaint never touches them.
            if (mShowText)
            {
                ResourceManager rsm = new ResourceManager("be.cyladex.resources.Resources.GuiRes", Assembly.GetAssembly(typeof(ProsoftNames)));
                mText = rsm.GetString("ReservedForGuiLayout");
                mTextBrush = new SolidBrush(Color.Black);
                this.Font = new Font(this.Font.FontFamily, 13, FontStyle.Bold);
            }

            mOnPanelGUI = onPnlGui;

            BorderStyle = BorderStyle.FixedSingle;
        }

        //=========================================================================
        //	SetPageColor
        //
        public void SetPageColor(Color pageColor)
        {
            Color edgeColor = Color.Red;
            // Colours are compared by ARGB value because Color equality also compares names, so a
            // red built from numbers would not match Color.Red. On a red page the lines turn white
            // so they stay visible.
            if (pageColor.ToArgb() == Color.Red.ToArgb())
            {
                edgeColor = Color.White;
            }

            mBrush = new HatchBrush(HatchStyle.BackwardDiagonal, edgeColor, pageColor);
        }

        //========================================================================
        //  OnPaint
        //
        //  draw the in accessible panel 
        //
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // fill rectangle with brush 
            e.Graphics.FillRectangle(mBrush, this.ClientRectangle);

            // show Text = Reserved for GUI Layout
            if (mShowText)
            {
                // X doubles as a "not yet measured" marker, so the centre is computed on the first
                // paint only and kept after any resize.
                if (mTextLoc.X == 0)
                {
                    // calculate -> first time
                    SizeF textSize = e.Graphics.MeasureString(mText, this.Font);

                    // Centres the measured text: a 200-pixel-wide panel with 120-pixel-wide text
                    // gives 100 - 60 = 40.
                    Int32 textX = (this.Width / 2) - ((Int32)textSize.Width / 2);
                    Int32 textY = (this.Height / 2) - ((Int32)textSize.Height / 2);

                    // An X of 0 is bumped to 1 so it is not read as unmeasured and recalculated on
                    // every paint.
                    if (textX == 0) textX = 1;

                    mTextLoc = new Point(textX, textY);
                }

                e.Graphics.DrawString(mText, this.Font, mTextBrush, mTextLoc);
            }
        }
    }
}
