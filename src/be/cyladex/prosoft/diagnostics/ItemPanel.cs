/*
 * Lays out same-sized child controls in a grid that fills column by column. GetNextPoint returns
 * each next top-left corner: it moves down until the column holds mRows items, then starts a new
 * column at the top. Rows per column come from the item count passed to SetCount and from how many
 * columns fit the panel width. Reset and Clear rewind this position cursor. A resize that changes
 * the grid shape places every child again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace be.cyladex.prosoft.diagnostics
{
    class ItemPanel : Panel
    {
        int Vgap = 5;
        int Hgap = 5;
        int mCount = 0;
        int mRows = 0;
        int mCols = 0;
        int mRow = 0;
        int mCol = 0;

        public int X;
        public int Y;

        public ItemPanel()
        {
            this.DoubleBuffered = true; X = 0; Y = 0;
        }

        public Point GetNextPoint(int breedte, int hoogte)
        {
            if (mCols == -1) RecalColsAndRows(breedte);

            if (mRow == 0 && mCol == 0) { X = 5; Y = 5; mRow++; return new Point(X, Y); }
            else
            {
                if (mRow < mRows) return GetPointBelow(hoogte);
                else return GetPointAfter(breedte);
            }
        }

        bool ResizeBusy = false;
        private void RecalColsAndRows(int breedte)
        {
            // Example: width 500 and item width 100 give 5 columns, but 5 + 500 + 25 gap pixels
            // exceeds 500, so 4 remain; 10 items then give 10/4 = 2 rows plus 1 for the remainder,
            // so 3 per column.
            mCols = this.Width / breedte;
            if ((5 + mCols * breedte + Hgap * (mCols)) > this.Width)
            {
                mCols -= 1;
            }
            if (mCols < 1) mCols = 1;

            mRows = mCount / mCols;
            if (mCount % mCols > 0) mRows++;
        }

        private Point GetPointAfter(int breedte)
        {
            mRow = 1; mCol++;
            Y = 5; X = X + Hgap + breedte;
            return new Point(X, Y);
        }

        private Point GetPointBelow(int hoogte)
        {
            mRow += 1;
            Y = Y + Vgap + hoogte;
            return new Point(X, Y);
        }

        internal void Clear()
        {
            // Disposing a child removes it from Controls, so the loop runs from the end to keep
            // the indexes valid.
            for (int i = this.Controls.Count - 1; i >= 0; i--) this.Controls[i].Dispose();
            this.Controls.Clear();
            Reset();
        }

        internal void Reset()
        {
            if (this.VerticalScroll.Visible) this.VerticalScroll.Value = 0;
            X = 0; Y = 0;
            mRow = 0; mCol = 0;
            mCols = -1;
        }

        /// <summary>
        /// Must run before layout, because mRows is derived from this count. With a count of 0,
        /// mRows is 0 and every item after the first starts a new column.
        /// </summary>
        internal void SetCount(int count)
        {
            mCount = count;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // The first child's width stands for all items. Reset sets mCols to -1, so the first
            // GetNextPoint in the loop recomputes the grid from the new width.
            if (this.Controls.Count == 0) return;
            int oldCols = mCols; int oldRows = mRows;
            RecalColsAndRows(this.Controls[0].Width);
            if ((oldCols != mCols) || (oldRows != mRows))
            {
                this.SuspendLayout();

                Reset();
                foreach (Control C in this.Controls)
                {
                    C.Location = GetNextPoint(C.Width, C.Height);
                }

                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Continues from the current row and column cursor; call Reset first to restart at the
        /// top-left corner.
        /// </summary>
        internal void RepositionControls()
        {
            foreach (Control C in this.Controls)
            {
                C.Location = GetNextPoint(C.Width, C.Height);
            }
        }
    }
}
