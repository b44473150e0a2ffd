/*
 * Declares two callback signatures: one passes a button with image-lookup arguments, the other
 * passes a point.
 */
namespace be.cyladex.guitable.guitable
{
    using System.Drawing;
    using be.cyladex.guitable.exceptions;

    public delegate void GUI_Duplicate_Image_Read_Handler(GuiButton sender, string dir, string name, bool motor, string ImageIcon);
    public delegate void CheckLocationHandler(Point p);
}
