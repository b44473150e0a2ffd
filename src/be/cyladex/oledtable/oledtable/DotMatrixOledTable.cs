namespace be.cyladex.oledtable.oledtable
{
    /// <summary>
    /// The dot-matrix OLED display of a message item.
    /// </summary>
    public static class DotMatrixOledTable
    {
        /// <summary>Action of a message button placed on a GUI (FormMain.GuiDragDrop).</summary>
        public enum Mode
        {
            ANIMATE
        }
    }
}
