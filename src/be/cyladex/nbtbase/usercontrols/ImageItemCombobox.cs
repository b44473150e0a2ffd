namespace be.cyladex.nbtbase.usercontrols
{
    /// <summary>
    /// The picture combo box under the name the motor definition uses; it is ImageComboBox
    /// (ImageComboboxObject items drawn with their picture, selected by their Index).
    /// </summary>
    public class ImageItemCombobox : be.cyladex.nbtfile.usercontrols.ImageComboBox
    {
    }
}
