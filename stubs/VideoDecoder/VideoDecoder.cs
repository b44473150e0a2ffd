// Stand-in for the missing video decoder layer (FFmpegVideoDecoder and its parameters), which wraps
// native FFmpeg libraries that are not here. Only what VideoImageProvider's RtspProvider calls. It decodes nothing:
// TryDecode gives null, so a frame is dropped as the provider does with any undecodable frame.
using System.Drawing;
using RtspClientSharp.RawFrames.Video;
using VideoDecoder.DecodedFrames;
using VideoDecoder.FFmpeg;

namespace VideoDecoder
{
	public enum ScalingPolicy
	{
		Letterbox
	}

	public enum PixelFormat
	{
		Bgra32
	}

	public enum ScalingQuality
	{
		Bicubic
	}

	public class TransformParameters
	{
		public RectangleF RegionOfInterest { get; }
		public Size TargetFrameSize { get; }
		public ScalingPolicy ScalePolicy { get; }
		public PixelFormat TargetFormat { get; }
		public ScalingQuality ScaleQuality { get; }

		public TransformParameters(RectangleF regionOfInterest, Size targetFrameSize, ScalingPolicy scalePolicy,
			PixelFormat targetFormat, ScalingQuality scaleQuality)
		{
			RegionOfInterest = regionOfInterest;
			TargetFrameSize = targetFrameSize;
			ScalePolicy = scalePolicy;
			TargetFormat = targetFormat;
			ScaleQuality = scaleQuality;
		}
	}
}

namespace VideoDecoder.DecodedFrames
{
	public interface IDecodedVideoFrame
	{
		int Width { get; }
		int Height { get; }
	}
}

namespace VideoDecoder.FFmpeg
{
	public class FFmpegVideoDecoder
	{
		public IDecodedVideoFrame TryDecode(RawVideoFrame frame)
		{
			return null;
		}
	}
}

namespace VideoDecoder.Extensions
{
	public static class RawVideoFrameExtensions
	{
		public static FFmpegVideoDecoder GetVideoDecoder(this RawVideoFrame frame)
		{
			return new FFmpegVideoDecoder();
		}
	}
}
