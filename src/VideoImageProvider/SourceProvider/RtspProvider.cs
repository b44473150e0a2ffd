/*
 * Receives an RTSP video stream, decodes each video frame and publishes it as a Bitmap. The
 * constructor starts a private STA thread running a WPF dispatcher, and the WriteableBitmap buffer
 * is created and written only on that thread. ReceiveAsync connects the RTSP client and runs its
 * receive loop. RtspClientOnFrameReceived decodes frames, converts them on the drawing thread and
 * posts them to subscribers through the UI dispatcher.
 */
using System;
using System.Drawing;
using System.Net;
using System.Reactive;
using System.Reactive.Subjects;
using System.Security.Authentication;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using RtspClientSharp;
using RtspClientSharp.RawFrames;
using RtspClientSharp.RawFrames.Video;
using RtspClientSharp.Rtsp;
using VideoDecoder;
using VideoDecoder.DecodedFrames;
using VideoDecoder.Extensions;
using VideoDecoder.FFmpeg;
using VideoDecoderUtil.Extensions;
using Dispatcher = System.Windows.Threading.Dispatcher;
using RectangleF = System.Drawing.RectangleF;

namespace VideoImageProvider.SourceProvider
{
    class RtspProvider : IBitmapProvider
    {
        private readonly Thread _uiThread;
        private readonly ConnectionParameters _connectionParameters;

        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private WriteableBitmap _bitmapBuffer;
        private Int32Rect _dirtyRect;
        private TransformParameters _transformParameters;
        private Dispatcher _uiDispatcher;
        private FFmpegVideoDecoder _decoder = null;
        private Subject<Bitmap> _internalStream = new Subject<Bitmap>();
        public IObservable<Bitmap> VideoStream => _internalStream;

        public RtspProvider(Uri rtsp, NetworkCredential credentials, Dispatcher uiDispatcher, string videoArguments)
        {
            // Dispatcher.Run creates this thread's dispatcher and processes its queue until
            // Dispose shuts it down.
            _uiThread = new Thread(() =>
            {
                Dispatcher.Run();
            });

            _uiThread.SetApartmentState(ApartmentState.STA);
            _uiThread.Start();

            _uiDispatcher = uiDispatcher;

            if (credentials != null)
                _connectionParameters = new ConnectionParameters(rtsp, credentials);
            else
                _connectionParameters = new ConnectionParameters(rtsp);

            // Any argument string containing "tcp" selects RTP over TCP. Null, empty or any other
            // string selects UDP.
            if (!string.IsNullOrEmpty(videoArguments) && videoArguments.Contains("tcp"))
                _connectionParameters.RtpTransport = RtpTransportProtocol.TCP;
            else
                _connectionParameters.RtpTransport = RtpTransportProtocol.UDP;
        }

        /// <summary>
        /// Runs on the drawing thread. Sizes the buffer and the conversion target to the first
        /// decoded frame, with Bgra32 output written into a Pbgra32 buffer at the screen DPI.
        /// </summary>
        private void CreateWritableBitmap(int width, int height)
        {
            float dpiX = 96;
            float dpiY = 96;
            // The 96 defaults are overwritten by the screen values that GetDpi reads.
            GetDpi(out dpiX, out dpiY);

            _dirtyRect = new Int32Rect(0, 0, width, height);
            _bitmapBuffer = new WriteableBitmap(width, height, dpiX, dpiY, PixelFormats.Pbgra32, null);
            RenderOptions.SetBitmapScalingMode(_bitmapBuffer, BitmapScalingMode.NearestNeighbor);

            _transformParameters = new TransformParameters(
                RectangleF.Empty,
                new System.Drawing.Size(width, height),
                VideoDecoder.ScalingPolicy.Letterbox,
                VideoDecoder.PixelFormat.Bgra32,
                ScalingQuality.Bicubic);
        }
        private static void GetDpi(out float dpiX, out float dpiY)
        {
            // A Graphics for the null window handle gives the desktop's DPI.
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                dpiX = g.DpiX;
                dpiY = g.DpiY;
            }
        }

        /// <summary>
        /// The decoder is created from the first video frame and reused for every later frame.
        /// </summary>
        private FFmpegVideoDecoder GetVideoDecoder(RawVideoFrame frame)
        {
            if (_decoder != null)
                return _decoder;
            _decoder = frame.GetVideoDecoder();
            return _decoder;
        }


        private async Task ReceiveAsync(CancellationToken token)
        {
            try
            {
                using (var rtspClient = new RtspClient(_connectionParameters))
                {
                    rtspClient.FrameReceived += RtspClientOnFrameReceived;
                    // Each pass connects and then receives. If the client's ReceiveAsync returns
                    // without an exception, the loop reconnects. A client error is reported with
                    // OnError and ends the loop.
                    while (!_cancellationTokenSource.IsCancellationRequested)
                    {
                        try
                        {
                            await rtspClient.ConnectAsync(token);
                        }
                        catch (InvalidCredentialException ex)
                        {
                            _uiDispatcher.Invoke(() => _internalStream.OnError(ex));
                            break;
                        }
                        catch (RtspClientException exception)
                        {
                            _uiDispatcher.Invoke(() => _internalStream.OnError(exception));
                            break;

                        }


                        try
                        {
                            await rtspClient.ReceiveAsync(token);
                        }
                        catch (RtspClientException exception)
                        {
                            _uiDispatcher.Invoke(() => _internalStream.OnError(exception));
                            break;
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {

            }
        }
       
        private void RtspClientOnFrameReceived(object sender, RawFrame rawFrame)
        {
            // Non-video frames are ignored, as are frames the decoder returns nothing for.
            if (!(rawFrame is RawVideoFrame videoFrame)) return;
            var videoDecoder = GetVideoDecoder(videoFrame);
            var decodedFrame = videoDecoder.TryDecode(videoFrame);
            if (decodedFrame == null) return;
            // While the buffer does not exist, a decoded frame only schedules the buffer's
            // creation on the drawing thread and is not published.
            if (_bitmapBuffer == null)
            {
                System.Windows.Threading.Dispatcher.FromThread(_uiThread).InvokeAsync(() => CreateWritableBitmap(decodedFrame.Width, decodedFrame.Height));
            }
            else
            {
                // A TaskCanceledException from the drawing dispatcher is ignored, and that frame
                // is dropped.
                try
                {
                    // Conversion runs synchronously on the drawing thread, where the
                    // WriteableBitmap was created. Publishing is then posted to the UI dispatcher
                    // at Send priority without waiting.
                    var bitmap = System.Windows.Threading.Dispatcher.FromThread(_uiThread).Invoke(() =>
                        decodedFrame.ToBitmap(_bitmapBuffer, _dirtyRect, _transformParameters));
                    _uiDispatcher.InvokeAsync(() => _internalStream.OnNext(bitmap), System.Windows.Threading.DispatcherPriority.Send);
                }
                catch (TaskCanceledException)
                {
                }
            }
        }

        public void Start()
        {
            // The task ends at the lambda's first await, so it does not track the receive loop.
            Task task = new Task(async p => { await ReceiveAsync(_cancellationTokenSource.Token); },
                _cancellationTokenSource.Token);
            task.Start();
        }

        /// <summary>
        /// Stops the receive loop and the drawing thread and completes the stream, whether or not
        /// a frame has been drawn yet.
        /// </summary>
        public void Dispose()
        {
            // Dispatcher.Run creates the drawing dispatcher on the new thread, so right after
            // construction FromThread can still return null. Waiting until the dispatcher exists,
            // or until the thread has ended, lets InvokeShutdown reach it.
            SpinWait.SpinUntil(() => System.Windows.Threading.Dispatcher.FromThread(_uiThread) != null || !_uiThread.IsAlive);
            System.Windows.Threading.Dispatcher.FromThread(_uiThread)?.InvokeShutdown();
            _cancellationTokenSource.Cancel();
            _uiDispatcher.InvokeAsync(()=> _internalStream.OnCompleted());
        }
    }
}
