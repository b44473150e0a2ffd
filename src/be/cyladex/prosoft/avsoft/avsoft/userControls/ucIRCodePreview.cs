/*
 * Draws a learned IR code part as a square wave at 10 pixels per millisecond, using the edge times
 * taken from the part. A click calls SetCodeLength with the clicked time in milliseconds, then
 * redraws and raises CodePartCut. A null part or a wait code has no edges, so nothing is drawn and
 * a click does nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using be.cyladex.irtable.irtable;

namespace be.cyladex.prosoft.avsoft.avsoft.userControls {
    /// <summary>
    /// Draws a learned IR code part as its pulse train (10 pixels a millisecond); a click cuts the
    /// code at that time, dropping what was learned after it (a repeat of the key, noise).
    /// </summary>
    public class ucIRCodePreview : UserControl {
        /// <summary>
        /// The scale shared by painting, panel width and clicks: an edge at 2.5 ms is drawn at x =
        /// 25.
        /// </summary>
        private const int PIXELS_PER_MS = 10;
        private SerialCodePart mCodePart;
        private Panel pnlCode = new Panel();

        public event EventHandler CodePartCut;

        public ucIRCodePreview() {
            pnlCode.Height = 40;
            pnlCode.Paint += pnlCode_Paint;
            pnlCode.MouseClick += pnlCode_MouseClick;
            try {
                // Uses a custom cut cursor from the resources; if that cursor can't be built, the
                // standard vertical split cursor is used.
                using (MemoryStream ms = new MemoryStream(Properties.Resources.CutCursor))
                    pnlCode.Cursor = new Cursor(ms);
            } catch (Exception) {
                pnlCode.Cursor = Cursors.VSplit;
            }
            Controls.Add(pnlCode);
        }

        public void SetIRCodePart(SerialCodePart codePart) {
            mCodePart = codePart;
            List<double> edges = GetEdgeTimes();
            // The panel is as wide as the last edge plus a 10-pixel margin, and never narrower
            // than the control; a last edge at 67.3 ms gives 673 + 10 = 683 pixels.
            pnlCode.Width = Math.Max(ClientSize.Width, (int)((edges.Count > 0 ? edges[edges.Count - 1] : 0) * PIXELS_PER_MS) + 10);
            pnlCode.Invalidate();
        }

        private List<double> GetEdgeTimes() {
            // A null part or a wait code yields no edges, and a null result from GetEdgeTimes
            // becomes an empty list, so callers never see null.
            List<double> edges = mCodePart == null || mCodePart.IsWaitCode ? null : mCodePart.GetEdgeTimes();
            return edges ?? new List<double>();
        }

        private void pnlCode_Paint(object sender, PaintEventArgs e) {
            int high = 5, low = pnlCode.Height - 5, x = 0;
            // The trace starts high. Each edge draws the current level up to the edge, then a
            // vertical transition, and flips the level. With edges 1.0 and 1.5 ms it draws high
            // from 0 to 10, a rise at 10, low from 10 to 15, and a rise at 15.
            bool on = true;
            foreach (double edge in GetEdgeTimes()) {
                int next = (int)(edge * PIXELS_PER_MS);
                int y = on ? high : low;
                e.Graphics.DrawLine(Pens.Black, x, y, next, y);
                e.Graphics.DrawLine(Pens.Black, next, high, next, low);
                x = next;
                on = !on;
            }
        }

        private void pnlCode_MouseClick(object sender, MouseEventArgs e) {
            if (mCodePart == null || GetEdgeTimes().Count == 0) return;
            // Integer division rounds down to whole milliseconds: a click at x = 237 cuts at 23
            // ms.
            mCodePart.SetCodeLength(e.X / PIXELS_PER_MS);
            // Re-applying the same part recomputes the width and repaints from the shortened edges
            // before listeners are told.
            SetIRCodePart(mCodePart);
            if (CodePartCut != null) CodePartCut(this, EventArgs.Empty);
        }
    }
}
