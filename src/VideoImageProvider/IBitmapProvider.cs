/*
 * A frame source: Start begins delivery through VideoStream, and Dispose ends it.
 */
using System;
using System.Drawing;

namespace VideoImageProvider
{
    public interface IBitmapProvider : IDisposable
    {
        void Start();
        IObservable<Bitmap> VideoStream { get;  }
    }
}
