using System;
using System.Reflection;
using VideoImageProvider;
using Xunit;

namespace Tests
{
	// SourceProviderFactory cannot be called under Mono: it names RtspProvider, whose WPF bitmap
	// field needs PresentationCore, which Mono lacks. What runs is the search that cuts MJPEG frames.
	public class VideoImageProviderTests
	{
		private static int Find(byte[] array, byte[] needle, int startIndex, int sourceLength)
		{
			var find = typeof(IBitmapProvider).Assembly.GetType("VideoImageProvider.ByteArrayUtility")
				.GetMethod("Find", BindingFlags.Public | BindingFlags.Static);
			return (int)find.Invoke(null, new object[] { array, needle, startIndex, sourceLength });
		}

		// HttpMjpgProvider finds the JPEG start marker and the boundary within the bytes read so far.
		[Fact]
		public void FrameSearchFindsMarkersOnlyWithinTheWindow()
		{
			byte[] jpegHeader = { 0xFF, 0xD8, 0xFF };
			byte[] data = { 0x00, 0xFF, 0x00, 0xFF, 0xD8, 0xFF, 0x10, 0xFF, 0xD8, 0xFF };

			Assert.Equal(3, Find(data, jpegHeader, 0, data.Length));
			Assert.Equal(7, Find(data, jpegHeader, 4, 6));
			Assert.Equal(-1, Find(data, jpegHeader, 4, 5));
			Assert.Equal(-1, Find(data, jpegHeader, 0, 5));
		}
	}
}
