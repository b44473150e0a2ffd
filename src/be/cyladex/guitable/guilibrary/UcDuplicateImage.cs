using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace be.cyladex.guitable.guilibrary
{
	/// <summary>
	/// Class for UcDuplicateImage.
	/// </summary>
	public partial class UcDuplicateImage : UserControl
	{
		#region constructor

		/// <summary>
		/// Initializes a new instance of the class
		/// </summary>
        public UcDuplicateImage(string status, Image File, Image Lib)
		{
			InitializeComponent();
			picFile.Image = File;
			picLibrary.Image = Lib;
            // Images up to 64 pixels on their longest side keep the designer size mode; larger
            // ones are zoomed to fit the box.
            if (Math.Max(File.Width, File.Height) > 64)
                picFile.SizeMode = PictureBoxSizeMode.Zoom;
            // Only this statement belongs to the condition above, whatever the indentation
            // suggests.
            if (Math.Max(Lib.Width, Lib.Height) > 64)
			picLibrary.SizeMode = PictureBoxSizeMode.Zoom;
			grbStatus.Text = status;
		}
		#endregion
	}
}
