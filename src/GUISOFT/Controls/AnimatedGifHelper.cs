/*
 * Reads a GIF file once through Decode, which turns every frame into an ImageBrush, collects each
 * frame's delay and reads the loop count. The two public GetImages overloads then put the same
 * ScaleTransform on every brush. One overload scales to a requested pixel size measured against
 * the first frame; the other takes the scale factors directly. The lists are out parameters filled
 * in frame order, so images[i] and times[i] belong to the same frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GUISOFT.Controls
{
    /// <summary>
    /// Splits an animated GIF into its frames, each with its delay in the GIF's units of 10 ms (as
    /// UcAnimatedGif counts them), and its loop count (0: for ever).
    /// </summary>
    public static class AnimatedGifHelper
    {
        public static void GetImages(string file, out List<ImageBrush> images, out List<int> times, out int loopCount,
            int width, int height, out int actualWidth, out int actualHeight)
        {
            var decoder = Decode(file, out images, out times, out loopCount);
            // The scale is the requested size over the first frame's size, so a 50-pixel-wide GIF
            // asked for at 100 gets ScaleX 2. With no frames, the actual size falls back to the
            // requested one.
            actualWidth = decoder.Frames.Count > 0 ? decoder.Frames[0].PixelWidth : width;
            actualHeight = decoder.Frames.Count > 0 ? decoder.Frames[0].PixelHeight : height;
            foreach (ImageBrush brush in images)
                brush.Transform = new ScaleTransform((double)width / actualWidth, (double)height / actualHeight);
        }

        public static void GetImages(string file, out List<ImageBrush> images, out List<int> times, out int loopCount,
            double scaleX, double scaleY)
        {
            Decode(file, out images, out times, out loopCount);
            foreach (ImageBrush brush in images)
                brush.Transform = new ScaleTransform(scaleX, scaleY);
        }

        private static GifBitmapDecoder Decode(string file, out List<ImageBrush> images, out List<int> times, out int loopCount)
        {
            images = new List<ImageBrush>();
            times = new List<int>();
            loopCount = 0;
            GifBitmapDecoder decoder;
            using (var stream = File.OpenRead(file))
                decoder = new GifBitmapDecoder(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
            foreach (BitmapFrame frame in decoder.Frames)
            {
                images.Add(new ImageBrush(frame));
                var metadata = frame.Metadata as BitmapMetadata;
                // Frames without a delay entry get 10, that is 100 ms.
                int delay = 10;
                if (metadata != null && metadata.ContainsQuery("/grctlext/Delay"))
                    delay = Convert.ToInt32(metadata.GetQuery("/grctlext/Delay"));
                times.Add(delay);
            }
            var gifMetadata = decoder.Metadata as BitmapMetadata;
            if (gifMetadata != null && gifMetadata.ContainsQuery("/appext/Data"))
            {
                var data = gifMetadata.GetQuery("/appext/Data") as byte[];
                if (data != null && data.Length >= 4)
                    loopCount = data[2] | (data[3] << 8);
            }
            return decoder;
        }
    }
}
