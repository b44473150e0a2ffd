/*
 * Read-only text box that shows a serial type's description lines, with flags for library source,
 * code count and comments.
 */
using System.Windows.Forms;
using be.cyladex.irtable.irtable.serialtype;

namespace be.cyladex.prosoft.avsoft.avsoft.userControls
{
    public class SerialTypePropertiesTextBox : TextBox
    {
        /// <summary>
        /// Set in the constructor so the box is never editable.
        /// </summary>
        public SerialTypePropertiesTextBox() : base()
        {
            // Force a readonly property
            ReadOnly = true;
        }

        /// <summary>
        /// Clearing first leaves the box empty when serialType is null.
        /// </summary>
        public void Initialize(SerialType serialType, bool showLibrarySource, bool showCodeCount, bool showComments)
        {
            Text = "";
            if (serialType == null)
                return;

            Lines = serialType.GetDescriptionLines(showLibrarySource, showCodeCount, showComments).ToArray();
            
        }

    }
}
