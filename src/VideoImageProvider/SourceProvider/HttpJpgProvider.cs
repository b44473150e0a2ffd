/*
 * Polls a URL that returns one image per request and publishes each decoded image as a Bitmap.
 * Start runs ReceiveAsync on a task. Each loop pass sends a fresh request, buffers the whole body,
 * decodes it and pushes it to subscribers on the UI dispatcher. The first exception ends the loop
 * and is reported with OnError. Dispose cancels the shared token and completes the stream.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace VideoImageProvider.SourceProvider
{
    class HttpJpgProvider : IBitmapProvider
    {
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private readonly Uri _uri;
        /// <summary>
        /// Subject behind VideoStream. OnNext, OnError and OnCompleted are all raised through
        /// _uiDispatcher, so subscribers see them on that thread.
        /// </summary>
        private Subject<Bitmap> _internalStream = new Subject<Bitmap>();
        private readonly NetworkCredential _credentials;
        private readonly Dispatcher _uiDispatcher;

        public IObservable<Bitmap> VideoStream => _internalStream;

        public HttpJpgProvider(Uri uri, NetworkCredential credentials, Dispatcher uiDispatcher)
        {
            _uri = uri;
            _credentials = credentials;
            _uiDispatcher = uiDispatcher;
        }

        private async Task ReceiveAsync(CancellationToken token)
        {
            try
            {
                int total = 0;
                // Cancellation is checked only here, so a request already in progress runs to
                // completion before the loop stops.
                while (!token.IsCancellationRequested)
                {
                    int read = 0;
                    total = 0;
                    HttpWebRequest req = (HttpWebRequest) WebRequest.Create(_uri);
                    req.Credentials = _credentials;
                    req.UserAgent = "Mozilla/5.0";
                    req.Proxy = null;
                    req.Timeout = 5000;
                    req.ConnectionGroupName = null;

                    WebResponse resp = await req.GetResponseAsync();

                    try
                    {
                        using (Stream stream = resp.GetResponseStream())
                        {
                            // A body with no declared length (ContentLength -1) or an empty one is
                            // skipped without publishing, and the next request is sent.
                            if (resp.ContentLength > 0)
                            {
                                using (MemoryStream received = new MemoryStream())
                                {
                                    byte[] buffer = new byte[1000];
                                    int teller = 0;
                                    while ((read = await stream.ReadAsync(buffer, 0, buffer.Length)) != 0)
                                    {
                                        received.Write(buffer, 0, read);
                                        total += read;
                                        teller++;
                                    }

                                    Bitmap bitmap = new Bitmap(new MemoryStream(received.ToArray()));
                                    // Awaiting the dispatcher call makes the next request wait
                                    // until subscribers have handled this frame.
                                    await _uiDispatcher.InvokeAsync(() => _internalStream.OnNext(bitmap));
                                }
                            }
                        }
                    }
                    finally
                    {
                        resp.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                _uiDispatcher.Invoke(()=>_internalStream.OnError(ex));
            }
        }

        public void Start()
        {
            // The task body is an async lambda, so the task finishes at the lambda's first await
            // and does not track the loop. Errors reach subscribers only through OnError inside
            // ReceiveAsync.
            Task task = new Task(async p => { await ReceiveAsync(_cancellationTokenSource.Token); },
                _cancellationTokenSource.Token);
            task.Start();
        }

        public void Dispose()
        {
            _cancellationTokenSource.Cancel();
            _uiDispatcher.Invoke(() => _internalStream.OnCompleted());
        }
    }
}
