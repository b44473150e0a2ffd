/*
 * Exception types for the GUI image library. Two of them carry a fallback value, a FileInfo or a
 * default Image, for the code that catches them to use.
 */
namespace be.cyladex.guitable.exceptions
{
	using System;
	using System.Drawing;
	using System.IO;

	internal class FileInfoNotFoundInLibraryException : Exception {
		internal FileInfo mFileInfo;

		internal FileInfoNotFoundInLibraryException(FileInfo fi) {
			mFileInfo = fi;
		}
	}

	public class ImageExistInLibraryException : Exception {
		internal ImageExistInLibraryException() {
		}
	}

	public class ImageNotFoundInLibraryException : Exception {
		internal Image mDefaultImage;

		internal ImageNotFoundInLibraryException(Image DefaultImage) {
			mDefaultImage = DefaultImage;
		}
	}
}
