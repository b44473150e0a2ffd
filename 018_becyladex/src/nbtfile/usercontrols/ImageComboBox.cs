using be.cyladex.nbtbase.usercontrols;

namespace be.cyladex.nbtfile.usercontrols
{
    /// <summary>
    /// The picture combo box under the name the function selector and the output option panels
    /// use; it is ImageItemCombobox (pictures of ImageComboboxObject items, or the caller's own
    /// DrawItem).
    /// </summary>
    public class ImageComboBox : ImageItemCombobox
    {
    }
}
