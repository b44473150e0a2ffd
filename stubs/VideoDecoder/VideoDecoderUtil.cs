// Stand-in for the missing VideoDecoderUtil helpers beside the video decoder (see VideoDecoder.cs).
// ToBitmap copies the frame's drawing buffer into a System.Drawing bitmap; the stand-in frame holds
// no pixels of its own to draw there first.
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Media.Imaging;
using VideoDecoder;
using VideoDecoder.DecodedFrames;

namespace VideoDecoderUtil.Extensions
{
	public static class DecodedVideoFrameExtensions
	{
		public static Bitmap ToBitmap(this IDecodedVideoFrame frame, WriteableBitmap buffer, Int32Rect dirtyRect,
			TransformParameters parameters)
		{
			var bitmap = new Bitmap(dirtyRect.Width, dirtyRect.Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
			var data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
			try
			{
				buffer.CopyPixels(dirtyRect, data.Scan0, data.Stride * data.Height, data.Stride);
			}
			finally
			{
				bitmap.UnlockBits(data);
			}
			return bitmap;
		}
	}
}
