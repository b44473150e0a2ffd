/*
 * OnMouseDown remembers the tab under the left button. OnMouseMove starts a drag of that page
 * while the left button is held, but only when AllowDrop is set. OnDragDrop moves the page to the
 * position of the tab it was dropped on, and tabPageDragged listeners then get the old and new
 * index.
 */
using System.Drawing;
using System.Windows.Forms;

namespace be.cyladex.prosoft.oled
{
    /// <summary>
    /// A TabControl whose pages can be reordered by dragging their tabs. mDragging is set while a
    /// page is being moved (the move changes SelectedIndex); tabPageDragged reports the move.
    /// </summary>
    public class DraggableTabControl : TabControl
    {
        public event TabPageDragged tabPageDragged;
        public bool mDragging = false;
        private TabPage mDragPage = null;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            mDragPage = e.Button == MouseButtons.Left ? GetTabAt(e.Location) : null;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // DoDragDrop returns only after the drop or a cancel.
            if (e.Button == MouseButtons.Left && mDragPage != null && AllowDrop)
                DoDragDrop(mDragPage, DragDropEffects.Move);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            mDragPage = null;
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            e.Effect = e.Data.GetDataPresent(typeof(TabPage)) ? DragDropEffects.Move : DragDropEffects.None;
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            TabPage page = (TabPage)e.Data.GetData(typeof(TabPage));
            TabPage target = GetTabAt(PointToClient(new Point(e.X, e.Y)));
            // Cleared so that the next mouse move does not start another drag.
            mDragPage = null;
            if (page == null || target == null || page == target) return;
            int oldIndex = TabPages.IndexOf(page);
            int newIndex = TabPages.IndexOf(target);
            mDragging = true;
            // Example with A B C: dropping A on C gives newIndex 2, Remove leaves B C, and Insert
            // gives B C A. Dropping C on A gives C A B. The page ends at newIndex in both
            // directions.
            TabPages.Remove(page);
            TabPages.Insert(newIndex, page);
            SelectedTab = page;
            // Reset before the event is raised, so tabPageDragged handlers see false.
            mDragging = false;
            if (tabPageDragged != null) tabPageDragged(oldIndex, newIndex);
        }

        private TabPage GetTabAt(Point p)
        {
            for (int i = 0; i < TabPages.Count; i++)
                if (GetTabRect(i).Contains(p)) return TabPages[i];
            return null;
        }
    }
}
